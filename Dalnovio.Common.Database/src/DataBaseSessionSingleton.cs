using Dalnovio.Common.Utils;


namespace Dalnovio.Common.Database
{
    /// <summary>
    /// Singleton de sessão com acesso para criar sessões para métodos de testes.
    /// </summary>
    public class DataBaseSessionSingleton : SimpleSingleton<DataBaseSessionSingleton>
    {
        /// <summary>
        /// Created lazily on the first GetSession call. The check is not locked, so concurrent
        /// first calls could each create a session.
        /// </summary>
        private DataBaseSession Session;

        /// <summary>
        /// Busca a instância de sessão atual.
        /// </summary>
        /// <returns>Instância da Sessão</returns>
        public DataBaseSession GetSession()
        {
            if (this.Session == null) this.Session = new DataBaseSession();
            return this.Session;
        }

    }
}
