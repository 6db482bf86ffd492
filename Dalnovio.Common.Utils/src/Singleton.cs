/*
 * Holds one T for each closed generic type, built by a factory the caller supplies. a_ctor runs
 * only while no instance is stored, so factories passed on later calls are ignored, and a factory
 * that returns null is tried again on the next call.
 */
namespace Dalnovio.Common.Utils
{
    public class Singleton<T> where T : class
    {
        #region Delegates

        /// <summary>
        /// Código para fabricar uma instância de uma classe.
        /// </summary>
        /// <returns></returns>
        public delegate T Constructor();

        #endregion Delegates
        
        private static T instance;

        public static T GetInstance(Constructor a_ctor)
        {
            lock (typeof(T))
            {
                if (instance == null)
                    instance = a_ctor();
            }

            return instance;
        }
    }
}
