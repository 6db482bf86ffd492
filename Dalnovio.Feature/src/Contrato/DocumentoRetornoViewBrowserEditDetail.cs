/*
 * Detail grid of return documents with three behaviours. An extra button opens a
 * pendency-treatment editor for the selected row. Cells in the tem_pendencia column are coloured
 * by each row's pendencia flag. Deletions go through DocumentoRetornoController via an auto-save
 * action.
 */
namespace Dalnovio.Feature.Contrato
{
    using System.Windows.Forms;
    using DevExpress.XtraLayout;
    using DevExpress.XtraEditors;
    using Dalnovio.Framework.Yoda;
    using Dalnovio.Common.Utils;
    using Dalnovio.Common.Resource;

    public class DocumentoRetornoViewBrowserEditDetail : YodaViewBrowserEditDetail<DocumentoRetornoEntity>
    {
        private DocumentoRetornoController Controller { get; set; }
        
        public override void RegisterConstraints(DocumentoRetornoEntity a_entity)
        {
            base.RegisterConstraints(a_entity);
        }
        
        public override void Prepare(){
            base.Prepare();
            this.LayoutView.sb_extra.Image = SimpleSingleton<ResourceImage>.GetInstance().Feature().PriceSmall();
            this.LayoutView.sb_extra.Visible = true;
            // The click builds a new IndenizacaoEntity linked to the selected row's
            // documentoretorno value and shows the treatment editor modally in Web layout. It then
            // refreshes the grid so that changes made in the editor appear.
            this.LayoutView.sb_extra.Click += (a, b) =>{
                var entity = this.DataControl.DataSource.GetCurrent();
                if(entity == null) {
                    GUI.AlertMessage("Selecione um registro!");
                    return;
                }
                var obj = new IndenizacaoEntity();
                obj.documentoretorno_id = entity.documentoretorno;
                YodaLayoutViewDesigner.ConfigureLayoutViewEdit(new TratamentoPendenciaViewEdit(), YodaViewLayoutMode.Web, obj).ShowModal();
                this.Refresh();
            };

            this.LayoutView.ControlWrapper.SetRowCellStyleEventHandler((sender, e) =>{
                // Negative row handles, which DevExpress uses for non-data rows such as group
                // rows, and handles at or past the DTO list count are skipped, so indexing into
                // DataSource stays in range.
                if(e.RowHandle >= 0 && e.RowHandle < this.DataControl.DataSource.GetDTO().DataSource.Count){
                    if(e.Column.FieldName == "tem_pendencia"){
                        var entity = this.DataControl.DataSource.GetDTO().DataSource[e.RowHandle];
                        // Only the tem_pendencia cell is painted: IndianRed when pendencia is
                        // true, LightBlue otherwise.
                        if(entity.pendencia){
                            e.Appearance.BackColor = System.Drawing.Color.IndianRed;
                        } else 
                            e.Appearance.BackColor = System.Drawing.Color.LightBlue;
                    }
                }
            });
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new DocumentoRetornoViewEdit();
        }

        public override string GetCaption()
        {
            return "Docs. de Retorno";
        }
        
        public override void RegisterRequestsActions()
        {
            // The controller is stored in the property and captured by the delete action, and the
            // row is cast with as, so a sender that is not a DocumentoRetornoEntity reaches Delete
            // as null.
            this.Controller = new DocumentoRetornoController();
            this.RegisterRequestEvent(new YodaViewAutoSaveAction(a_sender =>
            {
                return Controller.Delete(a_sender as DocumentoRetornoEntity);
            }), YodaViewAutoSaveRule.Delete);
        }
    }
}
