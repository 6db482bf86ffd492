/*
 * Line kinds of a business document, each with a display caption. The numeric value of each member
 * is its declaration position.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.AreaNegocio
{
    /// <summary>
    /// Values follow declaration order, 0 to 13, and must stay in step with the copy in
    /// Dalnovio.Feature.Negocio.
    /// </summary>
    public enum TipoLinha
    {
        /// <summary>
        /// Appending after ComponenteCancelamento (13) keeps all numbers. Inserting a member before
        /// Capitulo would move Capitulo from 12 to 13 and ComponenteCancelamento from 13 to 14.
        /// </summary>
        [Description("Produto")]
        Produto,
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
        [Description("Componente")]
        Componente,
        [Description("Capítulo")]
        Capitulo,
        [Description("Cancelamento de Componente")]
        ComponenteCancelamento
    }

}
