/*
 * Request model for api_compensacaoexcluir with exactly the fields of CompensacaoNovoAPI: four
 * related ids and a double quantity.
 */
using Dalnovio.API;

using System;

namespace Dalnovio.Feature.Contrato
{
    [APIAttribute("locacoes", "api_compensacaoexcluir")]
    public class CompensacaoExcluirAPI : APIModel
    {
        public Guid compensacaopeca { get; set; }
        public Guid produtocompensado { get; set; }
        public Guid produtocompensador { get; set; }
        public Guid documentoretorno_id { get; set; }
        public double quantidade { get; set; }
    }
}
