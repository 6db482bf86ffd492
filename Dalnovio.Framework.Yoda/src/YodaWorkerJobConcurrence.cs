/*
 * Two concurrency options numbered implicitly, so Exclusive is 0 and NoExclusive is 1.
 */
using System.ComponentModel;
namespace Dalnovio.Framework.Yoda {
    public enum YodaWorkerJobConcurrence : int {
        [Description("Exclusive")]
        Exclusive,
        [Description("No Exclusive")]
        NoExclusive
    }
}
