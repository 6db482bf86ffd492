/*
 * Sends a distribution query through a WCF channel. The caller's XElement is placed in a request
 * message contract and sent through the ClientBase channel. The result element is then taken from
 * the response contract. Both contracts are wrapped, so each body sits inside an operation-named
 * element in the portal namespace.
 */
namespace welbeRo.ServiceDistribuicaoDFe {
    
    
    /// <remarks/>
    [System.ServiceModel.MessageContractAttribute(WrapperName="nfeDistDFeInteresse", WrapperNamespace="http://www.portalfiscal.inf.br/nfe/wsdl/NFeDistribuicaoDFe", IsWrapped=true)]
    public partial class nfeDistDFeInteresseRequest {
        
        /// <summary>
        /// This is the only body member, so the caller's element is serialized as the single child
        /// of the wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NFeDistribuicaoDFe", Order=0)]
        public System.Xml.Linq.XElement nfeDadosMsg;
    }
    
    /// <remarks/>
    [System.ServiceModel.MessageContractAttribute(WrapperName="nfeDistDFeInteresseResponse", WrapperNamespace="http://www.portalfiscal.inf.br/nfe/wsdl/NFeDistribuicaoDFe", IsWrapped=true)]
    public partial class nfeDistDFeInteresseResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NFeDistribuicaoDFe", Order=0)]
        public System.Xml.Linq.XElement nfeDistDFeInteresseResult;
    }
    
    /// <remarks/>
    /// The endpoint comes from the client section of the program's config file.
    public partial class NFeDistribuicaoDFeSoapClient : System.ServiceModel.ClientBase<NFeDistribuicaoDFeSoap> {
        
        /// <summary>
        /// Nothing is caught here, so faults and communication errors from the channel reach the
        /// caller.
        /// </summary>
        public System.Xml.Linq.XElement nfeDistDFeInteresse(System.Xml.Linq.XElement nfeDadosMsg) {
            nfeDistDFeInteresseRequest request = new nfeDistDFeInteresseRequest();
            request.nfeDadosMsg = nfeDadosMsg;
            return base.Channel.nfeDistDFeInteresse(request).nfeDistDFeInteresseResult;
        }
    }
}
