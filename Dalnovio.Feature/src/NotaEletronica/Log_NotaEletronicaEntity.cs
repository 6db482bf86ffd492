/*
 * Maps the df_logdocumentos table in the ns schema: one entry per action on a fiscal document,
 * linked through id_docfis and ordered by date by default.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dalnovio.Framework.Yoda;

namespace  Dalnovio.Feature.NotaEletronica
{
    [Table("df_logdocumentos", Schema = "ns"), YodaViewOrderBy("Por Data", new string[] { "data" }
        , YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class Log_NotaEletronicaEntity: YodaEntity
    {
        [Key]
        public System.Guid logdocumento { get; set; }
        public System.DateTime data { get; set; }
        public System.Guid id_docfis { get; set; }
        public string acao { get; set; }
        public string mensagem { get; set; }
    }
}
