// Stand-in for the municipal NFS-e web service: the SOAP 1.1 endpoint (actions
// http://tempuri.org/INfseServices/<Op>, parameters cabec and msg, reply <Op>Result).
// Own code written from the calls of NFSeWebiss.wsNFSe.NfseServices.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace NfseWebiss.StandIn
{
  public class NfseServer
  {
    static readonly XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
    static readonly XNamespace tempuri = "http://tempuri.org/";

    readonly HttpListener listener = new HttpListener();
    readonly NfseStore store = new NfseStore();

    public string Url { get; private set; }

    public NfseServer(int porta)
    {
      Url = "http://127.0.0.1:" + porta + "/NfseServices.svc";
      listener.Prefixes.Add("http://127.0.0.1:" + porta + "/");
    }

    public void Start()
    {
      listener.Start();
      Thread thread = new Thread(Loop);
      thread.IsBackground = true;
      thread.Start();
    }

    public void Stop()
    {
      listener.Close();
    }

    void Loop()
    {
      while (listener.IsListening)
      {
        HttpListenerContext ctx;
        try { ctx = listener.GetContext(); }
        catch (Exception) { return; }
        Responde(ctx);
      }
    }

    void Responde(HttpListenerContext ctx)
    {
      int status = 200;
      XElement corpo;
      try
      {
        XElement pedido = XDocument.Load(ctx.Request.InputStream).Root.Element(soap + "Body").Elements().First();
        string op = pedido.Name.LocalName;
        string acao = (ctx.Request.Headers["SOAPAction"] ?? "").Trim('"');
        if (pedido.Name.Namespace != tempuri || acao != "http://tempuri.org/INfseServices/" + op)
          throw new InvalidOperationException("Operação desconhecida: " + acao);
        string resultado;
        lock (store)
          resultado = store.Executa(op, (string)pedido.Element(tempuri + "msg"));
        corpo = new XElement(tempuri + (op + "Response"), new XElement(tempuri + (op + "Result"), resultado));
      }
      catch (Exception e)
      {
        status = 500;
        corpo = new XElement(soap + "Fault", new XElement("faultcode", "soap:Client"), new XElement("faultstring", e.Message));
      }
      byte[] bytes = Encoding.UTF8.GetBytes(new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap),
        new XElement(soap + "Body", corpo)).ToString(SaveOptions.DisableFormatting));
      ctx.Response.StatusCode = status;
      ctx.Response.ContentType = "text/xml; charset=utf-8";
      ctx.Response.ContentLength64 = bytes.Length;
      ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
      ctx.Response.Close();
    }
  }
}
