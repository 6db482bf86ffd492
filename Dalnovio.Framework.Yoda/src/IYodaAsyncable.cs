/*
 * Lets an object be switched between synchronous and asynchronous modes and report which one is
 * set.
 */
using System;

namespace Dalnovio.Framework.Yoda
{
    public interface IYodaAsyncable
    {
        void SetAsync(Boolean asynchronous);
        Boolean IsAsynchronous();
    }
}
