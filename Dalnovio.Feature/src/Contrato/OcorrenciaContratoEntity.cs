/*
 * Maps contract item occurrences stored in financas.ocorrenciascontratos, newest data first by
 * default. It builds create and change requests for the suspension/reactivation API from them.
 * Both converters copy the same seven fields and turn the two Guid keys into strings.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;
using Newtonsoft.Json;

namespace Dalnovio.Feature.Contrato
{
    [Table("ocorrenciascontratos", Schema = "financas")]
    [YodaViewOrderBy("Por Data", new[] { "data" }, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default = true)]
    public class OcorrenciaContratoEntity : YodaEntity
    {
        [System.ComponentModel.DataAnnotations.Key]
        public Guid ocorrenciacontrato { get; set; }
        public Guid itemcontrato { get; set; }
        // processamentocontrato is nullable, so an occurrence may have no processing link.
        public Guid? processamentocontrato { get; set; }
        public TipoOcorrenciaContrato tipo { get; set; }
        public Int16 ndias { get; set; }
        public decimal valor { get; set; }
        public string observacao { get; set; }
        public DateTime data { get; set; }

        // mes and ano are mapped columns, but neither converter copies them or
        // processamentocontrato.
        public int mes { get; set; }
        public int ano { get; set; }

        /// <summary>
        /// Parseia o cadastro atual em um serviceRequest da API de suspensão/reativação.
        /// </summary>
        /// <returns></returns>
        public OcorrenciaContratoNovoAPI ParserToAplicacaoSuspensaoReativacaoAPI()
        {
            var x = new OcorrenciaContratoNovoAPI();

            // Guid.ToString() uses the hyphenated "D" format, 32 hex digits grouped 8-4-4-4-12, so
            // the request carries the keys in that text form.
            x.ocorrenciacontrato = ocorrenciacontrato.ToString();
            x.itemcontrato = itemcontrato.ToString();
            x.tipo = tipo;
            x.ndias = ndias;
            x.valor = valor;
            x.observacao = observacao;
            x.data = data;
            return x;
        }

        // Fills the change request with exactly the fields the create request receives, so the two
        // stay aligned.
        public OcorrenciaContratoAlterarAPI ParserToAplicacaoSuspensaoReativacaoAlterarAPI()
        {
            var x = new OcorrenciaContratoAlterarAPI();

            x.ocorrenciacontrato = ocorrenciacontrato.ToString();
            x.itemcontrato = itemcontrato.ToString();
            x.tipo = tipo;
            x.ndias = ndias;
            x.valor = valor;
            x.observacao = observacao;
            x.data = data;
            return x;
        }
    }
}
