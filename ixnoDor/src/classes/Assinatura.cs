/*
 * Signs an XML document in place with an enveloped XML digital signature that uses RSA-SHA256 and
 * SHA-256 digests, then appends the resulting Signature element to the root. The signing key comes
 * either from the certificate's RSA private key or, when a PIN is given, from the same CSP key
 * container reopened with that PIN as its password.
 */
using System;
using System.Xml;
using System.Security.Cryptography.Xml;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Security;

namespace ixnoDor.classes
{
    class Assinatura
    {
        public void assinar(X509Certificate2 cert, String pin_certificadoA3, XmlDocument doc, String id_uri)
        {
            //Algoritmo de assinatura
            String signatureMethod = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256";
            String digestMethod = "http://www.w3.org/2001/04/xmlenc#sha256";

            // .NET Framework 4.8 and Mono map the RSA-SHA256 URI to their own description, so
            // SignedXml resolves the signature method without registering one here.

            SignedXml signedXml = new SignedXml(doc.DocumentElement);
            
            // A non-empty PIN selects the CSP path; an empty string signs with the certificate's
            // own private key and no PIN.
            if (pin_certificadoA3 != "")
            {
                SecureString pass = new SecureString();
                String s = pin_certificadoA3;
                foreach (char c in s)
                {
                    pass.AppendChar(c);
                }


                // The cast works only when the private key is a CSP-backed RSA key; the new
                // provider reopens that same container by type, provider name and container name
                // so that KeyPassword can supply the PIN.
                RSACryptoServiceProvider key = (RSACryptoServiceProvider)cert.PrivateKey;
                RSACryptoServiceProvider prov = new RSACryptoServiceProvider(new CspParameters( key.CspKeyContainerInfo.ProviderType, key.CspKeyContainerInfo.ProviderName, key.CspKeyContainerInfo.KeyContainerName ) { KeyPassword = pass});
                signedXml.SigningKey = prov;
                
            }
            else
                signedXml.SigningKey = cert.GetRSAPrivateKey();

            signedXml.SignedInfo.SignatureMethod = signatureMethod;

            Reference reference = new Reference();
            // With id "abc" the URI becomes "#abc", so only the element with that Id is signed; an
            // empty URI signs the whole document.
            if (id_uri != "")
                reference.Uri = "#" + id_uri;
            else
                reference.Uri = "";

            // The enveloped transform leaves the Signature element out of the digest, which
            // matters because the signature is later appended inside the signed root.
            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            reference.AddTransform(new XmlDsigC14NTransform());
            reference.DigestMethod = digestMethod;

            
            signedXml.AddReference(reference);

            KeyInfo keyInfo = new KeyInfo();
            // Embeds the certificate so a verifier can check the signature from the document
            // alone.
            keyInfo.AddClause(new KeyInfoX509Data(cert));
            signedXml.KeyInfo = keyInfo;

            signedXml.ComputeSignature();

            // ImportNode brings the generated element into doc before it is appended.
            doc.DocumentElement.AppendChild(doc.ImportNode(signedXml.GetXml(), true));
        }
    }
}
