/*
 * Edits a compensation record that pairs a product to be compensated with a similar product and a
 * quantity, with both products picked from search lookups narrowed by a category lookup.
 * CreateComponents builds the editors. ConfigureLookups wraps them in lookups, and Bind attaches
 * the quantity editor and both product lookups to entity properties, so the lookups have to exist
 * before Bind runs. Picking a category rebuilds both product lookups with that category as their
 * only constraint. New records are saved through the controller's InsertCompensacao.
 */
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.Produto;

namespace Dalnovio.Feature.Contrato
{
    public class CompensacaoViewEdit : YodaViewEdit<CompensacaoEntity>
    {

        /// <summary>
        /// Holds the product being compensated; it is bound to the entity's ProdutoCompensado
        /// property.
        /// </summary>
        private ProdutoViewLookup ProdutoCompensadoLookup { get; set; }

        /// <summary>
        /// Holds the similar product; it is bound to ProdutoCompensador and gets the same category
        /// filter as the compensated product.
        /// </summary>
        private ProdutoViewLookup ProdutoCompensadorLookup { get; set; }

        /// <summary>
        /// Not bound to the entity; the category only filters the two product lookups.
        /// </summary>
        private CategoriaProdutoViewLookup CategoriaLookup { get; set; }

        private DevExpress.XtraEditors.SearchLookUpEdit le_categoria { get; set; }

        private DevExpress.XtraEditors.SearchLookUpEdit le_produto_compensado { get; set; }

        private DevExpress.XtraEditors.SearchLookUpEdit le_produto_compensador { get; set; }

        public DevExpress.XtraEditors.SpinEdit se_quantidade { get; set; }

        IndenizacaoController Controller { get; set; }

        public override string GetCaption()
        {
            return "Compensação de peças semelhantes";
        }

        public CompensacaoViewEdit() : base("No caption defined.") {
            Controller = new IndenizacaoController();
        }

        public override void OnChangedCurrent(CompensacaoEntity entity)
        {
            base.OnChangedCurrent(entity);
        }

        public override void ConfigureLookups()
        {
            // The editors passed in here are created in CreateComponents, so that method has to
            // run first or the lookups receive null editors.
            base.ConfigureLookups();
            //Produto a Ser Compensado
            ProdutoCompensadoLookup = new ProdutoViewLookup(this, le_produto_compensado, null);
            //Executa o metodo Init() do framework para inicializacao do lookup
            ProdutoCompensadoLookup.Init();

            //Categoria de Produto
            CategoriaLookup = new CategoriaProdutoViewLookup(this, le_categoria, null);

            // Like the compensated-product lookup, this one starts with no constraint until a
            // category is chosen.
            ProdutoCompensadorLookup = new ProdutoViewLookup(this, le_produto_compensador, null);
            //Executa o metodo Init() do framework para inicializacao do lookup
            ProdutoCompensadorLookup.Init();

            //Configuração do evento de mudança da categoria
            CategoriaLookup.RegisterEventOnChanged(EventCategoriaOnChanged);
            CategoriaLookup.Init();
        }

        public override int GetHeight() {
            return 330;
        }
        /// <summary>
        /// Rebuilds both product lookups around the chosen category, so the two products always
        /// share one category filter.
        /// </summary>
        private void EventCategoriaOnChanged(CategoriaProdutoEntity a_entity)
        {
            ProdutoCompensadoLookup.ClearConstraints();
            // The lambda reads the category from the entity passed to this handler. The constraints
            // are cleared first, so a later change replaces the filter instead of adding a second one.
            ProdutoCompensadoLookup.PushConstraint("categoriadeproduto", () => { return a_entity.categoriadeproduto; });
            ProdutoCompensadoLookup.Init();
            
            // Uses the same clear, push and Init sequence, so the similar product is limited to
            // the same category.
            ProdutoCompensadorLookup.ClearConstraints();
            ProdutoCompensadorLookup.PushConstraint("categoriadeproduto", () => { return a_entity.categoriadeproduto; });
            ProdutoCompensadorLookup.Init();
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            LayoutViewEdit.AddRows(5);
            // Column start and span place items on a twelve-column row: the product editors take
            // columns 1 to 6 and 7 to 12, and quantity takes columns 1 to 3.
            LayoutViewEdit
                .GetRow()
                    .NewItem(le_categoria, 1, 6)
                        .SetItemText("Categoria", true)
                .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                    .NewItem(le_produto_compensado, 1, 6)
                         .SetItemText("Produto a ser compensado", true)
                    .BackToRow()
                    .NewItem(le_produto_compensador, 7, 6)
                         .SetItemText("Produto semelhante", true)
                    .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                    .NewItem(se_quantidade, 1, 3)
                        .SetItemText("Quantidade", true)
                    .BackToRow()
                .BackToLayoutControl()
                .Build();
            base.GetLayout();

            return LayoutViewEdit;
        }

        public override void Bind(CompensacaoEntity a_entity)
        {
            base.Bind(a_entity);

            // The property names are strings, so they must match the entity's property names
            // exactly.
            BindTo(se_quantidade, "quantidade");
            BindTo(ProdutoCompensadoLookup, "ProdutoCompensado");
            BindTo(ProdutoCompensadorLookup, "ProdutoCompensador");
        }

        public override void RegisterRequestsActions()
        {
            // Only the insert rule has an action, so saving runs InsertCompensacao and nothing is
            // registered for updates.
            RegisterRequestEvent(a_sender => Controller.InsertCompensacao(a_sender as CompensacaoEntity), YodaViewAutoSaveRule.Insert);
        }

        public override void CreateComponents()
        {
            base.CreateComponents();
            le_produto_compensado = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            le_produto_compensador = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            le_categoria = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            se_quantidade = LayoutControlComponentDesigner.SpinEdit().Create();
            // The regex mask \d* accepts only digits, so a sign or decimal separator cannot be
            // typed, and an empty value still matches.
            se_quantidade.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            se_quantidade.Properties.EditMask = @"\d*";
            SetCloseAfterInsert();
        }
    }
}
