using System.ComponentModel;

namespace Dalnovio.Feature.Negocio
{
    /// <summary>
    /// The explicit values run from 0 to 9. Captions are upper case and are shown as written.
    /// </summary>
    public enum TipoLinhaResumo
    {
        [Description("CONTRATO")]
        Contrato = 0,
        [Description("DOCUMENTO FISCAL")]
        DocumentoFiscal = 1,
        [Description("ORDEM DE EXPEDIÇÃO")]
        OrdemDeExpedicao = 2,
        [Description("ORDEM DE SERVIÇO")]
        OrdemDeServiço = 3,
        [Description("TÍTULO ANTECIPADO")]
        TituloAntecipado = 4,
        [Description("TÍTULO 1ª RECORRÊNCIA")]
        Titulo1Recorrencia = 5,
        [Description("VIAGEM")]
        Viagem = 6,
        [Description("NOTA DE ATIVAÇÃO")]
        NotaAtivacao = 7,
        /// <summary>
        /// FichaInformacao = 8; Outros = 9 is the last value. A new line type should take 10 or higher.
        /// </summary>
        [Description("FICHA DE INFORMAÇÃO")]
        FichaInformacao = 8,
        [Description("OUTROS")]
        Outros = 9
    }
}
