/*
 * Lists, for a browser view running synchronously, the queued jobs whose owner is one given
 * context object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnovio.Common.Utils;

namespace Dalnovio.Framework.Yoda
{
    public class YodaViewBrowserJob : YodaViewBrowserCache<YodaWorker>
    {
        private Object Context { get; set; }

        private List<YodaWorker> Cache { get; set; }

        public YodaViewBrowserJob(Object a_context)
        {
            this.Context = a_context;
            this.SetAsync(false);
            // A snapshot filtered by reference equality on ContextOwner, so workers queued after
            // construction do not appear.
            this.Cache = SimpleSingleton<YodaWorkerManager>.GetInstance().Workers.Where(x => x.ContextOwner == this.Context).ToList();
        }

        public override string GetCaption()
        {
            return "Fila de processamento de Jobs";
        }

        public override List<YodaWorker> GetCache()
        {
            return this.Cache;
        }
    }
}
