// Stand-in for DevExpress (not served): an image placed beside a button's text.
namespace DevExpress.XtraEditors
{
    public enum ImageAlignToText { None, LeftTop, LeftCenter, LeftBottom, RightTop, RightCenter, RightBottom, TopLeft, TopCenter, TopRight, BottomLeft, BottomCenter, BottomRight }
}
