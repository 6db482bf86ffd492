/*
 * Edits a phone record whose DDD, number, type and extension fields sit on a single layout row.
 * Saving and deleting go through TelefoneController, and a handler registered for Update and
 * AfterUpdate sends the Watcher a fresh TelefoneEntity carrying the same person ids with Register
 * status. GetValidator rejects a short or empty DDD or number and a missing type, except on
 * delete. Selecting a type enables the number field and sets its mask, and clearing the selection
 * disables it.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.Linq.Expressions;
using System.Windows.Forms;
namespace Dalnovio.Feature.InformacaoAdicional
{
    public class TelefoneViewEdit : Dalnovio.Framework.Yoda.YodaViewEdit<TelefoneEntity>
    {
        private TelefoneController Controller { get; set; }
        public ComboBoxEdit cb_tipo { get; set; }
        public TextEdit te_ddd { get; set; }
        public TextEdit te_telefone { get; set; }
        public TextEdit te_ramal { get; set; }
        public TextEdit te_descricao { get; set; }

        public TelefoneViewEdit() : base()
        {
            Controller = new TelefoneController();
        }

        public override string GetCaption()
        {
            return "Cadastro de Telefone";
        }

        /// <summary>
        /// te_ddd accepts up to 2 digits and te_telefone up to 9, which fits the nine-digit mask
        /// set when the type changes; no mask is applied until a type is selected.
        /// </summary>
        public override void CreateComponents()
        {
            base.CreateComponents();
            te_ddd = LayoutControlComponentDesigner.TextEdit().Create();
            te_telefone = LayoutControlComponentDesigner.TextEdit().Create();
            te_ramal = LayoutControlComponentDesigner.TextEdit().Create();
            te_descricao = LayoutControlComponentDesigner.TextEdit().Create();
            cb_tipo = LayoutControlComponentDesigner.ComboBox().Create<TipoTelefone>(false);
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_ddd, 2);
            LayoutControlComponentDesigner.TextEdit().OnlyNumber(te_ddd);
            LayoutControlComponentDesigner.TextEdit().OnlyNumber(te_telefone);
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_telefone, 9);
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_ramal, 10);
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
        }

        /// <summary>
        /// Only DDD, number, extension and type are bound, by name strings that must match the
        /// TelefoneEntity properties.
        /// </summary>
        public override void Bind(TelefoneEntity a_entity)
        {
            base.Bind(a_entity);
            this.BindTo(te_ddd, "ddd");
            this.BindTo(te_telefone, "telefone");
            this.BindTo(te_ramal, "ramal");
            this.BindTo(cb_tipo, "tptelefone");
        }

        /// <summary>
        /// One row: DDD in column 1, number in 2–3, type in 4–6 and extension in 7–8.
        /// </summary>
        public override TableLayoutControlDesigner GetLayout()
        {
            LayoutViewEdit.AddRows(1);
            LayoutViewEdit.GetRow()
                .NewItem(te_ddd, 1, 1).SetItemText("DDD")
                .BackToRow()
                .NewItem(te_telefone, 2, 2).SetItemText("Telefone")
                .BackToRow()
                .NewItem(cb_tipo, 4, 3).SetItemText("Tipo")
                .BackToRow()
                .NewItem(te_ramal, 7, 2).SetItemText("Ramal")
                .BackToRow()
                .BackToLayoutControl()
                .Build();
            return LayoutViewEdit;
        }

        public override void RegisterRequestsActions()
        {
            RegisterRequestEvent((sender) => Controller.Save(sender as TelefoneEntity), YodaViewAutoSaveRule.Update | YodaViewAutoSaveRule.Insert);
            // Only an entity that already has a key triggers the notification, and the announced
            // entity holds just the two person ids. An empty APIResultSet is returned either way.
            RegisterRequestEvent((sender) =>
            {
                TelefoneEntity current = GetCurrent();
                if (!current.KeyIsNull())
                {
                    TelefoneEntity entity = new TelefoneEntity();
                    entity.id_pessoa = current.id_pessoa;
                    entity.id_pessoafisica = current.id_pessoafisica;
                    Watcher.NotifyChange(YodaStatusView.Register, entity);
                }
                return new API.APIResultSet();
            }, YodaViewAutoSaveRule.Update | YodaViewAutoSaveRule.AfterUpdate);
            // Also registered for AfterUpdate and Delete, where the handler above and the delete
            // handler below, registered for exactly that rule, run instead.
            RegisterRequestEvent((sender) => Controller.Save(sender as TelefoneEntity), YodaViewAutoSaveRule.Update | YodaViewAutoSaveRule.Insert | YodaViewAutoSaveRule.AfterUpdate | YodaViewAutoSaveRule.Delete);
            RegisterRequestEvent((sender) => Controller.Delete(sender as TelefoneEntity), YodaViewAutoSaveRule.Delete);
        }

        /// <summary>
        /// Each condition is true for the value its message rejects, e.g. DDD "1" has length 1 &lt;
        /// 2 and telefone "1234567" has length 7 &lt; 8. Deletes skip these checks, so an
        /// incomplete record can still be removed.
        /// </summary>
        public override Dalnovio.Framework.Yoda.YodaValidator<TelefoneEntity> GetValidator(Dalnovio.Framework.Yoda.YodaViewAutoSaveRule a_autoSaveAction)
        {
            Dalnovio.Framework.Yoda.YodaValidator<TelefoneEntity> validator = base.GetValidator(a_autoSaveAction);
            if (a_autoSaveAction != Dalnovio.Framework.Yoda.YodaViewAutoSaveRule.Delete)
            {
                validator.Push(te_ddd, x => x.ddd == null || x.ddd == string.Empty || x.ddd.Length < 2, "O DDD não deve ter menos de 2 dígitos ou estar vazio");
                validator.Push(te_telefone, x => x.telefone == null || x.telefone == string.Empty || x.telefone.Length < 8, "O telefone não deve ter menos de 8 dígitos");
                validator.Push(cb_tipo, x => x.tptelefone == null, "O telefone deve ter o tipo");
            }
            return validator;
        }

        /// <summary>
        /// The type handler is attached here, after CreateComponents has made cb_tipo.
        /// </summary>
        public override void RegisterDefaultEvents()
        {
            base.RegisterDefaultEvents();
            cb_tipo.SelectedIndexChanged += EventTipoTelefoneSelectedIndexChanged;
        }

        /// <summary>
        /// Index -1 means no type is selected, which disables the number field. The third entry,
        /// index 2, gets the nine-digit mask 00000-0000, and every other type gets 0000-0000.
        /// </summary>
        private void EventTipoTelefoneSelectedIndexChanged(object sender, EventArgs e)
        {
            if (cb_tipo.SelectedIndex != -1)
            {
                te_telefone.Enabled = true;
                if (cb_tipo.SelectedIndex != 2)
                    LayoutControlComponentDesigner.TextEdit().ConfigureMask(te_telefone, "0000-0000");
                else
                    LayoutControlComponentDesigner.TextEdit().ConfigureMask(te_telefone, "00000-0000");
            }
            else
                te_telefone.Enabled = false;
        }
    }
}
