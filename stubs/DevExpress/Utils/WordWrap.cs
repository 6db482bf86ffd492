// Stand-in for DevExpress (not served): whether a text wraps onto several lines.
namespace DevExpress.Utils
{
    public enum WordWrap { Default, Wrap, NoWrap }
}
