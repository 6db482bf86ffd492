/*
 * Rental setting keys, each member one option, with explicit numbers 1 to 31 plus 204. Because 0
 * is not a member, default(LocacoesConfig) has no name.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.Configuracoes
{
    public enum LocacoesConfig
    {
        /// <summary>
        /// This Description attribute covers only UtilizaPaciente. None of the later members has a
        /// caption.
        /// </summary>
        [Description("LocacoesConfig")]
        UtilizaPaciente = 1,
        FiltraResposavelFinanceiroPorTipoDeNegocio = 2,
        UtilizaPrefixoNumeroSerie = 3,
        UtilizaTabelaDePrecoPorProduto = 4,
        QuantidadeMaximaDeCaracteresNumeroSerie = 5,
        UtilizaImpressaoAF = 6,
        UtilizaEstabelecimentoSolicitante = 7,
        TempoLimiteAtualizacaoExpedicao = 8,
        UtilizaGeracaoPreFatura = 9,
        BloquearNovosPedidosParaInadimplentes = 10,
        BloquearViagemSemVeiculo = 11,
        MostrarDetalhesPainelExpedicao = 12,
        GeraDocumentoCobranca = 13,
        AutoSelectUsuarioEmbarque = 14,
        BloquearAlteracaoEstabelecimentosTriagem = 15,
        NaoSugerirEstoqueDestinoPadraoTriagem = 16,
        UtilizaEquipamentoEstabelecimentoSolicitante = 17,
        MostrarMontagemPainelExpedicao = 18,
        ImpedirRecebimentodeEquipamentoComOSNaoFinalizadaRecepcao = 19,
        FaturarFreteComRPS = 20,
        AlterarTipoValorParaVariavelAposPrazoDeDevolucao = 21,
        UtilizaVendedor = 22,
        ConferenciaAutomatizadaDeInconsistencia = 23,
        GeraCte = 24,
        ConcluirOSAoReceberEquipamentoRecepcao = 25,
        PrazoMinimoDevolucaoObrigatorio = 26,
        PrazoDeLocacaoObrigatorio = 27,
        VincularEquipamentoContratoNaSeparacao = 28,
        UtilizaNomeObra = 29,
        HabilitarIBSCBS = 30,
        PedidoEmailObrigatorio = 31,
        /// <summary>
        /// UtilizaNovaRotina jumps to 204, leaving 32 to 203 unnamed. The next free number after
        /// PedidoEmailObrigatorio is 32.
        /// </summary>
        UtilizaNovaRotina = 204
    }
}
