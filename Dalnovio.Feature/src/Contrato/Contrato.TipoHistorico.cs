using System.ComponentModel;

namespace Dalnovio.Feature.Contrato
{
    /// <summary>
    /// Values start at 1, so 0 is not a member. The global TipoHistorico in Dalnovio.Feature starts
    /// at 0, so the same names carry different numbers.
    /// </summary>
    public enum TipoHistorico
    {
        [Description("Remoção de Item de Contrato")]
        RemocaoItemdeContrato = 1,
        [Description("Atualização de Endereço do Pedido")]
        AtualizacaoEnderecoPedido = 2
    }
}
