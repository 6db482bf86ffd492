// Test support: the database CI loads (db/load.sh), named by DALNOVIO_DB (default "dalnovio"),
// reached as the program's login role <db>_admin.
using System;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Npgsql;

namespace TestSupport
{
    public static class TestDatabase
    {
        public static string Name => Environment.GetEnvironmentVariable("DALNOVIO_DB") ?? "dalnovio";
        public static string Role => Name + "_admin";
        public static string Password => MiscelaniaCriprografia.Codificar("admin");

        /// <summary>Starts the program's connection singleton on the test database.</summary>
        public static DataBaseConnPostgreSQLAdapter Start()
        {
            var conn = (DataBaseConnPostgreSQLAdapter)new DataBaseConnBuilder<DataBaseConnPostgreSQLAdapter>()
                .SetServer("127.0.0.1").SetPort(5432).SetDataBase(Name).SetUser(Role).SetPassword(Password).Build();
            SimpleSingleton<DataBaseConnSingleton>.GetInstance().StartConn(conn);
            return conn;
        }

        public static NpgsqlConnection Open()
        {
            var conn = (NpgsqlConnection)Start().GetDBConnection();
            conn.Open();
            return conn;
        }
    }
}
