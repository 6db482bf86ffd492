/*
 * Builds the edit form for a TabelaDePrecoEntity by overriding YodaViewEdit hooks: header editors,
 * a copy button and a tab control with Itens and Reajustes pages are created, laid out in four
 * rows, bound to entity properties by name, and insert, update and delete go to one
 * TabelaDePrecoController. The two detail views made in the constructor are attached to those tabs
 * and constrained to the current table's id. Validation requires a code, and a customer only when
 * the type is Cliente, and changing the type combo enables or clears the customer lookup to match.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.Linq.Expressions;
using System.Windows.Forms;

namespace Dalnovio.Feature.TabelaDePreco
{
    public class TabelaDePrecoViewEdit : YodaViewEdit<TabelaDePrecoEntity>
    {
        /// <summary>
        /// Wraps le_cliente and te_cliente. Only ConfigureLookups assigns it, so Bind relies on
        /// that hook having run first, or it binds a null lookup.
        /// </summary>
        private Participante.ClienteViewLookup ClienteLookup { get; set; }

        /// <summary>
        /// Controller and both detail views are created once here, so GetController,
        /// RegisterDetails and RegisterDetailsConstraints all work on these same instances.
        /// </summary>
        public TabelaDePrecoViewEdit() : base()
        {
            this.Controller = new TabelaDePrecoController();

            this.TabelaDePrecoItemViewDetail = new TabelaDePrecoItemViewBrowerEditDetail();
            this.TabelaDePrecoVersaoViewDetail = new TabelaDePrecoVersaoViewBrowerEditDetail();
        }

        public override YodaController<TabelaDePrecoEntity> GetController()
        {
            return this.Controller;
        }

        public override void CreateComponents()
        {
            base.CreateComponents();

            this.te_codigo = LayoutControlComponentDesigner.TextEdit().Create(true);
            this.te_descricao = LayoutControlComponentDesigner.TextEdit().Create(true);

            this.tc_detalhe = LayoutControlComponentDesigner.TabControl().Create();

            this.le_cliente = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.te_cliente = LayoutControlComponentDesigner.TextEdit().Create();

            this.cb_tipotabela = LayoutControlComponentDesigner.ComboBox().Create<TipoTabelaDePreco>();

            // The handler is wired at creation and reads the current record only when clicked.
            this.sb_copiarTabelaPreco = LayoutControlComponentDesigner.Button().CreateSimpleButton("Copiar Tabela", this.CopiarTabelaClick);

            this.tp_detalhe_itens = LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Itens");
            this.tp_detalhe_versoes = LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Reajustes");
        }

        private void CopiarTabelaClick(object sender, EventArgs e)
        {
            var id_tabela_preco = this.GetCurrent().id;
            this.Controller.CopiaTabelaPreco(id_tabela_preco, this.Watcher);
        }

        /// <summary>
        /// AddRows(4) matches the four GetRow chains below. Build is called only after the last row
        /// is added, and then base.GetLayout supplies the result.
        /// </summary>
        public override TableLayoutControlDesigner GetLayout()
        {
            this.LayoutViewEdit.AddRows(4);

            this.LayoutViewEdit.GetRow()
                  .NewItem(this.sb_copiarTabelaPreco, 11, 2)
                  .BackToRow().
                BackToLayoutControl();

            // Each item's start plus width gives the next start: 1+3=4, 4+3=7, and te_cliente from
            // 7 with width 6 ends at column 12, as does the copy button at 11 with width 2.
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
        /// Bindings use property-name strings, so renaming codigo, descricao, tipo or Cliente on
        /// the entity breaks them without a compile error.
        /// </summary>
        public override void Bind(TabelaDePrecoEntity a_entity)
        {
            base.Bind(a_entity);

            this.BindTo(this.te_codigo, "codigo");
            this.BindTo(this.te_descricao, "descricao");
            this.BindTo(this.cb_tipotabela, "tipo");

            this.BindTo(this.ClienteLookup, "Cliente");
        }

        //--------------------------------------------------------
        public override void RegisterDetails(TabelaDePrecoEntity a_entity)
        {
            base.RegisterDetails(a_entity);

            this.RegisterDetail(this.tp_detalhe_itens, this.TabelaDePrecoItemViewDetail);
            this.RegisterDetail(this.tp_detalhe_versoes, this.TabelaDePrecoVersaoViewDetail);
        }
        //--------------------------------------------------------


        //--------------------------------------------------------
        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();

            // This instance only supplies the name id_tabela_de_preco through nameof. The versions
            // detail below is keyed by that same item-entity property name.
            var auxtabela_preco_item = new TabelaDePrecoItemEntity();

            // The id is read when the lambda is invoked, not at registration, so it follows
            // whichever table is current at that moment.
            this.TabelaDePrecoItemViewDetail.PushConstraint(nameof(auxtabela_preco_item.id_tabela_de_preco), () => this.GetCurrent().id);

            this.TabelaDePrecoVersaoViewDetail.PushConstraint(nameof(auxtabela_preco_item.id_tabela_de_preco), () => this.GetCurrent().id);
        }
        //--------------------------------------------------------		

        public override void RegisterRequestsActions()
        {
            // Sender is cast with as, so a sender of another type reaches the controller as null.
            this.RegisterRequestEvent(a_sender => this.Controller.Insert(a_sender as TabelaDePrecoEntity), YodaViewAutoSaveRule.Insert);
            this.RegisterRequestEvent(a_sender => this.Controller.Update(a_sender as TabelaDePrecoEntity), YodaViewAutoSaveRule.Update);
            this.RegisterRequestEvent(a_sender => this.Controller.Delete(a_sender as TabelaDePrecoEntity), YodaViewAutoSaveRule.Delete);
        }

        //-------------------------------------------------------------------------
        public override void ConfigureLookups()
        {
            base.ConfigureLookups();

            this.ClienteLookup = new Participante.ClienteViewLookup(this, this.le_cliente, this.te_cliente);
        }
        //-------------------------------------------------------------------------

        //-------------------------------------------------------------------------
        public override YodaValidator<TabelaDePrecoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            // No checks are added for Delete, so a record can be removed whatever these fields
            // hold.
            YodaValidator<TabelaDePrecoEntity> Validator = base.GetValidator(a_autoSaveAction);

            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // Each predicate describes the failing state: a null or empty code fails, while a
                // whitespace-only code passes.
                Validator.Push(this.te_codigo, x => x.codigo == null || x.codigo == string.Empty, "O código é obrigatório");
                // For tipo Cliente, an id_cliente that is null or Guid.Empty fails. Any other tipo
                // passes even with no customer chosen.
                Validator.Push(this.le_cliente, x => x.tipo == TipoTabelaDePreco.Cliente && (x.id_cliente == null || x.id_cliente == Guid.Empty), "O Cliente é obrigatório");
            }
            return Validator;
        }
        //-------------------------------------------------------------------------

        public override void RegisterDefaultEvents()
        {
            base.RegisterDefaultEvents();
            // The customer editor's enabled state is recomputed only on selection changes of the
            // type combo.
            this.cb_tipotabela.SelectedIndexChanged += new EventHandler(this.EventTipoOnChanged);
        }

        private void EventTipoOnChanged(object sender, EventArgs e)
        {
            // The customer editor is enabled only for Cliente; for any other type it is disabled
            // and its value cleared.
            this.le_cliente.Enabled = (TipoTabelaDePreco)this.cb_tipotabela.EditValue == TipoTabelaDePreco.Cliente;
            if (!this.le_cliente.Enabled)
            {
                // Clearing the value drops a customer picked before the type moved away from
                // Cliente.
                this.le_cliente.EditValue = null;
            }
        }



        //==================================================================
        // Controller

        private TabelaDePrecoController Controller { get; set; }

        //==================================================================
        // Campos do Cabeçalho

        private DevExpress.XtraEditors.TextEdit te_codigo { get; set; }

        private DevExpress.XtraEditors.TextEdit te_descricao { get; set; }

        private DevExpress.XtraTab.XtraTabControl tc_detalhe { get; set; }

        private DevExpress.XtraEditors.SearchLookUpEdit le_cliente { get; set; }

        private DevExpress.XtraEditors.TextEdit te_cliente { get; set; }

        /// <summary>
        /// Its EditValue is cast to TipoTabelaDePreco on each selection change.
        /// </summary>
        private DevExpress.XtraEditors.ComboBoxEdit cb_tipotabela { get; set; }

        private DevExpress.XtraEditors.SimpleButton sb_copiarTabelaPreco { get; set; }

        //==================================================================
        // Detalhes

        private TabelaDePrecoItemViewBrowerEditDetail TabelaDePrecoItemViewDetail { get; set; }

        private TabelaDePrecoVersaoViewBrowerEditDetail TabelaDePrecoVersaoViewDetail { get; set; }

        private DevExpress.XtraTab.XtraTabPage tp_detalhe_itens { get; set; }

        private DevExpress.XtraTab.XtraTabPage tp_detalhe_versoes { get; set; }
    }
}
