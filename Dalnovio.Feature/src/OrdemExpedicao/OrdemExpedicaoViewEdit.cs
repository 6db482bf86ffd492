/*
 * A header form for a shipping order. It edits the number, the origin document number, a client
 * picker labelled as the financial responsible, the delivery date, origin and status combos, a
 * user picker and an establishment picker. An "Itens" tab hosts the item browser-edit detail. The
 * constructor creates the controller and the detail view. CreateComponents builds the editors that
 * ConfigureLookups wraps in lookup objects. Bind then ties those lookups to entity properties, so
 * ConfigureLookups must run before Bind. The item detail is constrained to the current header's
 * ra. This form hides its save button and registers no request handlers.
 */
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.OrdemExpedicao
{
    public class OrdemExpedicaoViewEdit : YodaViewEdit<OrdemExpedicaoEntity>
    {
        private Feature.Participante.ClienteViewLookup ClienteLookup { get; set; }
        private Feature.EntidadeEmpresarial.EstabelecimentoViewLookup EstabelecimentoLookup { get; set; }
        private Feature.Usuario.UsuarioViewLookup UsuarioLookup { get; set; }

        /// <summary>
        /// Created once in the constructor and returned by GetController.
        /// </summary>
        private OrdemExpedicaoController Controller { get; set; }

        private DevExpress.XtraEditors.TextEdit te_numero { get; set; }
        private DevExpress.XtraEditors.TextEdit te_numero_documentoorigem { get; set; }
        private DevExpress.XtraEditors.SearchLookUpEdit le_estabelecimento { get; set; }
        private DevExpress.XtraEditors.TextEdit te_estabelecimento { get; set; }
        /// <summary>
        /// Unlike the client and establishment pickers, this one has no companion text box; its
        /// lookup is built with null for that slot.
        /// </summary>
        private DevExpress.XtraEditors.SearchLookUpEdit le_responsavel { get; set; }
        private DevExpress.XtraEditors.DateEdit de_data { get; set; }

        private DevExpress.XtraTab.XtraTabControl tc_detalhe { get; set; }

        private DevExpress.XtraEditors.SearchLookUpEdit le_cliente { get; set; }
        private DevExpress.XtraEditors.TextEdit te_cliente { get; set; }
        private DevExpress.XtraEditors.ComboBoxEdit cb_origem { get; set; }
        private DevExpress.XtraEditors.ComboBoxEdit cb_status { get; set; }

        /// <summary>
        /// Created in the constructor so it already exists when RegisterDetails and
        /// RegisterDetailsConstraints reach it.
        /// </summary>
        private OrdemExpedicaoItemViewBrowerEditDetail OrdemExpedicaoItemViewDetail { get; set; }
        private DevExpress.XtraTab.XtraTabPage tp_detalhe_itens { get; set; }

        public OrdemExpedicaoViewEdit()
            : base("No caption defined.")
        {
            this.Controller = new OrdemExpedicaoController();
            this.OrdemExpedicaoItemViewDetail = new OrdemExpedicaoItemViewBrowerEditDetail();
       }

        public override YodaController<OrdemExpedicaoEntity> GetController()
        {
            return Controller;
        }

        public override void CreateComponents()
        {
            base.CreateComponents();
            this.te_numero = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(false);
            this.te_numero_documentoorigem = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(false);
            this.de_data = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.DateEdit().Create(false);
            this.le_cliente = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(false);
            this.te_cliente = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(false);
            this.le_estabelecimento = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(false);
            this.te_estabelecimento = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(false);
            this.le_responsavel = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(false);

            this.tc_detalhe = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().Create();

            // The type argument chooses which value set each combo shows: origin for cb_origem,
            // status for cb_status.
            this.cb_origem = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.ComboBox().Create<OrigemOrdemExpedicao>(false);
            this.cb_status = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.ComboBox().Create<SituacaoOrdemExpedicao>(false);

            // The tab page is created inside tc_detalhe, so tc_detalhe has to be created first, as
            // it is just above.
            this.tp_detalhe_itens = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Itens");
        }
        public override Dalnovio.Framework.TableLayoutControl.TableLayoutControlDesigner GetLayout()
        {
            // Four rows are reserved for the four GetRow chains below. The last row holds the
            // whole tab control.
            base.LayoutViewEdit.AddRows(4);
            // le_cliente carries the "Responsável Financeiro" label and is bound to Cliente. The
            // "Usuário" label belongs to le_responsavel, which is bound to Usuario.
            base.LayoutViewEdit.GetRow()
                        .NewItem(this.te_numero, 1, 3, 1, true).SetItemText("Número", true, false).BackToRow()
                        .NewItem(this.le_cliente, 4, 3, 1, true).SetItemText("Responsável Financeiro", true, false).BackToRow()
                        .NewItem(this.te_cliente, 7, 6, 1, true).BackToRow().BackToLayoutControl()

                    .GetRow()
                        .NewItem(this.de_data, 1, 3, 1, true).SetItemText("Data Entrega", true, false).BackToRow()
                        .NewItem(this.cb_origem, 4, 3, 1, true).SetItemText("Tipo Documento", true, false).BackToRow()
                        .NewItem(this.te_numero_documentoorigem, 7, 3, 1, true).SetItemText("Número Documento", true, false).BackToRow()
                        .NewItem(this.cb_status, 10, 3, 1, true).SetItemText("Situação", true, false).BackToRow().BackToLayoutControl()

                    .GetRow()
                        .NewItem(this.le_responsavel, 1, 3, 1, true).SetItemText("Usuário", true, false).BackToRow()
                        .NewItem(this.le_estabelecimento, 4, 3, 1, true).SetItemText("Estabelecimento", true, false).BackToRow()
                        .NewItem(this.te_estabelecimento, 7, 6, 1, true).BackToRow().BackToLayoutControl()

                    .GetRow()
                        .NewItem(this.tc_detalhe, 1, true).BackToRow().BackToLayoutControl()

                .Build();

                // The button is hidden after Build. Together with the empty
                // RegisterRequestsActions, this form offers no save path of its own.
                this.LayoutView.sb_save.Visible = false;

            return base.GetLayout();
        }

        public override void Bind(OrdemExpedicaoEntity a_entity) 
        {
            base.Bind(a_entity);

            // Property names are given as strings, so renaming an entity property is not caught by
            // the compiler; the matching string here must be changed by hand.
            this.BindTo(this.te_numero, "numero");
            this.BindTo(this.te_numero_documentoorigem, "numerodocumento");

            // The lookup objects passed here are created in ConfigureLookups; if Bind ran first,
            // BindTo would receive null.
            this.BindTo(this.ClienteLookup, "Cliente");
            this.BindTo(this.UsuarioLookup, "Usuario");
            this.BindTo(this.EstabelecimentoLookup, "Estabelecimento");

            this.BindTo(this.de_data, "data");
            this.BindTo(cb_status, "status");
            this.BindTo(cb_origem, "origem");
        }

        public override void RegisterDetails(OrdemExpedicaoEntity a_entity)
        {
            base.RegisterDetails(a_entity);

            // The item browser-edit detail is shown inside the "Itens" tab page.
            this.RegisterDetail(this.tp_detalhe_itens, this.OrdemExpedicaoItemViewDetail);
        }

        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();
            // This instance exists only so nameof can produce the ra property name
            // without a string literal. It is never saved.
            OrdemExpedicaoItemEntity entity = new OrdemExpedicaoItemEntity();
            // The delegate reads GetCurrent().ra each time it is called, so the item detail
            // follows whichever header is current rather than the one present at registration.
            this.OrdemExpedicaoItemViewDetail
                .PushConstraint(nameof(entity.ra), delegate() { return this.GetCurrent().ra; }, true);

        }

        /// <summary>
        /// This override does not call the base and registers nothing, so no insert, update or
        /// delete handler exists for the header.
        /// </summary>
        public override void RegisterRequestsActions()
        {
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();

            this.ClienteLookup = new Feature.Participante.ClienteViewLookup(this, le_cliente, te_cliente);

            this.EstabelecimentoLookup = new Feature.EntidadeEmpresarial.EstabelecimentoViewLookup(this, le_estabelecimento, te_estabelecimento);
            // Only the search editor is passed; the null text slot matches le_responsavel having
            // no companion text box.
            this.UsuarioLookup = new Feature.Usuario.UsuarioViewLookup(this, le_responsavel, null);
        }

        public override YodaValidator<OrdemExpedicaoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            YodaValidator<OrdemExpedicaoEntity> validator = base.GetValidator(a_autoSaveAction);
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
            }
            return validator;
        }

        public override void RegisterDefaultEvents()
        {
            base.RegisterDefaultEvents();
        }
    }
}
