/*
 * Maps one row of ns.acessosperfisusuarios: a profile's enabled flag for one module/operation
 * pair, stored as the enums' int values.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Framework.CoreApplication
{
    [Table("acessosperfisusuarios", Schema = "ns")]
    [YodaViewOrderBy("Por Nome", new String[] { "nome" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class AcessoPerfilUsuarioEntity : YodaEntity
    {
        [Key]
        public Guid acessoperfilusuario { get; set; }

        public int sistema { get; private set; }

        public int modulo { get; set; }

        public int acesso { get; set; }

        public bool ativado { get; set; }

        public Guid perfilusuario { get; set; }

        // Display-only text, filled from the enum descriptions by the access form and never
        // stored.
        [NotMapped]
        public string modulo_descricao { get; set; }

        [NotMapped]
        public string acesso_descricao { get; set; }


        public AcessoPerfilUsuarioEntity() 
        {
            // sistema has a private setter, so every instance built in code carries 29, matching
            // the controller's filters.
            this.sistema = 29;
        }
    }
}
