/*
 * Label layout writes go through the API rather than the repository. Each method converts the
 * entity into its request model and runs it on an APIController disposed right after the call.
 */
using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Relatorios
{
    public class LayoutEtiquetaController : YodaController<LayoutEtiquetaEntity>
    {
        /// <summary>
        /// Overwrites the caller's entity finalidade with the given value before converting, so the
        /// change stays on the passed entity.
        /// </summary>
        public APIResultSet Insert(LayoutEtiquetaEntity a_entity, FinalidadeLayoutEtiqueta codigoBarra)
        {
            a_entity.finalidade = codigoBarra;
            using(APIController _controller = new APIController())
            {
                return _controller.ExecuteAPI(a_entity.ParserToLayoutEtiquetaNovoAPI());
            }
        }

        public APIResultSet Update(LayoutEtiquetaEntity a_entity)
        {
            using (APIController _controller = new APIController())
            {
                return _controller.ExecuteAPI(a_entity.ParserToLayoutEtiquetaAlterarAPI());
            }
        }

        public APIResultSet Delete(LayoutEtiquetaEntity a_entity)
        {
            using (APIController _controller = new APIController())
            {
                return _controller.ExecuteAPI(a_entity.ParserToLayoutEtiquetaExcluirAPI());
            }
        }
    }
}
