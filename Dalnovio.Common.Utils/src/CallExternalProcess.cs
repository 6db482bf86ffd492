using System;
using Dalnovio.Common.Utils.source.Miscelania.fileutils;

namespace Dalnovio.Common.Utils
{
    public static class CallExternalProcess
    {
        /// <summary>Retorna o caminho do Executável</summary>
        public static String ApplicationPath
        {
            get
            {
                return AppDomain.CurrentDomain.BaseDirectory.ToString();
            }
        }

        /// <summary>Diretório do arquivo de retorno do ImpCNPJWeb</summary>
        private static readonly String _dir = @"ConsultaCNPJWeb\";

        /// <summary>Codifica a senha que deve ser enviada ao ImpCNPJWeb para ser utilizado na encriptação RSA</summary>
        public static String GetSenhaDoDia()
        {
            Int32 _h;

            // Today's date as ddMMyyyy, read as an integer. For example, 05032024 becomes 5032024,
            // which in hex is "004CC930". If the parse fails, the value is 0.
            _h = Int32.TryParse(DateTime.Now.ToString("ddMMyyyy"), out _h) ? _h : 0;

            return "SENHA_BASE_PLACEHOLDER" + _h.ToString("X8");
        }


        /// <summary>
        /// Chamar o ImpCNPJWeb, e retorna o caminho do arquivo carregado.
        /// </summary>
        /// <param name="a_argument">CNPJ para se procurar no ReceitaWeb</param>
        public static String ImpCNPJWeb(String a_argument)
        {
            Int32 _error;
            const String _accessFile = @"ImpCNPJWeb.exe";
            String _exeFile = ApplicationPath + _accessFile;
            // Quotes are removed from the argument so it stays a single quoted parameter. The
            // output folder is quoted as well, with its trailing backslash doubled so the closing
            // quote still ends the parameter.
            String _args = GetSenhaDoDia() + " \"" + (a_argument ?? String.Empty).Replace("\"", String.Empty) + "\" \"" + Dalnovio.Common.Utils.source.Miscelania.fileutils.FileUtils.TempPath + _dir + "\\\"";

            // This checks the path under the app directory, but with UseShellExecute off the bare
            // FileName below is resolved through the normal search path.
            if (!FileUtils.FileExists(_exeFile))
            {
                throw new ArgumentException("Arquivo '" + _exeFile + "' não encontrado.");
            }

            try
            {
                var _startInfo = new System.Diagnostics.ProcessStartInfo
                {
                    FileName = _accessFile, // Ação a ser executada
                    Arguments = _args, // Passagem dos parâmetros
                    UseShellExecute = false, // Formata a execução
                    CreateNoWindow = true, // Executa sem criar uma janela
                };

                System.Diagnostics.Process _p = new System.Diagnostics.Process();

                _p.StartInfo = _startInfo;
                using (_p)
                {
                    if (!_p.Start())
                    {
                        _error = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
                    }
                    else
                    {
                        _p.WaitForExit();
                        // The exit code is not checked. Success is decided only by whether the
                        // output XML for this argument exists.
                        _error = _p.ExitCode;
                        return FileName(a_argument);
                    }
                }
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                _error = e.NativeErrorCode;
            }

            // This is reached only when starting the process failed; the error code is turned into
            // a message.
            throw new Exception(TrataErro(_error));
        }

        /// <summary>Converte o número do erro em mensagem pertinente.</summary>
        /// <param name="codigo">Código de erro</param>
        private static String TrataErro(Int32 codigo)
        {
            switch (codigo)
            {
                case (0): return "Processo encerrado.";
                case (2): return "Aplicativo não encontrado!";
                case (3): return "Diretório do aplicativo não encontrado!";
                case (5): return "Acesso negado à operação!";
                case (11): return "Formato do aplicativo inválido!";
                default: return string.Format("Erro desconhecido. Código: {0}.", codigo);
            }
        }

        /// <summary>Retorna o nome do arquivo que foi carregado com ImpCNPJWeb</summary>
        /// <param name="file">Nome do arquivo aceito pelo ImpCNPJWeb</param>
        private static String FileName(String @file)
        {
            // The file is named after the raw argument, before quotes are removed. An argument
            // containing quotes therefore looks for a file name that differs from the one passed.
            String _Loadfile = Dalnovio.Common.Utils.source.Miscelania.fileutils.FileUtils.TempPath + _dir + @file + ".xml";

            if (FileUtils.FileExists(_Loadfile))
            {
                return _Loadfile;
            }
            throw new InvalidOperationException("Arquivo '" + _Loadfile + "' não encontrado.");
        }
    }
}
