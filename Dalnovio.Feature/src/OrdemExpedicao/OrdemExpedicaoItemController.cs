/*
 * Update and Delete turn the entity into an alter or delete request through its parser methods.
 * They run it in a disposable APIController and return the APIResultSet unchanged.
 */
using Dalnovio.API;
using Dalnovio.Feature.Produto;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.OrdemExpedicao
{
    public class OrdemExpedicaoItemController : YodaController<OrdemExpedicaoItemEntity>
    {
        public APIResultSet Update(OrdemExpedicaoItemEntity a_entity)
        {
            using (var controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToOrdemExpedicaoItemAlterarAPI());
            }
        }

        public APIResultSet Delete(OrdemExpedicaoItemEntity a_entity)
        {
            using (var controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToOrdemExpedicaoItemExcluirAPI());
            }
        }
    }
}
