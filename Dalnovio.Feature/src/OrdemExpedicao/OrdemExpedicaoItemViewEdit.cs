/*
 * An edit form for a single shipping-order item. It has a searchable billing-item picker with a
 * companion text box, and a price calculator field. Saves go through OrdemExpedicaoItemController.
 * The constructor creates the controller and CreateComponents creates the editors. GetLayout then
 * places the editors in two rows, and ConfigureLookups builds a filtered lookup over the picker
 * pair. The layout and the lookup both read the same editor properties, so CreateComponents must
 * run before either of them. Update and delete requests are sent to the controller. No insert
 * handler is registered in this form.
 */
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.OrdemExpedicao
{
    public class OrdemExpedicaoItemViewEdit : YodaViewEdit<OrdemExpedicaoItemEntity>
    {
        /// <summary>
        /// Created once in the constructor and handed out by GetController, so the base form and
        /// the request handlers below work on the same controller instance.
        /// </summary>
        private OrdemExpedicaoItemController Controller { get; set; }

        private Feature.ItemFaturamento.ItemFaturamentoViewLookup ItemFaturamentoLookup { get; set; }
        /// <summary>
        /// The search editor and the text box below are used as a pair: both are passed to the
        /// lookup built in ConfigureLookups, and both are placed side by side in the first layout
        /// row.
        /// </summary>
        private DevExpress.XtraEditors.SearchLookUpEdit le_item_faturamento { get; set; }
        private DevExpress.XtraEditors.TextEdit te_item_faturamento { get; set; }
        private DevExpress.XtraEditors.CalcEdit ce_valor { get; set; }

        public OrdemExpedicaoItemViewEdit()
            : base("No caption defined.")
        {
            this.Controller = new OrdemExpedicaoItemController();
        }

        public override YodaController<OrdemExpedicaoItemEntity> GetController()
        {
            return Controller;
        }

        public override string GetCaption()
        {
            return "Cadastro de Itens da Tabela de Preço";
        }

        public override void CreateComponents()
        {
            base.CreateComponents();
            this.le_item_faturamento = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.te_item_faturamento = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(false);
            this.ce_valor = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.CalcEdit().Create();
        }
        public override Dalnovio.Framework.TableLayoutControl.TableLayoutControlDesigner GetLayout()
        {
            // The row count matches the two GetRow chains that follow; if a row is added or
            // removed, the two must be changed together.
            base.LayoutViewEdit.AddRows(2);
            base.LayoutViewEdit.GetRow()
                        .NewItem(this.le_item_faturamento, 1, 5, 1, true).SetItemText("Produto", true, false).BackToRow()
                        .NewItem(this.te_item_faturamento, 6, 7, 1, true).BackToRow().BackToLayoutControl()

                    .GetRow()
                        .NewItem(this.ce_valor, 1, true).SetItemText("Preço", true, false).BackToRow().BackToLayoutControl()
                .Build();
            return base.GetLayout();
        }
        public override void ConfigureLookups()
        {
            base.ConfigureLookups();

            // le_item_faturamento and te_item_faturamento are still null unless CreateComponents
            // has already run.
            this.ItemFaturamentoLookup = new Feature.ItemFaturamento.ItemFaturamentoViewLookup(this, le_item_faturamento, te_item_faturamento);
            // The lookup only offers records whose geracobranca equals 1. The value comes from a
            // delegate, so the lookup can ask for it when needed. Here the delegate always returns
            // the constant 1.
            ItemFaturamentoLookup.PushConstraint("geracobranca", () => 1, true);
        }

        public override void Bind(OrdemExpedicaoItemEntity a_entity)
        {
            base.Bind(a_entity);
        }

        public override void RegisterRequestsActions()
        {
            // Each handler converts the sender with `as`, so a sender that is not an
            // OrdemExpedicaoItemEntity reaches the controller as null instead of throwing a cast
            // error.
            base.RegisterRequestEvent(
                delegate (object a_sender)
                {
                    return this.Controller.Update(a_sender as OrdemExpedicaoItemEntity);
                },
                YodaViewAutoSaveRule.Update
            );

            base.RegisterRequestEvent(
                delegate (object a_sender)
                {
                    return this.Controller.Delete(a_sender as OrdemExpedicaoItemEntity);
                },
                YodaViewAutoSaveRule.Delete
            );
        }

        public override void OnChangedCurrent(OrdemExpedicaoItemEntity a_entity)
        {
            base.OnChangedCurrent(a_entity);
        }

        public override YodaValidator<OrdemExpedicaoItemEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            YodaValidator<OrdemExpedicaoItemEntity> validator = base.GetValidator(a_autoSaveAction);

            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
            }

            return validator;
        }
    }
}
