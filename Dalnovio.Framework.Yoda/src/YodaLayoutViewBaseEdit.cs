/*
 * Builds an edit-style view on top of YodaLayoutViewBase by creating its controls and then placing
 * them into the base header and body groups. CreateComponents must run before DrawHeader and
 * DrawBody, since both only add controls that the creation step stored in the properties. The
 * header holds a status label, save, remove, refresh, action and job buttons and a separator
 * inside gc_header_menu. The body holds a hidden "new record" button centred in gc_body_edit. The
 * action drop-down shows pm_action, whose bar manager is bound to the owning form on each click of
 * that button.
 */
using DevExpress.XtraEditors;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using System;
using System.Windows.Forms;
using Dalnovio.Framework.TableLayoutControl;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using System.Drawing;
using DevExpress.XtraTreeList;
using DevExpress.XtraGrid;
using System.Data;
using DevExpress.XtraRichEdit;

namespace Dalnovio.Framework.Yoda
{
    public class YodaLayoutViewBaseEdit : YodaLayoutViewBase
    {
        /// <summary>
        /// Sets the ControlBox flag of MainForm, which controls whether its title bar shows the
        /// control box.
        /// </summary>
        public void ShowControlBox(bool f)
        {
            MainForm.ControlBox = f;
        }
        public LabelControl lc_status { get; private set; }
        public GroupControl gc_header_menu { get; private set; }
        public SimpleButton sb_remove { get; private set; }
        public SimpleButton sb_save { get; private set; }
        public SimpleButton sb_refresh { get; private set; }
        public SimpleButton sb_job { get; private set; }
        public DropDownButton sb_action { get; private set; }
        public SimpleButton sb_new_record { get; private set; }
        public LabelControl lc_separator { get; private set; }
        public BarManager bm_manager { get; set; }
        public delegate void SetProperty(bool b);
        public PopupMenu pm_action { get; set; }
        public GroupControl gc_body_edit { get; private set; }
        /// <summary>
        /// Runs the base header drawing first so gc_header exists, then fills gc_header_menu: the
        /// status label takes the left edge, the buttons and separator dock right, and the finished
        /// menu fills gc_header.
        /// </summary>
        public override void DrawHeader()
        {
            base.DrawHeader();

            LayoutControlComponentDesigner.GroupControl().AddControl(gc_header_menu, lc_status, DockStyle.Left);
            LayoutControlComponentDesigner.GroupControl().AddControl(gc_header_menu, sb_save, DockStyle.Right);
            LayoutControlComponentDesigner.GroupControl().AddControl(gc_header_menu, sb_remove, DockStyle.Right);
            LayoutControlComponentDesigner.GroupControl().AddControl(gc_header_menu, sb_refresh, DockStyle.Right);
            LayoutControlComponentDesigner.GroupControl().AddControl(gc_header_menu, sb_action, DockStyle.Right);
            LayoutControlComponentDesigner.GroupControl().AddControl(gc_header_menu, sb_job, DockStyle.Right);
            LayoutControlComponentDesigner.GroupControl().AddControl(gc_header_menu, lc_separator, DockStyle.Right);

            LayoutControlComponentDesigner.GroupControl().AddControl(gc_header, gc_header_menu, DockStyle.Fill);
        }

        /// <summary>
        /// Adds sb_new_record undocked to gc_body_edit, lets gc_body_edit fill gc_body, and only
        /// then centres the button, because centring needs the button already inside its parent.
        /// </summary>
        public override void DrawBody()
        {
            base.DrawBody();

            LayoutControlComponentDesigner.GroupControl().AddControl(gc_body_edit, sb_new_record, DockStyle.None);

            LayoutControlComponentDesigner.GroupControl().AddControl(gc_body, gc_body_edit, DockStyle.Fill);

            YodaExtensionControl.CenterControlInParent(sb_new_record, gc_body_edit);
        }

        /// <summary>
        /// Returns the base gc_header, not gc_header_menu, so callers get the whole header group.
        /// </summary>
        public override Control GetHeader()
        {
            return gc_header;
        }

        public override Control GetBody()
        {
            return gc_body;
        }

        /// <summary>
        /// Binds bm_manager to MainForm, or to the form that holds gc_header_menu when MainForm is
        /// null; with no form found, the bar manager is left as it is.
        /// </summary>
        private void SyncBarManagerForm() {
            Form form = MainForm;
            if (form == null && gc_header_menu != null) {
                form = gc_header_menu.FindForm();
            }
            if (form == null) return;
            if (bm_manager != null) bm_manager.Form = form;

        }

        /// <summary>
        /// Base components first, then header, then body; DrawHeader and DrawBody depend on
        /// everything created here.
        /// </summary>
        public override void CreateComponents()
        {
            base.CreateComponents();

            CreateComponentsHeader();
            CreateComponentsBody();
        }


        private void CreateComponentsBody()
        {
            gc_body_edit = LayoutControlComponentDesigner.GroupControl().Create();
        }

        private void CreateComponentsHeader()
        {
            // The bar manager must exist before the popup menu, which is created against it.
            bm_manager = LayoutControlComponentDesigner.BarManager().Create();
            pm_action = LayoutControlComponentDesigner.PopupMenu().Create(bm_manager);

            gc_header_menu = LayoutControlComponentDesigner.GroupControl().Create();
            // The header menu starts hidden; this class never makes it visible.
            gc_header_menu.Visible = false;

            /*Demarcador status/botões*/
            lc_separator = LayoutControlComponentDesigner.LabelControl().Create();
            lc_separator.Text = "    ";

            /*Label Alias Status*/
            lc_status = LayoutControlComponentDesigner.LabelControl().Create();
            // Turning auto-size off makes the fixed width of 300 take effect regardless of the
            // label's text.
            lc_status.AutoSizeMode = LabelAutoSizeMode.None;
            lc_status.Width = 300;


            /*Botão Novo Registro*/
            sb_new_record = LayoutControlComponentDesigner.Button().CreateSimpleButton(SimpleSingleton<ResourceImage>.GetInstance().ViewForm().NewButton());
            // Hidden by default; with Anchor set to None it keeps the position that DrawBody gives
            // it by centring.
            sb_new_record.Visible = false;//Default
            sb_new_record.Text = "Novo registro";
            sb_new_record.Width = 150;
            sb_new_record.Anchor = AnchorStyles.None;
            sb_new_record.ImageLocation = DevExpress.XtraEditors.ImageLocation.TopCenter;
            sb_new_record.AllowFocus = false;



            /*Botão Remoção*/
            sb_remove = LayoutControlComponentDesigner.Button().CreateSimpleButton(SimpleSingleton<ResourceImage>.GetInstance().ViewForm().RemoveButton());

            /*Botão Salvar*/
            sb_save = LayoutControlComponentDesigner.Button().CreateSimpleButton(SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Select(), "Salvar");
            sb_save.Width = 100;

            /*Menu de ações*/
            sb_action = LayoutControlComponentDesigner.Button().CreateDropDownButton();
            sb_action.DropDownControl = pm_action;


            sb_save.LookAndFeel.SetSkinStyle("Office 2007 Green");
            // The mask colour works out to RGB 204, 255, 204 (191 + 13, 223 + 32, 191 + 13).
            sb_save.LookAndFeel.SkinMaskColor = Color.FromArgb(191 + 13, 223 + 32, 191 + 13);


            /*Botão Refresh*/
            sb_refresh = LayoutControlComponentDesigner.Button().CreateSimpleButton(SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Refresh());

            // Each click rebinds the bar manager to the current form, so the popup menu works even
            // when MainForm was unset when the components were created.
            sb_action.Click += new EventHandler((sender, e) => SyncBarManagerForm());
            /*Botão de Tarefas*/
            sb_job = LayoutControlComponentDesigner.Button().CreateSimpleButton(SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Job());
        }
    }
}
