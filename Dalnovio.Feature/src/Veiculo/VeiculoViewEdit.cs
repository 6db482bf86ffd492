/*
 * Form for creating, changing and deleting a vehicle. It creates the editors, lays them out in
 * four rows, binds each to an entity property, and wires insert, update and delete to one
 * VeiculoController. Required-field checks run for insert and update only. The company is picked
 * through a search editor paired with a text editor, wrapped in an EmpresaViewLookup; Bind passes
 * that lookup object, which stays null until ConfigureLookups has run.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Framework.TableLayoutControl;

namespace Dalnovio.Feature.Veiculo
{
    public class VeiculoViewEdit : YodaViewEdit<VeiculoEntity>
    {
        #region Controller
        /// <summary>
        /// Created once in the constructor and returned by GetController; the save actions read it
        /// when they fire, not when they are registered.
        /// </summary>
        private VeiculoController Controller
        {
            get;
            set;
        }
        #endregion
        #region Lookups 
                     
         /// <summary>
         /// Null until ConfigureLookups runs; Bind hands it to BindTo for the Empresa navigation
         /// property.
         /// </summary>
         private EmpresaViewLookup EmpresaLookup { get; set; }
        

        #endregion
        #region Componentes
        
        private TextEdit te_codigo { get; set; }
        
        private TextEdit te_placa { get; set; }
        
        private SpinEdit se_ano { get; set; }
        
        /// <summary>
        /// Public, unlike the other editors; this search editor and te_empresa are passed together
        /// to the company lookup.
        /// </summary>
        public SearchLookUpEdit le_empresa { get; set; }
        
        /// <summary>
        /// Created with false, unlike the other text editors, and laid out beside the company
        /// search editor with no label of its own.
        /// </summary>
        public TextEdit te_empresa { get; set; }
        
        private TextEdit te_modelo { get; set; }
        
        private TextEdit te_rntc { get; set; }

        private TextEdit te_renavam { get; set; }
        #endregion

        #region Construtor
        public VeiculoViewEdit()
            : base("No caption defined.")
        {
            this.Controller = new VeiculoController();

        }
        #endregion

        #region Métodos Sobrescritos
        public override YodaController<VeiculoEntity> GetController()
        {
            return Controller;
        }

        public override void CreateComponents()
        {
            // Base components are created before this form's editors.
            base.CreateComponents();
            
    
            
            te_codigo = LayoutControlComponentDesigner.TextEdit().Create(true); 
            // Length caps: code 10, plate 7, model 100, RNTC 20 and Renavam 11 characters.
            te_codigo.Properties.MaxLength = 10;
            
            te_placa = LayoutControlComponentDesigner.TextEdit().Create(true);
            te_placa.Properties.MaxLength = 7;

            se_ano = LayoutControlComponentDesigner.SpinEdit().Create();
            // The regex \d* admits digits only, and also an empty value, so a cleared year gets
            // past the mask and is caught by the validator instead.
            se_ano.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            se_ano.Properties.EditMask = "\\d*";

            // Search editor for the company; ConfigureLookups later wraps it with te_empresa in an
            // EmpresaViewLookup.
            le_empresa = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            
            te_empresa = LayoutControlComponentDesigner.TextEdit().Create(false);

            te_modelo = LayoutControlComponentDesigner.TextEdit().Create(true);
            te_modelo.Properties.MaxLength = 100;
            
            te_rntc = LayoutControlComponentDesigner.TextEdit().Create(true);
            te_rntc.Properties.MaxLength = 20;

            te_renavam = LayoutControlComponentDesigner.TextEdit().Create(true);
            te_renavam.Properties.MaxLength = 11;
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            // Four rows are reserved to match the four GetRow blocks below; in row 1, for example,
            // items start at 1, 5 and 9, each with 4 as the next argument, so they sit side by
            // side.
            this.LayoutViewEdit.AddRows(4);

            //0
            this.LayoutViewEdit.GetRow()
                .NewItem(this.te_codigo, 1, 4, 1).SetItemText("Código").BackToRow()
                .BackToLayoutControl();

            //1
            this.LayoutViewEdit.GetRow()
                .NewItem(this.te_placa, 1, 4, 1).SetItemText("Placa").BackToRow()
                .NewItem(this.te_rntc, 5, 4, 1).SetItemText("RNTC").BackToRow()
                .NewItem(this.te_renavam, 9, 4, 1).SetItemText("Renavam").BackToRow()
                .BackToLayoutControl();

            //2
            this.LayoutViewEdit.GetRow()
                .NewItem(this.se_ano, 1, 4, 1).SetItemText("Ano").BackToRow()
                .NewItem(this.te_modelo, 5, 8, 1).SetItemText("Modelo").BackToRow()
                .BackToLayoutControl();

            //3
            this.LayoutViewEdit.GetRow()
                .NewItem(this.le_empresa, 1, 4, 1).SetItemText("Empresa").BackToRow()
                .NewItem(this.te_empresa, 5, 8, 1).BackToRow()
                .BackToLayoutControl();

            // Build runs only after every row is filled, and the same LayoutViewEdit is returned
            // as the layout.
            this.LayoutViewEdit.Build();

            return LayoutViewEdit;
        }

        public override void Bind(VeiculoEntity a_entity)
        {
            // The base binding runs first; each call below ties an editor to the property named in
            // its string, so renaming a property means changing that string too.
            base.Bind(a_entity);

            this.BindTo(this.te_codigo,"codigo");
            
            this.BindTo(this.te_placa,"placa");
            
            this.BindTo(this.se_ano,"ano");
            
            // The company binds through the lookup object to the Empresa navigation property, not
            // to the empresa Guid column.
            this.BindTo(this.EmpresaLookup,"Empresa");
            
            this.BindTo(this.te_modelo,"modelo");
            
            this.BindTo(this.te_rntc,"rntc");
   
   
            this.BindTo(this.te_renavam,"renavam");
        }

        public override void RegisterRequestsActions()
        {
            // Each save rule gets its own action, which casts the sender to VeiculoEntity with as
            // and passes it to the matching controller method; a sender of another type arrives as
            // null.
            this.RegisterRequestEvent(
            new YodaViewAutoSaveAction((sender) => Controller.Insert(sender as VeiculoEntity)),
                                        YodaViewAutoSaveRule.Insert);
            
            this.RegisterRequestEvent(
            new YodaViewAutoSaveAction((sender) => Controller.Update(sender as VeiculoEntity)),
                                        YodaViewAutoSaveRule.Update);
            
            this.RegisterRequestEvent(
            new YodaViewAutoSaveAction((sender) => Controller.Delete(sender as VeiculoEntity)),
                                        YodaViewAutoSaveRule.Delete);
             
        }

        public override YodaValidator<VeiculoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            // Starts from the base validator and adds the vehicle checks on top of it.
            var validator = base.GetValidator(a_autoSaveAction);

            // Deletion skips the required-field checks, so a vehicle with blank fields can still
            // be removed.
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                
                // Each Push pairs an editor with a predicate that is true when the value is
                // invalid, plus its message; for example "" or null fails here, but " " passes,
                // since only emptiness is tested.
                validator.Push(this.te_codigo, x => x.codigo == null || x.codigo == string.Empty, "O código é obrigatório");
                
                validator.Push(this.te_placa, x => x.placa == null || x.placa == string.Empty, "A Placa é obrigatória");
                
                // A null year makes x.ano <= 0 false, so null is checked explicitly as well.
                validator.Push(this.se_ano, x => x.ano == null || x.ano <= 0, "O ano é obrigatório");
                
                validator.Push(this.te_modelo, x => x.modelo == null || x.modelo == string.Empty, "O modelo é obrigatório");

                // A new entity's empresa starts as Guid.Empty, so this check fails until a company
                // is chosen.
                validator.Push(this.le_empresa, x => x.empresa == null || x.empresa == Guid.Empty, "O Empresa é obrigatória");
            }

            return validator;
        }
        #endregion

        

        #region Configuração dos Lookups
        public override void ConfigureLookups()
        {
            base.ConfigureLookups();

            // Needs le_empresa and te_empresa already built by CreateComponents; Bind then uses
            // the object stored here.
            this.EmpresaLookup = new EmpresaViewLookup(this, this.le_empresa, this.te_empresa);
        }
      
        #endregion
    }
}
