/*
 * Recent-item record mapped to the recentes table in the ns schema, with methods that convert it
 * to the insert and delete API models.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.SqlClient;

namespace Dalnovio.Framework.CoreApplication
{
    [Table("recentes", Schema = "ns")]
    public class RecentEntity : YodaEntity
    {
        [Key]
        public Guid? id { get; set; }

        public Guid id_group { get; set; } = Guid.Empty;

        public Guid id_route { get; set; } = Guid.Empty;

        public DateTime lastupdate { get; set; } = DateTime.MinValue;

        public RecentExcluirAPI ParserToRecentExcluirAPI()
        {
            RecentExcluirAPI api = new RecentExcluirAPI();
            // When id is null the model gets an empty string, because a nullable Guid with no
            // value prints as "".
            api.id = this.id.ToString();

            return api;
        }

        public RecentNovoAPI ParserToRecentNovoAPI()
        {
            RecentNovoAPI api = new RecentNovoAPI();

            // Only the three ids go to the insert model, as strings. lastupdate is not sent.
            api.id = this.id.ToString();
            api.id_group = this.id_group.ToString();
            api.id_route = this.id_route.ToString();

            return api;
        }
    }
}
