/*
 * Maps a row of ns.enderecos with nullable ids id_pessoa, id_pessoafisica, id_proposta and
 * id_ordemservico, plus navigation properties to municipality, street type and country.
 * ParserToEnderecoAPI builds the save payload: it strips backslashes from text fields, passes cep
 * through OnlyNumbers, defaults a missing type to Entrega and recomputes the default flag from the
 * type. ParserToEnderecoExcluirAPI sends only the key.
 */
using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.TabelaPadrao;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using System;
using System.CodeDom;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.InformacaoAdicional
{
    [Table(name: "enderecos", Schema = "ns")]
    [YodaViewOrderBy("Por logradouro", new string[] { nameof(logradouro), nameof(endereco) }, Default = true)]
    public class EnderecoEntity : YodaEntity
    {
        // The key is named endereco, and it becomes the id of both API payloads.
        [Key]
        public Guid endereco { get; set; }

        public Guid? id_pessoa { get; set; }

        public Guid? id_pessoafisica { get; set; }

        public Guid? id_proposta { get; set; }

        public Guid? id_ordemservico { get; set; }

        public string tipologradouro { get; set; }

        [YodaViewDisplay("Logradouro")]
        [YodaViewFiltered]
        public string logradouro { get; set; }

        [YodaViewDisplay("Número")]
        [YodaViewFiltered]
        public string numero { get; set; }

        [YodaViewDisplay("Complemento")]
        [YodaViewFiltered]
        public string complemento { get; set; }

        public string cep { get; set; }

        public string bairro { get; set; }

        public TipoEndereco? tipoendereco { get; set; }

        public string uf { get; set; }

        public string pais { get; set; }

        public string ibge { get; set; }

        public string cidade { get; set; }

        public string referencia { get; set; }

        // The parser ignores this stored flag. EnderecoController.NormalizarEnderecoPadrao reads
        // it to find non-Principal addresses still marked 1.
        public int? enderecopadrao { get; set; }

        // These navigation properties are joined on the string codes ibge, tipologradouro and
        // pais, so those fields hold the referenced keys.
        [ForeignKey("ibge")]
        public virtual MunicipioEntity Municipio { get; set; }

        [ForeignKey("tipologradouro")]
        public virtual TipoLogradouroEntity TipoLogradouro { get; set; }

        [ForeignKey("pais")]
        public virtual PaisEntity Pais { get; set; }



        public EnderecoAPI ParserToEnderecoAPI()
        {
            EnderecoAPI apienderco = new EnderecoAPI();

            apienderco.id = this.endereco;
            apienderco.tipologradouro = NormalizarTextoEnderecoApi(this.tipologradouro);
            apienderco.logradouro = NormalizarTextoEnderecoApi(this.logradouro);
            apienderco.numero = NormalizarTextoEnderecoApi(this.numero);
            apienderco.complemento = NormalizarTextoEnderecoApi(this.complemento);
            // The null check exists because OnlyNumbers is called as a method on cep. A null cep
            // leaves the API field null.
            if (this.cep != null)
            {
                apienderco.cep = this.cep.OnlyNumbers();
            }
            apienderco.bairro = NormalizarTextoEnderecoApi(this.bairro);
            apienderco.municipio = NormalizarTextoEnderecoApi(this.ibge);
            apienderco.pais = NormalizarTextoEnderecoApi(this.pais);
            apienderco.uf = NormalizarTextoEnderecoApi(this.uf);
            // A null tipoendereco is sent as Entrega. The next line derives enderecopadrao from
            // the type and ignores the stored enderecopadrao, so a Principal address always goes
            // out as 1 and any other as 0.
            apienderco.tipo = (int)(this.tipoendereco.HasValue ? this.tipoendereco.Value : TipoEndereco.Entrega);
            apienderco.enderecopadrao = (this.tipoendereco == TipoEndereco.Principal ? 1 : 0);
            apienderco.referencia = NormalizarTextoEnderecoApi(this.referencia);
            apienderco.idpessoa = this.id_pessoa;
            apienderco.idpessoafisica = this.id_pessoafisica;
            apienderco.idproposta = this.id_proposta;
            apienderco.cidade = NormalizarTextoEnderecoApi(this.cidade);
            apienderco.idordemservico = this.id_ordemservico;

            return apienderco;
        }

        // Null and empty strings are returned unchanged. Otherwise every backslash is removed, for
        // example "Rua A\B" becomes "Rua AB".
        private string NormalizarTextoEnderecoApi(string valor)
        {
            return String.IsNullOrEmpty(valor) ? valor : valor.Replace("\\", string.Empty);
        }

        public EnderecoExcluirAPI ParserToEnderecoExcluirAPI()
        {
            EnderecoExcluirAPI apiendereco = new EnderecoExcluirAPI();

            apiendereco.id = this.endereco;

            return apiendereco;
        }
    }
}
