/*
 * Read-only browser for TipoFollowupEntity records under the caption "Tipo de FollowUp"; all of
 * its behavior is inherited.
 */
using Dalnovio.API;
using Dalnovio.Framework.Yoda;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Followup
{
    public class TipoFollowupViewBrowser : YodaViewBrowserReadOnly<TipoFollowupEntity>
    {
        public override string GetCaption()
        {
            return "Tipo de FollowUp";
        }

        
    }
}
