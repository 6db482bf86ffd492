/*
 * Maps the ns.estabelecimentos table to a slim establishment record holding the key, the owning
 * company, the code, the description and the trade name. Browsers order it by codigo ascending by
 * default. Only codigo and nomefantasia carry display and filter attributes.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.EntidadeEmpresarial
{
    #region Entity

    [Table("estabelecimentos", Schema = "ns")]
    [YodaViewOrderBy("Por Código", new[] { "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class EstabelecimentoLeanEntity : YodaEntity
    {
        #region Fields

        [Key]
        public Guid estabelecimento { get; set; }
        // Owning company id, with no display or filter attribute.
        public Guid empresa { get; set; }
        [YodaViewDisplay("Código"), YodaViewFiltered("")]
        public string codigo { get; set; }
        public string descricao { get; set; }
        [YodaViewDisplay("Nome Fantasia"), YodaViewFiltered("")]
        public string nomefantasia { get; set; }
        #endregion
        #region Constructor


        #endregion
    }
    #endregion

}
