/*
 * Maps rows of the locacoes.vw_controle_itens_contrato view, one per document item keyed by
 * documentoitem, into a grid ordered by product description by default. Requested and sent
 * quantities are read from the view, and the amount still to send is computed in memory from those
 * two values rather than stored as a column.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;
using System.ComponentModel.DataAnnotations;

namespace Dalnovio.Feature.Contrato
{
    [YodaViewOrderBy("Por Produto", new string[] { "object_descricao" }, Default = true)]
    [Table("vw_controle_itens_contrato", Schema = "locacoes")]
    public class ContratoProdutoControleEntity : YodaEntity
    {

        [Key]
        public Guid documentoitem { get; set; }

        public String pedido { get; set; }

        // Only the contract key is loaded, because no join to a contract entity is declared here.
        public System.Guid contrato { get; set; }

        [YodaViewFiltered("")]
        [YodaViewDisplay("Código")]
        public String object_codigo { get; set; }

        [YodaViewFiltered("")]
        [YodaViewDisplay("Descrição")]
        public String object_descricao { get; set; }

        [YodaViewDisplay("Qtd. Solicitada", DataType = YodaDataType.Numeric)]
        public decimal object_quantidade { get; set; }

        [YodaViewDisplay("Qtd. Enviada", DataType = YodaDataType.Numeric)]
        public decimal qtd_enviada { get; set; }

        // Computed, not stored; it never goes negative. Example: requested 10, sent 12 gives 0;
        // requested 10, sent 4 gives 6.
        [NotMapped]
        [YodaViewDisplay("Qtd. A Enviar", DataType = YodaDataType.Numeric)]
        public decimal qtd_a_enviar
        {
            get { return (this.object_quantidade >= qtd_enviada ? this.object_quantidade - qtd_enviada : decimal.Zero); }
        }
    }
}
