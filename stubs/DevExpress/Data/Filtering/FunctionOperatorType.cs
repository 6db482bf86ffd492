// Stand-in for DevExpress (not served): the functions a criterion can call.
namespace DevExpress.Data.Filtering
{
    public enum FunctionOperatorType { Upper, Contains }
}
