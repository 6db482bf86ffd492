// Stand-in for DevExpress (not served): the kind of value a FormatInfo's format string applies to.
namespace DevExpress.Utils
{
    public enum FormatType { None, Numeric, DateTime, Custom }
}
