/*
 * Request models for delivery price tables, their items and their item products. Each concrete
 * class carries an API attribute that pairs a first string, "ns" or "locacoes", with an operation
 * name, and its public properties form the payload. The "Novo" and "Alterar" variants of an entity
 * hold the same fields, so a new record and an edit differ only in the attribute, while the
 * "Excluir" variants hold just the id.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.TabelaDePreco
{
    #region Itens
    [API("ns", "api_tabelaPrecoDeEntregaItemExcluir")]
    public class TabelaPrecoDeEntregaItemExcluirAPI : APIModel
    {
        public Guid id { get; set; }
    }

    [API("ns", "api_tabelaPrecoDeEntregaItemNovo")]
    public class TabelaPrecoDeEntregaItemNovoAPI : APIModel
    {
        public Guid id { get; set; }
        public string cep_inicial { get; set; }
        public string cep_final { get; set; }
        public decimal valor { get; set; }
        public Guid id_tabela_preco_de_entrega { get; set; }
        public string descricao { get; set; }
    }
    #endregion



    #region Itens_Produtos
    /// <summary>
    /// Declares no members, so the edit payload is exactly the base fields, the same as
    /// TabelaPrecoDeEntregaItemProdutoNovoAPI.
    /// </summary>
    [API("locacoes", "api_tabela_preco_entrega_item_produto_alterar")]
    public class TabelaPrecoDeEntregaItemProdutoAlterarAPI : TabelaPrecoDeEntregaItemProdutoAPI
    {
    }

    /// <summary>
    /// Shared field set for the item product requests; it has no API attribute of its own, so the
    /// attribute on each subclass is what tells the two operations apart.
    /// </summary>
    public class TabelaPrecoDeEntregaItemProdutoAPI : APIModel
    {
        public Guid id { get; set; }
        public Guid id_tabela_preco_de_entrega_item { get; set; }
        public Guid id_catalogo_de_oferta { get; set; }
        public Guid id_oferta { get; set; }
        public Guid id_oferta_item_faturamento { get; set; }
        public Guid id_item_de_faturamento { get; set; }
        public decimal valor { get; set; }
    }

    [API("locacoes", "api_tabela_preco_entrega_item_produto_excluir")]
    public class TabelaPrecoDeEntregaItemProdutoExcluirAPI : APIModel
    {
        public Guid id { get; set; }
    }

    [API("locacoes", "api_tabela_preco_entrega_item_produto_novo")]
    public class TabelaPrecoDeEntregaItemProdutoNovoAPI : TabelaPrecoDeEntregaItemProdutoAPI
    {
    }
    #endregion

    #region TabelaPrecoDeEntrega
    [API("ns", "api_tabelaprecodeentregaalterar")]
    public class TabelaPrecoDeEntregaAlterarAPI : APIModel
    {
        public Guid id { get; set; }
        public string codigo { get; set; }
        public string descricao { get; set; }
        public Guid id_grupoempresarial { get; set; }
        /// <summary>
        /// Nullable, so a table can be sent with no client.
        /// </summary>
        public Guid? id_cliente { get; set; }
        public TipoTabelaDePreco tipo { get; set; }
    }

    [API("ns", "api_tabelaprecodeentregaexcluir")]
    public class TabelaPrecoDeEntregaExcluirAPI : APIModel
    {
        public Guid id { get; set; }
    }

    [API("ns", "api_tabelaprecodeentreganovo")]
    public class TabelaPrecoDeEntregaNovoAPI : APIModel
    {
        public Guid id { get; set; }
        public string codigo { get; set; }
        public string descricao { get; set; }
        public Guid id_grupoempresarial { get; set; }
        public Guid? id_cliente { get; set; }
        public TipoTabelaDePreco tipo { get; set; }
    }
    #endregion
}
