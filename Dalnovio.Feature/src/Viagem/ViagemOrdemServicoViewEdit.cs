/*
 * Edit form that links one service order to a trip through a single lookup. The lookup is created
 * with no companion text box and is fixed to situacao 0 when configured. Insert, Update and Delete
 * go through ViagemOrdemServicoController. After an insert, the form sends the Watcher a new
 * entity holding only the current record's viagem_id and Viagem. A service order id is required on
 * every save except Delete.
 */
using DevExpress.XtraEditors;
using Dalnovio.Feature.OrdemServico;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;

namespace Dalnovio.Feature.Viagem
{
    public class ViagemOrdemServicoViewEdit : YodaViewEdit<ViagemOrdemServicoEntity>
    {
        private ViagemOrdemServicoController Controller { get; set; }
        private OrdemServicoViewLookup OrdemServicoLookup { get; set; }

        private SearchLookUpEdit le_ordemservico { get; set; }

        public delegate API.APIResultSet AfterInsert();
        /// <summary>
        /// Public delegate field of type AfterInsert, which returns an APIResultSet; outside code
        /// can assign it.
        /// </summary>
        public AfterInsert afterinsert;

        public ViagemOrdemServicoViewEdit() : base()
        {
            this.Controller = new ViagemOrdemServicoController();
        }

        public override YodaController<ViagemOrdemServicoEntity> GetController()
        {
            return this.Controller;
        }
        
        public override void CreateComponents()
        {
            base.CreateComponents();
            this.le_ordemservico = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            // A single row holding only the service order lookup, using the NewItem overload that
            // takes no end column.
            this.LayoutViewEdit.AddRows(1);
            this.LayoutViewEdit.GetRow()
                .NewItem(le_ordemservico, 1, true)
                    .SetItemText("OS", true, false)
                .BackToRow()
            .BackToLayoutControl()
            .Build();
            return this.LayoutViewEdit;
        }

        public override void Bind(ViagemOrdemServicoEntity a_entity)
        {
            base.Bind(a_entity);
            // OrdemServicoLookup must already exist from ConfigureLookups when Bind runs.
            this.BindTo(this.OrdemServicoLookup, "OrdemServico");
        }

        public override void RegisterRequestsActions()
        {
            this.RegisterRequestEvent(
                (object a_sender) => {
                    return this.Controller.Insert(a_sender as ViagemOrdemServicoEntity);
                }, YodaViewAutoSaveRule.Insert
            );
            this.RegisterRequestEvent(
                (object a_sender) => {
                    // As with the team form, this reads GetCurrent instead of a_sender and
                    // notifies only when that record has a key.
                    var entity = this.GetCurrent();
                    if (!entity.KeyIsNull())
                    {
                        ViagemOrdemServicoEntity measuringunit =
                            new ViagemOrdemServicoEntity()
                            {
                                viagem_id = entity.viagem_id,
                                Viagem = entity.Viagem
                            };

                        // The object sent carries only viagem_id and Viagem, so listeners learn
                        // which trip changed, not which order was added.
                        this.Watcher.NotifyChange(4, measuringunit);
                    }
                    // An empty result set is returned on both branches.
                    return new API.APIResultSet();
                }, YodaViewAutoSaveRule.AfterInsert
            );

            this.RegisterRequestEvent((object a_sender) => {
                return this.Controller.Update(a_sender as ViagemOrdemServicoEntity);
            }, YodaViewAutoSaveRule.Update);

            this.RegisterRequestEvent((object a_sender) => {
                return this.Controller.Delete(a_sender as ViagemOrdemServicoEntity);
            }, YodaViewAutoSaveRule.Delete);
        }

        public override YodaValidator<ViagemOrdemServicoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            YodaValidator<ViagemOrdemServicoEntity> _validator = base.GetValidator(a_autoSaveAction);
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // True when ordemservico_id is null or Guid.Empty, which shows the message; Delete
                // skips the check.
                _validator.Push(this.le_ordemservico, (ViagemOrdemServicoEntity x) => (x.ordemservico_id == null || x.ordemservico_id == Guid.Empty), "A Ordem de Serviço é obrigatória") ;
            }
            return _validator;
        }
        
        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
            // Null is passed where the other forms pass a companion TextEdit, matching
            // CreateComponents, which builds no text box for this field.
            this.OrdemServicoLookup = new OrdemServico.OrdemServicoViewLookup(this, le_ordemservico, null);
            // The lambda returns the constant 0 every time, so the situacao constraint never
            // varies with the entity.
            this.OrdemServicoLookup.PushConstraint("situacao", () => 0, true);
        }

        public override void RegisterDetailsConstraints()
        {
            // Adds nothing to the base registration.
            base.RegisterDetailsConstraints();
        }

        public override string GetCaption()
        {
            return "Ordem de Serviço";
        }

        public override int GetHeight()
        {
            // A fixed height of 200 replaces the base value for this one-field form.
            return 200;
        }
    }
}
