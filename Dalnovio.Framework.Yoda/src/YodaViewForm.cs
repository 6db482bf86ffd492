/*
 * A fixed-size, centred dialog form with no control box and no taskbar entry. Setup waits for the
 * Shown event, which fires on first display. At that point it applies the skin, then
 * ConfigureComponents, which formats the form's controls, and then the RegisterEvents hook.
 * Controls built by a subclass constructor therefore exist by the time they are formatted.
 */
using DevExpress.XtraEditors;
using Dalnovio.Framework.TableLayoutControl;
using System;
using System.Windows.Forms;

namespace Dalnovio.Framework.Yoda
{
    public class YodaViewForm : XtraForm
    {
        private void EventViewLoad(object sender, EventArgs e)
        {
            TableLayoutControlStyle.SetSkin(this, true);

            ConfigureComponents();
            RegisterEvents();
        }

        public YodaViewForm() : base()
        {
            InitializeComponent();

            this.Shown += new EventHandler(EventViewLoad);
        }

        protected virtual void ConfigureComponents()
        {
            YodaExtensionControl.Format(this);
        }

        protected virtual void RegisterEvents()
        {

        }

        System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // YodaViewForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(331, 222);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "YodaViewForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "YodaView";
            this.ResumeLayout(false);

        }
    }
}
