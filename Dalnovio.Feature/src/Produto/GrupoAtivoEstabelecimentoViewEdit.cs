/*
 * Edits an asset group by establishment: a code and a description on the main form, plus a tab
 * whose detail browser lists the group's establishment entries. CreateComponents builds the text
 * boxes and the tab page that RegisterDetails later uses to host the detail browser, so it must
 * run before layout, binding, detail registration and validation. The detail browser is
 * constructed once with the form and is tied to the current group by a constraint that reads the
 * group's id on demand. Saves go through the group controller, and code and description are
 * required except on delete.
 */
using System.Windows.Forms;
using System.Linq.Expressions;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraLayout;
using DevExpress.XtraTab;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Common.Utils;
using Dalnovio.Common.Resource;

namespace Dalnovio.Feature.Produto
{
    public class GrupoAtivoEstabelecimentoViewEdit : YodaViewEdit<GrupoAtivoEstabelecimentoEntity>
    {
        /// <summary>
        /// One instance per form, returned by GetController and used by all three request handlers.
        /// </summary>
        private GrupoAtivoEstabelecimentoController Controller { get; set; }
        private TableLayoutControlDesigner LayoutDetalheGeral { get; set; }
        public TextEdit te_codigo { get; set; }
        public TextEdit te_descricao { get; set; }
        private XtraTabPage tp_detalhe_geral { get; set; }
        private XtraTabPage tp_detalhe_itens { get; set; }
        private XtraTabControl tc_detalhe { get; set; }

        /// <summary>
        /// Built in the constructor so that the same browser instance is both registered on the
        /// items tab and given its constraint.
        /// </summary>
        private GrupoAtivoEstabelecimentoItemViewBrowserEditDetail GrupoAtivoEstabelecimentoItemBrowserEditDetail { get; set; }

        public GrupoAtivoEstabelecimentoViewEdit()
            :base("No caption defined.")
        {
            this.Controller = new GrupoAtivoEstabelecimentoController();
            this.GrupoAtivoEstabelecimentoItemBrowserEditDetail = new GrupoAtivoEstabelecimentoItemViewBrowserEditDetail();
        }

        public override YodaController<GrupoAtivoEstabelecimentoEntity> GetController()
        {
            return this.Controller;
        }


        public override void CreateComponents()
        {
            base.CreateComponents();

			te_codigo = LayoutControlComponentDesigner.TextEdit().Create();
			// Input is capped at 30 characters for the code and at 150 for the description.
			LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_codigo, 30);
			te_descricao = LayoutControlComponentDesigner.TextEdit().Create();
			LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_descricao, 150);
			tc_detalhe = LayoutControlComponentDesigner.TabControl().Create();
			// Only the items tab is created on tc_detalhe, and the whole tab control becomes the
			// second layout row.
			tp_detalhe_itens = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Estabelecimentos");
        }
        public override TableLayoutControlDesigner GetLayout()
        {
            //Cria os grupos do Layout
            //--------------------------------------------------------
            this.LayoutViewEdit.AddRows(2);

			// The first row holds the code and description pair, and the second holds the tab
			// control alone.
			this.LayoutViewEdit.GetRow()
				.NewItem(te_codigo, 1, 4)
					.SetItemText("Código")
				.BackToRow()
				.NewItem(te_descricao, 5, 4)
					.SetItemText("Descrição")
				.BackToRow()
				.BackToLayoutControl()
				.GetRow()
				.NewItem(tc_detalhe)
				.BackToRow()
				.BackToLayoutControl()
				.Build();

			return this.LayoutViewEdit;
        }

        public override void RegisterDetails(GrupoAtivoEstabelecimentoEntity p_entity)
        {
            base.RegisterDetails(p_entity);

            // tp_detalhe_itens must already exist from CreateComponents, otherwise the detail is
            // registered against a null tab page.
            base.RegisterDetail(tp_detalhe_itens, this.GrupoAtivoEstabelecimentoItemBrowserEditDetail);
        }
        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();

            // The id is read inside a lambda, so each evaluation takes the id of the group that is
            // current at that moment rather than at registration. This ties the detail's
            // grupo_ativo_estabelecimento to whichever group is being edited.
            this.GrupoAtivoEstabelecimentoItemBrowserEditDetail.PushConstraint("grupo_ativo_estabelecimento", 
								() => this.GetCurrent().id
								, true);
        }
		
		public override void Bind(GrupoAtivoEstabelecimentoEntity p_entity)
        {
            base.Bind(p_entity);
			
			// Field names are strings matching codigo and descricao, the same properties the
			// validator checks.
			this.BindTo(te_codigo, "codigo");
			this.BindTo(te_descricao, "descricao");
        }
		
        public override void RegisterRequestsActions()
        {
            // The sender is cast with as, so an object of another type reaches the controller as
            // null.
            base.RegisterRequestEvent(
                (s_sender) => { return this.Controller.Insert(s_sender as GrupoAtivoEstabelecimentoEntity); },
                YodaViewAutoSaveRule.Insert
                );

            base.RegisterRequestEvent(
                (s_sender) => { return this.Controller.Update(s_sender as GrupoAtivoEstabelecimentoEntity); },
                YodaViewAutoSaveRule.Update
                );

            base.RegisterRequestEvent(
                (s_sender) => { return this.Controller.Delete(s_sender as GrupoAtivoEstabelecimentoEntity); },
                YodaViewAutoSaveRule.Delete
                );
        }
		

        public override YodaValidator<GrupoAtivoEstabelecimentoEntity> GetValidator(YodaViewAutoSaveRule p_autoSaveAction)
        {
            YodaValidator<GrupoAtivoEstabelecimentoEntity> __validator = base.GetValidator(p_autoSaveAction);
			
			// Delete skips both checks, so a group with a blank code or description can still be
			// removed.
			if(p_autoSaveAction != YodaViewAutoSaveRule.Delete)
			{
				   // Only null and string.Empty fail, so a value such as a single space passes the
				   // required check.
				   __validator.Push(te_codigo, (GrupoAtivoEstabelecimentoEntity x) => x.codigo == null || x.codigo == string.Empty, "O código é obrigatório");
				   __validator.Push(te_descricao, (GrupoAtivoEstabelecimentoEntity x) => x.descricao == null || x.descricao == string.Empty, "A descrição é obrigatória");
			}
			
			return __validator;
        }

        public override string GetCaption()
        {
            return "Grupo de Ativos por Estabelecimento";
        }
    }
}
