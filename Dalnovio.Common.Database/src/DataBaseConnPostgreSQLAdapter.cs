/*
 * Implements the connection contract for PostgreSQL through Npgsql by turning the stored
 * credentials into a connection string. The query helpers run SQL either on a connection the
 * caller supplies or on one built from the IDataBaseConn held by DataBaseConnSingleton. The
 * reader-returning OpenSQL is the core; the void overload, OpenJsonSQL and OpenDynamicSQL call it
 * and differ in how they consume rows and when they close the connection. These helpers close a
 * connection only when no transaction is passed, so callers running a transaction keep ownership
 * of it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Npgsql;
using Dalnovio.Common.Database;
using Newtonsoft.Json;
using Dalnovio.Common.Utils;
using System.Data.SqlClient;
using System.Data.Common;


namespace Dalnovio.Common.Database {
    public class DataBaseConnPostgreSQLAdapter : IDataBaseConn {
        #region IDataBaseConn Members

        public string User {
            get;
            set;
        }

        public string Password {
            get;
            set;
        }

        public string Server {
            get;
            set;
        }

        public string DataBase {
            get;
            set;
        }

        public int Port {
            get;
            set;
        }

        private NpgsqlConnection Config {
            get;
            set;
        }

        private static object teste{
            get;
            set;
        }

        public DbConnection GetDBConnection() {
            // Each call creates a new unopened connection and overwrites Config.
            Config = new NpgsqlConnection(string.Format("Host={0};Username={1};Password={2};Database={3};Port={4};ApplicationName={5}",Server, User, Password,DataBase, Port, "dalvanixLocacoes"));
            return Config;
        }

        /// <summary>
        /// Runs a_sql on a_conn, which must already be open, optionally inside a_transaction; the
        /// caller owns the returned reader and must close it.
        /// </summary>
        public NpgsqlDataReader OpenSQL(NpgsqlConnection a_conn, string a_sql, object[] a_parameters = null, NpgsqlTransaction a_transaction = null) {
            NpgsqlCommand NpgCommand = new NpgsqlCommand(a_sql, a_conn, a_transaction);
            // Null means no parameters; entries are expected to be NpgsqlParameter objects such as
            // those from GetConstructor().GetParameter.
            if (a_parameters != null) {
                NpgCommand.Parameters.AddRange(a_parameters.ToArray());
            }

            try {
                return NpgCommand.ExecuteReader();
            } catch (Exception ex) {
                throw ex;
            }
        }

        public void OpenSQL(string a_sql, object[] a_parameters = null, NpgsqlConnection a_conn = null, NpgsqlTransaction a_transaction = null) {
            NpgsqlConnection Conn;

            #region Conexão
            // A supplied connection is used as is and must already be open; otherwise one is built
            // from the connection stored in DataBaseConnSingleton, which may be a different
            // IDataBaseConn than this instance, and opened here.
            if (a_conn != null) {
                Conn = a_conn;
            } else {
                Conn = (NpgsqlConnection)SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection();
                Conn.Open();
            }
            #endregion

            #region Executa SQL
            try {
                // The returned reader is closed unread, so this overload only suits statements whose
                // result rows are not needed.
                this.OpenSQL(Conn, a_sql, a_parameters, a_transaction).Close();
            } catch (Exception ex) {
                throw ex;
            } finally {
                // Without a transaction the connection is closed even if the caller supplied it;
                // with one it stays open so later statements of the same transaction can still
                // run.
                if (a_transaction == null) {
                    Conn.Close();
                }
            }
            #endregion
        }

        public ResultSet OpenJsonSQL<ResultSet>(string a_sql, object[] a_parameters = null, NpgsqlConnection a_conn = null, NpgsqlTransaction a_transaction = null) where ResultSet : class, new() {
            NpgsqlConnection Conn;

            #region Conexão
            if (a_conn != null) {
                Conn = a_conn;
            } else {
                Conn = (NpgsqlConnection)SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection();
                Conn.Open();
            }
            #endregion

            #region Executa SQL
            try {
                // The query is expected to yield at most one row whose first column holds JSON
                // text.
                NpgsqlDataReader Reader = this.OpenSQL(Conn, a_sql, a_parameters, a_transaction);
                String Json = string.Empty;
                int total = 0;
                #region Processa o Retorno
                try {
                    while (Reader.Read()) {
                        // Only the last row's text is kept, while the count lets the check below
                        // reject multi-row results once the reader is closed.
                        Json = Reader.GetString(0);
                        total += 1;                        
                    }                    
                } catch (Exception ex) {
                    throw ex;
                } finally {
                    Reader.Close();
                }
                // Example: zero rows leave total at 0 and Json empty, one row passes, and two rows
                // throw here.
                if (total > 1) throw new Exception(string.Format("A consulta [{0}] retornou mais de um resultado.", a_sql));
                #endregion

                #region Objeto Serializado
                ResultSet resultSet = default(ResultSet);
                // No rows or empty text give a default-constructed ResultSet instead of null,
                // which the new() constraint makes possible.
                if (Json == null || Json == string.Empty) {
                    resultSet = new ResultSet();                    
                } else {
                    resultSet = JsonConvert.DeserializeObject<ResultSet>(Json);
                }                
                #endregion

                return resultSet;
                #endregion
            } finally {
                if (a_transaction == null) {
                    Conn.Close();
                }
            }

        }

        public List<List<Tuple<string, object>>> OpenDynamicSQL(string a_sql, object[] a_parameters = null) {
            NpgsqlConnection Conn;
            List<List<Tuple<string, object>>> ListaRegistros = new List<List<Tuple<string, object>>>();

            #region Conexão
            // Always uses the singleton's connection with no transaction, and the finally block
            // closes it on success and on failure.
            Conn = (NpgsqlConnection)SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection();
            #endregion

            #region Executa SQL
            try {
                Conn.Open();
                NpgsqlDataReader Reader = this.OpenSQL(Conn, a_sql, a_parameters);

                #region Processa o Retorno
                while (Reader.Read()) {
                    List<Tuple<string, object>> Registro = new List<Tuple<string, object>>();
                    for (int i = 0; i < Reader.FieldCount; i++) {
                        // DBNull becomes a plain null; each tuple pairs a column name with its
                        // value in column order, e.g. ("id", 5), and each inner list is one row.
                        if (Reader.IsDBNull(i)) {
                            Registro.Add(new Tuple<string, object>(Reader.GetName(i), null));
                        } else {
                            Registro.Add(new Tuple<string, object>(Reader.GetName(i), Reader.GetValue(i)));
                        }
                    }
                    ListaRegistros.Add(Registro);
                }
                #endregion
            } finally {
                Conn.Close();                
            }
            return ListaRegistros;
            #endregion
        }

        /// <summary>
        /// Opens and immediately closes a separate connection to check that the current settings
        /// reach the server; any failure propagates to the caller.
        /// </summary>
        public void Test() {
            try {                
                // Unlike GetDBConnection, this string omits ApplicationName.
                DbConnection Conn = new NpgsqlConnection(string.Format("Host={0};Username={1};Password={2};Database={3};Port={4}", Server, User, Password, DataBase, Port));
                Conn.Open();
                Conn.Close();
            } catch (Exception ex) {
                throw ex;
            } 
        }

        /// <summary>
        /// Fornece o Adaptador de Construtores SQL
        /// </summary>
        public IDataBaseSQLConstructor GetConstructor() {
            return new DataBaseSQLConstructorPostgresSQLAdapter();
        }

        #endregion
    }
}
