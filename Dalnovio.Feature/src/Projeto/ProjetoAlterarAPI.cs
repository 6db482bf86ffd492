/*
 * Carries the fields of a project update request. The API attribute ties the payload to
 * "financas"/"api_projetoaltera". ProjetoEntity.ParserToProjetoAlterarAPI fills it, and
 * ProjetoController.Update sends it through an APIController.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Projeto
{
    [Dalnovio.API.API("financas", "api_projetoaltera")]
    public class ProjetoAlterarAPI : APIModel
    {
        public System.Guid projeto { get; set; }
        public string codigo { get; set; }
        public string nome { get; set; }
        public Nullable<System.Guid> estabelecimento_id { get; set; }
        public Nullable<System.Guid> cliente_id { get; set; }
        public InformacaoAdicional.EnderecoAPI enderecoprincipal { get; set; }
        public Boolean bloqueado { get; set; }
        public Nullable<System.Guid> projetopai { get; set; }
    }
}
