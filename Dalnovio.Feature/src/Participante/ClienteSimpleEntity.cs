/*
 * Lighter client read model over the vw_pessoas_locacoes view, with the same Cliente grouping and
 * default code ordering as ClienteEntity. It maps only the listing fields, and the single cnpj
 * column is shown as "CNPJ / CPF". Unlike ClienteEntity, the code column here declares no numeric
 * display type.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Participante
{
    [Table("vw_pessoas_locacoes", Schema = "ns")]
    [YodaGroupMode(YodaGroupMode.Conjunto, "id", Conjunto = YodaTipoConjunto.Cliente)]
    [YodaViewOrderBy("Por Código", new[] { "pessoa" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class ClienteSimpleEntity : YodaEntity
    {
        [Key]
        public Guid id { get; set; }

        [YodaViewDisplay("Código")]
        [YodaViewFiltered("")]
        public string pessoa { get; set; }

        [YodaViewDisplay("Razão Social")]
        [YodaViewFiltered("")]
        public string nome { get; set; }

        [YodaViewDisplay("Nome Fantasia")]
        [YodaViewFiltered("")]
        public string nomefantasia { get; set; }

        [YodaViewDisplay("E-mail")]
        [YodaViewFiltered("")]
        public string email { get; set; }

        public Guid? tiponegocio { get; set; }

        [YodaViewDisplay("CNPJ / CPF")]
        [YodaViewFiltered("")]
        public string cnpj { get; set; }
    }
}
