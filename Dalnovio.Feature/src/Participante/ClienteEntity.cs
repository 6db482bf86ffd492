/*
 * Maps a client row of the ns.pessoas table, grouped under the Cliente set and listed by code by
 * default, and converts it into API payloads. The constructor creates all three address objects
 * and a default qualification so the ParserTo methods can convert addresses and cast qualificacao
 * right away. The Documento setter normalises input into cnpj, and the getter reads it back. Each
 * ParserTo method builds one request type (new, alter, delete, generate individual client) from
 * the same fields, with the shared entity taken from the session for this instance.
 */
using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.AreaNegocio;
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Participante
{
    [Table("pessoas", Schema = "ns")]
    [YodaGroupMode(YodaGroupMode.Conjunto, "id", Conjunto = YodaTipoConjunto.Cliente)]
    [YodaViewOrderBy("Por Código", new[] { "pessoa" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class ClienteEntity : YodaEntity
    {

        [Key]
        public Guid id { get; set; }

        [YodaViewDisplay("Código", DataType = YodaDataType.Numeric)]
        [YodaViewFiltered("")]
        public string pessoa { get; set; }

        [YodaViewDisplay("Razão Social")]
        [YodaViewFiltered("")]
        public string nome { get; set; }

        [YodaViewDisplay("Nome Fantasia")]
        [YodaViewFiltered("")]
        public string nomefantasia { get; set; }

        // Nullable, but the constructor sets PessoaFisicaGeral and every parser except delete
        // casts it to int, so it must not be null when a parser runs.
        public Qualificacao? qualificacao { get; set; }
        
        [YodaViewFiltered("Identidade")]
        public string identidade { get; set; }

        [YodaViewFiltered("CPF")]
        public string cpf { get; set; }

        [YodaViewFiltered("CNPJ")]
        public string cnpj { get; set; }

        // Documento never sets this key; ClienteService.ClienteFilial compares its first eight
        // characters with the establishment's raizcnpj.
        public string chavecnpj { get; set; }

        public string orgaoemissor { get; set; }

        public string inscricaoestadual { get; set; }

        public string inscricaomunicipal { get; set; }

        [YodaViewDisplay("E-mail")]
        [YodaViewFiltered("")]
        public string email { get; set; }

        public string confirmacao_email { get; set; }
        public string mensagem_de_alerta { get; set; }

        public string observacao { get; set; }

        // Foreign key behind TipoNegocio; the parsers send it with ToString, which gives an empty
        // string when it is null.
        public Guid? tiponegocio { get; set; }

        public bool bloqueado { get; set; }

        public bool contratounificadonacobranca { get; set; }

        [YodaViewDisplay("Nascimento")]
        [YodaViewFiltered("")]
        public DateTime? nascimento { get; set; }

        public SituacaoPagamento? situacaopagamento { get; set; }

        // Telefones and Contatos are not mapped and not initialised here, so they stay null until
        // a caller assigns them.
        [NotMapped]
        public List<TelefoneEntity> Telefones { get; set; }
        [NotMapped]
        public List<TelefoneEntity> Contatos { get; set; }

        // The left join keeps clients whose tiponegocio is null in the listing.
        [ForeignKey("tiponegocio")]
        [YodaViewForeignKeyDisplay("Tipo Negocio", "codigo")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual AreaNegocioEntity TipoNegocio { get; set; }

        // Not stored: the getter returns cnpj only, so any document, CPF included, is read from
        // cnpj.
        [YodaViewDisplay("CPF/CNPJ")]
        [NotMapped]
        public string Documento
        {
            get
            {
                return cnpj;
            }
            // Both fields are cleared first, so null or input that reduces to an empty string
            // leaves cpf and cnpj as empty strings; otherwise the OnlyAlphaNumeric result goes
            // into cnpj and cpf always stays empty.
            set
            {
                cpf = string.Empty;
                cnpj = string.Empty;
                if (value == null)
                    return;
                string onlyNumber = value.OnlyAlphaNumeric();
                if (onlyNumber != string.Empty && onlyNumber != null)
                    cnpj = onlyNumber;
            }
        }

        // The addresses are created here because all three parsers that send addresses call
        // ParserToEnderecoAPI on them without a null check.
        public ClienteEntity()
        {
            EnderecoPrincipal = new EnderecoEntity();
            EnderecoEntrega = new EnderecoEntity();
            EnderecoCobranca = new EnderecoEntity();
            qualificacao = Qualificacao.PessoaFisicaGeral;
        }

        // Not mapped, so the addresses have to be loaded and assigned apart from the row;
        // assigning null makes the parsers throw NullReferenceException.
        [NotMapped]
        public EnderecoEntity EnderecoPrincipal { get; set; }
        [NotMapped]
        public EnderecoEntity EnderecoEntrega { get; set; }
        [NotMapped]
        public EnderecoEntity EnderecoCobranca { get; set; }

        public ClienteNovoAPI ParserToClienteNovoAPI()
        {
            ClienteNovoAPI cliente = new ClienteNovoAPI();
            cliente.cliente = id.ToString();
            // For a new client the code is taken from Documento, not from pessoa as in the alter
            // and generate parsers.
            cliente.codigo = Documento;
            cliente.nome = nome;
            cliente.nomefantasia = nomefantasia;
            // Casting a null Nullable throws InvalidOperationException.
            cliente.qualificacao = (int)qualificacao;
            cliente.identidade = identidade;
            cliente.documento = Documento;
            cliente.orgaoemissor = orgaoemissor;
            cliente.inscricaoestadual = inscricaoestadual;
            cliente.inscricaomunicipal = inscricaomunicipal;
            cliente.email = email;
            cliente.observacao = observacao;
            cliente.entidadecompartilhadora = YodaExtensionSession.GetEntidadeCompartilhadora<ClienteEntity>(this);
            cliente.enderecoprincipal = EnderecoPrincipal.ParserToEnderecoAPI();
            // Only the principal address is flagged as default, after conversion; delivery and
            // billing addresses are sent as converted.
            cliente.enderecoprincipal.enderecopadrao = 1;
            cliente.enderecoentrega = EnderecoEntrega.ParserToEnderecoAPI();
            cliente.enderecocobranca = EnderecoCobranca.ParserToEnderecoAPI();
            cliente.mensagem_de_alerta = mensagem_de_alerta;
            cliente.confirmacao_email = confirmacao_email;
            cliente.tiponegocio = tiponegocio.ToString();
            cliente.nascimento = nascimento;

            return cliente;
        }


        // Fills the same fields as ParserToClienteNovoAPI, except that codigo comes from pessoa.
        public ClienteAlterarAPI ParserToClienteAlterarAPI()
        {
            ClienteAlterarAPI cliente = new ClienteAlterarAPI();
            cliente.cliente = id.ToString();
            cliente.codigo = pessoa;
            cliente.nome = nome;
            cliente.nomefantasia = nomefantasia;
            cliente.qualificacao = (int)qualificacao;
            cliente.identidade = identidade;
            cliente.documento = Documento;
            cliente.orgaoemissor = orgaoemissor;
            cliente.inscricaoestadual = inscricaoestadual;
            cliente.inscricaomunicipal = inscricaomunicipal;
            cliente.email = email;
            cliente.observacao = observacao;
            cliente.entidadecompartilhadora = YodaExtensionSession.GetEntidadeCompartilhadora<ClienteEntity>(this);
            cliente.enderecoprincipal = EnderecoPrincipal.ParserToEnderecoAPI();
            cliente.enderecoprincipal.enderecopadrao = 1;
            cliente.enderecoentrega = EnderecoEntrega.ParserToEnderecoAPI();
            cliente.enderecocobranca = EnderecoCobranca.ParserToEnderecoAPI();
            cliente.mensagem_de_alerta = mensagem_de_alerta;
            cliente.confirmacao_email = confirmacao_email;
            cliente.tiponegocio = tiponegocio.ToString();
            cliente.nascimento = nascimento;

            return cliente;
        }

        // A delete request carries only the id and the shared entity.
        public ClienteExcluirAPI ParserToClienteExcluirAPI()
        {
            ClienteExcluirAPI cliente = new ClienteExcluirAPI();
            cliente.cliente = id.ToString();
            cliente.entidadecompartilhadora = YodaExtensionSession.GetEntidadeCompartilhadora<ClienteEntity>(this);
            return cliente;
        }
        // Like the alter payload but with no tiponegocio, and the principal address is converted
        // last so its identifiers can be reset.
        public ClienteGerarPessoaFisicaAPI ParserToClienteGerarPessoaFisicaAPI()
        {
            ClienteGerarPessoaFisicaAPI cliente = new ClienteGerarPessoaFisicaAPI();
            cliente.cliente = id.ToString();
            cliente.codigo = pessoa;
            cliente.nome = nome;
            cliente.nomefantasia = nomefantasia;
            cliente.qualificacao = (int)qualificacao;
            cliente.identidade = identidade;
            cliente.documento = Documento;
            cliente.orgaoemissor = orgaoemissor;
            cliente.inscricaoestadual = inscricaoestadual;
            cliente.inscricaomunicipal = inscricaomunicipal;
            cliente.email = email;
            cliente.observacao = observacao;
            cliente.entidadecompartilhadora = YodaExtensionSession.GetEntidadeCompartilhadora<ClienteEntity>(this);
            cliente.enderecoentrega = EnderecoEntrega.ParserToEnderecoAPI();
            cliente.enderecocobranca = EnderecoCobranca.ParserToEnderecoAPI();
            cliente.mensagem_de_alerta = mensagem_de_alerta;
            cliente.confirmacao_email = confirmacao_email;
            cliente.nascimento = nascimento;
            cliente.enderecoprincipal = EnderecoPrincipal.ParserToEnderecoAPI();
            cliente.enderecoprincipal.enderecopadrao = 1;
            // Clears idpessoa and sets id to new Guid(), which is Guid.Empty, not a generated id.
            cliente.enderecoprincipal.idpessoa = null;
            cliente.enderecoprincipal.id = new Guid();

            return cliente;
        }
    }
}
