// Stand-in for the municipal NFS-e web service (ABRASF 1.00, SOAP 1.1) that NFSeWebiss calls.
// Own code written from the library's calls. Usage: mono NfseWebiss.StandIn.exe [port] (default 8090).
using System;
using System.Threading;

namespace NfseWebiss.StandIn
{
  public static class Program
  {
    public static void Main(string[] args)
    {
      int porta = args.Length > 0 ? int.Parse(args[0]) : 8090;
      NfseServer server = new NfseServer(porta);
      server.Start();
      Console.WriteLine("NFS-e stand-in: " + server.Url);
      Thread.Sleep(Timeout.Infinite);
    }
  }
}
