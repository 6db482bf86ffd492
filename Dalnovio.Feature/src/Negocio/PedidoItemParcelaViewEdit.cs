/*
 * Edits one installment of an order item, a value and a due date, through the framework's
 * edit-view stages. CreateComponents builds the two editors, GetLayout places them in a single
 * row, and Bind ties them to the entity's valor and vencimento. The registered request actions
 * send inserts, updates and deletes to the controller. GetLayout and Bind use the editors, so they
 * depend on CreateComponents having run first.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.TableLayoutControl;
using DevExpress.XtraEditors;

namespace Dalnovio.Feature.Negocio
{
    internal class PedidoItemParcelaViewEdit : YodaViewEdit<PedidoItemParcelaEntity>
    {
        /// <summary>
        /// Created once in the constructor and shared by GetController and all three request
        /// actions, so every save goes through the same instance.
        /// </summary>
        private PedidoItemParcelaController Controller { get; set; }
        public CalcEdit ce_valor { get; set; }        
        public DateEdit de_vencimento { get; set; }


        public PedidoItemParcelaViewEdit() :
            base("No caption defined.")
        {
            Controller = new PedidoItemParcelaController();
        }

        public override YodaController<PedidoItemParcelaEntity> GetController()
        {
            return Controller;
        }

        public override string GetCaption()
        {
            return "Parcelas";
        }

        public override void CreateComponents()
        {
            base.CreateComponents();
            ce_valor = LayoutControlComponentDesigner.CalcEdit().Create();
            
            de_vencimento = LayoutControlComponentDesigner.DateEdit().Create(true);
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            base.LayoutViewEdit.AddRows(1);
            base.LayoutViewEdit.GetRow()
                .NewItem(ce_valor, 1, 5, 1, true).SetItemText("Valor") 
                    .BackToRow()
                    .NewItem(de_vencimento, 6, 7, 1, true).SetItemText("Data de Vencimento") 
                    .BackToRow()

                    .BackToLayoutControl()
                    .Build();

            return base.LayoutViewEdit;
        }

        public override void Bind(PedidoItemParcelaEntity a_entity)
        {
            base.Bind(a_entity);
            BindTo(this.ce_valor, "valor");
            BindTo(this.de_vencimento, "vencimento");
            
        }

        public override void RegisterRequestsActions()
        {
            // Each lambda casts the sender with as, so a sender of any other type reaches the
            // controller as null.
            RegisterRequestEvent(a_sender => { return Controller.Insert(a_sender as PedidoItemParcelaEntity); }, YodaViewAutoSaveRule.Insert);
            RegisterRequestEvent(a_sender => { return Controller.Update(a_sender as PedidoItemParcelaEntity); }, YodaViewAutoSaveRule.Update);
            RegisterRequestEvent(a_sender => { return Controller.Delete(a_sender as PedidoItemParcelaEntity); }, YodaViewAutoSaveRule.Delete);
        }

        public override YodaValidator<PedidoItemParcelaEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            var Validator = base.GetValidator(a_autoSaveAction);
            // Deletes skip both checks, so an installment can be removed even when its value or
            // date is missing.
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // Rejects any value that is not strictly positive: 0 and -10 fail, while 0.01
                // passes.
                Validator.Push(ce_valor, x => (x.valor < 0) || (x.valor == 0), "O valor é obrigatório.");
                Validator.Push(de_vencimento, x => x.vencimento == null, "A data de vencimento é obrigatória.");
            }
            return Validator;
        }

        public override int GetHeight()
        {
            return 200;
        }
    }
}
