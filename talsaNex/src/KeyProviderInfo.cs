using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace talsaNex
{
    /// <summary>
    /// Where a certificate's private key lives, for the automatic TLS route: a CryptoAPI provider
    /// (CSP, legacy) or a CNG key storage provider.
    /// </summary>
    static class KeyProviderInfo
    {
        /// <summary>
        /// Gives the CSP name and type of a CryptoAPI key. False when the key is not in a named
        /// CSP (a CNG key, no key, or a runtime that names no provider).
        /// </summary>
        public static bool TryGetProviderInfo(X509Certificate2 certificate, out string providerName, out int keyType)
        {
            providerName = null;
            keyType = 0;
            try
            {
                var csp = certificate.PrivateKey as ICspAsymmetricAlgorithm;
                if (csp == null || string.IsNullOrEmpty(csp.CspKeyContainerInfo.ProviderName)) return false;
                providerName = csp.CspKeyContainerInfo.ProviderName;
                keyType = csp.CspKeyContainerInfo.ProviderType;
                return true;
            }
            catch (CryptographicException) { return false; }
            catch (NotSupportedException) { return false; }
        }

        /// <summary>True when the private key is a CryptoAPI (CSP) key.</summary>
        public static bool IsLegacyCsp(X509Certificate2 certificate)
        {
            try { return certificate.PrivateKey is ICspAsymmetricAlgorithm; }
            catch (CryptographicException) { return false; }
            catch (NotSupportedException) { return false; }
        }
    }
}
