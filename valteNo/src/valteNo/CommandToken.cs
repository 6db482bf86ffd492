/*
 * Obtains an access token and a JWT by posting a client-credentials grant with the consumer key
 * and secret as Basic authorization and the resolved certificate attached as a client certificate.
 * The certificate comes from CertificateFactory as a file or a store serial number; a missing
 * store certificate, a reply lacking either token, or an HTTP error gives statuscode 1. On success
 * the message is the indented JSON of MessageResponseCommandToken, which CommandConsultaDCTFWeb
 * deserializes to read both tokens.
 */
using System;

using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System.IO;
using System.Net;

namespace valteNo
{
    /// <summary>
    /// Property names match the JSON keys read from the authentication reply and written back in
    /// the success message.
    /// </summary>
    class MessageResponseCommandToken
    {
        public string token_type { get; set; }
        public string access_token { get; set; }
        public string jwt_token { get; set; }

        public MessageResponseCommandToken()
        {
        }
    }


    class CommandToken : Command
    {
        private string consumerKey;
        private string consumerSecret;
        private string certificate;
        private string certificate_password;

        public CommandToken(string[] args) : base(args) { }

        protected override void loadAttributes()
        {
            if (!defaultArgs.TryGetValue("consumerkey", out consumerKey)) { consumerKey = ""; }
            if (!defaultArgs.TryGetValue("consumersecret", out consumerSecret)) { consumerSecret = ""; }
            if (!defaultArgs.TryGetValue("certificate", out certificate)) { certificate = ""; }
            if (!defaultArgs.TryGetValue("certificate_password", out certificate_password)) { certificate_password = ""; }
        }


        /// <summary>
        /// The password is not required, so an empty one is passed to the certificate lookup when
        /// it is absent.
        /// </summary>
        protected override bool isValidAttributes(out string message) {
            message = "";

            if (this.consumerKey == "")
            {
                message = "Parâmetro consumerkey não informado.\n";
            }
            if (this.consumerSecret == "")
            {
                message = message + "Parâmetro consumersecret não informado.\n";
            }
            if (this.certificate == "")
            {
                message = message + "Parâmetro certificate não informado.\n";
            }

            return (message == "");
        }

        protected override void execution()
        {
            etapa = "certificado";
            // Only the store lookup yields null; a certificate file that cannot be opened throws,
            // and execute reports that under stage "certificado".
            X509Certificate2 x509Cert = new CertificateFactory().getCert(certificate, certificate_password);
            if (x509Cert == null)
            {
                executionResponse = new ExecutionResponse(1, "Certificado[" + certificate + "] não encontrado.");
                return;
            }

            etapa = "autenticacao";
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create("https://autenticacao.sapi.serpro.gov.br/authenticate");

            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";
            httpWebRequest.ClientCertificates.Add(x509Cert);

            // The header value is Base64 of "key:secret"; for instance "abc:xyz" becomes
            // "YWJjOnh5eg==".
            string authorization = Base64ExtensionMethod.Base64EncodeBytes(consumerKey + ":" + consumerSecret);
            httpWebRequest.Headers.Add("Authorization", "Basic " + authorization);
            httpWebRequest.Headers.Add("Role-Type", "TERCEIROS");

            try
            {
                using (StreamWriter streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    // The body carries only the client-credentials grant type; identity comes from
                    // the Basic header and the client certificate.
                    streamWriter.Write("grant_type=client_credentials");
                }

                using (HttpWebResponse httpResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    using (StreamReader streamReader = new StreamReader(httpResponse.GetResponseStream()))
                    {
                        var jsonResult = JObject.Parse(streamReader.ReadToEnd());

                        // Absent fields become null rather than throwing, and the check below
                        // turns a missing access_token or jwt_token into a failure, while
                        // token_type may be empty.
                        string token_type = jsonResult["token_type"]?.ToString();
                        string access_token = jsonResult["access_token"]?.ToString();
                        string jwt_token = jsonResult["jwt_token"]?.ToString();

                        MessageResponseCommandToken messageResponseCommandToken = new MessageResponseCommandToken
                        {
                            token_type = token_type,
                            access_token = access_token,
                            jwt_token = jwt_token
                        };

                        if (string.IsNullOrEmpty(messageResponseCommandToken.access_token)
                            || string.IsNullOrEmpty(messageResponseCommandToken.jwt_token))
                        {
                            executionResponse = new ExecutionResponse(1,
                                "Etapa 'autenticacao': resposta sem access_token/jwt_token.");
                            return;
                        }

                        executionResponse = new ExecutionResponse(0,
                            JsonConvert.SerializeObject(messageResponseCommandToken, Formatting.Indented));
                        return;
                    }
                }
            }
            catch (WebException exWeb)
            {
                // Non-web exceptions, such as invalid JSON in the reply, go to execute and are
                // reported under stage "autenticacao".
                executionResponse = new ExecutionResponse(1, LerRespostaErro(etapa, exWeb));
            }
        }
    }
}
