/*
 * Edits one component entry of an asset's offer history: an active flag, a date, a quantity and a
 * component chosen through a search lookup paired with a text editor. CreateComponents builds the
 * editors, ConfigureLookups wraps the lookup pair in a ComponenteViewLookup, GetLayout places them
 * in four rows, and Bind ties them to entity properties. When a product Guid is given at
 * construction, each change of current record narrows the component lookup to that product's item.
 * Insert, update and delete requests go to the controller.
 */
using System;

using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;

namespace Dalnovio.Feature.Produto
{
    public class AtivoHistoricoOfertaComponenteViewEdit : YodaViewEdit<AtivoHistoricoOfertaComponenteEntity>
    {
        private AtivoHistoricoOfertaComponenteController Controller { get; set; }

        public TextEdit te_componente { get; set; }
        /// <summary>
        /// Null until ConfigureLookups runs; OnChangedCurrent and Bind use it without a null check,
        /// so ConfigureLookups must have run before either.
        /// </summary>
        private ComponenteViewLookup ComponenteLookup { get; set; }

        public SearchLookUpEdit le_componente { get; set; }
        public DateEdit de_data { get; set; }
        public CalcEdit ce_quantidade { get; set; }
        public CheckEdit ck_ativa { get; set; }

        /// <summary>
        /// Product whose item restricts the component lookup; it stays null with the parameterless
        /// constructor, which turns the filtering in OnChangedCurrent off.
        /// </summary>
        private Guid? produto;
        /// <summary>
        /// Only reached when an argument is passed: for a call with no arguments C# picks the
        /// parameterless constructor below, since it needs no default filled in.
        /// </summary>
        public AtivoHistoricoOfertaComponenteViewEdit(Guid? a_produto = null) : base()
        {
            this.produto = a_produto;
            this.Controller = new AtivoHistoricoOfertaComponenteController();
        }

        public AtivoHistoricoOfertaComponenteViewEdit()
		: base()
        {
            this.Controller = new AtivoHistoricoOfertaComponenteController();
        }

        public override YodaController<AtivoHistoricoOfertaComponenteEntity> GetController()
        {
            return this.Controller;
        }

        public override string GetCaption()
        {
            return "Componentes";
        }

		public override void CreateComponents()
        {
			base.CreateComponents();

			this.te_componente = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(true);
			this.le_componente = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
			this.ce_quantidade = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.CalcEdit().Create();
			this.de_data = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.DateEdit().Create(true);
			this.ck_ativa = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.CheckEdit().Create("");
		}

		public override Dalnovio.Framework.TableLayoutControl.TableLayoutControlDesigner GetLayout()
        {
			this.LayoutViewEdit.AddRows(4)
				.GetRow()
					.NewItem(this.ck_ativa, 1, 12, 1, true).SetItemText("Ativo", true, false).BackToRow()
				.BackToLayoutControl()
				.GetRow()
					.NewItem(this.le_componente, 1, 4, 1, true).SetItemText("Componente", true, false).BackToRow()
					.NewItem(this.te_componente, 5, 8, 1, true).BackToRow()
				.BackToLayoutControl()
				.GetRow()
					.NewItem(this.de_data, 1, 12, 1, true).SetItemText("Data", true, false).BackToRow()
				.BackToLayoutControl()
				.GetRow()
					.NewItem(this.ce_quantidade, 1, 12, 1, true).SetItemText("Quantidade", true, false).BackToRow()
				.BackToLayoutControl()
				.Build();

			return this.LayoutViewEdit;
        }

        /// <summary>
        /// Rebuilds the component filter after the base handling, but only when a product was given
        /// and the lookup editor already exists.
        /// </summary>
        public override void OnChangedCurrent(AtivoHistoricoOfertaComponenteEntity entity)
        {
            base.OnChangedCurrent(entity);
            if (produto!=null && le_componente!=null)
            {
                ComponenteEntity _componente = new ComponenteEntity();
                YodaRepository<ItemEntity> itemRepository = new YodaRepository<ItemEntity>(false);
                // RetriveOne can yield no item for the product. In that case the constraint
                // filters by Guid.Empty, so no component matches.
                var item = itemRepository.RetriveOne(x => x.produto == produto);
                // The lambda captures the item fetched above, so every evaluation of the
                // constraint yields the same id until the next change of current record replaces
                // it.
                this.ComponenteLookup.PushConstraint("id_item", () => { return item == null ? Guid.Empty : item.id; }, true);
                this.le_componente.UpdateUI(() =>
                {
                    this.ComponenteLookup.Refresh();
                });
            }
        }

        public override void Bind(AtivoHistoricoOfertaComponenteEntity a_entity)
		{
			base.Bind(a_entity);
			this.BindTo(this.ck_ativa, nameof(a_entity.ativa));
 			this.BindTo(this.de_data, nameof(a_entity.data));
 			this.BindTo(this.ce_quantidade, nameof(a_entity.quantidade));
			// The lookup object, not le_componente itself, is bound to Componente, while the
			// validator checks id_componente on the entity.
			this.BindTo(this.ComponenteLookup, nameof(a_entity.Componente));
		}

		public override void RegisterRequestsActions()
		{
			// Each handler casts the sender with as, so a sender of another type reaches the
			// controller as null instead of failing here.
			this.RegisterRequestEvent((object a_sender) => { return this.Controller.Insert(a_sender as AtivoHistoricoOfertaComponenteEntity); }, YodaViewAutoSaveRule.Insert);
			this.RegisterRequestEvent((object a_sender) => { return this.Controller.Update(a_sender as AtivoHistoricoOfertaComponenteEntity); }, YodaViewAutoSaveRule.Update);
			this.RegisterRequestEvent((object a_sender) => { return this.Controller.Delete(a_sender as AtivoHistoricoOfertaComponenteEntity); }, YodaViewAutoSaveRule.Delete);
		}

		public override YodaValidator<AtivoHistoricoOfertaComponenteEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
			var validator = base.GetValidator(a_autoSaveAction);
			// Deletes skip the field rules, so an incomplete record can still be removed.
			if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
				validator.Push(this.le_componente, x => x.id_componente == null || x.id_componente == Guid.Empty, "O componente é obrigatório");
				validator.Push(this.de_data, x => x.data == null, "A data é obrigatória");
				// Zero and negative quantities both fail: 0 or -1 is rejected, 1 passes.
				validator.Push(this.ce_quantidade, x => x.quantidade <= 0, "A quantidade é obrigatória");
			}
			return validator;
		}

		public override void ConfigureLookups()
		{
			base.ConfigureLookups();
			this.ComponenteLookup = new ComponenteViewLookup(this, this.le_componente, this.te_componente);
		}
	}
}
