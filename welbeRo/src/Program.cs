/*
 * Runs one monitoring pass: it exits at once if another process with the same name is running,
 * loads parameters, picks the client certificate by serial number and asks the distribution
 * service for documents from the last known NSU onward. Each response is recorded as an event and
 * parsed into notes. Notes marked for manifestation are signed and sent to the event reception
 * service before the NSU advances. The loop repeats until the returned NSU passes the maximum or
 * the status check fails. Both the normal path and the error path end with exit code 0.
 */
using System;
using System.Collections;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.Xml.Linq;
using welbeRo.Classes;
using welbeRo.ServiceDistribuicaoDFe;
using welbeRo.ServiceRecepcaoEvento;

namespace welbeRo
{
    class FabricaCertificado
    {
        /// <summary>
        /// Searches the current user's personal store for the certificate whose serial number
        /// string equals the configured one exactly, case included. It returns null if none matches
        /// and closes the store either way.
        /// </summary>
        public X509Certificate2 getCertificado()
        {
            String serialNumber = GerenteParametro.numero_serial;
            X509Certificate2 cert = null;
            X509Store store = new X509Store("My");
            store.Open(OpenFlags.ReadOnly);

            try
            {
                foreach (X509Certificate2 x509 in store.Certificates)
                {
                    if (x509.SerialNumber == serialNumber)
                    {
                        cert = x509;
                        break;
                    }
                }

                return cert;
            }
            finally
            {
                store.Close();
            }
        }

        public X509Certificate2 getCert(string filename, string senha)
        {
            return new X509Certificate2(filename, senha);
        }
    }

    class Program
    {

        static Boolean SomenteUmProcesso()
        {
            // The list includes the current process, so a count above one means another instance
            // is already running.
            System.Diagnostics.Process[] processosAbertos = System.Diagnostics.Process
                                                     .GetProcessesByName(System.Diagnostics.Process
                                                     .GetCurrentProcess().ProcessName);

            // se tiver aberto mais de uma instância do sistema, fecha
            if (processosAbertos != null && processosAbertos.Length > 1)
            {
                return false;
            }
            return true;
        }

        static void Main(string[] args)
        {



            if (!SomenteUmProcesso())
            {
                // Leaves with code 0 before any parameter or database work when another instance
                // exists.
                Environment.Exit(0);
            }
            try
            {
                GerenteParametro.Carregar();
                var proxy = new GerenteProxy();
                // Restricts outgoing HTTPS to TLS 1.2 or 1.1 before the service clients are
                // created.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11;
                FabricaCertificado fabrica = new FabricaCertificado();
                X509Certificate2 MyCertificado = fabrica.getCertificado();
                NFeDistribuicaoDFeSoapClient Distribuicao = new NFeDistribuicaoDFeSoapClient();
                // This one certificate authenticates both service calls and also signs the
                // manifest.
                Distribuicao.ClientCredentials.ClientCertificate.Certificate = MyCertificado;
                RetornoDistDFeInteresse aDistDfeInteresseRetorno = new RetornoDistDFeInteresse();
                DaoDocZipNF aDistDfeINteresse = new DaoDocZipNF();
                String aUltimoNSU = aDistDfeINteresse.UltimoNSU();
                Estabelecimento aEstabelecimento = aDistDfeINteresse.RecuperarEstabelecimento();
                // The padded NSU parses to its numeric value, so "000000000000123" gives 123. A
                // value outside the Int32 range throws and ends in the error path.
                DistDFeInteresse nDistDFeInteresse = new DistDFeInteresse("1", aEstabelecimento.cUfAutor, aEstabelecimento.cnpj, Int32.Parse(aUltimoNSU));
                do
                {
                    XElement Conteudo = XElement.Parse(nDistDFeInteresse.GerarXML().ToString());
                    ArrayList Notas = new ArrayList();
                    String Retorno = Distribuicao.nfeDistDFeInteresse(Conteudo).ToString();
                    XmlDocument XRetorno = new XmlDocument();
                    XRetorno.LoadXml(Retorno);
                    // One return object is reused and overwritten by each response.
                    aDistDfeInteresseRetorno.AtualizaDadosRetorno(XRetorno);
                    aDistDfeINteresse.NotificarEvento(aDistDfeInteresseRetorno);
                    aDistDfeINteresse.InserirEvento(aDistDfeInteresseRetorno);
                    // Notification and logging happen before the status check, so even a rejected
                    // response leaves a record. An invalid status ends the loop without processing
                    // notes.
                    if (!aDistDfeInteresseRetorno.VerificaStatusValido()) break;

                    Notas = ProcessoRetornoDistDfe.ProcessarRetorno(aEstabelecimento, XRetorno);

                    // The manifest is built on every pass but only signed and sent when some note
                    // calls for it.
                    string manifesto = Manisfesto.GerarManifesto(Notas, aEstabelecimento);
                    if (Manisfesto.TemManifestacao(Notas))
                    {
                        XmlDocument XMLmanifesto = Assinatura.Assinar(manifesto, Notas, Distribuicao.ClientCredentials.ClientCertificate.Certificate);
                        using (RecepcaoEventoSoapClient manifestacao = new RecepcaoEventoSoapClient())
                        {
                            manifestacao.ClientCredentials.ClientCertificate.Certificate = MyCertificado;
                            nfeCabecMsg CabecManisfesto = new nfeCabecMsg();
                            // The header's cUF is the same code sent as cUFAutor in the
                            // distribution request.
                            CabecManisfesto.cUF = nDistDFeInteresse.cUFAutor;
                            CabecManisfesto.versaoDados = "1.00";
                            manifestacao.nfeRecepcaoEvento(CabecManisfesto, XMLmanifesto);
                        }
                    }
                    // The next request starts from the NSU the service returned. The loop
                    // continues while that value is at most maxNSU, so when both are 250 one more
                    // request is sent.
                    nDistDFeInteresse.ultNSU = Int32.Parse(aDistDfeInteresseRetorno.ultNSU);
                } while (nDistDFeInteresse.ultNSU <= Int32.Parse(aDistDfeInteresseRetorno.maxNSU));

                Environment.Exit(0);
            }

            catch (Exception e)
            {
                // Any exception, including one during start-up, is logged as an error event
                // (stored only when Sistema is 0) and printed as JSON, and the process still exits
                // with code 0.
                DaoDocZipNF dao = new DaoDocZipNF();
                dao.InserirEventoErro(e.Message);
                dao.NotificarErro(e);
                Environment.Exit(0);
            }
        }
    }
}
