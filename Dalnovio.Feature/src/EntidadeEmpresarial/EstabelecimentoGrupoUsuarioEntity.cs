/*
 * Maps the locacoes.vw_estab_grupodeusuarios view for the Yoda framework, listing estabelecimentos
 * by código, with código and nome fantasia shown and filterable. estabelecimento is declared as
 * the key even though each row also carries a grupodeusuario.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.EntidadeEmpresarial
{
    [Table("vw_estab_grupodeusuarios", Schema = "locacoes")]
    [YodaViewOrderBy("Por Código", new[] { "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class EstabelecimentoGrupoUsuarioEntity : YodaEntity
    {
        [Key]
        public Guid estabelecimento { get; set; }
        public Guid empresa { get; set; }
        [YodaViewDisplay("Código")]
        [YodaViewFiltered("")]
        public string codigo { get; set; }
        public string descricao { get; set; }
        [YodaViewDisplay("Nome Fantasia")]
        [YodaViewFiltered("")]
        public string nomefantasia { get; set; }
        public Guid grupodeusuario { get; set; }
    }
}
