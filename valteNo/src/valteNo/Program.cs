/*
 * Runs one CommandConsultaDCTFWeb with the raw arguments and writes its JSON result to the file
 * named by output, or to the console when none is given. Construction failures and empty results
 * become a statuscode 1 response, so there is a result to write.
 */
using System;
using System.IO;
using System.Collections.Concurrent;
using Newtonsoft.Json;

namespace valteNo
{
    class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            // Garante que o JSON de resposta seja gravado no arquivo informado em
            // output: mesmo se o uso da API falhar (ex.: certificado), evitando que
            // o chamador nao encontre o arquivo de resposta.
            string outputFile = "";
            // The first output argument wins, matching the first-wins rule of the command's own
            // argument parsing.
            foreach (string param in args)
            {
                string[] content = param.Split(new char[] { ':' }, 2);
                if (content.Length == 2 && content[0].ToLower() == "output")
                {
                    outputFile = content[1].Replace("\"", "");
                    break;
                }
            }

            string result;
            try
            {
                CommandConsultaDCTFWeb command = new CommandConsultaDCTFWeb(args);
                result = command.execute();
            }
            catch (Exception ex)
            {
                result = JsonConvert.SerializeObject(new ExecutionResponse(1,
                         "Etapa 'inicializacao': " + ex.GetType().Name + " - " + ex.Message));
            }

            // "null" is what serializing a null object yields.
            if (string.IsNullOrEmpty(result) || result == "null")
            {
                result = JsonConvert.SerializeObject(new ExecutionResponse(1,
                         "O comando terminou sem produzir resposta."));
            }

            try
            {
                if (outputFile != "")
                {
                    File.WriteAllText(outputFile, result);
                }
                else
                {
                    Console.WriteLine(result);
                }
            }
            catch (Exception)
            {
                // The exit code reflects only whether the result could be written; a failed
                // command still exits with 0 and reports statuscode 1 in its JSON.
                return 1;
            }
            return 0;
        }
    }
}
