/*
 * Maps locacoes.vw_rastreabilidade_de_equipamento rows for listing; each row pairs a date and a
 * local name with an asset's id, code, description and numero_serie. The default sort pairs
 * columns with directions by position: data descending, then local ascending, so rows on the same
 * date are ordered by local.
 */
namespace Dalnovio.Feature.Produto
{
    using Dalnovio.Framework.Yoda;
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    [YodaViewOrderByAttribute("Por Data", new string[] {
                "data",
                "local"}, new YodaViewOrderByDirection[] {
                YodaViewOrderByDirection.Desc,
                YodaViewOrderByDirection.Asc}, Default=true)]
    [Table("vw_rastreabilidade_de_equipamento", Schema="locacoes")]
    public class RastreabilidadeEntity : YodaEntity
    {
        [Key()]
        public System.Guid id { get; set; }

        [YodaViewDisplayAttribute("Data")]
        public System.DateTime data { get; set; }

        public System.Guid objetoservicobase { get; set; }

        public string codigo { get; set; }

        public string especificacao { get; set; }

        public string numero_serie { get; set; }

        [YodaViewDisplayAttribute("Local")]
        [YodaViewFilteredAttribute("")]
        public string local { get; set; }
    }
}
