/*
 * Holds the same fields and default codigo ordering as EstabelecimentoLeanEntity, but is read from
 * ns.vw_estabelecimentos_locacoes instead of the establishments table. Only codigo and
 * nomefantasia are marked for display and filtering.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.EntidadeEmpresarial
{
    #region Entity

    [Table("vw_estabelecimentos_locacoes", Schema = "ns")]
    [YodaViewOrderBy("Por Código", new[] { "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class EstabelecimentoSimpleEntity : YodaEntity
    {
        #region Fields

        [Key]
        public Guid estabelecimento { get; set; }
        public Guid empresa { get; set; }
        [YodaViewDisplay("Código"), YodaViewFiltered("")]
        public string codigo { get; set; }
        // Has no display or filter attribute, unlike codigo and nomefantasia.
        public string descricao { get; set; }
        [YodaViewDisplay("Nome Fantasia"), YodaViewFiltered("")]
        public string nomefantasia { get; set; }
        #endregion
        #region Constructor


        #endregion
    }
    #endregion

}
