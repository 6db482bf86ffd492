namespace PritaVia.ServiceSolicitaDownloadEvento {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SolicitarDownloadEventosPorId", WrapperNamespace="http://sped.rfb.gov.br/", IsWrapped=true)]
    public partial class SolicitarDownloadEventosPorIdRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sped.rfb.gov.br/", Order=0)]
        public SolicitarDownloadEventosPorIdRequestBody Body;
        
        public SolicitarDownloadEventosPorIdRequest() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2612.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://sped.rfb.gov.br/")]
    public partial class SolicitarDownloadEventosPorIdRequestBody {
        
        [System.Xml.Serialization.XmlAnyElementAttribute(Order=0)]
        public System.Xml.Linq.XElement solicitacao;
        
        public SolicitarDownloadEventosPorIdRequestBody() {
        }

        public SolicitarDownloadEventosPorIdRequestBody(System.Xml.Linq.XElement solicitacao) {
            this.solicitacao = solicitacao;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SolicitarDownloadEventosPorIdResponse", WrapperNamespace="http://sped.rfb.gov.br/", IsWrapped=true)]
    public partial class SolicitarDownloadEventosPorIdResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sped.rfb.gov.br/", Order=0)]
        public SolicitarDownloadEventosPorIdResponseBody Body;
        
        public SolicitarDownloadEventosPorIdResponse() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2612.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://sped.rfb.gov.br/")]
    public partial class SolicitarDownloadEventosPorIdResponseBody {
        
        [System.Xml.Serialization.XmlAnyElementAttribute(Order=0)]
        public System.Xml.Linq.XElement SolicitarDownloadEventosPorIdResult;
        
        public SolicitarDownloadEventosPorIdResponseBody() {
        }

        public SolicitarDownloadEventosPorIdResponseBody(System.Xml.Linq.XElement SolicitarDownloadEventosPorIdResult) {
            this.SolicitarDownloadEventosPorIdResult = SolicitarDownloadEventosPorIdResult;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SolicitarDownloadEventosPorNrRecibo", WrapperNamespace="http://sped.rfb.gov.br/", IsWrapped=true)]
    public partial class SolicitarDownloadEventosPorNrReciboRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sped.rfb.gov.br/", Order=0)]
        public SolicitarDownloadEventosPorNrReciboRequestBody Body;
        
        public SolicitarDownloadEventosPorNrReciboRequest() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2612.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://sped.rfb.gov.br/")]
    public partial class SolicitarDownloadEventosPorNrReciboRequestBody {
        
        [System.Xml.Serialization.XmlAnyElementAttribute(Order=0)]
        public System.Xml.Linq.XElement solicitacao;
        
        public SolicitarDownloadEventosPorNrReciboRequestBody() {
        }

        public SolicitarDownloadEventosPorNrReciboRequestBody(System.Xml.Linq.XElement solicitacao) {
            this.solicitacao = solicitacao;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SolicitarDownloadEventosPorNrReciboResponse", WrapperNamespace="http://sped.rfb.gov.br/", IsWrapped=true)]
    public partial class SolicitarDownloadEventosPorNrReciboResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://sped.rfb.gov.br/", Order=0)]
        public SolicitarDownloadEventosPorNrReciboResponseBody Body;
        
        public SolicitarDownloadEventosPorNrReciboResponse() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2612.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://sped.rfb.gov.br/")]
    public partial class SolicitarDownloadEventosPorNrReciboResponseBody {
        
        [System.Xml.Serialization.XmlAnyElementAttribute(Order=0)]
        public System.Xml.Linq.XElement SolicitarDownloadEventosPorNrReciboResult;
        
        public SolicitarDownloadEventosPorNrReciboResponseBody() {
        }

        public SolicitarDownloadEventosPorNrReciboResponseBody(System.Xml.Linq.XElement SolicitarDownloadEventosPorNrReciboResult) {
            this.SolicitarDownloadEventosPorNrReciboResult = SolicitarDownloadEventosPorNrReciboResult;
        }
    }
    
    // This older copy of the contract stays out of the build: ServicoSolicitarDownloadEventos is
    // built from Reference.solicitaDownloadEvento.cs, which carries the service contract attributes.
#if false
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://sped.rfb.gov.br/", ConfigurationName="ServiceSolicitaDownloadEvento.ServicoSolicitarDownloadEventos")]
    public interface ServicoSolicitarDownloadEventos {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://sped.rfb.gov.br/SolicitarDownloadEventosPorId", ReplyAction="http://sped.rfb.gov.br/ServicoSolicitarDownloadEventos/SolicitarDownloadEventosPorIdR" +
            "esponse")]
        SolicitarDownloadEventosPorIdResponse SolicitarDownloadEventosPorId(SolicitarDownloadEventosPorIdRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://sped.rfb.gov.br/SolicitarDownloadEventosPorId", ReplyAction="http://sped.rfb.gov.br/ServicoSolicitarDownloadEventos/SolicitarDownloadEventosPorIdR" +
            "esponse")]
        System.Threading.Tasks.Task<SolicitarDownloadEventosPorIdResponse> SolicitarDownloadEventosPorIdAsync(SolicitarDownloadEventosPorIdRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://sped.rfb.gov.br/SolicitarDownloadEventosPorNrRecibo", ReplyAction="http://sped.rfb.gov.br/ServicoSolicitarDownloadEventos/SolicitarDownloadEventosPorNrR" +
            "eciboResponse")]
        SolicitarDownloadEventosPorNrReciboResponse SolicitarDownloadEventosPorNrRecibo(SolicitarDownloadEventosPorNrReciboRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://sped.rfb.gov.br/SolicitarDownloadEventosPorNrRecibo", ReplyAction="http://sped.rfb.gov.br/ServicoSolicitarDownloadEventos/SolicitarDownloadEventosPorNrR" +
            "eciboResponse")]
        System.Threading.Tasks.Task<SolicitarDownloadEventosPorNrReciboResponse> SolicitarDownloadEventosPorNrReciboAsync(SolicitarDownloadEventosPorNrReciboRequest request);
    }
#endif
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface ServicoSolicitarDownloadEventosChannel : ServicoSolicitarDownloadEventos, System.ServiceModel.IClientChannel {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ServicoSolicitarDownloadEventosClient : System.ServiceModel.ClientBase<ServicoSolicitarDownloadEventos>, ServicoSolicitarDownloadEventos {
        
        public ServicoSolicitarDownloadEventosClient() {
        }
        
        public ServicoSolicitarDownloadEventosClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ServicoSolicitarDownloadEventosClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ServicoSolicitarDownloadEventosClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ServicoSolicitarDownloadEventosClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SolicitarDownloadEventosPorIdResponse ServicoSolicitarDownloadEventos.SolicitarDownloadEventosPorId(SolicitarDownloadEventosPorIdRequest request) {
            return base.Channel.SolicitarDownloadEventosPorId(request);
        }

        public System.Xml.Linq.XElement SolicitarDownloadEventosPorId(System.Xml.Linq.XElement solicitacao) {
            PritaVia.ServiceSolicitaDownloadEvento.SolicitarDownloadEventosPorIdRequest inValue = new PritaVia.ServiceSolicitaDownloadEvento.SolicitarDownloadEventosPorIdRequest();
            inValue.Body = new PritaVia.ServiceSolicitaDownloadEvento.SolicitarDownloadEventosPorIdRequestBody();
            inValue.Body.solicitacao = solicitacao;
            PritaVia.ServiceSolicitaDownloadEvento.SolicitarDownloadEventosPorIdResponse retVal = ((PritaVia.ServiceSolicitaDownloadEvento.ServicoSolicitarDownloadEventos)(this)).SolicitarDownloadEventosPorId(inValue);
            return retVal.Body.SolicitarDownloadEventosPorIdResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SolicitarDownloadEventosPorIdResponse> ServicoSolicitarDownloadEventos.SolicitarDownloadEventosPorIdAsync(SolicitarDownloadEventosPorIdRequest request) {
            return base.Channel.SolicitarDownloadEventosPorIdAsync(request);
        }
        
        public System.Threading.Tasks.Task<SolicitarDownloadEventosPorIdResponse> SolicitarDownloadEventosPorIdAsync(System.Xml.Linq.XElement solicitacao) {
            PritaVia.ServiceSolicitaDownloadEvento.SolicitarDownloadEventosPorIdRequest inValue = new PritaVia.ServiceSolicitaDownloadEvento.SolicitarDownloadEventosPorIdRequest();
            inValue.Body = new PritaVia.ServiceSolicitaDownloadEvento.SolicitarDownloadEventosPorIdRequestBody();
            inValue.Body.solicitacao = solicitacao;
            return ((PritaVia.ServiceSolicitaDownloadEvento.ServicoSolicitarDownloadEventos)(this)).SolicitarDownloadEventosPorIdAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SolicitarDownloadEventosPorNrReciboResponse ServicoSolicitarDownloadEventos.SolicitarDownloadEventosPorNrRecibo(SolicitarDownloadEventosPorNrReciboRequest request) {
            return base.Channel.SolicitarDownloadEventosPorNrRecibo(request);
        }

        public System.Xml.Linq.XElement SolicitarDownloadEventosPorNrRecibo(System.Xml.Linq.XElement solicitacao) {
            PritaVia.ServiceSolicitaDownloadEvento.SolicitarDownloadEventosPorNrReciboRequest inValue = new PritaVia.ServiceSolicitaDownloadEvento.SolicitarDownloadEventosPorNrReciboRequest();
            inValue.Body = new PritaVia.ServiceSolicitaDownloadEvento.SolicitarDownloadEventosPorNrReciboRequestBody();
            inValue.Body.solicitacao = solicitacao;
            PritaVia.ServiceSolicitaDownloadEvento.SolicitarDownloadEventosPorNrReciboResponse retVal = ((PritaVia.ServiceSolicitaDownloadEvento.ServicoSolicitarDownloadEventos)(this)).SolicitarDownloadEventosPorNrRecibo(inValue);
            return retVal.Body.SolicitarDownloadEventosPorNrReciboResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SolicitarDownloadEventosPorNrReciboResponse> ServicoSolicitarDownloadEventos.SolicitarDownloadEventosPorNrReciboAsync(SolicitarDownloadEventosPorNrReciboRequest request) {
            return base.Channel.SolicitarDownloadEventosPorNrReciboAsync(request);
        }
        
        public System.Threading.Tasks.Task<SolicitarDownloadEventosPorNrReciboResponse> SolicitarDownloadEventosPorNrReciboAsync(System.Xml.Linq.XElement solicitacao) {
            PritaVia.ServiceSolicitaDownloadEvento.SolicitarDownloadEventosPorNrReciboRequest inValue = new PritaVia.ServiceSolicitaDownloadEvento.SolicitarDownloadEventosPorNrReciboRequest();
            inValue.Body = new PritaVia.ServiceSolicitaDownloadEvento.SolicitarDownloadEventosPorNrReciboRequestBody();
            inValue.Body.solicitacao = solicitacao;
            return ((PritaVia.ServiceSolicitaDownloadEvento.ServicoSolicitarDownloadEventos)(this)).SolicitarDownloadEventosPorNrReciboAsync(inValue);
        }
    }
}
