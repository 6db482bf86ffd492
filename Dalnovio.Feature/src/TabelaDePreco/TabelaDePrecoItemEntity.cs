/*
 * Represents one priced item of a price table, read from the view
 * vw_tabelas_de_precos_itens_versao_atual. Each item links an offer catalog, an offer and a
 * billing item to the table by their ids. The first create parser and the update parser send the
 * existing id with valor_locacao. The second create parser mints a new id and sends the unmapped
 * valor_locacao_novo, and the version entity uses it to submit its items. valor_venda is stored
 * but no parser sends it.
 */
using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.CatalogoOferta;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Feature.ItemFaturamento;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.TabelaDePreco
{
    /// <summary>
    /// The default list order is lastupdate descending, so the most recently changed items show
    /// first.
    /// </summary>
    [Table("vw_tabelas_de_precos_itens_versao_atual", Schema = "locacoes"),
    YodaViewOrderBy("Por Atualização", new string[] { "lastupdate" }, YodaViewOrderByDirection.Desc, Default = true)]
    public class TabelaDePrecoItemEntity : YodaEntity
    {
        [Key]
        public Guid id { get; set; }

        public Guid id_tabela_de_preco { get; set; }

        public Guid id_catalogo_de_oferta { get; set; }

        public Guid id_oferta { get; set; }

        public Guid id_item_de_faturamento { get; set; }

        public DateTime lastupdate { get; set; }

        // Lists show the catalog's code and description for each item and group the rows by the
        // catalog code.
        [ForeignKey("id_catalogo_de_oferta")]
        [YodaViewForeignKeyDisplay("Categoria", "codigo")]
        [YodaViewForeignKeyDisplay("Categoria", "descricao")]
        [YodaViewGroup("codigo")]
        public virtual CatalogoOfertaEntity CatalogoDeOferta { get; set; }

        [ForeignKey("id_oferta")]
        public virtual OfertaEntity Oferta { get; set; }

        // Lists show the billing item's servico as Produto and its descricao as Descrição.
        [ForeignKey("id_item_de_faturamento")]
        [YodaViewForeignKeyDisplay("Produto", "servico")]
        [YodaViewForeignKeyDisplay("Descrição", "descricao")]
        public virtual ItemFaturamentoEntity ItemDeFaturamento { get; set; }

        [YodaViewDisplay("Valor de Locação", DataType = YodaDataType.Numeric)]
        public decimal valor_locacao { get; set; }
        public decimal valor_venda { get; set; }

        // Not mapped to the view, so it is never loaded from the database and stays 0 unless set
        // in memory; only the second create parser reads it.
        [NotMapped]
        public decimal valor_locacao_novo { get; set; }

        public TabelaDePrecoItemEntity()
        {
            this.valor_locacao = 0;
            this.valor_venda = 0;
            this.valor_locacao_novo = 0;
        }
        // Sends the item's existing id and its stored rental value valor_locacao as valor.
        public TabelaDePrecoItemNovoAPI ParserToTabelaDePrecoItemNovoAPI()
        {
            var result = new TabelaDePrecoItemNovoAPI();
            result.id = this.id;
            result.id_tabela_de_preco = this.id_tabela_de_preco;
            result.id_item_de_faturamento = this.id_item_de_faturamento;
            result.id_oferta = this.id_oferta;
            result.id_catalogo_de_oferta = this.id_catalogo_de_oferta;
            result.valor = this.valor_locacao;

            return result;
        }

        // Each call makes a new Guid, so parsing the same item twice gives two distinct ids. The
        // amount comes from valor_locacao_novo, not from the stored value. Example: with
        // valor_locacao 100 and valor_locacao_novo 110, the model carries 110.
        public TabelaDePrecoItemNovoAPI ParserToTabelaDePrecoItemNovoAPI_v2()
        {
            var result = new TabelaDePrecoItemNovoAPI();
            result.id = Guid.NewGuid();
            result.id_tabela_de_preco = this.id_tabela_de_preco;
            result.id_item_de_faturamento = this.id_item_de_faturamento;
            result.id_oferta = this.id_oferta;
            result.id_catalogo_de_oferta = this.id_catalogo_de_oferta;
            result.valor = this.valor_locacao_novo;

            return result;
        }

        public TabelaDePrecoItemAlterarAPI ParserToTabelaDePrecoItemAlterarAPI()
        {
            var result = new TabelaDePrecoItemAlterarAPI();
            result.id = this.id;
            result.id_tabela_de_preco = this.id_tabela_de_preco;
            result.id_item_de_faturamento = this.id_item_de_faturamento;
            result.id_oferta = this.id_oferta;
            result.id_catalogo_de_oferta = this.id_catalogo_de_oferta;
            result.valor = this.valor_locacao;

            return result;
        }

        // Only the key is needed to delete an item.
        public TabelaDePrecoItemExcluirAPI ParserToTabelaDePrecoItemExcluirAPI()
        {
            var result = new TabelaDePrecoItemExcluirAPI();
            result.id = this.id;

            return result;
        }

    }
}
