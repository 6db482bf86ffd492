// Stand-in for DevExpress (not served): how a LabelControl sizes to its text.
namespace DevExpress.XtraEditors
{
    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }
}
