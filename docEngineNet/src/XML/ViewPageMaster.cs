/*
 * A Windows form that hosts a Snap editor and hands it to a master-page controller, which renders
 * into it when the form is built. Ribbon clicks then delegate saving and summary-variable
 * insertion to that same controller.
 */
using DevExpress.Snap;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using docEngineNet.Controller;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
namespace docEngineNet.XML
{
    public partial class ViewPageMaster : Form
    {
        public ViewPageMaster()
        {
            // Must run first, because it creates snapControl, which render receives below.
            this.InitializeComponent();
            this.m_controller = new ControllerDocumentMasterPage();
            this.m_controller.render(this.snapControl);
        }

        private void barButtonItem2_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.m_controller.save();
        }

        private void insertAutoTableOfContentsItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.m_controller.addSummaryVariable();
        }

        /// <summary>
        /// Releases designer components only on explicit disposal, not when called from a
        /// finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components = null;
    }
}
