/*
 * Model for creating a deal version. It links a new version id to its document and carries its own
 * delivery and billing addresses as EnderecoAPI objects.
 */
using Dalnovio.API;
using Dalnovio.Feature.InformacaoAdicional;
using System;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("crm", "api_negocio_versao_novo")]
    public class NegocioVersaoNovoAPI : APIModel
    {
        public Guid negocioversao { get; set; }
        public Guid documento_id { get; set; }
        public String descricao { get; set; }
        public string numero { get; set; }
        public EnderecoAPI enderecoentrega { get; set; }
        public EnderecoAPI enderecocobranca { get; set; }
    }

}
