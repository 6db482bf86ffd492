/*
 * Builds the edit form for a payment modality: a code text box and a description memo, laid out on
 * a grid, bound to the entity, validated for required values and saved through the controller.
 * CreateComponents must run before GetLayout and Bind, since both use the editors it creates.
 * Saves go through handlers registered per auto-save rule, each passing the current entity to the
 * controller's Insert, Update or Delete, and GetValidator adds the required-field checks for every
 * rule except Delete.
 */
using Dalnovio.Feature.ModalidadeDePagamento;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.TableLayoutControl;
using DevExpress.XtraEditors;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Common.Utils;

namespace Dalnovio.Feature.ModalidadeDePagamento
{
    public class ModalidadeDePagamentoViewEdit : YodaViewEdit<ModalidadeDePagamentoEntity>
    {
        /// <summary>
        /// Created once in the constructor and returned by GetController, so every save handler
        /// uses this same instance.
        /// </summary>
        private ModalidadeDePagamentoController Controller { get; set; }
        private TextEdit te_codigo { get; set; }
       private MemoEdit me_descricao { get; set; }


        public ModalidadeDePagamentoViewEdit
            (): base("No caption defined.")
        {
            Controller = new ModalidadeDePagamentoController();
        }

        public override YodaController<ModalidadeDePagamentoEntity> GetController()
        {
            return this.Controller;
        }

        public override void OnChangedCurrent(ModalidadeDePagamentoEntity entity)
        {
            base.OnChangedCurrent(entity);
        }

        public override void CreateComponents()
        {
            base.CreateComponents();

            this.te_codigo = LayoutControlComponentDesigner.TextEdit()
                .Create();
                   
            LayoutControlComponentDesigner.TextEdit()
                .SetMaxLength(this.te_codigo, 30);


            this.me_descricao = LayoutControlComponentDesigner.MemoEdit()
                .Create();
            // The memo's 600-character limit is set through the TextEdit designer as well.
            LayoutControlComponentDesigner.TextEdit()
                .SetMaxLength(this.me_descricao, 600);

            // The special-character restriction is applied to the code only; the description memo
            // accepts any characters.
            LayoutControlComponentDesigner.TextEdit()
                .TextoSemCaracterEspecial(this.te_codigo);
        }

        public override Framework.TableLayoutControl.TableLayoutControlDesigner GetLayout()
        {
            // Rows are added before any item is placed, and each item is placed on a row fetched
            // after returning to the layout control.
            this.LayoutViewEdit
                .AddRows(4);

            this.LayoutViewEdit.GetRow()
                .NewItem(te_codigo, 1, 4, 1)
                    .SetItemText("Código")
                .BackToRow()
            .BackToLayoutControl()
            .GetRow()
                .NewItem(me_descricao, 1, 12, 3)
                    .SetItemText("Descrição")
                .BackToRow()

            .BackToLayoutControl()
            .Build();
       

            return this.LayoutViewEdit;
        }

        public override void Bind(ModalidadeDePagamentoEntity a_entity)
        {
            base.Bind(a_entity);

            // The binding names must match the entity's property names exactly.
            BindTo(te_codigo , "codigo");
            BindTo(me_descricao , "descricao");
        }
        
        public override void RegisterRequestsActions()
        {
            base.RegisterRequestEvent((a_sender) =>
            {
                // The sender is cast with as, so a sender of any other type reaches the controller
                // as null.
                return Controller.Insert(a_sender as ModalidadeDePagamentoEntity);

            }, YodaViewAutoSaveRule.Insert);

            // Update is registered for all three save rules; Insert and Delete run the handlers
            // registered for exactly those rules.
            base.RegisterRequestEvent((a_sender) =>
            {
                return Controller.Update(a_sender as ModalidadeDePagamentoEntity);
                
            }, YodaViewAutoSaveRule.Insert | YodaViewAutoSaveRule.Update | YodaViewAutoSaveRule.Delete);

            base.RegisterRequestEvent((a_sender) =>
            {
                return Controller.Delete(a_sender as ModalidadeDePagamentoEntity);

            }, YodaViewAutoSaveRule.Delete);
        }

        public override YodaValidator<ModalidadeDePagamentoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            YodaValidator<ModalidadeDePagamentoEntity> l_validator = base.GetValidator(a_autoSaveAction);

            // Deletion skips the required-field checks, so an incomplete record can still be
            // removed.
            if(a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // Each predicate flags an error when true: a null or empty code fails, while a
                // code made only of spaces passes.
                l_validator.Push(te_codigo, x => string.IsNullOrEmpty(x.codigo) ,"O código é obrigatório");
                l_validator.Push(me_descricao, x => string.IsNullOrEmpty(x.descricao) ,"A descrição é obrigatória");
            }
            return l_validator;
        }

        public override string GetCaption()
        {
            return "Modalidade de Pagamento";
        }
    }
}
