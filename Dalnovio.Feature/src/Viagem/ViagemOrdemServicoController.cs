/*
 * Routes links between trips and service orders to database routines. Insert, Update and Delete
 * each have the entity build its Novo, Alterar or Excluir request, run it on a new APIController
 * and dispose that controller afterwards. The resulting APIResultSet is returned as is, so any
 * failure it reports must be handled by the caller.
 */
using Dalnovio.API;
using Npgsql;

namespace Dalnovio.Feature.Viagem
{
    using Dalnovio.Framework.Yoda;
    
    
    using Dalnovio.Framework.Yoda;

    public class ViagemOrdemServicoController : YodaController<ViagemOrdemServicoEntity>
    {
        
        #region Insert
        public APIResultSet Insert(ViagemOrdemServicoEntity a_entity)
        {
            using (var api = new APIController(null, null))
            {
                return api.ExecuteAPI(a_entity.ParserToViagemOrdemServicoNovoAPI());
            }
        }
        #endregion

        #region Update
        public APIResultSet Update(ViagemOrdemServicoEntity a_entity)
        {
            using (var api = new APIController(null, null))
            {
                return api.ExecuteAPI(a_entity.ParserToViagemOrdemServicoAlterarAPI());
            }
        }
        #endregion

        public APIResultSet Delete(ViagemOrdemServicoEntity a_entity)
        {
            using (var api = new APIController(null, null))
            {
                return api.ExecuteAPI(a_entity.ParserToViagemOrdemServicoExcluirAPI());
            }

        }

    }
}
