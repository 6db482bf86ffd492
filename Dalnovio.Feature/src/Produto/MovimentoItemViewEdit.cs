/*
 * Builds the edit form for a movement item with two lookup pairs, a product picker and an
 * equipment picker, each with a companion text box. ConfigureLookups builds a lookup helper for
 * each pair, and Bind ties them to the entity's Produto and Ativo. When the current item changes,
 * the view asks the controller for the item's origin stock location and stores it. A product
 * change comes either from the product lookup's changed event or is replayed for a saved item
 * without equipment. It then enables the equipment picker and filters it by that product, situacao
 * 4 and the stored origin location. Insert, update and delete go straight to the controller, and
 * other saves require both a product and equipment.
 */
using System;
using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;

namespace Dalnovio.Feature.Produto
{
    public class MovimentoItemViewEdit : YodaViewEdit<MovimentoItemEntity>
    {
        private MovimentoItemController Controller { get; set; }
        private ProdutoViewLookup ProdutoLookup { get; set; }
        private BaseAtivoViewLookup AtivoLookup { get; set; }
        private SearchLookUpEdit le_produto { get; set; }
        private TextEdit te_produto { get; set; }
        private SearchLookUpEdit le_ativo { get; set; }
        private TextEdit te_ativo { get; set; }

        /// <summary>
        /// Set in OnChangedCurrent from the controller and read by the equipment lookup's
        /// localdeestoque constraint delegate at the time that delegate is invoked.
        /// </summary>
        private Guid LocalDeEstoqueOrigem;

        public MovimentoItemViewEdit()
            : base("No caption defined.")
        {
            Controller = new MovimentoItemController();
        }

        public override YodaController<MovimentoItemEntity> GetController()
        {
            return Controller;
        }

        public override void CreateComponents()
        {
            base.CreateComponents();

            le_produto = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit()
                .CreateSearchLookUpEdit(true);

            te_produto = (TextEdit)Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit()
                   .Create(false);


            le_ativo = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit()
                .CreateSearchLookUpEdit(true);

            te_ativo = (TextEdit)Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit()
                   .Create(false);
        }

        public override Dalnovio.Framework.TableLayoutControl.TableLayoutControlDesigner GetLayout()
        {
            base.LayoutViewEdit.AddRows(2);

            LayoutViewEdit.GetRow()
                .NewItem(le_produto, 1, 4, 1, true).SetItemText("Produto", true, false)
                .BackToRow()
                .NewItem(te_produto, 5, 8, 1, true)
                .BackToRow()
            .BackToLayoutControl()
            .GetRow()
                .NewItem(le_ativo, 1, 4, 1, true).SetItemText("Equipamento", true, false)
                .BackToRow()
                .NewItem(te_ativo, 5, 8, 1, true)
                .BackToRow()
            .BackToLayoutControl()
            .Build();

            return base.LayoutViewEdit;
        }

        public override void Bind(MovimentoItemEntity a_entity)
        {
            base.Bind(a_entity);
            // Binds the lookup helpers made in ConfigureLookups, not the search editors.
            base.BindTo(ProdutoLookup, "Produto");
            base.BindTo(AtivoLookup, "Ativo");
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestEvent(delegate(object a_sender)
            {
                return Controller.Insert(a_sender as MovimentoItemEntity);
            }, YodaViewAutoSaveRule.Insert);

            base.RegisterRequestEvent(delegate(object a_sender)
            {
                return Controller.Update(a_sender as MovimentoItemEntity);
            }, YodaViewAutoSaveRule.Update);

            base.RegisterRequestEvent(delegate(object a_sender)
            {
                return Controller.Delete(a_sender as MovimentoItemEntity);
            }, YodaViewAutoSaveRule.Delete);
        }

        public override YodaValidator<MovimentoItemEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            YodaValidator<MovimentoItemEntity> validator = base.GetValidator(a_autoSaveAction);

            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // A null or Guid.Empty value counts as missing for either field. The equipment
                // rule checks objetoservicobase but shows its message on le_ativo.
                validator.Push(this.le_produto, x => x.produto == null || x.produto.Equals(Guid.Empty), "O Produto é obrigatório");
                validator.Push(this.le_ativo, x => x.objetoservicobase == null || x.objetoservicobase.Equals(Guid.Empty), "O Equipamento é obrigatório");
            }

            return validator;
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();

            this.ProdutoLookup = new Dalnovio.Feature.Produto.ProdutoViewLookup(this, this.le_produto, this.te_produto);
            this.AtivoLookup = new Dalnovio.Feature.Produto.BaseAtivoViewLookup(this, this.le_ativo, this.te_ativo);

        }

        /// <summary>
        /// Pushes the locacao constraint onto the product lookup and refreshes it through UpdateUI.
        /// It then enables the equipment picker only when the chosen product has a key, and either
        /// filters the equipment or clears it.
        /// </summary>
        private void EventProdutoOnChanged(ProdutoEntity a_entity)
        {
            ProdutoLookup.PushConstraint("locacao", delegate { return true; }, true);
            this.le_produto.UpdateUI(() => { ProdutoLookup.Refresh(); });
            this.le_ativo.Enabled = !a_entity.KeyIsNull();

            if (le_ativo.Enabled)
            {
                Dalnovio.Feature.Produto.BaseAtivoEntity baseAtivo = new BaseAtivoEntity();

                // Clearing first means the equipment filters reflect only the product just
                // selected, not ones pushed for an earlier product.
                AtivoLookup.ClearConstraints();
                AtivoLookup.PushConstraint("produto", delegate { return a_entity.produto; }, true);
                AtivoLookup.PushConstraint("situacao", delegate { return 4; }, true);
                // Each delegate reads its value when invoked, so the location filter follows later
                // changes to LocalDeEstoqueOrigem.
                AtivoLookup.PushConstraint("localdeestoque", delegate { return this.LocalDeEstoqueOrigem; }, true);
                AtivoLookup.Refresh();
            }
            else
            {
                // When there is no product key, the equipment selection is cleared so the item
                // does not keep equipment left over from before.
                this.le_ativo.EditValue = null;
            }
        }

        public override void RegisterAndUnregisterEvents()
        {
            base.RegisterAndUnregisterEvents();

            // The product-change handler is attached only when ProdutoLookup exists, meaning
            // ConfigureLookups has already run.
            base.SetRegisterEvent(delegate
            {
                if (this.ProdutoLookup != null)
                {
                    this.ProdutoLookup.RegisterEventOnChanged(EventProdutoOnChanged);
                }
            });

            base.SetUnregisterEvent(delegate
            {
                // Runs the base unregistration first, then drops the handlers on the product
                // lookup.
                base.UnregisterEvents();
                this.ProdutoLookup.ClearEvents();
            }); 
        }

        public override void OnChangedCurrent(MovimentoItemEntity entity)
        {
            base.OnChangedCurrent(entity);

            // Fetched before the product change is replayed below, because the equipment filter in
            // EventProdutoOnChanged reads this field.
            this.LocalDeEstoqueOrigem = Controller.GetLocalDeEstoqueOrigem(entity);

            // Replays the product change only for a saved item that has a product but no
            // equipment. The product comes from re-reading the item by ID through the controller,
            // so the equipment picker is enabled and filtered for that product.
            if (entity.objetoservicobase == null && !entity.KeyIsNull() && entity.produto != null)
            {
                EventProdutoOnChanged(Controller.RetriveByID(entity).Produto);
            }
        }

        public override string GetCaption()
        {
            return "Item";
        }
    }
}
