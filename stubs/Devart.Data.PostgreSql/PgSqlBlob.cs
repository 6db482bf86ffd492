// Stand-in for Devart's PgSqlBlob (Devart is not served): binary data sent as bytea.
namespace Devart.Data.PostgreSql
{
    public class PgSqlBlob
    {
        public PgSqlBlob(byte[] value)
        {
            Value = value;
        }

        public byte[] Value { get; }
    }
}
