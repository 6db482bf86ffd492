/*
 * Reads fourteen positional command-line arguments, loads a client certificate, and runs one
 * web-service operation chosen by a file-type flag and an action code. When the proxy is enabled,
 * its settings become the process-wide default before any service call. The certificate comes from
 * FabricaCertificado.getCert, with a password only for type 1, and a null result stops the run.
 * Errors after argument parsing are written as text to the exceptions file rather than rethrown.
 */
using System;
using PritaVia.Classes;
using System.Net;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

namespace PritaVia
{
    static class Program
    {
        /// <summary>
        /// Action codes come from argument 3. Codes 0 and 1 are handled in both switches below,
        /// while 2 through 6 only take effect when the file-type flag is not 1.
        /// </summary>
        const int acao_envio = 0;
        const int acao_consulta = 1;
        const int acao_identifica_evento_empregador = 2;
        const int acao_identifica_evento_tabela = 3;
        const int acao_identifica_evento_trabalhador = 4;
        const int acao_download_evento_porid = 5;
        const int acao_download_evento_porNrRecibo = 6;

        [STAThreadAttribute]
        static void Main(string[] args)
        {
            int acaoTipoArquivo;
            bool ambienteHomologacao = true;
            int acao = 0;
            short TipoCertificado = 0;
            string LocalCertificado = "";
            string SenhaCertificado = "";
            string NomeArquivoEvento = "";
            string NomeArquivoResposta = "";
            string NomeArquivoExceptions = "";
            bool usaproxy = false;
            string ProxyServidor = "";
            string ProxyPorta = "";
            string ProxyUsuario = "";
            string ProxySenha = "";

            try
            {
                // Environment.GetCommandLineArgs puts the executable path at index 0, so the
                // user's arguments start at index 1. A value outside the short range makes ToInt16
                // throw here.
                acaoTipoArquivo = Convert.ToInt16(Environment.GetCommandLineArgs()[1]);
                ambienteHomologacao = Convert.ToBoolean(Environment.GetCommandLineArgs()[2]);
                acao = int.Parse(Environment.GetCommandLineArgs()[3]);
                TipoCertificado = Convert.ToInt16(Environment.GetCommandLineArgs()[4]);
                LocalCertificado = Environment.GetCommandLineArgs()[5];
                SenhaCertificado = Environment.GetCommandLineArgs()[6];
                NomeArquivoEvento = Environment.GetCommandLineArgs()[7];
                NomeArquivoResposta = Environment.GetCommandLineArgs()[8];
                NomeArquivoExceptions = Environment.GetCommandLineArgs()[9];
                usaproxy = Convert.ToBoolean(Environment.GetCommandLineArgs()[10]);
                ProxyServidor = Environment.GetCommandLineArgs()[11];
                ProxyPorta = Environment.GetCommandLineArgs()[12];
                ProxyUsuario = Environment.GetCommandLineArgs()[13];
                ProxySenha = Environment.GetCommandLineArgs()[14];
            }
            catch (Exception)
            {
                // Any missing or unparsable argument lands here, for example only 13 arguments or
                // "yes" where a boolean is expected. This exception leaves Main instead of going
                // to the exceptions file, whose name may not have been parsed yet.
                throw new Exception("Falha ao tentar identificar os parametros.\n"+
                    "Parâmetros esperados:\nAmbiente Teste(True,False)\nAção(0..6)\nTipoCertificado(0-A1_Instalado, 1-A1_EmArquivo, 2_A3)\nIdentificador Certificado(SerialNumber ou FileName)\nSenha Certificado\nFileName Xml para Envio\nFileName Xml Response\nFileName Exceptions\nUsa Proxy(True, False)\nServidor Proxy\nPorta Proxy\nUsuario Proxy\nSenha Proxy\n"
                    );
            }

            try
            {

                // DefaultWebProxy applies to every later WebRequest in the process, so it has to
                // be set before the service calls below run.
                if (usaproxy)
                {
                    ICredentials c = new NetworkCredential(ProxyUsuario, ProxySenha);
                    WebProxy p = new WebProxy("http://" + ProxyServidor + ":" + ProxyPorta, true, null, c);
                    System.Net.WebRequest.DefaultWebProxy = p;
                }

                X509Certificate2 Cert = null;
                // Type 1 opens a certificate file with its password. Every other type, including 0
                // and 2, calls the one-argument overload with only the identifier.
                if (TipoCertificado== 1)
                {
                    Cert = new FabricaCertificado().getCert(LocalCertificado, SenhaCertificado);
                }
                else
                {
                    Cert = new FabricaCertificado().getCert(LocalCertificado);
                }
                if (Cert == null)
                {
                    throw new Exception("Não foi possível carregar o certificado. Identificador utilizado : " + LocalCertificado);
                }

                // Flag 1 selects the REINF operations, which accept only actions 0 and 1. An
                // action code that matches no case in either switch ends the program without
                // calling a service or writing any file.
                if (acaoTipoArquivo == 1)
                {
                    switch (acao) 
                    {
                        case acao_envio:
                            WebServiceEnvioLote.enviarLoteREINF(ambienteHomologacao, Cert, NomeArquivoEvento, NomeArquivoResposta);
                            break;
                        case acao_consulta:
                            WebServiceEnvioLote.ConsultaReciboREINF(ambienteHomologacao, Cert, NomeArquivoEvento, NomeArquivoResposta);
                            break;
                    }
                }
                else
                {
                    // 0 - Padrão 
                    switch (acao)
                    {
                        // Every handler receives the same four values: the environment flag, the
                        // certificate, the input XML file name and the response file name.
                        case acao_envio:
                            WebServiceEnvioLote.enviarLote(ambienteHomologacao, Cert, NomeArquivoEvento, NomeArquivoResposta);
                            break;
                        case acao_consulta:
                            WebServiceConsulta.consultarLote(ambienteHomologacao, Cert, NomeArquivoEvento, NomeArquivoResposta);
                            break;
                        case acao_identifica_evento_empregador:
                            WebServiceConsultaIdentificadorEvento.consultarIdentificadorEventoEmpregador(ambienteHomologacao, Cert, NomeArquivoEvento, NomeArquivoResposta);
                            break;
                        case acao_identifica_evento_tabela:
                            WebServiceConsultaIdentificadorEvento.consultarIdentificadorEventoTabela(ambienteHomologacao, Cert, NomeArquivoEvento, NomeArquivoResposta);
                            break;
                        case acao_identifica_evento_trabalhador:
                            WebServiceConsultaIdentificadorEvento.consultarIdentificadorEventoTrabalhador(ambienteHomologacao, Cert, NomeArquivoEvento, NomeArquivoResposta);
                            break;
                        case acao_download_evento_porid:
                            WebServiceSolicitaDownloadEvento.solicitarDownloadEventosPorId(ambienteHomologacao, Cert, NomeArquivoEvento, NomeArquivoResposta);
                            break;
                        case acao_download_evento_porNrRecibo:
                            WebServiceSolicitaDownloadEvento.solicitarDownloadEventosPorNrRecibo(ambienteHomologacao, Cert, NomeArquivoEvento, NomeArquivoResposta);
                            break;
                        }
                }
            }
            catch (Exception e)
            {
                // File.CreateText replaces any existing file at this path. If the path is empty or
                // invalid, the resulting exception escapes Main.
                using (StreamWriter sw = File.CreateText(NomeArquivoExceptions))
                {
                    sw.WriteLine(e.ToString());
                }
            }
        }
    }
}
