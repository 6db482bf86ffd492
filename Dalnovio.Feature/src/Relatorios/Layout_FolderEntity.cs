/*
 * Folder row read by LayoutController.GetFolder, which matches modulo and sistema and returns
 * layoutrelatoriofolder as text.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Relatorios
{
    [Table("layoutsrelatoriosfoldersctl",Schema="ns")]
    [YodaViewOrderBy("Por Nome", new string[] { "nome" }, Default = true)]    
    public class Layout_FolderEntity : YodaEntity
    {
        [Key]
        public int layoutrelatoriofolder { get; set; }
        public string nome { get; set; }
        public int modulo { get; set; }
        public byte sistema { get; set; }
        public string nomemodulo { get; set; }
    }
}
