using docEngineNet.Controller;
using System.Windows.Forms;

namespace docEngineNet.XML
{
    partial class ViewPageMaster
    {
        private ToolStrip toolStrip;
        private ToolStripButton barButtonItem2;
        private ToolStripButton insertAutoTableOfContentsItem;
        private DevExpress.Snap.SnapControl snapControl;
        private ControllerDocumentMasterPage m_controller;

        /// <summary>
        /// A tool bar (save, insert the table-of-contents marker) over the template editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolStrip = new ToolStrip();
            this.barButtonItem2 = new ToolStripButton();
            this.insertAutoTableOfContentsItem = new ToolStripButton();
            this.snapControl = new DevExpress.Snap.SnapControl();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new ToolStripItem[] { this.barButtonItem2, this.insertAutoTableOfContentsItem });
            this.toolStrip.Name = "toolStrip";
            // 
            // barButtonItem2
            // 
            this.barButtonItem2.Name = "barButtonItem2";
            this.barButtonItem2.Text = "Salvar";
            this.barButtonItem2.Click += (sender, e) => this.barButtonItem2_ItemClick(sender, null);
            // 
            // insertAutoTableOfContentsItem
            // 
            this.insertAutoTableOfContentsItem.Name = "insertAutoTableOfContentsItem";
            this.insertAutoTableOfContentsItem.Text = "Inserir sumário";
            this.insertAutoTableOfContentsItem.Click += (sender, e) => this.insertAutoTableOfContentsItem_ItemClick(sender, null);
            // 
            // snapControl
            // 
            this.snapControl.Dock = DockStyle.Fill;
            this.snapControl.Name = "snapControl";
            // 
            // ViewPageMaster
            // 
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.snapControl);
            this.Controls.Add(this.toolStrip);
            this.Name = "ViewPageMaster";
            this.Text = "Página mestre";
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
