/*
 * Record that ties a view to print layouts: nsview_id matches ViewEntity.id, and its key matches
 * Layout_ImpressaoEntity.add_id in LayoutController.RetrieveLayoutByView.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Relatorios
{
    [Table("analisesdinamicasdedados", Schema = "nsview")]
    [YodaViewOrderBy("Por Atualização", new string[] { "lastupdate" }, Default = true)]
    public class AnaliseDinamicaEntity : YodaEntity
    {
        [Key]
        public Guid analisedinamicadedados { get; set; }
        public string nome { get; set; }
        public Guid nsview_id { get; set; }
    }
}
