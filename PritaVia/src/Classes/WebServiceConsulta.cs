/*
 * Loads a request body from an XML file and sends it through the generated lot-events query
 * client, authenticating with the given client certificate. The returned XML element is then saved
 * to the response file.
 */
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.Xml.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using PritaVia.ServiceConsulta;

namespace PritaVia.Classes
{
    class WebServiceConsulta
    {
        public static void consultarLote(bool ambienteTeste, X509Certificate2 certificado, string fileNameBodyRequest, string fileNameBodyResponse)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fileNameBodyRequest);

            XElement elementRequest = XElement.Load(new XmlNodeReader(doc));

            ServicoConsultarLoteEventosClient eventos = new ServicoConsultarLoteEventosClient();

            // The flag only chooses between two fixed endpoint addresses. The binding itself still
            // comes from configuration.
            if (ambienteTeste)
                eventos.Endpoint.Address = new EndpointAddress("https://webservices.producaorestrita.esocial.gov.br/servicos/empregador/consultarloteeventos/WsConsultarLoteEventos.svc?wsdl");
            else
                eventos.Endpoint.Address = new EndpointAddress("https://webservices.consulta.esocial.gov.br/servicos/empregador/consultarloteeventos/WsConsultarLoteEventos.svc?wsdl");

            eventos.ClientCredentials.ClientCertificate.Certificate = certificado;

            // This raises the receive limit to 1,000,000,000 bytes so large replies are not
            // rejected. The configured binding must be a BasicHttpBinding for the cast to succeed.
            Binding binding = eventos.Endpoint.Binding;

            ((BasicHttpBinding)binding).MaxReceivedMessageSize = 1000000000;

            var outputDoc = elementRequest;

            XElement response = eventos.ConsultarLoteEventos(outputDoc);

            response.Save(fileNameBodyResponse);

            eventos.Close();
        }
    }
}
