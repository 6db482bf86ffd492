using System;

namespace docEngineNet.Database.DbExtensions
{
    /// <summary>
    /// Reads database values (and shell parameter text) as the model's types; DBNull and null give
    /// the type's empty value.
    /// </summary>
    public static class DbValueExtensions
    {
        /// <summary>Text that is not a Guid gives Guid.Empty.</summary>
        public static Guid AsGuid(this object value)
        {
            Guid l_guid;
            if (value is Guid) return (Guid)value;
            return Guid.TryParse(Convert.ToString(value), out l_guid) ? l_guid : Guid.Empty;
        }

        public static string AsString(this object value)
        {
            return value == null || value is DBNull ? null : value.ToString();
        }

        public static byte[] AsByteArray(this object value)
        {
            return value as byte[];
        }
    }
}
