/*
 * Sends an event message through a WCF channel. nfeRecepcaoEvento places the caller's nfeCabecMsg
 * in a SOAP header and the XmlNode in the body, then returns the node from the response body.
 * Unlike the distribution client, both contracts are unwrapped, so no operation element surrounds
 * the body.
 */
namespace welbeRo.ServiceRecepcaoEvento {
    
    
    /// <remarks/>
    /// SOAP header of the event service: the author's state code and the layout version.
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/RecepcaoEvento")]
    public partial class nfeCabecMsg {
        
        public string cUF { get; set; }
        
        public string versaoDados { get; set; }
    }
    
    /// <remarks/>
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class nfeRecepcaoEventoRequest {
        
        /// <summary>
        /// The header object is serialized into the SOAP header, and its cUF and versaoDados are
        /// sent exactly as the caller set them.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/RecepcaoEvento")]
        public nfeCabecMsg nfeCabecMsg;
        
        /// <summary>
        /// Because the contract is unwrapped, this node is written directly as the SOAP body's
        /// child.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/RecepcaoEvento", Order=0)]
        public System.Xml.XmlNode nfeDadosMsg;
    }
    
    /// <remarks/>
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class nfeRecepcaoEventoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/RecepcaoEvento", Order=0)]
        public System.Xml.XmlNode nfeRecepcaoEventoResult;
    }
    
    /// <remarks/>
    /// The endpoint comes from the client section of the program's config file.
    public partial class RecepcaoEventoSoapClient : System.ServiceModel.ClientBase<RecepcaoEventoSoap> {
        
        /// <summary>
        /// The header and body are passed through unchecked, and any fault or communication
        /// exception propagates to the caller.
        /// </summary>
        public System.Xml.XmlNode nfeRecepcaoEvento(nfeCabecMsg nfeCabecMsg, System.Xml.XmlNode nfeDadosMsg) {
            nfeRecepcaoEventoRequest request = new nfeRecepcaoEventoRequest();
            request.nfeCabecMsg = nfeCabecMsg;
            request.nfeDadosMsg = nfeDadosMsg;
            return base.Channel.nfeRecepcaoEvento(request).nfeRecepcaoEventoResult;
        }
    }
}
