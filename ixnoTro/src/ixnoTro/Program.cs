/*
 * Command-line entry point that takes a certificate file path, its password and an output XML
 * path. It loads the certificate from the file and, if loading succeeds, writes the certificate's
 * details to the XML file.
 */
namespace ixnoTro
{
    using System;
    using System.Security.Cryptography.X509Certificates;
    using pelnoNor.Properties;
   

    class Program
    {
        static void Main(string[] args)
        {
            //Relativo ao certificado material arquivo
            try
            {
                // Fewer than three arguments throws IndexOutOfRangeException here.
                string certificado = args[0];
                string senha = args[1];
                string caminho_xml = args[2];
                

                if (certificado == "")
                {
                    throw new ArgumentException("Parâmetro certificado não pode ser null", "certificado");
                }
                if (certificado == "")
                {
                    throw new ArgumentException("Parâmetro caminho do certificado não pode ser null", "caminho_certificado");
                }
                FabricaCertificado fabricaCert = new FabricaCertificado();

                X509Certificate2 todoCert = fabricaCert.getCert(certificado, senha);

                // A null from getCert means the file could not be loaded, so no XML is written.
                if (todoCert != null)
                {
                    GerenteXml.GerarXml(todoCert, certificado, caminho_xml, senha);
                }
            }
            finally
            {
                // After a normal finish, this ends the process with exit code 0.
                Environment.Exit(0);
            }
            
        }
    }
}
