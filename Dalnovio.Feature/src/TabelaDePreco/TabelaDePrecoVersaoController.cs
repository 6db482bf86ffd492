/*
 * Sends price table version inserts and deletes to the API, each through a new APIController that
 * the using block disposes after returning its result; the class has no update method and, having
 * no access modifier, is internal to its assembly.
 */
using Dalnovio.API;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.TabelaDePreco
{
    class TabelaDePrecoVersaoController : YodaController<TabelaDePrecoVersaoEntity>
    {
        public APIResultSet Insert(TabelaDePrecoVersaoEntity a_entity)
        {
            using (APIController controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToTabelaDePrecoVersaoNovoAPI());
            }
        }

        public APIResultSet Delete(TabelaDePrecoVersaoEntity a_entity)
        {
            using (APIController controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToTabelaDePrecoVersaoExcluirAPI());
            }
        }
    }
}
