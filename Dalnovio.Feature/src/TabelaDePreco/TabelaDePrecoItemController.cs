/*
 * Sends price table item inserts, updates and deletes to the API, each converting the entity with
 * its ParserTo method, running it through a new APIController that the using block disposes, and
 * returning the result unchanged, with no user permission check, unlike
 * TabelaDePrecoController.Update.
 */
using Dalnovio.API;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.TabelaDePreco
{
    public class TabelaDePrecoItemController : YodaController<TabelaDePrecoItemEntity>
    {
        public APIResultSet Insert(TabelaDePrecoItemEntity a_entity)
        {
            using (APIController controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToTabelaDePrecoItemNovoAPI());
            }
        }

        public APIResultSet Update(TabelaDePrecoItemEntity a_entity)
        {
            using (APIController controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToTabelaDePrecoItemAlterarAPI());
            }
        }

        public APIResultSet Delete(TabelaDePrecoItemEntity a_entity)
        {
            using (APIController controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToTabelaDePrecoItemExcluirAPI());
            }
        }
    }
}
