/*
 * Sends inserts, updates and deletes of trip base items to database routines. Each method asks the
 * entity for the matching Novo, Alterar or Excluir request and runs it through a new
 * APIController, built with null arguments. The controller is disposed on return, and its
 * APIResultSet goes back to the caller unchanged, so checking the outcome is up to the caller.
 */
using Dalnovio.API;
using Npgsql;

namespace Dalnovio.Feature.Viagem
{
    using Dalnovio.Framework.Yoda;
    
    
    using Dalnovio.Framework.Yoda;

    public class ViagemAtivoBaseController : YodaController<ViagemAtivoBaseEntity>
    {
        
        #region Insert
        public APIResultSet Insert(ViagemAtivoBaseEntity a_entity)
        {
            using (var api = new APIController(null, null))
            {
                return api.ExecuteAPI(a_entity.ParserToViagemAtivoBaseNovoAPI());
            }
        }
        #endregion

        #region Update
        public APIResultSet Update(ViagemAtivoBaseEntity a_entity)
        {
            using (var api = new APIController(null, null))
            {
                return api.ExecuteAPI(a_entity.ParserToViagemAtivoBaseAlterarAPI());
            }
        }
        #endregion

        public APIResultSet Delete(ViagemAtivoBaseEntity a_entity)
        {
            using (var api = new APIController(null, null))
            {
                return api.ExecuteAPI(a_entity.ParserToViagemAtivoBaseExcluirAPI());
            }

        }

    }
}
