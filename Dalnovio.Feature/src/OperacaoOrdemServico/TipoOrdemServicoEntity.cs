/*
 * Maps the type table that OperacaoOrdemServicoEntity.TipoOrdemServico joins to, ordered by
 * description in the views.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.OperacaoOrdemServico
{
    /// <summary>
    /// Service-order type (servicos.tiposordensservicos); new orders take the one described "PADRAO".
    /// </summary>
    [Table("tiposordensservicos", Schema = "servicos")]
    [YodaViewOrderBy("Por Descrição", new string[] { "descricao" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class TipoOrdemServicoEntity : YodaEntity
    {
        // Key referenced by OperacaoOrdemServicoEntity.tipoordemservico.
        [Key]
        public Guid tipoordemservico { get; set; }

        // Shown and filtered in the views, and the text the operation's join displays as Tipo de
        // Serviço.
        [YodaViewDisplay("Descrição")]
        [YodaViewFiltered("")]
        public string descricao { get; set; }
    }
}
