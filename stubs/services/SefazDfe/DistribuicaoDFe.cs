// Stand-in for the SEFAZ NF-e distribution service (NFeDistribuicaoDFe, distDFeInt 1.01): serves the
// documents it holds, numbered by NSU from 1, after the ultNSU asked, at most "pagina" per answer,
// each as a docZip (gzip + base64); cStat 138 with ultNSU/maxNSU, or 137 when nothing is left.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml;

namespace SefazDfe
{
    public class DistribuicaoDFe
    {
        private readonly List<string> documentos;
        private readonly int pagina;

        public DistribuicaoDFe(IEnumerable<string> documentos, int pagina = 50)
        {
            this.documentos = documentos.ToList();
            this.pagina = pagina;
        }

        public string Consultar(XmlDocument pedido)
        {
            long ultimo = long.Parse(pedido.GetElementsByTagName("ultNSU")[0].InnerText);
            // Every document held is served whatever CNPJ or CPF the request names, and repeated
            // queries are never refused; SEFAZ gives each party only the documents of its interest
            // and answers cStat 656 to queries made too often.
            var lote = documentos.Select((xml, i) => (nsu: i + 1L, xml)).Where(d => d.nsu > ultimo).Take(pagina).ToList();
            long maximo = documentos.Count;
            var sb = new StringBuilder("<retDistDFeInt xmlns=\"http://www.portalfiscal.inf.br/nfe\" versao=\"1.01\"><tpAmb>1</tpAmb><verAplic>stand-in</verAplic>");
            sb.Append(lote.Count == 0 ? "<cStat>137</cStat><xMotivo>Nenhum documento localizado</xMotivo>" : "<cStat>138</cStat><xMotivo>Documento localizado</xMotivo>");
            sb.Append("<dhResp>" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz") + "</dhResp>");
            sb.Append("<ultNSU>" + (lote.Count == 0 ? Math.Max(ultimo, maximo) : lote.Last().nsu).ToString("D15") + "</ultNSU><maxNSU>" + maximo.ToString("D15") + "</maxNSU>");
            if (lote.Count > 0)
            {
                sb.Append("<loteDistDFeInt>");
                foreach (var d in lote)
                {
                    var doc = new XmlDocument();
                    doc.LoadXml(d.xml);
                    sb.Append("<docZip NSU=\"" + d.nsu.ToString("D15") + "\" schema=\"" + doc.DocumentElement.LocalName + "_v" + doc.DocumentElement.GetAttribute("versao") + ".xsd\">" + Compactar(d.xml) + "</docZip>");
                }
                sb.Append("</loteDistDFeInt>");
            }
            return sb.Append("</retDistDFeInt>").ToString();
        }

        private static string Compactar(string xml)
        {
            using (var saida = new MemoryStream())
            {
                using (var gzip = new GZipStream(saida, CompressionMode.Compress))
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(xml);
                    gzip.Write(bytes, 0, bytes.Length);
                }
                return Convert.ToBase64String(saida.ToArray());
            }
        }
    }
}
