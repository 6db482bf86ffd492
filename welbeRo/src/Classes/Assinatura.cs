/*
 * Signs an event XML document with the given certificate, adding one enveloped XML-DSig signature
 * for each note flagged as manifested. Each reference points at the element whose ID joins a fixed
 * prefix, an event code and the note key. All signatures land under the document's second child
 * node.
 */
using System.Collections;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace welbeRo.Classes
{

    class Assinatura
    {
        public static XmlDocument Assinar(string aManisfesto, ArrayList Notas, X509Certificate2 Certificado)
        {
            XmlDocument XMLDoc = new XmlDocument();
            XMLDoc.LoadXml(aManisfesto);
            int i = 0;
            foreach (DocZipNF Nota in Notas)
            {
                if (Nota.Manisfeta)
                {


                    var signedXml = new SignedXml(XMLDoc);
                    signedXml.SigningKey = Certificado.PrivateKey;
                    Reference reference = new Reference();
                    reference.Uri = "#ID" + Constantes.CIENCIA_OPERACAO + Nota.ChaveNF + "01";
                    reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                    reference.AddTransform(new XmlDsigC14NTransform());
                    signedXml.AddReference(reference);
                    KeyInfo keyInfo = new KeyInfo();
                    keyInfo.AddClause(new KeyInfoX509Data(Certificado));
                    signedXml.KeyInfo = keyInfo;

                    signedXml.ComputeSignature();
                    i++;
                    // Counting only manifested notes, the first signature goes into child 1 of
                    // that node and the second into child 2, so their order must match the notes'
                    // order.
                    XMLDoc.ChildNodes[1].ChildNodes[i].AppendChild(XMLDoc.ImportNode(signedXml.GetXml(), true));

                }
            }
            return XMLDoc;
        }
    }
}
