/*
 * Sends eSocial event-download requests read from XML files and writes each XML reply to another
 * file. Each public method loads the request body, gets a configured client from prepareClient,
 * calls one service operation, saves the response and closes the client. The two public methods
 * differ only in the operation they call, by event id or by receipt number.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.Xml.Linq;
using PritaVia.ServiceSolicitaDownloadEvento;

namespace PritaVia.Classes
{
    class WebServiceSolicitaDownloadEvento
    {
        /// <summary>
        /// Both download requests share this setup, so endpoint, timeout and size limit change in
        /// one place.
        /// </summary>
        private static ServicoSolicitarDownloadEventosClient prepareClient(bool ambienteTeste, X509Certificate2 certificado)
        {
            ServicoSolicitarDownloadEventosClient eventos = new ServicoSolicitarDownloadEventosClient();

            // When ambienteTeste is true, the restricted-production host is used; when it is
            // false, the production download host is used.
            if (ambienteTeste)
                eventos.Endpoint.Address = new EndpointAddress("https://webservices.producaorestrita.esocial.gov.br/servicos/empregador/dwlcirurgico/WsSolicitarDownloadEventos.svc");
            else
                eventos.Endpoint.Address = new EndpointAddress("https://webservices.download.esocial.gov.br/servicos/empregador/dwlcirurgico/WsSolicitarDownloadEventos.svc");

            // The certificate is presented as the client credential on every call made through
            // this client.
            eventos.ClientCredentials.ClientCertificate.Certificate = certificado;

            // The cast below requires the configured binding to be a BasicHttpBinding, or it
            // throws InvalidCastException; the 1,000,000,000-byte limit lets large download
            // replies be received.
            Binding binding = eventos.Endpoint.Binding;

            ((BasicHttpBinding)binding).MaxReceivedMessageSize = 1000000000;

            // Aumenta o timeout de resposta de 1 minuto para 5 minutos
            eventos.InnerChannel.OperationTimeout = new TimeSpan(0, 5, 0);

            return eventos;
        }

        /// <summary>
        /// Exceptions from loading the request, the service call or saving the reply propagate to
        /// the caller.
        /// </summary>
        public static void solicitarDownloadEventosPorId(bool ambienteTeste, X509Certificate2 certificado, string fileNameBodyRequest, string fileNameBodyResponse)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fileNameBodyRequest);

            // Parsing through an XmlDocument honours the encoding declared in the request file.
            XElement elementRequest = XElement.Load(new XmlNodeReader(doc));

            var eventos = prepareClient(ambienteTeste, certificado);

            XElement response = eventos.SolicitarDownloadEventosPorId(elementRequest);

            response.Save(fileNameBodyResponse);

            // Reached only when the call and save both succeed.
            eventos.Close();
        }

        /// <summary>
        /// Follows the same steps as solicitarDownloadEventosPorId but asks for events by receipt
        /// number.
        /// </summary>
        public static void solicitarDownloadEventosPorNrRecibo(bool ambienteTeste, X509Certificate2 certificado, string fileNameBodyRequest, string fileNameBodyResponse)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fileNameBodyRequest);

            XElement elementRequest = XElement.Load(new XmlNodeReader(doc));

            var eventos = prepareClient(ambienteTeste, certificado);

            XElement response = eventos.SolicitarDownloadEventosPorNrRecibo(elementRequest);

            response.Save(fileNameBodyResponse);

            eventos.Close();
        }
    }
}
