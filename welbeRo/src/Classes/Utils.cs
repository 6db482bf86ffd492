using System;
using System.Xml.Serialization;

namespace welbeRo.Classes
{
    class Utils
    {
        /// <summary>
        /// QA mode applies only when DALNOVIOQA is exactly "1". Unset or any other value means
        /// production.
        /// </summary>
        public static Boolean EhAmbienteQA()
        {
            return Environment.GetEnvironmentVariable("DALNOVIOQA") == "1";
        }
    }
}
