// Expedição and Triagem: the expedition order (RA) a service order generates, listed with its panel
// rows and the expedition, reception and triage panels; separation in batch, Finalizar Separação and
// its undoing; the reception of a pick-up's equipment, which confirms the service order's item.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using Dalnovio.API;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.OrdemExpedicao;
using Dalnovio.Feature.OrdemServico;
using Dalnovio.Feature.Produto;
using Dalnovio.Feature.Screens.Produto.Tests;
using Dalnovio.Framework.Yoda;
using Xunit;
using static Dalnovio.Feature.Screens.Logistica.Tests.CadastrosTests;

namespace Dalnovio.Feature.Screens.Logistica.Tests
{
    public class ExpedicaoTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this login runs before every test and puts
        /// ADMIN in a user group tied to the seeded establishment, which the panels and browsers
        /// filter on.
        /// </summary>
        public ExpedicaoTests() { Dados.Login(); }

        /// <summary>Gerar Ordem de Expedição of the service order, as its edit view sends it.</summary>
        public static APIResultSet GerarRa(Guid ordemservico)
        {
            // Sends the request the edit view sends: origem 0, an empty item string, not
            // rescheduled, and the logged-in user's id. On success Mensagem carries the new RA's
            // id, which callers parse with Guid.Parse; on refusal it carries the error text, so a
            // refused call makes that parse throw.
            using (var controller = new APIController())
                return controller.ExecuteAPI(new OrdemExpedicaoNovoByOSAPI
                {
                    documento = ordemservico, origem = 0, ordemservicoobjetoservico = "", reagendado = false,
                    usuario = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Id
                });
        }

        [Fact]
        public void OrdemDeExpedicaoOfAServiceOrderIsSeparatedInBatchFinishedAndUndone()
        {
            // The item is made without equipment so that batch separation later has an item left
            // to give one.
            var item = Dados.Ordem(comEquipamento: false);
            var resultado = GerarRa(item.ordemservico_id);
            Ok(resultado);
            // Mensagem holds the RA's id only because the call succeeded; the Ok check above fails
            // the test first otherwise.
            var ra = Guid.Parse(resultado.Mensagem);
            // A service order gets one RA: a second generation is refused with this message.
            Assert.Equal("Já existe ordem de expedição para esta ordem de serviço", GerarRa(item.ordemservico_id).Mensagem);
            // Once an RA exists the service order can no longer be deleted.
            Assert.Equal("A ordem de serviço já gerou ordem de expedição", new OrdemServicoController().Delete(new OrdemServicoEntity { ordemservico = item.ordemservico_id }).Mensagem);
            // The number is turned into text so it can be matched inside the browser row's HTML
            // fragment.
            var numero = new OrdemExpedicaoController().RetriveOne(r => r.ra == ra).numero.ToString();
            // An order of a sales order (no service order behind it) is listed too.
            var venda = Tela.Sql("insert into estoque.ra (estabelecimento, origem) values (@p0, 2) returning numero", Tela.Estabelecimento).ToString();
            // Opens the browser through its menu route and reads its grid rows as text; both the
            // service order's RA and the sales-order RA must be among them.
            var linhas = Tela.Linhas(Tela.Abre("Logística", "Expedição", "Ordem de Expedição"));
            Assert.Contains(linhas, l => l.Contains("<b>Número</b>: " + numero + "<br>"));
            Assert.Contains(linhas, l => l.Contains("<b>Número</b>: " + venda + "<br>"));
            // A newly generated RA has exactly one panel row, and it is Aberta.
            Assert.Equal("Aberta", new PainelExpedicaoController().RetriveAll(p => p.ra == ra).Single().situacao);

            var separacao = new FinalizarSeparacaoController();
            var itens = separacao.RetriveAll(x => x.ra == ra);
            // Finishing before any item is separated is refused; the same item list is passed
            // again later, after the batch has changed the items' state in the database.
            Assert.Equal("Nenhum item da ordem de expedição está separado", separacao.FinalizarSeparacao(itens).Mensagem);
            // A new equipment of the item's product is made; this is the one batch separation
            // assigns.
            var equipamento = Dados.Equipamento(item.produto_id.Value);
            // Separação em lote: the last item given its equipment finishes the separation.
            Assert.NotNull(separacao.SeparaAtivo(new BaseAtivoController().RetriveByID(new BaseAtivoEntity { objetoservicobase = equipamento }), itens, true));
            // After batch separation the panel row is Identificado and the equipment's situacao is
            // 13.
            Assert.Equal("Identificado", new PainelExpedicaoController().RetriveAll(p => p.ra == ra).Single().situacao);
            Assert.Equal(13, Tela.Sql("select situacao from servicos.objetosservicosbase where objetoservicobase = @p0", equipamento));

            // Undoing the finish puts the row back to Separado, and an RA with separated items
            // cannot be deleted.
            Ok(separacao.DesfazFinalizacao(ra));
            Assert.Equal("Separado", new PainelExpedicaoController().RetriveAll(p => p.ra == ra).Single().situacao);
            Assert.Equal("Não é possível excluir uma ordem de expedição com itens separados",
                new OrdemExpedicaoController().Delete(new OrdemExpedicaoController().RetriveOne(r => r.ra == ra)).Mensagem);
            // With the item separated, finishing with the same list now succeeds and the row
            // returns to Identificado.
            Ok(separacao.FinalizarSeparacao(itens));
            Assert.Equal("Identificado", new PainelExpedicaoController().RetriveAll(p => p.ra == ra).Single().situacao);
        }

        [Fact]
        public void PropostaOfAContractItemWithoutProposalIsEmptySoImprimirAFFallsBackToThePanelRow()
        {
            // A contract item with no proposal gives Guid.Empty instead of failing.
            Assert.Equal(Guid.Empty, new OrdemExpedicaoController().ReturnIDPropostaOpcaoByItemCotrato(Guid.NewGuid()));
        }

        /// <summary>Whether the panel, opened as its route opens it, lists an item of the RA.</summary>
        static bool Lista(Form painel, Guid ra)
        {
            // The form must be shown so its load runs; it is closed in the finally whether the
            // check returns or throws.
            painel.Show();
            try
            {
                // The grid fills after the form shows, so it is polled up to 50 times at 200 ms,
                // about ten seconds in all.
                for (int i = 0; i < 50; i++)
                {
                    Tela.Espera(200);
                    // Takes the first grid bound to panel rows; until a grid has that data source
                    // the result is null and polling goes on.
                    var linhas = Tela.Todos(painel).OfType<GridControl>().Select(g => g.DataSource).OfType<IEnumerable<PainelExpedicaoEntity>>().FirstOrDefault();
                    // Answers from the first grid found, even if it has no rows yet.
                    if (linhas != null) return linhas.Any(l => l.ra == ra);
                }
                throw new TimeoutException("O painel não carregou: " + painel.Text);
            }
            finally { painel.Close(); }
        }

        [Fact]
        public void PaineisDeExpedicaoRecepcaoETriagemListTheItemsOfTheirStage()
        {
            // A delivery (tipo 0) without equipment and a pick-up (tipo 1) with equipment, each
            // with its own RA.
            var entrega = Guid.Parse(GerarRa(Dados.Ordem(comEquipamento: false).ordemservico_id).Mensagem);
            var retirada = Guid.Parse(GerarRa(Dados.Ordem(tipo: 1).ordemservico_id).Mensagem);
            var expedicao = new PainelExpedicao();
            Assert.True(expedicao.comEstabelecimento);
            // The expedition panel lists the delivery's RA but not the pick-up's.
            Assert.True(Lista(expedicao, entrega));
            Assert.False(Lista(new PainelExpedicao(), retirada));

            // The pick-up's equipment comes back on its trip (Embarcado) and is received.
            Tela.Sql("update estoque.ra_itens set status = 8 where ra = @p0", retirada);
            // Once its items are at that status the pick-up shows on the reception panel, but not
            // on triage until it is received.
            Assert.True(Lista(new PainelRecepcao(null), retirada));
            Assert.False(Lista(new PainelTriagem(null), retirada));
            // Receives every item of the RA with an empty note; after this the triage panel lists
            // it.
            Ok(new FinalizarSeparacaoController().Receber(new FinalizarSeparacaoController().RetriveAll(x => x.ra == retirada), "", SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Id));
            Assert.True(Lista(new PainelTriagem(null), retirada));
        }

        [Fact]
        public void RecepcaoOfAPickUpReceivesTheEquipmentAndConfirmsTheServiceOrderItem()
        {
            // A pick-up whose item has equipment, so the RA item carries it.
            var item = Dados.Ordem(tipo: 1);
            var resultado = GerarRa(item.ordemservico_id);
            Ok(resultado);
            var ra = Guid.Parse(resultado.Mensagem);
            // Ordem de Triagem lists the pick-up's RA.
            var numero = "<b>Número</b>: " + new OrdemExpedicaoController().RetriveOne(r => r.ra == ra).numero + "<br>";
            Assert.Contains(Tela.Linhas(Tela.Abre("Logística", "Triagem", "Ordem de Triagem")), l => l.Contains(numero));
            var itens = new FinalizarSeparacaoController().RetriveAll(x => x.ra == ra);
            // The RA has a single item, and its equipment is the service order item's equipment.
            Assert.Equal(item.objetoservicobase_id, itens.Single().equipamento_id);
            var controller = new OrdemServicoController();
            // Before reception the service order still has unreceived items.
            Assert.False(controller.TodosOsItensRecebidos(item.ordemservico_id));

            Ok(new FinalizarSeparacaoController().Receber(itens, "Chegou com avaria na base", SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Id));
            // After reception the panel row of the RA reads Separado.
            Assert.Equal("Separado", new PainelExpedicaoController().RetriveAll(p => p.ra == ra).Single().situacao);
            // Concluding the reception of that RA item is what makes every item of the service
            // order count as received.
            controller.ConcluirRecepcao(itens.Single().ra_item);
            Assert.True(controller.TodosOsItensRecebidos(item.ordemservico_id));
        }
    }
}
