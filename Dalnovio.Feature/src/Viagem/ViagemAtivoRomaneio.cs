/*
 * Read-only row shape for the vw_viagensobjetosservicosbase view, with product code and
 * description, service order, equipment and serial number flattened into plain columns. It has no
 * request builders, unlike the editable trip-asset entity.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Viagem
{
    [Table("vw_viagensobjetosservicosbase", Schema = "servicos")]
    [YodaViewOrderBy("Por Criação", new String[] { "lastupdate" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class ViagemAtivoRomaneio:YodaEntity
    {
        [Key]
        public Guid id { get; set; }
        public Guid viagem{ get; set; }
        public Guid produto_id { get; set; }
        public String codigo { get; set; }
        public String descricao { get; set; }
        public String ordemservico { get; set; }
        public String equipamento { get; set; }
        public String serie { get; set; }
        // Not nullable here, while ordemservicoobjetoservico below may be null.
        public Guid ordemservico_id { get; set; }
        public Guid? ordemservicoobjetoservico { get; set; }
    }
}
