// Stand-in for the eSocial and EFD-Reinf web services (remote government services, not reachable
// here): one event as received, with what the service gave it.
using System;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace EsocialReinf
{
    class Evento
    {
        public string Id, Tipo, TpInsc, NrInsc, Periodo, Protocolo, Recibo, Codigo, Descricao;
        public DateTime Recepcao = DateTime.Now;
        // The event as sent, signature included.
        public XElement Xml;

        public string Hash
        {
            get { using (var sha = SHA256.Create()) return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(Xml.ToString(SaveOptions.DisableFormatting)))); }
        }
    }
}
