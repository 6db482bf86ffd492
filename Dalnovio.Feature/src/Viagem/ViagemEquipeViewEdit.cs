/*
 * Edit form for one team member of a trip: a technician lookup and a driver checkbox, saved
 * through ViagemEquipeController. After an insert, the form builds a new ViagemEquipeEntity that
 * carries only the current record's viagem_id and Viagem, and passes it to the Watcher. Other
 * views that listen there get the trip link without the saved member's fields. A technician is
 * required on every save except Delete.
 */
using DevExpress.XtraEditors;
using Dalnovio.Feature.Participante;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;

namespace Dalnovio.Feature.Viagem
{
    public class ViagemEquipeViewEdit : YodaViewEdit<ViagemEquipeEntity>
    {
        private ViagemEquipeController Controller { get; set; }
        private TecnicoViewLookup TecnicoLookup { get; set; }

        private SearchLookUpEdit le_pessoa { get; set; }
        private TextEdit te_pessoa { get; set; }

        /// <summary>
        /// Public, unlike the other editors here, so code outside this class can reach the driver
        /// checkbox that Bind ties to motorista.
        /// </summary>
        public CheckEdit ce_motorista { get; set; }

        public ViagemEquipeViewEdit() : base()
        {
            this.Controller = new ViagemEquipeController();
        }

        public override YodaController<ViagemEquipeEntity> GetController()
        {
            return this.Controller;
        } 

        public override void CreateComponents()
        {
            base.CreateComponents();
            this.le_pessoa = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.te_pessoa = LayoutControlComponentDesigner.TextEdit().Create(false);
            this.ce_motorista = LayoutControlComponentDesigner.CheckEdit().Create("");
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            // Two rows match the two GetRow chains: technician lookup with its text box, then the
            // driver checkbox.
            this.LayoutViewEdit.AddRows(2);
                this.LayoutViewEdit.GetRow()
                    .NewItem(le_pessoa, 1, 4, 1, true)
                    .SetItemText("Técnico", true, false)
                .BackToRow()
                .NewItem(te_pessoa, 5, 8, 1, true)
                .BackToRow()
            .BackToLayoutControl().
            GetRow().
                NewItem(ce_motorista, 1, 4, 1, true)
                    .SetItemText("Motorista", true, false)
                .BackToRow()
            .BackToLayoutControl()
            .Build();
            return this.LayoutViewEdit;
        }

        public override void Bind(ViagemEquipeEntity a_entity)
        {
            base.Bind(a_entity);
            // TecnicoLookup comes from ConfigureLookups; if Bind ran before it, a null lookup
            // would be bound.
            this.BindTo(this.TecnicoLookup, "Tecnico");
            this.BindTo(this.ce_motorista, "motorista");

        }

        public override void RegisterRequestsActions()
        {
            this.RegisterRequestEvent(
                (object a_sender) => {
                    return this.Controller.Insert(a_sender as ViagemEquipeEntity);
                }, YodaViewAutoSaveRule.Insert
            );
            this.RegisterRequestEvent(
                (object a_sender) => {
                    // This handler ignores a_sender and reads GetCurrent, so it relies on the
                    // current record already holding the inserted entity.
                    var entity = this.GetCurrent();
                    // The notification is sent only when the current record has a key; the new
                    // object copies just viagem_id and Viagem, leaving pessoa_id and motorista
                    // unset.
                    if (!entity.KeyIsNull())
                    {
                        ViagemEquipeEntity measuringunit =
                            new ViagemEquipeEntity()
                            {
                                viagem_id = entity.viagem_id,
                                Viagem = entity.Viagem
                            };

                        this.Watcher.NotifyChange(4, measuringunit);
                    }
                    // An empty result set is returned whether or not a notification went out.
                    return new API.APIResultSet();
                }, YodaViewAutoSaveRule.AfterInsert
            );

            this.RegisterRequestEvent((object a_sender) => {
                return this.Controller.Update(a_sender as ViagemEquipeEntity);
            }, YodaViewAutoSaveRule.Update);

            this.RegisterRequestEvent((object a_sender) => {
                return this.Controller.Delete(a_sender as ViagemEquipeEntity);
            }, YodaViewAutoSaveRule.Delete);
        }

        public override YodaValidator<ViagemEquipeEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            YodaValidator<ViagemEquipeEntity> _validator = base.GetValidator(a_autoSaveAction);
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // True when pessoa_id is null or Guid.Empty, which produces the message; Delete
                // skips it.
                _validator.Push(this.le_pessoa, (ViagemEquipeEntity x) => (x.pessoa_id == null || x.pessoa_id == Guid.Empty), "O técnico é obrigatório");
            }
            return _validator;
        }
        
        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
            // Needs le_pessoa and te_pessoa from CreateComponents; te_pessoa is passed in as the
            // lookup's companion text box.
            this.TecnicoLookup = new TecnicoViewLookup(this, le_pessoa, te_pessoa);
        }

        public override string GetCaption()
        {
            return "Equipe";
        }
    }
}
