/*
 * Master edit form for a category price table: code and description fields above a tab control
 * whose items page hosts the item detail grid. The constructor creates the controller and the
 * detail browser once. RegisterDetails places that browser on the items tab, and
 * RegisterDetailsConstraints ties its rows to the current master record. Insert, update and delete
 * all go through the same controller, and outside delete the code must be filled.
 */
using System;


using Dalnovio.Framework.TableLayoutControl;

using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.TabelaDePreco
{
    public class TabelaDePrecoCategoriaViewEdit : YodaViewEdit<TabelaDePrecoCategoriaEntity>
    {
        /// <summary>
        /// Also returned by GetController, so the framework and the save actions share one
        /// instance.
        /// </summary>
        private TabelaDePrecoCategoriaController Controller { get; set; }

        #region COMPONENTES

#pragma warning disable 0169
        private DevExpress.XtraEditors.TextEdit te_codigo { get; set; }
        private DevExpress.XtraEditors.TextEdit te_descricao { get; set; }

        private DevExpress.XtraTab.XtraTabControl tc_detalhe { get; set; }
        private DevExpress.XtraEditors.SimpleButton sb_copiarTabelaPreco { get; set; }
        /// <summary>
        /// Created once in the constructor. RegisterDetails and RegisterDetailsConstraints must
        /// work on the same instance for the tab and the constraint to match.
        /// </summary>
        private TabelaDePrecoCategoriaItemViewBrowerEditDetail TabelaDePrecoItemViewDetail { get; set; }
#pragma warning restore 0169

        #region TAB PAGES

        /// <summary>
        /// Created in CreateComponents as a page of tc_detalhe, and filled by RegisterDetail.
        /// </summary>
        private DevExpress.XtraTab.XtraTabPage tp_detalhe_itens { get; set; }        

        #endregion

        #endregion

        public TabelaDePrecoCategoriaViewEdit(): base("No caption defined.")
        {
            this.Controller = new TabelaDePrecoCategoriaController();
            this.TabelaDePrecoItemViewDetail = new TabelaDePrecoCategoriaItemViewBrowerEditDetail();
        }

        public override Framework.Yoda.YodaController<TabelaDePrecoCategoriaEntity> GetController()
        {
            return this.Controller;
        }

        public override void CreateComponents()
        {
            base.CreateComponents();

            this.te_codigo = LayoutControlComponentDesigner.TextEdit().Create(true);
            this.te_descricao = LayoutControlComponentDesigner.TextEdit().Create(true);

            this.tc_detalhe = LayoutControlComponentDesigner.TabControl().Create();            

            // Must come after tc_detalhe is created, since the page is added to that control.
            this.tp_detalhe_itens = LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Itens");
        }

        /// <summary>
        /// Sends the current record's tabeladepreco and the Watcher to the controller's
        /// CopiaTabelaPreco.
        /// </summary>
        private void CopiarTabelaClick(object sender, EventArgs e)
        {
            var tabelaDePrecoId = this.GetCurrent().tabeladepreco;
            Controller.CopiaTabelaPreco(tabelaDePrecoId, Watcher);
        }

        public override TableLayoutControlDesigner GetLayout()
        {                                    
            this.LayoutViewEdit.AddRows(3);

            // The first row holds code and description. The second holds the tab control that
            // carries the item grid.
            this.LayoutViewEdit.GetRow()
                .NewItem(this.te_codigo, 1, 3, 1, true).SetItemText("Código", true, false)
                    .BackToRow()
                .NewItem(this.te_descricao, 4, 9, 1, true).SetItemText("Descrição", true, false)
                    .BackToRow()
                .BackToLayoutControl()                
                .GetRow()
                    .NewItem(tc_detalhe, 1,true)
                    .BackToRow()
                .BackToLayoutControl()
                .Build();
            return base.GetLayout();
        }

        public override void Bind(TabelaDePrecoCategoriaEntity a_entity)
        {
            base.Bind(a_entity);

            // Property names are strings, so renaming codigo or descricao on the entity breaks the
            // binding silently.
            this.BindTo(te_codigo, "codigo");
            this.BindTo(te_descricao, "descricao");
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();            
        }

        public override void RegisterDetails(TabelaDePrecoCategoriaEntity a_entity)
        {
            base.RegisterDetails(a_entity);

            // Attaches the item browser to the items tab. tp_detalhe_itens must already exist from
            // CreateComponents.
            base.RegisterDetail(this.tp_detalhe_itens, TabelaDePrecoItemViewDetail);
        }

        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();

            // The instance is used only to build a typed property reference, so the column name
            // follows a rename of id_tabeladeprecocategoria.
            var entity = new TabelaDePrecoCategoriaItemEntity();


            // The delegate reads tabeladepreco of the current master each time it is called, so
            // the item grid follows whichever master record is selected.
            this.TabelaDePrecoItemViewDetail.PushConstraint(entity.Property(s => s.id_tabeladeprecocategoria), new YodaViewGetCurrentValue(() => this.GetCurrent().tabeladepreco), true);
        }

        public override void RegisterRequestsActions()
        {
            // Each cast with as yields null if the sender is of another type.
            base.RegisterRequestEvent(new YodaViewAutoSaveAction(a_sender => Controller.Insert((a_sender as TabelaDePrecoCategoriaEntity)))
                                                , YodaViewAutoSaveRule.Insert);

            base.RegisterRequestEvent(new YodaViewAutoSaveAction(a_sender => Controller.Update((a_sender as TabelaDePrecoCategoriaEntity)))
                                                , YodaViewAutoSaveRule.Update);

            base.RegisterRequestEvent(new YodaViewAutoSaveAction(a_sender => Controller.Delete((a_sender as TabelaDePrecoCategoriaEntity)))
                                  , YodaViewAutoSaveRule.Delete);
        }
        
        public override YodaValidator<TabelaDePrecoCategoriaEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            var validator = base.GetValidator(a_autoSaveAction);

            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // Only null and "" are rejected. A code of " " passes, because the comparison is
                // with string.Empty and not a trimmed value.
                validator.Push(te_codigo, x => x.codigo == null || x.codigo == string.Empty, "O código é obrigatório");
            }

            return validator;
        }
    }
}
