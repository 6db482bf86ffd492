/*
 * Builds the edit form for a single service-order item. The form has a search lookup for the
 * technical service with a companion text box, and a calculator field for the value. The framework
 * calls the overridden hooks in this order: CreateComponents makes the editors, ConfigureLookups
 * wires the lookup to them, and Bind attaches the lookup and value editor to entity properties.
 * Insert, update and delete requests all go to one OrdemServicoItemController, created in the
 * constructor. Validation requires a service on every action except delete.
 */
using System;
using DevExpress.XtraEditors;
using Dalnovio.Framework.Yoda;
using System.Linq.Expressions;
using Dalnovio.Framework.TableLayoutControl;

namespace Dalnovio.Feature.OrdemServico
{
    public partial class OrdemServicoItemViewEdit : YodaViewEdit<OrdemServicoItemEntity>
    {
        /// <summary>
        /// Created once per view and returned by GetController, so the request handlers and the
        /// framework share the same controller.
        /// </summary>
        private OrdemServicoItemController Controller { get; set; }

        private ServicoTecnicoViewLookup ServicoTecnicoLookup { get; set; }

        private SearchLookUpEdit le_servicotecnico { get; set; }
        private TextEdit te_servicotecnico { get; set; }
        private CalcEdit ce_valor { get; set; }

        public OrdemServicoItemViewEdit()
            : base()
        {
            Controller = new OrdemServicoItemController();
        }

        public override YodaController<OrdemServicoItemEntity> GetController()
        {
            return Controller;
        }

        public override void CreateComponents()
        {
            base.CreateComponents();

            // These editors must exist before ConfigureLookups, which passes le_servicotecnico and
            // te_servicotecnico to the lookup.
            le_servicotecnico = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            te_servicotecnico = LayoutControlComponentDesigner.TextEdit().Create(false);
            ce_valor = LayoutControlComponentDesigner.CalcEdit().Create();
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            LayoutViewEdit.AddRows(2)
                    .GetRow().NewItem(le_servicotecnico, 1, 4).SetItemText("Serviço Técnico").BackToRow().NewItem(te_servicotecnico, 5, 8).BackToRow()
                    .BackToLayoutControl()
                    .GetRow().NewItem(ce_valor, 1, 4).SetItemText("Valor").BackToRow()
                    .BackToLayoutControl()
                    .Build();

            return LayoutViewEdit;
        }

        public override void Bind(OrdemServicoItemEntity a_entity)
        {
            base.Bind(a_entity);

            // ServicoTecnicoLookup is only assigned in ConfigureLookups, so Bind relies on that
            // hook having already run; otherwise BindTo receives null.
            BindTo(ServicoTecnicoLookup, "ServicoTecnico");
            BindTo(ce_valor, "valortotal");

        }

        public override void RegisterRequestsActions()
        {
            // Each handler casts the sender with "as", so a sender that is not an
            // OrdemServicoItemEntity reaches the controller as null.
            RegisterRequestEvent(delegate(Object a_sender) { return Controller.Insert(a_sender as OrdemServicoItemEntity); }, YodaViewAutoSaveRule.Insert);
            RegisterRequestEvent(delegate(Object a_sender) { return Controller.Update(a_sender as OrdemServicoItemEntity); }, YodaViewAutoSaveRule.Update);
            RegisterRequestEvent(delegate(Object a_sender) { return Controller.Delete(a_sender as OrdemServicoItemEntity); }, YodaViewAutoSaveRule.Delete);
        }

        public override YodaValidator<OrdemServicoItemEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {

            var validator = base.GetValidator(a_autoSaveAction);

            // Delete is exempt so that an item with no service chosen can still be removed.
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // The condition is true when servicotecnico is null or the empty Guid, and it is
                // paired with the required-service message on the lookup editor.
                validator.Push(le_servicotecnico, x => x.servicotecnico == null || x.servicotecnico == new Guid(), "O Serviço Técnico é obrigatório");
            }

            return validator;
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();

            ServicoTecnicoLookup = new ServicoTecnicoViewLookup(this, le_servicotecnico, te_servicotecnico);
        }

    }
}
