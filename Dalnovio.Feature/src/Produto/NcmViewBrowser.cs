/*
 * Read-only browser for NcmEntity records, captioned "NCM". It adds nothing to its base class
 * beyond the caption.
 */
namespace Dalnovio.Feature.Produto
{
    using System.Windows.Forms;

    using Dalnovio.Common.Utils;
    using Dalnovio.Framework.CoreApplication;
    using Dalnovio.Framework.Yoda;

    public class NcmViewBrowser : YodaViewBrowserReadOnly<NcmEntity>
    {
        public override string GetCaption() => "NCM";
    }

}
