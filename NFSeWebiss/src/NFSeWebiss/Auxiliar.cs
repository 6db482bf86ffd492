using System;
using System.Collections;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

using NfseEasy;

namespace NFSeWebiss
{
  /// <summary>
  /// Settings, the SOAP header and the small conversions the public calls share.
  /// </summary>
  public class Auxiliar
  {
    /// <summary>
    /// Reads the appSettings of NFSeWebiss.dll.config, beside the DLL, into a table (Url, NamespaceWS,
    /// PathSchemaFile, WorkingDir, ProxyAddress, ProxyUser, ProxyPasswd, ProxyDomain). Relative
    /// PathSchemaFile and WorkingDir are taken from the DLL's folder. Without the file it returns null.
    /// </summary>
    public static IDictionary LoadConfig()
    {
      string dll = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
      if (!File.Exists(dll + ".config")) return null;
      XmlDocument doc = new XmlDocument();
      doc.Load(dll + ".config");
      IDictionary config = (IDictionary)new DictionarySectionHandler().Create(null, null, doc.SelectSingleNode("/configuration/appSettings"));
      foreach (string k in new string[] { "PathSchemaFile", "WorkingDir" })
        if (!string.IsNullOrEmpty((string)config[k]))
          config[k] = Path.Combine(Path.GetDirectoryName(dll), (string)config[k]);
      return config;
    }

    /// <summary>
    /// The header sent beside each message: the layout version as attribute and as versaoDados.
    /// </summary>
    public static string GetCabec(string versao)
    {
      Cabecalho cabec = new Cabecalho();
      cabec.Versao = versao;
      cabec.versaoDados = versao;
      return XmlCustSerializer<Cabecalho>.ObjectToXml(cabec);
    }

    /// <summary>
    /// A field of the text layout as a code (tipo, natureza, status...); a missing field reads as 0.
    /// </summary>
    public static sbyte GetSbyte(object valor)
    {
      return Convert.ToSByte(valor);
    }

    /// <summary>
    /// Keeps the certificate file of a CNPJ in the working folder as &lt;cnpj&gt;.pfx, once it opens
    /// with the password and, when a thumbprint is given, has that thumbprint. The calls then find it
    /// by that file name (see Certificado.GetCertificate).
    /// </summary>
    public static bool GravarCertificado(string workingDir, string cnpj, string cert, string senha, string thumbprint)
    {
      try
      {
        X509Certificate2 x509 = new X509Certificate2(cert, senha);
        if (!string.IsNullOrEmpty(thumbprint) && string.Compare(x509.Thumbprint, thumbprint.Replace(" ", ""), true) != 0)
          return false;
        Directory.CreateDirectory(workingDir);
        File.Copy(cert, Path.Combine(workingDir, cnpj + ".pfx"), true);
        return true;
      }
      catch (Exception)
      {
        return false;
      }
    }
  }
}
