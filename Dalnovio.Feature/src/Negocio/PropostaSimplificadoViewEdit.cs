/*
 * Edit screen for PropostaEntity that shows only detail tabs: items, billing items, delivery
 * address and billing address. It has no header fields. Insert, update and delete requests go to a
 * PropostaController owned by the view. Both item grids are filtered by the current proposal's
 * propostaopcao, read each time the constraint is evaluated. The two address tabs host
 * EnderecoViewEdit layouts; the view forwards component creation and lookup setup to them.
 */
using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraEditors.Controls;
using Dalnovio;
using Dalnovio.Feature;
using Dalnovio.Common.Utils;
using Dalnovio.Common.Resource;
using System.Windows.Forms;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Feature.Usuario;
using Dalnovio.Feature.InformacaoAdicional;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using Newtonsoft.Json;

namespace Dalnovio.Feature.Negocio
{
    public class PropostaSimplificadoViewEdit : YodaViewEdit<PropostaEntity>
    {
        private PropostaController Controller { get; set; }
        private UsuarioViewLookup UsuarioLookup { get; set; }

        private XtraTabControl tc_detalhe { get; set; }
        private XtraTabPage tp_detalhe_endereco_entrega { get; set; }
        private EnderecoViewEdit EnderecoEntregaViewLayout { get; set; }
        private XtraTabPage tp_detalhe_item { get; set; }
        private XtraTabPage tp_detalhe_itemfaturamento { get; set; }
        private PropostaItemViewBrowserEditDetail ItemViewDetail { get; set; }
        private PropostaItemFaturamentoViewBrowserEditDetail ItemfaturamentoViewDetail { get; set; }
        private XtraTabPage tp_detalhe_endereco_cobranca { get; set; }
        private EnderecoViewEdit EnderecoCobrancaViewLayout { get; set; }


        /// <summary>
        /// Sub-views are built here so CreateComponents, GetLayout and ConfigureLookups can forward
        /// to them later.
        /// </summary>
        public PropostaSimplificadoViewEdit()
            : base()
        {
            this.Controller = new PropostaController();
            this.EnderecoEntregaViewLayout = new EnderecoViewEdit();
            this.EnderecoCobrancaViewLayout = new EnderecoViewEdit();
            this.ItemViewDetail = new PropostaItemViewBrowserEditDetail();
            this.ItemfaturamentoViewDetail = new PropostaItemFaturamentoViewBrowserEditDetail();
        }

        /// <summary>
        /// Only the two grid tabs are registered as details; the address tabs get their content
        /// from GetLayoutDetalheEnderecos instead.
        /// </summary>
        public override void RegisterDetails(PropostaEntity a_entity)
        {
            base.RegisterDetails(a_entity);
            base.RegisterDetail(tp_detalhe_item, this.ItemViewDetail);
            base.RegisterDetail(tp_detalhe_itemfaturamento, this.ItemfaturamentoViewDetail);
        }

        public override YodaController<PropostaEntity> GetController()
        {
            return this.Controller;
        }

        public override string GetCaption()
        {
            return "Cadastro Proposta";
        }

        /// <summary>
        /// Tabs appear in the order created. The address sub-views must create their components
        /// here, before GetLayout asks them for their layouts.
        /// </summary>
        public override void CreateComponents()
        {
            base.CreateComponents();

            this.tc_detalhe = LayoutControlComponentDesigner.TabControl().Create();

            this.tp_detalhe_item = LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Itens");
            this.tp_detalhe_itemfaturamento = LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Item de Faturamento");
            this.tp_detalhe_endereco_entrega = LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Endereço de Entrega");
            this.tp_detalhe_endereco_cobranca = LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Endereço de Cobrança");

            this.EnderecoEntregaViewLayout.CreateComponents();
            this.EnderecoCobrancaViewLayout.CreateComponents();

        }

        /// <summary>
        /// One row holds the whole tab control; after Build, each address layout is placed inside
        /// its tab.
        /// </summary>
        public override TableLayoutControlDesigner GetLayout()
        {
            base.LayoutViewEdit.AddRows(1);
            base.LayoutViewEdit.GetRow().NewItem(this.tc_detalhe, 1, true).
                                                 BackToRow().BackToLayoutControl().Build();
            this.GetLayoutDetalheEnderecos();
            return base.LayoutViewEdit;
        }

        /// <summary>
        /// Each sub-view's GetLayout builds its own designer, whose Layout control becomes the tab
        /// page's content.
        /// </summary>
        private void GetLayoutDetalheEnderecos()
        {
            this.tp_detalhe_endereco_entrega.Controls.Add(this.EnderecoEntregaViewLayout.GetLayout().Layout);
            this.tp_detalhe_endereco_cobranca.Controls.Add(this.EnderecoCobrancaViewLayout.GetLayout().Layout);
        }

        public override void Bind(PropostaEntity a_entity)
        {
            base.Bind(a_entity);
            this.Bind<PropostaEntity>(this, string.Empty);
        }

        public void Bind<Entity1>(YodaViewEdit<Entity1> a_view, string a_property)
            where Entity1 : YodaEntity, new()
        {
            PropostaEntity entity = new PropostaEntity();
            string path = a_property == string.Empty ? string.Empty : a_property + ".";

        }

        /// <summary>
        /// The sender is cast with `as`, so a sender that is not a PropostaEntity reaches the
        /// controller as null.
        /// </summary>
        public override void RegisterRequestsActions()
        {
            base.RegisterRequestEvent((object a_sender) => this.Controller.Insert(a_sender as PropostaEntity), YodaViewAutoSaveRule.Insert);
            base.RegisterRequestEvent((object a_sender) => this.Controller.Update(a_sender as PropostaEntity), YodaViewAutoSaveRule.Update);
            base.RegisterRequestEvent((object a_sender) => this.Controller.Delete(a_sender as PropostaEntity), YodaViewAutoSaveRule.Delete);
        }

        /// <summary>
        /// Each lambda is evaluated against the proposal currently shown, so both grids follow
        /// record changes without re-registering. Billing items match on "id_documento" and items
        /// on "id_documento_associado", both compared with propostaopcao.
        /// </summary>
        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();

            PropostaItemFaturamentoEntity pitListener = new PropostaItemFaturamentoEntity();
            this.ItemfaturamentoViewDetail.PushConstraint("id_documento", () => base.GetCurrent().propostaopcao, true);

            PropostaItemEntity pipListener = new PropostaItemEntity();
            this.ItemViewDetail.PushConstraint("id_documento_associado", () => base.GetCurrent().propostaopcao, true);
            // The item grid's handlers call this after item changes; this screen has no totals to
            // recalculate, so it only reports success.
            this.ItemViewDetail.atualizadetails = () => new API.APIResultSet() { Codigo = "OK" };
        }

        /// <summary>
        /// Each address sub-view sets up its own lookups after the base ones.
        /// </summary>
        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
            this.EnderecoEntregaViewLayout.ConfigureLookups();
            this.EnderecoCobrancaViewLayout.ConfigureLookups();
        }

    }

}
