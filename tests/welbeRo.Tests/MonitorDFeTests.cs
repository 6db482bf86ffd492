/*
 * Runs welbeRo.exe under mono against two local HTTPS servers and the PostgreSQL database named by
 * DALNOVIO_DB, then checks what it sent, uploaded, printed and recorded. Certificados, one per
 * test class, makes a CA, a localhost server certificate and a client certificate with a fixed
 * serial, imported into a Mono user store under its own XDG_CONFIG_HOME. Each test inserts its own
 * establishment, rewrites welbeRo.exe.config with it, the connection string and the servers'
 * addresses, runs the program to its end and reads back notas_monitor_multinotas and
 * eventos_monitor_multinotas; Dispose deletes that establishment's rows.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using Newtonsoft.Json.Linq;
using Npgsql;
using SefazDfe;
using Xunit;

namespace welbeRo.Tests
{
    // Certificates made with openssl for each run: a test CA, the stand-ins' server certificate
    // (localhost) and the company's client certificate, put in a user store of its own
    // (XDG_CONFIG_HOME) as the program finds it: by serial number in "My".
    public class Certificados : IDisposable
    {
        /// <summary>
        /// A fresh temp folder per fixture: working folder for openssl and certmgr and, under
        /// config, the user store.
        /// </summary>
        public readonly string Pasta = Path.Combine(Path.GetTempPath(), "welbeRo-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Loaded with its key from srv.pfx; both local servers present it.
        /// </summary>
        public readonly X509Certificate2 Servidor;
        /// <summary>
        /// Passed to openssl as 0x5A17C0DE and written into the config by default so the program
        /// finds cli in My.
        /// </summary>
        public const string Serial = "5A17C0DE";

        public Certificados()
        {
            Directory.CreateDirectory(Pasta);
            Rodar("openssl", "req -x509 -newkey rsa:2048 -nodes -keyout ca.key -out ca.crt -days 2 -subj /CN=AC-Teste");
            File.WriteAllText(Path.Combine(Pasta, "srv.ext"), "subjectAltName=DNS:localhost\n");
            // srv gets serial 0x11 and a localhost SAN, matching the host name the servers are
            // reached at.
            Emitir("srv", "/CN=localhost", "0x11", "-extfile srv.ext");
            // Mono's TLS refuses an RSA key with a parameter that begins with a zero byte
            // ("Assigning private key failed"): make another.
            RSAParameters chave;
            // cli is reissued with the same subject and serial until no private parameter of its
            // new key starts with a zero byte.
            do
            {
                Emitir("cli", "/CN=EMPRESA-TESTE:12345678000195", "0x" + Serial, "");
                chave = ((RSA)new X509Certificate2(Path.Combine(Pasta, "cli.pfx"), "senha", X509KeyStorageFlags.Exportable).PrivateKey).ExportParameters(true);
            } while (new[] { chave.D, chave.P, chave.Q, chave.DP, chave.DQ, chave.InverseQ }.Any(b => b[0] == 0));
            // Key and certificate go into CurrentUser\My (-c) under the XDG_CONFIG_HOME Iniciar
            // sets; cert-sync then trusts the test CA for that same user.
            Rodar("certmgr", "-importKey -c -p senha My cli.pfx");
            Rodar("certmgr", "-add -c My cli.crt");
            Rodar("cert-sync", "--user ca.crt");
            Servidor = new X509Certificate2(Path.Combine(Pasta, "srv.pfx"), "senha");
        }

        public void Dispose()
        {
            // The store under Pasta/config goes with the folder, so nothing imported outlives the
            // fixture.
            Directory.Delete(Pasta, true);
        }

        /// <summary>
        /// Makes a key and CSR, signs it with the test CA under the given serial plus any extra
        /// openssl options, and packs key and certificate into nome.pfx with password senha.
        /// </summary>
        private void Emitir(string nome, string titular, string serial, string extra)
        {
            Rodar("openssl", $"req -newkey rsa:2048 -nodes -keyout {nome}.key -out {nome}.csr -subj {titular}");
            // titular and extra are inserted unquoted, so a subject with spaces would split into
            // separate arguments.
            Rodar("openssl", $"x509 -req -in {nome}.csr -CA ca.crt -CAkey ca.key -set_serial {serial} -days 2 {extra} -out {nome}.crt");
            Rodar("openssl", $"pkcs12 -export -inkey {nome}.key -in {nome}.crt -out {nome}.pfx -passout pass:senha -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1");
        }

        /// <summary>
        /// Every process, openssl and mono alike, gets XDG_CONFIG_HOME=Pasta/config, so certmgr
        /// imports and welbeRo lookups use the same store.
        /// </summary>
        public Process Iniciar(string programa, string argumentos, string pasta)
        {
            var inicio = new ProcessStartInfo(programa, argumentos) { WorkingDirectory = pasta, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            inicio.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(Pasta, "config");
            inicio.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(inicio);
        }

        private void Rodar(string programa, string argumentos)
        {
            using (var p = Iniciar(programa, argumentos, Pasta))
            {
                // Standard error is read asynchronously while standard output drains, so neither
                // pipe can fill and stall the child; both end up in the exception text.
                string erro = p.StandardError.ReadToEndAsync().Result + p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0) throw new InvalidOperationException(programa + " " + argumentos + ": " + erro);
            }
        }
    }

    // Runs welbeRo.exe as a user would, against the SEFAZ and upload stand-ins on free loopback
    // ports and the database of DALNOVIO_DB, with three documents held by the distribution service
    // (two per page): a summary (resNFe), a full invoice (nfeProc) and a cancellation (procEventoNFe).
    public class MonitorDFeTests : IClassFixture<Certificados>, IDisposable
    {
        /// <summary>
        /// Key of the resNFe summary, the document the acknowledgement event must name.
        /// </summary>
        private const string ChaveResumo = "33240511222333000181550010000001231000001238";
        /// <summary>
        /// Key of the invoice; the nfeProc and the cancellation rows both carry it.
        /// </summary>
        private const string ChaveNota = "33240522333444000155550010000004561000004563";
        private static readonly string Db = Environment.GetEnvironmentVariable("DALNOVIO_DB") ?? "dalnovio";
        /// <summary>
        /// Used by the test's own SQL and, written into the config, by welbeRo itself.
        /// </summary>
        private static readonly string Conexao = $"Host=127.0.0.1;Port=5432;Database={Db};User Id={Db}_admin;Password=422747-357911-127718-22577-317430-285343-1331-1000-";
        private readonly Certificados certificados;
        /// <summary>
        /// welbeRo.exe runs from the test output folder and its config is rewritten there, so every
        /// test's run edits the same file.
        /// </summary>
        private readonly string pasta = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// A new establishment per test instance keeps each test's rows apart and lets Dispose
        /// delete only its own.
        /// </summary>
        private readonly Guid estabelecimento = Guid.NewGuid();
        private readonly RecepcaoEvento recepcao = new RecepcaoEvento();
        /// <summary>
        /// Both recorders are per test instance; the upload server is given tenant t1 and key k1,
        /// the key the passing runs use.
        /// </summary>
        private readonly UploadNotas upload = new UploadNotas("t1", "k1");

        public MonitorDFeTests(Certificados certificados)
        {
            this.certificados = certificados;
            // raizcnpj plus ordemcnpj give 12345678000195, the CNPJ written into the config and
            // carried in the client certificate's subject.
            Sql("insert into ns.estabelecimentos (estabelecimento, codigo, descricao, empresa, raizcnpj, ordemcnpj, ibge) values (@p0, 'T', 'EMPRESA TESTE', gen_random_uuid(), '12345678', '000195', '3304557')", estabelecimento);
        }

        public void Dispose()
        {
            // Monitor rows of this establishment go first, then the establishment row itself.
            Sql("delete from ns.notas_monitor_multinotas where id_estabelecimento = @p0; delete from ns.eventos_monitor_multinotas where id_estabelecimento = @p0; delete from ns.estabelecimentos where estabelecimento = @p0", estabelecimento);
        }

        /// <summary>
        /// Starts both servers on free ports (port 0), points the config at them, runs welbeRo to
        /// its end and returns its standard output; sistema 1 also sets nsu to 0, any other value
        /// empties it.
        /// </summary>
        private string Monitorar(int sistema, string apiKey, string serial = Certificados.Serial)
        {
            // The documents are served in this order, two per page, so the run sees two pages of
            // results and then none.
            var documentos = new[] { "resNFe", "nfeProc", "procEventoNFe" }.Select(n => File.ReadAllText(Path.Combine(pasta, "data", n + ".xml")));
            using (var sefaz = new ServidorHttps(certificados.Servidor, true, 0, new ServicosSefaz(new DistribuicaoDFe(documentos, 2), recepcao).Tratar))
            using (var notas = new ServidorHttps(certificados.Servidor, false, 0, upload.Tratar))
            {
                var config = new XmlDocument();
                config.Load(Path.Combine(pasta, "welbeRo.exe.config"));
                var valores = new Dictionary<string, string>
                {
                    ["numero_serial"] = serial, ["string_conexao"] = Conexao, ["id_estabelecimento"] = estabelecimento.ToString(),
                    ["nsu"] = sistema == 1 ? "0" : "", ["Sistema"] = sistema.ToString(), ["CNPJ"] = "12345678000195",
                    ["endereco_mac"] = "02:00:00:00:00:17", ["tenant"] = "t1", ["apiKey"] = apiKey, ["url_notas"] = notas.Endereco,
                };
                // Only keys already present in appSettings are overwritten; a key of valores
                // missing from the file is not added.
                foreach (XmlElement add in config.SelectNodes("//appSettings/add"))
                {
                    if (valores.TryGetValue(add.GetAttribute("key"), out string valor)) add.SetAttribute("value", valor);
                }
                foreach (XmlElement endpoint in config.SelectNodes("//client/endpoint"))
                {
                    // Keeps each endpoint's path and replaces its scheme, host and port with the
                    // SEFAZ server's address.
                    endpoint.SetAttribute("address", sefaz.Endereco + new Uri(endpoint.GetAttribute("address")).AbsolutePath);
                }
                // Saved over the program's own config, so the values stay in place until the next
                // run rewrites them.
                config.Save(Path.Combine(pasta, "welbeRo.exe.config"));
                using (var programa = certificados.Iniciar("mono", "welbeRo.exe", pasta))
                {
                    // Output is read to its end before WaitForExit, since waiting first could
                    // stall on a full pipe.
                    string saida = programa.StandardOutput.ReadToEnd();
                    // The program must finish by itself within two minutes.
                    Assert.True(programa.WaitForExit(120000));
                    Assert.Equal(0, programa.ExitCode);
                    return saida;
                }
            }
        }

        /// <summary>
        /// Runs SQL with positional parameters p0, p1, ... and returns every row as an object
        /// array; insert and delete return an empty list.
        /// </summary>
        private List<object[]> Sql(string sql, params object[] valores)
        {
            using (var conexao = new NpgsqlConnection(Conexao))
            using (var comando = new NpgsqlCommand(sql, conexao))
            {
                conexao.Open();
                for (int i = 0; i < valores.Length; i++) comando.Parameters.AddWithValue("p" + i, valores[i]);
                var linhas = new List<object[]>();
                using (var leitor = comando.ExecuteReader())
                {
                    while (leitor.Read())
                    {
                        var linha = new object[leitor.FieldCount];
                        leitor.GetValues(linha);
                        linhas.Add(linha);
                    }
                }
                return linhas;
            }
        }

        /// <summary>
        /// Rows ordered by nsu; the last column decodes the stored xml bytes as UTF-8 to compare
        /// with the uploaded text.
        /// </summary>
        private List<object[]> Notas() => Sql("select chavene, nsu, upload, codigo_evento, convert_from(xml, 'UTF8') from ns.notas_monitor_multinotas where id_estabelecimento = @p0 order by nsu", estabelecimento);

        /// <summary>
        /// cstat of each recorded query, in creation order.
        /// </summary>
        private List<string> Consultas() => Sql("select cstat from ns.eventos_monitor_multinotas where id_estabelecimento = @p0 order by data_criacao", estabelecimento).Select(l => (string)l[0]).ToList();

        private void CienciaEnviadaParaOResumo()
        {
            // Exactly one event must have been sent, naming the summary with tpEvento 210210.
            string evento = Assert.Single(recepcao.Eventos);
            Assert.Contains("<chNFe>" + ChaveResumo + "</chNFe>", evento);
            Assert.Contains("<tpEvento>210210</tpEvento>", evento);
        }

        [Fact]
        public void Main_sends_the_acknowledgement_uploads_full_documents_records_them_and_stops()
        {
            // Sistema 0 records rows, and k1 is the key the upload server accepts.
            Monitorar(0, "k1");

            CienciaEnviadaParaOResumo();
            Assert.Equal(2, upload.Recebidas.Count);
            var notas = Notas();
            Assert.Equal(new[] { ChaveNota, ChaveNota }, notas.Select(n => n[0]));
            // Invoice and cancellation get NSU 2 and 3, zero-padded to fifteen digits; the
            // summary, answered with the event, gets no row.
            Assert.Equal(new[] { "000000000000002", "000000000000003" }, notas.Select(n => n[1]));
            Assert.All(notas, n => Assert.Equal(true, n[2]));
            // codigo_evento is empty for the invoice and 110111 for the cancellation.
            Assert.Equal(new[] { "", "110111" }, notas.Select(n => n[3]));
            // Each stored XML equals the uploaded text, in NSU order.
            Assert.Equal(upload.Recebidas, notas.Select(n => (string)n[4]));
            Assert.Contains("<nfeProc", upload.Recebidas[0]);
            // Two pages of results with cstat 138, then a final query answered with 137.
            Assert.Equal(new[] { "138", "138", "137" }, Consultas());
        }

        [Fact]
        public void Sistema_1_prints_json_lines_and_writes_no_rows()
        {
            string saida = Monitorar(1, "k1");

            var linhas = saida.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(JObject.Parse).ToList();
            // A found and inserted line for each full document, then the final 137 query; the
            // summary prints no line of its own.
            Assert.Equal(new[] { "nota_localizada", "nota_inserida", "nota_localizada", "nota_inserida", "nota_nao_localizada" }, linhas.Select(l => (string)l["tipo_mensagem"]));
            Assert.Equal(ChaveNota, (string)linhas[1]["chavene"]);
            Assert.Equal("137", (string)linhas[4]["cstat"]);
            CienciaEnviadaParaOResumo();
            // Sistema 1 still sends the acknowledgement but writes no row to either table.
            Assert.Empty(Notas());
            Assert.Empty(Consultas());
        }

        [Fact]
        public void Upload_refused_for_a_wrong_apikey_records_no_note_and_the_loop_goes_on()
        {
            // A refused upload stores no note, yet querying goes on to the end with the same cstat
            // sequence.
            Monitorar(0, "chave-errada");

            Assert.Empty(upload.Recebidas);
            Assert.Empty(Notas());
            CienciaEnviadaParaOResumo();
            Assert.Equal(new[] { "138", "138", "137" }, Consultas());
        }

        [Fact]
        public void Certificate_not_in_the_store_is_refused_recorded_and_printed_as_cstat_minus_1()
        {
            // A serial absent from the store: the program prints one JSON object with cstat -1,
            // records a single query and sends no event.
            string saida = Monitorar(0, "k1", "0BADC0DE");

            Assert.Equal("-1", (string)JObject.Parse(saida)["cstat"]);
            Assert.Equal(new[] { "-1" }, Consultas());
            Assert.Empty(recepcao.Eventos);
        }
    }
}
