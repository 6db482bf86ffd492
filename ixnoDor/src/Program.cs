using System;
using System.IO;
using System.Xml;
using ixnoDor.classes;

namespace ixnoDor
{
    /// <summary>
    /// Signs the XML file in place and overwrites it with the signed result; if the file does not
    /// exist it exits quietly without signing.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// O ponto de entrada principal para o aplicativo.
        /// </summary>
	[STAThread]
        static void Main(String[] args)
        {
            /* Formato da linha de comando : ixnoDor
                    [FileName do XML] e obrigatório
                    [0-Cert Instalado, 1-Cert Arquivo, 2_CertA3] e obrigatório
                    [ Serial Number ou *.pfx dependendo se o certificado estiver instalado ou em arquivo ] e obrigatorio
                    [Senha certificado ou Pin Certificado A3]
                    [ID da URI da tag que deve ser assinada]
        */

            string filename = "",idUri = "";
            Int16 tipo = 0;
            string certificado = "";
            string senha = "";

            try
            {
                // All five arguments are read before any is used, so leaving out the trailing tag
                // id (even when it would be empty) makes any missing index fall into the catch
                // below.
                filename = Environment.GetCommandLineArgs()[1];
                // Any value other than 1 takes the certificate from the installed store by serial
                // number; only 2 also passes the PIN on to the signer.
                tipo = Convert.ToInt16(Environment.GetCommandLineArgs()[2]);
                certificado = Environment.GetCommandLineArgs()[3];
                senha = Environment.GetCommandLineArgs()[4];
                idUri = Environment.GetCommandLineArgs()[5];
            }
            catch (Exception)
            {
                throw new Exception("Falha ao tentar identificar os parametros.\nParâmetros esperados: FileName do XML, TipoCertificado(0-A1_Instalado, 1-A1_EmArquivo, 2_A3), IdentificadorCertificado(Serial ou FileName) e Senha.");

            }

            if (File.Exists(filename) == false)
                return;

            System.Security.Cryptography.X509Certificates.X509Certificate2 cert = null;

            //Pega o certificado
                                            
            if (tipo == 1) //cert em arquivo
                cert = new FabricaCertificado().getCert(certificado, senha);
            else
                cert = new FabricaCertificado().getCert(certificado);
                        
            if (cert == null)
                throw new Exception("Não foi possível carregar o certificado.\nIdentificador utilizado : " + certificado);

            // PreserveWhitespace must stay set before Load, since whitespace changes after signing
            // would alter the canonical form and break the digest.
            StreamReader sr = new StreamReader(filename,System.Text.Encoding.GetEncoding("UTF-8"));
            XmlDocument doc = new XmlDocument();
            
            //Carrega o documento XML
            doc.PreserveWhitespace = true;
            doc.Load(sr);
            sr.Close();

            //Assina
            if (tipo == 2) //certificado A3
                new Assinatura().assinar(cert, senha, doc, idUri);
            else
                new Assinatura().assinar(cert, "", doc, idUri);

            //Salva
            doc.Save(filename);
        }
    }
}
