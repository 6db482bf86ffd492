/*
 * Gives AtivoAtributoEntity records the data access inherited from YodaController.
 */
using Dalnovio.Common.Database;
using Dalnovio.Framework.Yoda;
using Npgsql;

namespace Dalnovio.Feature.Produto
{
    public class AtivoAtributoController : YodaController<AtivoAtributoEntity>
    {
      
    }
}
