/*
 * Holds only the technician id and the shared entities list for a technician deletion request.
 */
using Dalnovio.API;
using Dalnovio.Framework.Yoda;
using System.Collections.Generic;

namespace Dalnovio.Feature.Participante
{
    [APIAttribute("ns", "api_tecnicoexcluir")]
    public class TecnicoExcluirAPI : APIModel
    {
        public string id { get; set; }

        public List<EntidadeCompartilhadoraAPI> entidadecompartilhadora { get; set; }
    }
}
