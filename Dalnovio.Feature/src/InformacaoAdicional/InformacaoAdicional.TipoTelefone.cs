/*
 * Phone kinds with no captions, valued 0 to 2, with Residencial as the default.
 */
namespace Dalnovio.Feature.InformacaoAdicional
{
    public enum TipoTelefone
    {
        Residencial,
        Comercial,
        Celular
    }
}
