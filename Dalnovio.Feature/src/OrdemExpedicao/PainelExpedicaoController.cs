/*
 * Repository for PainelExpedicaoEntity, built with the same true flag as
 * FinalizarSeparacaoController, which reads it to find an order's establishment.
 */
using Dalnovio.Feature.Produto;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.OrdemExpedicao
{
    public class PainelExpedicaoController : YodaController<PainelExpedicaoEntity>
    {
        public override YodaRepository<PainelExpedicaoEntity> GetRepository()
        {
            return new YodaRepository<PainelExpedicaoEntity>(true); // SEM MODO RECRIAÇÃO
        }
    }
}
