/*
 * Runs valteNo.exe, cybeTia.exe and talsaNex.exe through mono against the SERPRO gateway that
 * SerproFixture starts and maps in /etc/hosts, with one fixture shared by the Serpro collection so
 * certificates and gateway are made once. valteNo and talsaNex take name:value arguments and
 * report JSON with statuscode and message on standard output or in an output file; cybeTia reads
 * one ini naming its input and output files. Declaring and then consulting checks that the same
 * dados come back, and each program also gets one bad input to check its error report.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SerproClients.Tests
{
    /// <summary>valteNo, cybeTia and talsaNex run through their Main against the SERPRO stand-in.</summary>
    [Collection("Serpro")]
    public class SerproClientsTests
    {
        readonly SerproFixture f;

        public SerproClientsTests(SerproFixture fixture) { f = fixture; }

        /// <summary>
        /// Without an output path the last argument is an empty string and the result is read from
        /// standard output.
        /// </summary>
        string[] ValteNoArgs(string secret, string input, string output = null) => new[] { "consumerkey:" + SerproFixture.Key, "consumersecret:" + secret,
            "certificate:" + f.ClientPfx, "certificate_password:" + SerproFixture.Password, "input:" + input, output == null ? "" : "output:" + output };

        [Fact]
        public void ValteNo_gets_a_token_and_declares_then_consults()
        {
            // The reply's message is itself a JSON string, parsed again below to compare its
            // dados.
            var declared = JObject.Parse(f.Mono("valteNo.exe", ValteNoArgs(SerproFixture.Secret, f.Request("v-decl.json", "TRANSDECLARACAO310", "11111111000111"))).Out);
            Assert.Equal(0, (int)declared["statuscode"]);

            var output = Path.Combine(f.Dir, "v-out.json");
            var run = f.Mono("valteNo.exe", ValteNoArgs(SerproFixture.Secret, f.Request("v-cons.json", "CONSRECIBO32", "11111111000111"), output));
            Assert.Equal(0, run.ExitCode);
            var consulted = JObject.Parse(File.ReadAllText(output));
            Assert.Equal(0, (int)consulted["statuscode"]);
            var reply = JObject.Parse((string)consulted["message"]);
            Assert.Equal("CONSRECIBO32", (string)reply["pedidoDados"]["idServico"]);
            // Both sides are parsed from their strings and compared as JSON: the consulted dados
            // must equal those the declaration returned.
            Assert.Equal(JObject.Parse((string)JObject.Parse((string)declared["message"])["dados"]), JObject.Parse((string)reply["dados"]));
        }

        [Fact]
        public void ValteNo_reports_the_401_of_a_wrong_secret()
        {
            // statuscode 1 marks failure; message holds the token endpoint's JSON body with the
            // OAuth error code.
            var result = JObject.Parse(f.Mono("valteNo.exe", ValteNoArgs("errado", f.Request("v-err.json", "CONSRECIBO32", "11111111000111"))).Out);
            Assert.Equal(1, (int)result["statuscode"]);
            Assert.Equal("invalid_client", (string)JObject.Parse((string)result["message"])["error"]);
        }

        [Fact]
        public void CybeTia_gets_a_token_then_calls_the_service_from_two_ini_files()
        {
            // cybeTia finds the client certificate in CurrentUser\My by this serial, as the
            // fixture imported it.
            var certificate = "NumeroSerie=" + f.ClientSerial + "\n";
            f.Write("c-token.txt", "grant_type=client_credentials");
            // First run: ObterToken=S sends c-token.txt to the authentication URL with Basic
            // credentials built from Key:Secret and saves the token JSON to c-token.json.
            var tokenIni = f.Write("c-token.ini", "ObterToken=S\n" + certificate
                + "Authorization_Basic=" + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(SerproFixture.Key + ":" + SerproFixture.Secret))
                + "\nURL_Servico=https://autenticacao.sapi.serpro.gov.br/authenticate\nArquivo_Envio=c-token.txt\nArquivo_Retorno=c-token.json\n");
            Assert.Equal(0, f.Mono("cybeTia.exe", tokenIni).ExitCode);
            var token = JObject.Parse(File.ReadAllText(Path.Combine(f.Dir, "c-token.json")));

            f.Request("c-decl.json", "TRANSDECLARACAO310", "22222222000122");
            // Second run: ObterToken=N with the access_token and jwt_token from the first run
            // written into the ini.
            var serviceIni = f.Write("c-servico.ini", "ObterToken=N\n" + certificate + "Authorization_Bearer=" + token["access_token"]
                + "\nJWT_Token=" + token["jwt_token"]
                + "\nURL_Servico=https://gateway.apiserpro.serpro.gov.br/integra-contador/v1/Declarar\nArquivo_Envio=c-decl.json\nArquivo_Retorno=c-decl-ret.json\n");
            Assert.Equal(0, f.Mono("cybeTia.exe", serviceIni).ExitCode);
            var reply = JObject.Parse(File.ReadAllText(Path.Combine(f.Dir, "c-decl-ret.json")));
            // cybeTia saves the service's JSON as is, with status and contribuinte, not a
            // statuscode wrapper.
            Assert.Equal(200, (int)reply["status"]);
            Assert.Equal("22222222000122", (string)reply["contribuinte"]["numero"]);
            // The log lies next to the ini and takes its name.
            Assert.Contains("Resposta da API(Sucesso)", File.ReadAllText(Path.Combine(f.Dir, "c-servico.log")));
        }

        [Fact]
        public void CybeTia_stops_when_the_ini_lacks_Arquivo_Envio()
        {
            // No Arquivo_Envio line, so the run must fail with a FileNotFoundException mentioning
            // Vazio and write no return file.
            var ini = f.Write("c-falta.ini", "ObterToken=S\nNumeroSerie=" + f.ClientSerial + "\nURL_Servico=https://autenticacao.sapi.serpro.gov.br/authenticate\nArquivo_Retorno=c-falta.json\n");
            var run = f.Mono("cybeTia.exe", ini);
            Assert.NotEqual(0, run.ExitCode);
            Assert.Contains("FileNotFoundException", run.Err);
            Assert.Contains("Vazio", run.Err);
            Assert.False(File.Exists(Path.Combine(f.Dir, "c-falta.json")));
        }

        [Fact]
        public void TalsaNex_posts_with_schannel_and_gets_with_auto()
        {
            var url = "url:https://gateway.apiserpro.serpro.gov.br/integra-contador/v1/";
            var certificate = new[] { "certificate:" + f.ClientPfx, "certificate_password:" + SerproFixture.Password };
            // POST through the schannel route, with the certificate arguments appended after the
            // rest.
            var posted = JObject.Parse(f.Mono("talsaNex.exe", new[] { url + "Declarar", "method:POST", "input:" + f.Request("t-decl.json", "TRANSDECLARACAO310", "33333333000133"), "tlsroute:schannel" }.Concat(certificate).ToArray()).Out);
            Assert.Equal(0, (int)posted["statuscode"]);
            Assert.Equal(200, (int)posted["httpstatuscode"]);

            var output = Path.Combine(f.Dir, "t-get.json");
            // No method argument: this call is a GET, and its path names the contribuinte declared
            // by the POST.
            f.Mono("talsaNex.exe", new[] { url + "Consultar/33333333000133", "tlsroute:auto", "output:" + output }.Concat(certificate).ToArray());
            var got = JObject.Parse(File.ReadAllText(output));
            Assert.Equal(0, (int)got["statuscode"]);
            // The dados values are compared as strings, not parsed.
            Assert.Equal((string)JObject.Parse((string)posted["message"])["dados"], (string)JObject.Parse((string)got["message"])["dados"]);
        }

        [Fact]
        public void TalsaNex_reports_an_unreadable_certificate()
        {
            // The wrong password leaves the PFX unreadable; the message starts with the TLS route
            // used.
            var result = JObject.Parse(f.Mono("talsaNex.exe", "url:https://gateway.apiserpro.serpro.gov.br/integra-contador/v1/Consultar/1",
                "certificate:" + f.ClientPfx, "certificate_password:errada", "tlsroute:schannel").Out);
            Assert.Equal(1, (int)result["statuscode"]);
            Assert.StartsWith("[rota TLS: schannel] Falha durante localização do certificado digital.", (string)result["message"]);
        }
    }
}
