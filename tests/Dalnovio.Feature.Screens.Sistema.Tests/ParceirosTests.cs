// Parceiros page: Responsável Financeiro (ClienteViewBrowser with its modal ClienteViewEdit and
// main address, reopened and changed), a contact added on its Contatos tab (ContatoViewEdit, modal over it), and Pessoa Física
// (with a phone, and its address changed in the address edit, EnderecoViewEdit).
using System;
using System.Collections.Generic;
using Dalnovio.Feature.Participante;
using Xunit;

namespace Dalnovio.Feature.Screens.Tests
{
    /// <summary>
    /// The tests run against one shared database and clean up in finally blocks, so each test
    /// leaves its CNPJ or CPF free for the next one. Rows are read back through Tela.Sql, which
    /// returns only the first column of the first row; that is why several columns are joined with
    /// '|' into one string and compared at once.
    /// </summary>
    public class ParceirosTests
    {
        /// <summary>
        /// xUnit builds a new instance for each Fact, so this login runs before every test.
        /// </summary>
        public ParceirosTests() { Tela.Entrar(); }

        [Fact]
        public void ClienteIsCreatedWithItsAddressChangedAndRemovedAndNeedsARazaoSocial()
        {
            var browser = Tela.Abrir<ClienteViewBrowser>();
            try
            {
                // The new-record button opens the edit view as a modal window; Modal fills it once
                // its editors are visible and closes it when the lambda returns.
                Tela.Modal(() => Tela.Botoes(browser).sb_new_record.PerformClick(), janela =>
                {
                    // Qualificação gets a Preencher call of its own because Preencher waits only
                    // after all its pairs are set, and this lets the form process that change
                    // before the editors below are looked up by caption.
                    Tela.Preencher(janela, "Qualificação", Qualificacao.PessoaJuridicaGeral);
                    Tela.Preencher(janela, "CNPJ", "11222333000181", "Tipo de Logradouro", "R", "Logradouro", "da Assembleia", "CEP", "20040002",
                        "Número", "10", "Bairro", "Centro", "Município", "3304557");
                    // The first save is made without a name, so it is expected to stop on
                    // validation. The short default wait is enough here, and no record is written.
                    Tela.Clicar(Tela.Botao(janela, "Salvar"));
                    // Erro reads the tooltip of the Nome layout item, which is where the edit view
                    // puts the broken rule's message.
                    Assert.Equal("A razão social é obrigatória", Tela.Erro(janela, "Nome"));
                    Tela.Preencher(janela, "Nome", "Construtora Exemplo Ltda");
                    // The real save gets 5000 ms, because it writes the pessoa, its address and
                    // its set membership.
                    Tela.Clicar(Tela.Botao(janela, "Salvar"), 5000);
                });
                // The city is never typed into the form. The assertion expects the save to fill it
                // from the Município value.
                Assert.Equal("Construtora Exemplo Ltda|da Assembleia|Rio de Janeiro", Tela.Sql(
                    "select p.nome || '|' || e.logradouro || '|' || e.cidade from ns.pessoas p join ns.enderecos e on e.id_pessoa = p.id where p.cnpj = '11222333000181'"));

                // Reopened, it shows its main address again, so a change is saved.
                Tela.Clicar(Tela.Botoes(browser).sb_refresh);
                // Selecionar finds the row's index in the browser's data source. The refresh is
                // needed first, or the record just saved is not listed.
                Tela.Selecionar(browser, c => c.nome == "Construtora Exemplo Ltda");
                Tela.Modal(() => Tela.Botoes(browser).sb_alter_record.PerformClick(), janela =>
                {
                    Tela.Preencher(janela, "Nome", "Construtora Exemplo S.A.");
                    Tela.Clicar(Tela.Botao(janela, "Salvar"), 5000);
                });
                // Type 0 and default 1 are the same values Tela.Cliente writes for a main address.
                // Getting them back shows that the reopened edit kept the address it loaded and
                // did not write a different one.
                Assert.Equal("Construtora Exemplo S.A.|da Assembleia|0|1", Tela.Sql("select p.nome || '|' || e.logradouro || '|' || e.tipoendereco || '|' || " +
                    "e.enderecopadrao from ns.pessoas p join ns.enderecos e on e.id_pessoa = p.id where p.cnpj = '11222333000181'"));

                // The refresh makes the row show the new name, which the predicate on the next
                // line matches.
                Tela.Clicar(Tela.Botoes(browser).sb_refresh);
                Tela.Selecionar(browser, c => c.nome == "Construtora Exemplo S.A.");
                // Clicar answers Yes to the confirmation and returns its text; the test checks
                // that the question was asked.
                Assert.Contains("Pergunta: Deseja realmente excluir este registro?", Tela.Clicar(Tela.Botoes(browser).sb_remove_record, 3000));
                // The client leaves the session's sets and is no longer active; the pessoa stays.
                Assert.Equal("0|0", Tela.Sql("select p.clienteativado || '|' || (select count(*) from ns.conjuntosclientes c where c.registro = p.id) from ns.pessoas p where p.cnpj = '11222333000181'"));
            }
            finally
            {
                // The address and set rows that refer to the pessoa are deleted before the pessoa
                // itself. This runs even when an assertion fails.
                Tela.Sql("delete from ns.enderecos where id_pessoa in (select id from ns.pessoas where cnpj = '11222333000181'); " +
                         "delete from ns.conjuntosclientes where registro in (select id from ns.pessoas where cnpj = '11222333000181'); delete from ns.pessoas where cnpj = '11222333000181'");
            }
        }

        [Fact]
        public void ContatoIsAddedToAClienteAndNeedsAFirstName()
        {
            // Tela.Cliente writes the client straight to the database, with its set membership and
            // main address, and returns the new id.
            var cliente = Tela.Cliente("Obras Centro Ltda", "45997418000153");
            var browser = Tela.Abrir<ClienteViewBrowser>();
            try
            {
                Tela.Selecionar(browser, c => c.id == cliente);
                // The Modal calls are nested: the outer one holds the client's edit window open
                // while the inner one opens the contact edit from the Contatos tab. Modal's depth
                // counter lets only the innermost call handle new windows.
                Tela.Modal(() => Tela.Botoes(browser).sb_alter_record.PerformClick(), janela =>
                    Tela.Modal(() => Tela.Novo(janela, "Contatos").PerformClick(), contato =>
                    {
                        // The first name is left empty so that the first save hits its rule.
                        Tela.Preencher(contato, "Sobrenome", "Souza", "E-mail", "ana@exemplo.example");
                        Tela.Clicar(Tela.Botao(contato, "Salvar"));
                        Assert.Equal("O primeiro nome é obrigatório", Tela.Erro(contato, "Primeiro Nome"));
                        Tela.Preencher(contato, "Primeiro Nome", "Ana");
                        Tela.Clicar(Tela.Botao(contato, "Salvar"), 4000);
                    }));
                // The stored name is expected to be first name and surname joined with a space.
                Assert.Equal("Ana Souza|ana@exemplo.example", Tela.Sql("select nome || '|' || email from ns.contatos where id_pessoa = @p0", cliente));
            }
            finally
            {
                // The contacts are deleted before ExcluirCliente removes the client they point to.
                Tela.Sql("delete from ns.contatos where id_pessoa = @p0", cliente);
                Tela.ExcluirCliente(cliente);
            }
        }

        [Fact]
        public void PessoaFisicaIsCreatedWithItsAddressAndNeedsAName()
        {
            // A category has to exist so that the new pessoa física can be given one in the
            // Categoria editor.
            var categoria = Tela.Categoria();
            var browser = Tela.Abrir<Dalnovio.Feature.PessoaFisica.PessoaFisicaViewBrowser>();
            try
            {
                Tela.Modal(() => Tela.Botoes(browser).sb_new_record.PerformClick(), janela =>
                {
                    // Sexo takes an enum value rather than text, because Preencher assigns each
                    // value directly to EditValue.
                    Tela.Preencher(janela, "Categoria", categoria, "CPF", "52998224725", "Sexo", Dalnovio.Common.Utils.Sexo.Feminino, "Tipo de Logradouro", "R",
                        "Logradouro", "da Assembleia", "CEP", "20040002", "Número", "10", "Bairro", "Centro", "Município", "3304557");
                    Tela.Clicar(Tela.Botao(janela, "Salvar"));
                    Assert.Equal("O nome é obrigatório", Tela.Erro(janela, "Nome"));
                    Tela.Preencher(janela, "Nome", "Maria da Silva");
                    Tela.Clicar(Tela.Botao(janela, "Salvar"), 5000);
                });
                // A pessoa física's address is linked through id_pessoafisica, not id_pessoa.
                Assert.Equal("Maria da Silva|da Assembleia", Tela.Sql(
                    "select p.nome || '|' || e.logradouro from ns.pessoasfisicas p join ns.enderecos e on e.id_pessoafisica = p.pessoafisica where p.cpf = '52998224725'"));
            }
            finally
            {
                // The category is deleted last, after the pessoa física that uses it.
                Tela.Sql("delete from ns.enderecos where id_pessoafisica in (select pessoafisica from ns.pessoasfisicas where cpf = '52998224725'); " +
                         "delete from ns.pessoasfisicas where cpf = '52998224725'; delete from ns.categoriaspessoasfisicas where categoriapessoafisica = @p0", categoria);
            }
        }

        [Fact]
        public void CategoriaIsCreatedChangedAndDeletedUnlessAPessoaFisicaIsInItAndNeedsACode()
        {
            // No row exists yet; the test builds everything it needs through the screen.
            var browser = Tela.Abrir<Dalnovio.Feature.PessoaFisica.CategoriaPessoaFisicaViewBrowser>();
            try
            {
                Tela.Modal(() => Tela.Botoes(browser).sb_new_record.PerformClick(), janela =>
                {
                    Tela.Preencher(janela, "Descrição", "Paciente");
                    Tela.Clicar(Tela.Botao(janela, "Salvar"));
                    Assert.Equal("O código é obrigatório", Tela.Erro(janela, "Código"));
                    Tela.Preencher(janela, "Código", "PAC");
                    Tela.Clicar(Tela.Botao(janela, "Salvar"), 3000);
                });
                // The new category's key is read back by its code in the session's grupo, so it
                // can be given to a pessoa física further down.
                var categoria = (Guid)Tela.Sql("select categoriapessoafisica from ns.categoriaspessoasfisicas where codigo = 'PAC' and id_grupoempresarial = @p0", Guid.Parse(Tela.Grupo));

                Tela.Clicar(Tela.Botoes(browser).sb_refresh);
                Tela.Selecionar(browser, c => c.codigo == "PAC");
                Tela.Modal(() => Tela.Botoes(browser).sb_alter_record.PerformClick(), janela =>
                {
                    Tela.Preencher(janela, "Descrição", "Paciente particular");
                    Tela.Clicar(Tela.Botao(janela, "Salvar"), 3000);
                });
                // The descrição query has no grupo filter, which works because this test's only
                // category is PAC.
                Assert.Equal("Paciente particular", Tela.Sql("select descricao from ns.categoriaspessoasfisicas where codigo = 'PAC'"));

                // A pessoa física put in the category makes the next removal fail.
                var pessoa = Tela.PessoaFisica("Maria da Silva", "52998224725", categoria);
                Tela.Clicar(Tela.Botoes(browser).sb_refresh);
                Tela.Selecionar(browser, c => c.codigo == "PAC");
                // The first removal is refused. Exactly one message is expected to end with the
                // refusal text.
                Assert.Single(Tela.Clicar(Tela.Botoes(browser).sb_remove_record, 3000), m => m.EndsWith("A categoria possui pessoas físicas e não pode ser excluída"));
                // The pessoa is removed through the database function, bypassing the screen, so
                // the same selected row can now be removed.
                Tela.Sql("select ns.api_pessoafisicaexcluir(row(@p0))", pessoa);
                Tela.Clicar(Tela.Botoes(browser).sb_remove_record, 3000);
                // The count covers the whole table, so it expects no other category to be left.
                // The finally block clears those tables in full for the same reason.
                Assert.Equal(0L, Tela.Sql("select count(*) from ns.categoriaspessoasfisicas"));
            }
            finally
            {
                Tela.Sql("delete from ns.conjuntospessoasfisicas; delete from ns.enderecos where id_pessoafisica is not null; delete from ns.pessoasfisicas; delete from ns.categoriaspessoasfisicas");
            }
        }

        [Fact]
        public void PessoaFisicaGeneratesItsResponsavelFinanceiroOnceIsChangedAndDeleted()
        {
            // The pessoa física is written straight to the database, with its set membership and a
            // main address, in a fresh category.
            var pessoa = Tela.PessoaFisica("Maria da Silva", "52998224725", Tela.Categoria());
            var browser = Tela.Abrir<Dalnovio.Feature.PessoaFisica.PessoaFisicaViewBrowser>();
            try
            {
                Tela.Selecionar(browser, p => p.pessoafisica == pessoa);
                // Message texts can come back from the inner Clicar calls or from Modal itself, so
                // both are merged before the counts are checked.
                var mensagens = new List<string>();
                mensagens.AddRange(Tela.Modal(() => Tela.Botoes(browser).sb_alter_record.PerformClick(), janela =>
                {
                    mensagens.AddRange(Tela.Clicar(Tela.Botao(janela, "Gerar Responsável Financeiro"), 3000));
                    // The second click is expected to find the client generated by the first and
                    // to report it, showing the CPF formatted.
                    mensagens.AddRange(Tela.Clicar(Tela.Botao(janela, "Gerar Responsável Financeiro"), 3000));
                    // The rename comes after generation, so it applies only to the pessoa física.
                    Tela.Preencher(janela, "Nome", "Maria da Silva Souza");
                    Tela.Clicar(Tela.Botao(janela, "Salvar"), 5000);
                }));
                Assert.Single(mensagens, m => m.EndsWith("Responsável financeiro gerado com sucesso!"));
                Assert.Single(mensagens, m => m.EndsWith("Já existe um responsável financeiro com o documento 529.982.247-25"));
                // The generated client has the CPF stored as its cnpj, qualificação 90, the copied
                // address and one client-set membership. It keeps the name it had when it was
                // generated.
                Assert.Equal("Maria da Silva|90|da Assembleia|1", Tela.Sql("select p.nome || '|' || p.qualificacao || '|' || e.logradouro || '|' || " +
                    "(select count(*) from ns.conjuntosclientes c where c.registro = p.id) from ns.pessoas p join ns.enderecos e on e.id_pessoa = p.id where p.cnpj = '52998224725'"));
                Assert.Equal("Maria da Silva Souza", Tela.Sql("select nome from ns.pessoasfisicas where pessoafisica = @p0", pessoa));

                Tela.Clicar(Tela.Botoes(browser).sb_refresh);
                Tela.Selecionar(browser, p => p.pessoafisica == pessoa);
                // Clicar answers Yes to the removal question.
                Tela.Clicar(Tela.Botoes(browser).sb_remove_record, 3000);
                Assert.Equal(0L, Tela.Sql("select count(*) from ns.pessoasfisicas where pessoafisica = @p0", pessoa));
            }
            finally
            {
                // Cleanup removes the generated client as well as every pessoa física row.
                Tela.Sql("delete from ns.enderecos where id_pessoa in (select id from ns.pessoas where cnpj = '52998224725'); " +
                         "delete from ns.conjuntosclientes where registro in (select id from ns.pessoas where cnpj = '52998224725'); delete from ns.pessoas where cnpj = '52998224725'; " +
                         "delete from ns.conjuntospessoasfisicas; delete from ns.enderecos where id_pessoafisica is not null; delete from ns.pessoasfisicas; delete from ns.categoriaspessoasfisicas");
            }
        }

        [Fact]
        public void ClienteGeneratesItsPacienteOnce()
        {
            // The paciente is expected in this category, as the query at the end filters on it.
            var categoria = Tela.Categoria();
            var cliente = Tela.Cliente("Maria da Silva", "52998224725");
            // The client is turned into a person with qualificação 90 and a CPF equal to its
            // document, as in the client the previous test generates.
            Tela.Sql("update ns.pessoas set qualificacao = 90, cpf = cnpj where id = @p0", cliente);
            var browser = Tela.Abrir<ClienteViewBrowser>();
            try
            {
                Tela.Selecionar(browser, c => c.id == cliente);
                var mensagens = new List<string>();
                mensagens.AddRange(Tela.Modal(() => Tela.Botoes(browser).sb_alter_record.PerformClick(), janela =>
                {
                    mensagens.AddRange(Tela.Clicar(Tela.Botao(janela, "Gerar Paciente"), 3000));
                    // As with the responsável financeiro, the first click generates the paciente
                    // and the second one reports the existing CPF.
                    mensagens.AddRange(Tela.Clicar(Tela.Botao(janela, "Gerar Paciente"), 3000));
                }));
                Assert.Single(mensagens, m => m.EndsWith("Paciente gerado com sucesso!"));
                Assert.Single(mensagens, m => m.EndsWith("Já existe um paciente com o CPF 529.982.247-25"));
                // The paciente is expected with the client's name and address, and in exactly one
                // pessoa física set.
                Assert.Equal("Maria da Silva|da Assembleia|1", Tela.Sql("select p.nome || '|' || e.logradouro || '|' || " +
                    "(select count(*) from ns.conjuntospessoasfisicas c where c.registro = p.pessoafisica) from ns.pessoasfisicas p " +
                    "join ns.enderecos e on e.id_pessoafisica = p.pessoafisica where p.cpf = '52998224725' and p.categoriapessoafisica = @p0", categoria));
            }
            finally
            {
                Tela.Sql("delete from ns.conjuntospessoasfisicas; delete from ns.enderecos where id_pessoafisica is not null; delete from ns.pessoasfisicas; delete from ns.categoriaspessoasfisicas");
                Tela.ExcluirCliente(cliente);
            }
        }

        [Fact]
        public void TelefoneIsAddedChangedAndRemovedOnAPessoaFisicaAndNeedsADdd()
        {
            // Every phone action here happens inside the pessoa's open edit window, which Modal
            // closes without saving it.
            var pessoa = Tela.PessoaFisica("Maria da Silva", "52998224725", Tela.Categoria());
            var browser = Tela.Abrir<Dalnovio.Feature.PessoaFisica.PessoaFisicaViewBrowser>();
            try
            {
                Tela.Selecionar(browser, p => p.pessoafisica == pessoa);
                Tela.Modal(() => Tela.Botoes(browser).sb_alter_record.PerformClick(), janela =>
                {
                    Tela.Modal(() => Tela.Novo(janela, "Telefones").PerformClick(), telefone =>
                    {
                        // The DDD is left empty so that the first save hits its rule.
                        Tela.Preencher(telefone, "Telefone", "987654321", "Tipo", Dalnovio.Feature.InformacaoAdicional.TipoTelefone.Celular);
                        Tela.Clicar(Tela.Botao(telefone, "Salvar"));
                        Assert.Equal("O DDD não deve ter menos de 2 dígitos ou estar vazio", Tela.Erro(telefone, "DDD"));
                        Tela.Preencher(telefone, "DDD", "21");
                        Tela.Clicar(Tela.Botao(telefone, "Salvar"), 3000);
                    });
                    // The first phone of a pessoa is stored with importance order 1.
                    Assert.Equal("21|987654321|1", Tela.Sql("select ddd || '|' || telefone || '|' || ordemimportancia from ns.telefones where id_pessoafisica = @p0", pessoa));

                    // Header button 4 on the Telefones tab is alter record, used on the tab's
                    // single phone.
                    Tela.Modal(() => Tela.NaAba(janela, "Telefones", 4).PerformClick(), telefone =>
                    {
                        Tela.Preencher(telefone, "Telefone", "22334455");
                        Tela.Clicar(Tela.Botao(telefone, "Salvar"), 3000);
                    });
                    Assert.Equal("21|22334455", Tela.Sql("select ddd || '|' || telefone from ns.telefones where id_pessoafisica = @p0", pessoa));

                    // Header button 3 is remove. Clicar waits while it runs and answers Yes to its
                    // question.
                    Tela.Clicar(Tela.NaAba(janela, "Telefones", 3), 3000);
                    Assert.Equal(0L, Tela.Sql("select count(*) from ns.telefones where id_pessoafisica = @p0", pessoa));
                });
            }
            finally
            {
                // The phones are deleted first, because they refer to the pessoa física.
                Tela.Sql("delete from ns.telefones; delete from ns.conjuntospessoasfisicas; delete from ns.enderecos where id_pessoafisica is not null; delete from ns.pessoasfisicas; delete from ns.categoriaspessoasfisicas");
            }
        }

        [Fact]
        public void EnderecoOfAPessoaFisicaIsChangedInItsEditWithOneWrite()
        {
            var pessoa = Tela.PessoaFisica("Maria da Silva", "52998224725", Tela.Categoria());
            // The address that Tela.PessoaFisica wrote is loaded as an entity, because the edit
            // view needs an entity to show.
            var endereco = new Dalnovio.Framework.Yoda.YodaRepository<Dalnovio.Feature.InformacaoAdicional.EnderecoEntity>(false).RetriveOne(x => x.id_pessoafisica == pessoa);
            // Each write of an address is counted.
            Tela.Sql("create table ns.gravacoes (endereco uuid); " +
                     "create function ns.gravacao() returns trigger language plpgsql as $$ begin insert into ns.gravacoes values (new.endereco); return null; end $$; " +
                     "create trigger gravacao after update on ns.enderecos for each row execute function ns.gravacao()");
            try
            {
                // Opened as its browser (EnderecoViewBrowserEditDetail) opens it.
                Tela.Modal(() => Dalnovio.Framework.Yoda.YodaLayoutViewDesigner.ConfigureLayoutViewEdit(new Dalnovio.Feature.InformacaoAdicional.EnderecoViewEdit(),
                    Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web, endereco).ShowModal(), janela =>
                {
                    Tela.Preencher(janela, "Número", "20");
                    Tela.Clicar(Tela.Botao(janela, "Salvar"), 3000);
                });
                // The join with the write log, grouped by número, gives "20|1" only when the new
                // number was stored and exactly one update ran on the address. A second write
                // would make the count 2.
                Assert.Equal("20|1", Tela.Sql("select e.numero || '|' || count(*) from ns.enderecos e join ns.gravacoes g using (endereco) where e.endereco = @p0 group by e.numero", endereco.endereco));
            }
            finally
            {
                // Dropping the function with cascade also drops the trigger that depends on it,
                // and then the log table is dropped before the rows are deleted.
                Tela.Sql("drop function ns.gravacao() cascade; drop table ns.gravacoes; delete from ns.conjuntospessoasfisicas; delete from ns.enderecos where id_pessoafisica is not null; delete from ns.pessoasfisicas; delete from ns.categoriaspessoasfisicas");
            }
        }
    }
}
