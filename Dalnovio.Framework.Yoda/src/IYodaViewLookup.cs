/*
 * Lookup view contract: read or set the current entity, optionally reloading its page.
 */
using System;

namespace Dalnovio.Framework.Yoda
{
    public interface IYodaViewLookup
    {
        Object GetCurrent();
        void SetCurrent(Object a_entity,bool a_reloadPage);
        void Init();
    }
}
