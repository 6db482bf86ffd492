// The registers of the Logística page: Serviço Técnico, Operação, Veículo (Viagem group) and the label
// layouts of Etiquetas e Códigos de Barra > Configurações.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Dalnovio.API;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Feature.OperacaoOrdemServico;
using Dalnovio.Feature.OrdemServico;
using Dalnovio.Feature.Relatorios;
using Dalnovio.Feature.Screens.Produto.Tests;
using Dalnovio.Feature.Veiculo;
using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using TestSupport;
using Xunit;

namespace Dalnovio.Feature.Screens.Logistica.Tests
{
    /// <summary>
    /// Register tests run against the database through the controllers and the opened screens. Each
    /// record gets a fresh code from Tela.Codigo, and each test removes what it can before it ends.
    /// </summary>
    public class CadastrosTests
    {
        /// <summary>
        /// Every vehicle these tests create belongs to this company. The other test classes reach
        /// it, Ok and Veiculo through a using static import.
        /// </summary>
        public static readonly Guid Empresa = Guid.Parse("6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a02");

        /// <summary>
        /// xUnit builds a new instance for every test, so the login runs before each one.
        /// </summary>
        public CadastrosTests() { Dados.Login(); }

        /// <summary>
        /// The result's Mensagem is the failure text, so a refused save shows its reason in the
        /// test output.
        /// </summary>
        public static void Ok(APIResultSet resultado) => Assert.True(resultado.Codigo == "OK", resultado.Mensagem);

        /// <summary>
        /// Inserts a vehicle with fresh code and plate and fails the test unless the insert
        /// succeeds. ViagemTests reuses it.
        /// </summary>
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
            // Listed rows hold HTML, so the accented description is expected in its encoded form.
            Assert.Contains(System.Net.WebUtility.HtmlEncode("Troca de rodízios"), linha);
            // A second service with an existing code is refused, and the message names that code.
            Assert.Equal("Já existe um serviço técnico com o código " + servico.codigo,
                controller.Insert(new ServicoTecnicoEntity { servicotecnico = Guid.NewGuid(), codigo = servico.codigo, descricao = "Outro" }).Mensagem);
            servico.valor = 95.5;
            Ok(controller.Update(servico));
            Assert.Equal(95.5, controller.RetriveByID(servico).valor);
            Ok(controller.Delete(servico));
            // Deleting a record that is already gone is refused, not treated as success. That
            // makes this line the check that the first delete worked.
            Assert.Equal("Serviço técnico não encontrado", controller.Delete(servico).Mensagem);
        }

        [Fact]
        public void OperacaoIsSavedWithTheNextCodeListedChangedAndDeletedOnItsScreenWhichRefusesOneWithoutDescription()
        {
            var controller = new OperacaoOrdemServicoController();
            var operacao = new OperacaoOrdemServicoEntity { operacaoordemservico = Guid.NewGuid(), descricao = "Entrega expressa" };
            var resultado = controller.Insert(operacao);
            Ok(resultado);
            // No codigo is sent. On success Mensagem carries the generated code, which must be all
            // digits.
            Assert.Matches("^[0-9]+$", resultado.Mensagem);
            var tela = Tela.Abre("Logística", "Ordem de Serviço", "Operação");
            Assert.Contains(Tela.Linhas(tela), l => l.Contains("Entrega expressa"));
            // Re-reading before the update means the stored record is sent. The local object never
            // received the generated code.
            operacao = controller.RetriveByID(operacao);
            operacao.descricao = "Entrega agendada";
            Ok(controller.Update(operacao));
            Assert.Equal("Entrega agendada", controller.RetriveByID(operacao).descricao);

            // On its screen: the listed row, picked, is deleted by the edit view's remove button (the one after Salvar) once the question is answered yes.
            ((GridView)Tela.Todos(tela).OfType<GridControl>().First().MainView).FocusedRowHandle = Tela.Linhas(tela).FindIndex(l => l.Contains("Entrega expressa"));
            // The wait gives the edit view time to load the focused row before its buttons are
            // searched.
            Tela.Espera(1000);
            var salvar = Tela.Todos(tela).OfType<SimpleButton>().First(b => b.Text == "Salvar" && b.Visible);
            // The remove button has no text to match. It is taken by position, as the SimpleButton
            // right after Salvar in the same parent, so reordering those buttons breaks this.
            var botoes = salvar.Parent.Controls.OfType<SimpleButton>().ToList();
            // The dialog handler answers the confirmation with Yes. The assertion checks that the
            // question was among the messages shown.
            Assert.Contains(Dialogs.Run(() => { botoes[botoes.IndexOf(salvar) + 1].PerformClick(); Tela.Espera(1500); }, f => { f.DialogResult = DialogResult.Yes; return false; }),
                t => t.EndsWith("Deseja realmente excluir este registro?"));
            // The screen's delete is confirmed through the controller, which no longer finds the
            // record.
            Assert.Equal("Operação não encontrada", controller.Delete(operacao).Mensagem);

            // A new one (the browser's header button) saved without a description is refused.
            ((SimpleButton)Tela.Todos(tela).OfType<ButtonEdit>().First().Parent.Controls[5]).PerformClick(); Tela.Espera(1000);
            // The line above takes the new-record button as Controls[5] of the search box's
            // parent. The Salvar button found earlier is reused on that blank record.
            salvar.PerformClick(); Tela.Espera(1500);
            Assert.Contains(Tela.Todos(tela).OfType<LabelControl>(), l => l.Text.StartsWith("Inconsistências encontradas."));
            // Null and '' count alike here. The check needs the whole table to hold no
            // description-less operation, not just none from this test.
            Assert.Equal(0L, Tela.Sql("select count(*) from servicos.operacoesordensservicos where coalesce(descricao, '') = ''"));
        }

        [Fact]
        public void VeiculoIsSavedListedChangedAndDeletedAndRefusedWithoutPlateOrWithAPlateInUse()
        {
            var controller = new VeiculoController();
            var veiculo = Veiculo();
            // The vehicle's code must appear in exactly one listed row.
            var linha = Tela.Linhas(Tela.Abre("Logística", "Viagem", "Veículo")).Single(l => l.Contains(veiculo.codigo));
            Assert.Contains(veiculo.placa, linha);
            // A vehicle without a plate is refused with this message, even though its code is new.
            Assert.Equal("A Placa é obrigatória", controller.Insert(new VeiculoEntity { veiculo = Guid.NewGuid(), codigo = Tela.Codigo("V"), empresa = Empresa }).Mensagem);
            Assert.Equal("Já existe um veículo com este código ou placa",
                controller.Insert(new VeiculoEntity { veiculo = Guid.NewGuid(), codigo = Tela.Codigo("V"), placa = veiculo.placa.ToLower(), empresa = Empresa }).Mensagem);
            veiculo.modelo = "Munck";
            Ok(controller.Update(veiculo));
            Assert.Equal("Munck", controller.RetriveByID(veiculo).modelo);
            Ok(controller.Delete(veiculo));
            // No row is left, so the query yields null.
            Assert.Null(Tela.Sql("select placa from estoque.veiculos where veiculo = @p0", veiculo.veiculo));
        }

        [Fact]
        public void LayoutDeEtiquetaIsSavedChangedAndDeletedButNotTheDefaultVolumeLabel()
        {
            var controller = new LayoutEtiquetaController();
            var layout = new LayoutEtiquetaEntity { etiquetalayout = Guid.NewGuid(), codigo = Tela.Codigo("ET"), descricao = "Etiqueta de volume", id_relatorio = 7 };
            // The purpose is passed to Insert as an argument and stored as the enum's int value in
            // the finalidade column.
            Ok(controller.Insert(layout, FinalidadeLayoutEtiqueta.Volume));
            Assert.Equal((int)FinalidadeLayoutEtiqueta.Volume, Tela.Sql("select finalidade from ns.etiquetaslayouts where etiquetalayout = @p0", layout.etiquetalayout));
            Assert.Equal("Já existe um layout de etiqueta com o código " + layout.codigo,
                controller.Insert(new LayoutEtiquetaEntity { etiquetalayout = Guid.NewGuid(), codigo = layout.codigo, descricao = "Outra" }, FinalidadeLayoutEtiqueta.Volume).Mensagem);
            layout.descricao = "Volume 10x15";
            // Insert took the purpose as an argument and never set the entity's field. It is set
            // here so the update sends Volume.
            layout.finalidade = FinalidadeLayoutEtiqueta.Volume;
            Ok(controller.Update(layout));
            Assert.Equal("Volume 10x15", controller.RetriveByID(layout).descricao);
            // Configurações: the layout chosen as the volume label is kept in ns.configuracoes.
            using (var configuracoes = new ConfiguracoesEtiqueta())
                Tela.Todos(configuracoes).OfType<DevExpress.XtraEditors.SearchLookUpEdit>().Single().EditValue = layout.codigo;
            // Setting EditValue of the lookup to the layout's code, with no save click, is enough
            // for the layout's id to be stored as the default volume label.
            Assert.Equal(layout.etiquetalayout.ToString(), new ConfiguracoesController().RetornaConfigEtiquetaDeVolumePadrao().valor);
            // A layout referenced as the default volume label cannot be deleted.
            Assert.Equal("O layout é a etiqueta de volume padrão e não pode ser excluído", controller.Delete(layout).Mensagem);
            // This removes the configuration row the lookup wrote. Afterwards the delete goes
            // through and no default is left pointing at a missing layout.
            Tela.Sql("delete from ns.configuracoes where aplicacao = 6 and campo = 999 and valor = @p0", layout.etiquetalayout.ToString());
            Ok(controller.Delete(layout));
        }

        [Fact]
        public void LayoutDeCodigoDeBarrasListIsOpenedFromConfiguracoesAndASecondOneIsSavedAndListedThere()
        {
            var layout = new LayoutEtiquetaEntity { etiquetalayout = Guid.NewGuid(), codigo = Tela.Codigo("CB"), descricao = "Código de barras do ativo", id_relatorio = 7 };
            // This layout is inserted through the controller so that the list has a known row
            // before anything is typed.
            Ok(new LayoutEtiquetaController().Insert(layout, FinalidadeLayoutEtiqueta.CodigoBarra));
            string codigo = Tela.Codigo("CB");
            // These are filled by the callbacks that run on the UI thread. They are asserted only
            // after Dialogs.Run returns, and failures inside the callbacks are kept in erro.
            List<string> antes = null, depois = null;
            Form configuracoes = null, lista = null;
            DateTime? listada = null;
            Exception erro = null;
            try
            {
                // Configurações' button opens the list as a modal window. Its Shown handler starts the list, pumping messages
                // (DoEvents) on the way, so the window is worked on only a while after its caption shows the rows' count: run
                // inside that handler, the steps would find the list not started yet.
                Dialogs.Run(() => ProgramWindow.Open("Logística", "Etiquetas e Códigos de Barra", "Configurações"), f =>
                {
                    // The handler sees the same windows repeatedly, so the null checks make each
                    // window get handled only once. listada stamps the first time the list's
                    // caption shows a count, and the list is worked on only once that stamp is
                    // over 500 ms old.
                    if (f is ConfiguracoesEtiqueta && configuracoes == null)
                        (configuracoes = f).BeginInvoke(new Action(() =>
                        {
                            // PerformClick returns only when the modal list closes, so
                            // Configurações is closed after the list is done.
                            Tela.Todos(f).OfType<SimpleButton>().Single(b => b.Text == "Layouts de Código de Barras").PerformClick();
                            f.Close();
                        }));
                    else if (lista == null && Regex.IsMatch(f.Text, @"^Layout Código Barra \(\d+\)$") && (listada = listada ?? DateTime.Now) < DateTime.Now.AddMilliseconds(-500))
                        (lista = f).BeginInvoke(new Action(() =>
                        {
                            try
                            {
                                // Rows are read before the new layout is added. They must already
                                // contain the layout inserted above.
                                antes = Tela.Linhas(f);
                                ((SimpleButton)Tela.Todos(f).OfType<ButtonEdit>().First().Parent.Controls[5]).PerformClick(); Tela.Espera(1000);
                                // ButtonEdit derives from TextEdit and is excluded. The first two
                                // plain text fields are taken as code and description, in that
                                // order.
                                var campos = Tela.Todos(f).OfType<TextEdit>().Where(t => !(t is ButtonEdit)).ToList();
                                campos[0].Text = codigo; campos[1].Text = "Etiqueta de patrimônio"; Tela.Espera(1000);
                                // The 2 s wait lets the list refresh before the rows are read
                                // again.
                                Tela.Todos(f).OfType<SimpleButton>().First(b => b.Text == "Salvar").PerformClick(); Tela.Espera(2000);
                                depois = Tela.Linhas(f);
                            }
                            catch (Exception e) { erro = e; }
                            finally { f.Close(); }
                        }));
                    // Only Configurações and the code-bar list get false. Every other window gets
                    // true.
                    return !(f is ConfiguracoesEtiqueta) && !f.Text.StartsWith("Layout Código Barra");
                });
                // erro is checked first, so a failure in a UI step is reported instead of a null
                // antes or depois.
                Assert.Null(erro);
                Assert.Contains(antes, l => l.Contains(layout.codigo));
                Assert.Contains(depois, l => l.Contains(codigo));
                // The layout saved from this list is stored with the CodigoBarra purpose.
                Assert.Equal("Etiqueta de patrimônio", Tela.Sql("select descricao from ns.etiquetaslayouts where codigo = @p0 and finalidade = @p1", codigo, (int)FinalidadeLayoutEtiqueta.CodigoBarra));
            }
            finally { Tela.Sql("delete from ns.etiquetaslayouts where codigo in (@p0, @p1)", layout.codigo, codigo); }
        }
    }
}
