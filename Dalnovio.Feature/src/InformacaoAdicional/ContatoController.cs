/*
 * Saves and deletes contacts through the API rather than a repository. Each call converts the
 * entity to its API model, runs it in a new APIController and disposes that controller before
 * returning the result set.
 */
using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using System.ComponentModel.DataAnnotations;

namespace Dalnovio.Feature.InformacaoAdicional
{
    public class ContatoController : YodaController<ContatoEntity>
    {
        public APIResultSet Save(ContatoEntity a_entity)
        {
            using (APIController apictrl = new APIController())
            {
                return apictrl.ExecuteAPI(a_entity.ParserToContatoAPI());
            }
        }

        public APIResultSet Delete(ContatoEntity a_entity)
        {
            using (APIController apictrl = new APIController())
            {
                return apictrl.ExecuteAPI(a_entity.ParserToContatoExcluirAPI());
            }
        }

    }


}
