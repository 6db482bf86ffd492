/*
 * Maps the view vw_pessoasfisicas_locacoes in schema ns to a slim individual with key, code and
 * name, sorted by code by default. PessoaFisicaSimpleViewLookup in this namespace lists its codigo
 * and nome columns.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.PessoaFisica
{
    [Table("vw_pessoasfisicas_locacoes", Schema = "ns")]
    [YodaViewOrderBy("Por Código", new[] { "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class PessoaFisicaSimpleEntity : YodaEntity
    {
        [Key]
        public Guid pessoafisica { get; set; }

        [YodaViewDisplay("Código")]
        [YodaViewFiltered("")]
        public String codigo { get; set; }

        [YodaViewDisplay("Nome")]
        [YodaViewFiltered("")]
        public String nome { get; set; }
    }
}
