// The registers of the Logística page: Serviço Técnico, Operação, Veículo (Viagem group) and the label
// layouts of Etiquetas e Códigos de Barra > Configurações.
using System;
using System.Linq;
using Dalnovio.API;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Feature.OperacaoOrdemServico;
using Dalnovio.Feature.OrdemServico;
using Dalnovio.Feature.Relatorios;
using Dalnovio.Feature.Screens.Produto.Tests;
using Dalnovio.Feature.Veiculo;
using Dalnovio.Framework.Yoda;
using Xunit;

namespace Dalnovio.Feature.Screens.Logistica.Tests
{
    public class CadastrosTests
    {
        public static readonly Guid Empresa = Guid.Parse("6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a02");

        public CadastrosTests() { Dados.Login(); }

        public static void Ok(APIResultSet resultado) => Assert.True(resultado.Codigo == "OK", resultado.Mensagem);

        public static VeiculoEntity Veiculo()
        {
            var veiculo = new VeiculoEntity { veiculo = Guid.NewGuid(), codigo = Tela.Codigo("V"), placa = Tela.Codigo("P"), ano = 2020, modelo = "Caminhão baú", empresa = Empresa };
            Ok(new VeiculoController().Insert(veiculo));
            return veiculo;
        }

        [Fact]
        public void ServicoTecnicoIsSavedListedChangedAndDeletedAndItsCodeIsUnique()
        {
            var controller = new ServicoTecnicoController();
            var servico = new ServicoTecnicoEntity { servicotecnico = Guid.NewGuid(), codigo = Tela.Codigo("ST"), descricao = "Troca de rodízios", valor = 80 };
            Ok(controller.Insert(servico));
            var linha = Tela.Linhas(Tela.Abre("Logística", "Ordem de Serviço", "Serviço Técnico")).Single(l => l.Contains(servico.codigo));
            Assert.Contains("Troca de rodízios", linha);
            Assert.Equal("Já existe um serviço técnico com o código " + servico.codigo,
                controller.Insert(new ServicoTecnicoEntity { servicotecnico = Guid.NewGuid(), codigo = servico.codigo, descricao = "Outro" }).Mensagem);
            servico.valor = 95.5;
            Ok(controller.Update(servico));
            Assert.Equal(95.5, controller.RetriveByID(servico).valor);
            Ok(controller.Delete(servico));
            Assert.Equal("Serviço técnico não encontrado", controller.Delete(servico).Mensagem);
        }

        [Fact]
        public void OperacaoIsSavedWithTheNextCodeListedChangedAndDeleted()
        {
            var controller = new OperacaoOrdemServicoController();
            var operacao = new OperacaoOrdemServicoEntity { operacaoordemservico = Guid.NewGuid(), descricao = "Entrega expressa" };
            var resultado = controller.Insert(operacao);
            Ok(resultado);
            Assert.Matches("^[0-9]+$", resultado.Mensagem);
            Assert.Contains(Tela.Linhas(Tela.Abre("Logística", "Ordem de Serviço", "Operação")),
                l => l.Contains("Entrega expressa"));
            operacao = controller.RetriveByID(operacao);
            operacao.descricao = "Entrega agendada";
            Ok(controller.Update(operacao));
            Assert.Equal("Entrega agendada", controller.RetriveByID(operacao).descricao);
            Ok(controller.Delete(operacao));
            Assert.Equal("Operação não encontrada", controller.Delete(operacao).Mensagem);
        }

        [Fact]
        public void VeiculoIsSavedListedChangedAndDeletedAndRefusedWithoutPlateOrWithAPlateInUse()
        {
            var controller = new VeiculoController();
            var veiculo = Veiculo();
            var linha = Tela.Linhas(Tela.Abre("Logística", "Viagem", "Veículo")).Single(l => l.Contains(veiculo.codigo));
            Assert.Contains(veiculo.placa, linha);
            Assert.Equal("A Placa é obrigatória", controller.Insert(new VeiculoEntity { veiculo = Guid.NewGuid(), codigo = Tela.Codigo("V"), empresa = Empresa }).Mensagem);
            Assert.Equal("Já existe um veículo com este código ou placa",
                controller.Insert(new VeiculoEntity { veiculo = Guid.NewGuid(), codigo = Tela.Codigo("V"), placa = veiculo.placa.ToLower(), empresa = Empresa }).Mensagem);
            veiculo.modelo = "Munck";
            Ok(controller.Update(veiculo));
            Assert.Equal("Munck", controller.RetriveByID(veiculo).modelo);
            Ok(controller.Delete(veiculo));
            Assert.Null(Tela.Sql("select placa from estoque.veiculos where veiculo = @p0", veiculo.veiculo));
        }

        [Fact]
        public void LayoutDeEtiquetaIsSavedChangedAndDeletedButNotTheDefaultVolumeLabel()
        {
            var controller = new LayoutEtiquetaController();
            var layout = new LayoutEtiquetaEntity { etiquetalayout = Guid.NewGuid(), codigo = Tela.Codigo("ET"), descricao = "Etiqueta de volume", id_relatorio = 7 };
            Ok(controller.Insert(layout, FinalidadeLayoutEtiqueta.Volume));
            Assert.Equal((int)FinalidadeLayoutEtiqueta.Volume, Tela.Sql("select finalidade from ns.etiquetaslayouts where etiquetalayout = @p0", layout.etiquetalayout));
            Assert.Equal("Já existe um layout de etiqueta com o código " + layout.codigo,
                controller.Insert(new LayoutEtiquetaEntity { etiquetalayout = Guid.NewGuid(), codigo = layout.codigo, descricao = "Outra" }, FinalidadeLayoutEtiqueta.Volume).Mensagem);
            layout.descricao = "Volume 10x15";
            layout.finalidade = FinalidadeLayoutEtiqueta.Volume;
            Ok(controller.Update(layout));
            Assert.Equal("Volume 10x15", controller.RetriveByID(layout).descricao);
            // Configurações: the layout chosen as the volume label is kept in ns.configuracoes.
            using (var configuracoes = new ConfiguracoesEtiqueta())
                Tela.Todos(configuracoes).OfType<DevExpress.XtraEditors.SearchLookUpEdit>().Single().EditValue = layout.codigo;
            Assert.Equal(layout.etiquetalayout.ToString(), new ConfiguracoesController().RetornaConfigEtiquetaDeVolumePadrao().valor);
            Assert.Equal("O layout é a etiqueta de volume padrão e não pode ser excluído", controller.Delete(layout).Mensagem);
            Tela.Sql("delete from ns.configuracoes where aplicacao = 6 and campo = 999 and valor = @p0", layout.etiquetalayout.ToString());
            Ok(controller.Delete(layout));
        }
    }
}
