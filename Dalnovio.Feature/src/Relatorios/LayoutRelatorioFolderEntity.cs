/*
 * Maps the same folder table as Layout_FolderEntity with fewer columns, sistema typed as long
 * instead of byte, and default order by nome.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Relatorios
{
    [Table("layoutsrelatoriosfoldersctl", Schema = "ns")]
    [YodaViewOrderBy("Por Código", new string[] { "nome" }, Default = true)]
   public class LayoutRelatorioFolderEntity : YodaEntity
    { 
        [Key]
        public int layoutrelatoriofolder { get; set; }
        public string nome { get; set; }
        public long sistema { get; set; }
    }
}
