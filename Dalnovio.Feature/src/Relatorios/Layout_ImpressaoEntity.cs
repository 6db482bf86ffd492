/*
 * Print layout row; a nullable add_id links it to an AnaliseDinamicaEntity key, and
 * LayoutEtiquetaEntity.id_relatorio references layoutrelatorio.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Relatorios
{
    [Table("layoutsrelatorios",Schema="ns")]
    [YodaViewOrderBy("Por Nome", new string[] { "nome" }, Default = true)]    
    public class Layout_ImpressaoEntity : YodaEntity
    {        
        [Key]
        public int layoutrelatorio { get; set; }
        public string nome { get; set; }
        public int folderid { get; set; }
        public byte sistema { get; set; }
        public Guid? add_id { get; set;}
    }
}
