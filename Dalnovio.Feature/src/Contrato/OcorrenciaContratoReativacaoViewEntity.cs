/*
 * Reads occurrences from the financas.vw_ocorrenciascontratos view with the item code and date,
 * newest first. It turns one occurrence into a deletion request keyed by ocorrenciacontrato alone.
 * OcorrenciaContratoViewEntity and OcorrenciaViewEntity map the same view with other column sets.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Contrato
{
    [Table("vw_ocorrenciascontratos", Schema = "financas")]
    [YodaViewOrderBy("Por Data", new[] { "data" }, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default = true)]
    public class OcorrenciaContratoReativacaoViewEntity : YodaEntity
    {
        [System.ComponentModel.DataAnnotations.Key]
        public Guid ocorrenciacontrato { get; set; }
        public Guid itemcontrato { get; set; }
        public Guid contrato { get; set; }
        [YodaViewDisplay("Data", DataType = YodaDataType.Date)]
        public DateTime data { get; set; }
        [YodaViewDisplay("Item Contrato")]
        public string codigo { get; set; }
        public string observacao { get; set; }

        /// <summary>
        /// Parseia a entidade de view atual em uma instancia de OcorrenciaContratoExcluirAPI.
        /// </summary>
        /// <returns></returns>
        public OcorrenciaContratoExcluirAPI ParserToAplicacaoSuspensaoReativacaoExcluirAPI()
        {
            var x = new OcorrenciaContratoExcluirAPI();

            // Only the key is sent, as a string in Guid's hyphenated form, and the rest of the
            // request keeps its defaults.
            x.ocorrenciacontrato = ocorrenciacontrato.ToString();

            return x;
        }
    }
}
