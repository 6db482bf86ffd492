/*
 * Paging modes for a browser data source's Init; InfiniteScroll is its default.
 */
namespace Dalnovio.Framework.Yoda
{
    public enum YodaPagingMode
    {
        InfiniteScroll,
        FullScan
    }
}
