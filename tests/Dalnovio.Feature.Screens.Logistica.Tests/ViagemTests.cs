// Viagem: a trip with its service order (whose items become the trip's equipment slots) and crew,
// listed, changed, the order rescheduled off it, deleted; the loading (Romaneio) of an equipment, the
// vehicle's exit and entry starting and ending the trip, and the route panel showing the trip.
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dalnovio.API;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.OrdemExpedicao;
using Dalnovio.Feature.OrdemServico;
using Dalnovio.Feature.Screens.Produto.Tests;
using Dalnovio.Feature.Viagem;
using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using TestSupport;
using Xunit;

namespace Dalnovio.Feature.Screens.Logistica.Tests
{
    public class ViagemTests
    {
        public ViagemTests() { Dados.Login(); }

        static ViagemEntity Viagem(Guid veiculo, OrdemServicoObjetoServicoEntity item)
        {
            // km_inicial 1200 is the floor the km_final checks compare against.
            var viagem = new ViagemEntity { viagem = Guid.NewGuid(), veiculo_id = veiculo, data = DateTime.Today, km_inicial = 1200 };
            CadastrosTests.Ok(new ViagemController().Insert(viagem));
            // Linking the service order to the trip creates one equipment slot for each of its
            // items.
            CadastrosTests.Ok(new ViagemOrdemServicoController().Insert(new ViagemOrdemServicoEntity { viagemordemservico = Guid.NewGuid(), viagem_id = viagem.viagem, ordemservico_id = item.ordemservico_id }));
            // Reloaded so fields the back-end fills, such as codigo, are present.
            return new ViagemController().RetriveByID(viagem);
        }

        /// <summary>Registrar of the vehicle movement dialog, as it sends the movement (the exit two hours before the entry).</summary>
        static APIResultSet Movimento(Guid veiculo, Guid viagem, SinalMovimentoVeiculo sinal)
        {
            // The exit is dated two hours before now and the entry now, so the exit always comes
            // first in date order. Ids go as strings, as the dialog sends them.
            using (var controller = new APIController())
                return controller.ExecuteAPI(new MovimentoVeiculoNovoAPI
                {
                    movimentoveiculo = Guid.NewGuid().ToString(), veiculo = veiculo.ToString(), data = DateTime.Now.AddHours(sinal == SinalMovimentoVeiculo.Saida ? -2 : 0), sinal = sinal, viagem = viagem.ToString(),
                    usuario = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Id.ToString()
                });
        }

        [Fact]
        public void ViagemIsSavedWithItsOrderAndCrewListedChangedAndDeletedAfterTheOrderIsRescheduled()
        {
            var item = Dados.Ordem();
            var viagem = Viagem(CadastrosTests.Veiculo().veiculo, item);
            var os = new OrdemServicoController().RetriveByID(new OrdemServicoEntity { ordemservico = item.ordemservico_id });
            // The order shows the trip's code once it is linked.
            Assert.Equal(viagem.codigo, os.codigos_viagens);
            // The trip has one slot, and it carries the item's product.
            Assert.Equal(item.produto_id, new Dalnovio.Feature.Viagem.ViagemAtivoBaseController().RetriveAll(s => s.viagem == viagem.viagem).Single().produto);

            var equipe = new ViagemEquipeController();
            // A second person marked as driver on the same trip is refused.
            CadastrosTests.Ok(equipe.Insert(new ViagemEquipeEntity { viagemequipe = Guid.NewGuid(), viagem_id = viagem.viagem, pessoa_id = Dados.Cliente(), motorista = true }));
            Assert.Equal("A viagem já tem um motorista",
                equipe.Insert(new ViagemEquipeEntity { viagemequipe = Guid.NewGuid(), viagem_id = viagem.viagem, pessoa_id = Dados.Cliente(), motorista = true }).Mensagem);
            // The trip browser's rows show the order's number.
            Assert.Contains(Tela.Linhas(Tela.Abre("Logística", "Viagem", "Viagem")), l => l.Contains(os.numero));

            viagem.km_final = 1000;
            // km_final 1000 is below km_inicial 1200 and is refused; 1350 is saved and read back.
            Assert.Equal("A quilometragem final não pode ser menor que a inicial", new ViagemController().Update(viagem).Mensagem);
            viagem.km_final = 1350;
            CadastrosTests.Ok(new ViagemController().Update(viagem));
            Assert.Equal(1350m, new ViagemController().RetriveByID(viagem).km_final);

            // Rescheduling takes the order off the trip and clears its trip codes; the trip can
            // then be deleted.
            CadastrosTests.Ok(new OrdemServicoController().Reagendar(os));
            Assert.Null(new OrdemServicoController().RetriveByID(os).codigos_viagens);
            CadastrosTests.Ok(new ViagemController().Delete(viagem));
            Assert.Null(new ViagemController().RetriveByID(new ViagemEntity { viagem = viagem.viagem }));
        }

        [Fact]
        public void RomaneioLoadsTheEquipmentAndTheVehicleExitAndEntryStartAndEndTheTripShownOnTheRoutePanel()
        {
            var veiculo = CadastrosTests.Veiculo();
            // Without equipment on the item, the slot starts empty for loading.
            var item = Dados.Ordem(comEquipamento: false);
            var viagem = Viagem(veiculo.veiculo, item);
            // Route panel rows are keyed by the service order item's id.
            var painel = new PainelRotaController().RetriveAll(p => p.id == item.ordemservicoobjetoservico).Single();
            Assert.Equal(viagem.codigo, painel.viagem);
            Assert.Equal(veiculo.placa, painel.placa);

            var slot = new Dalnovio.Feature.Viagem.ViagemAtivoBaseController().RetriveAll(s => s.viagem == viagem.viagem).Single();
            var equipamento = Dados.Equipamento(item.produto_id.Value);
            // Equipment of another product is refused for the slot.
            slot.objetoservicobase = Dados.Equipamento(Dados.Produto());
            Assert.Equal("O equipamento não é do produto deste item da viagem", new Dalnovio.Feature.Viagem.ViagemAtivoBaseController().Update(slot).Mensagem);
            slot.objetoservicobase = equipamento;
            // Loading the right equipment sets its situacao to 10, and after that the trip cannot
            // be deleted.
            CadastrosTests.Ok(new Dalnovio.Feature.Viagem.ViagemAtivoBaseController().Update(slot));
            Assert.Equal(10, Tela.Sql("select situacao from servicos.objetosservicosbase where objetoservicobase = @p0", equipamento));
            Assert.Equal("A viagem já tem equipamentos embarcados", new ViagemController().Delete(viagem).Mensagem);

            // The exit starts the trip, and a second exit in a row is refused.
            CadastrosTests.Ok(Movimento(veiculo.veiculo, viagem.viagem, SinalMovimentoVeiculo.Saida));
            Assert.Equal("O último movimento deste veículo já foi uma Saída.", Movimento(veiculo.veiculo, viagem.viagem, SinalMovimentoVeiculo.Saida).Mensagem);
            Assert.Equal(SituacaoViagem.EmAndamento, new ViagemController().RetriveByID(viagem).situacao);
            // The entry ends the trip.
            CadastrosTests.Ok(Movimento(veiculo.veiculo, viagem.viagem, SinalMovimentoVeiculo.Entrada));
            Assert.Equal(SituacaoViagem.Encerrada, new ViagemController().RetriveByID(viagem).situacao);
            // Sorted by date, the exit comes first and the entry last, since the exit is dated two
            // hours earlier.
            var movimentos = new MovimentoVeiculoController().RetriveAll(m => m.veiculo == veiculo.veiculo).OrderBy(m => m.data).ToList();
            // Only the vehicle's latest movement can be deleted: the exit is refused, the entry is
            // removed, and the trip goes back to EmAndamento.
            Assert.Equal("Só é possível excluir o último movimento do veículo", new MovimentoVeiculoController().Delete(movimentos.First()).Mensagem);
            CadastrosTests.Ok(new MovimentoVeiculoController().Delete(movimentos.Last()));
            Assert.Equal(SituacaoViagem.EmAndamento, new ViagemController().RetriveByID(viagem).situacao);
        }

        /// <summary>Types the value into the Romaneio's lookup of that name and presses Enter, as the scanner does.</summary>
        static void Bipa(Form romaneio, string nome, object valor)
        {
            // Single requires exactly one lookup of that Name on the form.
            var campo = Tela.Todos(romaneio).OfType<GridLookUpEdit>().Single(c => c.Name == nome);
            campo.EditValue = valor;
            // OnKeyDown is protected on Control, so reflection calls it with Enter, raising
            // KeyDown as a real key press does.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(campo, new object[] { new KeyEventArgs(Keys.Enter) });
        }

        [Fact]
        public void RomaneioLabelOfAnEquipmentAlreadyLoadedIsRefusedAndLeavesTheOtherSlotFree()
        {
            var item = Dados.Ordem(comEquipamento: false);
            // A second item of the same product, so the trip gets two slots.
            CadastrosTests.Ok(new OrdemServicoObjetoServicoController().Insert(new OrdemServicoObjetoServicoEntity { ordemservicoobjetoservico = Guid.NewGuid(), ordemservico_id = item.ordemservico_id, produto_id = item.produto_id }));
            var viagem = Viagem(CadastrosTests.Veiculo().veiculo, item);
            var ra = Guid.Parse(ExpedicaoTests.GerarRa(item.ordemservico_id).Mensagem);
            var equipamento = Dados.Equipamento(item.produto_id.Value);
            // The equipment is separated on the RA before it is loaded.
            Assert.NotNull(new FinalizarSeparacaoController().SeparaAtivo(new Dalnovio.Feature.Produto.BaseAtivoController().RetriveByID(new Dalnovio.Feature.Produto.BaseAtivoEntity { objetoservicobase = equipamento }),
                new FinalizarSeparacaoController().RetriveAll(x => x.ra == ra), true));
            // The equipment is loaded on the first slot; its user is written to the RA's history.
            var slot = new Dalnovio.Feature.Viagem.ViagemAtivoBaseController().RetriveAll(s => s.viagem == viagem.viagem).First();
            slot.objetoservicobase = equipamento;
            CadastrosTests.Ok(new Dalnovio.Feature.Viagem.ViagemAtivoBaseController().Update(slot));
            // count(*) comes back as a 64-bit integer, hence 1L.
            Assert.Equal(1L, Tela.Sql("select count(*) from estoque.ra_historicos where ra = @p0 and historico = 'Equipamento embarcado na viagem'", ra));

            // Then its label is scanned: the back-end refuses it for the other slot, which stays free.
            var romaneio = new Romaneio(viagem);
            // Collects the texts of every dialog shown while the user and then the volume are
            // scanned.
            var vistas = Dialogs.Run(() =>
            {
                Bipa(romaneio, "usuario", "ADMIN");
                // The scanned volume is the one the RA item holding the equipment carries.
                Bipa(romaneio, "volume", Tela.Sql("select volume from estoque.ra_itens where objetoservicobase = @p0", equipamento).ToString());
            });
            Assert.Contains(vistas, v => v.EndsWith("Este item já foi embarcado!"));
            var codigo = (string)Tela.Sql("select codigo from servicos.objetosservicosbase where objetoservicobase = @p0", equipamento);
            // The equipment's code appears on exactly one Romaneio row, its first slot.
            Assert.Single(Tela.Linhas(romaneio), l => l.Contains(codigo));
            romaneio.Dispose();
        }

        [Fact]
        public void ViagemEditShowsTheCompanyVehicleForEstabelecimentoAndKeepsItWhenTheTypeIsCleared()
        {
            // Collects the Veículo item's visibility before and after the trip type is cleared.
            var vistos = new System.Collections.Generic.List<LayoutVisibility>();
            Tela.Edita(new ViagemViewEdit(), new ViagemEntity { viagem = Guid.NewGuid() }, (f, tela) =>
            {
                // Looks up the layout item again on each call, so each reading is current.
                Func<LayoutVisibility> veiculo = () => Tela.Todos(f).OfType<LayoutControl>().SelectMany(l => l.Items.OfType<LayoutControlItem>()).First(i => i.Text == "Veículo").Visibility;
                vistos.Add(veiculo());
                ((BaseEdit)Tela.Campo(f, "Forma de Viagem")).EditValue = null;
                vistos.Add(veiculo());
            });
            // Veículo is shown both before and after the type is cleared.
            Assert.Equal(new[] { LayoutVisibility.Always, LayoutVisibility.Always }, vistos.ToArray());
        }
    }
}
