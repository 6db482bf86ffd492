/*
 * Stores one row of a delivery price table in ns.tabelas_precos_de_entregas_itens. A row holds a
 * postal-code range from cep_inicial to cep_final, a location description, a range value and the
 * delivery price. Create and update build API models with the same fields, and delete sends only
 * the key. The controller's lookups find these rows by comparing a postal code against the two
 * bounds.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Produto;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.TabelaDePreco
{
    [Table("tabelas_precos_de_entregas_itens",Schema ="ns"),
    YodaViewOrderBy("Por Atualização", new string[] { "lastupdate" }, YodaViewOrderByDirection.Desc, Default = true)]

    public class TabelaPrecoDeEntregaItemEntity : YodaEntity
    {
        [Key]
        public Guid id { get; set; }
        public Guid id_tabela_preco_de_entrega { get; set; }

        [YodaViewDisplay("Localização")]
        public string descricao { get; set; }

        // Kept as a string and compared as text by the controller, so bounds must use the same
        // length and format as the codes looked up.
        [YodaViewDisplay("CEP Inicial")]
        public string cep_inicial { get; set; }

        [YodaViewDisplay("CEP Final")]
        public string cep_final { get; set; }
        // Not sent by any parser; the controller passes it to RetriveAll alongside the postal-code
        // filter.
        public int range { get; set; }

        public DateTime lastupdate { get; set; }

        [YodaViewDisplay("Valor", DataType = YodaDataType.Numeric)]
        public decimal valor { get; set; }

        // valor starts at 0, and the controller's RetornaItemTabela returns such an instance when
        // no range matches.
        public TabelaPrecoDeEntregaItemEntity()
        {
            this.valor = 0M;
        }

        public TabelaPrecoDeEntregaItemNovoAPI ParserToTabelaPrecoDeEntregaItemNovoAPI()
        {
            var result = new TabelaPrecoDeEntregaItemNovoAPI();
            result.id = id;
            result.id_tabela_preco_de_entrega = this.id_tabela_preco_de_entrega;
            // ToString on a string returns the same text, but it throws NullReferenceException
            // when cep_inicial or cep_final is null, so both must be set before parsing.
            result.cep_inicial = this.cep_inicial.ToString();
            result.cep_final = this.cep_final.ToString();
            result.valor = this.valor;
            result.descricao = this.descricao;

            return result;
        }
        public TabelaPrecoDeEntregaItemAlterarAPI ParserToTabelaPrecoDeEntregaItemAlterarAPI()
        {
            var result = new TabelaPrecoDeEntregaItemAlterarAPI();
            result.id = this.id;
            result.id_tabela_preco_de_entrega = this.id_tabela_preco_de_entrega;
            result.cep_inicial = this.cep_inicial.ToString();
            result.cep_final = this.cep_final.ToString();
            result.valor = this.valor;
            result.descricao = this.descricao;
            return result;
        }

        public TabelaPrecoDeEntregaItemExcluirAPI ParserToTabelaPrecoDeEntregaItemExcluirAPI()
        {
            var result = new TabelaPrecoDeEntregaItemExcluirAPI();
            result.id = this.id;

            return result;
        }
    }
}
