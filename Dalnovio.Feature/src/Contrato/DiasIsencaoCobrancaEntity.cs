/*
 * Holds, per contract, the number of exempt days for shipping and for return. The entity is keyed
 * by contract id, so each contract has at most one row. Both converters copy the same three fields
 * and differ only in the payload type they return.
 */
using System;
using Dalnovio.Framework.Yoda;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Contrato
{
    [Table("diasisencao", Schema = "locacoes")]
    [YodaViewOrderBy("Por Tipo", new string[] { "contrato_id" }, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default = true)]
    public class DiasIsencaoCobrancaEntity : YodaEntity
    {
        [Key]
        public Guid contrato_id { get; set; }
        // Whole days exempt on the shipping side; dias_retorno is the same for the return side.
        public Int32 dias_envio { get; set; }
        public Int32 dias_retorno { get; set; }
        
        // Copies the key and both day counts as they are; no range check is made here.
        public DiasIsencaoCobrancaNovoAPI ParserToDiasIsencaoCobrancaNovoAPI()
        {
            var api = new DiasIsencaoCobrancaNovoAPI();

            api.contrato_id = this.contrato_id;
            api.dias_retorno = this.dias_retorno;
            api.dias_envio = this.dias_envio;

            return api;
        }

        public DiasIsencaoCobrancaAlterarAPI ParserToDiasIsencaoCobrancaAlterarAPI()
        {
            var api = new DiasIsencaoCobrancaAlterarAPI();

            api.contrato_id = this.contrato_id;
            api.dias_retorno = this.dias_retorno;
            api.dias_envio = this.dias_envio;

            return api;
        }
    }
}
