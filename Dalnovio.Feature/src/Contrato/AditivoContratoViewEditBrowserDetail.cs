/*
 * Sets up the addendum detail grid shown for a business record. Prepare swaps the base grid
 * columns for three read-only ones. GetViewEdit flags the entity as an addendum before returning
 * the business edit view. The registered auto-save action sends row deletions to
 * NegocioController.
 */
using Dalnovio.API;
using Dalnovio.Feature.Negocio;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Contrato
{
    public class AditivoContratoViewEditBrowserDetail : YodaViewBrowserEditDetail<NegocioEntity>
    {
        public override void Prepare()
        {
            // Runs before ClearColumns, so any columns the base setup adds to the grid are removed
            // below.
            base.Prepare();

            // Replaces the inherited columns with three read-only columns: number, addendum date
            // and due date.
            this.LayoutView.ControlWrapper.ClearColumns();

            var col = new DevExpress.XtraGrid.Columns.GridColumn();
            col.Caption = "Número";
            // FieldName names the NegocioEntity property the grid reads, so a misspelt name leaves
            // the column blank.
            col.FieldName = "numero";
            col.Visible = true;
            // Both flags are set so the cell neither opens an editor nor accepts a value, and the
            // other two columns repeat this.
            col.OptionsColumn.AllowEdit = false;
            col.OptionsColumn.ReadOnly = true;
            this.LayoutView.ControlWrapper.AddColumn(col);

            col = new DevExpress.XtraGrid.Columns.GridColumn();
            col.Caption = "Data do Aditivo";
            // The addendum date is read from the business date field.
            col.FieldName = "datadonegocio";
            col.Visible = true;
            col.OptionsColumn.AllowEdit = false;
            col.OptionsColumn.ReadOnly = true;
            this.LayoutView.ControlWrapper.AddColumn(col);

            col = new DevExpress.XtraGrid.Columns.GridColumn();
            col.Caption = "Data de Vencimento";
            col.FieldName = "datavencimento";
            col.Visible = true;
            col.OptionsColumn.AllowEdit = false;
            col.OptionsColumn.ReadOnly = true;
            this.LayoutView.ControlWrapper.AddColumn(col);
        }

        public override string GetCaption()
        {
            return "Aditivos";
        }

        public override void RegisterConstraints(NegocioEntity a_entity)
        {
            base.RegisterConstraints(a_entity);
        }

        /// <summary>
        /// Marks the entity as an addendum, creating one when none is given, then opens the
        /// standard business edit view.
        /// </summary>
        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            NegocioEntity negocio = null;
            if (a_entity != null)
                negocio = (NegocioEntity)a_entity;

            else
                negocio = new NegocioEntity();
            // Set on both paths, so a passed-in entity is also flagged as an addendum.
            negocio.aditivo = true;
            a_entity = negocio;
            return new NegocioViewEdit();
        }

        /// <summary>
        /// Deleting a detail row deletes the business record through the API and returns that
        /// call's result.
        /// </summary>
        public override void RegisterRequestsActions()
        {
            base.RegisterRequestEvent
                (new YodaViewAutoSaveAction((object a_sender) =>
                {
                    NegocioController controller = new NegocioController();
                    // The cast uses as, so a sender that is not a NegocioEntity reaches Delete as
                    // null.
                    Dalnovio.API.APIResultSet result = controller.Delete(a_sender as NegocioEntity);

                    return result;
                })
                , YodaViewAutoSaveRule.Delete);
        }
    }
}
