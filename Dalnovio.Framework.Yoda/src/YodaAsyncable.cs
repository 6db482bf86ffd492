/*
 * Stores one asynchronous flag: SetAsync writes it, IsAsynchronous reads it, and subclasses reach
 * it through IsAsync.
 */
using System;

namespace Dalnovio.Framework.Yoda
{
    public class YodaAsyncable : IYodaAsyncable
    {
        protected Boolean IsAsync { get; set; }

        public Boolean IsAsynchronous()
        {
            return IsAsync;
        }

        public void SetAsync(Boolean asynchronous)
        {
            IsAsync = asynchronous;
        }
    }
}
