// Part of the stand-ins for the SEFAZ services of welbeRo: reads the SOAP request (1.1 or
// 1.2), hands the body to the distribution or the event service by the address path and wraps the
// answer in a SOAP envelope of the same version.
using System.Collections.Generic;
using System.Xml;

namespace SefazDfe
{
    public class ServicosSefaz
    {
        private readonly DistribuicaoDFe distribuicao;
        private readonly RecepcaoEvento recepcao;

        public ServicosSefaz(DistribuicaoDFe distribuicao, RecepcaoEvento recepcao)
        {
            this.distribuicao = distribuicao;
            this.recepcao = recepcao;
        }

        public (int status, string tipo, string corpo) Tratar((string metodo, string caminho, Dictionary<string, string> cabecalhos, string corpo) pedido)
        {
            var soap = new XmlDocument();
            soap.LoadXml(pedido.corpo);
            string envelope = soap.DocumentElement.NamespaceURI;
            string tipo = pedido.cabecalhos["Content-Type"].Split(';')[0] + "; charset=utf-8";
            string resultado;
            if (pedido.caminho.Contains("NFeDistribuicaoDFe"))
            {
                resultado = "<nfeDistDFeInteresseResponse xmlns=\"http://www.portalfiscal.inf.br/nfe/wsdl/NFeDistribuicaoDFe\"><nfeDistDFeInteresseResult>"
                    + distribuicao.Consultar(soap) + "</nfeDistDFeInteresseResult></nfeDistDFeInteresseResponse>";
            }
            else if (pedido.caminho.Contains("RecepcaoEvento"))
            {
                resultado = "<nfeRecepcaoEventoResult xmlns=\"http://www.portalfiscal.inf.br/nfe/wsdl/RecepcaoEvento\">" + recepcao.Receber(soap) + "</nfeRecepcaoEventoResult>";
            }
            else
            {
                return (404, "text/plain", "no such service");
            }
            return (200, tipo, "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"" + envelope + "\"><soap:Body>" + resultado + "</soap:Body></soap:Envelope>");
        }
    }
}
