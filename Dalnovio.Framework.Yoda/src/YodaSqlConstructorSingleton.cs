using Dalnovio.Common.Utils;

namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// Singleton de controle do sql gerado nos browsers para o stand-by
    /// </summary>
    public class YodaSqlConstructorSingleton : SimpleSingleton<YodaSqlConstructorSingleton>
    {
        /// <summary>
        /// Construtor SQL
        /// </summary>
        private IYodaSQLConstructor Constructor;

        /// <summary>
        /// Seta qualquer construtor SQL
        /// </summary>
        /// <param name="a_constructor">Construtor de SQL</param>
        public void SetConstructor(IYodaSQLConstructor a_constructor)
        {
            // Any implementation can be set, and the last call wins.
            Constructor = a_constructor;
        }

        /// <summary>
        /// Pega qualquer construtor de SQL
        /// </summary>
        /// <returns>Uma instancia de construtor SQL</returns>
        public IYodaSQLConstructor GetConstructor()
        {
            // Returns null until SetConstructor has been called.
            return Constructor;
        }
    }
}
