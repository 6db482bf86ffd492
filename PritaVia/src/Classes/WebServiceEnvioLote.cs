/*
 * Sends XML request files to three SOAP operations and saves each reply element to a response
 * file. The operations are an event-batch submission, a batch submission on a second service, and
 * a consolidated-information query on a third. Each method reads its file as UTF-8, builds a
 * generated client, picks one of two fixed endpoints from the test flag, and attaches the client
 * certificate. It then calls once and closes the client. The query method differs by pulling three
 * fields out of the request instead of sending it whole.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using PritaVia.ServiceEnvioLote;
using PritaVia.ServiceRecepcaoREINF;
using PritaVia.ServiceConsultaREINF;

namespace PritaVia.Classes
{
    class WebServiceEnvioLote
    {
        public static void enviarLote(bool ambienteTeste, X509Certificate2 certificado, string fileNameBodyRequest, string fileNameBodyResponse)
        {            
            StreamReader sr = new StreamReader(fileNameBodyRequest, Encoding.GetEncoding("UTF-8"));
            XElement elementRequest = XElement.Load(sr);

            // This client keeps the configured binding's size limits, since this method does not
            // change them.
            ServicoEnviarLoteEventosClient empregador = new ServicoEnviarLoteEventosClient();

            if (ambienteTeste)
                empregador.Endpoint.Address = new EndpointAddress("https://webservices.producaorestrita.esocial.gov.br/servicos/empregador/enviarloteeventos/WsEnviarLoteEventos.svc?wsdl");
            else
                empregador.Endpoint.Address = new EndpointAddress("https://webservices.envio.esocial.gov.br/servicos/empregador/enviarloteeventos/WsEnviarLoteEventos.svc?wsdl");
           
            empregador.ClientCredentials.ClientCertificate.Certificate = certificado;

            // OBSERVAÇÃO: fileNameBodyRequest deve estar codificado em UTF-8 e não em UTF-16.

            XElement response = empregador.EnviarLoteEventos(elementRequest);

            response.Save(fileNameBodyResponse);

            empregador.Close();
        }

        /// <summary>
        /// The request goes whole to the batch reception operation, as in enviarLote, but with both
        /// buffer limits set explicitly.
        /// </summary>
        public static void enviarLoteREINF(bool ambienteTeste, X509Certificate2 certificado, string fileNameBodyRequest, string fileNameBodyResponse)
        {
            StreamReader sr = new StreamReader(fileNameBodyRequest, Encoding.GetEncoding("UTF-8"));
            XElement elementRequest = XElement.Load(sr);

            RecepcaoLoteReinfClient empregador = new RecepcaoLoteReinfClient();

            if (ambienteTeste)
                empregador.Endpoint.Address = new EndpointAddress("https://preprodefdreinf.receita.fazenda.gov.br/WsReinf/RecepcaoLoteReinf.svc");
            else
                empregador.Endpoint.Address = new EndpointAddress("https://reinf.receita.fazenda.gov.br/WsREINF/RecepcaoLoteReinf.svc");

            empregador.ClientCredentials.ClientCertificate.Certificate = certificado;

            // The cast requires a BasicHttpBinding. Both the receive size and the buffer size are
            // set to 64,000,000 bytes, because buffered transfers need the two values to match.
            Binding binding = empregador.Endpoint.Binding;

            ((BasicHttpBinding)binding).MaxReceivedMessageSize = 64000000;
            ((BasicHttpBinding)binding).MaxBufferSize = 64000000;

            XElement response = empregador.ReceberLoteEventos(elementRequest);
            response.Save(fileNameBodyResponse);

            empregador.Close();
        }

        public static void ConsultaReciboREINF(bool ambienteTeste, X509Certificate2 certificado, string fileNameBodyRequest, string fileNameBodyResponse)
        {
            StreamReader sr = new StreamReader(fileNameBodyRequest, Encoding.GetEncoding("UTF-8"));
            XElement elementRequest = XElement.Load(sr);

            // The lookups use unqualified names and expect these children directly under the root.
            // If a child is missing, Element returns null and reading Value then throws.
            string vtipoInsc = elementRequest.Element("tipoInscricaoContribuinte").Value;
            string vnumeroInsc = elementRequest.Element("numeroInscricaoContribuinte").Value;
            string vnumeroProtocoloFechamento = elementRequest.Element("numeroProtocoloFechamento").Value;

            ConsultasReinfClient Consulta = new ConsultasReinfClient();

            if (ambienteTeste)
                Consulta.Endpoint.Address = new EndpointAddress("https://preprodefdreinf.receita.fazenda.gov.br/WsReinfConsultas/ConsultasReinf.svc");
            else
                Consulta.Endpoint.Address = new EndpointAddress("https://reinf.receita.fazenda.gov.br/WsReinfConsultas/ConsultasReinf.svc");


            Consulta.ClientCredentials.ClientCertificate.Certificate = certificado;

            Binding binding = Consulta.Endpoint.Binding;

            ((BasicHttpBinding)binding).MaxReceivedMessageSize = 64000000;
            ((BasicHttpBinding)binding).MaxBufferSize = 64000000;

            // The inscription type is converted to a byte, so it must be a numeric string from 0
            // to 255; for example, "1" becomes 1, while "256" or "A" throws.
            XElement response = Consulta.ConsultaInformacoesConsolidadas(Convert.ToByte(vtipoInsc), vnumeroInsc, vnumeroProtocoloFechamento);

            response.Save(fileNameBodyResponse);

            Consulta.Close();
        }
    }
}
