/*
 * Model for creating a proposal option, with the same thirteen fields as the change model,
 * including separate delivery, billing and pickup addresses.
 */
using Dalnovio.API;
using Dalnovio.Feature.InformacaoAdicional;
using System;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("crm", "api_PropostaNovo")]
    public class PropostaNovoAPI : APIModel
    {
        public string propostaopcao { get; set; }
        public string documento { get; set; }
        /// <summary>
        /// datacriacao and datavalidade are non-nullable, so when unset they hold DateTime.MinValue
        /// rather than null.
        /// </summary>
        public DateTime datacriacao { get; set; }
        public DateTime datavalidade { get; set; }
        public string numero { get; set; }
        public string usuariocriador { get; set; }
        public int status { get; set; }
        public string id_cliente { get; set; }
        public string descricao { get; set; }
        public EnderecoAPI enderecoentrega { get; set; }
        public EnderecoAPI enderecocobranca { get; set; }
        public EnderecoAPI enderecoretirada { get; set; }
        public TipoNegocio tiponegocio { get; set; }
    }
}
