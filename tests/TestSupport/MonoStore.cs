// Test support: Mono 6.8 keeps the key of a certificate in CurrentUser\My (certmgr -importKey) with
// each private parameter padded to full length (D to the modulus, the others to half of it) and, when
// the store hands the certificate out, encodes them as DER integers without trimming. BoringSSL refuses
// a value that then begins with a zero byte and a byte below 0x80 ("Assigning private key failed", which
// the store swallows): the certificate comes without its key and HttpClient sends no client certificate.
// About one openssl key in thirty does this; tests that put a certificate there draw another.
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace TestSupport
{
    public static class MonoStore
    {
        public static bool KeepsKey(string pfx, string password)
        {
            var k = ((RSA)new X509Certificate2(pfx, password, X509KeyStorageFlags.Exportable).PrivateKey).ExportParameters(true);
            return new[] { k.D, k.P, k.Q, k.DP, k.DQ, k.InverseQ }.All(b => b[0] != 0 || b[1] >= 0x80);
        }
    }
}
