/*
 * Keeps the status fields of a distribution response as strings. AtualizaDadosRetorno must copy
 * them from the XML before VerificaStatusValido tests cStat.
 */
using System;
using System.Xml;
namespace welbeRo.Classes
{
    class RetornoDistDFeInteresse
    {

        public string ultNSU;
        public string maxNSU;
        public string cStat;
        public string xMotivo;

        public RetornoDistDFeInteresse()
        {

        }
        public void AtualizaDadosRetorno(XmlDocument aXML)
        {
            // Each of the four tags must be present, or the null node makes this access throw.
            cStat = aXML.GetElementsByTagName("cStat")[0].InnerText;
            xMotivo = aXML.GetElementsByTagName("xMotivo")[0].InnerText;
            ultNSU = aXML.GetElementsByTagName("ultNSU")[0].InnerText;
            maxNSU = aXML.GetElementsByTagName("maxNSU")[0].InnerText;

        }
        public Boolean VerificaStatusValido()
        {
            // Only 138 counts as valid. A null or non-numeric cStat makes int.Parse throw.
            return int.Parse(cStat) == 138;
        }
    }
}
