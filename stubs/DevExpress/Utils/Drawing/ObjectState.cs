// Stand-in for DevExpress (not served): the state an element is drawn in (under the mouse: Hot).
namespace DevExpress.Utils.Drawing
{
    public enum ObjectState { Normal, Hot, Pressed }
}
