/*
 * Builds the edit form for ServicoTecnicoEntity by overriding the hooks of YodaViewEdit.
 * CreateComponents makes the editors, ConfigureLookups wraps the two search editors in lookups,
 * and Bind attaches editors and lookups to entity properties, so each step needs the one before it
 * to have run. GetLayout places the editors in rows. Saving goes through ServicoTecnicoController:
 * the handlers registered in RegisterRequestsActions pass the entity to Insert, Update or Delete,
 * and GetValidator requires a code for every action except Delete.
 */
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;
using Dalnovio.Feature.OrdemServico;
using Dalnovio.Feature.ItemFaturamento;

namespace Dalnovio.Feature.OrdemServico
{
    public class ServicoTecnicoViewEdit : YodaViewEdit<ServicoTecnicoEntity>
    {
        #region API

        public ServicoTecnicoViewEdit()
            : base("No caption defined.")
        {
            // The controller is created here, before any other instance method can run, because
            // GetController and every request handler read it.
            Controller = new ServicoTecnicoController();
        }

        #endregion API

        #region Survivor

        public override YodaController<ServicoTecnicoEntity> GetController()
        {
            return Controller;
        }

        public override void CreateComponents()
        {
            // The base components are created first, and the editors below are then assigned to
            // the properties that later hooks read.
            base.CreateComponents();

            te_codigo = LayoutControlComponentDesigner.TextEdit().Create(true);
            te_descricao = LayoutControlComponentDesigner.TextEdit().Create(true);
            ce_valor = LayoutControlComponentDesigner.CalcEdit().Create();
            // The two search editors only become lookups in ConfigureLookups, which pairs each one
            // with a text editor created below.
            le_tiposervico = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            le_servicovinculado = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            te_tiposervico = LayoutControlComponentDesigner.TextEdit().Create(true);
            te_servicovinculado = LayoutControlComponentDesigner.TextEdit().Create(true);
            // The check editor gets an empty caption, and Bind later attaches it to
            // padrao_proposta.
            ck_padrao_proposta = LayoutControlComponentDesigner.CheckEdit().Create("");
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            // Rows are added before the chain below fills them, and each GetRow …
            // BackToLayoutControl segment fills one row.
            this.LayoutViewEdit.AddRows(4);

            // Row one holds code and description, row two holds the service type lookup editor
            // with its unlabelled text editor, and row three holds the billing item lookup, its
            // text editor and the value; Build finalises the designer before it is returned.
            this.LayoutViewEdit.
                GetRow().
                    NewItem(te_codigo, 1, 4, 1, true).
                    SetItemText("Código", true, false).
                    BackToRow().
                    NewItem(te_descricao, 5, 8, 1, true).
                    SetItemText("Descrição", true, false).
                    BackToRow().
                BackToLayoutControl().

                GetRow().
                    NewItem(le_tiposervico, 1, 4, 1, true).
                    SetItemText("Tipo de Serviço", true, false).
                    BackToRow().
                    NewItem(te_tiposervico, 5, 8, 1, true).
                    BackToRow().
                BackToLayoutControl().

                GetRow().
                    NewItem(le_servicovinculado, 1, 4, 1, true).
                    SetItemText("Item de Faturamento", true, false).
                    BackToRow().
                    NewItem(te_servicovinculado, 5, 4, 1, true).
                    BackToRow().
                    NewItem(ce_valor, 9, 4, 1, true).SetItemText("Valor", true, false).
                    BackToRow().
                BackToLayoutControl().

                Build();

            return this.LayoutViewEdit;
        }


        public override void Bind(ServicoTecnicoEntity a_entity)
        {
            // The base binding runs before the per-property bindings. The lookup bindings need
            // ConfigureLookups to have set TipoServicoLookup and ItemFaturamentoLookup first, or
            // BindTo receives null.
            base.Bind(a_entity);
            BindTo(te_codigo, "codigo");
            BindTo(te_descricao, "descricao");
            BindTo(ce_valor, "valor");
            BindTo(TipoServicoLookup, "TipoServico");
            BindTo(ck_padrao_proposta, "padrao_proposta");
            BindTo(ItemFaturamentoLookup, "ItemFaturamento");
        }

        public override void RegisterRequestsActions()
        {
            // Each handler casts the sender with as, so a sender that is not a
            // ServicoTecnicoEntity reaches the controller as null. The handler returns whatever
            // the controller call returns.
            this.RegisterRequestEvent(a_sender =>
            {
                return Controller.Insert(a_sender as ServicoTecnicoEntity);
            }, YodaViewAutoSaveRule.Insert);

            this.RegisterRequestEvent(a_sender =>
            {
                return Controller.Update(a_sender as ServicoTecnicoEntity);
            },
                YodaViewAutoSaveRule.Update);

            this.RegisterRequestEvent(a_sender =>
            {
                return Controller.Delete(a_sender as ServicoTecnicoEntity);
            }, YodaViewAutoSaveRule.Delete);
        }

        public override YodaValidator<ServicoTecnicoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            var validator = base.GetValidator(a_autoSaveAction);

            // Delete adds no rule, while Insert, Update and any other value fall to default and
            // add the code rule.
            switch (a_autoSaveAction)
            {
                case YodaViewAutoSaveRule.Delete:
                    break;
                default:
                    // The predicate is true exactly when codigo is null or "", the case the
                    // message describes. A code of "" therefore triggers it, but "  " does not.
                    validator.Push(te_codigo, x => (x.codigo == null || x.codigo == string.Empty), "O código é obrigatório");
                    break;
            }
            return validator;
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();

            // Both lookups use editors from CreateComponents, each pairing a search editor with
            // the text editor beside it in the layout.
            TipoServicoLookup = new TipoServicoViewLookup(this, le_tiposervico, te_tiposervico);
            ItemFaturamentoLookup = new ItemFaturamentoViewLookup(this, le_servicovinculado, te_servicovinculado);

            ItemFaturamentoEntity item = new ItemFaturamentoEntity();

            // Constrains the billing item lookup on field geracobranca, taking the value from a
            // delegate that always returns 1.
            ItemFaturamentoLookup.PushConstraint("geracobranca", () => { return 1; }, true);
        }
        #endregion Survivor

        #region Auxiliares

        /// <summary>
        /// Set once in the constructor and shared by GetController and the three request handlers.
        /// </summary>
        private ServicoTecnicoController Controller
        {
            get;
            set;
        }

        /// <summary>
        /// Null until ConfigureLookups assigns it, and read by Bind.
        /// </summary>
        TipoServicoViewLookup TipoServicoLookup
        {
            get;
            set;
        }

        /// <summary>
        /// Null until ConfigureLookups assigns it and adds its geracobranca constraint, and read by
        /// Bind.
        /// </summary>
        ItemFaturamentoViewLookup ItemFaturamentoLookup
        {
            get;
            set;
        }

        #endregion Auxiliares

        #region Componentes

        /// <summary>
        /// These editor properties stay null until CreateComponents assigns them. GetLayout, Bind,
        /// GetValidator and ConfigureLookups each read some of them.
        /// </summary>
        DevExpress.XtraEditors.TextEdit te_codigo
        {
            get;
            set;
        }

        DevExpress.XtraEditors.TextEdit te_descricao
        {
            get;
            set;
        }

        DevExpress.XtraEditors.CalcEdit ce_valor
        {
            get;
            set;
        }

        public DevExpress.XtraEditors.SearchLookUpEdit le_tiposervico
        {
            get;
            set;
        }

        public DevExpress.XtraEditors.SearchLookUpEdit le_servicovinculado
        {
            get;
            set;
        }

        public DevExpress.XtraEditors.TextEdit te_tiposervico
        {
            get;
            set;
        }

        public DevExpress.XtraEditors.TextEdit te_servicovinculado
        {
            get;
            set;
        }

        public DevExpress.XtraEditors.CheckEdit ck_padrao_proposta
        {
            get;
            set;
        }

        #endregion Componentes

    }
}
