/*
 * Seven worker states numbered implicitly from 0 in declared order, so Running is 0 and
 * WaitingExternalAction is 6; inserting a member shifts every later value.
 */
using System;
using System.ComponentModel;

namespace Dalnovio.Framework.Yoda {
    public enum YodaWorkerState : int {
        [Description("Running")]
        Running,
        [Description("Waiting")]
        Waiting,
        [Description("Waiting internal action")]
        WaitingInternalAction,
        [Description("Completed")]
        Completed,
        [Description("Stoped")]
        Stoped,
        [Description("Canceled")]
        Canceled,
        [Description("Waiting External Action")]
        WaitingExternalAction
    }
}
