/*
 * Day periods valued 0 to 3. Integral is the default and is captioned as business hours.
 */
using System.ComponentModel;

namespace Dalnovio.Feature.Negocio
{
    public enum Periodo
    {
        [Description("Horário Comercial")]
        Integral,
        [Description("Manhã")]
        Manha,
        [Description("Tarde")]
        Tarde,
        [Description("Noite")]
        Noite
    }
}
