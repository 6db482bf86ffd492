/*
 * Maps the ns.vw_estabelecimentos_locacao view for the Yoda framework, grouped by
 * grupoempresarial. It turns an estabelecimento into the three request models that
 * EstabelecimentoController sends for creation, general data and address. Documento composes the
 * CPF/CNPJ from raizcnpj and ordemcnpj or from cpf according to tipoidentificacao, and splits an
 * assigned value back into those fields. The NotMapped emitter and series properties carry the
 * default-emitter choice to the controller, and LeanEntity gives a reduced copy holding only
 * identification fields.
 */
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using Npgsql;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using NpgsqlTypes;


namespace Dalnovio.Feature.EntidadeEmpresarial
{
    [System.ComponentModel.DataAnnotations.Schema.Table("vw_estabelecimentos_locacao", Schema = "ns")]
    [YodaGroupMode(Dalnovio.Framework.Yoda.YodaGroupMode.GrupoEmpresarial, "grupoempresarial")]
    [YodaViewOrderBy("Por Código", new[] { "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class EstabelecimentoEntity : YodaEntity
    {
        [Key]
        public Guid estabelecimento { get; set; }
        public Guid empresa { get; set; }
        [YodaViewDisplay("Código", DataType = YodaDataType.Integer)]
        [YodaViewFiltered("")]
        public string codigo { get; set; }
        public string descricao { get; set; }
        // Nullable here, unlike EmpresaEntity. A null type makes the getter return raizcnpj +
        // ordemcnpj and makes the setter leave all three fields empty.
        public TipoIdenficicacao? tipoidentificacao { get; set; }
        public string raizcnpj { set; get; }
        public string ordemcnpj { set; get; }
        public string cpf { set; get; }
        [YodaViewDisplay("Nome Fantasia")]
        [YodaViewFiltered("")]
        public string nomefantasia { get; set; }
        public string tipologradouro { get; set; }
        public string logradouro { get; set; }
        public string numero { get; set; }
        public string complemento { get; set; }
        public string bairro { get; set; }
        public string cep { get; set; }
        // Sent as codigomunicipio in the address request and used as the key of Municipio.
        public string ibge { get; set; }
        [YodaViewDisplay("Cidade")]
        [YodaViewFiltered("")]
        public string cidade { get; set; }
        public string dddtel { get; set; }
        public string telefone { get; set; }
        public string dddfax { get; set; }
        public string fax { get; set; }
        public string inscricaoestadual { get; set; }
        public string inscricaomunicipal { get; set; }
        public string email { get; set; }
        public string site { get; set; }
        public string cnae { get; set; }
        public string ramoatividade { get; set; }
        public Guid grupoempresarial { get; set; }
        public string prefixo_num_serie { get; set; }
        public bool prefixo_utilizado { get; set; }

        // Not sent through any API model; EstabelecimentoController writes it with a direct UPDATE
        // after the API calls.
        [MaxLength(8)]
        public string rntc { get; set; }

        [ForeignKey("empresa")]
        public virtual EmpresaEntity Empresa { get; set; }

        [ForeignKey("cnae")]
        public virtual Feature.TabelaPadrao.CNAEEntity CNAE { get; set; }

        [ForeignKey("tipologradouro")]
        public virtual Feature.TabelaPadrao.TipoLogradouroEntity TipoLogradouro { get; set; }

        [ForeignKey("ibge")]
        public virtual Feature.TabelaPadrao.MunicipioEntity Municipio { get; set; }

        [YodaViewDisplay("CPF/CNPJ")]
        [NotMapped]
        public string Documento
        {
            get
            {
                // Pessoa física and CEI return cpf. Any other type, null included, concatenates
                // root and order, where null parts count as empty.
                if (tipoidentificacao == TipoIdenficicacao.PessoaFisica || tipoidentificacao == TipoIdenficicacao.CEI)
                {
                    return cpf;
                }

                return raizcnpj + ordemcnpj;
            }
            set
            {
                // Clearing first means a value of the wrong length for the current type leaves the
                // document empty.
                raizcnpj = string.Empty;
                ordemcnpj = string.Empty;
                cpf = string.Empty;

                string only_alphanumeric_indentificacao = value.OnlyAlphaNumeric();

                if (!String.IsNullOrEmpty(only_alphanumeric_indentificacao))
                {
                    switch (tipoidentificacao)
                    {
                        case TipoIdenficicacao.PessoaJuridica:
                            // For example, 12345678000190 splits into raizcnpj 12345678 and
                            // ordemcnpj 000190, while 13 or 15 characters set nothing.
                            if (only_alphanumeric_indentificacao.Length == 14)
                            {
                                raizcnpj = only_alphanumeric_indentificacao.Substring(0, 8);
                                ordemcnpj = only_alphanumeric_indentificacao.Substring(8, 6);
                            }
                            break;
                        case TipoIdenficicacao.PessoaFisica:
                            if (only_alphanumeric_indentificacao.Length == 11)
                            {
                                cpf = only_alphanumeric_indentificacao;
                            }
                            break;
                        // CEI shares the 11-character rule and the cpf field with pessoa física.
                        case TipoIdenficicacao.CEI:
                            if (only_alphanumeric_indentificacao.Length == 11)
                            {
                                cpf = only_alphanumeric_indentificacao;
                            }
                            break;
                    }
                }
            }
        }

        [NotMapped]
        public EstabelecimentoLeanEntity LeanEntity
        {
            get
            {
                // Builds a new object on every read, so changes made to it do not flow back to
                // this entity.
                return new EstabelecimentoLeanEntity() { estabelecimento = this.estabelecimento, codigo = this.codigo, descricao = this.descricao, empresa = this.empresa, nomefantasia = this.nomefantasia };
            }
        }


        // Not a column of the view. EstabelecimentoController.Update reads seriepadrao and
        // EmitentePadrao to decide the default emitter.
        [NotMapped]
        public Guid? emitentepadrao { get; set; }

        [NotMapped]
        public Guid? seriepadrao { get; set; }

        [NotMapped]
        [ForeignKey("seriepadrao")]
        public SerieEstabelecimentoEntity SerieEstabelecimentoPadrao { get; set; }

        // When set, Insert and Update send it to the default-emitter API and ignore seriepadrao.
        [NotMapped]
        [ForeignKey("emitentepadrao")]
        public EstabelecimentoEmitentePadrao EmitentePadrao { get; set; }


        public EstabelecimentoNovoAPI ParserToEstabelecimentoNovoAPI()
        {
            EstabelecimentoNovoAPI resultado = new EstabelecimentoNovoAPI();
            // Passed as a Guid here, while the other request models carry ids as strings.
            resultado.idestabelecimento = estabelecimento;
            resultado.empresa = empresa.ToString();
            resultado.codigo = codigo;
            resultado.descricao = descricao;
            // Built from Documento, so tipoidentificacao must match the stored fields for the
            // composed value to be right.
            resultado.identificacao = Documento;
            resultado.inscricaoestadual = inscricaoestadual;
            resultado.inscricaomunicipal = inscricaomunicipal;
            resultado.nomefantasia = nomefantasia;
            // An empty prefix is sent unchanged here, unlike in the general-data request.
            resultado.prefixo_num_serie = prefixo_num_serie;

            return resultado;
        }

        // Dates, cei and inicioexercicio are not set, so the request carries default DateTime
        // values for the dates.
        public EstabelecimentoAlterarDadosGeraisAPI ParserToEstabelecimentoAlterarDadosGeraisAPI()
        {
            EstabelecimentoAlterarDadosGeraisAPI resultado = new EstabelecimentoAlterarDadosGeraisAPI();
            resultado.estabelecimento = estabelecimento.ToString();
            resultado.empresa = empresa.ToString();
            resultado.codigo = codigo;
            resultado.descricao = descricao;
            resultado.identificacao = Documento;
            resultado.inscricaoestadual = inscricaoestadual;
            resultado.inscricaomunicipal = inscricaomunicipal;
            resultado.nomefantasia = nomefantasia;
            resultado.codigocnae = cnae;
            // A null or empty prefixo_num_serie is sent as the literal "$"; any other value passes
            // through unchanged.
            if (string.IsNullOrEmpty(prefixo_num_serie))
            {
                resultado.prefixo_num_serie = "$";
            }
            else
            {
                resultado.prefixo_num_serie = prefixo_num_serie;
            }


            return resultado;
        }

        public EstabelecimentoAlterarDadosEnderecoAPI ParserToEstabelecimentoAlterarDadosEnderecoAPI()
        {
            EstabelecimentoAlterarDadosEnderecoAPI resultado = new EstabelecimentoAlterarDadosEnderecoAPI();
            resultado.estabelecimento = estabelecimento.ToString();
            resultado.empresa = empresa.ToString();
            // The ibge code is what the address API receives as codigomunicipio, and cidade is
            // sent alongside it as text.
            resultado.codigomunicipio = ibge;
            resultado.tipologradouro = tipologradouro;
            resultado.logradouro = logradouro;
            resultado.numero = numero;
            resultado.complemento = complemento;
            resultado.bairro = bairro;
            resultado.cep = cep;
            resultado.cidade = cidade;
            resultado.site = site;
            resultado.email = email;
            // dddtel maps to dddtelefone, and the caixa postal fields are left unset.
            resultado.dddtelefone = dddtel;
            resultado.telefone = telefone;
            resultado.dddfax = dddfax;
            resultado.fax = fax;

            return resultado;
        }
    }
}
