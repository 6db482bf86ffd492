using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace NFSeWebiss
{
  /// <summary>
  /// Finds the certificate that signs the messages and authenticates the connection.
  /// </summary>
  public class Certificado
  {
    /// <summary>
    /// A PFX file (as given, or in WorkingDir where GravarCertificado keeps them) opened with the
    /// password, or else a thumbprint looked up in the personal store of the user, then of the machine.
    /// On failure it returns null and the reason in msgRetorno.
    /// </summary>
    public static X509Certificate2 GetCertificate(string certFileNameOrThumbPrint, string senha, out string msgRetorno)
    {
      msgRetorno = "";
      try
      {
        string arquivo = certFileNameOrThumbPrint;
        string workingDir = NFSeWebiss.configuration == null ? null : (string)NFSeWebiss.configuration["WorkingDir"];
        if (!File.Exists(arquivo) && !string.IsNullOrEmpty(workingDir))
          arquivo = Path.Combine(workingDir, arquivo);
        if (File.Exists(arquivo))
          return new X509Certificate2(arquivo, senha, X509KeyStorageFlags.Exportable);

        string thumbprint = certFileNameOrThumbPrint.Replace(" ", "").ToUpper();
        foreach (StoreLocation local in new StoreLocation[] { StoreLocation.CurrentUser, StoreLocation.LocalMachine })
        {
          X509Store store = new X509Store(StoreName.My, local);
          store.Open(OpenFlags.ReadOnly);
          X509Certificate2Collection achados = store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false);
          store.Close();
          if (achados.Count > 0) return achados[0];
        }
        msgRetorno = "Certificado não encontrado: " + certFileNameOrThumbPrint;
      }
      catch (Exception e)
      {
        msgRetorno = "Erro ao carregar o certificado: " + e.Message;
      }
      return null;
    }
  }
}
