/*
 * Carries one address in the shape sent to the API. EnderecoEntity.ParserToEnderecoAPI fills it
 * and EnderecoController.Save executes it.
 */
using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using System;
using System.CodeDom;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.InformacaoAdicional
{
    [APIAttribute("ns", "api_endereco_v2")]
    public class EnderecoAPI : APIModel
    {
        public Guid id { get; set; }
        public string tipologradouro { get; set; }
        public string logradouro { get; set; }
        public string numero { get; set; }
        public string complemento { get; set; }
        public string cep { get; set; }
        public string bairro { get; set; }
        /// <summary>
        /// Holds the entity's ibge code, not a name; the free-text city travels in cidade.
        /// </summary>
        public string municipio { get; set; }
        public string pais { get; set; }
        public string uf { get; set; }
        /// <summary>
        /// tipo is the TipoEndereco cast to int. enderecopadrao is 1 only when that type is
        /// Principal, otherwise 0.
        /// </summary>
        public int tipo { get; set; }
        public int enderecopadrao { get; set; }
        public string referencia { get; set; }
        public Guid? idpessoa { get; set; }
        public string cidade { get; set; }
        public Guid? idpessoafisica { get; set; }
        public Guid? idproposta { get; set; }
        public Guid? idordemservico { get; set; }
    }
}
