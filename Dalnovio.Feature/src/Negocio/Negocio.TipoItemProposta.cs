/*
 * Negocio copy of TipoItemProposta with the same seven members valued 0 to 6 and the same
 * captions.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.Negocio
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
        /// Material is 6 both here and in AreaNegocio, so a value cast from one enum to the other
        /// keeps its member.
        /// </summary>
        [Description("Material")]
        Material
    }
}
