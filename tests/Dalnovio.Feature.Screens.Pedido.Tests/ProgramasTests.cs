// Jobs that start the suite's other programs (looked for beside the running program): run in
// PedidoStart.exe, a test start beside the stand-ins of those programs (stubs/exes).
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using TestSupport;
using Xunit;

namespace Dalnovio.Feature.Screens.Pedido.Tests
{
    /// <summary>
    /// Each test starts PedidoStart.exe and then reads the ".args" file that the started suite
    /// program leaves in the test folder, one line per start.
    /// </summary>
    public class ProgramasTests
    {
        /// <summary>
        /// The folder holds PedidoStart.exe and the ".args" files that Starts reads.
        /// </summary>
        static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>PedidoStart.exe with these arguments: the lines it prints, within two minutes.</summary>
        static string[] Start(params string[] args)
        {
            // The program is run through mono with the arguments joined by spaces, so no argument
            // may itself contain a space.
            var info = new ProcessStartInfo("mono", Path.Combine(Folder, "PedidoStart.exe") + " " + string.Join(" ", args)) { UseShellExecute = false, RedirectStandardOutput = true };
            // The database name goes to the child process through DALNOVIO_DB.
            info.EnvironmentVariables["DALNOVIO_DB"] = TestDatabase.Name;
            using (var start = Process.Start(info))
            {
                // Output is read asynchronously before waiting, so the child cannot block on a
                // full output pipe while the test waits for it to exit.
                var output = start.StandardOutput.ReadToEndAsync();
                bool ended = start.WaitForExit(120000);
                if (!ended) start.Kill();
                // A run passes only if it ended within the two minutes and printed "END". The
                // whole output is the assertion message.
                Assert.True(ended && output.Result.Contains("END"), output.Result);
                return output.Result.Split('\n');
            }
        }

        /// <summary>The starts of a suite program recorded by its stand-in, each as its arguments.</summary>
        static string[][] Starts(string program)
        {
            var file = Path.Combine(Folder, program + ".args");
            // Each line is one start with its arguments split by tab. A missing file means no
            // start and gives an empty array.
            return File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToArray() : new string[0][];
        }

        [Fact]
        public void PropostaIsPrintedAndEmailedThroughTheCrmProgram()
        {
            var negocio = NegocioTests.NovoPedido(out _);
            // The e-mail settings of that user are deleted before the insert, so each run leaves
            // exactly one row for it.
            Pedido.Sql("DELETE FROM ns.configuracoesemails WHERE usuario = '6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a05'");
            Pedido.Sql("INSERT INTO ns.configuracoesemails (usuario, servidor, porta, autenticacao, login, emailremetente) VALUES ('6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a05', 'localhost', 25, false, 'admin', 'pedidos@example.com')");
            // Old starts are deleted so the counts below cover only this run.
            File.Delete(Path.Combine(Folder, "nsjCRM.args"));

            var output = Start("proposta", negocio.documento.ToString());

            Assert.Contains(output, l => l.Contains("Email enviado com sucesso."));
            var starts = Starts("nsjCRM");
            // Two starts of the CRM program: printing and then e-mailing the proposal. Both carry
            // the same first five arguments, ending with the proposal option.
            Assert.Equal(2, starts.Length);
            Assert.All(starts, s => Assert.Equal(new[] { "PROPOSTA", "ADMIN", "admin", TestDatabase.Name, negocio.Proposta.propostaopcao.ToString() }, s.Take(5)));
            // The e-mail start carries the client's address set by Pedido.Cliente.
            Assert.Contains("cliente@example.com", starts[1]);
        }
    
        [Fact]
        public void FaturamentoReportStartsTheReportProgramForTheCategorysClients()
        {
            var area = Pedido.AreaNegocio();
            var categoria = new Dalnovio.Feature.AreaNegocio.CategoriaAreaNegocioEntity { categoriaareanegocio = Guid.NewGuid(), codigo = Pedido.Codigo(), descricao = "Eventos" };
            Pedido.Ok(new Dalnovio.Feature.AreaNegocio.CategoriaAreaNegocioController().Insert(categoria));
            area.categoriaareanegocio = categoria.categoriaareanegocio;
            Pedido.Ok(new Dalnovio.Feature.AreaNegocio.AreaNegocioController().Update(area));
            var cliente = Pedido.Cliente("Casa Azul");
            // The client is tied to the business type, and so to the category, through
            // tiponegocio. This puts it among the category's clients.
            Pedido.Sql("UPDATE ns.pessoas SET tiponegocio = @p0 WHERE id = @p1", area.proposta_operacao, cliente);
            var pasta = Path.Combine(Path.GetTempPath(), "faturamento");
            Directory.CreateDirectory(pasta);
            File.Delete(Path.Combine(Folder, "nsjFinancas_report.args"));

            Start("faturamento", categoria.codigo, pasta);

            var start = Starts("nsjFinancas_report").Single();
            // The client is passed as id=name with the space replaced by an underscore: "Casa
            // Azul" becomes "Casa_Azul".
            Assert.Equal(new[] { "RELATORIOS", "ADMIN", "admin", TestDatabase.Name, cliente + "=Casa_Azul" }, start.Take(5));
            // The seventh argument is the current month, without a leading zero, and the year,
            // joined by an underscore.
            Assert.Equal(DateTime.Today.Month + "_" + DateTime.Today.Year, start[6]);
        }

        [Fact]
        public void BarcodeLayoutEditorStartsTheLayoutProgramUnderTheBarcodePurpose()
        {
            Pedido.Login();
            var layout = new Relatorios.LayoutEtiquetaEntity { etiquetalayout = Guid.NewGuid(), codigo = Pedido.Codigo(), descricao = "Código de barras do ativo", id_relatorio = 7 };
            Pedido.Ok(new Relatorios.LayoutEtiquetaController().Insert(layout, Relatorios.FinalidadeLayoutEtiqueta.CodigoBarra));
            File.Delete(Path.Combine(Folder, "nsjEstoque.args"));

            Start("etiqueta", layout.etiquetalayout.ToString());

            var start = Starts("nsjEstoque").Single();
            // Only the last two arguments are checked: the purpose as its integer value, then the
            // layout id.
            Assert.Equal(new[] { ((int)Relatorios.FinalidadeLayoutEtiqueta.CodigoBarra).ToString(), layout.etiquetalayout.ToString() }, start.Skip(start.Length - 2));
        }
    }
}
