/*
 * Loads an X509 certificate, either from the current user's personal store by serial number or
 * from a password-protected certificate file.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Security.Cryptography;

namespace ixnoDor.classes
{
    class FabricaCertificado
    {
        public System.Security.Cryptography.X509Certificates.X509Certificate2 getCert(String serialNumber)
        {
            System.Security.Cryptography.X509Certificates.X509Certificate2 cert = null;
            System.Security.Cryptography.X509Certificates.X509Store store = new System.Security.Cryptography.X509Certificates.X509Store("My");

            store.Open(System.Security.Cryptography.X509Certificates.OpenFlags.ReadOnly);

            try
            {
                foreach ( System.Security.Cryptography.X509Certificates.X509Certificate2 item in store.Certificates)
                {
                    // Exact string comparison: the first certificate whose serial text matches
                    // wins, and with no match the method returns null.
                    if (item.SerialNumber == serialNumber)
                    {
                        cert = item;
                        break;
                    }
                }

                return cert;
            }
            finally
            {
                // The store is closed on both the found and the not-found paths.
                store.Close();
            }
        }

        public System.Security.Cryptography.X509Certificates.X509Certificate2 getCert(String filename,String senha)
        {
            // A missing file or wrong password makes the constructor throw instead of returning
            // null.
            return new X509Certificate2(filename, senha);
        }
    }
}
