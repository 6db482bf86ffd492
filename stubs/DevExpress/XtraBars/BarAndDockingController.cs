// Stand-in for DevExpress (not served): the look of bars and ribbons. Default is the one every
// ribbon of the program follows.
using System.ComponentModel;
using DevExpress.LookAndFeel;
using DevExpress.XtraBars.Ribbon;

namespace DevExpress.XtraBars
{
    public class BarAndDockingController : Component, ISupportInitialize
    {
        public static BarAndDockingController Default { get; } = new BarAndDockingController();

        public RibbonAppearances AppearancesRibbon { get; } = new RibbonAppearances();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public BarManagerProperties PropertiesBar { get; } = new BarManagerProperties();

        public void BeginInit() { }
        public void EndInit() { }
    }
}
