/*
 * A triage form for the same shipping-order entity, saved through OrdemExpedicaoController. Number
 * and status are editable. The date, service-order picker and observation memo are disabled as
 * soon as they are created. The main layout has number, date, status, the service-order picker and
 * a tab control. That control has an "Itens" tab for the triage item detail and a "Dados" tab,
 * whose own small layout holds the memo. The item detail is constrained to the current order's ra.
 * The save button is hidden and no request handlers are registered.
 */
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.OrdemExpedicao
{
    public class OrdemTriagemViewEdit : YodaViewEdit<OrdemExpedicaoEntity>
    {
        private OrdemExpedicaoController Controller { get; set; }

        private Feature.OrdemServico.OrdemServicoViewLookup OrdemServicoLookup { get; set; }

        private DevExpress.XtraEditors.TextEdit te_codigo { get; set; }
        private DevExpress.XtraEditors.DateEdit de_data { get; set; }
        private DevExpress.XtraEditors.ComboBoxEdit cb_situacao { get; set; }
        private DevExpress.XtraEditors.SearchLookUpEdit le_ordemservico { get; set; }
        private DevExpress.XtraEditors.MemoEdit me_observacao { get; set; }
        private DevExpress.XtraTab.XtraTabControl tc_detalhe { get; set; }

        private DevExpress.XtraTab.XtraTabPage tp_detalhe_geral { get; set; }
        /// <summary>
        /// Null until GetLayoutDetalheGeral runs during GetLayout; it is a separate designer from
        /// LayoutViewEdit, used only for the "Dados" tab.
        /// </summary>
        private Framework.TableLayoutControl.TableLayoutControlDesigner LayoutDetalheGeral { get; set; }

        /// <summary>
        /// Despite the property name, this holds a triage item detail,
        /// OrdemTriagemItemViewBrowserEditDetail, created in the constructor.
        /// </summary>
        private OrdemTriagemItemViewBrowserEditDetail OrdemExpedicaoItemViewDetail { get; set; }
        private DevExpress.XtraTab.XtraTabPage tp_detalhe_itens { get; set; }

        public OrdemTriagemViewEdit()
            : base("No caption defined.")
        {
            this.Controller = new OrdemExpedicaoController();
            this.OrdemExpedicaoItemViewDetail = new OrdemTriagemItemViewBrowserEditDetail();
        }

        public override YodaController<OrdemExpedicaoEntity> GetController()
        {
            return Controller;
        }

        public override void CreateComponents()
        {
            base.CreateComponents();
            this.te_codigo = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(false);
            // The date editor is created and then disabled at once, so the bound date is only
            // shown here, not edited.
            this.de_data = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.DateEdit().Create(true);
            this.de_data.Enabled = false;
            this.cb_situacao = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.ComboBox().Create<SituacaoOrdemExpedicao>(false);

            this.le_ordemservico = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.le_ordemservico.Enabled = false;
            this.me_observacao = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.MemoEdit().Create();
            this.me_observacao.Enabled = false;

            this.tc_detalhe = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().Create();
            this.tp_detalhe_itens = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Itens");
            this.tp_detalhe_geral = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Dados");
        }
        public override Dalnovio.Framework.TableLayoutControl.TableLayoutControlDesigner GetLayout()
        {
            // Three rows match the three GetRow chains below.
            base.LayoutViewEdit.AddRows(3);
            base.LayoutViewEdit.GetRow()
                        .NewItem(this.te_codigo, 1, 4, 1, true).SetItemText("Número", true, false).BackToRow()
                        .NewItem(this.de_data, 5, 4, 1, true).SetItemText("Data", true, false).BackToRow()
                        .NewItem(this.cb_situacao, 9, 4, 1, true).SetItemText("Situação", true, false).BackToRow().BackToLayoutControl()

                    .GetRow()
                        .NewItem(this.le_ordemservico, 1, 4, 1, true).SetItemText("Ordem Serviço", true, false).BackToRow().BackToLayoutControl()

                    .GetRow()
                        .NewItem(this.tc_detalhe, 1, true).BackToRow().BackToLayoutControl()

                .Build();

            // This runs after the main layout is built and relies on CreateComponents, because it
            // uses me_observacao and tp_detalhe_geral.
            this.GetLayoutDetalheGeral();
            this.LayoutView.sb_save.Visible = false;

            // This returns LayoutViewEdit directly instead of calling base.GetLayout(), unlike
            // OrdemExpedicaoViewEdit.
            return this.LayoutViewEdit;
        }

        private void GetLayoutDetalheGeral()
        {
            // A new designer is built on every call; calling GetLayout twice would add a second
            // layout to the "Dados" tab page.
            this.LayoutDetalheGeral = new Framework.TableLayoutControl.TableLayoutControlDesigner(2, true);

            this.LayoutDetalheGeral
    .GetRow()
        .NewItem(this.me_observacao, 1, 12, 2, true).SetItemText("Observação", true, false).BackToRow().BackToLayoutControl()
    .Build();

            // Adding the built control to the tab page is what makes the memo visible; without
            // this step the memo exists but is never shown.
            this.tp_detalhe_geral.Controls.Add(this.LayoutDetalheGeral.Layout);
        }

        public override void Bind(OrdemExpedicaoEntity a_entity)
        {
            base.Bind(a_entity);

            this.BindTo(this.te_codigo, "numero");
            this.BindTo(this.de_data, "data");
            this.BindTo(this.cb_situacao, "status");
            this.BindTo(this.me_observacao, "observacao");
            // OrdemServicoLookup is created in ConfigureLookups, which must therefore have run
            // before Bind.
            this.BindTo(this.OrdemServicoLookup, "OrdemServico");
            
        }

        public override void RegisterDetails(OrdemExpedicaoEntity a_entity)
        {
            base.RegisterDetails(a_entity);

            this.RegisterDetail(this.tp_detalhe_itens, this.OrdemExpedicaoItemViewDetail);
        }

        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();
            // The instance is only used so that nameof can produce the ra property name; it is
            // never saved.
            OrdemExpedicaoItemEntity entity = new OrdemExpedicaoItemEntity();
            this.OrdemExpedicaoItemViewDetail
                .PushConstraint(nameof(entity.ra), delegate () { return this.GetCurrent().ra; }, true);

        }

        /// <summary>
        /// This override registers nothing and skips the base, so the form has no save handlers.
        /// </summary>
        public override void RegisterRequestsActions()
        {
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();

            // The lookup gets no companion text box, only the disabled search editor.
            this.OrdemServicoLookup = new Feature.OrdemServico.OrdemServicoViewLookup(this, le_ordemservico, null);
        }

        public override string GetCaption()
        {
            return "Ordem de Triagem";
        }
    }
}
