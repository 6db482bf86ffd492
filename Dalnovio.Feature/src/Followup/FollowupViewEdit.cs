/*
 * Builds the edit form for one follow-up and sends its saves through a FollowupController.
 * CreateComponents makes the editors, GetLayout places them in three rows, ConfigureLookups wraps
 * the type and user editors in lookup views, and Bind attaches editors and lookups to the entity.
 * The insert, update and delete requests each call the matching controller method. The validator
 * requires a type on every save except delete.
 */
using System;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.TableLayoutControl;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using Dalnovio.Feature.Usuario;

namespace Dalnovio.Feature.Followup
{
    /// <summary>
    /// Edit form for a single follow-up; creator and timestamp are shown but cannot be changed.
    /// </summary>
    public class FollowupViewEdit : YodaViewEdit<FollowupEntity>
    {

        /// <summary>
        /// Created once in the constructor and shared by GetController and the three registered
        /// save actions.
        /// </summary>
        private FollowupController Controller { get; set; }

        /// <summary>
        /// Both stay null until ConfigureLookups creates them.
        /// </summary>
        private TipoFollowupViewLookup TipoFollowupLookup { get; set; }
        private UsuarioViewLookup UsuarioLookup { get; set; }

        /// <summary>
        /// The editors stay null until CreateComponents runs, and layout, lookups and bindings all
        /// use them.
        /// </summary>
        private SearchLookUpEdit le_tipofollowup { get; set; }
        /// <summary>
        /// This text box is handed to the type lookup beside its search editor and takes columns 5
        /// to 12 next to it; the user lookup has no such box.
        /// </summary>
        private TextEdit te_tipofollowup { get; set; }
        private SearchLookUpEdit le_usuario { get; set; }
        private DateEdit de_datahora { get; set; }
        private MemoEdit mm_historico { get; set; }

        /// <summary>
        /// The base constructor gets placeholder text, while GetCaption returns its own caption.
        /// </summary>
        public FollowupViewEdit() : base("No caption defined.")
        {
            this.Controller = new FollowupController();
        }

        /// <summary>
        /// Returns the one instance made in the constructor, so the framework and the registered
        /// actions use the same controller.
        /// </summary>
        public override YodaController<FollowupEntity> GetController()
        {
            return this.Controller;
        }

        public override void CreateComponents()
        {
            base.CreateComponents();

            le_tipofollowup = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            te_tipofollowup = LayoutControlComponentDesigner.TextEdit().Create();
            le_usuario = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            // The user and date come from the entity constructor, so both are disabled.
            le_usuario.Enabled = false;
            de_datahora = LayoutControlComponentDesigner.DateTimeEdit().Create();
            de_datahora.Enabled = false;
            mm_historico = LayoutControlComponentDesigner.MemoEdit().Create();
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            LayoutViewEdit.AddRows(3);
            // Row 1 holds the creation data, row 2 the type with its description, and row 3 the
            // history across all 12 columns.
            LayoutViewEdit.GetRow()
                            .NewItem(le_usuario, 1, 4, 1,true).SetItemText("Dados de Criação",true,false)
                            .BackToRow()
                            .NewItem(de_datahora, 5, 4, 1, true)
                            .BackToRow()
                            .BackToLayoutControl()
                          .GetRow()
                            .NewItem(le_tipofollowup, 1, 4,1,true).SetItemText("Tipo", true, false)
                            .BackToRow()
                            .NewItem(te_tipofollowup, 5, 8,1,true)
                            .BackToRow()
                          .BackToLayoutControl()
                          .GetRow()
                            .NewItem(mm_historico, 1, 12,1,true).SetItemText("Histórico", true, false)
                            .BackToRow()
                          .BackToLayoutControl()
                          .Build();
            return LayoutViewEdit;
        }

        public override void Bind(FollowupEntity a_entity)
        {
            base.Bind(a_entity);
            // Date and history bind directly to entity fields, while type and user bind through
            // their lookup views.
            BindTo(de_datahora, "data");
            BindTo(mm_historico, "historico");
            BindTo(this.TipoFollowupLookup, "TipoFollowup");
            // The lookups bind to navigation properties, so ConfigureLookups must run before Bind.
            BindTo(this.UsuarioLookup, "Usuario");
        }

        public override void RegisterRequestsActions()
        {
            // Each sender is cast with as, so a sender of another type reaches the controller as
            // null.
            this.RegisterRequestEvent((a_sender) => Controller.Insert(a_sender as FollowupEntity), YodaViewAutoSaveRule.Insert);
            this.RegisterRequestEvent((a_sender) => Controller.Update(a_sender as FollowupEntity), YodaViewAutoSaveRule.Update);
            this.RegisterRequestEvent((a_sender) => Controller.Delete(a_sender as FollowupEntity), YodaViewAutoSaveRule.Delete);
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
            // The type lookup gets both its search editor and the description box; the user lookup
            // passes null in place of a second editor.
            TipoFollowupLookup = new TipoFollowupViewLookup(this, le_tipofollowup, te_tipofollowup);
            UsuarioLookup = new UsuarioViewLookup(this, le_usuario, null);
        }

        public override string GetCaption()
        {
            return "FollowUp";
        }
        
        public override YodaValidator<FollowupEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            var validator = base.GetValidator(a_autoSaveAction);
            // Delete skips the type rule, so a follow-up can be removed whatever its type holds.
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // The Guid is not nullable, so only Guid.Empty can actually trigger this check.
                validator.Push(this.le_tipofollowup, x => x.tipofollowup == null || x.tipofollowup == Guid.Empty, "O tipo obrigatório");
            }
            return validator;
        }


    }
}
