/*
 * Three CRM integration actions, valued 0 to 2 in order, each captioned with its own name.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.AreaNegocio
{
    public enum AcaoIntegracaoCRM
    {
        [Description("Visualizar")]
        Visualizar,
        [Description("Editar")]
        Editar,
        [Description("EnviarEmail")]
        EnviarEmail
    }
}
