/*
 * Builds an XML summary of a certificate and writes it to disk. GerarXml reads the subject,
 * issuer, validity, thumbprint and serial number directly, and gets the CNPJ and CPF fields from
 * two helpers. Both helpers first scan the certificate's extensions for the same OID line and then
 * fall back to parsing the subject text. When nothing qualifies, a helper returns an empty string
 * and that element is written empty.
 */
namespace ixnoTro
{
    using System;
    using System.Security.Cryptography.X509Certificates;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Xml.Linq;

    class GerenteXml
    {

        public static void GerarXml(X509Certificate2 cert, string caminho_certificado, string caminho_xml, string senha)
        {
            string cnpj_certificado = RecuperarCNPJ(cert);
            string cpf_certificado = RecuperarCPF(cert);

            XDocument doc = new XDocument(
                new XElement("certificado",
                            new XElement("SubjectName", cert.Subject),
                            new XElement("IssuerName", cert.Issuer),
                            new XElement("Version", cert.Version),
                            new XElement("NotBefore", cert.NotBefore),
                            new XElement("NotAfter", cert.NotAfter),
                            new XElement("Thumbprint", cert.Thumbprint),
                            new XElement("SerialNumber", cert.SerialNumber),
                            new XElement("CNPJ", cnpj_certificado),
                            new XElement("CPF", cpf_certificado),
                            new XElement("caminho", caminho_certificado),
                            new XElement("senha", senha)
                               )
                            );

            // Save overwrites any existing file at caminho_xml.
            doc.Save(caminho_xml);
        }

        static string RecuperarCNPJ(X509Certificate2 certificado)
        {
            string cnpjCPF = string.Empty;

            foreach (X509Extension extension in certificado.Extensions)
            {
                // Format(true) gives a multi-line text form. Splitting on line feed and carriage
                // return, with empty entries removed, yields one entry per line whatever the line
                // ending.
                string[] linhas = extension.Format(true).Split(new char[] { (char)10, (char)13 }, StringSplitOptions.RemoveEmptyEntries);

                for (int i = 0; i < linhas.Length; i++)
                {
                    //Verifica se a linha é o OID de CNPJ = 2.16.76.1.3.3
                    if (linhas[i].Trim().StartsWith("2.16.76.1.3.3"))
                    {
                        // Takes the text after the first '=', splits it on spaces and parses
                        // tokens 2 through 15 as hex bytes. Fewer than 16 tokens, or a non-hex
                        // token, throws. For example, the token "31" becomes byte 0x31, the digit
                        // 1 in UTF-8.
                        string[] dados = linhas[i].Substring(linhas[i].IndexOf('=') + 1).Split(new char[] { ' ' });
                        byte[] valobj = new byte[14];

                        for (int n = 0; n < valobj.Length; n++)
                            valobj[n] = Convert.ToByte(dados[n + 2], 16);

                        cnpjCPF = Encoding.UTF8.GetString(valobj);
                        break;
                    }
                }

                if (string.IsNullOrEmpty(cnpjCPF))
                {
                    // Fallback: each '='-separated piece of the subject is stripped to its digits,
                    // and the first piece with exactly 14 digits is kept; "EMPRESA:12345678000199,
                    // OU" gives 12345678000199. Because this sits inside the extension loop, a
                    // certificate with no extensions never reaches it.
                    foreach (string s in certificado.SubjectName.Name.Split(new[] { '=' }))
                    {
                        Regex re = new Regex("[^\\d]");
                        string cnpj = re.Replace(s, "");
                        if (cnpj.Length == 14)
                        {
                            cnpjCPF = cnpj;
                            break;
                        }
                    }
                }

                if (!string.IsNullOrEmpty(cnpjCPF))
                    break;
            }

            return cnpjCPF;
        }

        static string RecuperarCPF(X509Certificate2 certificado)
        {
            string cnpjCPF = string.Empty;

            foreach (X509Extension extension in certificado.Extensions)
            {
                string[] linhas = extension.Format(true).Split(new char[] { (char)10, (char)13 }, StringSplitOptions.RemoveEmptyEntries);

                for (int i = 0; i < linhas.Length; i++)
                {
                    if (linhas[i].Trim().StartsWith("2.16.76.1.3.3"))
                    {
                        string[] dados = linhas[i].Substring(linhas[i].IndexOf('=') + 1).Split(new char[] { ' ' });
                        byte[] valobj = new byte[14];

                        for (int n = 0; n < valobj.Length; n++)
                            valobj[n] = Convert.ToByte(dados[n + 2], 16);

                        cnpjCPF = Encoding.UTF8.GetString(valobj);
                        break;
                    }
                }
            }

            // If the certificate has no friendly name, the subject text between the first and
            // second ':', cut at the first ',', is kept only when it is exactly 11 characters
            // long.
            if (string.IsNullOrEmpty(cnpjCPF))
            {
                if (certificado.FriendlyName == "")
                {
                    string[] partes = certificado.Subject.Split(new[] { ':' });
                    if (partes.Length > 1)
                    {
                        cnpjCPF = partes[1];
                        cnpjCPF = cnpjCPF.Split(new[] { ',' })[0];
                    }
                }

                if (cnpjCPF.Length == 11)
                {
                    return cnpjCPF;
                }
                else
                {
                    return "";
                }

            }

            // A value decoded from the extension also lands here, so a non-empty result comes only
            // from the 11-character subject fallback.
            return "";
        }


    }
}
