// Stand-in for DevExpress (not served): the component that names the program's default skin.
// Skins are DevExpress artwork and are not drawn: the choice is kept while controls keep the
// WinForms look.
using System.ComponentModel;

namespace DevExpress.LookAndFeel
{
    public class DefaultLookAndFeel : Component
    {
        public DefaultLookAndFeel() { }
        public DefaultLookAndFeel(IContainer container) { container?.Add(this); }

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }
}
