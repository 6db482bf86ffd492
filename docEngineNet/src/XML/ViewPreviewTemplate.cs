/*
 * A form whose constructor builds a docked SnapControl and hands it to
 * ControllerDocumentPreviewTemplate to render into.
 */
using docEngineNet.Controller;
using System.Windows.Forms;

namespace docEngineNet.XML
{
    /// <summary>
    /// Shows the XML files of the filepath parameter rendered on their page-master template,
    /// read-only.
    /// </summary>
    public class ViewPreviewTemplate : Form
    {
        private DevExpress.Snap.SnapControl snapControl;

        public ViewPreviewTemplate()
        {
            this.InitializeComponent();
            // Rendering runs after InitializeComponent, which creates snapControl.
            new ControllerDocumentPreviewTemplate().render(this.snapControl);
        }

        private void InitializeComponent()
        {
            this.snapControl = new DevExpress.Snap.SnapControl();
            this.SuspendLayout();
            this.snapControl.Dock = DockStyle.Fill;
            this.snapControl.Name = "snapControl";
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.snapControl);
            this.Name = "ViewPreviewTemplate";
            this.Text = "Visualizar documento";
            this.ResumeLayout(false);
        }
    }
}
