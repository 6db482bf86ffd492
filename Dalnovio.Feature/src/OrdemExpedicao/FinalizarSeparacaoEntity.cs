using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.OrdemExpedicao
{
    /// <summary>
    /// Read-only view of expedition items for the finishing screen; ra_item is the key and rows are
    /// ordered by product by default.
    /// </summary>
    [Table("vw_ra_itens_finalizarpedido", Schema = "estoque")]
    [YodaViewOrderBy("Por Produto", new string[] { "produto" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class FinalizarSeparacaoEntity : YodaEntity
    {
        /// <summary>
        /// Get or Set ra_item - Campo chave
        /// </summary>
        [Key]
        public Guid ra_item
        {
            get;
            set;
        }
        /// <summary>
        /// Get or Set ra
        /// </summary>
        public Guid ra
        {
            get;
            set;
        }

        /// <summary>
        /// Get or Set item
        /// </summary>
        public string item
        {
            get;
            set;
        }

        /// <summary>
        /// Get or Set equipamento
        /// </summary>
        public string equipamento
        {
            get;
            set;
        }

        /// <summary>
        /// Get or Set volume
        /// </summary>
        public string volume
        {
            get;
            set;
        }

        /// <summary>
        /// Get or Set volume_numero
        /// </summary>
        public string volume_numero
        {
            get;
            set;
        }


        /// <summary>
        /// Get or Set equipamento_id
        /// </summary>
        public Guid? equipamento_id
        {
            // A null value marks an item that still needs an asset; both the separation and the
            // batch auto-finish rely on this.
            get;
            set;
        }

        /// <summary>
        /// Get or Set item_id
        /// </summary>
        public Guid item_id
        {
            get;
            set;
        }

        /// <summary>
        /// Get or Set produto_id
        /// </summary>
        public Guid produto_id
        {
            get;
            set;
        }

        /// <summary>
        /// Get or Set ra_item_status
        /// </summary>
        public byte ra_item_status
        {
            // Holds a SituacaoOrdemExpedicaoItem value as a byte and is cast back for comparisons.
            get;
            set;
        }

        public Guid? ativo_estoqueorigem
        {
            get;
            set;
        }
        public Guid? ra_item_estoquedestino
        {
            get;
            set;
        }
        public bool localestoquediferente
        {
            get;
            set;
        }
    }
}
