/*
 * Maximized ribbon MDI window whose constructor builds the designer-defined controls.
 */
namespace Dalnovio.Framework.CoreApplication
{
    public partial class CoreApplicationViewLayout : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        public CoreApplicationViewLayout()
        {
            // Designer fields stay null until this call creates them.
            InitializeComponent();
        }
    }
}
