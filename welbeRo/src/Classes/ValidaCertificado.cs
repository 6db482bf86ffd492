/*
 * Throws InvalidOperationException when the certificate's subject name contains " A1,". Any other
 * certificate passes without effect.
 */
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace welbeRo.Classes
{
    class ValidaCertificado
    {
        public static void Validar(X509Certificate2 certificado)
        {
            if (certificado.SubjectName.Name.Contains(" A1,"))
            {
                throw new System.InvalidOperationException("Somente certificados do tipo A3 são permitidos para esse monitoramento!");
            }
        }

    }
}
