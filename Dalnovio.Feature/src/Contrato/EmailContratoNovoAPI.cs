/*
 * Internal request model for the "financas" endpoint api_emailcontratonovo, with the alter model's
 * fields except that contrato is a non-nullable Guid.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Contrato
{
    [APIAttribute("financas", "api_emailcontratonovo")]
    class EmailContratoNovoAPI : APIModel
    {
        public Guid emailcontrato { get; set; }
        public string email { get; set; }
        public string nome { get; set; }
        public Guid contrato { get; set; }
        public bool? responsavel { get; set; }
        public int? tipo_contato { get; set; }
        public string cpf { get; set; }
    }
}
