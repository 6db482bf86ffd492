/*
 * Carries a proposta with new dates, a Periodo, a usuario and os_virtual for
 * "api_EncerramentoProcessarFromOriginal"; itenscontrato is a single string rather than a
 * collection.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("crm", "api_EncerramentoProcessarFromOriginal")]
    public class EncerramentoProcessarFromOriginalAPI : APIModel
    {

        public System.Guid proposta { get; set; }

        public System.DateTime datadeentrega_retirada { get; set; }

        public System.DateTime datadonegocio { get; set; }

        public Periodo periodo { get; set; }

        public System.Guid usuario { get; set; }

        public bool os_virtual { get; set; }

        public string itenscontrato { get; set; }
    }
}
