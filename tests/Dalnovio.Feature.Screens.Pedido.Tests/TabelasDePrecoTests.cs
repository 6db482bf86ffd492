// Tabelas de Preço (Por Produto, Por Categoria) and Tabelas Preço de Entrega.
using System;
using System.Linq;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.TabelaDePreco;
using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using TestSupport;
using Xunit;

namespace Dalnovio.Feature.Screens.Pedido.Tests
{
    public class TabelasDePrecoTests
    {
        [Fact]
        public void PorProdutoListsSavesItemsAdjustsCopiesAndDeletes()
        {
            Pedido.Login();
            var controller = new TabelaDePrecoController();
            // The table is inserted and renamed. The browser row must then hold both the code and
            // the new description.
            var tabela = new TabelaDePrecoEntity { id = Guid.NewGuid(), codigo = Pedido.Codigo(), descricao = "Tabela", tipo = TipoTabelaDePreco.AreaNegocio };
            Pedido.Ok(controller.Insert(tabela));
            tabela.descricao = "Tabela alterada";
            Pedido.Ok(controller.Update(tabela));
            Assert.Contains(Pedido.Rows(Pedido.Open<TabelaDePrecoViewBrowser>()), r => r.Contains(tabela.codigo) && r.Contains("Tabela alterada"));

            // Itens tab: two products, each picked by its billing item with its price.
            foreach (var (codigo, preco) in new[] { ("TP" + Pedido.Codigo(), 100m), ("TP" + Pedido.Codigo(), 200m) })
            {
                // Pedido.Produto creates a billing item coded "LOC-" plus the product code. The
                // lookup below is set to exactly that text to pick it.
                Pedido.Produto(codigo);
                // Each pass opens the item edit view on a new item of this table. It sets the
                // lookup and the first CalcEdit, which is the price, then saves.
                Screens.Edit(new TabelaDePrecoItemViewEdit(), new TabelaDePrecoItemEntity { id_tabela_de_preco = tabela.id }, (form, edit) =>
                {
                    Screens.Of<SearchLookUpEdit>(form).Single().EditValue = "LOC-" + codigo;
                    Screens.Of<CalcEdit>(form).Single().EditValue = preco;
                    Screens.Save(edit);
                });
            }
            var itens = new TabelaDePrecoItemController();
            // Prices are sorted ascending, so the comparisons do not depend on the order
            // RetriveAll returns them in.
            Func<Guid, decimal[]> precos = id => itens.RetriveAll(x => x.id_tabela_de_preco == id).Select(i => i.valor_locacao).OrderBy(v => v).ToArray();

            // Reajustes: a version in force from today with 10% on both items.
            var versao = (YodaEntity)Activator.CreateInstance(typeof(TabelaDePrecoEntity).Assembly.GetType("Dalnovio.Feature.TabelaDePreco.TabelaDePrecoVersaoEntity"), true);
            // The version type is created by name through reflection, so its table link is also
            // set by property name.
            versao.SetPropertyValue("id_tabela_de_preco", tabela.id);
            var view = (IYodaViewEdit)Activator.CreateInstance(typeof(TabelaDePrecoEntity).Assembly.GetType("Dalnovio.Feature.TabelaDePreco.TabelaDePrecoVersaoViewEdit"), true);
            var seen = Screens.Edit(view, versao, (form, edit) =>
            {
                // The first CalcEdit takes the percentage, 10. Saving the version then adjusts
                // every marked item.
                Screens.Of<CalcEdit>(form).First().EditValue = 10m;
                Screens.Save(edit);
            });
            // 100 plus 10% is 110, and 200 plus 10% is 220.
            Assert.Equal(new[] { 110m, 220m }, precos(tabela.id));

            // Copiar Tabela: the dialog refuses an empty code, then copies with values.
            int passo = 0;
            // passo drives the copy dialog. At 0 it clicks Confirmar with empty fields, which
            // gives the refusal. At 1 it fills the code and description, unchecks the first check
            // box and clicks again. From 2 on it stops clicking.
            seen = Dialogs.Run(() => controller.CopiaTabelaPreco(tabela.id, new Observer()), form =>
            {
                // Only the copy dialog is acted on; every other window returns true and is left to
                // the watcher.
                if (form.Text != "Copiar Tabela de Preço") return true;
                // While a message box is open above the dialog, nothing is done, so the refusal
                // box is closed before the next click.
                if (Screens.Modals() > 1) return false;
                var confirmar = Screens.Of<SimpleButton>(form).First(b => b.Text == "Confirmar");
                var campos = Screens.Of<TextEdit>(form).ToList();
                if (passo == 1)
                {
                    campos[0].EditValue = "C" + tabela.codigo;
                    campos[1].EditValue = "Cópia";
                    // With this box unchecked, the copy keeps the adjusted prices that are
                    // asserted below.
                    Screens.Of<CheckEdit>(form).First().Checked = false;
                }
                if (passo++ < 2) Screens.Later(form, confirmar.PerformClick);
                return false;
            });
            Assert.Contains(seen, s => s.Contains("Código e Descrição são obrigatórios"));
            Assert.Contains(seen, s => s.Contains("Tabela copiada com Sucesso!"));
            // The copy is found by the code filled in at passo 1: "C" followed by the original
            // code.
            var copia = controller.RetriveOne(x => x.codigo == "C" + tabela.codigo);
            Assert.Equal(new[] { 110m, 220m }, precos(copia.id));

            Pedido.Ok(controller.Delete(copia));
            // Sql returns null both for no row and for a DBNull value, so a null here means the
            // deleted table is gone.
            Assert.Null(Pedido.Sql("SELECT id FROM crm.tabelas_de_precos WHERE id = @p0", copia.id));
            // An entity with nothing set must fail on its missing code.
            Assert.Contains("O código é obrigatório", Screens.Refused(new TabelaDePrecoViewEdit(), new TabelaDePrecoEntity()));
        }

        [Fact]
        public void ReajusteKeepsThePriceOfAnItemUnmarkedAfterThePercentage()
        {
            Pedido.Login();
            var tabela = new TabelaDePrecoEntity { id = Guid.NewGuid(), codigo = Pedido.Codigo(), descricao = "Reajuste", tipo = TipoTabelaDePreco.AreaNegocio };
            Pedido.Ok(new TabelaDePrecoController().Insert(tabela));
            var itens = new TabelaDePrecoItemController();
            foreach (var preco in new[] { 100m, 200m })
            {
                var (oferta, servico, catalogo) = Pedido.Produto("TR" + Pedido.Codigo());
                // Both items are inserted through the controller, priced 100 and 200, each with
                // its own product, offer and catalogue.
                Pedido.Ok(itens.Insert(new TabelaDePrecoItemEntity { id = Guid.NewGuid(), id_tabela_de_preco = tabela.id, id_oferta = oferta, id_item_de_faturamento = servico, id_catalogo_de_oferta = catalogo, valor_locacao = preco }));
            }
            var versao = (YodaEntity)Activator.CreateInstance(typeof(TabelaDePrecoEntity).Assembly.GetType("Dalnovio.Feature.TabelaDePreco.TabelaDePrecoVersaoEntity"), true);
            versao.SetPropertyValue("id_tabela_de_preco", tabela.id);
            var view = (IYodaViewEdit)Activator.CreateInstance(typeof(TabelaDePrecoEntity).Assembly.GetType("Dalnovio.Feature.TabelaDePreco.TabelaDePrecoVersaoViewEdit"), true);
            Screens.Edit(view, versao, (form, edit) =>
            {
                Screens.Of<CalcEdit>(form).First().EditValue = 10m;
                // The 200 item is unmarked once the 10% shows on it.
                Screens.Of<TreeList>(form).Single().Nodes.Single(n => ((TabelaDePrecoItemEntity)n.Tag).valor_locacao == 200m).SetValue("selecionado", false);
                // Only the items still marked take the percentage, so the 200 item keeps its
                // price.
                Screens.Save(edit);
            });
            // The marked item goes from 100 to 110 and the unmarked one stays at 200.
            Assert.Equal(new[] { 110m, 200m }, itens.RetriveAll(x => x.id_tabela_de_preco == tabela.id).Select(i => i.valor_locacao).OrderBy(v => v).ToArray());
        }

        [Fact]
        public void PorCategoriaSavesItsItemsAndCopies()
        {
            Pedido.Login();
            var categoria = Guid.NewGuid();
            // The product category is written directly with SQL, with locacao set to true.
            Pedido.Sql("INSERT INTO estoque.categoriasdeprodutos (categoriadeproduto, codigo, descricao, locacao, completarcodigoproduto) VALUES (@p0, @p1, 'Andaimes', true, false)", categoria, Pedido.Codigo());
            var controller = new TabelaDePrecoCategoriaController();
            var tabela = new TabelaDePrecoCategoriaEntity { tabeladepreco = Guid.NewGuid(), codigo = Pedido.Codigo(), descricao = "Por categoria" };
            Pedido.Ok(controller.Insert(tabela));
            var item = new TabelaDePrecoCategoriaItemEntity { id = Guid.NewGuid(), id_tabeladeprecocategoria = tabela.tabeladepreco, id_categoriaproduto = categoria, valor = 80 };
            Pedido.Ok(controller.InsertItem(item));
            item.valor = 90;
            // The item is inserted at 80 and then updated to 90.
            Pedido.Ok(controller.UpdateItem(item));
            Assert.Contains(Pedido.Rows(Pedido.Open<TabelaDePrecoCategoriaViewBrowser>()), r => r.Contains(tabela.codigo));

            Dialogs.Run(() => controller.CopiaTabelaPreco(tabela.tabeladepreco, new Observer()), form =>
            {
                if (form.Text != "Copiar Tabela de Preço") return true;
                var campos = Screens.Of<TextEdit>(form).ToList();
                // The callback runs on every tick. The fields are filled and Confirmar is clicked
                // only while the code is still empty, so the copy is requested once.
                if (campos[0].EditValue == null) { campos[0].EditValue = "C" + tabela.codigo; campos[1].EditValue = "Cópia"; Screens.Later(form, Screens.Of<SimpleButton>(form).First(b => b.Text == "Confirmar").PerformClick); }
                return false;
            });
            // "Incluir com valor zerado?" stays checked: the copy's item is worth 0.
            Assert.Equal(0d, Pedido.Sql("SELECT i.valor FROM crm.tabelasdeprecoscategoriaitens i JOIN crm.tabelasdeprecoscategoria t ON t.tabeladepreco = i.id_tabeladeprecocategoria WHERE t.codigo = @p0", "C" + tabela.codigo));
            // The item is deleted before its table.
            Pedido.Ok(controller.DeleteItem(item));
            Pedido.Ok(controller.Delete(tabela));
        }

        [Fact]
        public void EntregaKeepsCepRangesAndFreightPerProductAndFindsTheNarrowestRange()
        {
            var (oferta, servico, catalogo) = Pedido.Produto("TE" + Pedido.Codigo());
            var controller = new TabelaPrecoDeEntregaController();
            var tabela = new TabelaPrecoDeEntregaEntity { id = Guid.NewGuid(), codigo = Pedido.Codigo(), descricao = "Entrega", tipo = TipoTabelaDePreco.AreaNegocio };
            Pedido.Ok(controller.Insert(tabela));
            Assert.Contains(Pedido.Rows(Pedido.Open<TabelaPrecoDeEntregaViewBrowser>()), r => r.Contains(tabela.codigo));
            var faixas = new TabelaPrecoDeEntregaItemController();
            // The two ranges overlap. Estado runs from 01000-000 to 19999-999 at 80, and Centro
            // runs from 01000-000 to 01099-999 at 30.
            var estado = new TabelaPrecoDeEntregaItemEntity { id = Guid.NewGuid(), id_tabela_preco_de_entrega = tabela.id, descricao = "Estado", cep_inicial = "01000-000", cep_final = "19999-999", valor = 80 };
            var centro = new TabelaPrecoDeEntregaItemEntity { id = Guid.NewGuid(), id_tabela_preco_de_entrega = tabela.id, descricao = "Centro", cep_inicial = "01000-000", cep_final = "01099-999", valor = 30 };
            Pedido.Ok(faixas.Insert(estado));
            Pedido.Ok(faixas.Insert(centro));
            // 01010100 falls in both ranges, and the narrower Centro range gives 30.
            Assert.Equal(30m, faixas.RetornaValor("01010100", tabela.id));
            // 05010100 falls only in Estado, which gives 80.
            Assert.Equal(80m, faixas.RetornaValor("05010100", tabela.id));
            // 99999999 falls in no range, which gives 0.
            Assert.Equal(0m, faixas.RetornaValor("99999999", tabela.id));
            // This start and end pair is refused with this message.
            Assert.Equal("Faixa de CEP inválida", faixas.Insert(new TabelaPrecoDeEntregaItemEntity { id = Guid.NewGuid(), id_tabela_preco_de_entrega = tabela.id, cep_inicial = "0200", cep_final = "01000-000" }).Mensagem);

            var produtos = new TabelaPrecoDeEntregaItemProdutoController();
            // The freight of 12.5 is kept for the offer within the Centro range, and RetornaValor
            // reads it back by offer and range.
            Pedido.Ok(produtos.Insert(new TabelaPrecoDeEntregaItemProdutoEntity { id = Guid.NewGuid(), id_tabela_preco_de_entrega_item = centro.id, id_oferta = oferta, id_catalogo_de_oferta = catalogo, id_item_de_faturamento = servico, valor_frete = 12.5m }));
            Assert.Equal(12.5m, produtos.RetornaValor(oferta, centro.id));
            // The final CEP, 01000000, is below the initial one, 02000000, so the validator must
            // reject the range.
            Assert.Contains("O CEP Final deve ser maior que o inicial", Screens.Refused(new TabelaPrecoDeEntregaItemViewEdit(), new TabelaPrecoDeEntregaItemEntity { descricao = "x", cep_inicial = "02000000", cep_final = "01000000", valor = 1 }));
        }
    }
}
