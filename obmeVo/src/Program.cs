/*
 * Command-line tool that calls an HTTP API using a client certificate and saves the reply. Main
 * reads four or five positional arguments and looks up the certificate by serial number in the
 * current user's personal store. It attaches the certificate to an HttpClientHandler, then sends a
 * GET for type "1" or POSTs an XML file for type "2". The return file is written only on a
 * successful status, and each step and failure is appended to a log file through Log.
 */
using System;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using System.IO;

namespace obmeVo
{
    static class Program
    {
        [STAThread]
        static async Task Main(string[] args)
        {
            // Validando os parâmetros de entrada(tipo de requisição, certificado, URL Base da API e arquivo XML de retorno)
            if (args.Length < 4)
            {
                // Only four arguments are required, because the fifth, the input XML path, is used
                // only by the POST branch.
                Log("Número incorreto de parâmetros. Uso: obmeVo.exe <TipoRequisicao> <SerialCertificado> <UrlAPI> <ArquivoXmlRetorno> <ArquivoXmlEntrada> ");
                System.Windows.Forms.Application.Exit();
                return;
            }

            string tipoRequisicao = args[0];
            string serialCertificado = args[1];
            string urlApi = args[2];
            string arquivoXmlRetorno = args[3];
            // When absent this is empty, so a POST without it makes File.ReadAllText throw and
            // ends in the catch block.
            string arquivoXmlEntrada = args.Length > 4 ? args[4] : string.Empty;

            Log("Tipo de Requisição: " + tipoRequisicao);
            Log("Serial do Certificado: " + serialCertificado);
            Log("URL da API: " + urlApi);
            Log("Arquivo de Entrada: " + arquivoXmlEntrada);
            Log("Arquivo de Retorno: " + arquivoXmlRetorno);

            try
            {
                X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                store.Open(OpenFlags.ReadOnly);

                // Passing false skips validity checks, so expired or untrusted certificates still
                // match the serial.
                X509Certificate2Collection certificados = store.Certificates.Find(X509FindType.FindBySerialNumber, serialCertificado, false);
                if (certificados.Count == 0)
                {
                    Log("Erro: Nenhum certificado localizado");
                    System.Windows.Forms.Application.Exit();
                    return;
                }

                // If several certificates share the serial, the first one found is used.
                X509Certificate2 certificado = certificados[0];

                HttpClientHandler handler = new HttpClientHandler();
                handler.ClientCertificates.Add(certificado);
                using HttpClient httpClient = new HttpClient(handler);

                if (tipoRequisicao == "1")
                {
                    // The body is read before the status check so that a failed call still logs
                    // the server's text.
                    HttpResponseMessage response = await httpClient.GetAsync(urlApi);
                    string responseBody = await response.Content.ReadAsStringAsync();
                    if (response.IsSuccessStatusCode)
                    {
                        Log("Resposta da API(Sucesso): " + responseBody);
                        // This overwrites any existing return file; on failure nothing is written,
                        // so a file from an earlier run may remain.
                        File.WriteAllText(arquivoXmlRetorno, responseBody);
                    }
                    else
                    {
                        Log("Resposta da API(Falha): " + responseBody);
                    }
                }
                else if (tipoRequisicao == "2")
                {
                    string xmlContent = File.ReadAllText(arquivoXmlEntrada);
                    // The XML is sent unchanged as UTF-8 with an application/xml content type.
                    var content = new StringContent(xmlContent, Encoding.UTF8, "application/xml");
                    HttpResponseMessage response = await httpClient.PostAsync(urlApi, content);
                    string responseBody = await response.Content.ReadAsStringAsync();
                    if (response.IsSuccessStatusCode)
                    {
                        Log("Resposta da API(Sucesso): " + responseBody);                        
                        File.WriteAllText(arquivoXmlRetorno, responseBody);
                    }
                    else
                    {
                        Log("Resposta da API(Falha): " + responseBody);                        
                    }
                }
                else
                {
                    Log("Erro: Tipo de requisição inválido. Deve ser 1 (GET) ou 2 (POST).");
                }
            }
            catch (Exception e)
            {
                // Errors are only logged and Main still returns normally, so a failed run is
                // visible only in the log.
                Log("Erro: " + e.Message);
                if (e.InnerException != null)
                {
                    Log("Inner Exception: " + e.InnerException.Message);
                    Log("Detalhes da Inner Exception: " + e.InnerException.StackTrace);
                }
            }
            System.Windows.Forms.Application.Exit();
        }

        static void Log(string mensagem)
        {
            // The log path is relative, so the file lands in the current working directory; each
            // entry is a dashed separator, the local time and the message.
            File.AppendAllText("obmeVo_Log.txt", "------------" + "\n" + System.DateTime.Now + "\n" + mensagem + "\n");
        }
    }
}
