// Stand-in for DevExpress (not served): an appearance kept with an editor button.
namespace DevExpress.Utils
{
    public class SerializableAppearanceObject : AppearanceObject
    {
    }
}
