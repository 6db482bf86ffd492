/*
 * Declares two enums: ModulosIntegracao, whose members each carry an uppercase Description string,
 * and Sexo, with fixed values 0 and 1.
 */
using System.ComponentModel;

namespace Dalnovio.Common.Utils
{
    public enum ModulosIntegracao
    {
        [Description("CODIGOBARRA")]
        CodigoBarra,
        [Description("ETIQUETA_VOLUME")]
        EtiquetaVolume,
        [Description("EMITIR")]
        Emitir,
        [Description("DANFE")]
        Danfe,
        [Description("CONTRATO")]
        Contrato,
        /// <summary>
        /// The Description text can differ from the member name, as it does here.
        /// </summary>
        [Description("PROPOSTA")]
        Ficha,
        [Description("BOLETO")]
        Boleto,
        [Description("RELATORIOS")]
        RelatorioFaturamento,
        [Description("AF")]
        AF,
        [Description("FOLHAROSTO")]
        FolhaRosto
    }

    public enum Sexo
    {
        Masculino = 0,
        Feminino = 1
    }
}
