using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;


namespace Dalnovio.Common.Database {
    /// <summary>
    /// Singleton de conexão de banco de dados, armazena a conexão de banco.
    /// </summary>
    public class DataBaseConnSingleton:SimpleSingleton<DataBaseConnSingleton> {

        private IDataBaseConn Conn;

        public void StartConn(IDataBaseConn a_conn) {
            // Must be called before any of the adapter's query methods run, or GetConn returns
            // null and they throw.
            this.Conn = a_conn;
        }
        public IDataBaseConn GetConn() {
            return this.Conn;
        }
    }
}
