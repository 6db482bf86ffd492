/*
 * Carries one expedition order's editable values to the estoque api_raalterar call.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.OrdemExpedicao
{
    /// <summary>
    /// Changes an expedition order (RA) with the editable fields of OrdemExpedicaoEntity.
    /// </summary>
    [API("estoque", "api_raalterar")]
    public class OrdemExpedicaoAlterarAPI : APIModel
    {
        /// <summary>
        /// Key of the order to change; ra and estabelecimento are plain Guids, so they always hold
        /// a value.
        /// </summary>
        public Guid ra { get; set; }
        public Guid estabelecimento { get; set; }
        /// <summary>
        /// data and status are not nullable, so an unset data goes as DateTime.MinValue.
        /// </summary>
        public DateTime data { get; set; }
        public Guid? cliente { get; set; }
        public Guid? documento { get; set; }
        public Guid? id_operacao { get; set; }
        public string observacao { get; set; }
        public Guid? responsavel { get; set; }
        public SituacaoOrdemExpedicao status { get; set; }
        public bool? uso_consumo { get; set; }
    }
}
