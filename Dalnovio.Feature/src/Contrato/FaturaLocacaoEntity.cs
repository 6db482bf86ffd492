/*
 * Lists the invoices of one contract through a table-valued source whose name contains the
 * placeholder param_contrato. Parameters supplies that placeholder from the contract id, quoted as
 * text, so contrato must be set before the query is built. Rows are grouped by establishment and
 * sorted by due date, newest first. data_ultima_baixa lives only on the object.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using static Dalnovio.Common.Utils.MiscelaniaExtensionString;

namespace Dalnovio.Feature.Contrato
{
    /// <summary>
    /// The table name is a function call; the placeholder param_contrato is filled from Parameters
    /// when UseParameters returns true.
    /// </summary>
    [Table("faturas_locacao( param_contrato )", Schema = "locacoes")]
    [YodaGroupMode(YodaGroupMode.Estabelecimento, "id_estabelecimento")]
    [YodaViewOrderBy("Por Vencimento", new string[] { "vencimento" }, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default = true)]
    public class FaturaLocacaoEntity : YodaEntity
    {
        [Key]
        public Guid id { get; set; }

        public Guid id_titulo { get; set; }

        [YodaViewDisplay("Vencimento", DataType = YodaDataType.Date)]
        public DateTime? vencimento { get; set; }

        public String numero { get; set; }

        // Decimal here, which keeps exact monetary amounts for display as a numeric column.
        [YodaViewDisplay("Valor", DataType = YodaDataType.Numeric)]
        public decimal valor { get; set; }

        [YodaViewFiltered()]
        [YodaViewDisplay("Número Fatura", DataType = YodaDataType.Text)]
        public string numero_mascarado { get; set; }

        [YodaViewFiltered()]
        [YodaViewDisplay("Situação Fatura")]
        public string situacao { get; set; }

        [YodaViewFiltered()]
        [YodaViewDisplay("Número título", DataType = YodaDataType.Text)]
        public string numero_titulo { get; set; }

        [YodaViewFiltered()]
        [YodaViewDisplay("Situação título", DataType = YodaDataType.Text)]
        public string situacao_titulo { get; set; }

        [YodaViewDisplay("Emissão", DataType = YodaDataType.Date)]
        public DateTime? emissao { get; set; }

        public String cliente { get; set; }

        public String contrato_codigo { get; set; }

        // The contract id both filters this query, through Parameters, and is read back as a
        // column.
        public Guid contrato { get; set; }

        public Guid? tiponegocio { get; set; }

        public Guid? id_estabelecimento { get; set; }

        [YodaViewDisplay("Origem", DataType = YodaDataType.Text)]
        public String origem { get; set; }

        // Returning true makes the framework substitute the values from Parameters into the table
        // name.
        public override Boolean UseParameters() => true;
        // Produces a single pair binding param_contrato to the contract Guid quoted for the query;
        // an empty Guid is still passed, quoted.
        public override IEnumerable<Tuple<string, string>> Parameters() => new[] {
            new Tuple<String, String>("param_contrato", contrato.ToQuotedStr()) };

        // Not mapped, so it is never read from or written to the source; it stays null unless code
        // sets it.
        [NotMapped]
        public DateTime? data_ultima_baixa { get; set; }
    }
}
