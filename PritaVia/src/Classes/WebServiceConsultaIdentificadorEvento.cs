/*
 * Wraps three query operations of the generated identifiers-events client. Each one reads a
 * request XML file, sends it, and saves the reply element to a response file. A shared helper
 * builds the client: it picks the endpoint, attaches the client certificate and widens the receive
 * limit. As a result, the three public methods differ only in which operation they call.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.Xml.Linq;
using PritaVia.ServiceConsultaIdentificadorEvento;

namespace PritaVia.Classes
{
    class WebServiceConsultaIdentificadorEvento
    {
        /// <summary>
        /// The caller owns the returned client and closes it after its single call.
        /// </summary>
        private static ServicoConsultarIdentificadoresEventosClient prepareClient(bool ambienteTeste, X509Certificate2 certificado)
        {
            ServicoConsultarIdentificadoresEventosClient eventos = new ServicoConsultarIdentificadoresEventosClient();

            if (ambienteTeste)
                eventos.Endpoint.Address = new EndpointAddress("https://webservices.producaorestrita.esocial.gov.br/servicos/empregador/dwlcirurgico/WsConsultarIdentificadoresEventos.svc");
            else
                eventos.Endpoint.Address = new EndpointAddress("https://webservices.download.esocial.gov.br/servicos/empregador/dwlcirurgico/WsConsultarIdentificadoresEventos.svc");

            eventos.ClientCredentials.ClientCertificate.Certificate = certificado;

            // The cast assumes the configured binding is a BasicHttpBinding. The limit of
            // 1,000,000,000 bytes lets large identifier lists through.
            Binding binding = eventos.Endpoint.Binding;

            ((BasicHttpBinding)binding).MaxReceivedMessageSize = 1000000000;

            return eventos;
        }

        public static void consultarIdentificadorEventoEmpregador(bool ambienteTeste, X509Certificate2 certificado, string fileNameBodyRequest, string fileNameBodyResponse)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fileNameBodyRequest);

            // The request is first loaded into an XmlDocument and then read into an XElement,
            // which is the type the client operation accepts.
            XElement elementRequest = XElement.Load(new XmlNodeReader(doc));

            var eventos = prepareClient(ambienteTeste, certificado);

            // Employer-level query. The reply element is saved as returned, replacing any existing
            // file.
            XElement response = eventos.ConsultarIdentificadoresEventosEmpregador(elementRequest);

            response.Save(fileNameBodyResponse);

            eventos.Close();
        }

        public static void consultarIdentificadorEventoTabela(bool ambienteTeste, X509Certificate2 certificado, string fileNameBodyRequest, string fileNameBodyResponse)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fileNameBodyRequest);

            XElement elementRequest = XElement.Load(new XmlNodeReader(doc));

            var eventos = prepareClient(ambienteTeste, certificado);

            // Same flow as the employer query, calling the table-events operation.
            XElement response = eventos.ConsultarIdentificadoresEventosTabela(elementRequest);

            response.Save(fileNameBodyResponse);

            eventos.Close();
        }

        public static void consultarIdentificadorEventoTrabalhador(bool ambienteTeste, X509Certificate2 certificado, string fileNameBodyRequest, string fileNameBodyResponse)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fileNameBodyRequest);

            XElement elementRequest = XElement.Load(new XmlNodeReader(doc));

            var eventos = prepareClient(ambienteTeste, certificado);

            // Same flow again, for the worker-events operation.
            XElement response = eventos.ConsultarIdentificadoresEventosTrabalhador(elementRequest);

            response.Save(fileNameBodyResponse);

            eventos.Close();
        }
    }
}
