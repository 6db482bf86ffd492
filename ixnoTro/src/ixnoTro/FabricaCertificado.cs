/*
 * Supplies X509Certificate2 objects either from the current user's personal certificate store,
 * matched by serial number, or from a password-protected certificate file; both overloads return
 * null when no certificate is found or loaded.
 */
namespace ixnoTro
{
    using System;
    using System.Security.Cryptography.X509Certificates;

    class FabricaCertificado
    {
        public X509Certificate2 getCert(string  serialNumber)
        {
            X509Certificate2 cert = null;
            // The string constructor opens the store in the CurrentUser location, and the finally
            // block closes it even after the early return.
            X509Store store = new X509Store("My");
            store.Open(OpenFlags.ReadOnly);
            try
            {
                X509Certificate2Enumerator enumerator = store.Certificates.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    X509Certificate2 current = enumerator.Current;
                    // The comparison is exact and case-sensitive, and the first match wins.
                    if (current.SerialNumber == serialNumber)
                    {
                        cert = current;
                        break;
                    }
                }
                return cert;
            }
            finally
            {
                store.Close();
            }
        }

        public X509Certificate2 getCert(string filename, string senha)
        {
            try
            {
                X509Certificate2 x509 = new X509Certificate2(filename, senha);
                return x509;
            }
            catch (Exception ex)
            {
                // Any load failure, such as a wrong password or a missing file, is printed and
                // turned into null.
                Console.WriteLine("{0} Exception caught.", ex.Message);
                return null;
            }
        }

    }
}
