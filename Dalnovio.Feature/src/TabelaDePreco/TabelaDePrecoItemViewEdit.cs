/*
 * Provides the edit screen for one price-table item, tying a product search lookup and a price
 * field to the entity and sending insert, update and delete requests to one shared controller. The
 * overrides depend on the editors created in CreateComponents. GetLayout places those editors and
 * ConfigureLookups wraps two of them in the lookup, so both need that step first. Bind uses the
 * lookup, so ConfigureLookups must come before it. Insert and update go through GetValidator,
 * which requires a product and a positive price.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.API;
using Dalnovio.Feature.ItemFaturamento;

namespace Dalnovio.Feature.TabelaDePreco
{
    /// <summary>
    /// Edit screen for one price-table item: a billable product chosen through a search lookup, and
    /// its rental price.
    /// </summary>
    public class TabelaDePrecoItemViewEdit : YodaViewEdit<TabelaDePrecoItemEntity>
    {

        #region Controller

        /// <summary>
        /// Created once in the constructor; GetController returns this same instance, and all three
        /// request handlers use it.
        /// </summary>
        private TabelaDePrecoItemController Controller { get; set; }
        /// <summary>
        /// Stays null until ConfigureLookups runs; Bind reads it, so binding before that step would
        /// pass a null lookup.
        /// </summary>
        private ItemFaturamentoViewLookup ItemFaturamentoLookup { get; set; }

        #endregion

        #region --- ViewEdit ---

        public TabelaDePrecoItemViewEdit()
            : base()
        {
            this.Controller = new TabelaDePrecoItemController();
        }

        public override YodaController<TabelaDePrecoItemEntity> GetController()
        {
            return this.Controller;
        }

        public override string GetCaption()
        {
            return "Cadastro de Itens da Tabela de Preço";
        }

        #endregion

        #region --- ViewEditComponents ---

        private SearchLookUpEdit le_item_faturamento { get; set; }
        /// <summary>
        /// Second control handed to the lookup, placed next to the search editor in the product
        /// row.
        /// </summary>
        private TextEdit te_item_faturamento { get; set; }
        private CalcEdit ce_valor { get; set; }

        public override void CreateComponents()
        {
            base.CreateComponents();

            // These editors must exist before GetLayout, ConfigureLookups and GetValidator refer
            // to them.
            this.le_item_faturamento = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.te_item_faturamento = LayoutControlComponentDesigner.TextEdit().Create(false);
            this.ce_valor = LayoutControlComponentDesigner.CalcEdit().Create();
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            // One row for the product lookup and its text editor, one for the price.
            this.LayoutViewEdit.AddRows(2);

            this.LayoutViewEdit.GetRow()
                        .NewItem(this.le_item_faturamento, 1, 5, 1, true)
                            .SetItemText("Produto", true, false)
                            .BackToRow()
                        .NewItem(this.te_item_faturamento, 6, 7, 1, true)
                            .BackToRow()
                        .BackToLayoutControl()
                    .GetRow()
                        .NewItem(this.ce_valor, 1, true)
                            .SetItemText("Preço", true, false)
                            .BackToRow()
                        .BackToLayoutControl()
                    .Build();

            // The rows are built into LayoutViewEdit first; the base call then returns the
            // finished layout.
            return base.GetLayout();
        }

        #endregion

        #region --- ConfigureLookups ---

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();

            this.ItemFaturamentoLookup = new ItemFaturamentoViewLookup(this
                                                                    , this.le_item_faturamento
                                                                    , this.te_item_faturamento);

            // The lookup only offers products whose "geracobranca" field equals 1.
            ItemFaturamentoLookup.PushConstraint("geracobranca", () => 1, true);
        }

        #endregion

        #region --- Bind ---

        public override void Bind(TabelaDePrecoItemEntity a_entity)
        {
            base.Bind(a_entity);

            this.BindTo(this.ce_valor, "valor_locacao");
            // The product is bound through the lookup to ItemDeFaturamento, while the validator
            // checks id_item_de_faturamento instead.
            this.BindTo(this.ItemFaturamentoLookup, "ItemDeFaturamento");
        }

        #endregion

        #region --- RequestActions ---

        public override void RegisterRequestsActions()
        {
            // Each request hands the bound entity to the controller; the auto-save rule picks
            // which of the three handlers a save runs.
            this.RegisterRequestEvent(a_sender => this.Controller.Insert(a_sender as TabelaDePrecoItemEntity)
                                        , YodaViewAutoSaveRule.Insert);

            this.RegisterRequestEvent(a_sender => this.Controller.Update(a_sender as TabelaDePrecoItemEntity)
                                        , YodaViewAutoSaveRule.Update);

            this.RegisterRequestEvent(a_sender => this.Controller.Delete(a_sender as TabelaDePrecoItemEntity)
                                        , YodaViewAutoSaveRule.Delete);
        }

        #endregion

        #region --- OnChangedCurrent ---

        public override void OnChangedCurrent(TabelaDePrecoItemEntity a_entity)
        {
            base.OnChangedCurrent(a_entity);
        }

        #endregion

        #region --- Validation ---

        public override YodaValidator<TabelaDePrecoItemEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            YodaValidator<TabelaDePrecoItemEntity> validator = base.GetValidator(a_autoSaveAction);

            // Deleting skips the product and price checks, so an incomplete record can still be
            // removed.
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // Both a null id and Guid.Empty count as no product chosen.
                validator.Push(this.le_item_faturamento
                            , x => x.id_item_de_faturamento == null || x.id_item_de_faturamento == Guid.Empty
                            , "O produto é obrigatório");

                // Zero and negative prices fail, so 0 or -5 are rejected and 0.01 passes.
                validator.Push(this.ce_valor
                            , x => x.valor_locacao <= 0
                            , "O valor é obrigatório");
            }

            // For Delete this is the base validator with nothing added.
            return validator;
        }

        #endregion
    }
}
