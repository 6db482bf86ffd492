/*
 * An edit form for a business e-mail contact: it creates five editors, stacks them as labelled
 * rows, binds them to the entity, validates the entity, and registers insert, update and delete
 * actions that call EmailNegocioController. GetLayout, Bind and GetValidator all use the editor
 * fields that CreateComponents assigns, so they depend on it having run first.
 */
using DevExpress.XtraEditors;
using Dalnovio.Feature.Contrato;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Negocio
{
    internal class NegocioEmailViewEdit : YodaViewEdit<EmailNegocioEntity>
    {
        #region "Componentes"

        private TextEdit te_email { get; set; }
        private TextEdit te_nome { get; set; }
        private TextEdit te_cpf { get; set; }
        private ComboBoxEdit cbe_tipo_contato { get; set; }
        private CheckEdit ce_responsavel { get; set; }

        #endregion "Componentes"

        #region "Constructors"

        public NegocioEmailViewEdit() : base("No caption defined.")
        {
        }

        #endregion "Constructors"

        #region "Métodos"

        public override void CreateComponents()
        {
            base.CreateComponents();
            te_email = LayoutControlComponentDesigner.TextEdit().Create(true);
            te_nome = LayoutControlComponentDesigner.TextEdit().Create(true);
            cbe_tipo_contato = LayoutControlComponentDesigner.ComboBox().Create<TipoContatoEmail>(false, true);
            te_cpf = LayoutControlComponentDesigner.TextEdit().Create(true);
            // The mask only shapes what the user types; validation later checks the CPF's
            // character count.
            LayoutControlComponentDesigner.TextEdit().ConfigureMask(te_cpf, "000.000.000-00");
            ce_responsavel = LayoutControlComponentDesigner.CheckEdit().Create("");
            SetCloseAfterInsert();
        }

        #endregion "Métodos"

        #region "Layout"

        public override TableLayoutControlDesigner GetLayout()
        {
            this.LayoutViewEdit.AddRows(6);
            // BackToRow and BackToLayoutControl return the chain to the layout builder, so each
            // following GetRow adds the next labelled editor, and Build finishes the layout once
            // all five are placed.
            this.LayoutViewEdit.GetRow()
                .NewItem(te_nome, 1, 8, 1, true)
                .SetItemText("Nome")
                .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(te_email, 1, 8, 1, true)
                .SetItemText("E-mail")
                .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(te_cpf, 1, 8, 1, true)
                .SetItemText("CPF")
                .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(cbe_tipo_contato, 1, 8, 1, true)
                .SetItemText("Tipo de Contato")
                .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(ce_responsavel, 1, 8, 1, true)
                .SetItemText("Responsável")
                .BackToRow()
                .BackToLayoutControl()
                .Build();

            // The base call runs after the rows are built, and the method returns LayoutViewEdit
            // rather than the base call's result.
            base.GetLayout();
            return this.LayoutViewEdit;
        }

        #endregion "Layout"

        #region "Databinding"

        public override void Bind(EmailNegocioEntity a_entity)
        {
            base.Bind(a_entity);
            // The strings name entity properties, the same ones the validator reads, so renaming a
            // property means changing these strings too.
            BindTo(te_email, "email");
            BindTo(te_cpf, "cpf");
            BindTo(te_nome, "nome");
            BindTo(cbe_tipo_contato, "tipo_contato");
            BindTo(ce_responsavel, "responsavel");
        }
        #endregion "Databinding"

        #region "Captions"

        public override string GetCaption()
        {
            return "E-mail do negócio";
        }

        #endregion "Captions"

        #region "Requests"

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();
            // The rule passed with each action decides which save operation runs it, and each call
            // creates a new controller.
            RegisterRequestEvent(new YodaViewAutoSaveAction((entity) => new EmailNegocioController().Insert(entity as EmailNegocioEntity)), YodaViewAutoSaveRule.Insert);
            RegisterRequestEvent(new YodaViewAutoSaveAction((entity) => new EmailNegocioController().Update(entity as EmailNegocioEntity)), YodaViewAutoSaveRule.Update);
            RegisterRequestEvent(new YodaViewAutoSaveAction((entity) => new EmailNegocioController().Delete(entity as EmailNegocioEntity)), YodaViewAutoSaveRule.Delete);
        }

        #endregion "Requests"

        #region "Validações"

        public override YodaValidator<EmailNegocioEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            // In each rule the predicate returns true when the value is wrong, and the message is
            // attached to the given editor.
            YodaValidator<EmailNegocioEntity> validator = base.GetValidator(a_autoSaveAction);
            validator.Push(te_nome, x => string.IsNullOrEmpty(x.nome), "O nome do contato é obrigatório");
            validator.Push(te_email, x => string.IsNullOrEmpty(x.email), "O e-mail é obrigatório");
            // CPF is optional, so an empty value passes. A value of "12345678901" has 11
            // characters and passes, while "123" fails.
            validator.Push(te_cpf, x => !string.IsNullOrEmpty(x.cpf) && x.cpf.Length != 11, "O CPF é inválido");
            // EmailAddressAttribute treats null as valid, so a missing e-mail is reported only by
            // the rule above, and this rule checks only the format of a value that is present.
            validator.Push(te_email, x => !new System.ComponentModel.DataAnnotations.EmailAddressAttribute().IsValid(x.email), "E-mail inválido");
            return validator;
        }

        #endregion "Validações"
    }
}
