/*
 * Reads GrupoAtivoEstabelecimentoEntity records through the inherited YodaController and sends
 * each change to the API. Insert, Update and Delete convert the entity with their own parser
 * method and execute it in an APIController disposed after the call. They return the APIResultSet
 * as received. RetriveByID only wraps the base lookup.
 */
using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Produto
{
    public class GrupoAtivoEstabelecimentoController : YodaController<GrupoAtivoEstabelecimentoEntity>
    {
        public override GrupoAtivoEstabelecimentoEntity RetriveByID(GrupoAtivoEstabelecimentoEntity a_entity)
        {
            // The base lookup's result is returned unchanged, including null when no record
            // matches.
            a_entity = base.RetriveByID(a_entity);
            if (a_entity == null) return a_entity;
            return a_entity;
        }

        public APIResultSet Insert(GrupoAtivoEstabelecimentoEntity a_entity)
        {
            using (APIController t_apiController = new APIController())
            {
                return t_apiController.ExecuteAPI(a_entity.ParserToGrupoAtivoEstabelecimentoNovoAPI());
            }
        }

        public APIResultSet Update(GrupoAtivoEstabelecimentoEntity a_entity)
        {
            using (APIController t_apiController = new APIController())
            {
                return t_apiController.ExecuteAPI(a_entity.ParserToGrupoAtivoEstabelecimentoAlterarAPI());
            }
        }

        public APIResultSet Delete(GrupoAtivoEstabelecimentoEntity a_entity)
        {
            using (APIController t_apiController = new APIController())
            {
                return t_apiController.ExecuteAPI(a_entity.ParserToGrupoAtivoEstabelecimentoExcluirAPI());
            }
        }
    }
}
