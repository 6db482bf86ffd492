// Ordem de Serviço: the order and its items saved, listed, changed and deleted; concluding it once its
// items are confirmed, undoing that, rescheduling; its NF-e; billing its freight by RPS/DPS or by invoice.
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnovio.Feature.OrdemServico;
using Dalnovio.Feature.Screens.Produto.Tests;
using Dalnovio.Framework.Yoda;
using TestSupport;
using Xunit;
using static Dalnovio.Feature.Screens.Logistica.Tests.CadastrosTests;

namespace Dalnovio.Feature.Screens.Logistica.Tests
{
    public class OrdemServicoTests
    {
        public OrdemServicoTests() { Dados.Login(); }

        /// <summary>
        /// Reloads the order by id; after deletion this returns null.
        /// </summary>
        public static OrdemServicoEntity Os(Guid id) => new OrdemServicoController().RetriveByID(new OrdemServicoEntity { ordemservico = id });

        [Fact]
        public void OrdemServicoIsSavedListedChangedAndDeletedAndRefusedWithoutClientOrItemProduct()
        {
            var controller = new OrdemServicoController();
            // The order is reloaded to get the fields the back-end fills, such as numero and the
            // category's description.
            var os = Os(Dados.Ordem().ordemservico_id);
            // Each row is split on " | " and must hold a whole cell equal to the number, so a
            // number inside a longer one (12 within 112) does not match; Single demands exactly
            // one such row.
            var linha = Tela.Linhas(Tela.Abre("Logística", "Ordem de Serviço", "Ordem de Serviço")).Single(l => l.Split(new[] { " | " }, StringSplitOptions.None).Contains(os.numero));
            Assert.Contains("Preliminar", linha);
            // Dados.Ordem's default tipo 0 picks the category described as Entrega.
            Assert.Equal("Entrega", os.os_categoria_descricao);
            // An order without cliente_id is refused even with an establishment and a category.
            Assert.Equal("O cliente da ordem de serviço não foi informado",
                controller.Insert(new OrdemServicoEntity { ordemservico = Guid.NewGuid(), estabelecimento_id = os.estabelecimento_id, os_categoria = os.os_categoria }).Mensagem);
            // An item with no product is refused.
            Assert.Equal("O produto do item não foi informado",
                new OrdemServicoObjetoServicoController().Insert(new OrdemServicoObjetoServicoEntity { ordemservicoobjetoservico = Guid.NewGuid(), ordemservico_id = os.ordemservico }).Mensagem);
            os.observacao = "Portão dos fundos";
            Ok(controller.Update(os));
            Assert.Equal("Portão dos fundos", Os(os.ordemservico).observacao);
            // Deleting works here because the order is still Preliminar.
            Ok(controller.Delete(os));
            Assert.Null(Os(os.ordemservico));
        }

        [Fact]
        public void ServicoTecnicoIsDoneOnAnItemOfTheOrderAndCannotBeDeletedWhileInUse()
        {
            // A technical service worth 60 that the order's item will use.
            var tecnico = new ServicoTecnicoEntity { servicotecnico = Guid.NewGuid(), codigo = Tela.Codigo("ST"), descricao = "Solda", valor = 60 };
            Ok(new ServicoTecnicoController().Insert(tecnico));
            var item = Dados.Ordem();
            var controller = new OrdemServicoItemController();
            var servico = new OrdemServicoItemEntity
            {
                ordemservicoitem = Guid.NewGuid(), servicotecnico = tecnico.servicotecnico, ordemservico = item.ordemservico_id, valortotal = 60,
                ordemservicoobjetoservico = item.ordemservicoobjetoservico
            };
            // The service is tied both to the order and to its equipment item.
            Ok(controller.Insert(servico));
            // While the order uses it, the technical service cannot be deleted.
            Assert.Equal("O serviço técnico está em uso em ordens de serviço", new ServicoTecnicoController().Delete(tecnico).Mensagem);
            servico.valortotal = 75;
            Ok(controller.Update(servico));
            // The update is stored: reading it back gives 75.
            Assert.Equal(75m, controller.RetriveByID(servico).valortotal);
            Ok(controller.Delete(servico));
            // With its use on the order deleted, the technical service can now be deleted.
            Ok(new ServicoTecnicoController().Delete(tecnico));
        }

        [Fact]
        public void AtributoManutencaoEditShowsTheActionAndDescriptionOnItsFieldsAndTheCurrentComponentReadOnly()
        {
            string acao = null, descricao = null;
            // Starts true so that the false asserted below can only come from the field read in
            // the callback.
            bool componente = true;
            // Opens the edit view on the entity and runs the callback while the form is up; the
            // values are captured for the asserts after it closes.
            Tela.Edita(new AtributoManutencaoViewEdit(), new AtributoManutencaoEntity { acao = AcaoManutencao.Reparado, descricao = "Correia frouxa" }, (f, tela) =>
            {
                acao = Tela.Campo(f, "Ação").Text;
                descricao = Tela.Campo(f, "Descrição").Text;
                componente = Tela.Campo(f, "Componente").Enabled;
            });
            Assert.Equal("Reparado", acao);
            Assert.Equal("Correia frouxa", descricao);
            // The Componente field is disabled.
            Assert.False(componente);
        }

        [Fact]
        public void ConcluirNeedsTheItemsConfirmedAndIsUndoneAndReagendarNeedsATrip()
        {
            var controller = new OrdemServicoController();
            var item = Dados.Ordem();
            var os = Os(item.ordemservico_id);
            // Closing is refused while an item has no delivery or pick-up confirmation, and
            // rescheduling is refused when the order is on no trip.
            Assert.Equal("Existem itens da ordem de serviço sem confirmação de entrega ou retirada", controller.Close(os).Mensagem);
            Assert.Equal("A ordem de serviço não está em nenhuma viagem", controller.Reagendar(os).Mensagem);
            // Confirms the item and saves it, which is what lets Close succeed.
            item.situacao_entregaretirada = SituacaoViagemAtivoBase.Sim;
            Ok(new OrdemServicoObjetoServicoController().Update(item));
            Ok(controller.Close(os));
            // Reloaded so os holds the stored Encerrada state used by the refusals below.
            os = Os(os.ordemservico);
            Assert.Equal(SituacaoOrdemServico.Encerrada, os.situacao);
            // Closing the order sets its equipment's situacao to 5.
            Assert.Equal(5, Tela.Sql("select situacao from servicos.objetosservicosbase where objetoservicobase = @p0", item.objetoservicobase_id));
            Assert.Equal("A ordem de serviço Encerrada não pode ser alterada", controller.Close(os).Mensagem);
            // Only Preliminar orders can be deleted.
            Assert.Equal("Só é possível excluir uma ordem de serviço Preliminar", controller.Delete(os).Mensagem);
            // Undoing the close returns the order to Preliminar, and a second undo is refused.
            Ok(controller.DesfazerBaixa(os));
            Assert.Equal(SituacaoOrdemServico.Preliminar, Os(os.ordemservico).situacao);
            Assert.Equal("Só é possível desfazer a baixa de uma ordem de serviço Encerrada", controller.DesfazerBaixa(os).Mensagem);
        }

        [Fact]
        public void NFeIsGeneratedForTheItemsChosenOnlyWhenTheBusinessTypeIssuesIt()
        {
            var controller = new OrdemServicoController();
            var os = Os(Dados.Ordem().ordemservico_id);
            // Dialogs.Run returns the texts of the dialogs shown; before crianota is set on the
            // business operation, GeraDANFE only shows this message.
            Assert.Contains(Dialogs.Run(() => controller.GeraDANFE(os)), t => t.EndsWith("Configuração para emissão de NFe não habilitada no tipo de negócio."));
            // Sets crianota on the operation of the order's negocio, the one Dados.Pedido created.
            Tela.Sql("update crm.negociosoperacoes set crianota = true where proposta_operacao = (select id_operacao from crm.negocios where documento = @p0)", os.negocio_id);
            Assert.False(controller.PossuiNFeGerada(os));
            // Generating marks the order as having an NF-e, which was false just before.
            Assert.Contains(GerarNFe(os), t => t.EndsWith("Geração de NFe concluída com sucesso."));
            Assert.True(controller.PossuiNFeGerada(os));
        }

        /// <summary>Gerar NFe: the item selection opens with every item chosen and Processar is clicked.
        /// Returns the messages seen.</summary>
        public static List<string> GerarNFe(OrdemServicoEntity os)
        {
            // Makes sure Processar is clicked once even if the callback runs again for the same
            // selection window.
            bool processado = false;
            return Dialogs.Run(() => new OrdemServicoController().GeraDANFE(os), janela =>
            {
                // Windows other than the item selection get true; only the selection gets the
                // click.
                if (!(janela is SelecaoEmissaoDanfe)) return true;
                // BeginInvoke posts the click to the window's message loop, so it runs after the
                // callback returns and the dialog is up.
                if (!processado) janela.BeginInvoke((Action)(() => Tela.Todos(janela).OfType<DevExpress.XtraEditors.SimpleButton>().Single(b => b.Text == "Processar").PerformClick()));
                processado = true;
                return false;
            });
        }

        [Fact]
        public void FreteIsBilledOnceByRpsOrByInvoiceAndNotWithoutValue()
        {
            var controller = new OrdemServicoController();
            // An order whose freight is 150.
            var os = Os(Dados.Ordem(frete: 150).ordemservico_id);
            Ok(controller.FaturarFreteComRPS(os));
            Assert.Equal("Faturado", Os(os.ordemservico).status_faturamento);
            // The title's value is read through the RPS fiscal document linked to the order and
            // must equal the 150 freight.
            Assert.Equal(150m, Convert.ToDecimal(Tela.Sql("select t.valor from financas.titulos t join ns.df_docfis d on d.id = t.id_docfis where d.id_documento_vinculado = @p0 and d.modelo = 'RPS'", os.ordemservico)));
            // After RPS billing, billing by invoice is refused: freight is billed once.
            Assert.Equal("O frete desta ordem de serviço já foi faturado", controller.GerarFatura(os).Mensagem);

            var outra = Os(Dados.Ordem(frete: 80).ordemservico_id);
            Ok(controller.GerarFatura(outra));
            // Billing by invoice makes a linked fiscal document of modelo FAT.
            Assert.Equal("FAT", Tela.Sql("select modelo from ns.df_docfis where id_documento_vinculado = @p0", outra.ordemservico));
            // An order with the default freight of 0 cannot be billed by RPS.
            Assert.Equal("A ordem de serviço não tem valor de frete", controller.FaturarFreteComRPS(Os(Dados.Ordem().ordemservico_id)).Mensagem);
        }
    }
}
