// Cadastro page, Consulta group: its routes open their screens in the program's window (shown, as
// its screens list rows only then); Tipo de Serviço and Atributo are worked on there, beside their
// lists.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Dalnovio.Feature.Produto;
using DevExpress.XtraEditors;
using TestSupport;
using Xunit;

namespace Dalnovio.Feature.Screens.Tests
{
    public class CadastroConsultaTests
    {
        public CadastroConsultaTests()
        {
            // Its first showing runs the program's own login with the test host's arguments, which fails.
            if (!ProgramWindow.Window().Visible) Dialogs.Run(() => { try { ProgramWindow.Window().Show(); } catch (FormatException) { } Tela.Esperar(1000); });
            // The constructor runs before each test; before this login the window has been shown
            // once, if it was not visible yet.
            Tela.Entrar();
        }

        /// <summary>Clicks the route in the program's window; its screen once the list has loaded.</summary>
        static Form Abrir(string rota)
        {
            // Open screens are closed first, so the route opens a fresh screen whose caption is
            // then waited on.
            foreach (var aberta in ProgramWindow.Window().MdiChildren) aberta.Close();
            var tela = ProgramWindow.Open("Cadastro", "Consulta", rota);
            Assert.Same(ProgramWindow.Window(), tela.MdiParent);
            // The loop polls up to 100 times at 300 ms each, about 30 s, for the caption route
            // plus the row count, for example "Atributo (4)". Assert.Matches then reports the
            // caption if it never loaded.
            for (int i = 0; i < 100 && !Regex.IsMatch(tela.Text, @"^" + rota + @" \(\d+\)$"); i++) Tela.Esperar(300);
            Assert.Matches(@"^" + rota + @" \(\d+\)$", tela.Text);
            return tela;
        }

        /// <summary>The list's new-record button (the header's sixth, beside its search box).</summary>
        static SimpleButton Novo(Form tela) => (SimpleButton)Tela.Todos(tela).OfType<ButtonEdit>().First(b => b.GetType() == typeof(ButtonEdit)).Parent.Controls[5];

        /// <summary>Opens the lookup, searches the code and takes the row found.</summary>
        static void Escolher(Control tela, string rotulo, string codigo)
        {
            var lookup = (SearchLookUpEdit)Tela.Editor(tela, rotulo);
            // The popup must be open for its "teFind" box to exist. Closing it after the search
            // wait takes the row the search found.
            lookup.ShowPopup();
            ((TextEdit)lookup.PopupWindow.Controls.Find("teFind", true)[0]).EditValue = codigo;
            Tela.Esperar(1500);
            lookup.ClosePopup();
            Tela.Esperar(500);
        }

        [Fact]
        public void ServicoTecnicoAndClassificacaoFinanceiraRoutesOpenTheirLists()
        {
            Abrir("Serviço Técnico");
            Abrir("Classificação Financeira");
        }

        [Fact]
        public void TipoServicoIsCreatedChangedAndDeletedAndNeedsACode()
        {
            // The finally block empties all of servicos.tiposservicos, not just these rows. The
            // string_agg check expects only DES and MON, so the table must start empty.
            var tela = Abrir("Tipo de Serviço");
            try
            {
                Tela.Clicar(Novo(tela));
                Tela.Preencher(tela, "Descrição", "Montagem");
                Tela.Clicar(Tela.Botao(tela, "Salvar"));
                // The first save, with a description but no code, must show the code error beside
                // the field.
                Assert.Equal("O código é obrigatório", Tela.Erro(tela, "Código"));
                Tela.Preencher(tela, "Código", "MON");
                Tela.Clicar(Tela.Botao(tela, "Salvar"));

                Tela.Clicar(Novo(tela));
                // Preencher takes caption and value pairs in turn.
                Tela.Preencher(tela, "Código", "DES", "Descrição", "Desmontagem");
                Tela.Clicar(Tela.Botao(tela, "Salvar"));
                // Saving again after changing the description updates the DES record, not a new
                // one.
                Tela.Preencher(tela, "Descrição", "Desmontagem de andaime");
                Tela.Clicar(Tela.Botao(tela, "Salvar"));
                Assert.Equal("DES Desmontagem de andaime|MON Montagem", Tela.Sql("select string_agg(codigo || ' ' || descricao, '|' order by codigo) from servicos.tiposservicos"));

                // Deleting the current record removes DES and leaves MON.
                Tela.Clicar(Tela.Excluir(tela));
                Assert.Equal("MON", Tela.Sql("select string_agg(codigo, '|') from servicos.tiposservicos"));
            }
            finally { Tela.Sql("delete from servicos.tiposservicos"); }
        }

        [Fact]
        public void AtributoIsCreatedChangedAndDeletedAndAComponenteNeedsItsGroup()
        {
            Guid produto = Guid.NewGuid(), grupo = Guid.NewGuid();
            // Codes of their own, so the lookups' search finds only these rows among other tests' ones.
            string codigoProduto = "AND-" + produto.ToString("N").Substring(0, 6), codigoGrupo = "RODA-" + grupo.ToString("N").Substring(0, 6);
            // The product, its link in ns.conjuntosprodutos to each set with cadastro 0, and the
            // component group are all inserted by SQL. @p3 and @p4 carry the codes the lookups
            // search for.
            Tela.Sql("insert into estoque.produtos (produto, codigo, especificacao, precovenda, locacao) values (@p0, @p3, 'Andaime', 0, true); " +
                "insert into ns.conjuntosprodutos (conjunto, registro) select conjunto, @p0 from ns.conjuntos where cadastro = 0; " +
                "insert into servicos.gruposdecomponentes (grupodecomponente, codigo, descricao, id_grupoempresarial) values (@p1, @p4, 'Rodízios', @p2)",
                produto, grupo, Guid.Parse(Tela.Grupo), codigoProduto, codigoGrupo);
            var tela = Abrir("Atributo");
            try
            {
                // A Componente (the type a new one starts with) names its group.
                Tela.Clicar(Novo(tela));
                Escolher(tela, "Produto", codigoProduto);
                Tela.Clicar(Tela.Botao(tela, "Salvar"));
                // Saving a Componente that has a product but no group must show this error under
                // "Grupo Componente".
                Assert.Equal("O grupo de componete é obrigatório", Tela.Erro(tela, "Grupo Componente"));
                Escolher(tela, "Grupo Componente", codigoGrupo);
                Tela.Clicar(Tela.Botao(tela, "Salvar"));
                // The row with tipo 0 is the one saved while the starting type was kept.
                Assert.Equal(grupo, Tela.Sql("select id_grupocomponente from estoque.atributos where tipo = 0 and id_produto = @p0", produto));

                Tela.Clicar(Novo(tela));
                // The second attribute switches its type to Afirmacao, stored with tipo 1 as the
                // query below reads it.
                Tela.Preencher(tela, "Tipo", TipoAtributo.Afirmacao);
                Escolher(tela, "Produto", codigoProduto);
                Tela.Preencher(tela, "Descrição", "Possui travas");
                Tela.Clicar(Tela.Botao(tela, "Salvar"));
                Tela.Preencher(tela, "Descrição", "Possui travas de segurança");
                Tela.Clicar(Tela.Botao(tela, "Salvar"));
                Assert.Equal("Possui travas de segurança", Tela.Sql("select descricao from estoque.atributos where tipo = 1 and id_produto = @p0", produto));

                Tela.Clicar(Tela.Excluir(tela));
                // Only the current record is deleted, the Afirmacao attribute, so one attribute
                // remains for the product.
                Assert.Equal(1L, Tela.Sql("select count(*) from estoque.atributos where id_produto = @p0", produto));
            }
            finally
            {
                // Dependent rows go first: the attributes and the set links are deleted before the
                // product, then the group.
                Tela.Sql("delete from estoque.atributos where id_produto = @p0; delete from ns.conjuntosprodutos where registro = @p0; delete from estoque.produtos where produto = @p0; " +
                    "delete from servicos.gruposdecomponentes where grupodecomponente = @p1", produto, grupo);
            }
        }
    }
}
