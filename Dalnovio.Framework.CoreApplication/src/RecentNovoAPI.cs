/*
 * Insert request model for a recent item, carrying its id, group id and route id as strings.
 */
using Dalnovio.API;

namespace Dalnovio.Framework.CoreApplication
{
    [API("ns", "api_RecenteNovo")]
    public class RecentNovoAPI : APIModel
    {
        public string id { get; set; } 
        
        public string id_group { get; set; } 
        
        public string id_route { get; set; } 
    }
}
