// Stand-in for the CT-e web API and its sign-in: what the two services do. The sign-in issues a
// bearer token for an account given at the start (OpenID password grant); the CT-e resource
// takes a CT-e request with a valid token, keeps it under a new id and answers it back by id or,
// for a tenant, as a list. It does not issue the CT-e (no SEFAZ here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CTeWeb
{
    class Servico
    {
        const string Token = "/auth/realms/master/protocol/openid-connect/token";
        const string Ctes = "/forca-venda/4514/ctes";

        public readonly Dictionary<string, string> Contas = new Dictionary<string, string>();
        readonly Dictionary<string, DateTime> tokens = new Dictionary<string, DateTime>();
        readonly List<JObject> ctes = new List<JObject>();

        public static bool Atende(string host) => host == "auth.dalnovio.example" || host == "api.dalnovio.example";

        public int Responder(string metodo, string host, string alvo, Dictionary<string, string> cabecalhos, string corpo, out string resposta)
        {
            lock (this)
            {
                var caminho = alvo.Split('?')[0];
                var consulta = alvo.Contains("?") ? Campos(alvo.Substring(alvo.IndexOf('?') + 1)) : new Dictionary<string, string>();
                if (host == "auth.dalnovio.example" && metodo == "POST" && caminho == Token)
                    return EmitirToken(Campos(corpo), out resposta);
                if (host == "api.dalnovio.example" && caminho.StartsWith(Ctes))
                {
                    // A failed token check gets a 401 with only a JSON body. Conexao.Responder
                    // adds no WWW-Authenticate header, which HTTP requires with every 401.
                    if (!cabecalhos.TryGetValue("Authorization", out var autorizacao) || !autorizacao.StartsWith("Bearer ")
                        || !tokens.TryGetValue(autorizacao.Substring(7), out var validade) || validade < DateTime.Now)
                        return Erro(401, "token ausente ou inválido", out resposta);
                    if (metodo == "POST" && caminho == Ctes) return ReceberCTe(consulta, corpo, out resposta);
                    if (metodo == "GET" && caminho == Ctes)
                    {
                        resposta = new JArray(ctes.Where(c => !consulta.ContainsKey("tenant") || (string)c["tenant"] == consulta["tenant"])).ToString();
                        return 200;
                    }
                    if (metodo == "GET")
                    {
                        var cte = ctes.FirstOrDefault(c => (string)c["id"] == caminho.Substring(Ctes.Length + 1));
                        if (cte == null) return Erro(404, "CT-e não encontrada", out resposta);
                        resposta = cte.ToString();
                        return 200;
                    }
                }
                return Erro(404, "recurso não encontrado: " + metodo + " " + caminho, out resposta);
            }
        }

        int EmitirToken(Dictionary<string, string> formulario, out string resposta)
        {
            formulario.TryGetValue("username", out var usuario);
            formulario.TryGetValue("password", out var senha);
            // A request with no grant_type gets past this check. OAuth 2.0 makes grant_type a
            // required parameter, so a standard token endpoint answers such a request with 400
            // invalid_request.
            if (formulario.TryGetValue("grant_type", out var tipo) && tipo != "password")
                return Erro(400, "unsupported_grant_type", out resposta);
            // Bad or unknown credentials get 401 here. OAuth 2.0 has the token endpoint answer
            // invalid_grant with 400 Bad Request.
            if (usuario == null || !Contas.TryGetValue(usuario, out var esperada) || esperada != senha)
                return Erro(401, "invalid_grant", out resposta);
            var token = Guid.NewGuid().ToString("N");
            tokens[token] = DateTime.Now.AddMinutes(5);
            resposta = JsonConvert.SerializeObject(new
            {
                access_token = token, expires_in = 300, refresh_expires_in = 0, refresh_token = Guid.NewGuid().ToString("N"),
                token_type = "Bearer", session_state = Guid.NewGuid().ToString(), scope = formulario.TryGetValue("scope", out var s) ? s : ""
            });
            return 200;
        }

        int ReceberCTe(Dictionary<string, string> consulta, string corpo, out string resposta)
        {
            JObject cte;
            try { cte = JObject.Parse(corpo); }
            catch (JsonException e) { return Erro(400, "corpo inválido: " + e.Message, out resposta); }
            if (!consulta.TryGetValue("tenant", out var tenant) || (string)cte["tenant"] != tenant)
                return Erro(400, "tenant da consulta difere do tenant da CT-e", out resposta);
            var nfes = cte["nfes"] as JArray;
            if (nfes == null || nfes.Count == 0 || nfes.Any(n => string.IsNullOrEmpty((string)n["chave"])))
                return Erro(422, "a CT-e precisa das chaves das NF-e transportadas", out resposta);
            if ((decimal?)cte["valor"] <= 0)
                return Erro(422, "o valor da prestação deve ser maior que zero", out resposta);
            var id = Guid.NewGuid();
            cte["id"] = id.ToString();
            ctes.Add(cte);
            Console.WriteLine("cte " + id + " tenant " + tenant + " nfes " + string.Join(",", nfes.Select(n => (string)n["chave"])));
            resposta = JsonConvert.SerializeObject(new { id });
            return 201;
        }

        static int Erro(int status, string mensagem, out string resposta)
        {
            resposta = JsonConvert.SerializeObject(new { error = mensagem });
            return status;
        }

        static Dictionary<string, string> Campos(string texto)
        {
            var campos = new Dictionary<string, string>();
            foreach (var par in texto.Split('&').Where(p => p.Length > 0))
            {
                var kv = par.Split(new[] { '=' }, 2);
                campos[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
            }
            return campos;
        }
    }
}
