/*
 * Builds the edit form for a business-area category. It creates a code editor and a description
 * editor, places them side by side on one layout row, binds them to the entity's codigo and
 * descricao members, and requires both on every save except delete. Insert, update and delete
 * requests all go to the one controller made in the constructor, which GetController also returns.
 */
using DevExpress.XtraEditors;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.AreaNegocio
{
    public class CategoriaAreaNegocioViewEdit : YodaViewEdit<CategoriaAreaNegocioEntity>
    {
        /// <summary>
        /// Made once per form and shared by GetController and the three request handlers.
        /// </summary>
        private CategoriaAreaNegocioController Controller { get; set; }

        private TextEdit te_codigo { get; set; }
        private TextEdit te_descricao { get; set; }

        public CategoriaAreaNegocioViewEdit() : base()
        {
            Controller = new CategoriaAreaNegocioController();
        }

        public override YodaController<CategoriaAreaNegocioEntity> GetController()
        {
            return Controller;
        }

        public override void CreateComponents()
        {
            base.CreateComponents();

            // GetLayout and Bind use these editors directly, so they must be created before either
            // runs.
            te_codigo = LayoutControlComponentDesigner.TextEdit().Create(true);
            te_descricao = LayoutControlComponentDesigner.TextEdit().Create(true);
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            LayoutViewEdit.AddRows(23);

            // Both editors share the first row. The code editor gets placement arguments 1,4 and
            // the description editor gets 5,8.
            LayoutViewEdit.GetRow()
                .NewItem(te_codigo, 1, 4, 1)
                    .SetItemText("Código")
                .BackToRow()
                .NewItem(te_descricao, 5, 8, 1)
                    .SetItemText("Descrição")
                .BackToRow()
                .BackToLayoutControl()
            .Build();

            return LayoutViewEdit;
        }

        public override void Bind(CategoriaAreaNegocioEntity a_entity)
        {
            base.Bind(a_entity);

            // The member names match the ones the validator's predicates read.
            BindTo(te_codigo, "codigo");
            BindTo(te_descricao, "descricao");
        }

        public override void RegisterRequestsActions()
        {
            // a_sender is cast with as, so a sender of any other type reaches the controller as
            // null.
            RegisterRequestEvent(a_sender => Controller.Insert(a_sender as CategoriaAreaNegocioEntity), YodaViewAutoSaveRule.Insert);
            RegisterRequestEvent(a_sender => Controller.Update(a_sender as CategoriaAreaNegocioEntity), YodaViewAutoSaveRule.Update);
            RegisterRequestEvent(a_sender => Controller.Delete(a_sender as CategoriaAreaNegocioEntity), YodaViewAutoSaveRule.Delete);
        }

        public override YodaValidator<CategoriaAreaNegocioEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            var validator = base.GetValidator(a_autoSaveAction);

            // Deleting skips the required-field checks, so a category with a blank code can still
            // be removed.
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // Push returns the validator, which lets the two checks chain. Each predicate is
                // true for null or empty text, so text of only spaces passes.
                validator
                    .Push(te_codigo, x => ((x.codigo == null) || (x.codigo == string.Empty)), "O código é obrigatório")
                    .Push(te_descricao, x => ((x.descricao == null) || (x.descricao == string.Empty)), "A descrição é obrigatória");
            }

            return validator;
        }

    }
}
