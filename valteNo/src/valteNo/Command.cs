/*
 * Provides the base for command-line commands: the constructor parses "key:value" arguments into a
 * shared dictionary and then calls the subclass's loadAttributes, and execute runs
 * isValidAttributes followed by execution. Validation failures and caught exceptions also end as
 * an ExecutionResponse serialized to JSON, where the commands set statuscode 0 on success and 1 on
 * failure. The etapa field names the current stage so error texts say where a run stopped.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Collections.Concurrent;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace valteNo
{
    class ExecutionResponse
    {
        public int statuscode { get; set; }
        public string message { get; set; }

        public ExecutionResponse(int statuscode, string message)
        {
            this.statuscode = statuscode;
            this.message = message;
        }
    }

    abstract class Command
    {
        protected string etapa = "inicializacao";

        protected string filenameresponse;

        /// <summary>
        /// Keys are lowercased and values have double quotes removed; TryAdd keeps the first value
        /// when a key repeats.
        /// </summary>
        protected ConcurrentDictionary<string, string> defaultArgs;

        protected ExecutionResponse executionResponse;

        public Command(string[] args)
        {
            defaultArgs = new ConcurrentDictionary<string, string>();

            foreach (string item in args)
            {
                // Splitting at the first colon only keeps colons inside values, so
                // "certificate:C:\a.pfx" yields the value "C:\a.pfx"; arguments without any colon
                // are ignored.
                string[] content = item.Split(new char[] { ':' }, 2);
                if (content.Length >= 2)
                {
                    defaultArgs.TryAdd(content[0].ToLower(), content[1].Replace("\"", ""));
                }
            }

            string strCert = "";
            // When no separate certificate_password is given, a certificate value with two or more
            // colons is read as path plus password: "C:\a.pfx:senha" becomes certificate
            // "C:\a.pfx" and password "senha". The drive letter before the first colon is rejoined
            // to the next piece, and the colon count guarantees the second split has two parts.
            if (!defaultArgs.TryGetValue("certificate_password", out strCert))
            {
                string strCertPassword = "";
                if (defaultArgs.TryGetValue("certificate", out strCertPassword))
                {
                    if (strCertPassword.Count(c => c == ':') > 1)
                    {
                        int index = strCertPassword.IndexOf(':');
                        if (index > -1)
                        {
                            string _strCert = strCertPassword.Substring(0, index);
                            string[] _strCertPass = strCertPassword.Substring(index + 1).Split(new char[] { ':' }, 2);
                            defaultArgs["certificate"] = (_strCert + ":" + _strCertPass[0]).Replace("\"", "");
                            defaultArgs.TryAdd("certificate_password".ToLower(),
                                               _strCertPass[1].Replace("\"", ""));
                        }
                    }
                }
            }

            // loadAttributes runs inside the base constructor, before any derived constructor
            // body, so subclasses must read their settings from defaultArgs there.
            loadAttributes();
        }

        public string execute()
        {
            try
            {
                string message;
                if (!isValidAttributes(out message))
                {
                    executionResponse = new ExecutionResponse(1, message);
                }
                else
                {
                    execution();
                }
                // Covers an execution that returns without setting executionResponse, such as the
                // default virtual execution.
                if (executionResponse == null)
                {
                    executionResponse = new ExecutionResponse(1, "Etapa '" + etapa + "': o comando terminou sem produzir resposta.");
                }
            }
            catch (System.Exception e)
            {
                executionResponse = new ExecutionResponse(1, DescreverExcecao(etapa, e));
            }
            return JsonConvert.SerializeObject(executionResponse);
        }

        /// <summary>
        /// Builds "Etapa 'x': Type - message", then adds the web status and HTTP code for a
        /// WebException and the inner exception's type and message when present.
        /// </summary>
        protected static string DescreverExcecao(string etapa, System.Exception ex)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Etapa '").Append(etapa).Append("': ")
              .Append(ex.GetType().Name).Append(" - ").Append(ex.Message);
            WebException webEx = ex as WebException;
            if (webEx != null)
            {
                sb.Append(" [WebException.Status=").Append(webEx.Status).Append("]");
                HttpWebResponse resp = webEx.Response as HttpWebResponse;
                if (resp != null)
                {
                    sb.Append(" [HTTP ").Append((int)resp.StatusCode).Append("]");
                }
            }
            if (ex.InnerException != null)
            {
                sb.Append(" | Causa: ").Append(ex.InnerException.GetType().Name)
                  .Append(" - ").Append(ex.InnerException.Message);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Prefers the server's error body; with no response, an empty or whitespace body, or a
        /// failure while reading it, falls back to the exception description.
        /// </summary>
        protected static string LerRespostaErro(string etapa, WebException ex)
        {
            if (ex.Response == null)
            {
                return DescreverExcecao(etapa, ex);
            }
            try
            {
                using (StreamReader streamReader = new StreamReader(ex.Response.GetResponseStream()))
                {
                    string conteudo = streamReader.ReadToEnd();
                    return string.IsNullOrWhiteSpace(conteudo) ? DescreverExcecao(etapa, ex) : conteudo;
                }
            }
            catch (System.Exception readEx)
            {
                return DescreverExcecao(etapa, ex) + " | Falha ao ler o corpo da resposta: " + readEx.Message;
            }
        }

        protected abstract void loadAttributes();

        protected abstract bool isValidAttributes(out string message);

        protected virtual void execution () { return; }
    }
}
