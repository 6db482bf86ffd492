using System.ComponentModel;

namespace Dalnovio.Framework.Yoda {
    /// <summary>
    /// Kinds of master record. Values are set explicitly, so they can be stored or compared as
    /// integers; keep each number fixed and add new kinds at the end. Cliente is described as
    /// "Responsável Financeiro", so screens reading the Description show that label rather than the
    /// member name. Description attributes hold the accented display text, while member names stay
    /// unaccented.
    /// </summary>
    public enum YodaTipoConjunto
    {
        /// <summary>
        /// Produto
        /// </summary>
        [Description("Produto")]
        Produto = 0,

        /// <summary>
        /// Unidade
        /// </summary>
        [Description("Unidade")]
        Unidade = 1,

        /// <summary>
        /// Combustível
        /// </summary>
        [Description("Combustível")]
        Combustivel = 2,

        /// <summary>
        /// Serviço
        /// </summary>
        [Description("Serviço")]
        Servico = 3,

        /// <summary>
        /// Classificação dos Partícipantes
        /// </summary>
        [Description("Classificação dos Participantes")]
        ClassificacaoParticipantes = 4,

        /// <summary>
        /// Ficha
        /// </summary>
        [Description("Ficha")]
        Ficha = 5,

        /// <summary>
        /// Responsavel Financeiro
        /// </summary>
        [Description("Responsável Financeiro")]
        Cliente = 6,

        /// <summary>
        /// Fornecedor
        /// </summary>
        [Description("Fornecedor")]
        Fornecedor = 7,

        /// <summary>
        /// Transportadora
        /// </summary>
        [Description("Transportadora")]
        Transportadora = 8,

        /// <summary>
        /// Vendedor
        /// </summary>
        [Description("Vendedor")]
        Vendedor = 9,

        /// <summary>
        /// Serviço de Catálago
        /// </summary>
        [Description("Serviço de Catálogo")]
        ServicoCatalogo=10,

        /// <summary>
        /// Modelo de contrato
        /// </summary>
        [Description("Modelo de Contrato")]
        ModeloContrato = 11,

        /// <summary>
        /// Técnico
        /// </summary>
        [Description("Técnico")]
        Tecnico = 12,

        /// <summary>
        /// Rubrica
        /// </summary>
        [Description("Rubrica")]
        Rubrica = 13,

        /// <summary>
        /// Representante Comercial
        /// </summary>
        [Description("Representante Comercial")]
        RepresentanteComercial = 14,

        /// <summary>
        /// Representante Técnico
        /// </summary>
        [Description("Representante Técnico")]
        RepresentanteTecnico = 15,

        /// <summary>
        /// Pessoas Físicas
        /// </summary>
        [Description("Pessoas Físicas")]
        PessoaFisica = 16

    }
}
