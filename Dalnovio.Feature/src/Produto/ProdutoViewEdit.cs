/*
 * Edit form for products: it creates the controls and detail tab pages, lays them out in five rows
 * plus a separate general-data grid, binds the fields to ProdutoEntity, and hosts detail browsers
 * that are filtered by the current product's key. The framework overrides depend on each other:
 * CreateComponents makes the controls and tab pages that GetLayout, RegisterDetails,
 * ConfigureLookups and Bind then use, and the lookups built in ConfigureLookups are what Bind and
 * the category event registration refer to. The equipment checkbox, bound to a calculated
 * property, switches between two sets of detail tabs. Selecting the Saldo or Locados tab refreshes
 * the total label from the controller. Insert, update and delete requests go to ProdutoController,
 * and GetValidator supplies the field rules for insert and update.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTab;
using DevExpress.XtraEditors;
using System.Drawing.Imaging;
using System.Drawing;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace Dalnovio.Feature.Produto
{
    public class ProdutoViewEdit : YodaViewEdit<ProdutoEntity>
    {
        /// <summary>
        /// A single controller instance serves the save actions, the order check in
        /// OnChangedCurrent and both totals in EventTabIndexChange.
        /// </summary>
        private ProdutoController Controller { get; set; }
        /// <summary>
        /// The four lookups stay null until ConfigureLookups runs; RegisterAndUnregisterEvents
        /// checks CategoriaLookup for null for that reason.
        /// </summary>
        private CategoriaProdutoAnaliticoViewLookup CategoriaLookup { get; set; }
        private NcmViewLookup NcmLookup { get; set; }
        private FiguraTributariaViewLookup FiguraTributariaLookup { get; set; }
        private UnidadeViewLookup UnidadeLookup { get; set; }
        private GridControl grid_resumo { get; set; }
        private GridView view_resumo { get; set; }

        /// <summary>
        /// Companion text box for the category search lookup; both are handed to
        /// CategoriaProdutoAnaliticoViewLookup together.
        /// </summary>
        public TextEdit te_categoria { get; set; }
        public SearchLookUpEdit le_categoria { get; set; }
        public SearchLookUpEdit le_ncm { get; set; }
        public SearchLookUpEdit le_figuratributaria { get; set; }
        public SearchLookUpEdit le_unidade { get; set; }
        public TextEdit te_codigo { get; set; }
        public TextEdit te_descricao { get; set; }
        /// <summary>
        /// Hosts every detail tab page and fills the fourth row of the main layout across all 12
        /// columns.
        /// </summary>
        private XtraTabControl tc_detalhe { get; set; }
        private CalcEdit ce_precovenda { get; set; }
        private CalcEdit ce_pesobruto { get; set; }
        private CalcEdit ce_pesoliquido { get; set; }
        private CalcEdit ce_valorindenizacao { get; set; }
        private CheckEdit ce_controlaativo { get; set; }
        /// <summary>
        /// Shown in the fifth layout row; its caption is written through the row's layout item, not
        /// through the label itself.
        /// </summary>
        private DevExpress.XtraEditors.LabelControl te_Totalizador { get; set; }
        /// <summary>
        /// The available and rented equipment pages and the attribute page form the set shown for
        /// equipment-controlled products; the location, saldo and locados pages form the other set.
        /// </summary>
        private XtraTabPage tp_detalhe_equipamentodisponivel { get; set; }
        private XtraTabPage tp_detalhe_equipamentolocado { get; set; }
        private XtraTabPage tp_dados_gerais { get; set; }
        private XtraTabPage tp_saldo { get; set; }
        private XtraTabPage tp_locados { get; set; }
        /// <summary>
        /// Built by GetLayoutGeral and placed inside tp_dados_gerais instead of the main layout.
        /// </summary>
        private TableLayoutControlDesigner LayoutGeralDadosGerais { get; set; }
        private TableLayoutControlDesigner LayoutSaldo { get; set; }
        private XtraTabControl tc_produtoendereco { get; set; }
        private XtraTabPage tp_produtoendereco { get; set; }
        private XtraTabPage tp_detalhe_atributo { get; set; }
        /// <summary>
        /// Detail browsers are created in the constructor so they already exist when
        /// RegisterDetails and RegisterDetailsConstraints refer to them.
        /// </summary>
        private BaseAtivoDisponivelViewBrowserEditDetail BaseAtivoDisponivelViewBrowserEditDetail { get; set; }
        private BaseAtivoLocadoViewBrowserEditDetail BaseAtivoLocadoViewBrowserEditDetail { get; set; }
        private ProdutoEnderecoViewBrowserEditDetail ProdutoEnderecoViewBrowserEditDetail { get; set; }
        private AtributoViewBrowserEditDetail AtributoViewBrowserEditDetail { get; set; }
        private SaldoViewBrowserEditDetail SaldoViewBrowserEditDetail { get; set; }
        private LocadosViewBrowserEditDetail LocadosBrowserEditDetail { get; set; }


        public ProdutoViewEdit()
            : base("No caption defined.")
        {
            // One controller per form instance, returned by GetController and used directly by the
            // handlers below.
            this.Controller = new ProdutoController();
            this.BaseAtivoDisponivelViewBrowserEditDetail = new BaseAtivoDisponivelViewBrowserEditDetail();
            this.BaseAtivoLocadoViewBrowserEditDetail = new BaseAtivoLocadoViewBrowserEditDetail();
            this.ProdutoEnderecoViewBrowserEditDetail = new ProdutoEnderecoViewBrowserEditDetail();
            this.AtributoViewBrowserEditDetail = new AtributoViewBrowserEditDetail();
            this.SaldoViewBrowserEditDetail = new SaldoViewBrowserEditDetail();
            this.LocadosBrowserEditDetail = new LocadosViewBrowserEditDetail();
        }

        public override YodaController<ProdutoEntity> GetController()
        {
            return this.Controller;
        }

        /// <summary>
        /// Pairs each detail browser with the tab page that hosts it; the pages come from
        /// CreateComponents, so that must have run before this.
        /// </summary>
        public override void RegisterDetails(ProdutoEntity a_entity)
        {
            base.RegisterDetails(a_entity);
            this.RegisterDetail(tp_detalhe_equipamentodisponivel, this.BaseAtivoDisponivelViewBrowserEditDetail);
            this.RegisterDetail(tp_detalhe_equipamentolocado, this.BaseAtivoLocadoViewBrowserEditDetail);
            this.RegisterDetail(tp_produtoendereco, this.ProdutoEnderecoViewBrowserEditDetail);
            this.RegisterDetail(tp_detalhe_atributo, this.AtributoViewBrowserEditDetail);
            this.RegisterDetail(tp_saldo, this.SaldoViewBrowserEditDetail);
            // The Locados browser is paired with tp_locados, the last page added to tc_detalhe.
            this.RegisterDetail(this.tp_locados, LocadosBrowserEditDetail);
        }

        /// <summary>
        /// Each constraint takes a lambda, so GetCurrent() is read when the constraint is evaluated
        /// rather than once here, and the details follow whichever product is current.
        /// </summary>
        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();
            var entity = new BaseAtivoEntity();
            // Available equipment is filtered on the "produto" column with the current product's
            // key.
            this.BaseAtivoDisponivelViewBrowserEditDetail.PushConstraint("produto", () => { return this.GetCurrent().produto; }, true);

            // Rented equipment uses the same "produto" filter as the available list.
            this.BaseAtivoLocadoViewBrowserEditDetail.PushConstraint("produto", () => { return this.GetCurrent().produto; }, true);

            var entity_saldoproduto = new SaldoProdutoEntity();

            // Saldo tab lists only balances at locations that are not project locations; the
            // condition text is raw SQL appended after NOT IN, so it must stay a valid subquery.
            this.SaldoViewBrowserEditDetail.PushConstraint("item_produto", () => { return this.GetCurrent().produto; }, true)
                                            .PushCondition(new YodaExpConditionNotIn<SaldoProdutoEntity>("localdeestoque","(select localdeestoque_id from financas.projetos)"));

            ((YodaViewBrowser<SaldoProdutoEntity>)this.LocadosBrowserEditDetail).PushConstraint("item_produto", () => { return this.GetCurrent().produto; }, true)
                                       .PushCondition(new YodaExpConditionIn<SaldoProdutoEntity>("localdeestoque","(select localdeestoque_id from financas.projetos) and saldo>0 "));


            var entity_enredoproduto = new ProdutoEnderecoEntity();
            // The stock-location tab hides rows whose location belongs to a project, so only
            // ordinary stock locations can be set as the product's locations.
            this.ProdutoEnderecoViewBrowserEditDetail.PushConstraint("produto", () => { return this.GetCurrent().produto; }, true)
        	                               .PushCondition(new YodaExpConditionNotIn<ProdutoEnderecoEntity>("localdeestoque", @"(select localdeestoque 
                                                                                                                from estoque.locaisdeestoques l
                                                                                                                join financas.projetos p on p.localdeestoque_id = l.localdeestoque)"));

            var entity_atributo = new AtributoEntity();
            // The attribute browser filters on "id_produto" rather than "produto", with the same
            // current-product key.
            this.AtributoViewBrowserEditDetail.PushConstraint("id_produto", () => { return this.GetCurrent().produto; }, true);
        }

        /// <summary>
        /// Creates every control and tab page; event handlers are attached here, so they run for
        /// all later changes, including those caused by binding.
        /// </summary>
        public override void CreateComponents()
        {
            base.CreateComponents();
            // Companion text box for the category lookup, placed next to it in the first row.
            this.te_categoria = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(true);
            this.le_categoria = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.le_ncm = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.le_figuratributaria = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.le_unidade = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.te_codigo = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(true);
            this.te_descricao = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(true);
            // Tab pages are added to this control further down with CreateTab, in the order they
            // should appear.
            this.tc_detalhe = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().Create();
            // Hooked before the tab pages exist; the handler guards on page count, so events
            // raised while pages are being added do nothing.
            this.tc_detalhe.SelectedPageChanged += EventTabIndexChange;
            this.tc_produtoendereco = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().Create();
            // Numeric editors for price, gross and net weight and indemnity value, bound by name
            // in Bind.
            this.ce_precovenda = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.CalcEdit().Create();
            this.ce_pesobruto = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.CalcEdit().Create();
            this.ce_pesoliquido = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.CalcEdit().Create();
            this.ce_valorindenizacao = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.CalcEdit().Create();
            // Created with an empty caption; the visible label "Controla Equipamento" comes from
            // its layout item in GetLayout.
            this.ce_controlaativo = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.CheckEdit().Create("");
            // Toggling this checkbox swaps which detail tabs are visible; see
            // EventControlaEqpOnChange.
            this.ce_controlaativo.CheckedChanged += EventControlaEqpOnChange;
            // Holds the total text for the Saldo and Locados tabs.
            this.te_Totalizador = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LabelControl().Create(false);
            // Only the font family is kept; the Font(FontFamily, float) constructor gives regular
            // style at 12 points.
            this.te_Totalizador.Font = new System.Drawing.Font(this.te_Totalizador.Font.FontFamily, 12f);

            // "Dados Gerais" is created first, so it is the first tab; GetLayoutGeral later fills
            // it with the general-data layout.
            this.tp_dados_gerais = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Dados Gerais");
            this.tp_detalhe_equipamentodisponivel = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Equipamentos Disponíveis");
            this.tp_detalhe_equipamentolocado = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Equipamentos Locados");
            this.tp_detalhe_atributo = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Atributo");
            this.tp_produtoendereco = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Locais de Estoque");
            // Equipment, location and attribute tabs start hidden; the checkbox handler decides
            // what shows once a product is bound.
            this.tp_detalhe_equipamentodisponivel.PageVisible = false;
            this.tp_detalhe_equipamentolocado.PageVisible = false;
            this.tp_produtoendereco.PageVisible = false;
            this.tp_detalhe_atributo.PageVisible = false;

            // Saldo and Locados are not hidden here, so until the checkbox handler runs they show
            // alongside Dados Gerais.
            this.tp_saldo = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Saldo Disponível");
            this.tp_locados = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Locados");

            /*Codigo não utilizado, grid do saldo*/
            this.grid_resumo = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.GridControl().Create("Saldo Disponível", DockStyle.Fill);
            this.view_resumo = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.GridView().Create(this.grid_resumo, "");

            this.view_resumo.Columns.Add(
              Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.GridView().CreateColumn(this.view_resumo,
             "Estabelecimento", "estabelecimento_nome"));

            this.view_resumo.Columns.Add(
              Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.GridView().CreateColumn(this.view_resumo,
             "Local de Estoque", "localestoque_nome"));

            this.view_resumo.Columns.Add(
              Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.GridView().CreateColumn(this.view_resumo,
             "Quantidade", "saldo"));

            this.view_resumo.Columns[0].Visible = true;
            this.view_resumo.Columns[0].GroupIndex = 0;
            this.view_resumo.Columns[1].Visible = true;
            this.view_resumo.Columns[2].Visible = true;

            this.view_resumo.OptionsView.ShowGroupExpandCollapseButtons = true;
            this.view_resumo.OptionsView.ShowColumnHeaders = true;
        }


        /// <summary>
        /// Runs when the current product changes; it sets the enabled state of the equipment
        /// checkbox and the category lookup for that product.
        /// </summary>
        public override void OnChangedCurrent(ProdutoEntity a_entity)
        {
            // Equipment control can only be switched while the product has no orders, since orders
            // may already depend on the current mode.
            ce_controlaativo.Enabled = !Controller.TemPedido(a_entity);

            // The permission check runs only for saved products; a new product, whose category is
            // required, gets the category lookup enabled.
            if (!a_entity.KeyIsNull())
            {
                // A fresh access controller is created for this check and disposed at the end of
                // the using block.
                using (AcessoPerfilUsuarioController AcessoController = new AcessoPerfilUsuarioController())
                {
                    this.le_categoria.UpdateUI(() =>
                    {
                        // Last argument false is passed to the permission check; category editing
                        // on an existing product depends on this profile permission.
                        this.le_categoria.Enabled = AcessoController.TemPermissao(ModuloAcessoPerfilUsuario.Produtos, OperacaoAcessoPerfilUsuario.AlterarCategoriaProduto, false);
                    });
                }
            }
            else
            {
                // A new product always gets an editable category, whatever the user's profile
                // allows.
                this.le_categoria.UpdateUI(() => { this.le_categoria.Enabled = true; });
            }
        }

        /// <summary>
        /// Refreshes the total label in row 4 for the Saldo or Locados tab. Matching is by tab
        /// caption text, so renaming either tab stops the total from updating; other tabs leave the
        /// last total shown.
        /// </summary>
        void EventTabIndexChange(object Sender, EventArgs e)
        {
            if (tc_detalhe.TabPages.Count > 1)
            {
                // "Saldo Disponível" is tested first because both captions are checked with
                // Contains and the order decides which total wins if a caption ever matched both.
                if (tc_detalhe.SelectedTabPage.Text.Contains("Saldo Disponível"))
                {
                    // Rows[4] is the fifth row from GetLayout, the one holding te_Totalizador; the
                    // total is formatted with two decimals, e.g. 12.5 shows as "Total: 12.50"
                    // (decimal separator follows the current culture).
                    this.LayoutViewEdit.Rows[4].Controls[0].SetItemText("Total: " + Controller.ReturnTotalDisponiveis(this.GetCurrent()).ToString("F2"), true, false);
                }
                else if (tc_detalhe.SelectedTabPage.Text.Contains("Locados"))
                {
                    // Same row and format as the Saldo branch, with the total from
                    // ReturnTotalLocados for the current product.
                    this.LayoutViewEdit.Rows[4].Controls[0].SetItemText("Total: " + Controller.ReturnTotalLocados(this.GetCurrent()).ToString("F2"), true, false);
                }


            }

        }


        /// <summary>
        /// Equipment-controlled products show available, rented and attribute tabs; other products
        /// show stock locations, available balance and rented quantity. The two sets never show
        /// together.
        /// </summary>
        void EventControlaEqpOnChange(object Sender, EventArgs e)
        {

            // Checked shows the three equipment-side pages and hides the three stock-side pages;
            // Dados Gerais is never touched here.
            if (this.ce_controlaativo.Checked)
            {
                this.tp_detalhe_equipamentodisponivel.PageVisible = true;
                this.tp_detalhe_equipamentolocado.PageVisible = true;
                this.tp_produtoendereco.PageVisible = false;
                this.tp_detalhe_atributo.PageVisible = true;
                this.tp_saldo.PageVisible = false;
                this.tp_locados.PageVisible = false;
            }
            else
            {
                // Unchecked is the exact mirror: each page flipped above gets the opposite
                // visibility.
                this.tp_detalhe_equipamentodisponivel.PageVisible = false;
                this.tp_detalhe_equipamentolocado.PageVisible = false;
                this.tp_produtoendereco.PageVisible = true;
                this.tp_detalhe_atributo.PageVisible = false;
                this.tp_saldo.PageVisible = true;
                this.tp_locados.PageVisible = true;
            }
        }



        /// <summary>
        /// When the chosen category has completarcodigoproduto set, its sigla overwrites whatever
        /// code was already typed.
        /// </summary>
        void EventLookupCategoriaChanged(CategoriaProdutoAnaliticoEntity a_entity)
        {
            // The change runs inside te_categoria's UpdateUI; the handler reads
            // completarcodigoproduto and sigla from the category, so it expects a non-null
            // category entity.
            this.te_categoria.UpdateUI(()=>
            {
                // With the flag false the code field keeps whatever text it already had.
                if (a_entity.completarcodigoproduto)
                    this.te_codigo.Text = a_entity.sigla;
            });
        }

        /// <summary>
        /// Builds the main layout and then the general-data layout inside the first tab page.
        /// </summary>
        public override TableLayoutControlDesigner GetLayout()
        {

            // Five rows: category, code/description, equipment checkbox, tab control, total label.
            // EventTabIndexChange reads row index 4, so the total must stay in the fifth row.
            this.LayoutViewEdit.AddRows(5);
            // Rows in order: category lookup with its text box, code with description, then the
            // equipment checkbox; each GetRow call moves to the next of the five added rows.
            this.LayoutViewEdit.GetRow().NewItem(le_categoria, 1, 4, 1, true).SetItemText("Categoria", true, false).BackToRow().NewItem(te_categoria, 5, 8, 1, true).BackToRow().BackToLayoutControl().GetRow().NewItem(te_codigo, 1, 4, 1, true).SetItemText("Código", true, false).BackToRow().NewItem(te_descricao, 5, 8, 1, true).SetItemText("Descrição", true, false).BackToRow().BackToLayoutControl().GetRow().NewItem(ce_controlaativo, 1, 4, 1, true).SetItemText("Controla Equipamento", true, false).BackToRow().BackToLayoutControl()
                .GetRow().NewItem(this.tc_detalhe, 1, 12, 1, true).BackToRow().BackToLayoutControl()
                .GetRow().NewItem(this.te_Totalizador, 11, 2, 1, true).BackToRow().BackToLayoutControl()
                .Build();
            // The general-data layout is built after the main layout so it is placed into
            // tp_dados_gerais, which CreateComponents has already made.
            this.GetLayoutGeral();
            // Returns the same LayoutViewEdit instance whose Rows the tab handler later indexes.
            return this.LayoutViewEdit;
        }

        /// <summary>
        /// Each call builds a new layout and adds it to tp_dados_gerais, so it is meant to run
        /// once, from GetLayout.
        /// </summary>
        public void GetLayoutGeral()
        {
            // The row argument 2 matches the two GetRow chains built below.
            this.LayoutGeralDadosGerais = new TableLayoutControlDesigner(2, true);

            // Arguments after the control read as start column and width on a 12-column grid: NCM
            // 1-4, tax classification 5-8, unit 9-10, price 11-12; the second row puts net weight,
            // gross weight and indemnity at 1-2, 3-4 and 5-6.
            this.LayoutGeralDadosGerais.GetRow().NewItem(le_ncm, 1, 4, 1, true).SetItemText("NCM", true, false).BackToRow()
                    .NewItem(le_figuratributaria, 5, 4, 1, true).SetItemText("Figura Tributária", true, false).BackToRow()
                    .NewItem(le_unidade, 9, 2, 1, true).SetItemText("Unidade", true, false).BackToRow()
                    .NewItem(ce_precovenda, 11, 2, 1, true).SetItemText("Preço Venda", true, false).BackToRow()
                    .BackToLayoutControl()
                    .GetRow().NewItem(ce_pesoliquido, 1, 2, 1, true).SetItemText("Peso Líquido", true, false).BackToRow()
                    .NewItem(ce_pesobruto, 3, 2, 1, true).SetItemText("Peso Bruto", true, false).BackToRow()
                    .NewItem(ce_valorindenizacao, 5, 2, 1, true).SetItemText("Valor Indenização", true, false).BackToRow()
                    .BackToLayoutControl()
                    .Build();

            // The built layout control becomes a child of the Dados Gerais page, which
            // CreateComponents must already have created.
            this.tp_dados_gerais.Controls.Add(this.LayoutGeralDadosGerais.Layout);
        }

        /// <summary>
        /// Property names are passed as strings, so each must match a ProdutoEntity property
        /// exactly; a misspelling is not caught at compile time.
        /// </summary>
        public override void Bind(ProdutoEntity a_entity)
        {
            base.Bind(a_entity);
            this.BindTo(this.te_codigo, "codigo");
            this.BindTo(this.te_descricao, "especificacao");
            // NCM, category and tax classification lookups are cast to their YodaViewLookup<T>
            // type before binding, while UnidadeLookup is passed as it is.
            this.BindTo((YodaViewLookup<NcmEntity>)this.NcmLookup, "Ncm");
            this.BindTo((YodaViewLookup<CategoriaProdutoAnaliticoEntity>)this.CategoriaLookup, "CategoriaProdutoAnalitico");
            this.BindTo((YodaViewLookup<FiguraTributariaEntity>)this.FiguraTributariaLookup, "FiguraTributaria");
            this.BindTo(this.UnidadeLookup, "Unidade");
            this.BindTo(this.ce_precovenda, "precovenda");
            this.BindTo(this.ce_pesobruto, "volume_pesobruto");
            this.BindTo(this.ce_pesoliquido, "volume_pesoliquido");
            this.BindTo(this.ce_valorindenizacao, "valor_indenizacao");
            // Bound to a calculated property; its change event drives tab visibility, so binding
            // sets the right tabs for each loaded product.
            this.BindTo(this.ce_controlaativo, "controlaativolocacao_calc");

        }

        /// <summary>
        /// Each action casts the sender with "as", so a sender that is not a ProdutoEntity reaches
        /// the controller as null.
        /// </summary>
        public override void RegisterRequestsActions()
        {
            this.RegisterRequestEvent(new YodaViewAutoSaveAction((object a_sender) =>
            {
                return this.Controller.Insert(a_sender as ProdutoEntity);
            }), YodaViewAutoSaveRule.Insert);

            this.RegisterRequestEvent(new YodaViewAutoSaveAction((object a_sender) =>
            {
                return this.Controller.Update(a_sender as ProdutoEntity);
            }), YodaViewAutoSaveRule.Update);

            this.RegisterRequestEvent(new YodaViewAutoSaveAction((object a_sender) =>
            {
                return this.Controller.Delete(a_sender as ProdutoEntity);
            }), YodaViewAutoSaveRule.Delete);
        }

        /// <summary>
        /// Each Push pairs a control with a predicate that returns true when the value is invalid,
        /// plus the message to show; Delete adds none of these rules.
        /// </summary>
        public override YodaValidator<ProdutoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            var validator = base.GetValidator(a_autoSaveAction);
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // Category, tax classification and unit are nullable Guids, and both null and
                // Guid.Empty count as missing.
                validator.Push(le_categoria, x => x.categoriadeproduto == null || x.categoriadeproduto == Guid.Empty, @"A categoria é obrigatória");
                // Code and description compare only with null and string.Empty, so a value of
                // spaces, such as "   ", passes both rules.
                validator.Push(te_codigo, x => x.codigo == null || x.codigo == string.Empty, @"O código é obrigatório");
                validator.Push(te_descricao, x => x.especificacao == null || x.especificacao == string.Empty, @"A descrição é obrigatória");

                // Together with the next rule: "" fails here, "8471" (length 4) fails the length
                // rule, and "84713012" (length 8) passes both; a value longer than eight
                // characters also passes both.
                validator.Push(le_ncm, x => x.tipi == null || x.tipi == string.Empty, @"O NCM é obrigatório.");
                // Fires only for a non-empty NCM shorter than eight characters; empty NCM is
                // reported by the rule above instead, so each case gives one message.
                validator.Push(le_ncm, x => x.tipi != null && x.tipi.Length >= 1 && x.tipi.Length < 8, @"O NCM do produto precisa ser analítico(8 caracteres).");
                // Tax classification and unit apply the same null-or-empty-Guid test as category.
                validator.Push(le_figuratributaria, x => x.figuratributaria == null || x.figuratributaria == Guid.Empty, @"A figura tributária é obrigatória.");
                validator.Push(le_unidade, x => x.unidadedemedida == null || x.unidadedemedida == Guid.Empty, @"A unidade é obrigatória.");

            }
            return validator;
        }

        /// <summary>
        /// Each lookup wraps a search edit made in CreateComponents, so this must run after it and
        /// before Bind, which binds these lookups.
        /// </summary>
        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
            // Only the category lookup gets a companion text box; EventLookupCategoriaChanged is
            // attached to it later.
            this.CategoriaLookup = new CategoriaProdutoAnaliticoViewLookup(this, le_categoria, te_categoria);
            // NCM, tax classification and unit have no companion text box, so null is passed.
            this.NcmLookup = new NcmViewLookup(this, le_ncm, null);
            this.FiguraTributariaLookup = new FiguraTributariaViewLookup(this, le_figuratributaria, null);
            this.UnidadeLookup = new UnidadeViewLookup(this, le_unidade, null);
        }

        /// <summary>
        /// The caption returned here, "Produtos", is separate from the string given to the base
        /// constructor.
        /// </summary>
        public override string GetCaption()
        {
            return "Produtos";
        }

        /// <summary>
        /// Adds the category change handler to the framework's event registration.
        /// </summary>
        public override void RegisterAndUnregisterEvents()
        {
            base.RegisterAndUnregisterEvents();
            // Category changes are handled only once the lookup exists; the null check covers
            // registration running before ConfigureLookups.
            this.SetRegisterEvent(() =>
            {
                if (this.CategoriaLookup != null)
                {
                    // Every category change calls EventLookupCategoriaChanged, which may overwrite
                    // the code field with the category's sigla.
                    this.CategoriaLookup.RegisterEventOnChanged(EventLookupCategoriaChanged);
                }
            });
        }
    }
}
