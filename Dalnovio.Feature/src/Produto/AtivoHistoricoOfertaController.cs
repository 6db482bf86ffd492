/*
 * Pairs the inherited YodaController reads for AtivoHistoricoOfertaEntity with writes that go
 * through the API. Each write method builds its request model from the entity's parser method for
 * Novo, Alterar or Excluir. It runs that model in a new APIController scoped to the call and
 * passes the APIResultSet back without inspecting it.
 */
using Dalnovio.API;
using Dalnovio.Common.Database;
using Dalnovio.Framework.Yoda;
using Npgsql;

namespace Dalnovio.Feature.Produto
{
    public class AtivoHistoricoOfertaController : YodaController<AtivoHistoricoOfertaEntity>
    {


        public APIResultSet Insert(AtivoHistoricoOfertaEntity a_entity)
        {
            using (APIController t_apiController = new APIController())
            {
                return t_apiController.ExecuteAPI(a_entity.ParserToAtivoHistoricoOfertaNovoAPI());
            }
        }

        public APIResultSet Update(AtivoHistoricoOfertaEntity a_entity)
        {
            using (APIController t_apiController = new APIController())
            {
                return t_apiController.ExecuteAPI(a_entity.ParserToAtivoHistoricoOfertaAlterarAPI());
            }
        }

        public APIResultSet Delete(AtivoHistoricoOfertaEntity a_entity)
        {
            using (APIController t_apiController = new APIController())
            {
                return t_apiController.ExecuteAPI(a_entity.ParserToAtivoHistoricoOfertaExcluirAPI());
            }
        }

    }
}
