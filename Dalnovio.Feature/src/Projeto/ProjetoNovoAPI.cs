/*
 * Carries the fields of a new project for "financas"/"api_projetonovo".
 * ProjetoEntity.ParserToProjetoNovoAPI fills it, and ProjetoController.Insert sends it through an
 * APIController.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Projeto
{
    [Dalnovio.API.API("financas", "api_projetonovo")]
    public class ProjetoNovoAPI : APIModel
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
