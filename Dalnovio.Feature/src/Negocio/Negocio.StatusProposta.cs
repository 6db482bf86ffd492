/*
 * Negocio copy of StatusProposta, matching the AreaNegocio enum member for member from EmAberto 0
 * to Aprovado 4.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.Negocio
{
    public enum StatusProposta
    {
        [Description("Em aberto")]
        EmAberto,
        [Description("Cancelado")]
        Cancelado,
        [Description("Enviado")]
        Enviado,
        [Description("Rejeitado")]
        Rejeitado,
        [Description("Aprovado")]
        Aprovado
    }
}
