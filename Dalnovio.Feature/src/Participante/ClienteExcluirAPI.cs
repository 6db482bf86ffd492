/*
 * Holds the client identifier and shared entities for a deletion, built by
 * ParserToClienteExcluirAPI in ClienteController.Delete.
 */
using Dalnovio.API;
using Dalnovio.Framework.Yoda;
using System.Collections.Generic;

namespace Dalnovio.Feature.Participante
{
    [APIAttribute("ns", "api_clienteexcluir")]
    public class ClienteExcluirAPI : APIModel
    {
        public string cliente { get; set; }

        public List<EntidadeCompartilhadoraAPI> entidadecompartilhadora { get; set; }
    }
}
