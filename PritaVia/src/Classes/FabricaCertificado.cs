/*
 * Returns an X509 certificate in one of two ways: by scanning the current user's personal store
 * for a matching serial number, or by loading a password-protected certificate file.
 */
using System.Security.Cryptography.X509Certificates;

namespace PritaVia.Classes
{
    class FabricaCertificado
    {
        public X509Certificate2 getCert(string serialNumber)
        {
            X509Certificate2 c = null;

            X509Store store = new X509Store("My");
            store.Open(OpenFlags.ReadOnly);
            try
            {
                var certCollection = store.Certificates;
                var en = certCollection.GetEnumerator();
                while (en.MoveNext())
                {
                    X509Certificate2 temp = en.Current;
                    // The comparison is an exact, case-sensitive string match. The first match
                    // wins, and null is returned when none matches.
                    if (temp.SerialNumber == serialNumber)
                    {
                        c = temp;
                        break;
                    }
                }
                return c;
            }
            finally
            {
                store.Close();
            }           
        }

        /// <summary>
        /// Throws if the file cannot be read or the password is wrong.
        /// </summary>
        public X509Certificate2 getCert(string filename, string senha)
        {            
            return new X509Certificate2(filename, senha);
        }
    }
}
