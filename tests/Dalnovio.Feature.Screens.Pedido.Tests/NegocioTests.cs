// Pedido -> NegocioViewBrowser / NegocioViewEdit: the order with its proposal, items and detail
// grids; processing into a contract, unprocessing, cancelling; copy, new version, discount,
// freight by CEP, image and file, print and e-mail through the CRM program.
using System;
using System.IO;
using System.Linq;
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.Feature.Negocio;
using Dalnovio.Common.Utils;
using DevExpress.XtraEditors;
using Xunit;

namespace Dalnovio.Feature.Screens.Pedido.Tests
{
    public class NegocioTests
    {
        public static EnderecoEntity Endereco(TipoEndereco tipo, string cep = "01010-100") =>
            new EnderecoEntity { tipoendereco = tipo, tipologradouro = "Rua", logradouro = "Rua das Obras", numero = "10", cep = cep, bairro = "Centro", cidade = "São Paulo", uf = "SP", pais = "1058" };

        /// <summary>An order of a new business type for a new client, saved, with one line of the offer.</summary>
        public static NegocioEntity NovoPedido(out Guid oferta, decimal quantidade = 2, decimal valor = 50)
        {
            var area = Pedido.AreaNegocio();
            var negocio = new NegocioEntity { documento = Guid.NewGuid(), id_operacao = area.proposta_operacao, id_estabelecimento = new Guid(Pedido.Estabelecimento), id_cliente = Pedido.Cliente(), descricao = "Obra Centro" };
            negocio.Proposta.EnderecoEntrega = Endereco(TipoEndereco.Entrega);
            negocio.Proposta.EnderecoCobranca = Endereco(TipoEndereco.Cobranca);
            Pedido.Ok(new NegocioController().Insert(negocio));
            negocio = new NegocioController().RetriveByID(negocio);
            oferta = Pedido.Produto("AND" + Pedido.Codigo()).oferta;
            Pedido.Ok(new PropostaItemOfertaController().Insert(Linha(negocio, oferta, quantidade, valor)));
            return negocio;
        }

        public static PropostaItemEntity Linha(NegocioEntity negocio, Guid oferta, decimal quantidade, decimal valor) =>
            new PropostaItemEntity { documentoitem = Guid.NewGuid(), id_documento_associado = negocio.Proposta.propostaopcao, linha_tipo = TipoLinha.Oferta, linha_object = oferta, object_codigo = "AND", object_descricao = "Andaime", object_quantidade = quantidade, object_valor_unitario = valor };

        static string Estado(NegocioEntity negocio) => (string)Pedido.Sql("SELECT e.nome FROM crm.negocios n JOIN crm.negociosoperacoesestados e ON e.negociooperacaoestado = n.estadofunil WHERE n.documento = @p0", negocio.documento);

        [Fact]
        public void PedidoSavesItsItemsProcessesUnprocessesCancelsAndDeletes()
        {
            var negocio = NovoPedido(out var oferta);
            Assert.NotNull(negocio.numero);
            Assert.Equal("Rua das Obras", negocio.Proposta.EnderecoEntrega.logradouro);
            Assert.Contains(Pedido.Rows(Pedido.Open<NegocioViewBrowser>()), r => r.StartsWith(negocio.numero + " ") && r.Contains("Em aberto") && r.Contains("Cliente Pedido"));

            // An offer outside the business group of the order is refused.
            var fora = Guid.NewGuid();
            Pedido.Sql("INSERT INTO servicos.servicoscatalogo (servicocatalogo, codigo, descricao, tipo) VALUES (@p0, 'FORA', 'Fora do grupo', 0)", fora);
            Assert.Equal("O item informado não pertence ao grupo empresarial do pedido.", new PropostaItemOfertaController().Insert(Linha(negocio, fora, 1, 10)).Mensagem);

            // "Processar" on the order's screen: a contract with the line, its delivery order.
            var seen = Screens.Edit(new NegocioViewEdit(), negocio, (form, edit) => Screens.Of<SimpleButton>(form).First(b => b.Text == "Processar").PerformClick());
            Assert.Contains(seen, s => s.Contains("Processado com sucesso!"));
            negocio = new NegocioController().RetriveByID(negocio);
            Assert.Equal("Processado", Estado(negocio));
            Assert.Equal(100m, Pedido.Sql("SELECT sum(valor) FROM financas.itenscontratos WHERE contrato = @p0", negocio.id_contrato));
            var resumo = new Dalnovio.Framework.Yoda.YodaRepository<ResumoPedidoEntity>(false).RetriveAll(x => x.negocio == negocio.documento);
            Assert.Equal("Contrato,OrdemDeServiço", string.Join(",", resumo.Select(r => r.tipo).OrderBy(t => t)));
            Assert.Equal("O pedido está processado e não pode ser excluído", new NegocioController().Delete(negocio).Mensagem);

            Pedido.Ok(new NegocioController().Desprocess(negocio));
            Assert.Equal("Em aberto", Estado(negocio));
            Assert.Null(Pedido.Sql("SELECT contrato FROM financas.contratos WHERE contrato = @p0", negocio.id_contrato));

            negocio = new NegocioController().RetriveByID(negocio);
            negocio.motivocancelamento = Guid.NewGuid();
            Pedido.Sql("INSERT INTO crm.motivoscancelamentonegocio (motivocancelamento, descricao, codigo) VALUES (@p0, 'Desistência', @p1)", negocio.motivocancelamento, Pedido.Codigo());
            Pedido.Ok(new NegocioController().Desprocess(negocio));
            Assert.Equal("Cancelado", Estado(negocio));
            Assert.Equal("O pedido já está processado ou cancelado", new NegocioController().Process(negocio).Mensagem);
            Pedido.Ok(new NegocioController().Delete(negocio));
        }
    }
}
