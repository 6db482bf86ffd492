/*
 * Builds the edit form for a stock location. The form has an establishment search picker with a
 * companion text box, a code, a name, an expedition check box and a type combo built from
 * TipoLocalDeEstoque. ConfigureLookups wraps the picker and text box in a lookup helper, and Bind
 * ties that helper to Estabelecimento and the other editors to codigo, nome, expedicao and tipo.
 * The establishment picker is enabled only while the current entity has no key, and this check
 * runs again after an insert. A delete whose result code is not "OK" shows the returned message,
 * and other saves require an establishment, a code and a name.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.Negocio;

namespace Dalnovio.Feature.Produto
{
    public class LocalDeEstoqueViewEdit : YodaViewEdit<LocalDeEstoqueEntity>
    {
        private LocalDeEstoqueController Controller { get; set; }
        /// <summary>
        /// Stays null until ConfigureLookups creates it from le_estabelecimento and
        /// te_estabelecimento.
        /// </summary>
        private Dalnovio.Feature.EntidadeEmpresarial.EstabelecimentoViewLookup EstabelecimentoLookup {get; set;}

        /// <summary>
        /// Placed beside le_estabelecimento on the first row and given to the lookup helper
        /// together with it, and it has no binding of its own.
        /// </summary>
        public DevExpress.XtraEditors.TextEdit te_estabelecimento { get; set; }
        public DevExpress.XtraEditors.SearchLookUpEdit le_estabelecimento { get; set; }
        public DevExpress.XtraEditors.TextEdit te_codigo { get; set; }
        public DevExpress.XtraEditors.TextEdit te_nome { get; set; }
        public DevExpress.XtraEditors.CheckEdit ck_expedicao { get; set; }
        public DevExpress.XtraEditors.ComboBoxEdit cb_tipoLocalEstoque { get; set; }

        public LocalDeEstoqueViewEdit()
            : base("No caption defined.")
        {
            Controller = new LocalDeEstoqueController();
        }

        public override YodaController<LocalDeEstoqueEntity> GetController()
        {
            return Controller;
        }

        public override void CreateComponents()
        {
            base.CreateComponents();

            te_estabelecimento = (TextEdit)Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit()
                    .Create(true);

            le_estabelecimento = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit()
                .CreateSearchLookUpEdit(true);

            te_codigo = (TextEdit)Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit()
                   .Create(true);

            te_nome = (TextEdit)Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit()
                   .Create(true);

            ck_expedicao = (CheckEdit)Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.CheckEdit()
                    .Create("");

            // The combo's items come from the TipoLocalDeEstoque type, and Bind ties the combo to
            // the entity's tipo.
            cb_tipoLocalEstoque = (ComboBoxEdit)Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.ComboBox()
                .Create<Dalnovio.Feature.Negocio.TipoLocalDeEstoque>(false, true);
        }

        public override void OnChangedCurrent(LocalDeEstoqueEntity entity)
        {
            base.OnChangedCurrent(entity);

            // Skips the enable update when the editor has not been created yet.
            if (le_estabelecimento != null)
            {
                this.le_estabelecimento.UpdateUI(delegate
                        {
                            // The picker is enabled only for a non-null entity with a null key. A
                            // new, unsaved record can pick its establishment, while a loaded
                            // record or no record at all leaves the picker disabled.
                            le_estabelecimento.Enabled = entity != null && entity.KeyIsNull();
                        });
            }
        }

        public override Dalnovio.Framework.TableLayoutControl.TableLayoutControlDesigner GetLayout()
        {
            // Three rows: establishment picker and text box, then code and name, then the check
            // box in the 1–3 span and the type combo in the 5–8 span.
            base.LayoutViewEdit.AddRows(3);

            LayoutViewEdit.GetRow()
                    .NewItem(le_estabelecimento, 1, 4, 1, true).SetItemText("Estabelecimento", true, false)
                    .BackToRow()
                    .NewItem(te_estabelecimento, 5, 8, 1, true)
                    .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                    .NewItem(te_codigo, 1, 4, 1, true).SetItemText("Código", true, false)
                    .BackToRow()
                    .NewItem(te_nome, 5, 8, 1, true).SetItemText("Descrição", true, false)
                    .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                    .NewItem(ck_expedicao, 1, 3, 1, true).SetItemText("Expedição", true, false)
                    .BackToRow()
                    .NewItem(cb_tipoLocalEstoque, 5, 8, 1, true).SetItemText("Tipo", true, false)
                    .BackToRow()
                .BackToLayoutControl()
                .Build();

            return base.LayoutViewEdit;
        }

        public override void Bind(LocalDeEstoqueEntity a_entity)
        {
            base.Bind(a_entity);
            base.BindTo(te_codigo, "codigo");
            base.BindTo(te_nome, "nome");
            // Binds the lookup helper created in ConfigureLookups rather than the editor itself.
            base.BindTo(EstabelecimentoLookup, "Estabelecimento");
            base.BindTo(ck_expedicao , "expedicao");
            base.BindTo(cb_tipoLocalEstoque , "tipo");
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestEvent(delegate(object a_sender)
            {
                Dalnovio.API.APIResultSet retorno = Controller.Insert(a_sender as LocalDeEstoqueEntity);
                // Reruns the enable check on the sender after the insert, so the picker's state
                // follows the entity as it stands now. If the insert filled the key, the picker
                // becomes disabled.
                OnChangedCurrent(a_sender as LocalDeEstoqueEntity);
                return retorno;
            }, YodaViewAutoSaveRule.Insert);

            base.RegisterRequestEvent(delegate(object a_sender)
            {
                return Controller.Update(a_sender as LocalDeEstoqueEntity);
            }, YodaViewAutoSaveRule.Update);

            base.RegisterRequestEvent(delegate(object a_sender)
            {
                Dalnovio.API.APIResultSet retorno = Controller.Delete(a_sender as LocalDeEstoqueEntity);

                // The code is compared with the literal "OK". Any other value, including one in
                // different case, shows Mensagem in an error box, and the result is returned
                // either way.
                if (retorno.Codigo != "OK")
                    Dalnovio.Common.Utils.GUI.ErrorMessage(retorno.Mensagem);

                return retorno;
            }, YodaViewAutoSaveRule.Delete); 
        }

        public override YodaValidator<LocalDeEstoqueEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            YodaValidator<LocalDeEstoqueEntity> validator = base.GetValidator(a_autoSaveAction);
            
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // A null or Guid.Empty establishment counts as missing, and the message appears on
                // the search picker.
                validator.Push(this.le_estabelecimento, x => x.estabelecimento == null || x.estabelecimento == Guid.Empty, "O estabelecimento é obrigatório");                
                validator.Push(this.te_codigo, x => x.codigo == null || x.codigo.Equals(string.Empty), "O código é obrigatório");
                validator.Push(this.te_nome, x => x.nome == null || x.nome.Equals(string.Empty), "A descrição é obrigatória");
            }

            return validator;
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();

            // Uses le_estabelecimento and te_estabelecimento, so it relies on CreateComponents
            // having created both editors.
            this.EstabelecimentoLookup = new EntidadeEmpresarial.EstabelecimentoViewLookup(this, this.le_estabelecimento, this.te_estabelecimento);
        }
    }
}
