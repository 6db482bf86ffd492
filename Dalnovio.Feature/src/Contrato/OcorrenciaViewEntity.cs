/*
 * Lists contract occurrences across contracts from financas.vw_ocorrenciascontratos, with the
 * contract code and the customer and patient names. Rows are grouped by establishment through the
 * view column id_estabelecimento. The default order is diascorridos descending, with date order as
 * the alternative. The only conversion is a deletion request that carries the occurrence key.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Contrato
{
    [Table("vw_ocorrenciascontratos", Schema = "financas")]
    [YodaGroupMode(YodaGroupMode.Estabelecimento, "id_estabelecimento")]
    [YodaViewOrderBy("Por Dias Corridos", new[] { "diascorridos" }, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default = true)]
    [YodaViewOrderBy("Por Data", new[] { "data" }, YodaViewOrderByDirection.Desc, YodaDataType.Text)]
    public class OcorrenciaViewEntity : YodaEntity
    {
        [System.ComponentModel.DataAnnotations.Key]
        public Guid ocorrenciacontrato { get; set; }
        public Guid itemcontrato { get; set; }
        public Guid contrato { get; set; }
        [YodaViewDisplay("Data", DataType = YodaDataType.Date)]
        public DateTime data { get; set; }
        [YodaViewDisplay("Contrato")]
        public string contrato_codigo { get; set; }
        [YodaViewDisplay("Cliente")]
        public string participante_nome { get; set; }
        [YodaViewDisplay("Paciente")]
        public string paciente { get; set; }
        [YodaViewDisplay("Item Contrato")]
        public string codigo { get; set; }
        [YodaViewDisplay("Dias Corridos", DataType = YodaDataType.Numeric)]
        public Int16 diascorridos { get; set; }
        [YodaViewDisplay("Situação")]
        public string situacao { get; set; }
        public string observacao { get; set; }


        /// <summary>
        /// Parseia a entidade de view atual em uma instancia de OcorrenciaContratoExcluirAPI.
        /// </summary>
        /// <returns></returns>
        public OcorrenciaContratoExcluirAPI ParserToExcluirAPI()
        {
            // This works like the other occurrence views: only ocorrenciacontrato is set, as a
            // string, and the rest of the request keeps its defaults.
            var x = new OcorrenciaContratoExcluirAPI();

            x.ocorrenciacontrato = ocorrenciacontrato.ToString();

            return x;
        }
    }
}
