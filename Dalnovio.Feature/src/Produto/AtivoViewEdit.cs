/*
 * Edits an asset record shown under the caption Locações: a situation combo, a client lookup with
 * its companion text editor, and a tab control holding a read-only address panel and a browser of
 * component entries. The address panel is a full EnderecoViewEdit whose components, layout,
 * lookups and default events are driven from this form, with each address editor disabled and its
 * bindings pointed at the asset's Endereco property. RegisterDetailsConstraints filters the
 * component browser by the current asset's objetoservico value and RegisterDetails attaches it to
 * the Componentes tab. Saves go to AtivoController, and insert and update require a client.
 */
using System;

using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Feature.Participante;
using Dalnovio.Feature.InformacaoAdicional;

namespace Dalnovio.Feature.Produto
{
    public class AtivoViewEdit : YodaViewEdit<AtivoEntity>
    {
        private AtivoController Controller { get; set; }

        /// <summary>
        /// The four lookups are created in ConfigureLookups; Bind uses ClienteLookup, so
        /// ConfigureLookups has to run before Bind.
        /// </summary>
        private GrupoEmpresarialViewLookup GrupoEmpresarialLookup { get; set; }

		private ProdutoViewLookup ProdutoLookup { get; set; }

		private ClienteViewLookup ClienteLookup { get; set; }

		private CategoriaAtivoViewLookup CategoriaAtivoLookup { get; set; }

        public SearchLookUpEdit le_grupoempresarial { get; set; }
		public TextEdit te_grupoempresarial { get; set; }
		public SearchLookUpEdit le_produto { get; set; }
		public TextEdit te_produto { get; set; }
		public SearchLookUpEdit le_categoriaativo { get; set; }
		public TextEdit te_categoriaativo { get; set; }
		private TextEdit te_codigo { get; set; }
        private TextEdit te_numeroserrie { get; set; }
        private CalcEdit ce_valorcompra { get; set; }
        private XtraTabControl tc_detalhe { get; set; }

        public SearchLookUpEdit le_cliente { get; set; }
        public TextEdit te_cliente { get; set; }
        private ComboBoxEdit cb_situacao { get; set; }

        private Dalnovio.Framework.TableLayoutControl.TableLayoutControlDesigner LayoutDetalheGeral { get; set; }

        private XtraTabPage tp_detalhe_componente { get; set; }
        private XtraTabPage tp_detalhe_endereco_principal { get; set; }

        /// <summary>
        /// Embedded address form; this class itself calls its CreateComponents, GetLayout, Bind,
        /// ConfigureLookups and RegisterDefaultEvents, so any new setup step of that form must be
        /// forwarded from here as well.
        /// </summary>
        private EnderecoViewEdit EnderecoPrincipalViewLayout { get; set; }

        /// <summary>
        /// Created in the constructor, like the address form, so both exist before any overridden
        /// setup step touches them.
        /// </summary>
        private AtivoHistoricoOfertaComponenteViewBrowserEditDetail ComponenteViewDetail { get; set; }

        public AtivoViewEdit()
		: base()
        {
            Controller = new AtivoController();
            ComponenteViewDetail = new AtivoHistoricoOfertaComponenteViewBrowserEditDetail();
            EnderecoPrincipalViewLayout = new EnderecoViewEdit();
        }

        public override YodaController<AtivoEntity> GetController()
        {
            return this.Controller;
        }

		public override void CreateComponents()
        {
			base.CreateComponents();

			this.te_codigo = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(true);
			this.te_numeroserrie = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(true);
			this.ce_valorcompra = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.CalcEdit().Create();
			this.le_grupoempresarial = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
			this.le_produto = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
			this.le_categoriaativo = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
			this.le_cliente = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(false);
			this.te_grupoempresarial = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(true);
			this.te_produto = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(true);
			this.te_categoriaativo = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(true);
			this.te_cliente = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(true);
			this.tc_detalhe = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().Create();
            // The combo's items come from the SituacaoHistoricoAtivo type, and Bind ties it to the
            // situacao property.
            this.cb_situacao = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.ComboBox().Create<SituacaoHistoricoAtivo>(false, false);
            // The Localização tab is created before the Componentes tab made at the end of this
            // method.
            this.tp_detalhe_endereco_principal = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Localização");

            // The address form's editors must exist before they are disabled below and before
            // GetLayoutDetalheEnderecos asks for its layout.
            this.EnderecoPrincipalViewLayout.CreateComponents();
            // With every address editor disabled, the Localização tab only displays the address
            // bound from the asset and accepts no edits there.
            this.EnderecoPrincipalViewLayout.le_tipo_logradouro.Enabled = false;
            this.EnderecoPrincipalViewLayout.le_municipio.Enabled = false;
            this.EnderecoPrincipalViewLayout.le_pais.Enabled = false;
            this.EnderecoPrincipalViewLayout.te_tipo_logradouro.Enabled = false;
            this.EnderecoPrincipalViewLayout.te_logradouro.Enabled = false;
            this.EnderecoPrincipalViewLayout.te_numero.Enabled = false;
            this.EnderecoPrincipalViewLayout.te_complemento.Enabled = false;
            this.EnderecoPrincipalViewLayout.te_bairro.Enabled = false;
            this.EnderecoPrincipalViewLayout.te_referencia.Enabled = false;
            this.EnderecoPrincipalViewLayout.te_cep.Enabled = false;
            this.EnderecoPrincipalViewLayout.te_municipio.Enabled = false;
            this.EnderecoPrincipalViewLayout.te_cidade.Enabled = false;
            this.EnderecoPrincipalViewLayout.te_pais.Enabled = false;
            this.EnderecoPrincipalViewLayout.cb_uf.Enabled = false;

            this.tp_detalhe_componente = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Componentes");
        }

        /// <summary>
        /// Builds a new designer with the arguments 1 and true and stores it in LayoutDetalheGeral;
        /// GetLayout calls it after the main layout is built.
        /// </summary>
        private void GetLayoutDetalheGeral()
        {
            this.LayoutDetalheGeral = new Dalnovio.Framework.TableLayoutControl.TableLayoutControlDesigner(1, true);
        }

        public override Dalnovio.Framework.TableLayoutControl.TableLayoutControlDesigner GetLayout()
        {
			// Three rows: situation, client lookup beside its text editor, then the tab control
			// that holds both detail tabs.
			this.LayoutViewEdit.AddRows(3)
				.GetRow()
                    .NewItem(this.cb_situacao, 1, 12, 1, true).SetItemText("Situação", true, false).BackToRow()
				.BackToLayoutControl()
				.GetRow()
					.NewItem(this.le_cliente, 1, 4, 1, true).SetItemText("Cliente", true, false).BackToRow()
					.NewItem(this.te_cliente, 5, 8, 1, true).BackToRow()
				.BackToLayoutControl()
				.GetRow()
					.NewItem(this.tc_detalhe, 1, true).BackToRow()
				.BackToLayoutControl()
				.Build();
            this.GetLayoutDetalheGeral();
            // Fills the Localização tab; this depends on CreateComponents having created both the
            // tab page and the address editors.
            this.GetLayoutDetalheEnderecos();

			return this.LayoutViewEdit;
        }

        private void GetLayoutDetalheEnderecos()
        {
            // The embedded form builds its own layout, and the resulting Layout control is added
            // as a child of the tab page.
            this.tp_detalhe_endereco_principal.Controls.Add(this.EnderecoPrincipalViewLayout.GetLayout().Layout);
        }

        public override void RegisterDetails(AtivoEntity a_entity)
        {
            base.RegisterDetails(a_entity);
            this.RegisterDetail(this.tp_detalhe_componente, this.ComponenteViewDetail);
        }

        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();
            var berco = new AtivoHistoricoOfertaComponenteEntity();
            // Evaluated lazily, so the filter uses objetoservico of whichever asset GetCurrent
            // returns at that time; the key pushed here is id_ativo_versoes, while
            // AtivoHistoricoOfertaViewEdit pushes id_objetoservicohistoricooferta to the same
            // browser type.
            this.ComponenteViewDetail.PushConstraint("id_ativo_versoes", () => { return this.GetCurrent().objetoservico; }, true);
        }

        public override string GetCaption()
        {
            return "Locações";
        }

        public override void Bind(AtivoEntity a_entity)
		{
			base.Bind(a_entity);
            // The client is bound through the lookup object created in ConfigureLookups rather
            // than through le_cliente directly.
            this.BindTo(this.ClienteLookup, nameof(a_entity.Cliente));
            this.BindTo(this.cb_situacao, nameof(a_entity.situacao));
            // The address form binds its own editors against this view's entity, reading the
            // nested Endereco property.
            this.EnderecoPrincipalViewLayout.Bind<AtivoEntity>(this, nameof(a_entity.Endereco));
		}
		
		public override void RegisterRequestsActions()
		{
			this.RegisterRequestEvent((object a_sender) => { return this.Controller.Insert(a_sender as AtivoEntity); }, YodaViewAutoSaveRule.Insert);
			this.RegisterRequestEvent((object a_sender) => { return this.Controller.Update(a_sender as AtivoEntity); }, YodaViewAutoSaveRule.Update);
			this.RegisterRequestEvent((object a_sender) => { return this.Controller.Delete(a_sender as AtivoEntity); }, YodaViewAutoSaveRule.Delete);
		}

		public override YodaValidator<AtivoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
			var validator = base.GetValidator(a_autoSaveAction);
			// Deletes skip validation.
			if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
				// The client is checked through detentor_id: null or Guid.Empty fails, so choosing
				// a client must fill that id for an insert or update to pass.
				validator.Push(this.le_cliente, x => x.detentor_id == null || x.detentor_id == Guid.Empty, "O cliente é obrigatório");
			}
			return validator;
		}

		public override void ConfigureLookups()
		{
			base.ConfigureLookups();
			this.GrupoEmpresarialLookup = new GrupoEmpresarialViewLookup(this, this.le_grupoempresarial, this.te_grupoempresarial);
			// Only the category lookup gets an extra argument, TipoCategoriaAtivo.Equipamento,
			// ahead of the form and its editor pair.
			this.CategoriaAtivoLookup = new CategoriaAtivoViewLookup(TipoCategoriaAtivo.Equipamento, this, this.le_categoriaativo, this.te_categoriaativo);
			this.ProdutoLookup = new ProdutoViewLookup(this, this.le_produto, this.te_produto);
			this.ClienteLookup = new ClienteViewLookup(this, this.le_cliente, this.te_cliente);
            // Forwarded so the embedded address form sets up its own lookups as part of this
            // form's setup.
            this.EnderecoPrincipalViewLayout.ConfigureLookups();
		}

        public override void RegisterDefaultEvents()
        {
            base.RegisterDefaultEvents();
            // Forwarded so the embedded address form's default events are registered together with
            // this form's.
            this.EnderecoPrincipalViewLayout.RegisterDefaultEvents();
        }
    }
}
