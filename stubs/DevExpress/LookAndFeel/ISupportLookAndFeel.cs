// Stand-in for DevExpress (not served): a control that carries its own skin choice.
namespace DevExpress.LookAndFeel
{
    public interface ISupportLookAndFeel
    {
        UserLookAndFeel LookAndFeel { get; }
        bool IgnoreChildren { get; }
    }
}
