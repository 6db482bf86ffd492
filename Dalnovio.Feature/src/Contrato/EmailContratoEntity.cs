/*
 * Models an e-mail contact of a contract, filterable by e-mail, CPF or name and listed by name.
 * The contact type is an enum; it is shown through its description and sent as an integer. All
 * three converters copy the same seven fields, so the deletion payload carries the full record
 * rather than just the key.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Contrato
{
    [Table("emailscontratos", Schema = "financas")]
    [YodaViewOrderBy("Por nome", new string[] { "nome" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    internal class EmailContratoEntity : YodaEntity
    {
        [Key]
        public Guid emailcontrato { get; set; }

        [YodaViewFiltered()]
		[YodaViewDisplay("E-mail")]
        public string email { get; set; }

        // Filtered under the label "CPF" rather than a label taken from the property.
        [YodaViewFiltered("CPF")]
        [YodaViewDisplay("CPF")]
        public string cpf { get; set; }

        [YodaViewFiltered()]
        [YodaViewDisplay("Nome do contato")]
        public string nome { get; set; }

        public Guid contrato { get; set; }

        // Sent as is in every payload; marks whether the contact is the contract's responsible
        // party.
        public Boolean responsavel { get; set; }

        // New contacts start as Normal unless another type is assigned.
        public TipoContatoEmail tipo_contato { get; set; } = TipoContatoEmail.Normal;

        // Computed text from the enum's description, for display only and never stored.
        [NotMapped]
        [YodaViewDisplay("Tipo de Contato")]
        public string tipo_contato_str => tipo_contato.GetEnumDescription();

        [ForeignKey("contrato")]
        public virtual ContratoEntity Contrato { get; set; }
                
        // The contact type is cast to its underlying integer, so the payload depends on the enum's
        // numeric values staying stable.
        public EmailContratoNovoAPI ParserToEmailContratoNovoAPI()
        {
            var api = new EmailContratoNovoAPI();

            api.emailcontrato = this.emailcontrato;
            api.email = this.email;
            api.nome = this.nome;
            api.contrato = this.contrato;
            api.responsavel = this.responsavel;
            api.tipo_contato = (int)this.tipo_contato;
            api.cpf = cpf;

            return api;
        }

        public EmailContratoAlterarAPI ParserToEmailContratoAlterarAPI()
        {
            var api = new EmailContratoAlterarAPI();

            api.emailcontrato = this.emailcontrato;
            api.email = this.email;
            api.nome = this.nome;
            api.contrato = this.contrato;
            api.responsavel = this.responsavel;
            api.tipo_contato = (int)this.tipo_contato;
            api.cpf = cpf;

            return api;
        }

        // Sends every field, not only the key, which matches the other two converters.
        public EmailContratoExcluirAPI ParserToEmailContratoExcluirAPI()
        {
            var api = new EmailContratoExcluirAPI();

            api.emailcontrato = this.emailcontrato;
            api.email = this.email;
            api.nome = this.nome;
            api.contrato = this.contrato;
            api.responsavel = this.responsavel;
            api.tipo_contato = (int)this.tipo_contato;
            api.cpf = cpf;

            return api;
        }
    }
}
