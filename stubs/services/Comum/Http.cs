// Shared by the service stand-ins in stubs/services (CTeWeb, ConsultaCadastro, EsocialReinf),
// compiled into each: the head of an HTTP request read from a stream, text written to one.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace StandIns.Comum
{
    static class Http
    {
        // The lines of a request head up to the blank one; null once the peer has closed.
        public static List<string> LerCabecalho(Stream fluxo)
        {
            var linhas = new List<string>();
            var linha = new StringBuilder();
            for (int b; (b = fluxo.ReadByte()) >= 0; )
            {
                if (b == '\n')
                {
                    if (linha.Length == 0) return linhas;
                    linhas.Add(linha.ToString());
                    linha.Clear();
                }
                else if (b != '\r') linha.Append((char)b);
            }
            return null;
        }

        public static void Escrever(Stream fluxo, string texto)
        {
            var bytes = Encoding.ASCII.GetBytes(texto);
            fluxo.Write(bytes, 0, bytes.Length);
        }
    }
}
