/*
 * Reads the history of customer changes on a single contract from a parameterised locacoes view,
 * newest first by data_hora. The entity passes its own contrato as the view's param_contrato
 * argument, which scopes the query to that one contract.
 */
using System;
using System.Collections.Generic;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Contrato
{
    [Table("vw_historico_troca_cliente_contrato( param_contrato )", Schema = "locacoes")]
    [YodaViewOrderBy("Por Data", new[] { "data_hora" }, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default = true)]
    public class HistoricoTrocaClienteContratoEntity : YodaEntity
    {
        [System.ComponentModel.DataAnnotations.Key]
        public Guid historico { get; set; }

        public Guid contrato { get; set; }

        [YodaViewDisplay("Data/Hora", DataType = YodaDataType.DateTime)]
        public DateTime data_hora { get; set; }

        [YodaViewDisplay("Usuário")]
        [YodaViewFiltered("")]
        public string usuario { get; set; }

        [YodaViewDisplay("Cliente Anterior")]
        [YodaViewFiltered("")]
        public string cliente_anterior { get; set; }

        [YodaViewDisplay("Cliente Atual")]
        [YodaViewFiltered("")]
        public string cliente_atual { get; set; }

        [YodaViewDisplay("Observação")]
        public string observacao { get; set; }

        // Tells the base entity that this view takes arguments, which Parameters supplies.
        public override bool UseParameters() => true;

        // contrato is read at the moment this is called and passed through ToQuotedStr, so it must
        // be assigned before the query is built.
        public override IEnumerable<Tuple<string, string>> Parameters() => new[]
            {
                new Tuple<string, string>("param_contrato", this.contrato.ToQuotedStr())
            };
    }
}
