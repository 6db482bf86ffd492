/*
 * Read-only model of the view servicos.vw_painelexpedicao_triagem, one row per order item, used to
 * show a panel of expedition and sorting items. Most columns come from the view already formatted
 * as text (order numbers, patient, product, status, volume, vehicle), alongside ids for the order,
 * product, contract and establishment. Rows are grouped by the estabelecimento column and ordered
 * by default on data, ordemservico and ra_item, descending. The one field not read from the view
 * holds a selection mark kept only in memory.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.OrdemExpedicao
{
    [Table("vw_painelexpedicao_triagem", Schema = "servicos")]
    [YodaViewOrderBy("Original", new string[] { "data", "ordemservico", "ra_item" }, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default = true)]
    [YodaGroupMode(YodaGroupMode.Estabelecimento, "estabelecimento")]
    public class PainelExpedicaoEntity : YodaEntity
    {
        // Rows are keyed by ra_item, so each item in the view is one row even when several share
        // the same ra.
        [Key]
        public Guid ra_item { get; set; }
        public Guid ra { get; set; }
        public DateTime data { get; set; }
        public string ordemexpedicao { get; set; }
        public string ordemservico { get; set; }
        public string situacaoos { get; set; }
        public string paciente { get; set; }
        public string produto { get; set; }
        public Guid produto_id { get; set; }
        public string volume { get; set; }
        public string romaneio { get; set; }
        public string situacao { get; set; }
        public DateTime lastupdate { get; set; }
        public short sinal { get; set; }
        public string serie { get; set; }
        public string observacao { get; set; }
        public bool emseparacao { get; set; }
        public bool separado { get; set; }
        public string volume_numero { get; set; }
        public string equipamento { get; set; }
        public string inconsistencia { get; set; }
        public string veiculo { get; set; }
        public string manutencao { get; set; }
        public Guid estabelecimento { get; set; }
        public Guid contrato { get; set; }
        public string contrato_codigo { get; set; }
        // selecao is not mapped to any column; it only carries whether the row is ticked in the
        // panel, and the constructor sets it to false.
        [NotMapped]
        public bool selecao { get; set; }
        public Guid? propostaopcao { get; set; }
        public Guid? negocio { get; set; }
        public Guid? propostaitemcontrato_id { get; set; }
        public string cliente { get; set; }
        public Guid? estabelecimentosolicitante { get; set; }
        public string estabelecimentosolicitante_descricao { get; set; }
        public string estabelecimento_codigo { get; set; }
        // Unlike the item entity's nullable flag, the view gives a non-nullable value here.
        public bool painelmanutencao { get; set; }
        public string montagens { get; set; }
        public PainelExpedicaoEntity() : base()
        {
            this.selecao = false;
        }
    }
}
