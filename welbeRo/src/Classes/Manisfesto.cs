/*
 * Produces the acknowledgement data for a list of DocZipNF documents. TemManifestacao reports
 * whether any document has Manisfeta set. GerarManifesto turns the flagged ones into one envEvento
 * XML string, taking the CNPJ from the given establishment. Both loop over the same ArrayList, and
 * foreach casts every element to DocZipNF.
 */
using System;
using System.Linq;
using System.Text;

namespace welbeRo.Classes
{
    class Manisfesto
    {
        public Manisfesto()
        {
        }
        /// <summary>
        /// True as soon as one document is flagged for acknowledgement. False for an empty list.
        /// </summary>
        public static Boolean TemManifestacao(System.Collections.ArrayList aNotas)
        {
            Boolean TemManifestacao = false;
            foreach (DocZipNF Documento in aNotas)
            {
                if (Documento.Manisfeta)
                {
                    TemManifestacao = true;
                    // Stops at the first flagged document, because later entries cannot change the
                    // result.
                    break;
                }
            }
            return TemManifestacao;
        }

        /// <summary>
        /// Builds one envEvento batch with a 210210 event for each flagged document. If none is
        /// flagged, the batch has no evento elements.
        /// </summary>
        public static string GerarManifesto(System.Collections.ArrayList aNotas, Estabelecimento aEstabelecimento)
        {
            StringBuilder sb = new StringBuilder();

            // The batch identifier is fixed at 1 for every call.
            sb.Append(@"<?xml version=""1.0"" encoding=""UTF-8""?>
            <envEvento xmlns=""http://www.portalfiscal.inf.br/nfe"" versao=""1.00"">
            <idLote>1</idLote>
            ");


            foreach (DocZipNF Documento in aNotas)
            {
                if (Documento.Manisfeta)
                {
                    // Both the evento and the batch are built by string concatenation. dhEvento
                    // subtracts three hours from UTC and appends a fixed -03:00 offset, so 15:00
                    // UTC becomes 12:00:00-03:00.
                    sb.Append(@"
            <evento xmlns=""http://www.portalfiscal.inf.br/nfe"" versao=""1.00"">
            <infEvento Id=""ID210210" + Documento.ChaveNF.Trim() + @"01"">
            <cOrgao>91</cOrgao>
            <tpAmb>1</tpAmb>
            <CNPJ>" + aEstabelecimento.cnpj + @"</CNPJ>
            <chNFe>" + Documento.ChaveNF + @"</chNFe>
            <dhEvento>" + DateTime.UtcNow.AddHours(-3).ToString("yyyy-MM-ddTHH:mm:ss") + @"-03:00</dhEvento>
            <tpEvento>210210</tpEvento>
            <nSeqEvento>1</nSeqEvento>
            <verEvento>1.00</verEvento>
            <detEvento versao=""1.00"">
            <descEvento>Ciencia da Operacao</descEvento>
            </detEvento>
            </infEvento>
            </evento>
            ");
                }

            }
            // Closes the root element after the loop.
            sb.Append(@"</envEvento>");
            return sb.ToString();
        }

    }
}
