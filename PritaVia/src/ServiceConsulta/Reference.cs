/*
 * Forwards one query to a remote SOAP service: ServicoConsultarLoteEventosClient hands the
 * caller's XML element to the WCF channel and returns the reply's element as it comes back.
 */
namespace PritaVia.ServiceConsulta {
    // The service contract and client that WebServiceConsulta.consultarLote calls; the binding is in App.config.
    
    
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.esocial.gov.br/servicos/empregador/lote/eventos/envio/consulta/retornoProcessamento/v1_1_0", ConfigurationName="ServiceConsulta.ServicoConsultarLoteEventos")]
    public interface ServicoConsultarLoteEventos {
        
        /// <summary>
        /// The Action string is how the service tells which operation is called. The parameter name
        /// consulta and the contract namespace name the element the query travels in, so renaming
        /// either changes the message.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.esocial.gov.br/servicos/empregador/lote/eventos/envio/consulta/retornoProcessamento/v1_1_0/ServicoConsultarLoteEventos/ConsultarLoteEventos", ReplyAction="http://www.esocial.gov.br/servicos/empregador/lote/eventos/envio/consulta/retornoProcessamento/v1_1_0/ServicoConsultarLoteEventos/ConsultarLoteEventosResponse")]
        System.Xml.Linq.XElement ConsultarLoteEventos(System.Xml.Linq.XElement consulta);
    }
    
    public class ServicoConsultarLoteEventosClient : System.ServiceModel.ClientBase<ServicoConsultarLoteEventos>, ServicoConsultarLoteEventos {
        
        public System.Xml.Linq.XElement ConsultarLoteEventos(System.Xml.Linq.XElement consulta) {
            return base.Channel.ConsultarLoteEventos(consulta);
        }
    }
}
