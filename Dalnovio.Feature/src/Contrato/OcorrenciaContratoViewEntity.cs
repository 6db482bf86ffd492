/*
 * Reads the financas.vw_ocorrenciascontratos view with running days, situation and reactivation
 * date. It builds a deletion request that carries only the occurrence key. Two orders are
 * declared, and the one by diascorridos is the default, so occurrences with the most days come
 * first unless date order is chosen.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Contrato
{
    [Table("vw_ocorrenciascontratos", Schema = "financas")]
    [YodaViewOrderBy("Por Data", new[] { "data" }, YodaViewOrderByDirection.Desc, YodaDataType.Text)]
    [YodaViewOrderBy("Por Dias Corridos", new[] { "diascorridos" }, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default = true)]
    public class OcorrenciaContratoViewEntity : YodaEntity
    {
        [System.ComponentModel.DataAnnotations.Key]
        public Guid ocorrenciacontrato { get; set; }
        public Guid itemcontrato { get; set; }
        public Guid contrato { get; set; }
        [YodaViewDisplay("Data", DataType = YodaDataType.Date)]
        public DateTime data { get; set; }
        [YodaViewDisplay("Item Contrato")]
        public string codigo { get; set; }
        // diascorridos is an Int16, so the view's value must fit in -32768 to 32767 to be read.
        [YodaViewDisplay("Dias Corridos", DataType = YodaDataType.Numeric)]
        public Int16 diascorridos { get; set; }
        [YodaViewDisplay("Situação")]
        public string situacao { get; set; }
        public string observacao { get; set; }
        // datareativacao is nullable, so a row may be read with no reactivation date.
        [YodaViewDisplay("Data reativação", DataType = YodaDataType.Date)]
        public DateTime? datareativacao { get; set; }

        /// <summary>
        /// Parseia a entidade de view atual em uma instancia de OcorrenciaContratoExcluirAPI.
        /// </summary>
        /// <returns></returns>
        public OcorrenciaContratoExcluirAPI ParserToAplicacaoSuspensaoReativacaoExcluirAPI()
        {
            var x = new OcorrenciaContratoExcluirAPI();

            // Only the key is copied, as a string in Guid's hyphenated form.
            x.ocorrenciacontrato = ocorrenciacontrato.ToString();

            return x;
        }
    }
}
