/*
 * Carries proposta and usuario Guids for "api_encerramentoDesprocessar", the same two properties
 * as EncerramentoProcessarAPI.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("crm", "api_encerramentoDesprocessar")]
    public class EncerramentoDesprocessarAPI : APIModel
    {

        public System.Guid proposta { get; set; }

        public System.Guid usuario { get; set; }
    }
}
