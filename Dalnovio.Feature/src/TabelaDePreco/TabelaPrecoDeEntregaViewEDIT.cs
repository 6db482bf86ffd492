/*
 * Edits a delivery price table header made of code, description, type and a customer chosen
 * through a lookup, with its postal-code range items listed in one detail tab. The constructor
 * creates the controller and the item detail. The overrides of the base view then create the
 * editors, lay them out, bind them to entity properties, build the customer lookup, attach the
 * detail to its tab and filter it by the current table id. Bind needs the lookup from
 * ConfigureLookups to exist already. Insert, update and delete requests go to the controller, and
 * the validator checks the code on everything but delete.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Participante;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.Linq.Expressions;
using System.Windows.Forms;

namespace Dalnovio.Feature.TabelaDePreco
{
    /// <summary>
    /// Edit screen for a delivery price table header, with its postal-code range items in a tab.
    /// </summary>
    public class TabelaPrecoDeEntregaViewEdit : YodaViewEdit<TabelaPrecoDeEntregaEntity>
    {
        /// <summary>
        /// Created once in the constructor and used by GetController, the copy button and all three
        /// request actions.
        /// </summary>
        private TabelaPrecoDeEntregaController Controller { get; set; }

        /// <summary>
        /// Stays null until ConfigureLookups runs, and Bind passes it to BindTo.
        /// </summary>
        private ClienteViewLookup ClienteLookup { get; set; }

        /// <summary>
        /// The item detail is created here so RegisterDetails can attach it to its tab.
        /// </summary>
        public TabelaPrecoDeEntregaViewEdit()
            : base()
        {
            this.Controller = new TabelaPrecoDeEntregaController();

            this.TabelaPrecoDeEntregaItemViewDetail = new TabelaPrecoDeEntregaItemViewBrowerEditDetail();
        }

        /// <summary>
        /// Returns the same controller instance every time, so the base view and this screen share
        /// one controller.
        /// </summary>
        public override YodaController<TabelaPrecoDeEntregaEntity> GetController()
        {
            return this.Controller;
        }

        /// <summary>
        /// The editors are created here and not in the constructor, so GetLayout, Bind and
        /// ConfigureLookups can only use them after this has run.
        /// </summary>
        public override void CreateComponents()
        {
            base.CreateComponents();

            this.te_codigo = LayoutControlComponentDesigner.TextEdit().Create(true);
            this.te_descricao = LayoutControlComponentDesigner.TextEdit().Create(true);

            this.tc_detalhe = LayoutControlComponentDesigner.TabControl().Create();

            // Both customer editors are handed to ClienteViewLookup in ConfigureLookups: the
            // search editor picks the customer and the text editor sits beside it in the layout.
            this.le_cliente = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.te_cliente = LayoutControlComponentDesigner.TextEdit().Create();

            // The combo's items come from the TipoTabelaDePreco enum, which is why
            // EventTipoOnChanged can cast its EditValue to that enum.
            this.cb_tipotabela = LayoutControlComponentDesigner.ComboBox().Create<TipoTabelaDePreco>();

            // The copy button, like the general table's, copies whichever table is current when it
            // is clicked.
            this.sb_copiarTabelaPreco = LayoutControlComponentDesigner.Button().CreateSimpleButton("Copiar Tabela", this.CopiarTabelaClick);

            // This screen has one tab, for range items, where the general price table has two.
            this.tp_detalhe_itens = LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Itens");
        }

        private void CopiarTabelaClick(object sender, EventArgs e)
        {
            // The id is taken from the current record at click time.
            var id_tabela_preco = this.GetCurrent().id;
            // The base view's Watcher is passed along with the id to the controller's copy call.
            this.Controller.CopiaTabelaPreco(id_tabela_preco, this.Watcher);
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            // Four rows: copy button, type and customer, code and description, detail tabs.
            this.LayoutViewEdit.AddRows(4);

            // NewItem takes a start column and a span. Every row ends at column 12: 11+2, then
            // 1+3, 4+3 and 7+6, then 1+3 and 4+9, each reaching 13. The button alone at column 11
            // therefore sits at the right-hand end of its row.
            this.LayoutViewEdit.GetRow()
                  .NewItem(this.sb_copiarTabelaPreco, 11, 2)
                  .BackToRow().
                BackToLayoutControl();

            // Type, customer lookup and customer text share one row; the text editor has no
            // caption.
            this.LayoutViewEdit.GetRow()
                              .NewItem(this.cb_tipotabela, 1, 3).SetItemText("Tipo")
                        .BackToRow().NewItem(this.le_cliente, 4, 3).SetItemText("Responsável Financeiro")
                    .BackToRow().NewItem(this.te_cliente, 7, 6)
                .BackToRow().
            BackToLayoutControl();

            this.LayoutViewEdit.GetRow()
                              .NewItem(this.te_codigo, 1, 3).SetItemText("Código")
                        .BackToRow().NewItem(this.te_descricao, 4, 9).SetItemText("Descrição")
                .BackToRow().
            BackToLayoutControl();

            //----------------------------------------------------------
            this.LayoutViewEdit.GetRow()
                              .NewItem(this.tc_detalhe, 1)
                    .BackToRow().
            BackToLayoutControl().Build();

            //----------------------------------------------------------
            return base.GetLayout();
        }

        /// <summary>
        /// Properties are named by strings, so renaming an entity property is not caught by the
        /// compiler and leaves that editor unbound.
        /// </summary>
        public override void Bind(TabelaPrecoDeEntregaEntity a_entity)
        {
            base.Bind(a_entity);

            this.BindTo(this.te_codigo, "codigo");
            this.BindTo(this.te_descricao, "descricao");
            this.BindTo(this.cb_tipotabela, "tipo");

            // Depends on ConfigureLookups having created the lookup before Bind runs.
            this.BindTo(this.ClienteLookup, "Cliente");
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();

            // The lookup needs both customer editors, so it must be built after CreateComponents.
            this.ClienteLookup = new ClienteViewLookup(this, this.le_cliente, this.te_cliente);
        }

        public override void RegisterDetails(TabelaPrecoDeEntregaEntity a_entity)
        {
            base.RegisterDetails(a_entity);

            // Links the tab page to the item detail created in the constructor.
            this.RegisterDetail(this.tp_detalhe_itens, this.TabelaPrecoDeEntregaItemViewDetail);
        }

        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();

            // Used only for nameof of the parent id column.
            var auxTabelaPrecoDeEntregaItemEntity = new TabelaPrecoDeEntregaItemEntity();

            // Range items are filtered by the current table id, read again each time.
            this.TabelaPrecoDeEntregaItemViewDetail.PushConstraint(nameof(auxTabelaPrecoDeEntregaItemEntity.id_tabela_preco_de_entrega), () => this.GetCurrent().id);
        }

        /// <summary>
        /// Each request casts the sender with as, so a sender of another type reaches the
        /// controller as null.
        /// </summary>
        public override void RegisterRequestsActions()
        {
            this.RegisterRequestEvent(a_sender => this.Controller.Insert(a_sender as TabelaPrecoDeEntregaEntity), YodaViewAutoSaveRule.Insert);
            this.RegisterRequestEvent(a_sender => this.Controller.Update(a_sender as TabelaPrecoDeEntregaEntity), YodaViewAutoSaveRule.Update);
            this.RegisterRequestEvent(a_sender => this.Controller.Delete(a_sender as TabelaPrecoDeEntregaEntity), YodaViewAutoSaveRule.Delete);
        }

        /// <summary>
        /// For delete, only the base validator's rules apply.
        /// </summary>
        public override YodaValidator<TabelaPrecoDeEntregaEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            YodaValidator<TabelaPrecoDeEntregaEntity> Validator = base.GetValidator(a_autoSaveAction);

            // Only the code is checked here; no customer rule exists for the Cliente type on this
            // screen.
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // Only null and empty codes are rejected; a code of spaces passes.
                Validator.Push(this.te_codigo, x => x.codigo == null || x.codigo == string.Empty, "O código é obrigatório");
            }
            return Validator;
        }

        public override void RegisterDefaultEvents()
        {
            base.RegisterDefaultEvents();
            // The handler is attached to the type combo, so it fires whenever its selected index
            // changes.
            this.cb_tipotabela.SelectedIndexChanged += new EventHandler(this.EventTipoOnChanged);
        }

        private void EventTipoOnChanged(object sender, EventArgs e)
        {
            // Only Cliente leaves the customer editable; other types clear it.
            this.le_cliente.Enabled = (TipoTabelaDePreco)this.cb_tipotabela.EditValue == TipoTabelaDePreco.Cliente;
            // Any type other than Cliente leaves the customer editor disabled.
            if (!this.le_cliente.Enabled)
            {
                // Emptying the editor drops a customer chosen while the type was still Cliente.
                this.le_cliente.EditValue = null;
            }
        }

        //==================================================================
        // Campos do Cabeçalho

        private DevExpress.XtraEditors.TextEdit te_codigo { get; set; }

        /// <summary>
        /// Bound to the descricao property and shown in the second half of the code row.
        /// </summary>
        private DevExpress.XtraEditors.TextEdit te_descricao { get; set; }

        private DevExpress.XtraTab.XtraTabControl tc_detalhe { get; set; }

        private DevExpress.XtraEditors.SearchLookUpEdit le_cliente { get; set; }

        private DevExpress.XtraEditors.TextEdit te_cliente { get; set; }

        private DevExpress.XtraEditors.ComboBoxEdit cb_tipotabela { get; set; }

        private DevExpress.XtraEditors.SimpleButton sb_copiarTabelaPreco { get; set; }

        //==================================================================
        // Detalhes

        private TabelaPrecoDeEntregaItemViewBrowerEditDetail TabelaPrecoDeEntregaItemViewDetail { get; set; }

        /// <summary>
        /// Created in CreateComponents inside tc_detalhe and given the item detail in
        /// RegisterDetails.
        /// </summary>
        private DevExpress.XtraTab.XtraTabPage tp_detalhe_itens { get; set; }
    }
}
