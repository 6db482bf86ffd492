/*
 * Proposal statuses valued 0 to 4 in order. A zeroed value reads as EmAberto, and inserting a
 * member renumbers every later one.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.AreaNegocio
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
