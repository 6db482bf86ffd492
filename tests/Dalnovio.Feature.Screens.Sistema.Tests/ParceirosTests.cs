// Parceiros page: Responsável Financeiro (ClienteViewBrowser with its modal ClienteViewEdit and
// main address), a contact added on its Contatos tab (ContatoViewEdit, modal over it), and Pessoa Física.
using System;
using Dalnovio.Feature.Participante;
using Xunit;

namespace Dalnovio.Feature.Screens.Tests
{
    public class ParceirosTests
    {
        public ParceirosTests() { Tela.Entrar(); }

        [Fact]
        public void ClienteIsCreatedWithItsAddressAndRemovedAndNeedsARazaoSocial()
        {
            var browser = Tela.Abrir<ClienteViewBrowser>();
            try
            {
                Tela.Modal(() => Tela.Botoes(browser).sb_new_record.PerformClick(), janela =>
                {
                    Tela.Preencher(janela, "Qualificação", Qualificacao.PessoaJuridicaGeral);
                    Tela.Preencher(janela, "CNPJ", "11222333000181", "Tipo de Logradouro", "R", "Logradouro", "da Assembleia", "CEP", "20040002",
                        "Número", "10", "Bairro", "Centro", "Município", "3304557");
                    Tela.Clicar(Tela.Botao(janela, "Salvar"));
                    Assert.Equal("A razão social é obrigatória", Tela.Erro(janela, "Nome"));
                    Tela.Preencher(janela, "Nome", "Construtora Exemplo Ltda");
                    Tela.Clicar(Tela.Botao(janela, "Salvar"), 5000);
                });
                Assert.Equal("Construtora Exemplo Ltda|da Assembleia|Rio de Janeiro", Tela.Sql(
                    "select p.nome || '|' || e.logradouro || '|' || e.cidade from ns.pessoas p join ns.enderecos e on e.id_pessoa = p.id where p.cnpj = '11222333000181'"));

                Tela.Clicar(Tela.Botoes(browser).sb_refresh);
                Tela.Selecionar(browser, c => c.nome == "Construtora Exemplo Ltda");
                Assert.Contains("Pergunta: Deseja realmente excluir este registro?", Tela.Clicar(Tela.Botoes(browser).sb_remove_record, 3000));
                // The client leaves the session's sets and is no longer active; the pessoa stays.
                Assert.Equal("0|0", Tela.Sql("select p.clienteativado || '|' || (select count(*) from ns.conjuntosclientes c where c.registro = p.id) from ns.pessoas p where p.cnpj = '11222333000181'"));
            }
            finally
            {
                Tela.Sql("delete from ns.enderecos where id_pessoa in (select id from ns.pessoas where cnpj = '11222333000181'); " +
                         "delete from ns.conjuntosclientes where registro in (select id from ns.pessoas where cnpj = '11222333000181'); delete from ns.pessoas where cnpj = '11222333000181'");
            }
        }

        [Fact]
        public void ContatoIsAddedToAClienteAndNeedsAFirstName()
        {
            var cliente = Tela.Cliente("Obras Centro Ltda", "45997418000153");
            var browser = Tela.Abrir<ClienteViewBrowser>();
            try
            {
                Tela.Selecionar(browser, c => c.id == cliente);
                Tela.Modal(() => Tela.Botoes(browser).sb_alter_record.PerformClick(), janela =>
                    Tela.Modal(() => Tela.Novo(janela, "Contatos").PerformClick(), contato =>
                    {
                        Tela.Preencher(contato, "Sobrenome", "Souza", "E-mail", "ana@exemplo.example");
                        Tela.Clicar(Tela.Botao(contato, "Salvar"));
                        Assert.Equal("O primeiro nome é obrigatório", Tela.Erro(contato, "Primeiro Nome"));
                        Tela.Preencher(contato, "Primeiro Nome", "Ana");
                        Tela.Clicar(Tela.Botao(contato, "Salvar"), 4000);
                    }));
                Assert.Equal("Ana Souza|ana@exemplo.example", Tela.Sql("select nome || '|' || email from ns.contatos where id_pessoa = @p0", cliente));
            }
            finally
            {
                Tela.Sql("delete from ns.contatos where id_pessoa = @p0", cliente);
                Tela.ExcluirCliente(cliente);
            }
        }

        [Fact]
        public void PessoaFisicaIsCreatedWithItsAddressAndNeedsAName()
        {
            var categoria = Guid.NewGuid();
            Tela.Sql("insert into ns.categoriaspessoasfisicas (categoriapessoafisica, codigo, descricao, id_grupoempresarial) values (@p0, 'PAC', 'Paciente', @p1)", categoria, Guid.Parse(Tela.Grupo));
            var browser = Tela.Abrir<Dalnovio.Feature.PessoaFisica.PessoaFisicaViewBrowser>();
            try
            {
                Tela.Modal(() => Tela.Botoes(browser).sb_new_record.PerformClick(), janela =>
                {
                    Tela.Preencher(janela, "Categoria", categoria, "CPF", "52998224725", "Sexo", Dalnovio.Common.Utils.Sexo.Feminino, "Tipo de Logradouro", "R",
                        "Logradouro", "da Assembleia", "CEP", "20040002", "Número", "10", "Bairro", "Centro", "Município", "3304557");
                    Tela.Clicar(Tela.Botao(janela, "Salvar"));
                    Assert.Equal("O nome é obrigatório", Tela.Erro(janela, "Nome"));
                    Tela.Preencher(janela, "Nome", "Maria da Silva");
                    Tela.Clicar(Tela.Botao(janela, "Salvar"), 5000);
                });
                Assert.Equal("Maria da Silva|da Assembleia", Tela.Sql(
                    "select p.nome || '|' || e.logradouro from ns.pessoasfisicas p join ns.enderecos e on e.id_pessoafisica = p.pessoafisica where p.cpf = '52998224725'"));
            }
            finally
            {
                Tela.Sql("delete from ns.enderecos where id_pessoafisica in (select pessoafisica from ns.pessoasfisicas where cpf = '52998224725'); " +
                         "delete from ns.pessoasfisicas where cpf = '52998224725'; delete from ns.categoriaspessoasfisicas where categoriapessoafisica = @p0", categoria);
            }
        }
    }
}
