// Stand-in for DevExpress (not served): how a group joins its criteria.
namespace DevExpress.Data.Filtering
{
    public enum GroupOperatorType { And, Or }
}
