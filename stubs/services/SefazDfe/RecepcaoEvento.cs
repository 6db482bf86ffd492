// Stand-in for the SEFAZ NF-e event reception service (RecepcaoEvento, envEvento 1.00): checks each
// event's XML signature, keeps the valid ones and answers each with a protocol number (cStat 135),
// or with cStat 297 when the signature does not hold.
using System;
using System.Collections.Generic;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;

namespace SefazDfe
{
    public class RecepcaoEvento
    {
        private const string NFe = "http://www.portalfiscal.inf.br/nfe";
        private long protocolo = 191000000000000;

        public List<string> Eventos { get; } = new List<string>();

        public string Receber(XmlDocument pedido)
        {
            var sb = new StringBuilder("<retEnvEvento xmlns=\"" + NFe + "\" versao=\"1.00\"><idLote>" + pedido.GetElementsByTagName("idLote", NFe)[0].InnerText
                + "</idLote><tpAmb>1</tpAmb><verAplic>stand-in</verAplic><cOrgao>91</cOrgao><cStat>128</cStat><xMotivo>Lote de Evento Processado</xMotivo>");
            foreach (XmlElement evento in pedido.GetElementsByTagName("evento", NFe))
            {
                var doc = new XmlDocument { PreserveWhitespace = true };
                doc.LoadXml(evento.OuterXml);
                var assinatura = new SignedXml(doc);
                var sig = doc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
                // Only the XML signature is checked, with the key it carries, so any key passes;
                // SEFAZ also checks the signing certificate and checks the event against its
                // schema and the NF-e before it gives cStat 135.
                bool valida = sig.Count == 1;
                if (valida)
                {
                    assinatura.LoadXml((XmlElement)sig[0]);
                    valida = assinatura.CheckSignature();
                }
                string nProt = "";
                lock (Eventos)
                {
                    if (valida)
                    {
                        Eventos.Add(doc.OuterXml);
                        nProt = "<nProt>" + (++protocolo) + "</nProt>";
                    }
                }
                sb.Append("<retEvento versao=\"1.00\"><infEvento><tpAmb>1</tpAmb><verAplic>stand-in</verAplic><cOrgao>91</cOrgao>"
                    + (valida ? "<cStat>135</cStat><xMotivo>Evento registrado e vinculado a NF-e</xMotivo>" : "<cStat>297</cStat><xMotivo>Rejeicao: Assinatura difere do calculado</xMotivo>")
                    + "<chNFe>" + Texto(doc, "chNFe") + "</chNFe><tpEvento>" + Texto(doc, "tpEvento") + "</tpEvento><nSeqEvento>" + Texto(doc, "nSeqEvento")
                    + "</nSeqEvento><dhRegEvento>" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz") + "</dhRegEvento>" + nProt + "</infEvento></retEvento>");
            }
            return sb.Append("</retEnvEvento>").ToString();
        }

        private static string Texto(XmlDocument doc, string tag)
        {
            return doc.GetElementsByTagName(tag, NFe)[0]?.InnerText;
        }
    }
}
