namespace welbeRo.Classes
{
    class GerenteURL
    {
        /// <summary>
        /// Base address for uploads. The QA host is used only when Utils.EhAmbienteQA returns true.
        /// </summary>
        public static string RecuperarURLBase()
        {
            if (Utils.EhAmbienteQA())
            {
                return "https://notas-qa.example";
            }
            return "https://notas.example";
        }
    }
}
