/*
 * Reads rental history rows from the locacoes.vw_historicos view, newest first by data. It can
 * also convert one row into a RemocaoItemContrato request that carries the contract, the item and
 * the reason for removing the item.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

using Dalnovio.Framework.Yoda;

using Dalnovio.Feature.ItemFaturamento;

namespace Dalnovio.Feature.Contrato
{
    [Table("vw_historicos", Schema = "locacoes")]
    [YodaViewOrderBy("Por Data", new[] { "data" }, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default = true)]
    public class HistoricoLocacoesEntity : YodaEntity
    {
        [System.ComponentModel.DataAnnotations.Key]
        public Guid historico { get; set; }

        [YodaViewFiltered("")]
        [YodaViewDisplay("Data", DataType = YodaDataType.DateTime)]
        public DateTime data { get; set; }

        [YodaViewFiltered("")]
        [YodaViewDisplay("Descrição")]
        public string descricao { get; set; }

        [YodaViewFiltered("")]
        [YodaViewDisplay("Motivo")]
        public string motivo { get; set; }

        [YodaViewFiltered("")]
        [YodaViewDisplay("Usuário")]
        public string usuario { get; set; }

        public Guid id_usuario { get; set; }

        [YodaViewFiltered("")]
        [YodaViewDisplay("Tipo")]
        public TipoHistorico tipo { get; set; }

        public Guid id_contrato { get; set; }
        public Guid id_item { get; set; }
        // This property is NotMapped, so it is never read from the view and holds a value only
        // when a caller sets it before calling ParserToCriaHistorico.
        [NotMapped]
        public Guid id_item_faturamento { get; set; }

        // The item, contract and reason come from the view, but item_faturamento comes from the
        // unmapped id_item_faturamento rather than from anything the view returned.
        public RemocaoItemContrato ParserToCriaHistorico()
        {
            var x = new RemocaoItemContrato();

            x.item = id_item;
            x.item_faturamento = id_item_faturamento;
            x.contrato = id_contrato;
            x.motivo = motivo;

            return x;
        }
    }
}
