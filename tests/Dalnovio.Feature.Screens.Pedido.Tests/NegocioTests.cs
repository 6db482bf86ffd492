// Pedido -> NegocioViewBrowser / NegocioViewEdit: the order with its proposal, items and detail
// grids; processing into a contract, unprocessing, cancelling; copy, new version, discount,
// freight by CEP, image and file, print and e-mail through the CRM program; a product row removed
// in the proposal editors.
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.Feature.Negocio;
using Dalnovio.Common.Utils;
using DevExpress.XtraEditors;
using Xunit;

namespace Dalnovio.Feature.Screens.Pedido.Tests
{
    /// <summary>
    /// Each test builds its own order through NovoPedido, so the tests share no rows. The numbers
    /// checked later come from that order's defaults: quantity 2 at 50, or 3 at 100 in the third
    /// test.
    /// </summary>
    public class NegocioTests
    {
        /// <summary>
        /// The default CEP 01010-100 lies inside the freight range 01000000–01099999 set up in the
        /// third test. The same address fills both the delivery and billing slots, told apart only
        /// by tipo.
        /// </summary>
        public static EnderecoEntity Endereco(TipoEndereco tipo, string cep = "01010-100") =>
            new EnderecoEntity { tipoendereco = tipo, tipologradouro = "Rua", logradouro = "Rua das Obras", numero = "10", cep = cep, bairro = "Centro", cidade = "São Paulo", uf = "SP", pais = "1058" };

        /// <summary>An order of a new business type for a new client, saved, with one line of the offer.</summary>
        public static NegocioEntity NovoPedido(out Guid oferta, decimal quantidade = 2, decimal valor = 50)
        {
            // The order's operation is the new business type, so its funnel states are the three
            // that AreaNegocio creates: Em aberto, Processado and Cancelado.
            var area = Pedido.AreaNegocio();
            var negocio = new NegocioEntity { documento = Guid.NewGuid(), id_operacao = area.proposta_operacao, id_estabelecimento = new Guid(Pedido.Estabelecimento), id_cliente = Pedido.Cliente(), descricao = "Obra Centro" };
            negocio.Proposta.EnderecoEntrega = Endereco(TipoEndereco.Entrega);
            negocio.Proposta.EnderecoCobranca = Endereco(TipoEndereco.Cobranca);
            Pedido.Ok(new NegocioController().Insert(negocio));
            // The order is read back after Insert because the saved copy carries values the test
            // relies on: numero and Proposta.propostaopcao, which the offer line hangs on.
            negocio = new NegocioController().RetriveByID(negocio);
            // The product code is "AND" plus a random eight-character code, so each call makes a
            // product and offer that do not collide with earlier runs.
            oferta = Pedido.Produto("AND" + Pedido.Codigo()).oferta;
            Pedido.Ok(new PropostaItemOfertaController().Insert(Linha(negocio, oferta, quantidade, valor)));
            return negocio;
        }

        /// <summary>
        /// The line belongs to the proposal option (propostaopcao), not to the order's documento.
        /// Its offer goes in linha_object with linha_tipo Oferta.
        /// </summary>
        public static PropostaItemEntity Linha(NegocioEntity negocio, Guid oferta, decimal quantidade, decimal valor) =>
            new PropostaItemEntity { documentoitem = Guid.NewGuid(), id_documento_associado = negocio.Proposta.propostaopcao, linha_tipo = TipoLinha.Oferta, linha_object = oferta, object_codigo = "AND", object_descricao = "Andaime", object_quantidade = quantidade, object_valor_unitario = valor };

        /// <summary>
        /// Reads the name of the order's current funnel state by joining its estadofunil to the
        /// business type's states. Estado therefore returns one of the names AreaNegocio created.
        /// </summary>
        static string Estado(NegocioEntity negocio) => (string)Pedido.Sql("SELECT e.nome FROM crm.negocios n JOIN crm.negociosoperacoesestados e ON e.negociooperacaoestado = n.estadofunil WHERE n.documento = @p0", negocio.documento);

        [Fact]
        public void PedidoSavesItsItemsProcessesUnprocessesCancelsAndDeletes()
        {
            var negocio = NovoPedido(out var oferta);
            Assert.NotNull(negocio.numero);
            Assert.Equal("Rua das Obras", negocio.Proposta.EnderecoEntrega.logradouro);
            // Rows joins each row's cells with " | ", so a row starting with the number and a
            // space has the order number as its first cell.
            Assert.Contains(Pedido.Rows(Pedido.Open<NegocioViewBrowser>()), r => r.StartsWith(negocio.numero + " ") && r.Contains("Em aberto") && r.Contains("Cliente Pedido"));

            // An offer outside the business group of the order is refused.
            var fora = Guid.NewGuid();
            // This offer is written straight into the catalogue table with no catalogue of the
            // group, which is why the insert below is refused with the group message.
            Pedido.Sql("INSERT INTO servicos.servicoscatalogo (servicocatalogo, codigo, descricao, tipo) VALUES (@p0, 'FORA', 'Fora do grupo', 0)", fora);
            Assert.Equal("O item informado não pertence ao grupo empresarial do pedido.", new PropostaItemOfertaController().Insert(Linha(negocio, fora, 1, 10)).Mensagem);

            // "Processar" on the order's screen: a contract with the line, its delivery order.
            var seen = Screens.Edit(new NegocioViewEdit(), negocio, (form, edit) => Screens.Of<SimpleButton>(form).First(b => b.Text == "Processar").PerformClick());
            Assert.Contains(seen, s => s.Contains("Processado com sucesso!"));
            negocio = new NegocioController().RetriveByID(negocio);
            Assert.Equal("Processado", Estado(negocio));
            // The contract total is quantity times unit value of the single line: 2 × 50 = 100.
            Assert.Equal(100m, Pedido.Sql("SELECT sum(valor) FROM financas.itenscontratos WHERE contrato = @p0", negocio.id_contrato));
            var resumo = new Dalnovio.Framework.Yoda.YodaRepository<ResumoPedidoEntity>(false).RetriveAll(x => x.negocio == negocio.documento);
            // The summary types are sorted before joining, so the check does not depend on the
            // order in which they are returned.
            Assert.Equal("Contrato,OrdemDeServiço", string.Join(",", resumo.Select(r => r.tipo).OrderBy(t => t)));
            Assert.Equal("O pedido está processado e não pode ser excluído", new NegocioController().Delete(negocio).Mensagem);

            // Desprocess with no cancellation reason sends the order back to "Em aberto" and
            // removes its contract, as the next two checks show.
            Pedido.Ok(new NegocioController().Desprocess(negocio));
            Assert.Equal("Em aberto", Estado(negocio));
            Assert.Null(Pedido.Sql("SELECT contrato FROM financas.contratos WHERE contrato = @p0", negocio.id_contrato));

            negocio = new NegocioController().RetriveByID(negocio);
            // With motivocancelamento set, the same Desprocess call cancels the order instead of
            // reopening it. The reason row is inserted under that id just below.
            negocio.motivocancelamento = Guid.NewGuid();
            Pedido.Sql("INSERT INTO crm.motivoscancelamentonegocio (motivocancelamento, descricao, codigo) VALUES (@p0, 'Desistência', @p1)", negocio.motivocancelamento, Pedido.Codigo());
            Pedido.Ok(new NegocioController().Desprocess(negocio));
            Assert.Equal("Cancelado", Estado(negocio));
            // A cancelled order cannot be processed again, but unlike a processed one it can be
            // deleted, which the last step shows.
            Assert.Equal("O pedido já está processado ou cancelado", new NegocioController().Process(negocio).Mensagem);
            Pedido.Ok(new NegocioController().Delete(negocio));
        }
        [Theory]
        [InlineData(typeof(PropostaSimplificadoViewEdit))]
        [InlineData(typeof(PropostaViewEdit))]
        public void PropostaRemovesAProductRowOnItsProdutoTab(Type view)
        {
            var negocio = NovoPedido(out _);
            // The tab is found by its text, which carries the row count "Produto (1)". The until
            // predicate waits until that tab exists before the action runs.
            Func<Form, DevExpress.XtraTab.XtraTabPage> produto = form => Screens.Of<DevExpress.XtraTab.XtraTabPage>(form).FirstOrDefault(p => p.Text == "Produto (1)");
            Screens.Edit((Dalnovio.Framework.Yoda.IYodaViewEdit)Activator.CreateInstance(view), negocio.Proposta, (form, edit) =>
            {
                var aba = produto(form);
                ((DevExpress.XtraTab.XtraTabControl)aba.Parent).SelectedTabPage = aba;
                Pedido.Pump(500);
                // The remove button of the grid's header (the one its search box is in).
                ((SimpleButton)Pedido.All(aba).OfType<ButtonEdit>().First().Parent.Controls[3]).PerformClick();
            }, yes: true, until: form => produto(form) != null);
            // The count is read through the items view for the proposal option. Zero means the
            // single line from NovoPedido was removed.
            Assert.Equal(0L, Pedido.Sql("SELECT count(*) FROM locacoes.vw_documentositens WHERE id_documento_associado = @p0", negocio.Proposta.propostaopcao));
        }
        [Fact]
        public void PedidoCopiesVersionsDiscountsTakesFreightByCepAndKeepsItsDetails()
        {
            var negocio = NovoPedido(out var oferta, 3, 100);
            var controller = new NegocioController();

            var copia = controller.CopiarNegocio(negocio);
            // The copy is a separate order with its own number, and it keeps the one item line.
            Assert.NotEqual(negocio.numero, new NegocioController().RetriveByID(copia).numero);
            Assert.Single(controller.GetItens(copia));

            controller.GeraVersao(new NegocioVersaoEntity { documento_id = negocio.documento, descricao = "Primeira versão", EnderecoEntrega = Endereco(TipoEndereco.Entrega), EnderecoCobranca = Endereco(TipoEndereco.Cobranca) });
            // The first version of an order is numbered with the order's number plus "-1".
            Assert.Equal(negocio.numero + "-1", Pedido.Sql("SELECT numero FROM crm.negociosversoes WHERE documento_id = @p0", negocio.documento));

            negocio.desconto_total = 30;
            new PropostaItemOfertaController().ConcedeDesconto(negocio);
            // The whole discount of 30 lands on the only line of the order.
            Assert.Equal(30m, controller.GetItens(negocio).Single().object_valor_desconto);

            // Freight by the delivery CEP: the range of the CEP gives the product's freight.
            var tabela = new Dalnovio.Feature.TabelaDePreco.TabelaPrecoDeEntregaEntity { id = Guid.NewGuid(), codigo = Pedido.Codigo(), descricao = "Frete" };
            Pedido.Ok(new Dalnovio.Feature.TabelaDePreco.TabelaPrecoDeEntregaController().Insert(tabela));
            var faixa = new Dalnovio.Feature.TabelaDePreco.TabelaPrecoDeEntregaItemEntity { id = Guid.NewGuid(), id_tabela_preco_de_entrega = tabela.id, descricao = "Centro", cep_inicial = "01000000", cep_final = "01099999", valor = 40 };
            Pedido.Ok(new Dalnovio.Feature.TabelaDePreco.TabelaPrecoDeEntregaItemController().Insert(faixa));
            Pedido.Ok(new Dalnovio.Feature.TabelaDePreco.TabelaPrecoDeEntregaItemProdutoController().Insert(new Dalnovio.Feature.TabelaDePreco.TabelaPrecoDeEntregaItemProdutoEntity { id = Guid.NewGuid(), id_tabela_preco_de_entrega_item = faixa.id, id_oferta = oferta, valor_frete = 7.5m }));
            // The CEP is looked up without a hyphen. 01010100 falls in 01000000–01099999, so the
            // "Centro" range is returned.
            var item = new Dalnovio.Feature.TabelaDePreco.TabelaPrecoDeEntregaItemController().RetornaItemTabela("01010100", tabela.id);
            var frete = controller.AtualizaValorFretePorProduto(negocio, item.id);
            // The message carries the freight total: 7.5 per unit × quantity 3 = 22.5. The line
            // itself keeps the unit freight of 7.5.
            Assert.Equal("22.5", frete.Mensagem);
            Assert.Equal(7.5m, controller.GetItens(negocio).Single().object_valor_frete);

            // Image and proposal file of the order.
            var imagens = new ImagemComplementoController();
            Pedido.Ok(imagens.Insert(new ImagemComplementoEntity { negocio_id = negocio.documento, descricao = "Arquivo: obra.png", dados = new byte[] { 137, 80, 78, 71 } }));
            Assert.Equal("Arquivo: obra.png", new NegocioController().RetriveByID(negocio).ImagemComplemento.descricao);
            // Image and file are deleted by negocio_id alone, one of each per order as the
            // insert-then-read shows.
            Pedido.Ok(imagens.Delete(new ImagemComplementoEntity { negocio_id = negocio.documento }));
            var arquivos = new ArquivoPropostaController();
            Pedido.Ok(arquivos.Insert(new ArquivoPropostaEntity { negocio_id = negocio.documento, nome_arquivo = "proposta.pdf", dados = new byte[] { 37, 80, 68, 70 } }));
            Assert.Equal(new byte[] { 37, 80, 68, 70 }, new NegocioController().RetriveByID(negocio).ArquivoProposta.dados);
            Pedido.Ok(arquivos.Delete(new ArquivoPropostaEntity { negocio_id = negocio.documento }));

            // Detail grids: e-mails, project stages, instalments, payment condition, follow-up.
            var email = new EmailNegocioEntity { emailnegocio = Guid.NewGuid(), documento = negocio.documento, email = "obra@example.com", nome = "Engenheiro" };
            // EmailNegocioController and PedidoItemParcelaController are reached through
            // Pedido.Call by name, with reflection, because they are not public.
            Pedido.Ok(Pedido.Call("Dalnovio.Feature.Negocio.EmailNegocioController", "Insert", email));
            email.email = "sem-arroba";
            Assert.Equal("E-mail inválido", Pedido.Call("Dalnovio.Feature.Negocio.EmailNegocioController", "Update", email).Mensagem);

            var etapas = new EtapaProjetoController();
            var etapa = new EtapaProjetoEntity { etapaprojeto = Guid.NewGuid(), documento = negocio.documento, titulo = "Montagem", ordem = 1 };
            Pedido.Ok(etapas.Insert(etapa));
            Pedido.Ok(etapas.Insert(new EtapaProjetoEntity { etapaprojeto = Guid.NewGuid(), documento = negocio.documento, titulo = "Andaimes", ordem = 1, etapapai_id = etapa.etapaprojeto }));
            // Deleting the parent stage also removes the child stage that points to it through
            // etapapai_id, leaving no stage for the order.
            Pedido.Ok(etapas.Delete(etapa));
            Assert.Equal(0L, Pedido.Sql("SELECT count(*) FROM locacoes.etapasprojeto WHERE documento = @p0", negocio.documento));

            var parcela = new PedidoItemParcelaEntity { pedido_item_parcela = Guid.NewGuid(), documento = negocio.documento, vencimento = DateTime.Today.AddDays(30), valor = 120 };
            Pedido.Ok(Pedido.Call("Dalnovio.Feature.Negocio.PedidoItemParcelaController", "Insert", parcela));
            parcela.valor = 150;
            Pedido.Ok(Pedido.Call("Dalnovio.Feature.Negocio.PedidoItemParcelaController", "Update", parcela));
            Assert.Equal(150m, Pedido.Sql("SELECT valor FROM locacoes.pedidos_itens_parcelas WHERE documento = @p0", negocio.documento));

            var forma = Guid.NewGuid();
            Pedido.Sql("INSERT INTO ns.formaspagamentos (formapagamento, codigo, descricao, tipo, padrao) VALUES (@p0, @p1, 'Boleto', 0, false)", forma, Pedido.Codigo());
            Pedido.Ok(new CondicaoPagamentoController().Insert(new CondicaoPagamentoEntity { propostacondicaopagamento = Guid.NewGuid(), id_documento = negocio.Proposta.propostaopcao, id_formapagamentoservicorecorrente = forma, valor = 270 }));

            var tipo = Guid.NewGuid();
            Pedido.Sql("INSERT INTO ns.tiposfollowups (tipofollowup, codigo, descricao) VALUES (@p0, @p1, 'Ligação')", tipo, Pedido.Codigo());
            var followups = new Dalnovio.Feature.Followup.FollowupController();
            var followup = new Dalnovio.Feature.Followup.FollowupEntity { followup = Guid.NewGuid(), proposta = negocio.documento, tipofollowup = tipo, historico = "Cliente pediu visita" };
            Pedido.Ok(followups.Insert(followup));
            // An update without tipofollowup is refused with this message, even though the record
            // already exists.
            Assert.Equal("O tipo obrigatório", followups.Update(new Dalnovio.Feature.Followup.FollowupEntity { followup = followup.followup, proposta = negocio.documento }).Mensagem);
            Pedido.Ok(followups.Delete(followup));
        }
    }
}
