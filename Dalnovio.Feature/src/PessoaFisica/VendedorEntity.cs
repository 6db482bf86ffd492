/*
 * Maps the view vw_vendedores in schema locacoes to a seller with id, code and name. Sellers are
 * grouped as a Conjunto of type Vendedor on id and sorted by code ascending by default.
 * VendedorViewLookup lists their codigo and nome.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Common.Utils;

namespace Dalnovio.Feature.PessoaFisica
{
    [Table("vw_vendedores", Schema = "locacoes")]
    [YodaGroupMode(YodaGroupMode.Conjunto, "id", Conjunto = YodaTipoConjunto.Vendedor)]
    [YodaViewOrderBy("Por Código", new[] { "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class VendedorEntity : YodaEntity
    {
        [Key]
        public Guid id { get; set; }

        [YodaViewDisplay("Código", DataType = YodaDataType.Text)]
        public String codigo { get; set; }

        [YodaViewDisplay("Nome", DataType = YodaDataType.Text)]
        public String nome { get; set; }
    }
}
