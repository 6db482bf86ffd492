// Stand-in for DevExpress (not served): the kinds of input mask an editor can apply.
namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, Simple, Regular, RegEx, DateTime, DateTimeAdvancingCaret, Numeric, Custom }
}
