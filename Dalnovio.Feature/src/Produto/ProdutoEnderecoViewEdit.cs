/*
 * Edits one stock-location entry of a product: it creates a text box, a searchable lookup and a
 * checkbox, lays them out in two rows, binds them to the entity, and sends insert, update and
 * delete requests to its controller. The layout and the lookup use the editors that
 * CreateComponents creates, and Bind uses the lookup helper that ConfigureLookups creates, so
 * those methods must run first.
 */
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.Windows.Forms;
using System.Linq.Expressions;
using DevExpress.XtraEditors;

namespace Dalnovio.Feature.Produto
{
    public class ProdutoEnderecoViewEdit : Dalnovio.Framework.Yoda.YodaViewEdit<ProdutoEnderecoEntity>
    {
        private ProdutoEnderecoController Controller { get; set; }
        /// <summary>
        /// Assigned only in ConfigureLookups and null before that, so Bind depends on
        /// ConfigureLookups having run.
        /// </summary>
        private LocalDeEstoqueViewLookup LocalDeEstoqueLookup { get; set; }
        public TextEdit te_localdeestoque { get; set; }
        public SearchLookUpEdit le_localdeestoque { get; set; }
        public CheckEdit ck_padrao { get; set; }

        public ProdutoEnderecoViewEdit()
            : base("No caption defined.")
        {
            this.Controller = new ProdutoEnderecoController();
        }		

		public override YodaController<ProdutoEnderecoEntity> GetController()
		{
			return this.Controller;
		}

		


		public override void CreateComponents() 
		{
			base.CreateComponents();
			this.te_localdeestoque = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(true);
			this.le_localdeestoque = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
			this.ck_padrao = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.CheckEdit().Create("");
		}

		public override TableLayoutControlDesigner GetLayout()
		{
			// The lookup and the text box share the first row, and the checkbox sits alone in the
			// second row, labelled for the default flag.
			this.LayoutViewEdit.AddRows(2);
			this.LayoutViewEdit.GetRow().NewItem(le_localdeestoque, 1, 4, 1, true).SetItemText("Local de Estoque", true, false).BackToRow().NewItem(te_localdeestoque, 5, 8, 1, true).BackToRow().BackToLayoutControl().GetRow().NewItem(ck_padrao, 1, 3, 1, true).SetItemText("Padrão", true,false).BackToRow().BackToLayoutControl()
			.Build();
			
			return this.LayoutViewEdit;
		}



		public override void Bind(ProdutoEnderecoEntity a_entity) 
		{
            base.Bind(a_entity);
            this.BindTo(this.ck_padrao, "padrao");
            // Binds the lookup helper, not the raw editor, to the LocalDeEstoque property.
            this.BindTo(this.LocalDeEstoqueLookup, "LocalDeEstoque");
        }

		public override void RegisterRequestsActions()
		{
			// Each action casts the sender with "as", so a sender that is not this entity reaches
			// the controller as null.
			this.RegisterRequestEvent(new YodaViewAutoSaveAction((object a_sender)=>
			{
				return this.Controller.Insert(a_sender as ProdutoEnderecoEntity);
			}), YodaViewAutoSaveRule.Insert);
			
			this.RegisterRequestEvent(new YodaViewAutoSaveAction((object a_sender)=>
			{
				return this.Controller.Update(a_sender as ProdutoEnderecoEntity);
			}), YodaViewAutoSaveRule.Update);
			
			this.RegisterRequestEvent(new YodaViewAutoSaveAction((object a_sender)=>
			{
				return this.Controller.Delete(a_sender as ProdutoEnderecoEntity);
			}), YodaViewAutoSaveRule.Delete);
		}

		public override YodaValidator<ProdutoEnderecoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
		{
			var validator = base.GetValidator(a_autoSaveAction);
            // Deletes skip the required-location rule, so an entry without a location can still be
            // removed.
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // The predicate describes the failing case: a null or empty Guid location shows
                // the message on the lookup.
                validator.Push(le_localdeestoque, x => x.localdeestoque == null || x.localdeestoque == Guid.Empty, @"O local de estoque é obrigatório");
            }
			return validator;
		}
        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
            // Links the lookup to both editors, the search lookup and the text box beside it.
            LocalDeEstoqueLookup = new LocalDeEstoqueViewLookup(this, le_localdeestoque, te_localdeestoque);

        }
        public override string GetCaption()
        {
            return "Locais de Estoque";
        }
    }
}
