/*
 * Global history kinds with implicit values 0 and 1 and unaccented captions, using the fully
 * qualified attribute name.
 */
namespace Dalnovio.Feature
{
    public enum TipoHistorico
    {
        [System.ComponentModel.Description("Remocao de Item de Contrato")]
        RemocaoItemContrato,
        [System.ComponentModel.Description("Atualizacao de Endereco do Pedido")]
        AtualizacaoEnderecoPedido
    }
}
