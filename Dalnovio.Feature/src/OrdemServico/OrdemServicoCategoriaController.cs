/*
 * Binds YodaController to OrdemServicoCategoriaEntity and adds no members of its own.
 */
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.OrdemServico
{
    public class OrdemServicoCategoriaController : YodaController<OrdemServicoCategoriaEntity>
    {
    }
}
