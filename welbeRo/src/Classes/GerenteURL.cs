/*
 * Picks the upload base URL: the QA parameter when Utils.EhAmbienteQA is true, otherwise the
 * production one.
 */
namespace welbeRo.Classes
{
    class GerenteURL
    {
        public static string RecuperarURLBase()
        {
            if (Utils.EhAmbienteQA())
            {
                return GerenteParametro.url_notas_qa;
            }
            return GerenteParametro.url_notas;
        }
    }
}
