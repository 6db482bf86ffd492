/*
 * Holds a technician update request: the id as a string, identity and document data, email,
 * observation and shared entities. Unlike the client models, it has no addresses, trade name,
 * business type or birth date.
 */
using Dalnovio.API;
using Dalnovio.Framework.Yoda;
using System.Collections.Generic;

namespace Dalnovio.Feature.Participante
{
    [APIAttribute("ns", "api_tecnicoalterar")]
    public class TecnicoAlterarAPI : APIModel
    {

        public string id { get; set; }

        public string codigo { get; set; }

        public string nome { get; set; }

        public int qualificacao { get; set; }

        public string identidade { get; set; }

        public string documento { get; set; }

        public string orgaoemissor { get; set; }

        public string email { get; set; }

        public string observacao { get; set; }

        public List<EntidadeCompartilhadoraAPI> entidadecompartilhadora { get; set; }
    }

}
