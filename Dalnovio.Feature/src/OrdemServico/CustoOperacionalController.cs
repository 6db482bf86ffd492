/*
 * Sends CustoOperacionalEntity changes through the API layer. Insert, Update and Delete each build
 * the matching API model from the entity and execute it on a new APIController. Each returns the
 * APIResultSet from that call.
 */
using Dalnovio.API;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.OrdemServico
{
    public class CustoOperacionalController : YodaController<CustoOperacionalEntity>
    {
        public APIResultSet Insert(CustoOperacionalEntity a_entity)
        {
            // The return sits inside the using block, so ExecuteAPI finishes before the controller
            // is disposed.
            using (var _apicontroller = new APIController())
            {
                return _apicontroller.ExecuteAPI(a_entity.ParserToCustoOperacionalNovoAPI());
            }

        }

        public APIResultSet Update(CustoOperacionalEntity a_entity)
        {
            using (var _apicontroller = new APIController())
            {
                return _apicontroller.ExecuteAPI(a_entity.ParserToCustoOperacionalAlterarAPI());
            }

        }

        public APIResultSet Delete(CustoOperacionalEntity a_entity)
        {

            using (var _apicontroller = new APIController())
            {
                return _apicontroller.ExecuteAPI(a_entity.ParserToCustoOperacionalExcluirAPI());

            }
        }
    }
}
