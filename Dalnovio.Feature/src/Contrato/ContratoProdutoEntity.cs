/*
 * Lists contract items from locacoes.vw_resumo_itens_contrato, sorted by item description. Two
 * yes/no text columns are derived in code from the loaded quantities and from the complementado
 * link. Both derived columns are read-only and not mapped, so they are recomputed from the current
 * property values on every read.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;
using System.ComponentModel.DataAnnotations;

namespace Dalnovio.Feature.Contrato
{
    [YodaViewOrderBy("Por Produto", new string[] { "object_descricao" }, Default = true)]
    [Table("vw_resumo_itens_contrato", Schema = "locacoes")]
    public class ContratoProdutoEntity : YodaEntity
    {
        // documentoitem is the key, so each row is one item; documento and contrato repeat across
        // the items of the same document or contract.
        [Key]
        public Guid documentoitem { get; set; }
        public Guid documento { get; set; }
    	public System.Guid contrato { get; set; }
        public String pedido { get; set; }
        public String object_codigo { get; set; }

        [YodaViewDisplay("Descrição")]
        public String object_descricao { get; set; }

        [YodaViewDisplay("Qtd. Solicitada", DataType = YodaDataType.Numeric)]
        public decimal object_quantidade { get; set; }

        [YodaViewDisplay("Qtd. Enviada", DataType = YodaDataType.Numeric)]
        public decimal qtd_enviada { get; set; }

        public Guid object_categoriaproduto { get; set; }
        public Nullable<Guid> object_produto { get; set; }
        public Nullable<Guid> produto { get; set; }

        [YodaViewDisplay("Unidade")]
        public String object_unidade_codigo { get; set; }
        public String object_unidade_descricao { get; set; }
        public Nullable<Guid> complementado { get; set; }

        // Returns "Não" whenever complementado has a value and "Sim" when it is null, so only
        // items with no complemented link count as original.
        [NotMapped]
        [YodaViewDisplay("Pedido Original")]
        public string pedido_original { get { return this.complementado.HasValue ? "Não" : "Sim"; } }

        // Compares the sent quantity with the requested one: 10 requested and 7 sent gives "Sim",
        // while 10 or 12 sent gives "Não", so sending more than requested is not flagged.
        [NotMapped]
        [YodaViewDisplay("Pendência")]
        public string pendente { get { return this.qtd_enviada < this.object_quantidade ? "Sim" : "Não"; } }
        public string estabelecimento { get; set; }
        public string cliente { get; set; }

        public string codigo { get; set; }
    }
}
