/*
 * Carries a list of entities plus a separately set count; OptOut makes Newtonsoft serialize every
 * public member not marked to be ignored.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Dalnovio.Framework.Yoda
{
    [JsonObject(MemberSerialization.OptOut)]
            public class YodaConnResultSet<Entity> where Entity : YodaEntity, new()
            {
                public List<Entity> ResultSet { get; set; }
                public int ResultSetCount { get; set; }

        public YodaConnResultSet()
        {
        }
    }
}
