/*
 * Lazily creates one T for each closed generic type with its parameterless constructor; the null
 * check runs under a lock on typeof(T), so concurrent first calls create only one instance.
 */
namespace Dalnovio.Common.Utils
{
    public class SimpleSingleton<T> where T : new()
    {
        #region Variáveis

        private static T instance;

        #endregion

        #region Métodos públicos

        /// <summary>
        /// Recupera uma instância.
        /// </summary>
        /// <returns></returns>
        public static T GetInstance()
        {
            lock (typeof(T))
            {
                if (instance == null)
                {
                    instance = new T();
                }
            }

            return instance;
        }

        #endregion
    }
}
