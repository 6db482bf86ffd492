/*
 * Controllers for avaria records and their items that turn each action into one API call. Every
 * method except GestaoAvariaController.Delete asks the entity for the matching request model, runs
 * it through a fresh APIController that using disposes, and returns that APIResultSet.
 */
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.GestaoAvaria
{
    /// <summary>
    /// Item insert, update and delete each map to their own item routine: novo, alterar and
    /// excluir.
    /// </summary>
    public class GestaoAvariaItemController : YodaController<GestaoAvariaItemEntity>
    {
        public API.APIResultSet Insert(GestaoAvariaItemEntity a_entity)
        {
            using (var controller = new API.APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToGestaoAvariaItemNovoAPI());
            }
        }

        public API.APIResultSet Update(GestaoAvariaItemEntity a_entity)
        {
            using (var controller = new API.APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToGestaoAvariaItemAlterarAPI());
            }
        }

        public API.APIResultSet Delete(GestaoAvariaItemEntity a_entity)
        {
            using (var controller = new API.APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToGestaoAvariaItemExcluirAPI());
            }
        }
    }

    public class GestaoAvariaController : YodaController<GestaoAvariaEntity>
    {
        public API.APIResultSet Insert(GestaoAvariaEntity a_entity)
        {
            using (var controller = new API.APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToGestaoAvariaNovoAPI());
            }
        }

        public API.APIResultSet Update(GestaoAvariaEntity a_entity)
        {
            using (var controller = new API.APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToGestaoAvariaAlterarAPI());
            }
        }

        /// <summary>
        /// Returns a new APIResultSet without calling any routine, so deleting an avaria reaches no
        /// database call.
        /// </summary>
        public API.APIResultSet Delete(GestaoAvariaEntity a_entity)
        {
            //Não pode excluir avaria
            return new API.APIResultSet();
        }

        /// <summary>
        /// Builds an OrdemServicoFaturaAvariaAPI carrying the retirada order, avaria, contract and
        /// asset keys.
        /// </summary>
        public API.APIResultSet GerarFatura(GestaoAvariaEntity a_entity)
        {
            using (var controller = new API.APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToOrdemServicoFaturaAvariaAPI());
            }
        }

        /// <summary>
        /// Sends the avaria key with processado set to true.
        /// </summary>
        public API.APIResultSet Processar(GestaoAvariaEntity a_entity)
        {
            using (var controller = new API.APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToGestaoAvariaProcessarAPI());
            }
        }

        /// <summary>
        /// Uses the same processar routine as Processar, but with desfazer set to true, so
        /// processado is sent as false.
        /// </summary>
        public API.APIResultSet Desprocessar(GestaoAvariaEntity a_entity)
        {
            using (var controller = new API.APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToGestaoAvariaProcessarAPI(true));
            }
        }

        /// <summary>
        /// Sends only the avaria key to the RPS generation routine.
        /// </summary>
        public API.APIResultSet GerarRPS(GestaoAvariaEntity a_entity)
        {
            using (var controller = new API.APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToGestaoAvariaGerarRPSAPI());
            }
        }
    }
}
