// Stock groups, groups of establishments, the balances (Saldo Disponível, Saldo de ativos by
// establishment, stock place and stock group) and the Consulta's Listagem de Ativos.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Produto;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;
using Xunit;

namespace Dalnovio.Feature.Screens.Produto.Tests
{
    public class EstoqueTests
    {
        public EstoqueTests() { Tela.Login(); }

        static void Ok(APIResultSet resultado) => Assert.True(resultado.Codigo == "OK", resultado.Mensagem);

        /// <summary>
        /// The group is inserted first, then each given place is linked to it. With no places, only
        /// the group is created.
        /// </summary>
        static GrupoDeEstoqueEntity GrupoDeEstoque(params Guid[] locais)
        {
            var grupo = new GrupoDeEstoqueEntity { grupodeestoque = Guid.NewGuid(), codigo = Tela.Codigo("GE"), descricao = "Depósitos" };
            Ok(new GrupoDeEstoqueController().Insert(grupo));
            foreach (var local in locais)
                Ok(new GrupoDeEstoqueLocalDeEstoqueController().Insert(new GrupoDeEstoqueLocalDeEstoqueEntity { grupodeestoquelocaldeestoque = Guid.NewGuid(), grupodeestoque = grupo.grupodeestoque, localdeestoque = local }));
            return grupo;
        }

        [Fact]
        public void GrupoDeEstoqueTakesOnePlaceOfEachEstablishment()
        {
            // Both places belong to Tela.Estabelecimento, so the second link is refused below.
            Guid local = CadastroTests.Local(), outro = CadastroTests.Local();
            var grupo = GrupoDeEstoque(local);
            var locais = new GrupoDeEstoqueLocalDeEstoqueController();
            // EstoqueJaUtilizado turns true once the place is linked. It is false again after the
            // group is deleted, which shows the links go with the group.
            Assert.True(locais.EstoqueJaUtilizado(local));
            Assert.True(locais.EstabelecimentoExisteNoGrupo(Tela.Estabelecimento, grupo.grupodeestoque));
            Assert.Contains(local, new GrupoDeEstoqueController().RetornaListagemEstoques(Tela.Estabelecimento));
            Assert.Equal("0101", locais.RetriveOne(l => l.localdeestoque == local).codigo_estabelecimento);
            // outro is in the same establishment as local, so the group takes only one of them.
            Assert.Equal("Só é permitido adicionar um estoque de cada estabelecimento.", locais.Insert(new GrupoDeEstoqueLocalDeEstoqueEntity
                { grupodeestoquelocaldeestoque = Guid.NewGuid(), grupodeestoque = grupo.grupodeestoque, localdeestoque = outro }).Mensagem);
            // The group's code is the first visible column, so the row starts with it.
            Assert.Contains(Tela.Linhas(Tela.Abre("Produto", "Produto", "Grupo de Estoque")), l => l.StartsWith(grupo.codigo));

            grupo.descricao = "Depósitos centrais";
            Ok(new GrupoDeEstoqueController().Update(grupo));
            Ok(new GrupoDeEstoqueController().Delete(grupo));
            Assert.False(locais.EstoqueJaUtilizado(local));
        }

        [Fact]
        public void GrupoDeAtivosPorEstabelecimentoKeepsEachEstablishmentOnce()
        {
            var grupo = new GrupoAtivoEstabelecimentoEntity { id = Guid.NewGuid(), codigo = Tela.Codigo("GA"), descricao = "Região Sul" };
            Ok(new GrupoAtivoEstabelecimentoController().Insert(grupo));
            var itens = new GrupoAtivoEstabelecimentoItemController();
            Ok(itens.Insert(new GrupoAtivoEstabelecimentoItemEntity { id = Guid.NewGuid(), grupo_ativo_estabelecimento = grupo.id, estabelecimento = Tela.Estabelecimento }));
            // Adding the establishment a second time to the same group is refused.
            Assert.Equal("O estabelecimento já está no grupo", itens.Insert(new GrupoAtivoEstabelecimentoItemEntity { id = Guid.NewGuid(), grupo_ativo_estabelecimento = grupo.id, estabelecimento = Tela.Estabelecimento }).Mensagem);
            Assert.Contains(Tela.Linhas(Tela.Abre("Produto", "Produto", "Grupo de Ativos por Estabelecimento")), l => l.StartsWith(grupo.codigo));

            grupo.descricao = "Região Sudeste";
            Ok(new GrupoAtivoEstabelecimentoController().Update(grupo));
            Ok(new GrupoAtivoEstabelecimentoController().Delete(grupo));
            // Deleting the group also removes its establishment items.
            Assert.Equal(0L, Tela.Sql("select count(*) from locacoes.grupo_ativos_estabelecimentos_itens where grupo_ativo_estabelecimento = @p0", grupo.id));
        }

        [Fact]
        public void SaldosCountTheAvailableEquipmentsByEstablishmentPlaceGroupAndCategory()
        {
            // The product is made with controlaEquipamento true before two equipments go into the
            // same place. Every balance below expects the count 2.
            var produto = CadastroTests.Produto(true);
            var local = CadastroTests.Local();
            var grupo = GrupoDeEstoque(local);
            EquipamentoTests.Equipamento(produto, local);
            EquipamentoTests.Equipamento(produto, local);
            string codigo = (string)Tela.Sql("select codigo from estoque.produtos where produto = @p0", produto);

            // In these trees the product row sits one level down in Saldo de ativos and two levels
            // down in Saldo de ativos - Local de Estoque. The group balance is a root row.
            Assert.Contains(">" + codigo + " | Escora metálica | 2", Tela.Linhas(Tela.Abre("Produto", "Produto", "Saldo de ativos")));
            Assert.Contains(">>" + codigo + " | Escora metálica | 2", Tela.Linhas(Tela.Abre("Produto", "Produto", "Saldo de ativos - Local de Estoque")));
            Assert.Contains(grupo.codigo + " | Depósitos | 2", Tela.Linhas(Tela.Abre("Produto", "Produto", "Saldo de ativos - Grupos de Estoques")));

            List<string> linhas = null;
            // Aplicar is first clicked with no establishment chosen to raise the message. Then the
            // establishment is set and Aplicar runs again before the rows are read.
            var mensagens = Tela.AbreModal("Produto", "Produto", "Saldo Disponível", tela =>
            {
                var aplicar = Tela.Todos(tela).OfType<SimpleButton>().Single(b => b.Text == "Aplicar");
                aplicar.PerformClick(); Tela.Espera(500);
                Tela.Todos(tela).OfType<SearchLookUpEdit>().Single().EditValue = Tela.Estabelecimento; Tela.Espera(1000);
                aplicar.PerformClick(); Tela.Espera(3000);
                linhas = Tela.Linhas(tela);
            });
            // AbreModal returns the texts of the message boxes closed during the steps.
            Assert.Contains(mensagens, m => m.EndsWith("Selecione o estabelecimento para prosseguir."));
            // The product's row ends with its count of 2.
            Assert.Contains(linhas, l => l.Contains(codigo) && l.EndsWith("2"));
        }

        [Fact]
        public void ListagemDeAtivosListsTheEquipmentsBySerialNumberProductAndCategory()
        {
            // This test uses EquipamentoTests.Equipamento with no arguments, which builds its own
            // product and place.
            var equipamento = EquipamentoTests.Equipamento();
            string produto = (string)Tela.Sql("select especificacao from estoque.produtos where produto = @p0", equipamento.produto);
            List<string> porSerie = null, porProduto = null;
            // The trailing space is part of the caption searched for.
            Tela.AbreModal("Produto", "Consulta", "Listagem de Ativos ", tela =>
            {
                var agrupador = Tela.Todos(tela).OfType<RadioGroup>().Single();
                var aplicar = Tela.Todos(tela).OfType<SimpleButton>().Single(b => b.Text == "Aplicar");
                // The assertions below read index 2 as the serial-number grouping and index 1 as
                // the product grouping.
                agrupador.SelectedIndex = 2;
                aplicar.PerformClick(); Tela.Espera(3000);
                porSerie = Tela.Linhas(tela);
                agrupador.SelectedIndex = 1;
                aplicar.PerformClick(); Tela.Espera(3000);
                porProduto = Tela.Linhas(tela);
            });
            Assert.Contains(porSerie, l => l.Contains(equipamento.numero_serie) && l.Contains("Disponível"));
            Assert.Contains(porProduto, l => l.Contains(produto));
        }
    }
}
