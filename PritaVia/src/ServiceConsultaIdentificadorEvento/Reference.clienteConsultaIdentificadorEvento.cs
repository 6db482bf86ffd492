/*
 * Defines wrapped request and response message contracts for three eSocial event-identifier
 * queries (employer, table, worker) and a WCF client that calls them. Each client method puts the
 * caller's XElement into a request object and sends it through the channel that ClientBase builds
 * from the endpoint configuration. It then returns the single XElement of the response, so the
 * query and reply XML pass through as elements rather than as typed data. Each request and
 * response type holds only one body field, and a client instance holds only its channel.
 */
namespace PritaVia.ServiceConsultaIdentificadorEvento {
    // The message contracts and the client of the contract in Reference.consultaIdentificadorEvento.cs.
    
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="ConsultarIdentificadoresEventosEmpregadorRequest", WrapperNamespace="http://www.esocial.gov.br/servicos/empregador/consulta/identificadores-eventos/v1_0_0", IsWrapped=true)]
    public partial class ConsultarIdentificadoresEventosEmpregadorRequest {
        
        /// <summary>
        /// No Name is set, so this field's name becomes the body element name inside the wrapper;
        /// renaming the field changes what is sent.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.esocial.gov.br/servicos/empregador/consulta/identificadores-eventos/v1_0_0", Order=0)]
        public System.Xml.Linq.XElement consultaEventosEmpregador;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="ConsultarIdentificadoresEventosEmpregadorResponse", WrapperNamespace="http://www.esocial.gov.br/servicos/empregador/consulta/identificadores-eventos/v1_0_0", IsWrapped=true)]
    public partial class ConsultarIdentificadoresEventosEmpregadorResponse {
        
        /// <summary>
        /// The reply's body element is matched by this field's name in the same namespace.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.esocial.gov.br/servicos/empregador/consulta/identificadores-eventos/v1_0_0", Order=0)]
        public System.Xml.Linq.XElement ConsultarIdentificadoresEventosEmpregadorResult;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="ConsultarIdentificadoresEventosTabelaRequest", WrapperNamespace="http://www.esocial.gov.br/servicos/empregador/consulta/identificadores-eventos/v1_0_0", IsWrapped=true)]
    public partial class ConsultarIdentificadoresEventosTabelaRequest {
        
        /// <summary>
        /// Order=0 makes this the first and only body part inside the wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.esocial.gov.br/servicos/empregador/consulta/identificadores-eventos/v1_0_0", Order=0)]
        public System.Xml.Linq.XElement consultaEventosTabela;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="ConsultarIdentificadoresEventosTabelaResponse", WrapperNamespace="http://www.esocial.gov.br/servicos/empregador/consulta/identificadores-eventos/v1_0_0", IsWrapped=true)]
    public partial class ConsultarIdentificadoresEventosTabelaResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.esocial.gov.br/servicos/empregador/consulta/identificadores-eventos/v1_0_0", Order=0)]
        public System.Xml.Linq.XElement ConsultarIdentificadoresEventosTabelaResult;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="ConsultarIdentificadoresEventosTrabalhadorRequest", WrapperNamespace="http://www.esocial.gov.br/servicos/empregador/consulta/identificadores-eventos/v1_0_0", IsWrapped=true)]
    public partial class ConsultarIdentificadoresEventosTrabalhadorRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.esocial.gov.br/servicos/empregador/consulta/identificadores-eventos/v1_0_0", Order=0)]
        public System.Xml.Linq.XElement consultaEventosTrabalhador;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="ConsultarIdentificadoresEventosTrabalhadorResponse", WrapperNamespace="http://www.esocial.gov.br/servicos/empregador/consulta/identificadores-eventos/v1_0_0", IsWrapped=true)]
    public partial class ConsultarIdentificadoresEventosTrabalhadorResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.esocial.gov.br/servicos/empregador/consulta/identificadores-eventos/v1_0_0", Order=0)]
        public System.Xml.Linq.XElement ConsultarIdentificadoresEventosTrabalhadorResult;
    }
    
    /// <summary>
    /// Having no constructors of its own, the client can be built only with the parameterless one,
    /// which takes the endpoint for the contract from the application configuration.
    /// </summary>
    public class ServicoConsultarIdentificadoresEventosClient : System.ServiceModel.ClientBase<ServicoConsultarIdentificadoresEventos> {
        
        /// <summary>
        /// Wraps the query in its request contract, calls the channel and unwraps the result;
        /// channel exceptions such as faults or timeouts reach the caller.
        /// </summary>
        public System.Xml.Linq.XElement ConsultarIdentificadoresEventosEmpregador(System.Xml.Linq.XElement consultaEventosEmpregador) {
            ConsultarIdentificadoresEventosEmpregadorRequest inValue = new ConsultarIdentificadoresEventosEmpregadorRequest();
            inValue.consultaEventosEmpregador = consultaEventosEmpregador;
            return base.Channel.ConsultarIdentificadoresEventosEmpregador(inValue).ConsultarIdentificadoresEventosEmpregadorResult;
        }
        
        /// <summary>
        /// Here the body element sent is consultaEventosTabela, taken from the request field's
        /// name.
        /// </summary>
        public System.Xml.Linq.XElement ConsultarIdentificadoresEventosTabela(System.Xml.Linq.XElement consultaEventosTabela) {
            ConsultarIdentificadoresEventosTabelaRequest inValue = new ConsultarIdentificadoresEventosTabelaRequest();
            inValue.consultaEventosTabela = consultaEventosTabela;
            return base.Channel.ConsultarIdentificadoresEventosTabela(inValue).ConsultarIdentificadoresEventosTabelaResult;
        }
        
        /// <summary>
        /// Here the body element sent is consultaEventosTrabalhador, taken from the request field's
        /// name.
        /// </summary>
        public System.Xml.Linq.XElement ConsultarIdentificadoresEventosTrabalhador(System.Xml.Linq.XElement consultaEventosTrabalhador) {
            ConsultarIdentificadoresEventosTrabalhadorRequest inValue = new ConsultarIdentificadoresEventosTrabalhadorRequest();
            inValue.consultaEventosTrabalhador = consultaEventosTrabalhador;
            return base.Channel.ConsultarIdentificadoresEventosTrabalhador(inValue).ConsultarIdentificadoresEventosTrabalhadorResult;
        }
    }
}
