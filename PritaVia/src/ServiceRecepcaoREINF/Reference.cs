/*
 * Delivers a batch of events as one XML element to a remote SOAP service through
 * ReceberLoteEventos and returns its reply element.
 */
namespace PritaVia.ServiceRecepcaoREINF {
    // The service contract and client that WebServiceEnvioLote.enviarLoteREINF calls; the binding is in App.config.
    
    
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://sped.fazenda.gov.br/", ConfigurationName="ServiceRecepcaoREINF.RecepcaoLoteReinf")]
    public interface RecepcaoLoteReinf {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://sped.fazenda.gov.br/RecepcaoLoteReinf/ReceberLoteEventos", ReplyAction="http://sped.fazenda.gov.br/RecepcaoLoteReinf/ReceberLoteEventosResponse")]
        System.Xml.Linq.XElement ReceberLoteEventos(System.Xml.Linq.XElement loteEventos);
    }
    
    public class RecepcaoLoteReinfClient : System.ServiceModel.ClientBase<RecepcaoLoteReinf>, RecepcaoLoteReinf {
        
        public System.Xml.Linq.XElement ReceberLoteEventos(System.Xml.Linq.XElement loteEventos) {
            // The channel opens on the first call; a SOAP fault or a transport error reaches the
            // caller as an exception, not as a reply element.
            return base.Channel.ReceberLoteEventos(loteEventos);
        }
    }
}
