// Sistema page: Usuários and Perfil de Usuário, the company structure (grupo empresarial, empresa,
// estabelecimento with its default CT-e issuer), Configurações Gerais and Configurações de e-mail;
// and the read-only Tabela Padrão browsers.
using System;
using System.Linq;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Feature.TabelaPadrao;
using Dalnovio.Feature.Usuario;
using Dalnovio.Framework.CoreApplication;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dalnovio.Feature.Screens.Tests
{
    /// <summary>
    /// The assembly attribute runs these tests one at a time. They share Tela's static state, one
    /// test database and the fixed grupo '01', empresa '01' and estabelecimento '0101' rows.
    /// </summary>
    public class SistemaTests
    {
        /// <summary>
        /// Logs in again before each test.
        /// </summary>
        public SistemaTests() { Tela.Entrar(); }

        [Fact]
        public void ReadOnlyBrowsersListTheirRows()
        {
            // Reads the rows straight from each browser's data source without any clicks. Each
            // assertion relies on the seeded row it looks for.
            Assert.Contains(Tela.Abrir<UsuarioViewBrowser>().DataControl.DataSource.Objects(), u => u.login == "ADMIN");
            Assert.Contains(Tela.Abrir<PerfilUsuarioViewBrowser>().DataControl.DataSource.Objects(), p => p.nome == "ADMINISTRADOR");
            // Single also fails if the code is listed twice, not only when it is missing.
            Assert.Equal("Avenida", Tela.Abrir<TipoLogradouroViewBrowser>().DataControl.DataSource.Objects().Single(t => t.tipologradouro == "AV").descricao);
            Assert.Equal("SP", Tela.Abrir<MunicipioViewBrowser>().DataControl.DataSource.Objects().Single(m => m.ibge == "3550308").uf);
            Assert.Equal("7732", Tela.Abrir<CNAEViewBrowser>().DataControl.DataSource.Objects().Single(c => c.cnae == "7732202").cnaepai);
        }

        [Fact]
        public void GrupoEmpresarialIsChangedAndOneWithCompaniesIsNotDeleted()
        {
            var browser = Tela.Abrir<GrupoEmpresarialViewBrowser>();
            var janela = Tela.Janela(browser);
            // Focusing the row loads it into the edit beside the browser, which the following
            // edits change.
            Tela.Selecionar(browser, g => g.codigo == "01");
            try
            {
                Tela.Preencher(janela, "Descrição", "Grupo Alterado");
                Tela.Clicar(Tela.Botao(janela, "Salvar"));
                Assert.Equal("Grupo Alterado", Tela.Sql("select descricao from ns.gruposempresariais where codigo = '01'"));

                // Group 01 has empresas, so the delete is refused with a status label and the row
                // stays.
                Tela.Clicar(Tela.Excluir(janela));
                Assert.Contains("O grupo empresarial possui empresas e não pode ser excluído", Tela.Status(janela));
                Assert.Equal(1L, Tela.Sql("select count(*) from ns.gruposempresariais where codigo = '01'"));

                // The group is inserted straight into the table, so the browser must be refreshed
                // before it can be selected.
                Tela.Sql("insert into ns.gruposempresariais (codigo, descricao) values ('99', 'Sem empresas')");
                Tela.Clicar(Tela.Botoes(browser).sb_refresh);
                Tela.Selecionar(browser, g => g.codigo == "99");
                // This time a confirmation question appears. Clicar answers yes and returns its
                // text, prefixed "Pergunta: ".
                Assert.Contains("Pergunta: Deseja realmente excluir este registro?", Tela.Clicar(Tela.Excluir(janela)));
                Assert.Equal(0L, Tela.Sql("select count(*) from ns.gruposempresariais where codigo = '99'"));
            }
            finally { Tela.Sql("update ns.gruposempresariais set descricao = 'Grupo Exemplo' where codigo = '01'"); }
        }

        [Fact]
        public void EmpresaIsChangedAndRefusedWithoutRazaoSocial()
        {
            var browser = Tela.Abrir<EmpresaViewBrowser>();
            var janela = Tela.Janela(browser);
            Tela.Selecionar(browser, e => e.codigo == "01");
            try
            {
                // Blanking Razão Social makes the save fail on that editor alone.
                Tela.Preencher(janela, "Razão Social", "");
                Tela.Clicar(Tela.Botao(janela, "Salvar"));
                Assert.Equal("A razão social é obrigatória", Tela.Erro(janela, "Razão Social"));

                // The formatted CNPJ 11.222.333/0001-81 is stored split: raizcnpj 11222333 and
                // ordemcnpj 000181.
                Tela.Preencher(janela, "Razão Social", "Empresa Alterada Ltda", "Tipo", "0", "Documento", "11.222.333/0001-81");
                Tela.Clicar(Tela.Botao(janela, "Salvar"));
                Assert.Equal("Empresa Alterada Ltda|11222333|000181", Tela.Sql("select razaosocial || '|' || raizcnpj || '|' || ordemcnpj from ns.empresas where codigo = '01'"));
            }
            finally { Tela.Sql("update ns.empresas set razaosocial = 'Empresa Exemplo Ltda', raizcnpj = '12345678', ordemcnpj = '0001', tipoidentificacao = 1 where codigo = '01'"); }
        }

        [Fact]
        public void EstabelecimentoSavesItsAddressAndDefaultIssuerAndNeedsAMunicipio()
        {
            // Sets campo 24 of aplicação 34 for the group, the value the CT-e switch of
            // Configurações Gerais is shown to save, before the form is opened.
            Tela.Sql("select ns.set_configuracao2(34::smallint, 24, 'True', @p0)", Guid.Parse(Tela.Grupo));
            // A series of this estabelecimento. Its serie id is what the Emitente Padrão editor
            // takes below.
            Tela.Sql("insert into ns.series (numero, inicio, fim, proximo, padrao, estabelecimento, tipodocumento) values ('1', 1, 999, 1, 1, @p0, 57)", Guid.Parse(Tela.Estabelecimento));
            try
            {
                var browser = Tela.Abrir<EstabelecimentoViewBrowser>();
                var janela = Tela.Janela(browser);
                Tela.Selecionar(browser, e => e.codigo == "0101");
                // Every address field but Município is filled, so the save fails on that one
                // alone.
                Tela.Preencher(janela, "RNTC", "12345678", "Tipo de Logradouro", "AV", "Logradouro", "Paulista", "Número", "1000", "Bairro", "Bela Vista", "CEP", "01310100");
                Tela.Clicar(Tela.Botao(janela, "Salvar"));
                Assert.Equal("O município é obrigatório", Tela.Erro(janela, "Município"));

                // Emitente Padrão gets the serie id as text, read back from ns.series.
                Tela.Preencher(janela, "Município", "3550308", "Emitente Padrão", Tela.Sql("select serie::text from ns.series where estabelecimento = @p0", Guid.Parse(Tela.Estabelecimento)).ToString());
                Tela.Clicar(Tela.Botao(janela, "Salvar"));
                // concat_ws joins with spaces and skips nulls. The city São Paulo comes from IBGE
                // 3550308, since no city is typed.
                Assert.Equal("AV Paulista 1000 São Paulo 12345678", Tela.Sql("select concat_ws(' ', tipologradouro, logradouro, numero, cidade, rntc) from ns.vw_estabelecimentos_locacao where codigo = '0101'"));
                // The saved default issuer is the estabelecimento itself, reached through the
                // chosen series.
                Assert.Equal(Guid.Parse(Tela.Estabelecimento), Tela.Sql("select emitente from locacoes.estabelecimentos_emitentes_padrao where estabelecimento = @p0", Guid.Parse(Tela.Estabelecimento)));
            }
            finally
            {
                // Clears the series, default issuers and campo 24, and nulls the address and RNTC
                // on every estabelecimento.
                Tela.Sql("delete from ns.series; delete from locacoes.estabelecimentos_emitentes_padrao; delete from ns.configuracoes where campo = 24;" +
                         "update ns.estabelecimentos set tipologradouro = null, logradouro = null, numero = null, bairro = null, cep = null, ibge = null, cidade = null, rntc = null");
            }
        }

        [Fact]
        public void GrupoEmpresarialIsNotDeletedWithoutTheDeletePermission()
        {
            // Inserts a group with no empresas and switches off the modulo 0, acesso 3 access rows
            // for every profile. The finally block turns them back on.
            Tela.Sql("insert into ns.gruposempresariais (codigo, descricao) values ('98', 'Sem empresas'); update ns.acessosperfisusuarios set ativado = false where modulo = 0 and acesso = 3");
            try
            {
                // Calls the controller directly, not the screen. Delete returns a result whose
                // Mensagem must equal the edit-permission message, and the row must remain.
                var controller = new GrupoEmpresarialController();
                Assert.Equal(AcessoPerfilUsuarioController.MensagemEdicao(), controller.Delete(controller.RetriveOne(g => g.codigo == "98")).Mensagem);
                Assert.Equal(1L, Tela.Sql("select count(*) from ns.gruposempresariais where codigo = '98'"));
            }
            finally { Tela.Sql("update ns.acessosperfisusuarios set ativado = true where modulo = 0 and acesso = 3; delete from ns.gruposempresariais where codigo = '98'"); }
        }

        [Fact]
        public void EmpresaOfTypeCeiKeepsItsDocument()
        {
            // Makes empresa 01 of tipoidentificacao 2 with no CNPJ parts before its form is
            // opened.
            Tela.Sql("update ns.empresas set tipoidentificacao = 2, raizcnpj = null, ordemcnpj = null where codigo = '01'");
            try
            {
                var browser = Tela.Abrir<EmpresaViewBrowser>();
                var janela = Tela.Janela(browser);
                Tela.Selecionar(browser, e => e.codigo == "01");
                Tela.Preencher(janela, "Documento", "12345678901");
                Tela.Clicar(Tela.Botao(janela, "Salvar"));
                // The 11-digit document is saved into cpf, and the type stays 2.
                Assert.Equal("2|12345678901", Tela.Sql("select tipoidentificacao || '|' || cpf from ns.empresas where codigo = '01'"));
            }
            finally { Tela.Sql("update ns.empresas set tipoidentificacao = 1, raizcnpj = '12345678', ordemcnpj = '0001', cpf = null where codigo = '01'"); }
        }

        [Fact]
        public void EstabelecimentoOfAPersonRefusesAnInvalidCpf()
        {
            var browser = Tela.Abrir<EstabelecimentoViewBrowser>();
            var janela = Tela.Janela(browser);
            Tela.Selecionar(browser, e => e.codigo == "0101");
            // Tipo 1 with this 11-digit document makes the save fail with a tooltip on Documento.
            Tela.Preencher(janela, "Tipo", "1", "Documento", "12345678900");
            Tela.Clicar(Tela.Botao(janela, "Salvar"));
            Assert.Equal("O documento é inválido", Tela.Erro(janela, "Documento"));
        }

        [Fact]
        public void ConfiguracoesGeraisSavesASwitchAndRefusesAssetsWithLongerSerialNumbers()
        {
            try
            {
                // The serial-number length (campo 5) and the panel refresh time (campo 8) as saved before:
                // the form shows no value for them until they are. The length fits the assets already there.
                var tamanho = Convert.ToInt32(Tela.Sql("select greatest(6, max(length(numero_serie))) from servicos.objetosservicosbase"));
                Tela.Sql("select ns.set_configuracao2(34::smallint, 5, @p1, @p0); select ns.set_configuracao2(34::smallint, 8, '20', @p0)", Guid.Parse(Tela.Grupo), tamanho.ToString());
                Tela.Modal(() => Tela.Rota("Sistema", "Configurações", "Configurações Gerais"), janela =>
                {
                    // The switch's editor takes a bool EditValue.
                    Tela.Preencher(janela, "Habilitar geração de CTe", true);
                    Tela.Clicar(Tela.Botao(janela, "Salvar"));
                });
                // The switch is stored as the text 'True' under campo 24, aplicação 34, for the
                // session's group. The controller reads the same value as a bool.
                Assert.Equal("True", Tela.Sql("select valor from ns.configuracoes where campo = 24 and aplicacao = 34 and grupoempresarial = @p0", Guid.Parse(Tela.Grupo)));
                Assert.True(new Configuracoes.ConfiguracoesController().getConfigurationBool(Configuracoes.LocacoesConfig.GeraCte));

                // An asset whose serial number is one longer than the saved length. With tamanho 6
                // that is "7777777", 7 characters.
                Tela.Sql("insert into servicos.objetosservicosbase (codigo, numero_serie, estabelecimento) values ('A1', @p1, @p0)", Guid.Parse(Tela.Estabelecimento), new string('7', tamanho + 1));
                var mensagens = Tela.Modal(() => Tela.Rota("Sistema", "Configurações", "Configurações Gerais"), janela =>
                {
                    Tela.Preencher(janela, "Habilitar geração de CTe", false);
                    Tela.Clicar(Tela.Botao(janela, "Salvar"));
                });
                // The second save is refused with a message naming that asset and its length.
                // Modal returns the message box texts.
                Assert.Contains(mensagens, m => m.Contains("Existem ativos com quantidade de caracteres maior do que a configurada. Ativo com maior quantidade: '" + new string('7', tamanho + 1) + "' com " + (tamanho + 1) + " caracteres."));
                // Campo 24 is still True, so the switch's change to false was not saved.
                Assert.Equal("True", Tela.Sql("select valor from ns.configuracoes where campo = 24 and grupoempresarial = @p0", Guid.Parse(Tela.Grupo)));
            }
            finally { Tela.Sql("delete from ns.configuracoes; delete from servicos.objetosservicosbase where codigo = 'A1'"); }
        }

        [Fact]
        public void ConfiguracaoDeEmailIsSavedForTheUserWithTheEncodedPasswordAndChanged()
        {
            try
            {
                // The confirmation first differs from the password, then it is corrected and saved
                // again in the same window.
                var mensagens = Tela.Modal(() => Tela.Rota("Sistema", "Configurações", "Configurações de e-mail"), janela =>
                {
                    Tela.Preencher(janela, "Servidor SMTP", "smtp.exemplo.example", "Porta", "587", "Usuário", "envio@exemplo.example",
                        "Senha", "segredo", "Confirmação Senha", "outra", "Nome Remetente", "Locações", "E-mail do Remetente", "envio@exemplo.example");
                    Tela.Clicar(Tela.Botao(janela, "Salvar"));
                    Tela.Preencher(janela, "Confirmação Senha", "segredo");
                    Tela.Clicar(Tela.Botao(janela, "Salvar"));
                });
                // The stored password is MiscelaniaCriprografia.Codificar of the typed text, in
                // the row of the logged user's id.
                Assert.Equal("smtp.exemplo.example|587|" + Dalnovio.Common.Utils.MiscelaniaCriprografia.Codificar("segredo"),
                    Tela.Sql("select servidor || '|' || porta || '|' || senha from ns.configuracoesemails where usuario = '6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a05'"));

                Tela.Modal(() => Tela.Rota("Sistema", "Configurações", "Configurações de e-mail"), janela =>
                {
                    // Reopening the form shows the password decoded back to the typed text.
                    Assert.Equal("segredo", Tela.Editor(janela, "Senha").Text);
                    Tela.Preencher(janela, "Porta", "465");
                    Tela.Clicar(Tela.Botao(janela, "Salvar"));
                });
                // The count of 1 shows that the saved row now holds port 465.
                Assert.Equal(1L, Tela.Sql("select count(*) from ns.configuracoesemails where porta = 465"));
            }
            finally { Tela.Sql("delete from ns.configuracoesemails"); }
        }
    }
}
