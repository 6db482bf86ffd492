/*
 * Carries the full seven-property set of the new and change models, labeled "financas" /
 * "api_emailnegocioexcluir", rather than just the emailnegocio key.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("financas", "api_emailnegocioexcluir")]
    public class EmailNegocioExcluirAPI : APIModel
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
