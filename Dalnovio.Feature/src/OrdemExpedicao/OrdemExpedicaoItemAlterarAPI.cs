using Dalnovio.API;
using System;

namespace Dalnovio.Feature.OrdemExpedicao
{
    /// <summary>
    /// Changes an expedition order item: its status, or, with separarequipamento, the equipment
    /// separated for it (null takes it off); the user is the session's.
    /// </summary>
    [API("estoque", "api_raitemalterar")]
    public class OrdemExpedicaoItemAlterarAPI : APIModel
    {
        public Guid ra_item { get; set; }
        public Guid ra { get; set; }
        public SituacaoOrdemExpedicaoItem status { get; set; }
        public Guid usuario { get; set; }
        public Guid? equipamento { get; set; }
        public Guid? movimento { get; set; }
        public bool painelmanutencao { get; set; }
        public bool separarequipamento { get; set; }
        public string observacao { get; set; }
    }
}
