using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace NFSeWebiss
{
  /// <summary>
  /// Turns the message classes into XML and signs their elements (XML-DSig, RSA-SHA1, enveloped,
  /// C14N, with the certificate in KeyInfo), as the ABRASF 1.00 layout asks.
  /// </summary>
  public class AssinaDocs
  {
    private static readonly UTF8Encoding utf8 = new UTF8Encoding(false);

    public static MemoryStream SerializaToStream(object obj)
    {
      MemoryStream ms = new MemoryStream();
      XmlWriterSettings settings = new XmlWriterSettings();
      settings.Encoding = utf8;
      XmlWriter writer = XmlWriter.Create(ms, settings);
      XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
      ns.Add("", "");
      new XmlSerializer(obj.GetType()).Serialize(writer, obj, ns);
      writer.Flush();
      return ms;
    }

    public static string Serializa(object obj)
    {
      return MsToString(SerializaToStream(obj));
    }

    public static byte[] StringToUTF8ByteArray(string xml)
    {
      return utf8.GetBytes(xml);
    }

    public static string MsToString(MemoryStream ms)
    {
      return utf8.GetString(ms.ToArray());
    }

    /// <summary>
    /// Signs each element named elemento inside the element named lista (each Rps of ListaRps).
    /// </summary>
    public static MemoryStream AssinaLote(MemoryStream xml, string lista, string elemento, X509Certificate2 cert)
    {
      XmlDocument doc = Carrega(xml);
      foreach (XmlElement pai in doc.GetElementsByTagName(lista, doc.DocumentElement.NamespaceURI))
        foreach (XmlNode filho in pai.ChildNodes)
          if (filho is XmlElement && filho.LocalName == elemento)
            Assina(doc, (XmlElement)filho, cert);
      return new MemoryStream(StringToUTF8ByteArray(doc.OuterXml));
    }

    /// <summary>
    /// Signs the element at caminho, a path of names from the root ("EnviarLoteRpsEnvio",
    /// "CancelarNfseEnvio/Pedido").
    /// </summary>
    public static MemoryStream AssinaDoc(MemoryStream xml, string caminho, X509Certificate2 cert)
    {
      XmlDocument doc = Carrega(xml);
      string[] nomes = caminho.Split('/');
      XmlElement alvo = doc.DocumentElement;
      if (alvo.LocalName != nomes[0]) throw new Exception("O documento não começa por " + nomes[0]);
      for (int i = 1; i < nomes.Length; i++)
      {
        alvo = alvo[nomes[i], alvo.NamespaceURI];
        if (alvo == null) throw new Exception("Elemento " + caminho + " não encontrado.");
      }
      Assina(doc, alvo, cert);
      return new MemoryStream(StringToUTF8ByteArray(doc.OuterXml));
    }

    private static XmlDocument Carrega(MemoryStream xml)
    {
      XmlDocument doc = new XmlDocument();
      doc.PreserveWhitespace = true;
      xml.Position = 0;
      doc.Load(xml);
      return doc;
    }

    /// <summary>
    /// The reference is the first child with an Id (InfRps, LoteRps, InfPedidoCancelamento); the
    /// signature goes in as the element's last child.
    /// </summary>
    private static void Assina(XmlDocument doc, XmlElement elemento, X509Certificate2 cert)
    {
      string id = "";
      foreach (XmlNode filho in elemento.ChildNodes)
        if (filho is XmlElement && ((XmlElement)filho).HasAttribute("Id"))
        {
          id = "#" + ((XmlElement)filho).GetAttribute("Id");
          break;
        }

      SignedXml signed = new SignedXml(doc);
      signed.SigningKey = cert.PrivateKey;
      signed.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA1Url;
      Reference reference = new Reference(id);
      reference.DigestMethod = SignedXml.XmlDsigSHA1Url;
      reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
      reference.AddTransform(new XmlDsigC14NTransform());
      signed.AddReference(reference);
      KeyInfo keyInfo = new KeyInfo();
      keyInfo.AddClause(new KeyInfoX509Data(cert));
      signed.KeyInfo = keyInfo;
      signed.ComputeSignature();
      elemento.AppendChild(doc.ImportNode(signed.GetXml(), true));
    }
  }
}
