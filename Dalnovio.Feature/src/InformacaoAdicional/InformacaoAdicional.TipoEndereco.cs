/*
 * Address kinds with no captions, valued 0 to 3, with Principal as the default.
 */
namespace Dalnovio.Feature.InformacaoAdicional
{
    public enum TipoEndereco
    {
        Principal, 
        Entrega, 
        Cobranca, 
        Retirada
    }
}
