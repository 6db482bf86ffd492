/*
 * Shows service-order operations in an editable list with a fixed caption, opening a new operation
 * editor for any chosen row.
 */
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.OperacaoOrdemServico
{
    /// <summary>
    /// Editable list of service-order operations (the "Operação" route).
    /// </summary>
    public class OperacaoOrdemServicoViewBrowser : YodaViewBrowserEdit<OperacaoOrdemServicoEntity>
    {
        public override string GetCaption()
        {
            return "Operação de Ordem de Serviço";
        }

        /// <summary>
        /// The entity argument is ignored, so each call builds a new editor.
        /// </summary>
        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new OperacaoOrdemServicoViewEdit();
        }
    }
}
