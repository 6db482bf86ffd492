// Stand-in for the invoice upload API (POST /api/{tenant}/upload with an apikey header): keeps the
// XML it receives for the tenant whose key matches; a wrong key gets 401, a body that is not XML 400.
using System.Collections.Generic;
using System.Xml;

namespace SefazDfe
{
    public class UploadNotas
    {
        private readonly string tenant;
        private readonly string apiKey;

        public UploadNotas(string tenant, string apiKey)
        {
            this.tenant = tenant;
            this.apiKey = apiKey;
        }

        public List<string> Recebidas { get; } = new List<string>();

        public (int status, string tipo, string corpo) Tratar((string metodo, string caminho, Dictionary<string, string> cabecalhos, string corpo) pedido)
        {
            if (pedido.metodo != "POST" || pedido.caminho != "/api/" + tenant + "/upload") return (404, "text/plain", "not found");
            if (!pedido.cabecalhos.TryGetValue("apikey", out string chave) || chave != apiKey) return (401, "text/plain", "invalid apikey");
            try
            {
                new XmlDocument().LoadXml(pedido.corpo);
            }
            catch (XmlException e)
            {
                return (400, "text/plain", e.Message);
            }
            lock (Recebidas) Recebidas.Add(pedido.corpo);
            return (200, "text/plain", "ok");
        }
    }
}
