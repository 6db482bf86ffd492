/*
 * Negocio copy of the line kinds, matching AreaNegocio.TipoLinha member for member from Produto 0
 * to ComponenteCancelamento 13.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.Negocio
{
    public enum TipoLinha
    {
        [Description("Produto")]
        Produto ,
        [Description("Serviço Técnico")]
        ServicoTecnico,
        [Description("Oferta")]
        Oferta,
        [Description("Cancelamento de Oferta")]
        OfertaCancelamento,
        [Description("Oferta - Pacote")]
        OfertaPacote,
        [Description("Comentario")]
        Comentario,
        [Description("Atributo de Catálogo")]
        AtributoDeCatalogo,
        [Description("Separador")]
        Separador,
        [Description("Serviço Especial")]
        ServicoEspecial,
        [Description("Produto Livre")]
        ProdutoLivre,
        [Description("Serviço Técnico Livre")]
        ServicoTecnicoLivre,
        /// <summary>
        /// Componente is 11 and Capitulo is 12 in both enums. Adding a member before these in only
        /// one list would shift its numbers out of line with the other.
        /// </summary>
        [Description("Componente")]
        Componente,
        [Description("Capítulo")]
        Capitulo,
        [Description("Cancelamento de Componente")]
        ComponenteCancelamento
    }

}
