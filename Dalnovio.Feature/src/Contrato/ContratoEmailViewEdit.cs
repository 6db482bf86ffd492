/*
 * Edit form for one e-mail contact of a contract: name, e-mail, CPF and contact type.
 * CreateComponents builds the editors, GetLayout places one per row, and Bind ties each editor to
 * an entity property. GetValidator adds the field checks for the form, and RegisterRequestsActions
 * sends inserts and updates to EmailContratoController.
 */
using System;

using Dalnovio.Framework.Yoda;
using Dalnovio.API;
using DevExpress.XtraEditors;
using Dalnovio.Framework.TableLayoutControl;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;

namespace Dalnovio.Feature.Contrato
{
    class ContratoEmailViewEdit : YodaViewEdit<EmailContratoEntity>
    {
        TextEdit te_email { get; set; }
        TextEdit te_nome { get; set; }
        TextEdit te_cpf { get; set; }
        ComboBoxEdit cbe_tipo_contato { get; set; }

        public override void CreateComponents()
        {
            base.CreateComponents();

            this.te_email = LayoutControlComponentDesigner.TextEdit().Create(true);
            this.te_nome = LayoutControlComponentDesigner.TextEdit().Create(true);

            this.cbe_tipo_contato = LayoutControlComponentDesigner.ComboBox().Create<TipoContatoEmail>(false, true);

            this.te_cpf = LayoutControlComponentDesigner.TextEdit().Create(true);
            // The mask only shapes typing. The CPF rule in GetValidator counts exactly 11
            // characters, so it accepts a value only when the bound text holds the bare digits:
            // 12345678909 (11 characters) passes, while 123.456.789-09 (14 characters) would fail.
            LayoutControlComponentDesigner.TextEdit().ConfigureMask(te_cpf, "000.000.000-00");

            this.SetCloseAfterInsert();
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            this.LayoutViewEdit.AddRows(6);

            this.LayoutViewEdit.GetRow()
                .NewItem(this.te_nome, 1, 8).SetItemText("Nome").BackToRow().BackToLayoutControl()
                .GetRow()
                .NewItem(this.te_email, 1, 8).SetItemText("E-mail").BackToRow().BackToLayoutControl()
                .GetRow()
                .NewItem(this.te_cpf, 1, 8).SetItemText("CPF").BackToRow().BackToLayoutControl()
                .GetRow()
                .NewItem(this.cbe_tipo_contato, 1, 8).SetItemText("Tipo de Contato").BackToRow().BackToLayoutControl()
            .Build();

            base.GetLayout();

            return this.LayoutViewEdit;
        }

        /// <summary>
        /// Bindings name entity properties by string, so renaming a property on EmailContratoEntity
        /// requires changing the matching string here.
        /// </summary>
        public override void Bind(EmailContratoEntity a_entity)
        {
            base.Bind(a_entity);

            this.BindTo(this.te_email, "email");
            this.BindTo(this.te_cpf, "cpf");
            this.BindTo(this.te_nome, "nome");

            this.BindTo(this.cbe_tipo_contato, "tipo_contato");
        }

        public override string GetCaption()
        {
            return "E-mail do contrato";
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();

            this.RegisterRequestEvent(
                new YodaViewAutoSaveAction(entity => new EmailContratoController().Insert(entity as EmailContratoEntity)),
                YodaViewAutoSaveRule.Insert
            );

            // This update is also registered for adding and deleting; an insert runs the Insert
            // action above, registered for exactly that rule, and a delete runs this Update.
            this.RegisterRequestEvent(
                new YodaViewAutoSaveAction(entity => new EmailContratoController().Update(entity as EmailContratoEntity)),
                YodaViewAutoSaveRule.Update | YodaViewAutoSaveRule.Insert | YodaViewAutoSaveRule.Delete
            );
            
        }

        /// <summary>
        /// Each Push pairs an editor with a predicate that is true when the value is wrong, plus
        /// the message to show for it. Nome and email are required, while an empty CPF is allowed.
        /// </summary>
        public override YodaValidator<EmailContratoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            YodaValidator<EmailContratoEntity> baseValidator = base.GetValidator(a_autoSaveAction);

            baseValidator.Push(this.te_nome, (x) => String.IsNullOrEmpty(x.nome), "O nome do contato é obrigatório");
            baseValidator.Push(this.te_email, (x) => String.IsNullOrEmpty(x.email), "O e-mail é obrigatório");

            baseValidator.Push(this.te_cpf, (x) => !String.IsNullOrEmpty(x.cpf) && x.cpf.Length != 11, "O CPF é inválido");
            // EmailAddressAttribute treats null as valid, so a missing e-mail is reported only by
            // the required-field rule above. A value such as contato@ fails here.
            baseValidator.Push(this.te_email, (x) => new EmailAddressAttribute().IsValid(x.email) == false, "E-mail inválido");

            return baseValidator;
        }
    }
}
