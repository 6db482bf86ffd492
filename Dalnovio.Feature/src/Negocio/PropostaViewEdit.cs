/*
 * Full proposal edit screen with header fields and the same four detail tabs. The header shows the
 * creator, creation date, number, description, validity and status. Bind maps each control to a
 * PropostaEntity property, and the two address sub-views bind under the "EnderecoEntrega" and
 * "EnderecoCobranca" prefixes. Saves go through PropostaController. The validator requires a
 * description on insert and update. The creator lookup object is only created in ConfigureLookups,
 * which Bind later reads.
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
    public class PropostaViewEdit : YodaViewEdit<PropostaEntity>
    {
        private PropostaController Controller { get; set; }
        /// <summary>
        /// Assigned only in ConfigureLookups; until then Bind would hand BindTo a null lookup.
        /// </summary>
        private UsuarioViewLookup UsuarioLookup { get; set; }
    
        private TextEdit te_numero { get; set; }
        private TextEdit te_descricao { get; set; }
        private DateEdit de_datacriacao { get; set; }
        private DateEdit de_datavalidade { get; set; }       
        private ComboBoxEdit cb_status { get; set; }
        private SearchLookUpEdit le_usuario { get; set; }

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
        /// Sub-views are built here so the later lifecycle methods can forward to them.
        /// </summary>
        public PropostaViewEdit()
            : base()
        {
            this.Controller = new PropostaController();
            this.EnderecoEntregaViewLayout = new EnderecoViewEdit();
            this.EnderecoCobrancaViewLayout = new EnderecoViewEdit();
            this.ItemViewDetail = new PropostaItemViewBrowserEditDetail();
            this.ItemfaturamentoViewDetail = new PropostaItemFaturamentoViewBrowserEditDetail();
        }

        /// <summary>
        /// Only the item and billing-item grids are registered as details; the address tabs are
        /// filled by GetLayoutDetalheEnderecos.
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
        /// The creator lookup and creation date are disabled, so they only display bound values.
        /// The status combo is built from the StatusProposta enum, and the address sub-views create
        /// their own components last.
        /// </summary>
        public override void CreateComponents()
        {
            base.CreateComponents();

            this.le_usuario = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.le_usuario.Enabled = false;
            this.de_datacriacao = LayoutControlComponentDesigner.DateTimeEdit().Create(true);
            this.de_datavalidade = LayoutControlComponentDesigner.DateEdit().Create(true);
            ((TextEdit)this.de_datacriacao).Enabled = false;
            this.te_numero = LayoutControlComponentDesigner.TextEdit().Create(false);
            // Shown while numero is empty, e.g. on a proposal that has not been saved yet.
            this.te_numero.Properties.NullText = "<Automático>";
            this.te_descricao = LayoutControlComponentDesigner.TextEdit().Create(true);
            this.cb_status = LayoutControlComponentDesigner.ComboBox().Create<StatusProposta>(false, true);


            this.tc_detalhe = LayoutControlComponentDesigner.TabControl().Create();
            this.tp_detalhe_item = LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Oferta");
            this.tp_detalhe_itemfaturamento = LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Item de Faturamento");
            this.tp_detalhe_endereco_entrega = LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Endereço de Entrega");
            this.tp_detalhe_endereco_cobranca = LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Endereço de Cobrança");

            this.EnderecoEntregaViewLayout.CreateComponents();
            this.EnderecoCobrancaViewLayout.CreateComponents();

        }

        /// <summary>
        /// Four rows: creator with creation date, number with description, validity with status,
        /// then the tab control. The address layouts are then inserted into their tabs.
        /// </summary>
        public override TableLayoutControlDesigner GetLayout()
        {
            base.LayoutViewEdit.AddRows(4);
            base.LayoutViewEdit.GetRow().NewItem(this.le_usuario, 1,4,1, true).SetItemText("Dados de Criação", true, false).
                                                 BackToRow().NewItem(this.de_datacriacao, 5,4,1, true).
                                                 BackToRow().BackToLayoutControl().
                                         GetRow().NewItem(this.te_numero, 1,4,1, true).SetItemText("Número", true, false).
                                                 BackToRow().NewItem(this.te_descricao,5,8,1, true).SetItemText("Descrição", true, false).
                                                 BackToRow().BackToLayoutControl().
                                         GetRow().NewItem(this.de_datavalidade, 1,4,1, true).SetItemText("Validade", true, false).
                                                 BackToRow().NewItem(this.cb_status, 5,8,1, true).SetItemText("Status", true, false).
                                                 BackToRow().BackToLayoutControl().
                                         GetRow().NewItem(this.tc_detalhe,1,true).
                                                 BackToRow().BackToLayoutControl().Build();
            this.GetLayoutDetalheEnderecos();
            return base.LayoutViewEdit;
        }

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

        /// <summary>
        /// The entity instance only feeds nameof. With an empty a_property the paths are bare names
        /// such as "descricao"; with "EnderecoEntrega" they become "EnderecoEntrega.descricao".
        /// </summary>
        public void Bind<Entity1>(YodaViewEdit<Entity1> a_view, string a_property)
            where Entity1 : YodaEntity, new()
        {
            PropostaEntity entity = new PropostaEntity();
            string path = a_property == string.Empty ? string.Empty : a_property + ".";

            a_view.BindTo(de_datacriacao, path + nameof(entity.datacriacao));
            a_view.BindTo(de_datavalidade, path + nameof(entity.datadevalidade));
            a_view.BindTo(te_numero, path + nameof(entity.numero));
            a_view.BindTo(te_descricao, path + nameof(entity.descricao));
            // Reads UsuarioLookup, so ConfigureLookups must already have run.
            a_view.BindTo(this.UsuarioLookup, path + nameof(entity.UsuarioCriador));
            a_view.BindTo(this.cb_status, path + nameof(entity.status));

            // Both address sub-views bind into this view, so their fields resolve as
            // sub-properties of the matching address on the proposal.
            this.EnderecoEntregaViewLayout.Bind<PropostaEntity>(this, "EnderecoEntrega");
            this.EnderecoCobrancaViewLayout.Bind<PropostaEntity>(this, "EnderecoCobranca");
        }

        public override void RegisterRequestsActions()
        {
            // The sender is cast with `as`, so a non-PropostaEntity sender reaches the controller
            // as null.
            base.RegisterRequestEvent((object a_sender) => this.Controller.Insert(a_sender as PropostaEntity), YodaViewAutoSaveRule.Insert);
            base.RegisterRequestEvent((object a_sender) => this.Controller.Update(a_sender as PropostaEntity), YodaViewAutoSaveRule.Update);
            base.RegisterRequestEvent((object a_sender) => this.Controller.Delete(a_sender as PropostaEntity), YodaViewAutoSaveRule.Delete);
        }

        /// <summary>
        /// Lambdas read propostaopcao from the current proposal at each evaluation, so the grids
        /// follow record changes. Billing items match on "id_documento" and items on
        /// "id_documento_associado".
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
        /// On Delete the description check is not added, so a proposal can be deleted whatever its
        /// description. For other actions the lambda flags a null or empty description; whitespace
        /// alone passes.
        /// </summary>
        public override YodaValidator<PropostaEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            var validator = base.GetValidator(a_autoSaveAction);

            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                validator.Push(this.te_descricao, x => x.descricao == null || x.descricao == string.Empty, "A descrição é obrigatória");
            }

            return validator;
        }

        /// <summary>
        /// Creates the creator lookup over le_usuario with no companion text edit, then lets each
        /// address sub-view set up its lookups.
        /// </summary>
        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
            this.UsuarioLookup = new UsuarioViewLookup(this, this.le_usuario, null);
            this.EnderecoEntregaViewLayout.ConfigureLookups();
            this.EnderecoCobrancaViewLayout.ConfigureLookups();
        }

    }

}
