/*
 * Attachment modules valued 0 to 8 in declaration order, each name prefixed with mda.
 * mdaBemPatrimonial is the default.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.GED
{
    public enum ModuloAnexo
    {
        [Description("Bem Patrimonial")]
        mdaBemPatrimonial,
        [Description("Contrato")]
        mdaContrato,
        [Description("Título")]
        mdaOS_RPS_Titulo,
        [Description("Ordem Serviço")]
        mdaOrdemServico,
        [Description("Requisição de Compra")]
        mdaRequisicaoCompra,
        [Description("Negócio")]
        mdaNegocio,
        [Description("Documento Fiscal")]
        mdaDocumentoFiscal,
        [Description("Estabelecimento")]
        mdaEstabelecimento,
        /// <summary>
        /// mda_ObjetoServico, captioned as equipment, sits at 8. Inserting a member before it would
        /// change its number.
        /// </summary>
        [Description("Equipamento")]
        mda_ObjetoServico
    }
}
