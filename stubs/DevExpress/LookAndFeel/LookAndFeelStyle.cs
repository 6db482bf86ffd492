// Stand-in for DevExpress (not served): the drawing style a control asks for (kept, not drawn).
namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Skin, UltraFlat }
}
