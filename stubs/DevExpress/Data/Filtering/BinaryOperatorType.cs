// Stand-in for DevExpress (not served): the comparison of a binary criterion.
namespace DevExpress.Data.Filtering
{
    public enum BinaryOperatorType { GreaterOrEqual, Less }
}
