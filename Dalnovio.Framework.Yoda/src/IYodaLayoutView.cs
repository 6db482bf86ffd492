/*
 * Contract for a view's layout: it builds components, draws a header and a body, exposes both as
 * controls, and takes a layout designer and a main form; Runner.Close uses GetMainForm to find the
 * form to close.
 */
using System.Windows.Forms;
using DevExpress.XtraLayout;
using Dalnovio.Framework.TableLayoutControl;

namespace Dalnovio.Framework.Yoda
{
    public interface IYodaLayoutView
    {
        void DrawHeader();
        void DrawBody();
        void CreateComponents();

        Control GetHeader();
        Control GetBody();
        void SetLayout(TableLayoutControlDesigner a_layout);
        void SetMainForm(Form a_form);
        Form GetMainForm();
    }
}
