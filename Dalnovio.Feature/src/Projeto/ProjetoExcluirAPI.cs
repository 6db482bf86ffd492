/*
 * Delete request payload holding only the project key, sent to "api_projetoexclui".
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Projeto
{
    [Dalnovio.API.API("financas", "api_projetoexclui")]
    public class ProjetoExcluirAPI : APIModel
    {
        public System.Guid projeto { get; set; }
    }
}
