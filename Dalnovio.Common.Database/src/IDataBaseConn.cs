/*
 * Defines the contract for a database connection object. Its credentials are set through the
 * properties, for example by DataBaseConnBuilder, and GetDBConnection then turns them into a
 * connection that the OpenSQL family runs statements on. GetDBConnection returns the general
 * DbConnection, but the query methods take and return Npgsql types, so implementations are tied to
 * PostgreSQL.
 */
using System;
using System.Collections.Generic;
using Npgsql;
using System.Data.SqlClient;
using System.Data.Common;


namespace Dalnovio.Common.Database {
    public interface IDataBaseConn {
        String User { get; set; }
        String Password { get; set; }
        String Server { get; set; }
        String DataBase { get; set; }
        int Port { get; set; }
        DbConnection GetDBConnection();
        NpgsqlDataReader OpenSQL(NpgsqlConnection a_conn, String a_sql, object[] a_parameters = null, NpgsqlTransaction a_transaction = null);
        void OpenSQL(String a_sql, object[] a_parameters = null, NpgsqlConnection a_conn = null, NpgsqlTransaction a_transaction = null);
        ResultSet OpenJsonSQL<ResultSet>(String a_sql, object[] a_parameters = null, NpgsqlConnection a_conn = null, NpgsqlTransaction a_transaction = null) where ResultSet : class,new();
        List<List<Tuple<String,object>>> OpenDynamicSQL(String a_sql, object[] a_parameters = null);
        void Test();
        IDataBaseSQLConstructor GetConstructor();
    }
}
