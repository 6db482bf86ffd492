/*
 * Asks a remote SOAP service for consolidated information: ConsultasReinfClient passes its three
 * arguments through the WCF channel and returns the reply as one XML element.
 */
namespace PritaVia.ServiceConsultaREINF {
    // The service contract and client that WebServiceEnvioLote.ConsultaReciboREINF calls; the binding is in App.config.
    
    
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://sped.fazenda.gov.br/", ConfigurationName="ServiceConsultaREINF.ConsultasReinf")]
    public interface ConsultasReinf {
        
        /// <summary>
        /// Each parameter travels as an element of the same name inside the operation's wrapper, in
        /// the contract namespace, so renaming a parameter changes what the service receives.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://sped.fazenda.gov.br/ConsultasReinf/ConsultaInformacoesConsolidadas", ReplyAction="http://sped.fazenda.gov.br/ConsultasReinf/ConsultaInformacoesConsolidadasResponse")]
        System.Xml.Linq.XElement ConsultaInformacoesConsolidadas(byte tipoInscricaoContribuinte, string numeroInscricaoContribuinte, string numeroProtocoloFechamento);
    }
    
    public class ConsultasReinfClient : System.ServiceModel.ClientBase<ConsultasReinf>, ConsultasReinf {
        
        public System.Xml.Linq.XElement ConsultaInformacoesConsolidadas(byte tipoInscricaoContribuinte, string numeroInscricaoContribuinte, string numeroProtocoloFechamento) {
            return base.Channel.ConsultaInformacoesConsolidadas(tipoInscricaoContribuinte, numeroInscricaoContribuinte, numeroProtocoloFechamento);
        }
    }
}
