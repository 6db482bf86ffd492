// Starts the stand-ins of stubs/services/SefazDfe by hand:
//   SefazDfe.exe server.pfx password sefazPort notasPort tenant apikey doc.xml...
// SEFAZ (distribution + events, client certificate required) and the upload API listen on
// 127.0.0.1 (port 0 = a free one); each request is printed; Enter (or end of input) stops them
// and prints the events and uploads kept.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace SefazDfe
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var certificado = new X509Certificate2(args[0], args[1]);
            var recepcao = new RecepcaoEvento();
            var notas = new UploadNotas(args[4], args[5]);
            var sefaz = new ServicosSefaz(new DistribuicaoDFe(args.Skip(6).Select(File.ReadAllText)), recepcao);
            using (var s = new ServidorHttps(certificado, true, int.Parse(args[2]), p => Registrar(p.metodo + " " + p.caminho, sefaz.Tratar(p))))
            using (var n = new ServidorHttps(certificado, false, int.Parse(args[3]), p => Registrar(p.metodo + " " + p.caminho, notas.Tratar(p))))
            {
                Console.WriteLine("SEFAZ DF-e and events: " + s.Endereco + "   upload API: " + n.Endereco);
                Console.ReadLine();
            }
            Console.WriteLine(recepcao.Eventos.Count + " event(s) kept:" + string.Concat(recepcao.Eventos.Select(e => "\n  " + e)));
            Console.WriteLine(notas.Recebidas.Count + " upload(s) kept:" + string.Concat(notas.Recebidas.Select(x => "\n  " + x)));
        }

        private static (int status, string tipo, string corpo) Registrar(string pedido, (int status, string tipo, string corpo) resposta)
        {
            Console.WriteLine(pedido + " -> " + resposta.status + " " + resposta.corpo);
            return resposta;
        }
    }
}
