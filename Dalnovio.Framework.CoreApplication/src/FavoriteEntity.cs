/*
 * Favorite record mapped to the favoritos table in the ns schema, with methods that convert it to
 * the insert and delete API models.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.SqlClient;

namespace Dalnovio.Framework.CoreApplication
{

    [Table("favoritos", Schema = "ns")]
    public class FavoriteEntity : YodaEntity
    {
        [Key]
        public Guid? id { get; set; }

        public Guid id_group { get; set; } = Guid.Empty;

        public Guid id_route { get; set; } = Guid.Empty;

        public DateTime lastupdate { get; set; } = DateTime.MinValue;

        public FavoriteExcluirAPI ParserToFavoriteExcluirAPI()
        {
            FavoriteExcluirAPI api = new FavoriteExcluirAPI();
            // A null id becomes an empty string, because ToString on a nullable Guid with no value
            // returns "".
            api.id = this.id.ToString();

            return api;
        }

        public FavoriteNovoAPI ParserToFavoriteNovoAPI()
        {
            FavoriteNovoAPI api = new FavoriteNovoAPI();

            // Only the three ids are copied, as strings. lastupdate does not reach the insert
            // model.
            api.id = this.id.ToString();
            api.id_group = this.id_group.ToString();
            api.id_route = this.id_route.ToString();

            return api;
        }
    }
}
