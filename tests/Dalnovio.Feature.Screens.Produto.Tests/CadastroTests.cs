// Produto page registers: Grupo de Componente (on its screen), Componente, Local de Estoque,
// Categoria, Produto with its tabs, and the Equipamento page's Categoria de Equipamento.
using System;
using System.Linq;
using Dalnovio.API;
using Dalnovio.Feature.Produto;
using Dalnovio.Feature.TabelaDePreco;
using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;
using TestSupport;
using Xunit;

namespace Dalnovio.Feature.Screens.Produto.Tests
{
    public class CadastroTests
    {
        public CadastroTests() { Tela.Login(); }

        /// <summary>
        /// Controllers report a failure through the result set, not by throwing. Passing Mensagem
        /// as the assertion message puts the server's reason into the test output.
        /// </summary>
        static void Ok(APIResultSet resultado) => Assert.True(resultado.Codigo == "OK", resultado.Mensagem);

        /// <summary>A rental category with no subcategory (where products go), saved as its screen does.</summary>
        public static Guid Categoria()
        {
            // The key is generated before Insert, so the caller gets the id without reading it
            // back. The description "Escoramento" is what the Produto list later shows beside the
            // NCM.
            var categoria = new CategoriaProdutoEntity { categoriadeproduto = Guid.NewGuid(), codigo = Tela.Codigo("CAT"), descricao = "Escoramento" };
            Ok(new CategoriaProdutoController().Insert(categoria));
            return categoria.categoriadeproduto;
        }

        /// <summary>
        /// controlaEquipamento is stored in controlaativolocacao. EstoqueTests passes true before
        /// attaching equipments to the product, while the tests here pass false. Each call also
        /// inserts a new category through Categoria.
        /// </summary>
        public static Guid Produto(bool controlaEquipamento)
        {
            // tipi has the full 8 characters. The validator check further down uses a 7-character
            // value to provoke the NCM message. Figura and Unidade are the fixed ids held by Tela.
            var produto = new ProdutoEntity
            {
                produto = Guid.NewGuid(), codigo = Tela.Codigo("P"), especificacao = "Escora metálica", tipi = "73084000", categoriadeproduto = Categoria(),
                figuratributaria = Tela.Figura, unidadedemedida = Tela.Unidade, precovenda = 120, controlaativolocacao = controlaEquipamento
            };
            Ok(new ProdutoController().Insert(produto));
            return produto.produto;
        }

        public static Guid Local()
        {
            // The name also gets a random suffix, so two places made in one test differ in name as
            // well as in code. Every place goes to the same establishment, Tela.Estabelecimento,
            // which the one-place-per-establishment rule in EstoqueTests depends on.
            var local = new LocalDeEstoqueEntity { localdeestoque = Guid.NewGuid(), codigo = Tela.Codigo("L"), nome = "Almoxarifado " + Tela.Codigo(""), estabelecimento = Tela.Estabelecimento };
            Ok(new LocalDeEstoqueController().Insert(local));
            return local.localdeestoque;
        }

        [Fact]
        public void GrupoDeComponenteSavedOnItsScreenIsListedChangedAndDeleted()
        {
            // The browser is kept in a variable because its layout view holds the new-record
            // button used below.
            var browser = new GrupoComponenteViewBrowser();
            // What the route's ShowBrowser<GrupoComponenteViewBrowser>(parent, Web) does in the program's window, keeping the browser.
            var tela = Tela.Abre(null, null, null, janela => YodaLayoutViewDesigner.ConfigureLayoutViewBrowserEdit(browser, YodaViewLayoutMode.Web).Show(janela, false));
            var novo = ((YodaLayoutViewBaseBrowser)browser.GetLayoutView()).sb_new_record;
            var salvar = Tela.Todos(tela).OfType<SimpleButton>().First(b => b.Text == "Salvar");
            // ButtonEdit derives from TextEdit, so it is filtered out to leave only plain text
            // boxes. The code then relies on position: campos[0] is the code and campos[1] the
            // description.
            var campos = Tela.Todos(tela).OfType<TextEdit>().Where(t => !(t is ButtonEdit)).ToList();
            string codigo = Tela.Codigo("GC");

            // Espera pumps Application.DoEvents while it waits, so the click's UI work runs on
            // this thread before the next step.
            novo.PerformClick(); Tela.Espera(1000);
            campos[0].Text = codigo; campos[1].Text = "Rodas"; Tela.Espera(1000);
            salvar.PerformClick(); Tela.Espera(2000);
            Assert.Equal("Rodas", Tela.Sql("select descricao from servicos.gruposdecomponentes where codigo = @p0", codigo));
            // Linhas reads the grid as it is at this moment, so finding the code shows the list
            // refreshed after the save.
            Assert.Contains(Tela.Linhas(tela), l => l.Contains(codigo));

            // A second new record is saved with no code. The save must show the inconsistency
            // label, and no row may be written. The count filters by the literal description
            // because there is no code to search by.
            novo.PerformClick(); Tela.Espera(1000);
            campos[1].Text = "Sem código"; Tela.Espera(1000);
            salvar.PerformClick(); Tela.Espera(1500);
            Assert.Contains(Tela.Todos(tela).OfType<LabelControl>(), l => l.Text.StartsWith("Inconsistências encontradas."));
            // Npgsql returns count(*) as a 64-bit integer, so the expected value is 0L. A plain 0
            // would be an int and would not equal the boxed long.
            Assert.Equal(0L, Tela.Sql("select count(*) from servicos.gruposdecomponentes where descricao = 'Sem código'"));

            // Changing and deleting the group goes through its controller rather than through the
            // screen.
            var controller = new GrupoComponenteController();
            var grupo = controller.RetriveOne(g => g.codigo == codigo);
            grupo.descricao = "Rodas e pneus";
            Ok(controller.Update(grupo));
            Assert.Equal("Rodas e pneus", Tela.Sql("select descricao from servicos.gruposdecomponentes where codigo = @p0", codigo));
            Ok(controller.Delete(grupo));
            Assert.Equal(0L, Tela.Sql("select count(*) from servicos.gruposdecomponentes where codigo = @p0", codigo));
        }

        [Fact]
        public void ComponenteIsListedWithGroupAndItemAndKeepsItsGroupFromBeingDeleted()
        {
            var grupo = new GrupoComponenteEntity { grupodecomponente = Guid.NewGuid(), codigo = Tela.Codigo("GC"), descricao = "Rodas" };
            Ok(new GrupoComponenteController().Insert(grupo));
            // Inserting a product also leaves a row in estoque.itens. The component links to that
            // item's id, read by product, not to the product id itself.
            var produto = Produto(false);
            var componente = new ComponenteEntity
            {
                componente = Guid.NewGuid(), codigo = Tela.Codigo("C"), descricao = "Roda 8 pol", grupodecomponente = grupo.grupodecomponente,
                id_item = (Guid)Tela.Sql("select id from estoque.itens where produto = @p0", produto)
            };
            var controller = new ComponenteController();
            Ok(controller.Insert(componente));

            // The repeat reuses the code and leaves out the description and the item. The result
            // must carry the duplicate-code message.
            var repetido = controller.Insert(new ComponenteEntity { componente = Guid.NewGuid(), codigo = componente.codigo, grupodecomponente = grupo.grupodecomponente });
            Assert.Equal("Já existe um componente com o código " + componente.codigo, repetido.Mensagem);
            // Single fails unless exactly one row has the component's code. That row must also
            // show the group's code and the product's code.
            var linha = Tela.Linhas(Tela.Abre("Produto", "Componente", "Componente")).Single(l => l.Contains(componente.codigo));
            Assert.Contains(grupo.codigo, linha);
            Assert.Contains((string)Tela.Sql("select codigo from estoque.produtos where produto = @p0", produto), linha);
            // The group cannot be deleted while the component refers to it. The component is
            // deleted last, at the end of this test.
            Assert.Equal("O grupo de componente está em uso e não pode ser excluído", new GrupoComponenteController().Delete(grupo).Mensagem);

            componente.descricao = "Roda 10 pol";
            Ok(controller.Update(componente));
            Ok(controller.Delete(componente));
            Assert.Equal(0L, Tela.Sql("select count(*) from servicos.componentes where componente = @p0", componente.componente));
        }

        [Fact]
        public void LocalDeEstoqueIsListedWithItsEstablishmentAndRefusesARepeatedCode()
        {
            var controller = new LocalDeEstoqueController();
            var id = Local();
            var local = controller.RetriveOne(l => l.localdeestoque == id);
            var linha = Tela.Linhas(Tela.Abre("Produto", "Produto", "Local de Estoque")).Single(l => l.Contains(local.codigo));
            // The row must carry "0101", the same value EstoqueTests reads as
            // codigo_estabelecimento for a place made by Local.
            Assert.Contains("0101", linha);

            // The repeated code is in the same establishment. The expected message ties uniqueness
            // to the establishment.
            var repetido = controller.Insert(new LocalDeEstoqueEntity { localdeestoque = Guid.NewGuid(), codigo = local.codigo, nome = "Outro", estabelecimento = Tela.Estabelecimento });
            Assert.Equal("Já existe um local de estoque com o código " + local.codigo + " neste estabelecimento", repetido.Mensagem);
            local.nome = "Pátio";
            Ok(controller.Update(local));
            Assert.Equal("Pátio", Tela.Sql("select nome from estoque.locaisdeestoques where localdeestoque = @p0", local.localdeestoque));
            Ok(controller.Delete(local));
        }

        [Fact]
        public void CategoriaKeepsItsCatalogueAndEquipmentCategoryUnderItsParentAndItsGroup()
        {
            var controller = new CategoriaProdutoController();
            var pai = new CategoriaProdutoEntity { categoriadeproduto = Guid.NewGuid(), codigo = Tela.Codigo("CAT"), descricao = "Andaimes" };
            // The child points to the parent through categoriasuperior and sets
            // completarcodigoproduto together with sigla. The test below shows that leaving out
            // sigla fails validation.
            var filha = new CategoriaProdutoEntity { categoriadeproduto = Guid.NewGuid(), codigo = Tela.Codigo("CAT"), descricao = "Tubulares", categoriasuperior = pai.categoriadeproduto, completarcodigoproduto = true, sigla = "AT" };
            // The parent is inserted first, since the child's categoriasuperior refers to it.
            Ok(controller.Insert(pai));
            Ok(controller.Insert(filha));

            // The stored business-group id must equal Tela.Grupo, which the test never sets on the
            // entity.
            Assert.Equal(Tela.Grupo, Tela.Sql("select id_grupo_empresarial from estoque.categoriasdeprodutos where categoriadeproduto = @p0", filha.categoriadeproduto));
            // Saving the child also yields an offer-catalogue row and a service-object-type row.
            // The parent of each must carry the parent category's code.
            Assert.Equal(pai.codigo, Tela.Sql("select p.codigo from servicos.catalogosdeofertas c join servicos.catalogosdeofertas p on p.catalogodeoferta = c.catalogodeoferta_pai where c.categoriadeproduto = @p0", filha.categoriadeproduto));
            Assert.Equal(pai.codigo, Tela.Sql("select p.codigo from servicos.tiposobjetosservicos t join servicos.tiposobjetosservicos p on p.tipoobjetoservico = t.tipoobjetoservico_pai where t.categoriadeproduto = @p0", filha.categoriadeproduto));
            // The categories list is a tree. Linhas prefixes each node with one '>' per level, so
            // the parent's line starts with "Código:" and the child's with ">Código:".
            var linhas = Tela.Linhas(Tela.Abre("Produto", "Produto", "Categoria"));
            Assert.Contains(linhas, l => l.StartsWith("Código: " + pai.codigo));
            Assert.Contains(linhas, l => l.StartsWith(">Código: " + filha.codigo));

            // The parent refuses deletion while it has a child. Deleting the child first then lets
            // the parent go.
            Assert.Equal("A categoria possui subcategorias e não pode ser excluída", controller.Delete(pai).Mensagem);
            Ok(controller.Delete(filha));
            Ok(controller.Delete(pai));
        }

        [Fact]
        public void CategoriaThatSuggestsAPrefixAsksForTheUntypedPrefix()
        {
            // completarcodigoproduto is true but sigla is left empty. That is the case that must
            // produce the prefix message.
            var categoria = new CategoriaProdutoEntity { categoriadeproduto = Guid.NewGuid(), codigo = Tela.Codigo("CAT"), descricao = "Andaimes", completarcodigoproduto = true };
            var edit = new CategoriaProdutoViewEdit();
            YodaLayoutViewDesigner.ConfigureLayoutViewEdit(edit, YodaViewLayoutMode.Web, categoria);
            // Only the validator is run against the entity. Nothing is inserted, so nothing needs
            // deleting.
            Assert.Contains(edit.GetValidator(YodaViewAutoSaveRule.Insert).Validate(categoria).Errors, e => e.Message == "Preencha o prefixo para os códigos dos produtos");
        }

        [Fact]
        public void ProdutoIsListedInTheSessionSetsWithItsPlacesAttributesAndOffer()
        {
            var controller = new ProdutoController();
            var id = Produto(false);
            var produto = controller.RetriveOne(p => p.produto == id);
            var linha = Tela.Linhas(Tela.Abre("Produto", "Produto", "Produto")).Single(l => l.Contains(produto.codigo));
            // The NCM and the category's description sit in adjacent visible columns, joined by "
            // | ".
            Assert.Contains("73084000 | Escoramento", linha);
            Assert.Equal(produto.codigo, Tela.Sql("select item from estoque.vw_itens_locacao where produto = @p0", produto.produto));
            Assert.Equal(produto.codigo, Tela.Sql("select codigo from servicos.servicoscatalogo where produto = @p0", produto.produto));
            // The offer's billing item charges (geracobranca 1), as the price-table and order item lookups ask.
            Assert.Equal(1L, Tela.Sql("select count(*) from servicos.servicoscatalogo c join servicos.servicoscatalogoitens i on i.servicocatalogo = c.servicocatalogo " +
                "join servicos.servicos s on s.id = i.itemfaturamento where c.produto = @p0 and s.geracobranca = 1", produto.produto));
            // A price table's Itens tab picks it by that billing item in its lookup (the session's service sets) and saves it.
            var tabela = new TabelaDePrecoEntity { id = Guid.NewGuid(), codigo = Tela.Codigo("TP"), descricao = "Tabela", tipo = TipoTabelaDePreco.AreaNegocio };
            Ok(new TabelaDePrecoController().Insert(tabela));
            var item = new TabelaDePrecoItemViewEdit();
            // The item edit is configured on a new item bound to the saved table's id. It returns
            // the window that is shown modally below.
            var janela = YodaLayoutViewDesigner.ConfigureLayoutViewEdit(item, YodaViewLayoutMode.Web, new TabelaDePrecoItemEntity { id_tabela_de_preco = tabela.id });
            bool feito = false;
            // Dialogs.Run calls the callback for each form that shows. Other forms get true, as
            // Tela.Edita gives them.
            Dialogs.Run(() => janela.ShowModal(), f =>
            {
                var salvar = ((YodaLayoutViewBaseEdit)item.GetLayoutView()).sb_save;
                // The steps are scheduled only once (feito) and only for the main form. They wait
                // until the save button is visible, that is, until the record is shown.
                if (f != janela.MainForm || feito || !salvar.Visible) return f != janela.MainForm;
                feito = true;
                // BeginInvoke queues the steps so the callback can return and the modal loop keeps
                // running. Closing the form ends ShowModal, and Dialogs.Run returns.
                f.BeginInvoke(new Action(() =>
                {
                    Tela.Espera(700);
                    // The lookup's value is set straight to the product code, without opening its
                    // popup.
                    Tela.Todos(f).OfType<SearchLookUpEdit>().Single().EditValue = produto.codigo;
                    Tela.Todos(f).OfType<CalcEdit>().Single().EditValue = 95m;
                    salvar.PerformClick(); Tela.Espera(1500);
                    f.Close();
                }));
                return false;
            });
            // This check runs after the window closed. Exactly one item must exist for the table,
            // saved with the 95 typed in.
            Assert.Equal(95m, new TabelaDePrecoItemController().RetriveAll(x => x.id_tabela_de_preco == tabela.id).Single().valor_locacao);
            Ok(new TabelaDePrecoController().Delete(tabela));

            var local = Local();
            var enderecos = new ProdutoEnderecoController();
            Ok(enderecos.Insert(new ProdutoEnderecoEntity { produtoendereco = Guid.NewGuid(), localdeestoque = local, produto = produto.produto, padrao = true }));
            Assert.Equal("O local de estoque já está associado ao produto",
                enderecos.Insert(new ProdutoEnderecoEntity { produtoendereco = Guid.NewGuid(), localdeestoque = local, produto = produto.produto }).Mensagem);
            Ok(new AtributoController().Insert(new AtributoEntity { atributo = Guid.NewGuid(), id_produto = produto.produto, tipo = TipoAtributo.Afirmacao, descricao = "Possui travas", obrigatorio = true }));
            Assert.Equal("Possui travas", new AtributoController().GetAtributosByProduto(produto.produto).Single().descricao);
            // No equipment was registered for this product, so its available total is 0.
            Assert.Equal(0m, controller.ReturnTotalDisponiveis(produto));

            var edit = new ProdutoViewEdit();
            // CreateComponents builds the edit view without binding an entity. That is enough to
            // get its validator.
            edit.CreateComponents();
            // "7308400" has 7 characters, one short of the 8 the message asks for.
            var erros = edit.GetValidator(YodaViewAutoSaveRule.Insert).Validate(new ProdutoEntity { categoriadeproduto = Guid.NewGuid(), codigo = "X", especificacao = "X", tipi = "7308400" }).Errors;
            Assert.Contains(erros, e => e.Message == "O NCM do produto precisa ser analítico(8 caracteres).");

            produto.precovenda = 130;
            Ok(controller.Update(produto));
            // The expected value is a double so that it equals the boxed value returned for
            // precovenda.
            Assert.Equal(130.0, Tela.Sql("select precovenda from estoque.produtos where produto = @p0", produto.produto));
            Ok(controller.Delete(produto));
            // Deleting the product also removes its estoque.itens row.
            Assert.Equal(0L, Tela.Sql("select count(*) from estoque.itens where produto = @p0", produto.produto));
        }

        [Fact]
        public void CategoriaDeEquipamentoIsListedChangedAndDeleted()
        {
            var controller = new CategoriaAtivoController();
            var categoria = new CategoriaAtivoEntity { tipoobjetoservico = Guid.NewGuid(), codigo = Tela.Codigo("CE"), descricao = "Betoneiras", usanumeroserie = true };
            Ok(controller.Insert(categoria));
            // PageAtivo's route: the program's window holds no Equipamento page (README).
            var rota = new Dalnovio.Locacoes.PageGroupAtivoEquipamento().GetRoutes().Single(r => r.Caption == "Categoria de Equipamento");
            Assert.Contains(Tela.Linhas(Tela.Abre(null, null, null, janela => rota.Execute(janela))),
                l => l.StartsWith("Código: " + categoria.codigo));
            categoria.descricao = "Betoneiras 400 l";
            Ok(controller.Update(categoria));
            Ok(controller.Delete(categoria));
            Assert.Equal(0L, Tela.Sql("select count(*) from servicos.tiposobjetosservicos where tipoobjetoservico = @p0", categoria.tipoobjetoservico));
        }
    }
}
