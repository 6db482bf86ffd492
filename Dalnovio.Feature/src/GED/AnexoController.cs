/*
 * Runs the write operations for attachments. Each method turns the entity into its matching
 * request model and passes it to a new APIController. That controller is disposed as soon as
 * ExecuteAPI has returned its result set.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.API;

namespace Dalnovio.Feature.GED
{
    public class AnexoController : YodaController<AnexoEntity>
    {
        public APIResultSet Insert(AnexoEntity a_entity)
        {
            using (APIController controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToAnexoNovoAPI());
            }
        }

        /// <summary>
        /// ParserToAnexoAlterarAPI sets no fields, so the request sent here carries nothing from
        /// the entity.
        /// </summary>
        public APIResultSet Update(AnexoEntity a_entity)
        {
            using (APIController controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToAnexoAlterarAPI());
            }
        }

        public APIResultSet Delete(AnexoEntity a_entity)
        {
            using (APIController controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToAnexoExcluirAPI());
            }
        }
    }
}
