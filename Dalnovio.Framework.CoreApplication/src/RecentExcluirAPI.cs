/*
 * Delete request model for a recent item, carrying only its id as a string.
 */
using Dalnovio.API;

namespace Dalnovio.Framework.CoreApplication
{
    [API("ns", "api_RecenteExcluir")]
    public class RecentExcluirAPI : APIModel
    {
        public string id { get; set; } = null;
    }
}
