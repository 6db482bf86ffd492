/*
 * Holds per-product freight values attached to a delivery price item, stored in
 * locacoes.tabelas_de_precos_itens_produtos. Each row links an offer catalog, an offer and a
 * billing item. Its three parsers are internal and return the APIModel base type rather than their
 * concrete models. Create and update copy the keys and send valor_frete as valor, and delete sends
 * only the id.
 */
using Dalnovio.API;
using Dalnovio.Feature.CatalogoOferta;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Feature.ItemFaturamento;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.TabelaDePreco
{
    [Table("tabelas_de_precos_itens_produtos",Schema = "locacoes"),
    YodaViewOrderBy("Por Atualização", new string[] { "lastupdate" }, YodaViewOrderByDirection.Desc, Default = true)]
    public class TabelaPrecoDeEntregaItemProdutoEntity : YodaEntity
    {
        [Key]
        public Guid id { get; set; }
        // The parent delivery price item; create and update copy it under the same name.
        public Guid id_tabela_preco_de_entrega_item { get; set; }
        public Guid id_catalogo_de_oferta { get; set; }
        public Guid id_oferta { get; set; }
        public Guid id_item_de_faturamento { get; set; }
        

        // Drives the default list order, newest change first.
        public DateTime lastupdate { get; set; }

        // Lists show the catalog's code and description and group rows by the catalog code.
        [ForeignKey("id_catalogo_de_oferta")]
        [YodaViewForeignKeyDisplay("Categoria", "codigo")]
        [YodaViewForeignKeyDisplay("Categoria", "descricao")]
        [YodaViewGroup("codigo")]
        public virtual CatalogoOfertaEntity CatalogoDeOferta { get; set; }


        [ForeignKey("id_oferta")]
        public virtual OfertaEntity Oferta { get; set; }

        [ForeignKey("id_item_de_faturamento")]
        [YodaViewForeignKeyDisplay("Produto", "servico")]
        [YodaViewForeignKeyDisplay("Descrição", "descricao")]
        public virtual ItemFaturamentoEntity ItemDeFaturamento { get; set; }

        // The row's only amount, labeled Valor in lists; create and update both send it under the
        // name valor.
        [YodaViewDisplay("Valor", DataType = YodaDataType.Numeric)]
        public decimal valor_frete { get; set; }

        // A new row carries zero freight until set, so parsing an untouched entity sends 0.
        public TabelaPrecoDeEntregaItemProdutoEntity()
        {
            valor_frete = 0;

        }

        // Sends the entity's own id, unlike the price item's second create parser, which mints a
        // new one.
        internal APIModel ParserToTabelaDePrecoItemProdutoNovoAPI()
        {
            var result = new TabelaPrecoDeEntregaItemProdutoNovoAPI();
            result.id = id;
            result.id_tabela_preco_de_entrega_item = id_tabela_preco_de_entrega_item;
            result.id_item_de_faturamento = id_item_de_faturamento;
            result.id_oferta = id_oferta;
            result.id_catalogo_de_oferta = id_catalogo_de_oferta;
            result.valor = valor_frete;

            return result;
        }

        internal APIModel ParserToTabelaDePrecoItemProdutoAlterarAPI()
        {
            var result = new TabelaPrecoDeEntregaItemProdutoAlterarAPI();
            result.id = id;
            result.id_tabela_preco_de_entrega_item = id_tabela_preco_de_entrega_item;
            result.id_item_de_faturamento = id_item_de_faturamento;
            result.id_oferta = id_oferta;
            result.id_catalogo_de_oferta = id_catalogo_de_oferta;
            result.valor = valor_frete;

            return result;
        }

        internal APIModel ParserToTabelaDePrecoItemProdutoExcluirAPI()
        {
            var result = new TabelaPrecoDeEntregaItemProdutoExcluirAPI();
            result.id = id;

            return result;
        }

    }
}
