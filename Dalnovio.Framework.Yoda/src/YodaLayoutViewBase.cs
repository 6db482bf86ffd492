/*
 * Holds a view's header and body group controls along with the layout designer and form assigned
 * to it. CreateComponents builds the two groups and the Draw methods dock them; subclasses
 * override these steps to add their own controls.
 */
using Dalnovio.Framework.TableLayoutControl;
using DevExpress.XtraEditors;
using System.Windows.Forms;

namespace Dalnovio.Framework.Yoda
{
    public class YodaLayoutViewBase : IYodaLayoutView
    {

        public TableLayoutControlDesigner Layout { get; private set; }
        public Form MainForm { get; private set; }

        public GroupControl gc_header { get; set; }

        public GroupControl gc_body { get; set; }
   

        /// <summary>
        /// Depends on CreateComponents having run first, since gc_body is null until then and this
        /// line would throw.
        /// </summary>
        public virtual void DrawHeader()
        {

            this.gc_body.Dock = DockStyle.Fill;

        }

        public virtual void DrawBody()
        {
            this.gc_header.Dock = DockStyle.Top;
        }

        public virtual void CreateComponents()
        {
            gc_body = Framework.TableLayoutControl.LayoutControlComponentDesigner.GroupControl().Create(500);
            gc_header = Framework.TableLayoutControl.LayoutControlComponentDesigner.GroupControl().Create(60);
        }

        public virtual Control GetHeader()
        {
            return this.gc_header;
        }

        public virtual Control GetBody()
        {
            return this.gc_body;
        }

        /// <summary>
        /// Only stores the designer; within this class it is read back solely through the Layout
        /// property.
        /// </summary>
        public void SetLayout(TableLayoutControlDesigner a_layout)
        {
            this.Layout = a_layout;
        }

        public virtual void SetMainForm(Form a_form)
        {
            this.MainForm = a_form;
        }

        public Form GetMainForm()
        {
            return this.MainForm;
        }
       
    }

}
