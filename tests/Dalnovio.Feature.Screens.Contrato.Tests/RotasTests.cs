// The routes of the contract side open their screens in the program's window, behind the login.
using System;
using System.Linq;
using System.Windows.Forms;
using TestSupport;
using Xunit;
using static Dalnovio.Feature.Screens.Contrato.Tests.Tela;

namespace Dalnovio.Feature.Screens.Contrato.Tests
{
    public class RotasTests
    {
        [Fact]
        public void RoutesOpenTheContractScreens()
        {
            Login();
            // Each tuple holds the ribbon page, the group, the route caption and the expected
            // start of the window title. Every screen must open as an MDI child of the program
            // window and is closed before the next one opens.
            foreach (var (pagina, grupo, rota, tela) in new[] {
                ("Pedido", "Pedido", "Contrato", "Contrato"), ("Pedido", "Relatórios", "Listagem de Suspensões", "Suspensão"),
                ("Pedido", "Relatórios", "Devoluções Antecipadas", "Devoluções Antecipadas"), ("Pedido", "Relatórios", "Gestão de Avaria", "Gestão de Avaria"),
                ("Logística", "Ordem de Serviço", "Contratos para entregas parciais", "Contrato de Entrega Parcial") })
            {
                var form = ProgramWindow.Open(pagina, grupo, rota);
                Assert.Same(ProgramWindow.Window(), form.MdiParent);
                Assert.StartsWith(tela, form.Text);
                form.Close();
            }
            string titulo = null;
            // This route opens a modal window instead of an MDI child, so Modal catches it,
            // records its title and closes it.
            Modal(() => ProgramWindow.Open("Pedido", "Pedido", "Emissão de Fatura Locação Manual em Lote"), f => true, f => titulo = f.Text);
            Assert.Equal("Emissão em lote de fatura de locação manual", titulo);
        }
    }
}
