/*
 * Carries proposta and usuario Guids plus an optional motivocancelamento, which stays null when
 * not assigned.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("crm", "api_negocioDesprocessar")]
    public class NegocioDesprocessarAPI : APIModel
    {

        public System.Guid proposta { get; set; }

        public System.Guid usuario { get; set; }

        public Nullable<System.Guid> motivocancelamento { get; set; }
    }
}
