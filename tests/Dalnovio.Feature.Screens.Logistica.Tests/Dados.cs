// Rows of other menu pages that the Logística screens work on (client, rental product with its unit,
// equipment), written as plain SQL; and a service order with one item made through its screen's
// controllers.
using System;
using Dalnovio.Feature.OrdemServico;
using Dalnovio.Feature.Screens.Produto.Tests;

namespace Dalnovio.Feature.Screens.Logistica.Tests
{
    public static class Dados
    {
        /// <summary>Logs in as ADMIN, who belongs to a user group working in the seeded establishment (the
        /// trip browser and the panels offer the establishments of the user's group).</summary>
        public static void Login()
        {
            Tela.Sql("update ns.usuarios set grupodeusuario = coalesce(grupodeusuario, gen_random_uuid()) where login = 'ADMIN';" +
                     "insert into ns.gruposdeusuariosestabelecimentos (grupodeusuario, estabelecimento) select grupodeusuario, @p0 from ns.usuarios where login = 'ADMIN' on conflict do nothing",
                     Tela.Estabelecimento);
            Tela.Login();
        }

        public static Guid Cliente()
        {
            var id = Guid.NewGuid();
            Tela.Sql("insert into ns.pessoas (id, pessoa, nome, nomefantasia, bloqueado, contratounificadonacobranca, clienteativado) values (@p0, @p1, 'Obra Exemplo', 'Obra Exemplo', false, false, 1)",
                     id, Tela.Codigo("C"));
            return id;
        }

        public static Guid Produto()
        {
            var id = Guid.NewGuid();
            Tela.Sql("insert into estoque.produtos (produto, codigo, especificacao, precovenda, locacao, unidadedemedida) values (@p0, @p1, 'Andaime tubular', 0, true, @p2)",
                     id, Tela.Codigo("AND"), Tela.Unidade);
            return id;
        }

        public static Guid Equipamento(Guid produto)
        {
            var id = Guid.NewGuid();
            Tela.Sql("insert into servicos.objetosservicosbase (objetoservicobase, codigo, numero_serie, produto, estabelecimento) values (@p0, @p1, @p1, @p2, @p3)",
                     id, Tela.Codigo("EQ"), produto, Tela.Estabelecimento);
            return id;
        }

        /// <summary>A rental order (negócio) of the client with a business type: the service order browser lists the orders of such.</summary>
        public static Guid Pedido(Guid cliente)
        {
            Guid operacao = Guid.NewGuid(), negocio = Guid.NewGuid();
            Tela.Sql("insert into crm.negociosoperacoes (proposta_operacao, codigo, descricao) values (@p0, @p1, 'Locação');" +
                     "insert into crm.negocios (documento, numero, id_operacao, id_cliente, id_estabelecimento, dataemissao, datadonegocio, valordonegocio, percentualdonegocio," +
                     " periodoentrega_retirada, datadeentrega_retirada, valordeentrega, processa_primeira_renovacao, tiponegocio, processa_primeira_locacao, os_virtual, aditivo," +
                     " historico, itens_variaveis, rascunho) values (@p2, @p1, @p0, @p3, @p4, now(), now(), 0, 0, 0, now(), 0, false, 0, false, false, false, false, false, false)",
                     operacao, Tela.Codigo("P"), negocio, cliente, Tela.Estabelecimento);
            return negocio;
        }

        /// <summary>A service order of the category of that type (0 Entrega, 1 Retirada ...) with one item of a new product.</summary>
        public static OrdemServicoObjetoServicoEntity Ordem(int tipo = 0, decimal frete = 0, bool comEquipamento = true)
        {
            var os = new OrdemServicoEntity
            {
                ordemservico = Guid.NewGuid(), data_criacao = DateTime.Today, estabelecimento_id = Tela.Estabelecimento, cliente_id = Cliente(), frete = frete,
                os_categoria = (Guid)Tela.Sql("select os_categoria from servicos.ordensservicos_categorias where tipo = @p0", tipo),
                tipoordemservico_id = (Guid)Tela.Sql("select tipoordemservico from servicos.tiposordensservicos where descricao = 'PADRAO'"), observacao = "Portaria 2"
            };
            os.negocio_id = Pedido(os.cliente_id);
            CadastrosTests.Ok(new OrdemServicoController().Insert(os));
            var produto = Produto();
            var item = new OrdemServicoObjetoServicoEntity { ordemservicoobjetoservico = Guid.NewGuid(), ordemservico_id = os.ordemservico, produto_id = produto };
            if (comEquipamento) item.objetoservicobase_id = Equipamento(produto);
            CadastrosTests.Ok(new OrdemServicoObjetoServicoController().Insert(item));
            return item;
        }
    }
}
