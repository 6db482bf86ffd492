/*
 * Proposal item kinds valued 0 to 6 in declaration order. The default is NovoAtivo, captioned as
 * new equipment.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.AreaNegocio
{
    public enum TipoItemProposta
    {
        [Description("Novo equipamento")]
        NovoAtivo,
        [Description("Cancelamento de Ofertas e Componentes de um equipamento")]
        CancelamentoDeAtivo,
        [Description("Serviço Técnico")]
        ServicoTecnico,
        [Description("Adição de Ofertas a um equipamento")]
        AdicaoAUmAtivo,
        [Description("Utilizar ativo do Portfolio")]
        UtilizarAtivoExistente,
        [Description("Provisionamento")]
        Provisionamento,
        /// <summary>
        /// Material is last at 6, so appending after it leaves every earlier number unchanged.
        /// </summary>
        [Description("Material")]
        Material
    }
}
