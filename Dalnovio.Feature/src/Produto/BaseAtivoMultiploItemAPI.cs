/*
 * Holds the shared id, numero_serie and lancamentomultiploativo fields, with no API attribute, for
 * the item new and alter subclasses to inherit.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    public class BaseAtivoMultiploItemAPI : APIModel
    {
        public string id { get; set; }
        public string numero_serie { get; set; }
        public string lancamentomultiploativo { get; set; }
    }
}
