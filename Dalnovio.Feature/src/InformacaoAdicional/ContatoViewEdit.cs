/*
 * Builds the edit form for one ContatoEntity, with first and last name, role, e-mail, birth date
 * and a principal flag. CreateComponents creates the editors, Bind ties each editor to an entity
 * property by name, and GetLayout places them on four rows. CreateComponents has to run before the
 * other two, because they read the fields it fills. Inserts and updates go to
 * ContatoController.Save and deletes go to Delete. GetValidator requires both names except when
 * deleting.
 */
using DevExpress.XtraEditors;
using Dalnovio.API;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System.Windows.Forms;

namespace Dalnovio.Feature.InformacaoAdicional
{
    public class ContatoViewEdit : YodaViewEdit<ContatoEntity>
    {

        private ContatoController Controller { get; set; }

        public TextEdit te_primeiro_nome { get; set; }
        public TextEdit te_sobrenome { get; set; }
        public TextEdit te_cargo { get; set; }
        public TextEdit te_email { get; set; }
        public DateEdit de_nascimento { get; set; }

        private CheckEdit ce_principal { get; set; }

        public ContatoViewEdit()
            : base("No caption defined.")
        {
            // One controller serves the form, and every save and delete request registered below
            // reuses it.
            Controller = new ContatoController();
        }

        public override void CreateComponents()
        {
            base.CreateComponents();

            te_primeiro_nome = LayoutControlComponentDesigner.TextEdit().Create(true);
            te_sobrenome = LayoutControlComponentDesigner.TextEdit().Create(true);
            te_cargo = LayoutControlComponentDesigner.TextEdit().Create(true);
            te_email = LayoutControlComponentDesigner.TextEdit().Create(true);
            de_nascimento = LayoutControlComponentDesigner.DateEdit().Create(true);
            ce_principal = LayoutControlComponentDesigner.CheckEdit().Create("");
        }

        public override string GetCaption()
        {
            return "Cadastro de Contato";
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();

        }

        public override void Bind(ContatoEntity a_entity)
        {
            base.Bind(a_entity);

            // Property names are passed as strings, so renaming a ContatoEntity member breaks the
            // binding without a compile error.
            BindTo(te_primeiro_nome, "primeironome");
            BindTo(te_sobrenome, "sobrenome");
            BindTo(te_cargo, "cargo");
            BindTo(te_email, "email");
            BindTo(de_nascimento, "nascimento");
            BindTo(ce_principal, "principal");
        }

        public override Dalnovio.Framework.TableLayoutControl.TableLayoutControlDesigner GetLayout()
        {
            // Four rows are added to match the four GetRow calls below: names, then role and
            // e-mail, then birth date, then the principal flag.
            LayoutViewEdit.AddRows(4);

            LayoutViewEdit.GetRow().NewItem(te_primeiro_nome, 1, 6).SetItemText("Primeiro Nome").BackToRow()
                          .NewItem(te_sobrenome, 7, 6).SetItemText("Sobrenome").BackToRow().BackToLayoutControl().GetRow()
                          .NewItem(te_cargo, 1, 6).SetItemText("Cargo").BackToRow()
                          .NewItem(te_email, 7, 6).SetItemText("E-mail").BackToRow().BackToLayoutControl().GetRow()
                          .NewItem(de_nascimento, 1, 3).SetItemText("Data de Nascimento").BackToRow().BackToLayoutControl().GetRow()
                          .NewItem(ce_principal, 1, 3).SetItemText("Principal").BackToRow().BackToLayoutControl().Build();

            return LayoutViewEdit;

        }

        public override int GetHeight()
        {
            return 350;
        }


        public override void RegisterRequestsActions()
        {
            // Insert and Update share the same Save call; only the rule it is registered under
            // differs.
            RegisterRequestEvent(x => Controller.Save(x as ContatoEntity), YodaViewAutoSaveRule.Insert);
            RegisterRequestEvent(x => Controller.Save(x as ContatoEntity), YodaViewAutoSaveRule.Update);
            RegisterRequestEvent(x => Controller.Delete(x as ContatoEntity), YodaViewAutoSaveRule.Delete);
        }

        public override YodaValidator<ContatoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            YodaValidator<ContatoEntity> validator = base.GetValidator(a_autoSaveAction);

            // Deleting skips the name checks, so a contact with blank names can still be removed.
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // The predicate is true when the value is missing, and that raises the message on
                // this editor. A name made only of spaces is neither null nor empty, so it passes.
                validator.Push(te_primeiro_nome, y => y.primeironome == null || y.primeironome == string.Empty, "O primeiro nome é obrigatório");
                validator.Push(te_sobrenome, y => y.sobrenome == null || y.sobrenome == string.Empty, "O sobrenome é obrigatório");
            }

            return validator;
        }




    }

}
