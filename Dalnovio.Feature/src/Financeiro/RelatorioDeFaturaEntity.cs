/*
 * Maps financas.vw_relatoriodefatura with an id key. numero, emissao, valor and nomecliente each
 * carry a view caption, and the default order is by numero. No navigation properties or conversion
 * methods are defined here.
 */
using Dalnovio.Framework.Yoda;
using UIB = Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Financeiro
{
    [Table("vw_relatoriodefatura", Schema = "financas")]
    [YodaViewOrderBy("Por Número", new[] { nameof(numero) }, Default = true)]
    public class RelatorioDeFaturaEntity : YodaEntity
    {
        [Key]
        public Guid id { get; set; }

        [YodaViewDisplay("Número")]
        public Int32 numero { get; set; }

        [YodaViewDisplay("Emissão")]
        public DateTime emissao { get; set; }

        [YodaViewDisplay("Valor")]
        public decimal valor { get; set; }

        [YodaViewDisplay("Nome do Cliente")]
        public String nomecliente { get; set; }
    }
}
