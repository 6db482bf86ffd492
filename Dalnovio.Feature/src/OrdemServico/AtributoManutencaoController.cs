/*
 * Sends AtributoManutencaoEntity changes through the API layer. Insert, Update and Delete each
 * convert the entity into its matching API model and run it on a new APIController. Each returns
 * the APIResultSet from that call.
 */
using Dalnovio.API;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.OrdemServico
{
    public class AtributoManutencaoController : YodaController<AtributoManutencaoEntity>
    {
        public APIResultSet Insert(AtributoManutencaoEntity a_entity)
        {
            // The using block disposes the controller after ExecuteAPI returns its result, so each
            // controller serves only one call.
            using (APIController _apicontroller = new APIController())
            {
                return _apicontroller.ExecuteAPI(a_entity.ParserToAtributoManutencaoNovoAPI());
            }

        }

        public APIResultSet Update(AtributoManutencaoEntity a_entity)
        {
            using (APIController _apicontroller = new APIController())
            {
                return _apicontroller.ExecuteAPI(a_entity.ParserToAtributoManutencaoAlterarAPI());
            }

        }

        public APIResultSet Delete(AtributoManutencaoEntity a_entity)
        {

            using (APIController _apicontroller = new APIController())
            {
                return _apicontroller.ExecuteAPI(a_entity.ParserToAtributoManutencaoExcluirAPI());

            }
        }
    }
}
