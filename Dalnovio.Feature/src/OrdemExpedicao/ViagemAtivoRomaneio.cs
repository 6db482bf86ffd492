/*
 * Read-only model of the view servicos.vw_viagensobjetosservicosbase, each row tying a viagem to a
 * product, its code and description, a service order and the equipment with its serial. The class
 * holds no logic beyond the mapping.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.OrdemExpedicao
{
    [Table("vw_viagensobjetosservicosbase", Schema = "servicos")]
    [YodaViewOrderBy("Por Criação", new string[] { "lastupdate" }, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default = true)]
    public class ViagemAtivoRomaneio : YodaEntity
    {

        [Key]
        public Guid id { get; set; }
        public Guid viagem { get; set; }
        public Guid produto_id { get; set; }
        public string codigo { get; set; }
        public string descricao { get; set; }
        public string ordemservico { get; set; }
        public string equipamento { get; set; }
        public string serie { get; set; }

        // The constructor only calls the base constructor.
        public ViagemAtivoRomaneio() : base()
        {

        }



    }
}
