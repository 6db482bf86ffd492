/*
 * Stores contact emails attached to a business record through the documento foreign key, in
 * financas.emailsnegocios. Each contact has a type that defaults to Normal and is shown as
 * readable text through an unmapped property. The create, update and delete parsers all copy the
 * same seven fields, with the contact type sent as a nullable integer.
 */
using Dalnovio.Feature.Contrato;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace Dalnovio.Feature.Negocio
{
    [Table("emailsnegocios", Schema = "financas")]
    [YodaViewOrderBy("Por nome", new string[] { "nome" }, YodaViewOrderByDirection.Asc, default(YodaDataType), Default = true)]
    public class EmailNegocioEntity : YodaEntity
    {
        [Key]
        public Guid emailnegocio { get; set; }

        // A null, empty or whitespace email fails data-annotation validation, because Required
        // rejects empty strings by default.
        [YodaViewFiltered("")]
        [YodaViewDisplay("E-mail")]
        [Required(ErrorMessage = "O campo E-mail é obrigatório.")]
        public string email { get; set; }

        [YodaViewFiltered("CPF")]
        [YodaViewDisplay("CPF")]
        public string cpf { get; set; }

        [YodaViewFiltered("")]
        [YodaViewDisplay("Nome do contato")]
        public string nome { get; set; }
        // This id links to NegocioEntity through the Negocio navigation below.
        public Guid documento { get; set; }

        public Boolean responsavel { get; set; }

        [ForeignKey("documento")]
        public virtual NegocioEntity Negocio { get; set; }

        // New instances get Normal unless a type is set explicitly.
        public TipoContatoEmail tipo_contato { get; set; } = TipoContatoEmail.Normal;

        // This property is not stored and has no setter; each read converts the current
        // tipo_contato through its enum description.
        [NotMapped]
        [YodaViewDisplay("Tipo de Contato")]
        public string tipo_contato_str
        {
            get
            {
                return Dalnovio.Common.Utils.Enumerations.GetEnumDescription(tipo_contato);
            }
        }

        public EmailNegocioNovoAPI ParserToEmailNegocioNovoAPI()
        {
            EmailNegocioNovoAPI EmailNegocioNovoAPIitem = new EmailNegocioNovoAPI();
            EmailNegocioNovoAPIitem.emailnegocio = emailnegocio;
            EmailNegocioNovoAPIitem.email = email;
            EmailNegocioNovoAPIitem.nome = nome;
            EmailNegocioNovoAPIitem.documento = documento;
            EmailNegocioNovoAPIitem.responsavel = responsavel;
            // tipo_contato is not nullable, so this cast always yields a value, never null.
            EmailNegocioNovoAPIitem.tipo_contato = (Int32?)tipo_contato;
            EmailNegocioNovoAPIitem.cpf = cpf;
            return EmailNegocioNovoAPIitem;
        }

        public EmailNegocioAlterarAPI ParserToEmailNegocioAlterarAPI()
        {
            EmailNegocioAlterarAPI EmailNegocioAlterarAPIitem = new EmailNegocioAlterarAPI();
            EmailNegocioAlterarAPIitem.emailnegocio = emailnegocio;
            EmailNegocioAlterarAPIitem.email = email;
            EmailNegocioAlterarAPIitem.nome = nome;
            EmailNegocioAlterarAPIitem.documento = documento;
            EmailNegocioAlterarAPIitem.responsavel = responsavel;
            EmailNegocioAlterarAPIitem.tipo_contato = (Int32?)tipo_contato;
            EmailNegocioAlterarAPIitem.cpf = cpf;
            return EmailNegocioAlterarAPIitem;
        }
    
        // Unlike the other entities' delete payloads, this one sends every field, not only the
        // key.
        public EmailNegocioExcluirAPI ParserToEmailNegocioExcluirAPI()
        {
            EmailNegocioExcluirAPI EmailNegocioExcluirAPIitem = new EmailNegocioExcluirAPI();
            EmailNegocioExcluirAPIitem.emailnegocio = emailnegocio;
            EmailNegocioExcluirAPIitem.email = email;
            EmailNegocioExcluirAPIitem.nome = nome;
            EmailNegocioExcluirAPIitem.documento = documento;
            EmailNegocioExcluirAPIitem.responsavel = responsavel;
            EmailNegocioExcluirAPIitem.tipo_contato = (Int32?)tipo_contato;
            EmailNegocioExcluirAPIitem.cpf = cpf;
            return EmailNegocioExcluirAPIitem;
        }
    }
}
