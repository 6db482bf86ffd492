/*
 * Maps rows of the servicos.vw_resumo_os view, sorted by documentogerado ascending by default.
 * Each row is one summary line tied to a service order through ordemservico.
 */
using Dalnovio.Feature.Negocio;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.OrdemServico
{
    [YodaViewOrderByAttribute("Por Documento", new string[] { "documentogerado" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    [Table("vw_resumo_os", Schema = "servicos")]
    public class ResumoOSEntity : YodaEntity
    {
        [Key]
        public Guid id { get; set; }
        public String documentogerado { get; set; }
        public String numero { get; set; }
        public String situacao { get; set; }
        public Guid ordemservico { get; set; }
        public Guid? registro { get; set; }
        // Kind of summary line; registro is nullable, so a line need not point to a record.
        public TipoLinhaResumo tipo { get; set; }
        public String acoes { get; set; }


        public ResumoOSEntity() { }
    }
}
