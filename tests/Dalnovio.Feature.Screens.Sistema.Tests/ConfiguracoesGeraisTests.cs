// Sistema page, Configurações Gerais: the IBS/CBS switch is on the form and saved.
using System;
using Xunit;

namespace Dalnovio.Feature.Screens.Tests
{
    public class ConfiguracoesGeraisTests
    {
        public ConfiguracoesGeraisTests() { Tela.Entrar(); }

        [Fact]
        public void ConfiguracoesGeraisSavesTheIbsCbsSwitch()
        {
            try
            {
                // The serial-number length (campo 5) and the panel refresh time (campo 8) as saved before.
                var tamanho = Convert.ToInt32(Tela.Sql("select greatest(6, max(length(numero_serie))) from servicos.objetosservicosbase"));
                Tela.Sql("select ns.set_configuracao2(34::smallint, 5, @p1, @p0); select ns.set_configuracao2(34::smallint, 8, '20', @p0)", Guid.Parse(Tela.Grupo), tamanho.ToString());
                Tela.Modal(() => Tela.Rota("Sistema", "Configurações", "Configurações Gerais"), janela =>
                {
                    Tela.Preencher(janela, "Habilitar IBS/CBS?", true);
                    Tela.Clicar(Tela.Botao(janela, "Salvar"));
                });
                Assert.True(new Configuracoes.ConfiguracoesController().getConfigurationBool(Configuracoes.LocacoesConfig.HabilitarIBSCBS));
            }
            finally { Tela.Sql("delete from ns.configuracoes"); }
        }
    }
}
