/*
 * Calls the NFS-e SOAP service at the address kept in the application settings, one method per
 * operation. Each method hands its header and message strings to SoapHttpClientProtocol.Invoke.
 * Invoke sends them as elements inside a wrapper named after the operation in the tempuri
 * namespace, with the SOAPAction from the attribute. It returns the reply's values as an array
 * whose first item is the reply XML string. Calls share only the inherited client settings, such
 * as Url and Timeout.
 */
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace NFSeWebiss.wsNFSe
{
  /// <summary>
  /// Client of the NFS-e web service (SOAP 1.1, document/literal): each operation takes the header
  /// (cabec) and the message (msg) as XML text and returns the reply XML as text.
  /// </summary>
  [WebServiceBinding(Name = "BasicHttpBinding_INfseServices", Namespace = "http://tempuri.org/")]
  public class NfseServices : SoapHttpClientProtocol
  {
    public NfseServices()
    {
      // The URL is copied from settings here, so a changed setting reaches only instances built
      // afterwards; Url can still be set on an instance.
      this.Url = global::NFSeWebiss.Properties.Settings.Default.NFSeWebiss_wsNFSe_NfseServices;
    }

    /// <summary>
    /// Wrapped style puts cabec and msg as child elements of one RecepcionarLoteRps element, and
    /// Literal sends them without SOAP encoding.
    /// </summary>
    [SoapDocumentMethod("http://tempuri.org/INfseServices/RecepcionarLoteRps", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
    public string RecepcionarLoteRps(string cabec, string msg)
    {
      // Invoke finds this method's SOAP attribute by the name given, so the string must match the
      // C# method name; a SOAP fault arrives as a SoapException.
      return (string)this.Invoke("RecepcionarLoteRps", new object[] { cabec, msg })[0];
    }

    [SoapDocumentMethod("http://tempuri.org/INfseServices/ConsultarSituacaoLoteRps", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
    public string ConsultarSituacaoLoteRps(string cabec, string msg)
    {
      return (string)this.Invoke("ConsultarSituacaoLoteRps", new object[] { cabec, msg })[0];
    }

    [SoapDocumentMethod("http://tempuri.org/INfseServices/ConsultarNfsePorRps", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
    public string ConsultarNfsePorRps(string cabec, string msg)
    {
      return (string)this.Invoke("ConsultarNfsePorRps", new object[] { cabec, msg })[0];
    }

    [SoapDocumentMethod("http://tempuri.org/INfseServices/ConsultarLoteRps", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
    public string ConsultarLoteRps(string cabec, string msg)
    {
      return (string)this.Invoke("ConsultarLoteRps", new object[] { cabec, msg })[0];
    }

    [SoapDocumentMethod("http://tempuri.org/INfseServices/ConsultarNfse", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
    public string ConsultarNfse(string cabec, string msg)
    {
      return (string)this.Invoke("ConsultarNfse", new object[] { cabec, msg })[0];
    }

    [SoapDocumentMethod("http://tempuri.org/INfseServices/CancelarNfse", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
    public string CancelarNfse(string cabec, string msg)
    {
      return (string)this.Invoke("CancelarNfse", new object[] { cabec, msg })[0];
    }
  }
}
