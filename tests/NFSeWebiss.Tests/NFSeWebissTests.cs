/*
 * Drives NFSeWebiss against a local NfseServer and checks what comes back. The first test builds a
 * batch of one RPS from the pipe text and sends it with a throwaway self-signed certificate. It
 * then queries the batch by protocol and the note by RPS, cancels the note and queries again. The
 * second test checks that a batch failing the schema comes back as validator messages. The third
 * checks that retSenior and retDataSul turn a request file and a response into return files. Only
 * the first test needs openssl on the path and a free loopback port.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using NfseEasy;
using NfseWebiss.StandIn;
using Xunit;
using Nfse = NFSeWebiss.NFSeWebiss;

namespace NFSeWebiss.Tests
{
  public class NFSeWebissTests
  {
    /// <summary>
    /// These match the provider CNPJ and inscription in the A line of LoteTxt, so every query and
    /// the cancellation address the provider the batch was sent for.
    /// </summary>
    const string Cnpj = "12345678000199", Inscricao = "123456";

    // One RPS in the library's pipe layout: A batch, D RPS, E its number, G service, G01 values
    // (rate in percent), I01/I02a taker, J taker's address, L/L01a intermediary.
    const string LoteTxt =
      "A||1|12345678000199|123456|1|\n" +
      "D||2024-05-10T10:00:00|1||2|2|1|\n" +
      "E|1|A|1|\n" +
      "G|7.02||0702|Locação de andaime|3305802|\n" +
      "G01|1000.00|||||||2|20.00|||1000.00|2|1000.00|||\n" +
      "I01|Construtora Exemplo Ltda|\n" +
      "I02a|98765432000155|\n" +
      "J|Rua A|10|Sala 1|Centro|3305802|RJ|25950000|\n" +
      "L|Imobiliaria Exemplo Ltda|654321|\n" +
      "L01a|11222333000181|\n";

    [Fact]
    public void LoteDoTextoEnviadoConsultadoECancelado()
    {
      // The GUID-named folder keeps each run's key and certificate files apart; the finally block
      // deletes it.
      string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(dir);
      // The key is written without a passphrase (-nodes) and the certificate is valid for one day.
      OpenSsl(dir, "req -x509 -newkey rsa:2048 -nodes -keyout k.pem -out c.pem -days 1 -subj /CN=Prestador");
      // The key and certificate go into c.pfx under the password "senha", using PBE-SHA1-3DES and
      // a SHA1 MAC instead of openssl's defaults.
      OpenSsl(dir, "pkcs12 -export -inkey k.pem -in c.pem -out c.pfx -passout pass:senha -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1");
      string pfx = Path.Combine(dir, "c.pfx");

      // Binding port 0 makes the OS pick a free port; the listener is stopped before server.Start
      // so the server can bind that port.
      TcpListener livre = new TcpListener(IPAddress.Loopback, 0);
      livre.Start();
      NfseServer server = new NfseServer(((IPEndPoint)livre.LocalEndpoint).Port);
      livre.Stop();
      server.Start();
      try
      {
        // The configuration is static, so this URL stays set for every later call in the process.
        Nfse.configuration["Url"] = server.Url;

        string envio = Nfse.RecepcionarLoteRpsTxt(LoteTxt, pfx, "senha");
        // An empty group means the reply had no Protocolo element; the whole reply then becomes
        // the assertion message.
        string protocolo = Regex.Match(envio, "<Protocolo>(.+)</Protocolo>").Groups[1].Value;
        Assert.True(protocolo != "", envio);
        Assert.Contains("<Situacao>4</Situacao>", Nfse.ConsultarSituacaoLoteRps(Cnpj, Inscricao, protocolo, pfx, "senha"));

        // The RPS key "1", "A", "1" is the number, series and type from the E line "E|1|A|1|".
        string nota = Nfse.ConsultarNfsePorRps(Cnpj, Inscricao, "1", "A", "1", pfx, "senha");
        // The G01 rate is given in percent, so the 2 in the pipe text must come back as 0.02.
        Assert.Contains("<Aliquota>0.02</Aliquota>", nota);
        Assert.Contains("<CodigoTributacaoMunicipio>0702</CodigoTributacaoMunicipio>", nota);
        // The intermediary's CNPJ comes from L01a and its municipal inscription from the L line.
        Assert.Contains("<Cnpj>11222333000181</Cnpj></CpfCnpj><InscricaoMunicipal>654321</InscricaoMunicipal></IntermediarioServico>", nota);
        // This takes the first Numero that directly opens InfNfse; its value is the note number
        // used to cancel.
        string numero = Regex.Match(nota, "<InfNfse Id=\"[^\"]*\"><Numero>(\\d+)</Numero>").Groups[1].Value;

        string cancelamento = Nfse.CancelarNfse(Cnpj, Inscricao, numero, "1", pfx, "senha");
        // The confirmation Id is "Conf" followed by the note number, so note 5 would give
        // Id="Conf5".
        Assert.Contains("<Confirmacao Id=\"Conf" + numero + "\">", cancelamento);
        Assert.Contains("<NfseCancelamento>", Nfse.ConsultarNfsePorRps(Cnpj, Inscricao, "1", "A", "1", pfx, "senha"));
      }
      finally
      {
        // The server is stopped and the folder removed even when an assertion fails.
        server.Stop();
        Directory.Delete(dir, true);
      }
    }

    [Fact]
    public void LoteForaDoXsdDevolveAsMensagensDoValidador()
    {
      // Shortening the CNPJ to "123" breaks the schema. The test expects the validator's "Linha
      // ..." messages even though no file named sem-certificado.pfx is created.
      string erros = Nfse.RecepcionarLoteRpsTxt(LoteTxt.Replace("|12345678000199|", "|123|"), "sem-certificado.pfx", "");
      Assert.StartsWith("Linha ", erros);
      Assert.Contains("Cnpj", erros);
    }

    [Fact]
    public void RetornosSeniorEDatasulEscritosDaResposta()
    {
      string resposta = "<EnviarLoteRpsResposta xmlns=\"http://www.abrasf.org.br/nfse\"><NumeroLote>1</NumeroLote>" +
                        "<DataRecebimento>2024-05-10T10:00:00</DataRecebimento><Protocolo>000000000007</Protocolo></EnviarLoteRpsResposta>";
      string protocolo = Regex.Match(resposta, "<Protocolo>(.+)</Protocolo>").Groups[1].Value;
      string pedido = Path.GetTempFileName();
      // The request file has a 0000 header and a 1100 line carrying the service name and the CNPJ.
      File.WriteAllText(pedido, "0000;NFSE\n1100;1;RecepcionarLoteRps;12345678000199\n");
      try
      {
        retSenior senior = new retSenior();
        // Judging by the expected output, parametros[1] is the service name and parametros[2] the
        // CNPJ.
        string[] parametros = senior.ObterParametrosServicoRequisitado(pedido);
        senior.AddLine0000(parametros[1]);
        senior.AddLine1000(protocolo);
        senior.AddLine1100(parametros[2] + ";" + resposta);
        File.WriteAllText(pedido + ".ret", senior.GetProtocolo());
        // The 1000 line prefixes the protocol with "ID", so 000000000007 is written as
        // ID000000000007.
        Assert.Equal(new[] { "0000;RecepcionarLoteRps", "1000;ID000000000007", "1100;12345678000199;" + resposta },
                     File.ReadAllLines(pedido + ".ret"));

        retDataSul datasul = new retDataSul();
        parametros = datasul.ObterParametrosServicoRequisitado(pedido);
        datasul.AddLine0000(parametros[1]);
        datasul.AddLine1000(protocolo);
        File.WriteAllText(pedido + ".ret", datasul.GetProtocolo());
        // DataSul's return holds only the values, with no record codes and no 1100 line.
        Assert.Equal(new[] { "RecepcionarLoteRps", "ID000000000007" }, File.ReadAllLines(pedido + ".ret"));
      }
      finally
      {
        File.Delete(pedido);
        File.Delete(pedido + ".ret");
      }
    }

    /// <summary>
    /// Standard error is read to the end before WaitForExit, so a full pipe cannot stall openssl. A
    /// non-zero exit fails the test with openssl's own message.
    /// </summary>
    static void OpenSsl(string dir, string args)
    {
      ProcessStartInfo info = new ProcessStartInfo("openssl", args);
      info.WorkingDirectory = dir;
      info.UseShellExecute = false;
      info.RedirectStandardError = true;
      Process p = Process.Start(info);
      string erro = p.StandardError.ReadToEnd();
      p.WaitForExit();
      Assert.True(p.ExitCode == 0, erro);
    }
  }
}
