/*
 * Creates one T in the constructor and lets the chained setters fill its user, password, server,
 * database and port before Build hands it out. Since every call shares that single instance, the
 * builder returns itself from each setter, and the object returned by Build is not a copy.
 */
namespace Dalnovio.Common.Database {
    public class DataBaseConnBuilder<T> where T:IDataBaseConn,new() {

        private IDataBaseConn Conn;

        public DataBaseConnBuilder() {
            Conn = new T();
        }

        public DataBaseConnBuilder<T> SetUser(string a_user) {
            Conn.User = a_user;
            return this;
        }

        public DataBaseConnBuilder<T> SetPassword(string a_password) {
            Conn.Password = a_password;
            return this;
        }

        public DataBaseConnBuilder<T> SetServer(string a_server) {
            Conn.Server = a_server;
            return this;
        }

        public DataBaseConnBuilder<T> SetDataBase(string a_dataBase) {
            Conn.DataBase = a_dataBase;
            return this;
        }

        public DataBaseConnBuilder<T> SetPort(int a_port) {
            Conn.Port = a_port;
            return this;
        }

        /// <summary>
        /// Repeated calls return the same object, so a setter called after Build still changes a
        /// connection already in use.
        /// </summary>
        public IDataBaseConn Build() {
            return Conn;
        }
    }
}
