// Stand-in for DevExpress (not served): the component a form drops in to set the look of all bars
// and ribbons: its Controller is the shared default one.
using System.ComponentModel;

namespace DevExpress.XtraBars
{
    public class DefaultBarAndDockingController : Component
    {
        public DefaultBarAndDockingController() { }
        public DefaultBarAndDockingController(IContainer container) { container?.Add(this); }

        public BarAndDockingController Controller => BarAndDockingController.Default;
    }
}
