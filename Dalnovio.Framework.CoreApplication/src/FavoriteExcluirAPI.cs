/*
 * Delete request model for a favorite, carrying only its id as a string.
 */
using Dalnovio.API;

namespace Dalnovio.Framework.CoreApplication
{
    [API("ns", "api_FavoritoExcluir")]
    public class FavoriteExcluirAPI : APIModel
    {
        public string id { get; set; } = null;
    }
}
