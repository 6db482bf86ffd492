/*
 * Maps ns.formaspagamentos, keyed by formapagamento. codigo and descricao carry view captions and
 * filter markers, the default order is by codigo, and padrao and tipo describe the method.
 */
using Dalnovio.Framework.Yoda;
using UIB = Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Financeiro
{
    [Table("formaspagamentos", Schema = "ns")]
    [YodaViewOrderBy("Por Código", new[] { nameof(codigo) }, Default = true)]
    public class FormaPagamentoEntity : YodaEntity
    {
        [Key]
        public Guid formapagamento { get; set; }

        [YodaViewDisplay("Código")]
        [YodaViewFiltered("")]
        public string codigo { get; set; }

        [YodaViewDisplay("Descrição")]
        [YodaViewFiltered("")]
        public string descricao { get; set; }

        // TituloViewEdit launches its boleto viewer only when this value equals
        // TipoFormaPagamento.Boleto.
        public TipoFormaPagamento tipo { get; set; }

        public Boolean padrao { get; set; }

        public DateTime? lastupdate { get; set; }
    }
}
