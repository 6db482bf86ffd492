/*
 * Model for changing a proposal option. The option and document ids are strings, datacriacao and
 * datavalidade are non-nullable dates, and three EnderecoAPI objects carry the delivery, billing
 * and pickup addresses.
 */
using Dalnovio.API;
using Dalnovio.Feature.InformacaoAdicional;
using System;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("crm", "api_PropostaAlterar")]
    public class PropostaAlterarAPI : APIModel
    {
        public string propostaopcao { get; set; }
        public string documento { get; set; }
        public DateTime datacriacao { get; set; }
        public DateTime datavalidade { get; set; }
        public string numero { get; set; }
        public string usuariocriador { get; set; }
        /// <summary>
        /// status is a plain int, and this type checks no range for it.
        /// </summary>
        public int status { get; set; }
        public string id_cliente { get; set; }
        public string descricao { get; set; }
        public EnderecoAPI enderecoentrega { get; set; }
        public EnderecoAPI enderecocobranca { get; set; }
        public EnderecoAPI enderecoretirada { get; set; }
        public TipoNegocio tiponegocio { get; set; }
    }
}
