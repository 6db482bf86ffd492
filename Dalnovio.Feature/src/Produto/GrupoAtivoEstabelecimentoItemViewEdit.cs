/*
 * Edits one establishment entry of an asset group using a search lookup with a companion text box,
 * and saves it through its own controller. CreateComponents builds both controls, and GetLayout,
 * ConfigureLookups, Bind and GetValidator all read them, so they rely on it having run first. The
 * lookup object built in ConfigureLookups wraps the two controls, and Bind attaches that object to
 * the entity. Validation requires an establishment for every rule other than Delete.
 */
using System;
using System.Windows.Forms;
using System.Linq.Expressions;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraLayout;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Common.Utils;
using Dalnovio.Common.Resource;

namespace Dalnovio.Feature.Produto
{
    public class GrupoAtivoEstabelecimentoItemViewEdit : YodaViewEdit<GrupoAtivoEstabelecimentoItemEntity>
    {
        /// <summary>
        /// Created once in the constructor and shared by GetController and the three request
        /// handlers, so all of them act through the same instance.
        /// </summary>
        private GrupoAtivoEstabelecimentoItemController Controller { get; set; }
        public SearchLookUpEdit le_estabelecimento { get; set; }
        public TextEdit te_estabelecimento { get; set; }

        /// <summary>
        /// Stays null until ConfigureLookups runs, and Bind passes it to BindTo, so binding before
        /// lookup configuration hands BindTo a null lookup.
        /// </summary>
        private EstabelecimentoSimpleViewLookup EstabelecimentoLookup { get; set; } 

        public GrupoAtivoEstabelecimentoItemViewEdit()
            :base("No caption defined.")
        {
            this.Controller = new GrupoAtivoEstabelecimentoItemController();
        }
		
		public override YodaController<GrupoAtivoEstabelecimentoItemEntity> GetController()
        {
            return this.Controller;
        }

        public override void CreateComponents()
        {
            base.CreateComponents();

			// The text edit is placed beside the lookup in the layout and is also handed to the
			// lookup object in ConfigureLookups.
			te_estabelecimento = LayoutControlComponentDesigner.TextEdit().Create(false);
			le_estabelecimento = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
           
        }
        public override TableLayoutControlDesigner GetLayout()
        {
            //Cria os grupos do Layout
            //--------------------------------------------------------
			this.LayoutViewEdit.AddRows(1);

			this.LayoutViewEdit.GetRow()
				.NewItem(le_estabelecimento, 1, 4)
					.SetItemText("Estabelecimento")
				.BackToRow()
				.NewItem(te_estabelecimento, 5, 4)
				.BackToRow()
				.BackToLayoutControl()
				.Build();

			return this.LayoutViewEdit;
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();

			// Both controls must already exist from CreateComponents, otherwise the lookup is
			// built around null controls.
			EstabelecimentoLookup = new EstabelecimentoSimpleViewLookup(this, 
                                                            le_estabelecimento, te_estabelecimento);
        }

        public override void Bind(GrupoAtivoEstabelecimentoItemEntity p_entity)
        {
            base.Bind(p_entity);
			
			// The property is named by a string, so renaming it on the entity is not caught at
			// compile time.
			this.BindTo(EstabelecimentoLookup,  "Estabelecimento");
        }
		
        public override void RegisterRequestsActions()
        {
            // Each handler casts the sender with as, so a sender of another type reaches the
            // controller as null instead of throwing.
            base.RegisterRequestEvent(
                (s_sender) => { return this.Controller.Insert(s_sender as GrupoAtivoEstabelecimentoItemEntity); },
                YodaViewAutoSaveRule.Insert
                );

            base.RegisterRequestEvent(
                (s_sender) => { return this.Controller.Update(s_sender as GrupoAtivoEstabelecimentoItemEntity); },
                YodaViewAutoSaveRule.Update
                );

            base.RegisterRequestEvent(
                (s_sender) => { return this.Controller.Delete(s_sender as GrupoAtivoEstabelecimentoItemEntity); },
                YodaViewAutoSaveRule.Delete
                );
        }
		
		
        public override YodaValidator<GrupoAtivoEstabelecimentoItemEntity> GetValidator(YodaViewAutoSaveRule p_autoSaveAction)
        {
            YodaValidator<GrupoAtivoEstabelecimentoItemEntity> __validator = base.GetValidator(p_autoSaveAction);
			
			// Delete skips the check, so an entry with no establishment can still be removed.
			if(p_autoSaveAction != YodaViewAutoSaveRule.Delete)			
			{
                  // The predicate is true when the establishment is missing and is paired with the
                  // required message; Guid.Empty counts the same as null, so an entity whose id
                  // was never set from its default is caught too.
                  __validator.Push(le_estabelecimento, (GrupoAtivoEstabelecimentoItemEntity x) => x.estabelecimento==null||x.estabelecimento==Guid.Empty,"O estabelecimento é obrigatório");
			}			
			return __validator;
        }

        public override string GetCaption()
        {
            return "Número de Série";
        }

        public override int GetHeight()
        {
            //Retorna a altura da Form
            return 200;
        }
    }
}
