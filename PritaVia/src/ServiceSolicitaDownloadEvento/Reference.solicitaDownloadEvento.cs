namespace PritaVia.ServiceSolicitaDownloadEvento {
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.esocial.gov.br/servicos/empregador/download/solicitacao/v1_0_0", ConfigurationName="ServiceSolicitaDownloadEvento.ServicoSolicitarDownloadEventos")]
    public interface ServicoSolicitarDownloadEventos {
        
        // CODEGEN: Generating message contract since the wrapper name (SolicitarDownloadEventosPorIdRequest) of message SolicitarDownloadEventosPorIdRequest does not match the default value (SolicitarDownloadEventosPorId)
        [System.ServiceModel.OperationContractAttribute(Action="http://www.esocial.gov.br/servicos/empregador/download/solicitacao/v1_0_0/Servico" +
            "SolicitarDownloadEventos/SolicitarDownloadEventosPorId", ReplyAction="http://www.esocial.gov.br/servicos/empregador/download/solicitacao/v1_0_0/Se" +
            "rvicoSolicitarDownloadEventos/SolicitarDownloadEventosPorIdResponse")]
        SolicitarDownloadEventosPorIdResponse SolicitarDownloadEventosPorId(SolicitarDownloadEventosPorIdRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (SolicitarDownloadEventosPorIdRequest) of message SolicitarDownloadEventosPorIdRequest does not match the default value (SolicitarDownloadEventosPorId)
        [System.ServiceModel.OperationContractAttribute(Action="http://www.esocial.gov.br/servicos/empregador/download/solicitacao/v1_0_0/Servico" +
            "SolicitarDownloadEventos/SolicitarDownloadEventosPorId", ReplyAction="http://www.esocial.gov.br/servicos/empregador/download/solicitacao/v1_0_0/Se" +
            "rvicoSolicitarDownloadEventos/SolicitarDownloadEventosPorIdResponse")]
        System.Threading.Tasks.Task<SolicitarDownloadEventosPorIdResponse> SolicitarDownloadEventosPorIdAsync(SolicitarDownloadEventosPorIdRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (SolicitarDownloadEventosPorNrReciboRequest) of message SolicitarDownloadEventosPorNrReciboRequest does not match the default value (SolicitarDownloadEventosPorNrRecibo)
        [System.ServiceModel.OperationContractAttribute(Action="http://www.esocial.gov.br/servicos/empregador/download/solicitacao/v1_0_0/Servico" +
            "SolicitarDownloadEventos/SolicitarDownloadEventosPorNrRecibo", ReplyAction="http://www.esocial.gov.br/servicos/empregador/download/solicitacao/v1_0_0/Se" +
            "rvicoSolicitarDownloadEventos/SolicitarDownloadEventosPorNrReciboResponse")]
        SolicitarDownloadEventosPorNrReciboResponse SolicitarDownloadEventosPorNrRecibo(SolicitarDownloadEventosPorNrReciboRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (SolicitarDownloadEventosPorNrReciboRequest) of message SolicitarDownloadEventosPorNrReciboRequest does not match the default value (SolicitarDownloadEventosPorNrRecibo)
        [System.ServiceModel.OperationContractAttribute(Action="http://www.esocial.gov.br/servicos/empregador/download/solicitacao/v1_0_0/Servico" +
            "SolicitarDownloadEventos/SolicitarDownloadEventosPorNrRecibo", ReplyAction="http://www.esocial.gov.br/servicos/empregador/download/solicitacao/v1_0_0/Se" +
            "rvicoSolicitarDownloadEventos/SolicitarDownloadEventosPorNrReciboResponse")]
        System.Threading.Tasks.Task<SolicitarDownloadEventosPorNrReciboResponse> SolicitarDownloadEventosPorNrReciboAsync(SolicitarDownloadEventosPorNrReciboRequest request);
    }
}
