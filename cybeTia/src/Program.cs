/*
 * Reads key=value parameters from the file named on the command line. It loads a client
 * certificate from the current user's store by serial number, then POSTs the contents of a request
 * file to a configured URL over TLS with that certificate. Main fills the static fields in a fixed
 * order: Le_Parametros first, then Le_Certificado, which needs the serial number, then Conectar,
 * which needs the certificate, URL, credentials and body. Each step appends timestamped lines to a
 * log beside the parameter file. The response body is written to the return file whatever the
 * status code.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

namespace cybeTia
{
    static class Program
    {
        /// <summary>
        /// Keys are matched exactly after trimming, so case matters. Vazio is the sentinel for a
        /// parameter that was never set.
        /// </summary>
        const string
            Conteudo_Aut = "application/x-www-form-urlencoded",
            Conteudo_JSON = "application/json",
            //----------------------------------------------------
            Campo_NumeroSerie = "NumeroSerie",
            Campo_Authorization_Basic = "Authorization_Basic",
            //----------------------------------------------------
            Campo_Authorization_Bearer = "Authorization_Bearer",
            Campo_ObterToken = "ObterToken",
            Campo_JWT_Token = "JWT_Token",
            //----------------------------------------------------
            Campo_URL_Servico = "URL_Servico",
            Campo_Arquivo_Envio = "Arquivo_Envio",
            Campo_Arquivo_Retorno = "Arquivo_Retorno",
            //----------------------------------------------------
            Vazio = "Vazio";

        static X509Certificate2
            Certificado;

        /// <summary>
        /// True selects the token request; false selects the service call that sends the Bearer and
        /// JWT headers.
        /// </summary>
        static bool
            Param_ObterToken;

        /// <summary>
        /// Param_Conteudo holds the request body read from Arquivo_Envio. Resultado holds the
        /// response body that Conectar writes out.
        /// </summary>
        static string
            Param_NumeroSerie,
            Param_Authorization_Basic,
            //------------------------------------------------
            Param_Authorization_Bearer,
            Param_JWT_Token,
            //------------------------------------------------
            Param_URL_Servico,
            Param_Arquivo_Envio,
            Param_Arquivo_Retorno,
            Param_Arquivo_Log,
            Param_Conteudo,
            //------------------------------------------------
            Resultado=null;

        static async Task Main(string[] args)
        {
            // Fails with IndexOutOfRangeException when no argument is given.
            Le_Parametros(args[0]);
            Le_Certificado();
            await Conectar();
        }

        static void GravaLog(string Mensagem)
        {
            if (Param_Arquivo_Log != Vazio)
                File.AppendAllText(Param_Arquivo_Log, DateTime.Now + "\n" + Mensagem + "\n");
        }
        static void Le_Variavel(string Linha)
        {
            string
                p,
                Valor;

            int
                x = Linha.IndexOf("=");
            if (x >= 0)
            {
                p = Linha.Substring(0, x);
                Valor = Linha.Substring(x + 1);

                p = p.Trim();
                Valor = Valor.Trim();

                switch (p)
                {
                    case Campo_ObterToken:
                        // Only an exact "S" enables token mode; "s" or "Sim" leave it false.
                        Param_ObterToken = (Valor == "S");
                        break;
                    case Campo_NumeroSerie:
                        Param_NumeroSerie = Valor;
                        break;
                    case Campo_Authorization_Basic:
                        Param_Authorization_Basic = Valor;
                        break;
                    case Campo_Authorization_Bearer:
                        Param_Authorization_Bearer = Valor;
                        break;
                    case Campo_JWT_Token:
                        Param_JWT_Token = Valor;
                        break;
                    case Campo_URL_Servico:
                        Param_URL_Servico = Valor;
                        break;
                    case Campo_Arquivo_Envio:
                        Param_Arquivo_Envio= Valor;
                        break;
                    case Campo_Arquivo_Retorno:
                        Param_Arquivo_Retorno = Valor;
                        break;
                }
                // Credential values are masked in the log. Unknown keys are still logged with
                // their values.
                if (p == Campo_Authorization_Basic || p == Campo_Authorization_Bearer || p == Campo_JWT_Token)
                    GravaLog(p + "=***");
                else
                    GravaLog(p + "=" + Valor);
            }
        }
        static void ApagarArquivo(string NomeArq)
        {
            if (File.Exists(NomeArq))
                File.Delete(NomeArq);
        }
        static void Le_Parametros(string NomeArqIni)
        {
            // The log sits next to the parameter file: "envio.ini" gives "envio.log".
            Param_Arquivo_Log = Path.ChangeExtension(NomeArqIni, ".log");

            // Preenche valores dos parametros com default "Vazio"
            Param_ObterToken = false;
            Param_NumeroSerie = Vazio;
            Param_Authorization_Basic = Vazio;
            Param_Authorization_Bearer = Vazio;
            Param_JWT_Token = Vazio;

            Param_URL_Servico = Vazio;
            Param_Arquivo_Envio = Vazio;
            Param_Arquivo_Retorno = Vazio;

            // Each run starts a fresh log, cleared before any parameter lines are logged.
            ApagarArquivo(Param_Arquivo_Log);

            using (StreamReader
                NomeArquivo = new StreamReader(NomeArqIni))
            {
                string
                    Linha;
                while ((Linha = NomeArquivo.ReadLine()) != null)
                    Le_Variavel(Linha);
                NomeArquivo.Close();

                // The body is read after the whole file is parsed, so Arquivo_Envio may appear on
                // any line.
                Param_Conteudo = File.ReadAllText(Param_Arquivo_Envio);
                // After this, a return file exists only if Conectar reaches its write.
                ApagarArquivo(Param_Arquivo_Retorno);
            }
        }
        static void Le_Certificado()
        {
            X509Store
                Store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            Store.Open(OpenFlags.ReadOnly);

            // Passing false to validOnly also matches expired or untrusted certificates. Indexing
            // [0] throws when no certificate has that serial number.
            Certificado = Store.Certificates.Find(X509FindType.FindBySerialNumber, Param_NumeroSerie, false)[0];
            GravaLog("Leu Certificado");
        }
        public static async Task Conectar()
        {
            // The handler presents the certificate during the TLS handshake for client
            // authentication.
            var
                Conexao = new HttpClient(new HttpClientHandler
                {
                    ClientCertificates = { Certificado }
                });

            try
            {
                var
                    uri = new Uri(Param_URL_Servico);

                Conexao.BaseAddress = uri;

                // An empty relative URI makes the POST go to BaseAddress itself.
                HttpRequestMessage
                    Requisicao = new HttpRequestMessage(HttpMethod.Post, "");
                Requisicao.Headers.Clear();

                // Token mode sends Basic credentials with a form-encoded body. Service mode sends
                // Bearer plus jwt_token with a JSON body.
                if(Param_ObterToken)
                {
                    Requisicao.Headers.Add("Authorization", "Basic " + Param_Authorization_Basic);
                    Requisicao.Headers.Add("Role-Type", "TERCEIROS");
                    Requisicao.Content = new StringContent(Param_Conteudo, Encoding.UTF8, Conteudo_Aut);
                    GravaLog("Configurou Token");
                }
                else
                {
                    Requisicao.Headers.Add("Authorization", "Bearer " + Param_Authorization_Bearer);
                    Requisicao.Headers.Add("Role-Type", "TERCEIROS");
                    Requisicao.Headers.Add("jwt_token", Param_JWT_Token);
                    Requisicao.Content = new StringContent(Param_Conteudo, Encoding.UTF8, Conteudo_JSON);
                    GravaLog("Configurou Serviço");
                }

                var
                    Resposta = Conexao.SendAsync(Requisicao);
                GravaLog("Enviou Requisição");
                
                // Reading Result blocks until the response arrives; the body is read for both
                // success and failure.
                Resultado = await Resposta.Result.Content.ReadAsStringAsync();
                
                // On success the log entry omits the body; on failure it includes it.
                if(Resposta.Result.IsSuccessStatusCode)
                    GravaLog("Resposta da API(Sucesso): ");
                else
                    GravaLog("Resposta da API(Falha): " + Resultado);

                File.WriteAllText(Param_Arquivo_Retorno, Resultado);
                GravaLog("Arquivo Gravado");
            }
            finally
            {
                // Runs whether or not the request throws, disposing the client along with its
                // handler.
                Conexao?.Dispose();
            }

        }
    }
}
