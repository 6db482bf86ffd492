/*
 * Pairs a proposta Guid and a usuario Guid under "gera_documentos_retirada", the only operation
 * name in these models without the api_ prefix.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("crm", "gera_documentos_retirada")]
    public class EncerramentoProcessarAPI : APIModel
    {

        public System.Guid proposta { get; set; }

        public System.Guid usuario { get; set; }
    }
}
