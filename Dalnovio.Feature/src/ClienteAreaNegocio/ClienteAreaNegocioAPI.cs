/*
 * Request models for linking a client to a business area: a base shape with three identifiers, a
 * delete request carrying only the link identifier, and insert and update requests that reuse the
 * base shape, each tagged with "locacoes" and its own endpoint name.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.ClienteAreaNegocio
{
    public class ClienteAreaNegocioAPI : APIModel
    {
        public Guid clienteareanegocio { get; set; }
        public Guid cliente { get; set; }
        public Guid areanegocio { get; set; }
    }

    [APIAttribute("locacoes", "api_clienteareanegocioexcluir")]
    public class ClienteAreaNegocioExcluirAPI : APIModel
    {
        public Guid clienteareanegocio { get; set; }
    }

    [APIAttribute("locacoes", "api_clienteareanegocioalterar")]
    public class ClienteAreaNegocioAlterarAPI : ClienteAreaNegocioAPI
    {
    }

    [APIAttribute("locacoes", "api_clienteareanegocionovo")]
    public class ClienteAreaNegocioNovoAPI : ClienteAreaNegocioAPI
    {
    }
}
