/*
 * A read-only browser of financial classifications in desktop layout, using infinite scrolling and
 * the TreeHide grid mode for its parent-child rows.
 */
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.ClassificacaoFinanceira
{
    public class ClassificacaoFinanceiraViewBrowser : YodaViewBrowserReadOnly<ClassificacaoFinanceiraEntity>
    {
        public override void Prepare()
        {
            // The mode is set before base.Prepare, so it is already in place when the base
            // preparation runs.
            this.SetLayoutMode(YodaViewLayoutMode.Desktop);
            base.Prepare();
        }

        public override string GetCaption()
        {
            return "Classificação Financeira";
        }

        public override YodaPagingMode GetPagingMode()
        {
            return YodaPagingMode.InfiniteScroll;
        }

        public override YodaViewGridMode GetViewGridMode()
        {
            return YodaViewGridMode.TreeHide;
        }
    }
}
