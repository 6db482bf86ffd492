/*
 * Carries an estabelecimento's address and contact fields to the
 * ns.api_estabelecimentoalterardadosendereco API. EstabelecimentoEntity fills it, and
 * EstabelecimentoController sends it after the creation or general-data request has succeeded.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.EntidadeEmpresarial
{
    [Dalnovio.API.API("ns", "api_estabelecimentoalterardadosendereco")]
    public class EstabelecimentoAlterarDadosEnderecoAPI : Dalnovio.API.APIModel
    {
        public string estabelecimento { get; set; }
        public string empresa { get; set; }
        /// <summary>
        /// Filled from the entity's ibge field.
        /// </summary>
        public string codigomunicipio { get; set; }
        public string tipologradouro { get; set; }
        public string logradouro { get; set; }
        public string numero { get; set; }
        public string complemento { get; set; }
        public string bairro { get; set; }
        public string cep { get; set; }
        public string cidade { get; set; }
        /// <summary>
        /// The three caixa postal fields are not filled by EstabelecimentoEntity's parser, so they
        /// keep their default null.
        /// </summary>
        public string caixapostal { get; set; }
        public string ufcaixapostal { get; set; }
        public string cepcaixapostal { get; set; }
        public string email { get; set; }
        public string site { get; set; }
        public string dddtelefone { get; set; }
        public string telefone { get; set; }
        public string dddfax { get; set; }
        public string fax { get; set; }
    }
}
