namespace welbeRo.ServiceRecepcaoEvento {
   
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/RecepcaoEvento", ConfigurationName="ServiceRecepcaoEvento.RecepcaoEventoSoap")]
    public interface RecepcaoEventoSoap {
        
        // CODEGEN: Generating message contract since the wrapper name (nfeRecepcaoEvento) of message nfeRecepcaoEventoRequest does not match the default value (nfeRecepcaoEvento)
        [System.ServiceModel.OperationContractAttribute(Action="http://www.portalfiscal.inf.br/nfe/wsdl/RecepcaoEvento/nfeRecepcaoEvento", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        nfeRecepcaoEventoResponse nfeRecepcaoEvento(nfeRecepcaoEventoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.portalfiscal.inf.br/nfe/wsdl/RecepcaoEvento/nfeRecepcaoEvento", ReplyAction="*")]
        System.Threading.Tasks.Task<nfeRecepcaoEventoResponse> nfeRecepcaoEventoAsync(nfeRecepcaoEventoRequest request);
    }
}
