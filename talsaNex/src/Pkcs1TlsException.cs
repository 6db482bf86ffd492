using System;

namespace talsaNex
{
    /// <summary>
    /// Failure on the pkcs1 route: the stage that failed and what the TLS connection had reached by
    /// then. The cause (socket error, TLS alert, key access) is the inner exception.
    /// </summary>
    public class Pkcs1TlsException : Exception
    {
        public Pkcs1TlsException(string stage, Pkcs1TlsDiagnosticContext diagnosticContext, Exception innerException)
            : base("Falha durante " + stage + ": " + innerException.Message, innerException)
        {
            Stage = stage;
            DiagnosticContext = diagnosticContext;
        }

        public string Stage { get; }

        public Pkcs1TlsDiagnosticContext DiagnosticContext { get; }
    }
}
