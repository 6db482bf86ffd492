/*
 * View record whose Guid id joins AnaliseDinamicaEntity.nsview_id; RetrieveLayoutByView filters
 * these by exact view_name.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Relatorios
{
    [Table("views", Schema = "nsview")]
    [YodaViewOrderBy("Por Atualização", new string[] { "lastupdate" }, Default = true)]
    public class ViewEntity : YodaEntity
    {
        [Key]
        public Guid id { get; set; }
        public string view_name { get; set; }
        public byte view_sistema { get; set; }
        public string view_script { get; set; }
    }
}
