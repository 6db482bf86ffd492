/*
 * Edit form for a client's business-type link. It builds a search lookup and a text box, lays them
 * out in one row, binds the selection to the entity's AreaNegocio, and wires insert, update and
 * delete requests to ClienteAreaNegocioController. The editors made in CreateComponents must exist
 * before ConfigureLookups wraps them in an AreaNegocioViewLookup. That lookup must in turn exist
 * before Bind attaches it. Insert and update are refused while no business type is chosen.
 */
using DevExpress.XtraEditors;
using Dalnovio.API;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Windows.Forms;

namespace Dalnovio.Feature.ClienteAreaNegocio
{
    public class ClienteAreaNegocioViewEdit : YodaViewEdit<ClienteAreaNegocioEntity>
    {
        /// <summary>
        /// Single controller instance, created in the constructor and shared by GetController and
        /// every registered request.
        /// </summary>
        private ClienteAreaNegocioController Controller { get; set; }
        private Dalnovio.Feature.AreaNegocio.AreaNegocioViewLookup AreaNegocioLookup { get; set; }

        private SearchLookUpEdit le_areanegocio { get; set; }
        private TextEdit te_areanegocio { get; set; }
        

        public ClienteAreaNegocioViewEdit() : base("No caption defined.")
        {
            this.Controller = new ClienteAreaNegocioController();
        }

        public override YodaController<ClienteAreaNegocioEntity> GetController()
        {
            return this.Controller;
        }

        public override string GetCaption()
        {
            return "Tipos de Negócios";
        }

        public override void CreateComponents()
        {
            base.CreateComponents();

            // Lookup where the user picks the business type; a missing choice is reported on this
            // editor.
            this.le_areanegocio = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            // Shows the text part of the selected business type beside the lookup.
            this.te_areanegocio = LayoutControlComponentDesigner.TextEdit().Create(false);
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            LayoutViewEdit.AddRows(2);

            // Each item gets a start column and a span: the lookup takes columns 1 to 5, and the
            // text box starts at 6, right after it.
            LayoutViewEdit.GetRow()
                .NewItem(le_areanegocio, 1, 5, 1).SetItemText("Tipo de Negócio", true).BackToRow()
                .NewItem(te_areanegocio, 6, 7, 1).BackToRow()
                .BackToLayoutControl();

            LayoutViewEdit.Build();

            // Returns the base layout after building it, not LayoutViewEdit directly.
            return base.GetLayout();
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();

            // Must run after CreateComponents, since it wraps le_areanegocio and te_areanegocio.
            AreaNegocioLookup = new Dalnovio.Feature.AreaNegocio.AreaNegocioViewLookup(this, le_areanegocio, te_areanegocio);
        }

        public override void Bind(ClienteAreaNegocioEntity a_entity)
        {
            base.Bind(a_entity);

            // Binds the navigation property; areanegocio, which the validator checks, is expected
            // to follow the lookup selection.
            BindTo(AreaNegocioLookup, nameof(a_entity.AreaNegocio));
        }

        public override void RegisterRequestsActions()
        {
            // Each handler passes the sender to the controller after an as-cast, so a sender of
            // another type reaches the controller as null.
            RegisterRequestEvent(a_sender => Controller.Insert(a_sender as ClienteAreaNegocioEntity), YodaViewAutoSaveRule.Insert);
            RegisterRequestEvent(a_sender => Controller.Update(a_sender as ClienteAreaNegocioEntity), YodaViewAutoSaveRule.Update);
            RegisterRequestEvent(a_sender => Controller.Delete(a_sender as ClienteAreaNegocioEntity), YodaViewAutoSaveRule.Delete);

        }

        public override void OnChangedCurrent(ClienteAreaNegocioEntity a_entity)
        {
            // Nothing is added beyond the base behaviour when the current entity changes.
            base.OnChangedCurrent(a_entity);

            
        }

        public override YodaValidator<ClienteAreaNegocioEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            var validator = base.GetValidator(a_autoSaveAction);

            // Delete needs no business type, so this check is pushed only for insert and update. A
            // lambda that returns true marks the record invalid and shows the message on
            // le_areanegocio.
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // Guid cannot be null, so only Guid.Empty, meaning no selection, fails.
                validator.Push(this.le_areanegocio, x => x.areanegocio == null || x.areanegocio == Guid.Empty, "A área de negócio é obrigatória");
            }

            return validator;
        }
    }
}
