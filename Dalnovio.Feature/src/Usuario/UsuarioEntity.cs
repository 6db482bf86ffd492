/*
 * Maps a user record to a database table and tells the generic views which of its fields to show
 * and filter on, keyed by a Guid.
 */
using System;
using Dalnovio.Framework.Yoda;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dalnovio.Feature.source.Usuario;


namespace Dalnovio.Feature.Usuario
{
    /// <summary>
    /// Users live in the ns schema and are listed by login, ascending, by default.
    /// </summary>
    [Table("usuarios", Schema="ns")]
    [YodaViewOrderBy("Por Login", new string[] { "login" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class UsuarioEntity : YodaEntity
    {
        // The Guid key has no display or filter attribute, unlike the login, name and status
        // fields below it.
        [Key]
        public System.Guid usuario { get; set; }

        // Only login sets an explicit Text data type.
        [YodaViewDisplay("Login", DataType = YodaDataType.Text)]
        [YodaViewFiltered("")]
        public string login { get; set; }

        [YodaViewDisplay("Nome")]
        [YodaViewFiltered("")]
        public string nome { get; set; }

        [YodaViewDisplay("Situação")]
        [YodaViewFiltered("")]
        public UsuarioSituacao situacao { get; set; }

        public UsuarioEntity()
        {

        }
    }
}
