/*
 * Routes trip crew inserts, updates and deletes to database routines. The entity converts itself
 * into the Novo, Alterar or Excluir request, and a new APIController executes it and is disposed
 * when the call returns. The APIResultSet is handed back untouched, so reading success or errors
 * is left to the caller.
 */
using Dalnovio.API;
using Npgsql;

namespace Dalnovio.Feature.Viagem
{
    using Dalnovio.Framework.Yoda;
    
    
    using Dalnovio.Framework.Yoda;

    public class ViagemEquipeController : YodaController<ViagemEquipeEntity>
    {
        
        #region Insert
        public APIResultSet Insert(ViagemEquipeEntity a_entity)
        {
           
            using (var api = new APIController(null, null))
            {
                return api.ExecuteAPI(a_entity.ParserToViagemEquipeNovoAPI());
            }
        }
        #endregion

        #region Update
        public APIResultSet Update(ViagemEquipeEntity a_entity)
        {
            using (var api = new APIController(null, null))
            {
                return api.ExecuteAPI(a_entity.ParserToViagemEquipeAlterarAPI());
            }
        }
        #endregion

        public APIResultSet Delete(ViagemEquipeEntity a_entity)
        {
            using (var api = new APIController(null, null))
            {
                return api.ExecuteAPI(a_entity.ParserToViagemEquipeExcluirAPI());
            }

        }

    }
}
