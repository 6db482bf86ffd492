/*
 * Changes an email record keyed by the emailnegocio Guid. Because responsavel and tipo_contato are
 * nullable, null stays distinct from false and 0.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("financas", "api_emailnegocioalterar")]
    public class EmailNegocioAlterarAPI : APIModel
    {

        public System.Guid emailnegocio { get; set; }

        public string email { get; set; }

        public string nome { get; set; }

        public System.Guid documento { get; set; }

        public Nullable<bool> responsavel { get; set; }

        public Nullable<int> tipo_contato { get; set; }

        public string cpf { get; set; }
    }
}
