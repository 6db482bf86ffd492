// Stand-in for the CEP and CNPJ look-up services: the data it holds (addresses by CEP, companies
// by CNPJ, from the data file) and the replies of each service, in the shapes the callers read:
// viacep.com.br/ws/{cep}/json/, api.dalnovio.example/dados-mestre/2531/consultas-empresas/{cnpj}
// and receitaws.com.br/v1/cnpj/{cnpj}.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ConsultaCadastro
{
    class Cadastro
    {
        readonly Dictionary<string, JObject> enderecos;
        readonly Dictionary<string, JObject> empresas;

        public Cadastro(string json)
        {
            var dados = JObject.Parse(json);
            enderecos = dados["ceps"].Cast<JObject>().ToDictionary(e => Digitos((string)e["cep"]));
            empresas = dados["empresas"].Cast<JObject>().ToDictionary(e => Digitos((string)e["cnpj"]));
        }

        public bool Atende(string host)
        {
            return host == "viacep.com.br" || host == "api.dalnovio.example" || host == "receitaws.com.br";
        }

        public string Responder(string host, string caminho, out int status)
        {
            var partes = caminho.Trim('/').Split('/');
            status = 200;
            if (host == "viacep.com.br" && partes.Length == 3 && partes[0] == "ws" && partes[2] == "json")
            {
                // An unknown CEP is answered with {"erro": true}, a malformed one with 400.
                var cep = Digitos(partes[1]);
                if (cep.Length != 8 || cep != partes[1]) { status = 400; return "{\"erro\": true}"; }
                if (!enderecos.TryGetValue(cep, out var e)) return "{\"erro\": true}";
                // Replies carry only these seven fields, while ViaCEP also returns others, such as
                // ddd and siafi.
                return new JObject(
                    new JProperty("cep", cep.Substring(0, 5) + "-" + cep.Substring(5)),
                    new JProperty("logradouro", e["logradouro"]), new JProperty("complemento", e["complemento"] ?? ""),
                    new JProperty("bairro", e["bairro"]), new JProperty("localidade", e["localidade"]),
                    new JProperty("uf", e["uf"]), new JProperty("ibge", e["ibge"])).ToString(Formatting.None);
            }
            if (host == "api.dalnovio.example" && partes.Length == 4 && partes[0] == "dados-mestre" && partes[2] == "consultas-empresas")
            {
                if (!empresas.TryGetValue(Digitos(partes[3]), out var e)) { status = 404; return "{\"mensagem\": \"Empresa não encontrada\"}"; }
                return new JObject(
                    new JProperty("Nome", e["nome"]), new JProperty("Fantasia", e["fantasia"]), new JProperty("Email", e["email"]),
                    new JProperty("Cep", e["cep"]), new JProperty("Numero", e["numero"]), new JProperty("Complemento", e["complemento"])).ToString(Formatting.None);
            }
            // Every look-up is answered here, while the ReceitaWS free tier limits requests per
            // minute and answers 429 past that limit.
            if (host == "receitaws.com.br" && partes.Length == 3 && partes[0] == "v1" && partes[1] == "cnpj")
            {
                if (!empresas.TryGetValue(Digitos(partes[2]), out var e))
                    return "{\"status\": \"ERROR\", \"message\": \"CNPJ inválido\"}";
                var r = (JObject)e.DeepClone();
                // Dropping cnpj makes this reply differ from ReceitaWS, whose replies include the
                // cnpj field.
                r.Remove("cnpj");
                r.AddFirst(new JProperty("status", "OK"));
                return r.ToString(Formatting.None);
            }
            status = 404;
            return "{\"erro\": \"recurso não encontrado\"}";
        }

        static string Digitos(string texto)
        {
            return new string((texto ?? "").Where(char.IsDigit).ToArray());
        }
    }
}
