/*
 * Runs ixnoTro.exe under mono with the test PFX, its password and an output path, then compares
 * the XML it writes with the certificate loaded here. A wrong password must print the caught
 * exception and leave no output file.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Linq;
using Xunit;

namespace CertificateTools.Tests
{
    public class ixnoTroTests
    {
        [Fact]
        public void WritesTheCertificateDetails()
        {
            string xml = Path.Combine(Certificados.Pasta, "certificado.xml");
            var r = Certificados.Mono("ixnoTro.exe", $"{Certificados.Pfx} {Certificados.Senha} {xml}", Certificados.Pasta);
            Assert.True(r.Codigo == 0, r.Saida);

            var cert = new X509Certificate2(Certificados.Pfx, Certificados.Senha);
            XElement c = XDocument.Load(xml).Root;
            Assert.Equal(cert.Subject, (string)c.Element("SubjectName"));
            // Read back as DateTime, so the written dates must round-trip to the values the
            // certificate reports.
            Assert.Equal(cert.NotBefore, (DateTime)c.Element("NotBefore"));
            Assert.Equal(cert.NotAfter, (DateTime)c.Element("NotAfter"));
            Assert.Equal(cert.Thumbprint, (string)c.Element("Thumbprint"));
            // The CNPJ is not on the command line; it can only come from the certificate, which
            // carries it in the subject and the otherName.
            Assert.Equal(Certificados.Cnpj, (string)c.Element("CNPJ"));
        }

        [Fact]
        public void WrongPassword_SaysSoAndWritesNoFile()
        {
            string xml = Path.Combine(Certificados.Pasta, "senha-errada.xml");
            var r = Certificados.Mono("ixnoTro.exe", $"{Certificados.Pfx} errada {xml}", Certificados.Pasta);
            Assert.Contains("Exception caught.", r.Saida);
            Assert.False(File.Exists(xml));
        }
    }
}
