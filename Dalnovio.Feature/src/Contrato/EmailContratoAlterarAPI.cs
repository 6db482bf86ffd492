/*
 * Internal request model for the "financas" endpoint api_emailcontratoalterar; besides the record
 * id, contrato, responsavel and tipo_contato are nullable, so an update may omit them.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Contrato
{
    [APIAttribute("financas", "api_emailcontratoalterar")]
    class EmailContratoAlterarAPI : APIModel
    {
        public Guid emailcontrato { get; set; }
        public string email { get; set; }
        public string nome { get; set; }
        public Guid? contrato { get; set; }
        public bool? responsavel { get; set; }
        public int? tipo_contato { get; set; }
        public string cpf { get; set; }
    }
}
