/*
 * Reads the input JSON file named by the input argument, takes pedidoDados.idServico to pick the
 * operation path, and posts the file's text unchanged with bearer and jwt_token headers. When
 * either token is missing it first runs a CommandToken with the consumer credentials and
 * certificate and takes both tokens from that command's JSON result. Input-file problems are
 * collected during loadAttributes and reported by isValidAttributes, while HTTP errors return the
 * server's error body with statuscode 1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace valteNo
{
    /// <summary>
    /// Orquestrador generico da API DCTFWeb (Integra Contador).
    ///
    /// Le o pedidoDados.idServico do pedido em JSON, resolve a operacao
    /// (rota /{Operacao}, sem barra final) e envia o body informado
    /// no corpo HTTP para qualquer servico do catalogo.
    /// </summary>
    class CommandConsultaDCTFWeb : Command
    {
        /// <summary>
        /// Either accesstoken and jwttoken are supplied directly, or consumerkey, consumersecret
        /// and certificate are used to obtain them.
        /// </summary>
        protected string consumerkey;
        protected string consumersecret;
        protected string accesstoken;
        protected string jwttoken;
        protected string certificate;
        protected string certificate_password;

        protected string filenamebody;
        protected string endpoint;
        protected string operacao;
        protected string idServico;
        /// <summary>
        /// Holds the text of a failure to read or parse the input file, so the error surfaces as a
        /// validation message instead of an exception in the constructor.
        /// </summary>
        protected string erroCargaBody;

        private const string ENDPOINT_BASE = "https://gateway.apiserpro.serpro.gov.br/integra-contador/v1/";

        // Mapa idServico -> Operacao.
        private static readonly Dictionary<string, string> OPERACAO_POR_SERVICO =
            new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { "CONSXMLDECLARACAO38", "Consultar" },
                { "CONSRECIBO32", "Consultar" },
                { "CONSDECCOMPLETA33", "Consultar" },
                { "GERARGUIA31", "Emitir" },
                { "GERARGUIAANDAMENTO313", "Emitir" },
                { "TRANSDECLARACAO310", "Declarar" },
                { "ENCAPURACAO314", "Declarar" },
                { "SITUACAOENC315", "Apoiar" },
            };

        /// <summary>
        /// Trims the id and looks it up ignoring case, so " gerarguia31 " resolves to "Emitir"; a
        /// null, empty or unmapped id falls back to "Consultar".
        /// </summary>
        internal static string ResolverOperacao(string idServico)
        {
            string normalizado = (idServico ?? "").Trim();
            string operacao;
            return OPERACAO_POR_SERVICO.TryGetValue(normalizado, out operacao) ? operacao : "Consultar";

        }

        public CommandConsultaDCTFWeb(string[] args) : base(args) { }

        private bool loadToken()
        {
            // Every value is sent even when empty, so "certificate_password:" still creates that
            // key and the token command keeps the certificate value as given instead of splitting
            // it at colons.
            Command executionToken = new CommandToken(new string[] {
                "consumerkey:" + consumerkey, "consumersecret:"  + consumersecret, "certificate:" + certificate, "certificate_password:" + certificate_password
            });

            // The token command's JSON result is read back; on success its message is itself the
            // JSON of MessageResponseCommandToken, and on failure that message is passed through
            // unchanged.
            ExecutionResponse executionResponseToken = JsonConvert.DeserializeObject<ExecutionResponse>(executionToken.execute());
            if (executionResponseToken == null)
            {
                executionResponse = new ExecutionResponse(1, "Etapa 'autenticacao': resposta invalida do comando de token.");
                return false;
            }

            if (executionResponseToken.statuscode == 0)
            {
                MessageResponseCommandToken messageResponseCommandToken = JsonConvert.DeserializeObject<MessageResponseCommandToken>(executionResponseToken.message);
                if (messageResponseCommandToken == null || string.IsNullOrEmpty(messageResponseCommandToken.access_token)
                    || string.IsNullOrEmpty(messageResponseCommandToken.jwt_token))
                {
                    executionResponse = new ExecutionResponse(1,
                        "Etapa 'autenticacao': token nao retornado." );
                    return false;
                }
                accesstoken = messageResponseCommandToken.access_token;
                jwttoken = messageResponseCommandToken.jwt_token;
                return true;
            }
            else
            {
                executionResponse = new ExecutionResponse(1, executionResponseToken.message);
                return false;
            }
        }

        /// <summary>
        /// Runs from the base constructor, so the input file is read here to choose the endpoint
        /// and read again in execution for the request body.
        /// </summary>
        protected override void loadAttributes()
        {
            if (!defaultArgs.TryGetValue("consumerkey", out consumerkey)) { consumerkey = ""; }
            if (!defaultArgs.TryGetValue("consumersecret", out consumersecret)) { consumersecret = ""; }
            if (!defaultArgs.TryGetValue("accesstoken", out accesstoken)) { accesstoken = ""; }
            if (!defaultArgs.TryGetValue("jwttoken", out jwttoken)) { jwttoken = ""; }
            if (!defaultArgs.TryGetValue("certificate", out certificate)) { certificate = ""; }
            if (!defaultArgs.TryGetValue("certificate_password", out certificate_password)) { certificate_password = ""; }
            if (!defaultArgs.TryGetValue("input", out filenamebody)) { filenamebody = ""; }

            // These defaults hold when there is no input file or it fails to parse, giving
            // operation "Consultar" and an empty idServico.
            erroCargaBody = "";
            idServico = "";
            operacao = "Consultar";
            if (filenamebody != "")
            {
                try
                {
                    JObject bodyObj = JObject.Parse(File.ReadAllText(filenamebody));
                    // A missing pedidoDados or idServico yields an empty id instead of throwing.
                    idServico = bodyObj["pedidoDados"]?["idServico"]?.ToString() ?? "";
                    operacao = ResolverOperacao(idServico);
                }
                catch (System.Exception ex)
                {
                    erroCargaBody = "Falha ao ler o arquivo de entrada '" + filenamebody + "': "
                                  + ex.GetType().Name + " - " + ex.Message;
                }
            }

            // idServico so e conhecido apos ler o arquivo de entrada.
            endpoint = ENDPOINT_BASE + operacao;
        }

        protected override bool isValidAttributes(out string message)
        {
            message = "";

            // Each credential message appears only when its alternative route is also incomplete:
            // given only accesstoken and jwttoken, no credential message is produced, while given
            // nothing, all five are listed before the input-file message.
            if (accesstoken == "" & (consumerkey == "" | consumersecret == ""))
            {
                message = "Parâmetro accesstoken não informado.\n";
            }
            if (jwttoken == "" & (consumerkey == "" | consumersecret == ""))
            {
                message = message + "Parâmetro jwttoken não informado.\n";
            }
            if (consumerkey == "" & (accesstoken == "" | jwttoken == ""))
            {
                message = message + "Parâmetro consumerkey não informado.\n";
            }
            if (consumersecret == "" & (accesstoken == "" | jwttoken == ""))
            {
                message = message + "Parâmetro consumersecret não informado.\n";
            }
            if (certificate == "" & (accesstoken == "" | jwttoken == ""))
            {
                message = message + "Parâmetro certificate não informado.\n";
            }
            if (filenamebody == "")
            {
                message = message + "Parâmetro file name para o body[json] não informado.";
            }
            if (erroCargaBody != "")
            {
                message = message + erroCargaBody;
            }

            return (message == "");
        }

        protected override void execution()
        {
            // Both tokens are fetched again if either is missing; when loadToken fails it has
            // already set executionResponse with the reason.
            if (accesstoken == "" | jwttoken == "")
            {
                etapa = "autenticacao";
                if (!loadToken())
                {
                    return;
                }
            }

            // The stage text names the operation and service, for example "servico Emitir
            // (GERARGUIA31)", so request errors identify which call failed.
            etapa = "servico " + operacao + " (" + idServico + ")";
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(endpoint);

            httpWebRequest.Method = "POST";
            httpWebRequest.Accept = "application/json";
            httpWebRequest.Headers.Add("Authorization", "Bearer " + accesstoken);
            httpWebRequest.ContentType = "application/json";
            httpWebRequest.Headers.Add("jwt_token", jwttoken);

            // O pedido completo segue no body.
            string inputBody = File.ReadAllText(filenamebody);

            // Only WebException is handled here; any other exception reaches execute, which
            // reports it under the current stage.
            try
            {
                using (StreamWriter streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    streamWriter.Write(inputBody);
                }

                using (HttpWebResponse httpResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    using (StreamReader streamReader = new StreamReader(httpResponse.GetResponseStream()))
                    {
                        string result = streamReader.ReadToEnd();
                        // The raw response body is returned as the message with statuscode 0,
                        // without parsing.
                        executionResponse = new ExecutionResponse(0, result);
                        return;
                    }
                }
            }
            catch (WebException exWeb)
            {
                // For HTTP error replies the server's body becomes the message, otherwise a
                // description of the failure.
                executionResponse = new ExecutionResponse(1, LerRespostaErro(etapa, exWeb));
            }
        }
    }
}
