/*
 * Holds a new technician request with the same fields as TecnicoAlterarAPI: id, code, name,
 * qualification, identity and document data, email, observation and shared entities. Only the
 * attribute names differ.
 */
using Dalnovio.API;
using Dalnovio.Framework.Yoda;
using System.Collections.Generic;

namespace Dalnovio.Feature.Participante
{
    [APIAttribute("ns", "api_tecniconovo")]
    public class TecnicoNovoAPI : APIModel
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
