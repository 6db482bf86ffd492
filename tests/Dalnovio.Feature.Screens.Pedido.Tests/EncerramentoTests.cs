// Pedido: Encerramento (closing a contract from its order, the pickup documents) and Nova Entrega
// (Aditivo: a new delivery added to the contract of an order).
using System;
using System.Linq;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.AreaNegocio;
using Dalnovio.Feature.Negocio;
using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;
using TestSupport;
using Xunit;

namespace Dalnovio.Feature.Screens.Pedido.Tests
{
    public class EncerramentoTests
    {
        /// <summary>A processed order whose contract item got its equipment (as the delivery gives it).</summary>
        static NegocioEntity Entregue()
        {
            // The generated order is processed and then read back. The code below relies on the
            // stored id_contrato, documento and id_operacao.
            var negocio = NegocioTests.NovoPedido(out _);
            Pedido.Ok(new NegocioController().Process(negocio));
            negocio = new NegocioController().RetriveByID(negocio);
            Guid basico = Guid.NewGuid(), ativo = Guid.NewGuid();
            // Equipment is written directly: a base object whose serial is 'NS-' followed by its
            // code, then an active object tied to the order's contract.
            Pedido.Sql("INSERT INTO servicos.objetosservicosbase (objetoservicobase, codigo, numero_serie) VALUES (@p0, @p1, 'NS-' || @p1)", basico, "EQ" + Pedido.Codigo());
            Pedido.Sql("INSERT INTO servicos.objetosservicos (objetoservico, objetoservicobase, id_contrato, precocompra, data_cadastro, situacao) VALUES (@p0, @p1, @p2, 0, now(), 1)", ativo, basico, negocio.id_contrato);
            // The UPDATE sets the equipment on every item of the contract. The order has one item,
            // as the count of 1 in the Nova Entrega test shows.
            Pedido.Sql("UPDATE financas.itenscontratos SET objetoservico_id = @p0 WHERE contrato = @p1", ativo, negocio.id_contrato);
            // The business type is looked up by the order's operation id and attached to the
            // entity before it is returned.
            negocio.AreaNegocio = new AreaNegocioController().RetriveOne(x => x.proposta_operacao == negocio.id_operacao);
            return negocio;
        }

        [Fact]
        public void EncerrarFromTheOrderGeneratesThePickupDocumentsAndUndoesThem()
        {
            var negocio = Entregue();
            var form = new EncerramentoFromOriginal(negocio.ShallowCopyEntity());
            bool gerou = false;
            // Windows other than the closing form return true and are left to the watcher. The
            // closing form is ticked repeatedly. The first time its tree list shows exactly one
            // node, Gerar is clicked later from the message loop, and gerou stops a second click
            // on later ticks.
            var seen = Dialogs.Run(() => form.CallForm(false, false, true), f =>
            {
                if (f != form) return true;
                if (!gerou && Screens.Of<DevExpress.XtraTreeList.TreeList>(form).Single().Nodes.Count == 1)
                {
                    gerou = true;
                    Screens.Later(form, Screens.Of<SimpleButton>(form).First(b => b.Text == "&Gerar").PerformClick);
                }
                return false;
            });
            // Dialogs.Run returns the texts of the message boxes it saw, and the success message
            // must be among them.
            Assert.Contains(seen, s => s.Contains("Encerramento Gerado com sucesso!"));

            var controller = new EncerramentoController();
            // The closing document is found through documento_origem, which equals the order's
            // documento, and is then read again by its id.
            var encerramento = controller.RetriveByID(new NegocioEntity { documento = controller.RetriveOne(x => x.documento_origem == negocio.documento).documento });
            // Rows are cells joined by " | ". Matching numero followed by a space therefore keeps
            // number 12 from matching a row that starts with 123.
            Assert.Contains(Pedido.Rows(Pedido.Open<EncerramentoViewBrowser>()), r => r.StartsWith(encerramento.numero + " "));
            Pedido.Ok(controller.Process(encerramento));
            // Processing must create exactly one service-order object with
            // situacao_entregaretirada = 1. It is linked through the service order's negocio_id to
            // the closing document.
            Assert.Equal(1L, Pedido.Sql("SELECT count(*) FROM servicos.ordensservicosobjetosservicos o JOIN servicos.ordensservicos os ON os.ordemservico = o.ordemservico_id WHERE os.negocio_id = @p0 AND o.situacao_entregaretirada = 1", encerramento.documento));
            // A second Process on the same closing is refused with this message.
            Assert.Equal("Os documentos deste encerramento já foram gerados", controller.Process(encerramento).Mensagem);
            Pedido.Ok(controller.DesProcess(encerramento));
            // DesProcess removes the service orders it generated, leaving 0. Only then is the
            // closing deleted.
            Assert.Equal(0L, Pedido.Sql("SELECT count(*) FROM servicos.ordensservicos WHERE negocio_id = @p0", encerramento.documento));
            Pedido.Ok(controller.Delete(encerramento));
        }

        [Fact]
        public void NovaEntregaAddsItsItemsToTheContractOfItsOrder()
        {
            var negocio = Entregue();
            // The addendum as NegocioController.AditivoContrato builds it from the original order.
            var aditivo = new NegocioController().RetriveOne(x => x.documento == negocio.documento);
            // A new documento makes this a separate document, while the original id_contrato is
            // kept so its items join the same contract.
            aditivo.documento = Guid.NewGuid();
            aditivo.id_contrato = negocio.id_contrato;
            aditivo.aditivo = true;
            // Number and funnel state are cleared before the insert. The reread on the next lines
            // supplies the number that the browser row is matched on.
            aditivo.numero = null;
            aditivo.estadofunil = null;
            aditivo.Proposta.EnderecoEntrega = NegocioTests.Endereco(Dalnovio.Feature.InformacaoAdicional.TipoEndereco.Entrega);
            aditivo.Proposta.EnderecoCobranca = NegocioTests.Endereco(Dalnovio.Feature.InformacaoAdicional.TipoEndereco.Cobranca);
            Pedido.Ok(new NegocioController().Insert(aditivo));
            aditivo = new NegocioController().RetriveByID(aditivo);
            // Single also asserts that the original order has exactly one item; its offer is
            // reused for the addendum's line.
            var oferta = (Guid)new NegocioController().GetItens(negocio).Single().linha_object;
            Pedido.Ok(new PropostaItemOfertaController().Insert(NegocioTests.Linha(aditivo, oferta, 1, 70)));
            Assert.Contains(Pedido.Rows(Pedido.Open<NegocioNovaEntregaViewBrowser>()), r => r.StartsWith(aditivo.numero + " "));

            Pedido.Ok(new NegocioController().Process(aditivo));
            // The original contract's one item plus the addendum's one item gives 2.
            Assert.Equal(2L, Pedido.Sql("SELECT count(*) FROM financas.itenscontratos WHERE contrato = @p0", negocio.id_contrato));
            Pedido.Ok(new NegocioController().Desprocess(aditivo));
            // Unprocessing the addendum takes its item back out, returning the count to 1.
            Assert.Equal(1L, Pedido.Sql("SELECT count(*) FROM financas.itenscontratos WHERE contrato = @p0", negocio.id_contrato));
        }
    }
}
