/*
 * Sends proposal-file entities to the API layer. Insert and Delete each convert the entity with
 * its own parser method, run the result on a fresh APIController and return that controller's
 * result set unchanged.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.API;
using Npgsql;

namespace Dalnovio.Feature.Negocio
{
    public class ArquivoPropostaController : Dalnovio.Framework.Yoda.YodaController<ArquivoPropostaEntity>
    {
        public Dalnovio.API.APIResultSet Insert(ArquivoPropostaEntity a_entity)
        {
            using (var controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToArquivoPropostaNovoAPI());
            }
        }

        public Dalnovio.API.APIResultSet Delete(ArquivoPropostaEntity a_entity)
        {
            using (var controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToArquivoPropostaExcluirAPI());
            }
        }

    }
}
