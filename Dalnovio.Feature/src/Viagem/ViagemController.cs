/*
 * Routes trip inserts, updates and deletes to database routines. The entity builds the matching
 * Novo, Alterar or Excluir request, and a new APIController, disposed after the call, executes it.
 * Whatever APIResultSet comes back is returned unchanged, so callers must check the outcome
 * themselves.
 */
using Dalnovio.API;
using Npgsql;

namespace Dalnovio.Feature.Viagem
{
    using Dalnovio.Framework.Yoda;
    
    
    using Dalnovio.Framework.Yoda;

    public class ViagemController : YodaController<ViagemEntity>
    {

        #region Insert
        public APIResultSet Insert(ViagemEntity a_entity)
        {
            using (var api = new APIController(null, null))
            {
                return api.ExecuteAPI(a_entity.ParserToViagemNovoAPI());
            }
        }

        private bool ExisteEntregaSemEmbarcacao()
        {
            return true;
        }


        #endregion

        #region Update
        public APIResultSet Update(ViagemEntity a_entity)
        {
            using (var api = new APIController(null, null))
            {
                return api.ExecuteAPI(a_entity.ParserToViagemAlterarAPI());
            }
        }
        #endregion

        public APIResultSet Delete(ViagemEntity a_entity)
        {
            using (var api = new APIController(null, null))
            {
                return api.ExecuteAPI(a_entity.ParserToViagemExcluirAPI());
            }

        }

    }
}
