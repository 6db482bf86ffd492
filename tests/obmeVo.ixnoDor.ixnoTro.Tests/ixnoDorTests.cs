/*
 * Runs ixnoDor.exe under mono on a small note XML written into the certificate folder and checks
 * the result with SignedXml. With the element Id as last argument the file must be signed in place
 * with RSA-SHA256, verify, and stop verifying once a signed value changes; without that argument
 * the run must exit non-zero with the parameter message and leave the file unsigned.
 */
using System.IO;
using System.Security.Cryptography.Xml;
using System.Xml;
using Xunit;

namespace CertificateTools.Tests
{
    public class ixnoDorTests
    {
        /// <summary>
        /// Writes a note whose infNFe has Id NFe1, the id the signing test passes, and returns its
        /// full path.
        /// </summary>
        static string Nota(string nome)
        {
            string caminho = Path.Combine(Certificados.Pasta, nome);
            File.WriteAllText(caminho, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<NFe><infNFe Id=\"NFe1\"><emit><CNPJ>" + Certificados.Cnpj + "</CNPJ></emit><total>10.00</total></infNFe></NFe>");
            return caminho;
        }

        static bool Verifica(XmlDocument doc)
        {
            var signed = new SignedXml(doc);
            // Takes the first Signature element; CheckSignature without arguments verifies with
            // the key the signature itself carries.
            signed.LoadXml((XmlElement)doc.GetElementsByTagName("Signature")[0]);
            return signed.CheckSignature();
        }

        [Fact]
        public void SignsTheFileInPlace_SignatureVerifies_TamperedFails()
        {
            string nota = Nota("assinar.xml");
            var r = Certificados.Mono("ixnoDor.exe", $"{nota} 1 {Certificados.Pfx} {Certificados.Senha} NFe1", Certificados.Pasta);
            Assert.True(r.Codigo == 0, r.Saida);

            // PreserveWhitespace keeps the text as it was signed, so the digest is recomputed over
            // the same bytes.
            var doc = new XmlDocument { PreserveWhitespace = true };
            doc.Load(nota);
            Assert.Equal("http://www.w3.org/2001/04/xmldsig-more#rsa-sha256", doc.GetElementsByTagName("SignatureMethod")[0].Attributes["Algorithm"].Value);
            Assert.True(Verifica(doc));

            // total lies inside the signed infNFe, so this edit must break the digest.
            doc.GetElementsByTagName("total")[0].InnerText = "99.00";
            Assert.False(Verifica(doc));
        }

        [Fact]
        public void MissingArgument_StopsWithTheExpectedParameters()
        {
            string nota = Nota("sem-id.xml");
            var r = Certificados.Mono("ixnoDor.exe", $"{nota} 1 {Certificados.Pfx} {Certificados.Senha}", Certificados.Pasta);
            Assert.NotEqual(0, r.Codigo);
            Assert.Contains("Falha ao tentar identificar os parametros", r.Saida);
            Assert.DoesNotContain("Signature", File.ReadAllText(nota));
        }
    }
}
