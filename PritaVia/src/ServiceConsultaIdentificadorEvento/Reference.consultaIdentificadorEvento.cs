namespace PritaVia.ServiceConsultaIdentificadorEvento {
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.esocial.gov.br/servicos/empregador/consulta/identificadores-eventos/v1_0_0", ConfigurationName="ServiceConsultaIdentificadorEvento.ServicoConsultarIdentificadoresEventos")]
    public interface ServicoConsultarIdentificadoresEventos {
        
        // CODEGEN: Generating message contract since the wrapper name (ConsultarIdentificadoresEventosTabelaRequest) of message ConsultarIdentificadoresEventosTabelaRequest does not match the default value (ConsultarIdentificadoresEventosTabela)
        [System.ServiceModel.OperationContractAttribute(Action="http://www.esocial.gov.br/servicos/empregador/consulta/identificadores-eventos/v" +
            "1_0_0/ServicoConsultarIdentificadoresEventos/ConsultarIdentificadoresEventosTabela" +
            "", ReplyAction="http://www.esocial.gov.br/servicos/empregador/consulta/identificadores-eventos/v1_0_" +
            "0/ServicoConsultarIdentificadoresEventos/ConsultarIdentificadoresEventosTabelaRes" +
            "ponse")]
        ConsultarIdentificadoresEventosTabelaResponse ConsultarIdentificadoresEventosTabela(ConsultarIdentificadoresEventosTabelaRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (ConsultarIdentificadoresEventosTabelaRequest) of message ConsultarIdentificadoresEventosTabelaRequest does not match the default value (ConsultarIdentificadoresEventosTabela)
        [System.ServiceModel.OperationContractAttribute(Action="http://www.esocial.gov.br/servicos/empregador/consulta/identificadores-eventos/v" +
            "1_0_0/ServicoConsultarIdentificadoresEventos/ConsultarIdentificadoresEventosTabela" +
            "", ReplyAction="http://www.esocial.gov.br/servicos/empregador/consulta/identificadores-eventos/v1_0_" +
            "0/ServicoConsultarIdentificadoresEventos/ConsultarIdentificadoresEventosTabelaRes" +
            "ponse")]
        System.Threading.Tasks.Task<ConsultarIdentificadoresEventosTabelaResponse> ConsultarIdentificadoresEventosTabelaAsync(ConsultarIdentificadoresEventosTabelaRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (ConsultarIdentificadoresEventosTrabalhadorRequest) of message ConsultarIdentificadoresEventosTrabalhadorRequest does not match the default value (ConsultarIdentificadoresEventosTrabalhador)
        [System.ServiceModel.OperationContractAttribute(Action="http://www.esocial.gov.br/servicos/empregador/consulta/identificadores-eventos/v" +
            "1_0_0/ServicoConsultarIdentificadoresEventos/ConsultarIdentificadoresEventosTraba" +
            "lhador", ReplyAction="http://www.esocial.gov.br/servicos/empregador/consulta/identificadores-eventos/v1_0_" +
            "0/ServicoConsultarIdentificadoresEventos/ConsultarIdentificadoresEventosTraba" +
            "lhadorResponse")]
        ConsultarIdentificadoresEventosTrabalhadorResponse ConsultarIdentificadoresEventosTrabalhador(ConsultarIdentificadoresEventosTrabalhadorRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (ConsultarIdentificadoresEventosTrabalhadorRequest) of message ConsultarIdentificadoresEventosTrabalhadorRequest does not match the default value (ConsultarIdentificadoresEventosTrabalhador)
        [System.ServiceModel.OperationContractAttribute(Action="http://www.esocial.gov.br/servicos/empregador/consulta/identificadores-eventos/v" +
            "1_0_0/ServicoConsultarIdentificadoresEventos/ConsultarIdentificadoresEventosTraba" +
            "lhador", ReplyAction="http://www.esocial.gov.br/servicos/empregador/consulta/identificadores-eventos/v1_0_" +
            "0/ServicoConsultarIdentificadoresEventos/ConsultarIdentificadoresEventosTraba" +
            "lhadorResponse")]
        System.Threading.Tasks.Task<ConsultarIdentificadoresEventosTrabalhadorResponse> ConsultarIdentificadoresEventosTrabalhadorAsync(ConsultarIdentificadoresEventosTrabalhadorRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (ConsultarIdentificadoresEventosEmpregadorRequest) of message ConsultarIdentificadoresEventosEmpregadorRequest does not match the default value (ConsultarIdentificadoresEventosEmpregador)
        [System.ServiceModel.OperationContractAttribute(Action="http://www.esocial.gov.br/servicos/empregador/consulta/identificadores-eventos/v" +
            "1_0_0/ServicoConsultarIdentificadoresEventos/ConsultarIdentificadoresEventosEmpr" +
            "egador", ReplyAction="http://www.esocial.gov.br/servicos/empregador/consulta/identificadores-eventos/v1_0_" +
            "0/ServicoConsultarIdentificadoresEventos/ConsultarIdentificadoresEventosEmpr" +
            "egadorResponse")]
        ConsultarIdentificadoresEventosEmpregadorResponse ConsultarIdentificadoresEventosEmpregador(ConsultarIdentificadoresEventosEmpregadorRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (ConsultarIdentificadoresEventosEmpregadorRequest) of message ConsultarIdentificadoresEventosEmpregadorRequest does not match the default value (ConsultarIdentificadoresEventosEmpregador)
        [System.ServiceModel.OperationContractAttribute(Action="http://www.esocial.gov.br/servicos/empregador/consulta/identificadores-eventos/v" +
            "1_0_0/ServicoConsultarIdentificadoresEventos/ConsultarIdentificadoresEventosEmpr" +
            "egador", ReplyAction="http://www.esocial.gov.br/servicos/empregador/consulta/identificadores-eventos/v1_0_" +
            "0/ServicoConsultarIdentificadoresEventos/ConsultarIdentificadoresEventosEmpr" +
            "egadorResponse")]
        System.Threading.Tasks.Task<ConsultarIdentificadoresEventosEmpregadorResponse> ConsultarIdentificadoresEventosEmpregadorAsync(ConsultarIdentificadoresEventosEmpregadorRequest request);
    }
}
