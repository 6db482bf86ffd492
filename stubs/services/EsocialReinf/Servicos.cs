// Stand-in for the eSocial and EFD-Reinf web services (remote government services, not reachable
// here): reads the SOAP request, hands its content to the service named by the operation and
// wraps the answer the way the request was wrapped.
using System;
using System.Linq;
using System.Xml.Linq;

namespace EsocialReinf
{
    class Servicos
    {
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        readonly ServicoEsocial esocial = new ServicoEsocial();
        readonly ServicoReinf reinf = new ServicoReinf();

        // The SOAP envelope answering one request, and its HTTP status.
        public string Responder(string requisicao, out int status)
        {
            XElement resposta;
            try
            {
                var corpo = XElement.Parse(requisicao).Element(Soap + "Body").Elements().First();
                string operacao = corpo.Name.LocalName;
                if (operacao.EndsWith("Request")) operacao = operacao.Substring(0, operacao.Length - 7);
                var parametro = corpo.Elements().First();
                var destino = resposta = new XElement(corpo.Name.Namespace + operacao + "Response");
                // A message contract with a Body member wraps the parameter once more.
                if (parametro.Name.LocalName == "Body")
                {
                    resposta.Add(destino = new XElement(parametro.Name));
                    parametro = parametro.Elements().First();
                }
                XElement resultado;
                lock (this) resultado = Executar(operacao, corpo, parametro.Elements().FirstOrDefault());
                destino.Add(new XElement(parametro.Name.Namespace + operacao + "Result", resultado));
                status = 200;
            }
            catch (Exception e)
            {
                resposta = new XElement(Soap + "Fault", new XElement("faultcode", "s:Client"), new XElement("faultstring", e.Message));
                status = 500;
            }
            return new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "s", Soap), new XElement(Soap + "Body", resposta))
                .ToString(SaveOptions.DisableFormatting);
        }

        XElement Executar(string operacao, XElement corpo, XElement dados)
        {
            switch (operacao)
            {
                case "EnviarLoteEventos": return esocial.EnviarLote(dados);
                case "ConsultarLoteEventos": return esocial.ConsultarLote(dados);
                case "ConsultarIdentificadoresEventosEmpregador":
                case "ConsultarIdentificadoresEventosTabela":
                case "ConsultarIdentificadoresEventosTrabalhador": return esocial.ConsultarIdentificadores(dados);
                case "SolicitarDownloadEventosPorId":
                case "SolicitarDownloadEventosPorNrRecibo": return esocial.SolicitarDownload(dados);
                case "ReceberLoteEventos": return reinf.ReceberLote(dados);
                case "ConsultaInformacoesConsolidadas":
                    return reinf.ConsultarConsolidadas(Valor(corpo, "tipoInscricaoContribuinte"), Valor(corpo, "numeroInscricaoContribuinte"), Valor(corpo, "numeroProtocoloFechamento"));
            }
            throw new InvalidOperationException("Operação desconhecida: " + operacao);
        }

        // The text of the first element of that name below e, whatever its namespace; null if none.
        public static string Valor(XElement e, string nome)
        {
            return e?.Descendants().FirstOrDefault(d => d.Name.LocalName == nome)?.Value;
        }

        // Puts a reply built without namespaces into the given one; embedded events keep theirs.
        public static XElement NoEspaco(XNamespace espaco, XElement raiz)
        {
            foreach (var e in raiz.DescendantsAndSelf().Where(d => d.Name.Namespace == XNamespace.None).ToList())
                e.Name = espaco + e.Name.LocalName;
            return raiz;
        }

        public static XElement Status(string codigo, string descricao)
        {
            return new XElement("status", new XElement("cdResposta", codigo), new XElement("descResposta", descricao));
        }
    }
}
