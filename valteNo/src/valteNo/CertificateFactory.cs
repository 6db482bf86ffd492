/*
 * Resolves a client certificate from one identifier: an existing file path loads a
 * password-protected certificate file, and anything else is treated as a serial number searched in
 * the current user's personal store.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace valteNo
{
    class CertificateFactory
    {
        /// <summary>
        /// Takes the first certificate whose serial matches ignoring case, and returns null when
        /// none matches; the store is closed in the finally block even if enumeration throws.
        /// </summary>
        private X509Certificate2 getCertInstalled(string serialNumber)
        {
            X509Certificate2 x509Certificate2 = null;
            X509Store x509Store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            x509Store.Open(OpenFlags.ReadOnly);
            try
            {
                foreach (var cert in x509Store.Certificates)
                {
                    if (cert.SerialNumber != null && cert.SerialNumber.Equals(serialNumber, StringComparison.OrdinalIgnoreCase))
                    {
                        x509Certificate2 = cert;
                        break;
                    }
                }
            }
            finally
            {
                x509Store.Close();
            }
            return x509Certificate2;
        }

        private X509Certificate2 getCertByFilename(string filename, string passwordcert)
        {
            return new X509Certificate2(filename, passwordcert);
        }

        /// <summary>
        /// The file check comes first, and the password is used only for file certificates.
        /// </summary>
        public X509Certificate2 getCert(string identifier, string passwordcert)
        {
            if (File.Exists(identifier))
            {
                return getCertByFilename(identifier, passwordcert);
            }
            else
            {
                return getCertInstalled(identifier);
            }
        }
    }
}
