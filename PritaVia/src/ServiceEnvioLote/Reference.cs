/*
 * Sends a batch of events, built by the caller as one XML element, to a remote SOAP service
 * through EnviarLoteEventos and returns the service's reply element as it arrives.
 */
namespace PritaVia.ServiceEnvioLote {
    // The service contract and client that WebServiceEnvioLote.enviarLote calls; the binding is in App.config.
    
    
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.esocial.gov.br/servicos/empregador/lote/eventos/envio/v1_1_0", ConfigurationName="ServiceEnvioLote.ServicoEnviarLoteEventos")]
    public interface ServicoEnviarLoteEventos {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.esocial.gov.br/servicos/empregador/lote/eventos/envio/v1_1_0/ServicoEnviarLoteEventos/EnviarLoteEventos", ReplyAction="http://www.esocial.gov.br/servicos/empregador/lote/eventos/envio/v1_1_0/ServicoEnviarLoteEventos/EnviarLoteEventosResponse")]
        System.Xml.Linq.XElement EnviarLoteEventos(System.Xml.Linq.XElement loteEventos);
    }
    
    /// <summary>
    /// With no constructor declared, the client has only the parameterless one, which takes its
    /// endpoint from configuration by the contract's ConfigurationName.
    /// </summary>
    public class ServicoEnviarLoteEventosClient : System.ServiceModel.ClientBase<ServicoEnviarLoteEventos>, ServicoEnviarLoteEventos {
        
        public System.Xml.Linq.XElement EnviarLoteEventos(System.Xml.Linq.XElement loteEventos) {
            return base.Channel.EnviarLoteEventos(loteEventos);
        }
    }
}
