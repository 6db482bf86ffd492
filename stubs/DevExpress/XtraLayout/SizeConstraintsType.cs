// Stand-in for DevExpress (not served): whether a layout item keeps its own MinSize/MaxSize (Custom).
namespace DevExpress.XtraLayout
{
    public enum SizeConstraintsType { Default, SupportHorzAlignment, Custom }
}
