/*
 * Holds the four values of a distribution query (tpAmb, cUFAutor, CNPJ and last NSU) and renders
 * them as a single distDFeInt XML string for sending.
 */
using System;
using System.Text;

namespace welbeRo.Classes
{
    class DistDFeInteresse
    {
        public String tpAmb { get; set; }
        public String cUFAutor { get; set; }
        public String cnpj { get; set; }
        public Int32 ultNSU { get; set; }
        public DistDFeInteresse(string atpAmb, string acUFAutor, string acnpj, Int32 aultNSU)
        {
            tpAmb = atpAmb;
            cUFAutor = acUFAutor;
            cnpj = acnpj;
            ultNSU = aultNSU;
        }
        public string GerarXML()
        {
            StringBuilder sb = new StringBuilder();
            // ultNSU is zero-padded to 15 digits by the D15 format, so 42 becomes 000000000000042.
            // The other three values are inserted as given.
            sb.AppendLine("<?xml version = \"1.0\" encoding = \"UTF-8\" ?><distDFeInt xmlns =\"http://www.portalfiscal.inf.br/nfe\" versao = \"1.01\"><tpAmb>" + tpAmb + "</tpAmb><cUFAutor>" + cUFAutor + "</cUFAutor><CNPJ>" + cnpj + "</CNPJ><distNSU><ultNSU>"+ ultNSU.ToString("D15") + "</ultNSU></distNSU ></distDFeInt>");
            return sb.ToString();
        }
    }
}
