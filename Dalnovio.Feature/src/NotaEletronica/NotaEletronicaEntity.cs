/*
 * Maps the df_docfis table in the ns schema to fiscal document records, sortable by number, the
 * default, or by issue date.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.NotaEletronica
{
    // -------------------------------------------------------------------
    // ATENÇÃO !!!! : AUTO-GERADO ~ Modifcação irá ser sobreposta
    // -------------------------------------------------------------------

    [Table("df_docfis", Schema = "ns")]
    [YodaViewOrderBy("Por Número", new string[] { "numero" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    [YodaViewOrderBy("Por Data Emissão", new string[] { "emissao" }, YodaViewOrderByDirection.Asc, YodaDataType.Text)]
    public class NotaEletronicaEntity : YodaEntity
    {
        [Key]
        public Guid id { get; set; }
        public System.DateTime dataentradasaida { get; set; }
        public System.DateTime dataprevisao_entradasaida { get; set; }
        public System.DateTime emissao { get; set; }
        // Held as a single byte, so the status ranges from 0 to 255.
        public byte situacao { get; set; }
        
        public string numero { get; set; }
        // Nullable link to another document; null means no document is linked.
        public Guid? id_documento_vinculado { get; set; }
    }
}
