/*
 * Reads AtivoHistoricoOfertaComponenteEntity records through the inherited YodaController and
 * writes them through the remote API. Insert, Update and Delete each convert the entity with a
 * matching parser method. Each sends the resulting model through a fresh APIController that is
 * disposed right after the call. Each returns the APIResultSet unchanged, so the caller must read
 * success or failure from that result.
 */
using Dalnovio.API;
using Dalnovio.Common.Database;
using Dalnovio.Framework.Yoda;
using Npgsql;

namespace Dalnovio.Feature.Produto
{
    public class AtivoHistoricoOfertaComponenteController : YodaController<AtivoHistoricoOfertaComponenteEntity>
    {

        public APIResultSet Insert(AtivoHistoricoOfertaComponenteEntity a_entity)
        {
            using (APIController t_apiController = new APIController())
            {
                return t_apiController.ExecuteAPI(a_entity.ParserToAtivoHistoricoOfertaComponenteNovoAPI());
            }
        }

        public APIResultSet Update(AtivoHistoricoOfertaComponenteEntity a_entity)
        {
            using (APIController t_apiController = new APIController())
            {
                return t_apiController.ExecuteAPI(a_entity.ParserToAtivoHistoricoOfertaComponenteAlterarAPI());
            }
        }

        public APIResultSet Delete(AtivoHistoricoOfertaComponenteEntity a_entity)
        {
            using (APIController t_apiController = new APIController())
            {
                return t_apiController.ExecuteAPI(a_entity.ParserToAtivoHistoricoOfertaComponenteExcluirAPI());
            }
        }

    }
}
