/*
 * Maps a user profile row of ns.perfisusuario, keyed by perfilusuario; nome is filterable and
 * shown with descricao in the browser.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Framework.CoreApplication
{
	[Table("perfisusuario", Schema = "ns")]
    [YodaViewOrderBy("Por Nome", new String[] { "nome" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class PerfilUsuarioEntity : YodaEntity
    {
        [Key]
        public Guid perfilusuario { get; set; }

        [YodaViewFiltered("")]
        [YodaViewDisplay("Nome", DataType = YodaDataType.Text)]
        public string nome { get; set; }

        [YodaViewDisplay("Descrição")]
        public string descricao { get; set; }

        // Not mapped to any column.
        [NotMapped]
        public List<OperacaoAcessoPerfilUsuario> Operacoes { get; set; }

    }
}
