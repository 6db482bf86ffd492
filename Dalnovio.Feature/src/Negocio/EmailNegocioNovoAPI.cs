/*
 * Creates an email record under "api_emailnegocionovo". The nullable responsavel and tipo_contato
 * can be left unset, and emailnegocio is a settable Guid.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("financas", "api_emailnegocionovo")]
    public class EmailNegocioNovoAPI : APIModel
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
