/*
 * Returns two fixed paging constants: 100 records per page, 25 as difference.
 */
namespace Dalnovio.Framework.Yoda
{
    public static class YodaUtilInfiniteScroll
    {
        public static int NumberRecordByPage()
        {
            return 100;
        }
        public static int NumberRecordDiffToPaging()
        {
            return 25;
        }
    }
}
