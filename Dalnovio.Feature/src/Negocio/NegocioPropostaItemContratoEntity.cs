/*
 * Maps the view locacoes.vw_negociospropostasitenscontratos: one row per contract item, with its
 * item, equipment and serial number shown as filterable columns, ordered by item by default.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Negocio
{
    [Table("vw_negociospropostasitenscontratos", Schema = "locacoes")]
    [YodaViewOrderBy("Item", new string[] { "item" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    class NegocioPropostaItemContratoEntity : YodaEntity
    {
        [Key]
        public Guid propostaitemcontrato { get; set; }

        [YodaViewDisplay("Item", DataType = YodaDataType.Text)]
        [YodaViewFiltered("")]
        public string item { get; set; }

        [YodaViewDisplay("Equipamento", DataType = YodaDataType.Text)]
        [YodaViewFiltered("")]
        public string equipamento { get; set; }

        [YodaViewDisplay("Número de Série", DataType = YodaDataType.Text)]
        [YodaViewFiltered("")]
        public string numero_serie { get; set; }

        // Not part of the view; it holds a value kept only in memory.
        [NotMapped]
        public Guid? item_montagem { get; set; }

        // Nullable keys of the deal (documento) and of the contract that the row belongs to.
        public Guid? documento { get; set; }
        public Guid? contrato { get; set; }
    }
}
