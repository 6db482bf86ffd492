/*
 * Runs one SQL statement per call against PostgreSQL. Open builds a connection string from the
 * ShellParameters singleton and opens it. Read passes each row through the caller's make function
 * into a list, and Update returns the affected row count. Each call opens and disposes its own
 * connection and command, so calls share no connection or transaction.
 */
using docEngineNet.Router;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Data;

namespace docEngineNet.Database
{
    /// <summary>
    /// Runs SQL on the PostgreSQL database the db_* shell parameters name, one connection a call;
    /// parameters come as name/value pairs.
    /// </summary>
    public class DbHelper
    {
        private static NpgsqlConnection Open()
        {
            var l_parameters = ShellParameters.GetInstance();
            var l_builder = new NpgsqlConnectionStringBuilder
            {
                Host = l_parameters.GetDBHost(),
                Port = l_parameters.GetDBPort(),
                Database = l_parameters.GetDBName(),
                Username = l_parameters.GetDBUser(),
                Password = l_parameters.GetDBPassword(),
                ApplicationName = "docEngineNet"
            };
            var l_connection = new NpgsqlConnection(l_builder.ConnectionString);
            l_connection.Open();
            return l_connection;
        }

        public List<T> Read<T>(string sql, Func<IDataReader, T> make, params object[] parms)
        {
            var l_result = new List<T>();
            // All rows are copied into the list before the reader and connection close, so make
            // must take what it needs from the current row.
            using (var l_connection = Open())
            using (var l_command = l_connection.CreateCommand())
            {
                l_command.CommandText = sql;
                l_command.AddParameters(parms);
                using (var l_reader = l_command.ExecuteReader())
                {
                    while (l_reader.Read()) l_result.Add(make(l_reader));
                }
            }
            return l_result;
        }

        public int Update(string sql, params object[] parms)
        {
            using (var l_connection = Open())
            using (var l_command = l_connection.CreateCommand())
            {
                l_command.CommandText = sql;
                l_command.AddParameters(parms);
                // The count of affected rows is returned; the using blocks close the connection
                // afterwards.
                return l_command.ExecuteNonQuery();
            }
        }
    }
}
