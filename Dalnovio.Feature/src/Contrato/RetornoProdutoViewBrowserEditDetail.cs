/*
 * A detail grid of returned products whose caption and columns depend on the SQL text of the first
 * pushed condition. Text containing inutilizado, troca_peca or transformacao = true chooses the
 * caption. Transformacao also adds a read-only Perda column bound to qtd_perda. Rows are deleted
 * through RetornoProdutoController.
 */
using DevExpress.XtraGrid.Columns;
using Dalnovio.Framework.Yoda;
using System;

namespace Dalnovio.Feature.Contrato
{
    public class RetornoProdutoViewBrowserEditDetail : YodaViewBrowserEditDetail<RetornoProdutoEntity>
    {      
        /// <summary>
        /// Assigned in RegisterRequestsActions and read later by the delete action.
        /// </summary>
        RetornoProdutoController Controller;


        public override void RegisterConstraints(RetornoProdutoEntity a_entity)
        {
            base.RegisterConstraints(a_entity);
        }
        public override void Prepare()
        {
            base.Prepare();

            // Only the first condition is inspected; the column is added after base.Prepare has
            // set up the grid.
            if (this.Conditions != null && this.Conditions.Count > 0 && this.Conditions[0].GetSQL().Contains("transformacao = true"))
            {
                var colPerda = new GridColumn();
                colPerda.Caption = "Perda";
                colPerda.FieldName = "qtd_perda";
                colPerda.Visible = true;
                colPerda.OptionsColumn.AllowEdit = false;
                colPerda.OptionsColumn.ReadOnly = true;
                this.LayoutView.ControlWrapper.AddColumn(colPerda);
            }
        }


        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new RetornoProdutoViewEdit();
        }

        public override void RegisterRequestsActions()
        {
            Controller = new RetornoProdutoController();
            RegisterRequestEvent(new YodaViewAutoSaveAction((a_sender) =>
            {
                // A sender of another type reaches Delete as null because of the as cast.
                var result = Controller.Delete(a_sender as RetornoProdutoEntity);
                return result; 

            }), YodaViewAutoSaveRule.Delete);
        }

        public override string GetCaption()
        {
            // The checks run in order, so a condition holding both inutilizado = true and
            // troca_peca = true gets the caption Inutilizados. With no conditions, or none that
            // match, the caption is Produtos.
            if (this.Conditions != null)
                if (this.Conditions.Count > 0)
                {
                    if (this.Conditions[0].GetSQL().Contains("inutilizado = true")) return "Inutilizados";
                    if (this.Conditions[0].GetSQL().Contains("troca_peca = true")) return "Troca de Peça";
                    if (this.Conditions[0].GetSQL().Contains("transformacao = true")) return "Transformação";
                    return "Produtos";
                }

            return "Produtos";
        }
    }
}
