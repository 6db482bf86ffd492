/*
 * Overrides the two hooks the base detail grid calls: one titles the grid, the other picks the
 * edit view opened for a row.
 */
using DevExpress.XtraGrid.Views.Grid;


using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;


namespace Dalnovio.Feature.Viagem
{
    /// <summary>
    /// Detail grid listing the vehicle movements.
    /// </summary>
    public class MovimentoVeiculoViewBrowserEditDetail : YodaViewBrowserEditDetail<MovimentoVeiculoEntity>
    {
        public override string GetCaption()
        {
            return "Movimentos dos Veículos";
        }

        /// <summary>
        /// A new edit view is built on each call, and a_entity is not read.
        /// </summary>
        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new ViagemEquipeViewEdit();
        }
    }
}
