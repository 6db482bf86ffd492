/*
 * Binds YodaController to AtendimentoEntity without adding or overriding any members.
 */
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.OrdemServico
{
    public class AtendimentoController : YodaController<AtendimentoEntity>
    {
    }
}
