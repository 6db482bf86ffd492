// Stand-in for DevExpress (not served): fonts and colours of the parts of a ribbon. The ribbon
// uses PageHeader (tabs), Item (buttons), Editor (edit items) and PageGroupCaption (group captions).
using DevExpress.Utils;

namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonAppearances
    {
        public AppearanceObject Editor { get; } = new AppearanceObject();
        public AppearanceObject FormCaption { get; } = new AppearanceObject();
        public AppearanceObject Item { get; } = new AppearanceObject();
        public AppearanceObject ItemDescription { get; } = new AppearanceObject();
        public AppearanceObject ItemDescriptionDisabled { get; } = new AppearanceObject();
        public AppearanceObject ItemDescriptionHovered { get; } = new AppearanceObject();
        public AppearanceObject ItemDescriptionPressed { get; } = new AppearanceObject();
        public AppearanceObject ItemDisabled { get; } = new AppearanceObject();
        public AppearanceObject ItemHovered { get; } = new AppearanceObject();
        public AppearanceObject ItemPressed { get; } = new AppearanceObject();
        public AppearanceObject PageCategory { get; } = new AppearanceObject();
        public AppearanceObject PageGroupCaption { get; } = new AppearanceObject();
        public AppearanceObject PageHeader { get; } = new AppearanceObject();
    }
}
