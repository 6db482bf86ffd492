/*
 * Three job modes numbered implicitly from 0; their Description texts count 1 to 3, while their
 * values run 0 to 2.
 */
using System.ComponentModel;
namespace Dalnovio.Framework.Yoda {
    public enum YodaWorkerJobMode : int {
        [Description("Foreground 1")]
        Foreground,

        [Description("Background 2")]
        Background,

        [Description("Permanent 3")]
        Permanent
    }
}
