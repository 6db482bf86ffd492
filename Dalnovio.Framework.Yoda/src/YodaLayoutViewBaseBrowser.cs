/*
 * Assembles a browse screen with a header of search box, action buttons and drop-down menus. Its
 * body holds an alert area, a hidden "no data" label and either a wrapped control or a grid.
 * CreateComponents builds every control and stores it in the properties, and DrawHeader and
 * DrawBody then nest those same instances into group controls, so creation must come first or the
 * draw calls pass nulls. Three bar managers back the three popup menus, and clicks on the
 * drop-down buttons point them at the hosting form.
 */
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.TableLayoutControl;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;

namespace Dalnovio.Framework.Yoda
{
    public class YodaLayoutViewBaseBrowser : YodaLayoutViewBase
    {
        public DevExpress.XtraEditors.ButtonEdit be_search { get; private set; }

        public DevExpress.XtraEditors.SimpleButton sb_refresh { get; private set; }

        public DevExpress.XtraEditors.DropDownButton sb_action { get; private set; }

        public DevExpress.XtraEditors.SimpleButton sb_select { get; private set; }

        //Ações
        public DevExpress.XtraEditors.DropDownButton sb_extra { get; set; }

        public DevExpress.XtraEditors.DropDownButton sb_desprocessa { get; set; }

        /// <summary>
        /// Each popup menu gets its own bar manager; the three stay private and are touched after
        /// creation only by SyncBarManagersForm.
        /// </summary>
        private DevExpress.XtraBars.BarManager bm_manager_extra { get; set; }

        private DevExpress.XtraBars.BarManager bm_manager_desprocessa { get; set; }

        public DevExpress.XtraBars.PopupMenu pm_action_extra { get; private set; }

        public DevExpress.XtraBars.PopupMenu pm_action_desprocessa { get; private set; }

        public DevExpress.XtraEditors.SimpleButton sb_new_record { get; private set; }

        public DevExpress.XtraEditors.SimpleButton sb_alter_record { get; set; }

        public DevExpress.XtraEditors.SimpleButton sb_remove_record { get; private set; }

        public DevExpress.XtraEditors.SimpleButton sb_export { get; private set; }

        //Eventos
        public DevExpress.XtraEditors.HyperLinkEdit hl_alert { get; private set; }

        public DevExpress.XtraBars.PopupMenu pm_action { get; private set; }

        public DevExpress.XtraEditors.LabelControl lc_separator { get; private set; }

        public DevExpress.XtraEditors.GroupControl gc_header_container { get; private set; }

        public DevExpress.XtraEditors.GroupControl gc_header_menu { get; private set; }

        public DevExpress.XtraEditors.GroupControl gc_body_alert { get; private set; }

        private DevExpress.XtraBars.BarManager bm_manager { get; set; }

        public DevExpress.XtraEditors.LabelControl lc_message_data { get; private set; }

        //Body

        public DevExpress.XtraEditors.GroupControl gc_body_container { get; private set; }

        /// <summary>
        /// Set only by the wrapper constructor; while it is null, DrawBody places gridcontrol in
        /// the body instead.
        /// </summary>
        public IYodaControlWrapper ControlWrapper { get; private set; }

        /// <summary>
        /// Set only by the grid constructor, so it stays null for a wrapper-built view and DrawBody
        /// ignores it there.
        /// </summary>
        public GridControl gridcontrol { get; private set; }

        /// <summary>
        /// Neither constructor builds controls; CreateComponents must still be called before
        /// drawing.
        /// </summary>
        public YodaLayoutViewBaseBrowser(IYodaControlWrapper a_wrapper)
        {
            this.ControlWrapper = a_wrapper;
        }

        public YodaLayoutViewBaseBrowser(GridControl grid)
        {
            this.gridcontrol = grid;
        }
        /// <summary>
        /// Binds every created bar manager to the form hosting the view. MainForm is used when
        /// SetMainForm has been called; otherwise the form is found by walking up from the header
        /// menu, which only succeeds once the header sits on a form. If no form is found, the
        /// managers are left as they are, and any manager not yet created is skipped.
        /// </summary>
        private void SyncBarManagersForm()
        {
            // tenta achar o Form pelo main form, senão pelo menu header
            var form = this.MainForm;
            if (form == null && this.gc_header_menu != null) form = this.gc_header_menu.FindForm();
            if (form == null)
                return;

            if (bm_manager != null)
            {
                bm_manager.Form = form;
            }

            if (bm_manager_extra != null)
            {
                bm_manager_extra.Form = form;
            }

            if (bm_manager_desprocessa != null)
            {
                bm_manager_desprocessa.Form = form;
            }
        }
        /// <summary>
        /// Docks a caller's button into the header menu strip, ignoring null. gc_header_menu must
        /// already exist, so this belongs after CreateComponents.
        /// </summary>
        public void AddExtraButton(DevExpress.XtraEditors.SimpleButton sb)
        {
            if (sb != null)
                LayoutControlComponentDesigner
                        .GroupControl()
                        .AddControl(gc_header_menu, sb, DockStyle.Left);
        }
        /// <summary>
        /// Runs the base docking first, then fills the alert group with the hyperlink and docks
        /// each toolbar control to the left in the menu strip. The order of these calls decides
        /// where each left-docked control lands, so reordering them rearranges the toolbar.
        /// </summary>
        public override void DrawHeader()
        {
            base.DrawHeader();

            LayoutControlComponentDesigner.GroupControl().AddControl(gc_body_alert, hl_alert, DockStyle.Fill);

            LayoutControlComponentDesigner.GroupControl().AddControl(gc_header_menu, sb_extra, DockStyle.Left);
            LayoutControlComponentDesigner.GroupControl().AddControl(gc_header_menu, sb_desprocessa, DockStyle.Left);
            LayoutControlComponentDesigner.GroupControl().AddControl(gc_header_menu, sb_export, DockStyle.Left);
            LayoutControlComponentDesigner.GroupControl().AddControl(gc_header_menu, sb_remove_record, DockStyle.Left);
            LayoutControlComponentDesigner.GroupControl().AddControl(gc_header_menu, sb_alter_record, DockStyle.Left);
            LayoutControlComponentDesigner.GroupControl().AddControl(gc_header_menu, sb_new_record, DockStyle.Left);
            LayoutControlComponentDesigner.GroupControl().AddControl(gc_header_menu, sb_select, DockStyle.Left);
            LayoutControlComponentDesigner.GroupControl().AddControl(gc_header_menu, sb_action, DockStyle.Left);
            LayoutControlComponentDesigner.GroupControl().AddControl(gc_header_menu, sb_refresh, DockStyle.Left);
            LayoutControlComponentDesigner.GroupControl().AddControl(gc_header_menu, lc_separator, DockStyle.Left);
            LayoutControlComponentDesigner.GroupControl().AddControl(gc_header_menu, be_search, DockStyle.Left);

            // Containers are nested from the inside out: the menu goes into the header container,
            // and that container fills gc_header.
            LayoutControlComponentDesigner.GroupControl().AddControl(gc_header_container, gc_header_menu, DockStyle.Top);

            LayoutControlComponentDesigner.GroupControl().AddControl(gc_header, gc_header_container, DockStyle.Fill);
        }

        /// <summary>
        /// The alert strip sits at the top of the body container, and the message label and the
        /// data control both fill the rest. Because the label is created hidden, the data control
        /// takes the space until the label is shown.
        /// </summary>
        public override void DrawBody()
        {
            base.DrawBody();

            LayoutControlComponentDesigner.GroupControl().AddControl(gc_body_container, gc_body_alert, DockStyle.Top);
            LayoutControlComponentDesigner.GroupControl().AddControl(gc_body_container, lc_message_data, DockStyle.Fill);

            // A wrapper takes precedence; the grid is used only when no wrapper was passed, which
            // is the case for the grid constructor.
            if (ControlWrapper != null)
            {
                LayoutControlComponentDesigner
                        .GroupControl()
                        .AddControl(gc_body_container, ControlWrapper.GetControl(), DockStyle.Fill);
            }
            else
            {
                LayoutControlComponentDesigner
                    .GroupControl()
                    .AddControl(gc_body_container, gridcontrol, DockStyle.Fill);
            }

            // The container goes into gc_body only after it holds all of its children.
            LayoutControlComponentDesigner.GroupControl()
                   .AddControl(gc_body, gc_body_container, DockStyle.Fill);
        }

        public override Control GetHeader()
        {
            return this.gc_header;
        }

        public override Control GetBody()
        {
            return this.gc_body;
        }

        /// <summary>
        /// The base call creates gc_header and gc_body. The header step also creates gc_body_alert,
        /// which DrawBody later places in the body container.
        /// </summary>
        public override void CreateComponents()
        {
            base.CreateComponents();
            CreateComponentsHeader();

            CreateComponentsBody();
        }

        private void CreateComponentsBody()
        {
            gc_body_container = LayoutControlComponentDesigner
                .GroupControl()
                .Create();
        }

        private void CreateComponentsHeader()
        {
            // One manager per popup menu, giving each menu its own owner that SyncBarManagersForm
            // can bind to the form.
            bm_manager = LayoutControlComponentDesigner.BarManager().Create();
            bm_manager_extra = LayoutControlComponentDesigner.BarManager().Create();
            bm_manager_desprocessa = LayoutControlComponentDesigner.BarManager().Create();

            pm_action = LayoutControlComponentDesigner.PopupMenu().Create(bm_manager);

            pm_action_extra = LayoutControlComponentDesigner.PopupMenu().Create(bm_manager_extra);

            pm_action_desprocessa = LayoutControlComponentDesigner.PopupMenu().Create(bm_manager_desprocessa);

            // The search box gets the shared control formatting and a fixed width of 200.
            be_search = LayoutControlComponentDesigner.ButtonEdit().CreateSearch();
            YodaExtensionControl.Format(be_search);
            be_search.Width = 200;

            // Created hidden with auto-size off and centered text, so when shown it keeps the size
            // its fill dock gives it.
            lc_message_data = LayoutControlComponentDesigner.LabelControl().Create(false);
            lc_message_data.Text = "Nenhum dado encontrado";
            lc_message_data.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            lc_message_data.Visible = false;
            lc_message_data.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;

            // A label holding only spaces, added to the strip between the refresh button and the
            // search box as a gap.
            lc_separator = LayoutControlComponentDesigner.LabelControl().Create(false);
            lc_separator.Text = "     ";

            //Ações
            sb_refresh = LayoutControlComponentDesigner.Button().CreateSimpleButton(SimpleSingleton<ResourceImage>
                .GetInstance()
                .ViewForm()
                .Refresh());

            sb_action = LayoutControlComponentDesigner.Button().CreateDropDownButton();
            // Each simple button takes its image from the view-form set of the shared
            // ResourceImage singleton.
            sb_select = LayoutControlComponentDesigner.Button().CreateSimpleButton(SimpleSingleton<ResourceImage>
                .GetInstance()
                .ViewForm()
                .Select());

            sb_new_record = LayoutControlComponentDesigner.Button().CreateSimpleButton(SimpleSingleton<ResourceImage>
                .GetInstance()
                .ViewForm()
                .NewButton());

            sb_alter_record = LayoutControlComponentDesigner.Button().CreateSimpleButton(SimpleSingleton<ResourceImage>
                 .GetInstance()
                 .ViewForm()
                 .EditButton());

            sb_remove_record = LayoutControlComponentDesigner.Button().CreateSimpleButton(SimpleSingleton<ResourceImage>
                 .GetInstance()
                 .ViewForm()
                 .RemoveButton());

            sb_export = LayoutControlComponentDesigner.Button().CreateSimpleButton(SimpleSingleton<ResourceImage>
                .GetInstance()
                .ViewForm()
                .Export());

            
            sb_extra = LayoutControlComponentDesigner.Button().CreateDropDownButton();

            sb_desprocessa = LayoutControlComponentDesigner.Button().CreateDropDownButton();

            // Both start hidden. DrawHeader still adds them to the strip, so they appear only once
            // a caller sets them visible.
            sb_extra.Visible = false;

            sb_desprocessa.Visible = false;

            // Each drop-down button opens the popup menu built on its own bar manager.
            sb_action.DropDownControl = pm_action;
            sb_extra.DropDownControl = pm_action_extra;

            sb_desprocessa.DropDownControl = pm_action_desprocessa;

            //Eventos

            hl_alert = LayoutControlComponentDesigner.LabelControl().CreateHyperLink();

            gc_header_container = LayoutControlComponentDesigner.GroupControl().Create();
            gc_header_menu = LayoutControlComponentDesigner.GroupControl().Create(24);
            
            // Created here but placed by DrawHeader, which fills it with hl_alert, and by
            // DrawBody, which docks it at the top of the body.
            gc_body_alert = LayoutControlComponentDesigner.GroupControl().Create(30, 0, false);

            //Utilizado para sincronizar os forms
            sb_action.Click += (sender, e) => SyncBarManagersForm();
            // Only the three drop-down buttons get this handler, since they open popup menus.
            // Binding at click time picks up whichever form hosts the view at that moment.
            sb_extra.Click += (sender, e) => SyncBarManagersForm();
            sb_desprocessa.Click += (sender, e) => SyncBarManagersForm();

            //Utilizado pois no projeto atualmente somente é suportado a inserção,alteração e remoção na janela Detail
            this.sb_select.Visible = false;
        }

    }
}
