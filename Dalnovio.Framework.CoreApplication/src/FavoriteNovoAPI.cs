/*
 * Insert request model for a favorite, carrying its id, group id and route id as strings.
 */
using Dalnovio.API;

namespace Dalnovio.Framework.CoreApplication
{
    [API("ns", "api_FavoritoNovo")]
    public class FavoriteNovoAPI : APIModel
    {
        public string id { get; set; }

        public string id_group { get; set; }

        public string id_route { get; set; }
    }
}
