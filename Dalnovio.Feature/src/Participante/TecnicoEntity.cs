/*
 * Maps technician rows of the same ns.pessoas table used by ClienteEntity, grouped under the
 * Tecnico set and ordered by code by default. It carries no parsers and no business type. Unlike
 * ClienteEntity, there is no constructor, so the not-mapped addresses and phone lists stay null
 * until assigned. Documento behaves as in ClienteEntity.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Participante
{
    [Table("pessoas", Schema = "ns")]
    [YodaGroupMode(YodaGroupMode.Conjunto, "id", Conjunto = YodaTipoConjunto.Tecnico)]
    [YodaViewOrderBy("Por Código", new[] { "pessoa" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class TecnicoEntity : YodaEntity
    {

        [Key]
        public Guid id { get; set; }

        [YodaViewDisplay("Código", DataType = YodaDataType.Numeric)]
        [YodaViewFiltered("")]
        public string pessoa { get; set; }

        [YodaViewDisplay("Nome")]
        [YodaViewFiltered("")]
        public string nome { get; set; }

        // Non-nullable here, so an unset value is the enum's zero value, not null.
        public Qualificacao qualificacao { get; set; }

        [YodaViewFiltered("Identidade")]
        public string identidade { get; set; }

        [YodaViewFiltered("CPF")]
        public string cpf { get; set; }

        [YodaViewFiltered("CNPJ")]
        public string cnpj { get; set; }

        public string orgaoemissor { get; set; }

        [YodaViewDisplay("E-mail")]
        [YodaViewFiltered("")]
        public string email { get; set; }

        public string observacao { get; set; }

        [YodaViewDisplay("Nascimento")]
        [YodaViewFiltered("")]
        public DateTime? nascimento { get; set; }


        [NotMapped]
        public List<TelefoneEntity> Telefones { get; set; }
        [NotMapped]
        public List<TelefoneEntity> Contatos { get; set; }

        [YodaViewDisplay("CPF/CNPJ")]
        [NotMapped]
        public string Documento
        {
            get
            {
                return cnpj;
            }
            // Clears cpf and cnpj, then stores the OnlyAlphaNumeric result in cnpj only when it is
            // non-empty; null input leaves both empty.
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


        [NotMapped]
        public EnderecoEntity EnderecoPrincipal { get; set; }
        [NotMapped]
        public EnderecoEntity EnderecoEntrega { get; set; }
        [NotMapped]
        public EnderecoEntity EnderecoCobranca { get; set; }
    }
}
