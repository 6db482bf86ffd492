/*
 * Edits an AtributoManutencaoEntity record on the Yoda view framework. CreateComponents builds the
 * editors, ConfigureLookups wraps three search lookups in lookup objects, GetLayout places the
 * controls in a four-row grid, and Bind ties the lookups, the action combo and the description
 * memo to entity properties. The lambdas in RegisterRequestsActions send insert, update and delete
 * requests to the controller made in the constructor. The lookup objects receive the control
 * fields as they stand when ConfigureLookups runs, so those fields must already hold controls by
 * then.
 */
using Dalnovio.Feature.Produto;
using DevExpress.XtraEditors;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System.Windows.Forms;

namespace Dalnovio.Feature.OrdemServico
{
   
    public class AtributoManutencaoViewEdit  : YodaViewEdit<AtributoManutencaoEntity>
    {
        /// <summary>
        /// Created once in the constructor and returned by GetController. The auto-save lambdas
        /// read it each time they run, not when they are registered.
        /// </summary>
        private AtributoManutencaoController Controller
        {
            get;
            set;
        }

        /// <summary>
        /// Set only in ConfigureLookups and read by Bind, so it is null until ConfigureLookups has
        /// run.
        /// </summary>
        private AtributoViewLookup AtributoLookup
        {
            get;
            set;
        }

        private ComponenteViewLookup ComponenteLookup
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the same te_componente text box that ComponenteLookup gets as its second control.
        /// </summary>
        private ComponenteViewLookup ComponenteNovoLookup
        {
            get;
            set;
        }

        private SearchLookUpEdit le_atributo
        {
            get;
            set;
        }

        private SearchLookUpEdit le_componente
        {
            get;
            set;
        }

        private TextEdit te_componente
        {
            get;
            set;
        }

        private SearchLookUpEdit le_componente_novo
        {
            get;
            set;
        }

        private ComboBoxEdit cb_acao
        {
            get;
            set;
        }

        public SearchLookUpEdit le_tiposervico { get; set; } 

        public MemoEdit me_descricao { get; set; } 

        public AtributoManutencaoViewEdit() : base("No caption defined."){ Controller = new AtributoManutencaoController(); }

        public override YodaController<AtributoManutencaoEntity> GetController() { return Controller; }

        public override void CreateComponents()
        {
            base.CreateComponents();
            this.le_atributo = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.le_componente = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.te_componente = LayoutControlComponentDesigner.TextEdit().Create(true);
            this.le_componente_novo = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            // Built for the AcaoManutencao type and bound to the entity's acao property in Bind.
            this.cb_acao = LayoutControlComponentDesigner.ComboBox().Create<AcaoManutencao>(false, true);
            this.me_descricao = LayoutControlComponentDesigner.MemoEdit().Create();
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            // The row count matches the four GetRow calls in the chain below. Keep the two equal
            // when adding or removing a row.
            LayoutViewEdit.AddRows(4);
            LayoutViewEdit.GetRow()
                .NewItem(this.le_atributo, 1, true).SetItemText("Atributo", true, false)
                    .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(this.le_componente, 1, 4, 1, true).SetItemText("Componente", true, false)
                    .BackToRow()
                .NewItem(this.te_componente, 5, 8, 1, true)
                    .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(this.cb_acao, 1, 4, 1, true).SetItemText("Ação", true, false)
                    .BackToRow()
                .NewItem(this.le_componente_novo, 5, 8, 1, true).SetItemText("Novo Componente", true, false)
                    .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(this.me_descricao, 1, true).SetItemText("Descrição", true, false)
                    .BackToRow()
                .BackToLayoutControl()
                .Build();

            return LayoutViewEdit;
        }

        /// <summary>
        /// The base Bind runs first so the entity is in place before the names below are tied to
        /// it. The names are plain strings, so renaming an entity property does not fail at compile
        /// time.
        /// </summary>
        public override void Bind(AtributoManutencaoEntity a_entity)
        {
            base.Bind(a_entity);
            this.le_atributo = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            // The current component is shown for reference and cannot be changed from this screen:
            // the lookup on screen is disabled before its property takes a new control.
            this.le_componente.Enabled = false;
            this.le_componente = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.te_componente = LayoutControlComponentDesigner.TextEdit().Create(false);
            this.le_componente_novo = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            // Bound through the lookup objects from ConfigureLookups rather than through the raw
            // search controls.
            this.BindTo(this.AtributoLookup, "Atributo");
            this.BindTo(this.ComponenteLookup, "Componente");
            this.BindTo(this.ComponenteNovoLookup, "ComponenteNovo");
            this.BindTo(this.cb_acao, "acao");
            this.BindTo(this.me_descricao, "descricao");
           
        }

        public override void RegisterRequestsActions()
        {
            
            // Each lambda casts the sender with as, so a sender of any other type reaches the
            // controller as null.
            base.RegisterRequestEvent(new YodaViewAutoSaveAction((a_sender) => { return this.Controller.Insert(a_sender as AtributoManutencaoEntity); }), YodaViewAutoSaveRule.Insert);
            base.RegisterRequestEvent(new YodaViewAutoSaveAction((a_sender) => { return this.Controller.Update(a_sender as AtributoManutencaoEntity); }), YodaViewAutoSaveRule.Update);
            base.RegisterRequestEvent(new YodaViewAutoSaveAction((a_sender) => { return this.Controller.Delete(a_sender as AtributoManutencaoEntity); }), YodaViewAutoSaveRule.Delete);
        }

        public override YodaValidator<AtributoManutencaoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            // Starts from the base rules for the requested action, and that is what is returned.
            YodaValidator<AtributoManutencaoEntity> l_validator = base.GetValidator(a_autoSaveAction);
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                
            }
            return l_validator;
        }

        /// <summary>
        /// The Atributo lookup gets no companion text box (null). Both component lookups are given
        /// te_componente as theirs.
        /// </summary>
        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
            this.AtributoLookup = new AtributoViewLookup(this, this.le_atributo, null);
            this.ComponenteLookup = new ComponenteViewLookup(this, this.le_componente, this.te_componente);
            this.ComponenteNovoLookup = new ComponenteViewLookup(this, this.le_componente_novo, this.te_componente);
        }
    }
}
