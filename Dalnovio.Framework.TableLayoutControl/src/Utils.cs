/*
 * Factory helpers that build DevExpress and WinForms controls and grid editors with a shared look,
 * mostly the fonts from TableLayoutControlStyle and a fixed set of behavior options. Each class
 * holds no state: every method makes a fresh control, sets its properties and returns it, so
 * callers place it themselves. The lookup factories configure the dropdown's inner grid view with
 * a code column and an optional description column bound to a caller-supplied list. The grid-view
 * factory also attaches the new view to its GridControl as the main view. The repository factories
 * return in-place editors for grid columns.
 */
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraRichEdit;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Dalnovio.Framework.TableLayoutControl
{
    /// <summary>
    /// Builds lookup editors whose popup is a small grid listing a code field and optionally a
    /// description field.
    /// </summary>
    public class LayoutControlUtilLookUpEdit
    {
        /// <summary>
        /// Returns a bare search lookup with the shared edit font on the control and on its
        /// dropdown, normal, disabled and read-only appearances, so the text does not change size
        /// when the state changes. Enabled and read-only are independent; both defaults give an
        /// editable control.
        /// </summary>
        public SearchLookUpEdit CreateSearchLookUpEdit(bool a_enable = true, bool readOnly = false)
        {
            var form = new SearchLookUpEdit()
            {
                Font = TableLayoutControlStyle.ComponentViewEdit()
            };

            form.Properties.AppearanceDropDown.Font = TableLayoutControlStyle.ComponentViewEdit();
            form.Properties.Appearance.Font = TableLayoutControlStyle.ComponentViewEdit();
            form.Properties.AppearanceDisabled.Font = TableLayoutControlStyle.ComponentViewEdit();
            form.Properties.AppearanceReadOnly.Font = TableLayoutControlStyle.ComponentViewEdit();
            form.Enabled = a_enable;
            form.Properties.ReadOnly = readOnly;
            return form;
        }

        /// <summary>
        /// Builds a grid lookup where typing is allowed (EditManually sets the standard text style)
        /// and the popup opens as soon as the user types, without auto-completing the text. The
        /// control is always enabled here, unlike CreateSearchLookUpEdit.
        /// </summary>
        public GridLookUpEdit CreateGridLookUpEdit(string a_name, string a_codigo, string a_codigo_caption, IList a_datasource = null, string a_descricao = "", string a_descricao_caption = "")
        {

            var form = new GridLookUpEdit();

            form.Font = TableLayoutControlStyle.ComponentViewEdit();
            form.Properties.AppearanceDropDown.Font = TableLayoutControlStyle.ComponentViewEdit();
            form.Properties.Appearance.Font = TableLayoutControlStyle.ComponentViewEdit();
            form.Properties.AppearanceDisabled.Font = TableLayoutControlStyle.ComponentViewEdit();
            form.Properties.AppearanceReadOnly.Font = TableLayoutControlStyle.ComponentViewEdit();
            form.Enabled = true;
            form.Properties.AutoComplete = false;
            form.Properties.ImmediatePopup = true;

            // The description and its caption are passed on, so a grid lookup built this way also
            // shows the description column when a_descricao is not empty.
            EditManually(form, a_name, a_codigo, a_codigo_caption, a_datasource, a_descricao, a_descricao_caption);

            return form;
        }
        /// <summary>
        /// Search variant of the manual lookup: it starts from CreateSearchLookUpEdit(true), so it
        /// is enabled and not read-only, and then repeats the column and data setup that
        /// EditManually does for grid lookups.
        /// </summary>
        public SearchLookUpEdit CreateSearchLookUpEditManually(string a_name, string a_codigo, string a_codigo_caption, IList a_datasource = null, string a_descricao = "", string a_descricao_caption = "")
        {
            var form = CreateSearchLookUpEdit(true);

            form.Properties.AllowNullInput = DefaultBoolean.True;
            form.Properties.ShowFooter = false;
            // HideTextEditor means the user cannot type into the box and can only pick from the
            // popup, whose own search replaces typing.
            form.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            form.Properties.ShowClearButton = false;
            form.Properties.AllowDropDownWhenReadOnly = DefaultBoolean.True;
            form.Properties.ShowAddNewButton = false;
            // Display, value and key all use the same field, so EditValue holds the code itself
            // and the box shows that code after selection.
            form.Properties.DisplayMember = a_codigo;
            form.Properties.ValueMember = a_codigo;
            form.Properties.KeyMember = a_codigo;
            form.Name = a_name;
            form.Properties.PopupFormSize = new Size(300, 300);
            form.Properties.View.Columns.Clear();

            var gridViewColumnCodigo = LayoutControlComponentDesigner.GridView().GetColumn(a_codigo_caption, a_codigo);
            form.Properties.View.Columns.Add(gridViewColumnCodigo);
            // Visibility and position are set explicitly after the column is added rather than
            // left to the column factory.
            gridViewColumnCodigo.Visible = true;
            gridViewColumnCodigo.VisibleIndex = 0;

            // The check compares against the empty string, so the default "" leaves the popup with
            // a single code column.
            if (a_descricao != string.Empty)
            {
                var gridViewColumnDescricao = LayoutControlComponentDesigner.GridView().GetColumn(a_descricao_caption, a_descricao);
                form.Properties.View.Columns.Add(gridViewColumnDescricao);
                gridViewColumnDescricao.Visible = true;
                gridViewColumnDescricao.VisibleIndex = 0;
            }

            // The data source is bound only after the columns exist, so the view shows the chosen
            // fields from the first load; a null list gives an empty popup.
            form.Properties.DataSource = a_datasource;
            form.Properties.ContextImage = SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Find();
            form.Properties.AllowNullInput = DefaultBoolean.True;
            // The prompt "Selecione..." is shown both as the null text and as the prompt for an
            // empty value, including while the control has focus.
            form.Properties.NullText = "Selecione...";
            form.Properties.NullValuePrompt = "Selecione...";
            form.Properties.ShowNullValuePromptWhenFocused = true;
            form.Properties.NullValuePromptShowForEmptyValue = true;

            return form;
        }

        /// <summary>
        /// Shared setup for grid-based lookups, taking the common GridLookUpEditBase so a
        /// GridLookUpEdit can be passed in. It sets the name, the member bindings, the popup size
        /// and columns, the data source and the empty-value prompt.
        /// </summary>
        private void EditManually(GridLookUpEditBase Item, string a_name, string a_codigo, string a_codigo_caption, IList a_datasource, string a_descricao = "", string a_descricao_caption = "")
        {
            Item.Properties.AllowNullInput = DefaultBoolean.True;
            Item.Properties.ShowFooter = false;
            // Standard style keeps the text box editable, which the grid lookup needs for
            // ImmediatePopup to react to typing.
            Item.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            Item.Properties.AllowDropDownWhenReadOnly = DefaultBoolean.True;
            Item.Properties.DisplayMember = a_codigo;
            Item.Properties.ValueMember = a_codigo;
            Item.Properties.KeyMember = a_codigo;
            Item.Name = a_name;
            // Fixed 300 by 300 popup, matching the search variant.
            Item.Properties.PopupFormSize = new Size(300, 300);
            Item.Properties.View.Columns.Clear();

            var gridViewColumnCodigo = LayoutControlComponentDesigner.GridView().GetColumn(a_codigo_caption, a_codigo);
            Item.Properties.View.Columns.Add(gridViewColumnCodigo);
            gridViewColumnCodigo.Visible = true;
            gridViewColumnCodigo.VisibleIndex = 0;

            if (a_descricao != string.Empty)
            {
                var gridViewColumnDescricao = LayoutControlComponentDesigner.GridView().GetColumn(a_descricao_caption, a_descricao);
                Item.Properties.View.Columns.Add(gridViewColumnDescricao);
                gridViewColumnDescricao.Visible = true;
                gridViewColumnDescricao.VisibleIndex = 0;
            }

            // A null list is accepted and simply leaves the popup without rows.
            Item.Properties.DataSource = a_datasource;
            Item.Properties.ContextImage = SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Find();
            Item.Properties.AllowNullInput = DefaultBoolean.True;
            Item.Properties.NullText = "Selecione...";
            Item.Properties.NullValuePrompt = "Selecione...";
            Item.Properties.ShowNullValuePromptWhenFocused = true;
            Item.Properties.NullValuePromptShowForEmptyValue = true;
        }

        public LayoutControlUtilLookUpEdit()
        {

        }
    }

    /// <summary>
    /// Builds read-only-looking list grids with fixed styling, and their columns.
    /// </summary>
    public class LayoutControlUtilGridView
    {
        /// <summary>
        /// Creates a GridView, styles it, registers it in the control's ViewCollection and makes it
        /// the control's MainView, so the grid shows it at once. The name defaults to empty.
        /// </summary>
        public GridView Create(GridControl a_gridControl, string a_name = "")
        {
            var listView = new GridView();

            listView.Name = a_name;
            listView.ActiveFilterEnabled = false;
            listView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            listView.ColumnPanelRowHeight = 30;
            listView.GridControl = a_gridControl;
            listView.PaintStyleName = "Skin";
            listView.RowHeight = 30;
            // Cancelling PopupMenuShowing suppresses every built-in context menu (column header,
            // row, footer) on this view.
            listView.PopupMenuShowing += new PopupMenuShowingEventHandler((sender, e) => e.Allow = false);
            // Striping is done here by row handle: handles 1, 3, 5 get a light gray (250,250,250)
            // while 0, 2, 4 keep the white row color. Negative handles such as group rows give a
            // negative remainder in C#, so they are never tinted.
            listView.RowStyle += new RowStyleEventHandler((sender, e) => { if ((e.RowHandle % 2) == 1) e.Appearance.BackColor = Color.FromArgb(250, 250, 250); });
            listView.Appearance.HeaderPanel.Font = TableLayoutControlStyle.ColumnHeader();
            listView.Appearance.Row.Font = TableLayoutControlStyle.ColumnCell();
            listView.Appearance.EvenRow.Font = TableLayoutControlStyle.ColumnCell();
            listView.Appearance.OddRow.Font = TableLayoutControlStyle.ColumnCell();

            listView.Appearance.Row.Options.UseFont = true;

            listView.Appearance.EvenRow.Options.UseFont = true;
            // EvenRow and OddRow are both white, and EnableAppearanceEvenRow/OddRow are turned off
            // below, so the visible stripe comes only from the RowStyle handler above.
            listView.Appearance.EvenRow.BackColor = Color.White;
            listView.Appearance.EvenRow.Options.UseBackColor = true;

            listView.Appearance.OddRow.Options.UseFont = true;
            listView.Appearance.OddRow.BackColor = Color.White;
            listView.Appearance.OddRow.Options.UseBackColor = true;

            // Focused, selected and hide-selection rows share one color, so the selection looks
            // the same whether or not the grid has focus.
            listView.Appearance.FocusedRow.BackColor = Color.SandyBrown;
            listView.Appearance.FocusedRow.Options.UseBackColor = true;

            listView.Appearance.SelectedRow.BackColor = Color.SandyBrown;
            listView.Appearance.SelectedRow.Options.UseBackColor = true;

            listView.Appearance.HideSelectionRow.BackColor = Color.SandyBrown;
            listView.Appearance.HideSelectionRow.Options.UseBackColor = true;

            //OptionsBehavior
            listView.OptionsBehavior.AllowFixedGroups = DevExpress.Utils.DefaultBoolean.False;
            // The view itself is editable, but columns built by GetColumn disable AllowEdit, so
            // only columns whose options are changed afterwards accept input; editors open on
            // mouse down.
            listView.OptionsBehavior.Editable = true;
            listView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            listView.OptionsBehavior.EditorShowMode = EditorShowMode.MouseDown;

            //OptionsCustomization
            listView.OptionsCustomization.AllowColumnMoving = false;
            listView.OptionsCustomization.AllowColumnResizing = true;
            listView.OptionsCustomization.AllowFilter = false;
            listView.OptionsCustomization.AllowGroup = false;
            listView.OptionsCustomization.AllowQuickHideColumns = false;
            listView.OptionsCustomization.AllowSort = false;

            //OptionsFilter
            listView.OptionsFilter.AllowColumnMRUFilterList = false;
            listView.OptionsFilter.AllowFilterEditor = false;
            listView.OptionsFilter.AllowFilterIncrementalSearch = false;
            listView.OptionsFilter.AllowMRUFilterList = false;
            listView.OptionsFilter.AllowMultiSelectInCheckedFilterPopup = false;
            listView.OptionsFilter.DefaultFilterEditorView = FilterEditorViewMode.Visual;
            listView.OptionsFilter.FilterEditorUseMenuForOperandsAndOperators = false;
            listView.OptionsFilter.ShowAllTableValuesInCheckedFilterPopup = false;

            //OptionsFind
            listView.OptionsFind.AllowFindPanel = false;

            //OptionsMenu
            listView.OptionsMenu.ShowGroupSortSummaryItems = false;

            //OptionsSelection
            listView.OptionsSelection.EnableAppearanceFocusedCell = false;
            listView.OptionsSelection.EnableAppearanceFocusedRow = true;
            listView.OptionsSelection.UseIndicatorForSelection = false;
            listView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
            listView.OptionsSelection.CheckBoxSelectorColumnWidth = 25;

            //OptionsView
            listView.OptionsView.AllowHtmlDrawGroups = true;
            listView.OptionsView.EnableAppearanceEvenRow = false;
            listView.OptionsView.EnableAppearanceOddRow = false;
            listView.OptionsView.GroupFooterShowMode = GroupFooterShowMode.Hidden;
            listView.OptionsView.ShowDetailButtons = false;
            listView.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
            listView.OptionsView.ShowGroupExpandCollapseButtons = false;
            listView.OptionsView.ShowGroupPanel = false;
            listView.OptionsView.ShowHorizontalLines = DefaultBoolean.True;
            listView.OptionsView.ShowIndicator = false;
            listView.OptionsView.ShowPreviewRowLines = DefaultBoolean.False;
            listView.OptionsView.ShowVerticalLines = DefaultBoolean.False;
            // Columns stretch to fill the width, and rows may grow past the 30-pixel RowHeight
            // when content such as wrapped rich text needs it.
            listView.OptionsView.ColumnAutoWidth = true;
            listView.OptionsView.RowAutoHeight = true;

            a_gridControl.ViewCollection.AddRange(new BaseView[]
            {
                listView
            });

            a_gridControl.MainView = listView;

            return listView;
        }

        /// <summary>
        /// Columns.Add returns the index of the new column, which is then used to read back and
        /// return the same column instance. The column stays hidden until the caller sets Visible
        /// or VisibleIndex.
        /// </summary>
        public GridColumn CreateColumn(GridView baseView, string caption, string fieldName)
        {
            return baseView.Columns[baseView.Columns.Add(GetColumn(caption, fieldName))];
        }

        /// <summary>
        /// Returns an unattached column that is hidden and locked: no editing, focus, grouping,
        /// merging, moving, sorting or filtering, only resizing. Callers add it to a view and make
        /// it visible themselves.
        /// </summary>
        public GridColumn GetColumn(string a_caption, string a_fieldName)
        {
            return new GridColumn()
            {
                Caption = a_caption,
                Visible = false,
                FieldName = a_fieldName,
                OptionsColumn =
                {
                    AllowEdit = false,
                    AllowFocus = false,
                    AllowGroup = DefaultBoolean.False,
                    AllowMerge = DefaultBoolean.False,
                    AllowMove = false,
                    AllowShowHide = false,
                    AllowSize = true,
                    AllowSort = DefaultBoolean.False,
                    AllowIncrementalSearch = false,
                    ShowInCustomizationForm = false,
                    ShowInExpressionEditor = false
                },
                OptionsFilter =
                {
                    AllowAutoFilter = false,
                    AllowFilter = false,
                    AllowFilterModeChanging = DefaultBoolean.False
                }
            };
        }

        /// <summary>
        /// Tints a column's cells like a link; UseForeColor must be set or the color is not
        /// applied.
        /// </summary>
        public void ConfigureHyperLinkStyle(GridColumn a_column)
        {
            a_column.AppearanceCell.ForeColor = Color.SteelBlue;
            a_column.AppearanceCell.Options.UseForeColor = true;
        }
    }

    /// <summary>
    /// Builds borderless or captioned group containers and docks child controls into them.
    /// </summary>
    public class LayoutControlUtilGroupControl
    {
        /// <summary>
        /// Caption is hidden and the border removed, so the group acts as a plain container; width
        /// and height default to 0, so callers either pass a size or rely on docking.
        /// </summary>
        public GroupControl Create(int a_height = 0, int a_width = 0, bool a_visible = true)
        {
            var form = new GroupControl() { Text = string.Empty, ShowCaption = false };
            form.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            form.Height = a_height;
            form.Width = a_width;
            form.Visible = a_visible;
            return form;
        }

        /// <summary>
        /// Captioned variant with the column-header font; only the height is set and the width is
        /// left at the control's default.
        /// </summary>
        public GroupControl CreateCustom(string a_text, int a_heigth)
        {
            var form = new GroupControl() { Text = a_text, ShowCaption = true };
            form.Appearance.Font = TableLayoutControlStyle.ColumnHeader();
            form.Appearance.Options.UseFont = true;
            form.Height = a_heigth;
            return form;
        }

        /// <summary>
        /// Accepts any Control as the container. The dock style is set before the child is added so
        /// layout happens once in the final position; children default to docking left, so several
        /// added in a row stack side by side.
        /// </summary>
        public void AddControl(Control a_groupControl, Control a_control, DockStyle a_dock = DockStyle.Left)
        {
            a_control.Dock = a_dock;
            a_groupControl.Controls.Add(a_control);
        }
    }

    /// <summary>
    /// Builds transparent labels and link editors with the shared fonts.
    /// </summary>
    public class LayoutControlUtilLabelControl
    {
        /// <summary>
        /// The edit font is applied only when a_applyFont is true; otherwise the label keeps its
        /// default font.
        /// </summary>
        public LabelControl Create(bool a_applyFont = false)
        {
            var form = new LabelControl();

            form.Appearance.BackColor = Color.Transparent;

            if (a_applyFont)
                form.Font = TableLayoutControlStyle.ComponentViewEdit();

            return form;
        }

        /// <summary>
        /// A borderless link that cannot take focus, so tabbing skips it and clicking does not
        /// leave it focused.
        /// </summary>
        public HyperLinkEdit CreateHyperLink()
        {
            var form = new HyperLinkEdit();

            form.Properties.Appearance.BackColor = Color.Transparent;
            form.Font = TableLayoutControlStyle.ComponentViewEdit();
            form.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            form.Properties.AllowFocused = false;

            return form;
        }

        /// <summary>
        /// Label with the dedicated label font always applied.
        /// </summary>
        public LabelControl Create_v2()
        {
            var form = new LabelControl();
            form.Appearance.BackColor = Color.Transparent;
            form.Font = TableLayoutControlStyle.LabelControl();
            return form;
        }
    }

    /// <summary>
    /// Creates repository items used as in-place editors for grid columns.
    /// </summary>
    public class LayoutControlUtilRepositoryComponent
    {
        /// <summary>
        /// The caller's format string is applied as a numeric display format.
        /// </summary>
        public RepositoryItemCalcEdit NewCalcEdit(string a_displayFormat)
        {
            var repositoryItemCalcEdit = new RepositoryItemCalcEdit();
            repositoryItemCalcEdit.DisplayFormat.FormatType = FormatType.Numeric;
            repositoryItemCalcEdit.DisplayFormat.FormatString = a_displayFormat;
            return repositoryItemCalcEdit;
        }

        /// <summary>
        /// Default format keeps at least two decimals and up to nine: 1.5 shows as 1.50 and 1.2345
        /// as 1.2345.
        /// </summary>
        public RepositoryItemCalcEdit NewCalcEdit()
        {
            return NewCalcEdit("0.00#######");
        }

        public RepositoryItemTextEdit NewTextEdit(string a_displayFormat)
        {
            // The format string is stored with FormatType.None, so no numeric or date formatting
            // type is selected for it.
            var repositoryItemTextEdit = new RepositoryItemTextEdit();

            repositoryItemTextEdit.DisplayFormat.FormatString = a_displayFormat;
            repositoryItemTextEdit.DisplayFormat.FormatType = FormatType.None;

            return repositoryItemTextEdit;
        }

        /// <summary>
        /// An empty format leaves the format type untouched; any other format turns on numeric
        /// formatting and makes the edit mask serve as the display format.
        /// </summary>
        public RepositoryItemSpinEdit NewSpinEdit(string a_displayFormat)
        {
            var repositoryItemSpinEdit = new RepositoryItemSpinEdit();
            repositoryItemSpinEdit.DisplayFormat.FormatString = a_displayFormat;
            if (a_displayFormat != string.Empty)
            {
                repositoryItemSpinEdit.DisplayFormat.FormatType = FormatType.Numeric;
                repositoryItemSpinEdit.Mask.UseMaskAsDisplayFormat = true;
            }            
            return repositoryItemSpinEdit;
        }

        /// <summary>
        /// The date format is applied as a date-time display format, with the mask also used for
        /// display.
        /// </summary>
        public RepositoryItemDateEdit NewDateEdit(string a_displayFormat)
        {
            var repositoryItemDateEdit = new RepositoryItemDateEdit();
            repositoryItemDateEdit.DisplayFormat.FormatString = a_displayFormat;
            repositoryItemDateEdit.DisplayFormat.FormatType = FormatType.DateTime;
            repositoryItemDateEdit.Mask.UseMaskAsDisplayFormat = true;
            return repositoryItemDateEdit;
        }

        /// <summary>
        /// The mask here is fixed: two-digit day and month, four-digit year, then 24-hour hours and
        /// minutes, used both for editing and for display.
        /// </summary>
        public RepositoryItemDateEdit NewDateTimeEdit(string a_displayFormat)
        {
            var repositoryItemDateEdit = new RepositoryItemDateEdit();

            repositoryItemDateEdit.Mask.EditMask = "dd/MM/yyyy HH:mm";
            repositoryItemDateEdit.Mask.MaskType = MaskType.DateTime;
            repositoryItemDateEdit.Mask.UseMaskAsDisplayFormat = true;

            return repositoryItemDateEdit;
        }

        public RepositoryItemTextEdit NewTextEdit()
        {
            return NewTextEdit("");
        }

        /// <summary>
        /// Not a checkbox: a text item that shows booleans as words. Null, or any value whose text
        /// is "false" in any case, shows "Não"; every other value shows "Sim".
        /// </summary>
        public RepositoryItemTextEdit NewCheckEdit()
        {
            var repositoryItemCheckEdit = new RepositoryItemTextEdit();

            repositoryItemCheckEdit.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler((sender, e) => {
                if (e.Value == null || e.Value.ToString().ToUpper() == "FALSE")
                    e.DisplayText = "Não";
                else
                    e.DisplayText = "Sim";
            });

            return repositoryItemCheckEdit;
        }

        /// <summary>
        /// A plain checkbox item with default settings.
        /// </summary>
        public RepositoryItemCheckEdit NewCheckEdit_v2()
        {
            return new RepositoryItemCheckEdit();
        }

        public RepositoryItemHyperLinkEdit NewHyperLinkEdit()
        {
            var repositoryItem = new RepositoryItemHyperLinkEdit();

            return repositoryItem;
        }

        /// <summary>
        /// Renders cell content as HTML with wrapping; UseTextOptions and UseFont make the
        /// appearance's text settings take effect.
        /// </summary>
        public RepositoryItemRichTextEdit NewRichEdit()
        {
            var repositoryItem = new RepositoryItemRichTextEdit();

            repositoryItem.DocumentFormat = DocumentFormat.Html;
            repositoryItem.AllowHtmlDraw = DefaultBoolean.True;
            repositoryItem.Appearance.TextOptions.WordWrap = WordWrap.Wrap;
            repositoryItem.Appearance.Options.UseTextOptions = true;
            repositoryItem.Appearance.Options.UseFont = true;

            return repositoryItem;
        }
    }

    /// <summary>
    /// Builds popup menus bound to a bar manager.
    /// </summary>
    public class LayoutControlUtilPopupMenu
    {
        /// <summary>
        /// The manager is assigned so the menu can be shown through that manager's bar system.
        /// </summary>
        public PopupMenu Create(BarManager a_manager)
        {
            var popupMenu = new PopupMenu();
            popupMenu.Manager = a_manager;
            return popupMenu;
        }
    }

    /// <summary>
    /// Builds image viewers that fill their parent.
    /// </summary>
    public class LayoutControlUtilPictureEdit
    {
        /// <summary>
        /// CenterImage draws the image at its own size in the middle, without scaling; the control
        /// fills its parent.
        /// </summary>
        public PictureBox Create(Image a_image)
        {
            var pictureEdit = new PictureBox();
            

            pictureEdit.BorderStyle = BorderStyle.None;
            pictureEdit.SizeMode = PictureBoxSizeMode.CenterImage;
            pictureEdit.Image = a_image;
            pictureEdit.Dock = DockStyle.Fill;                        

            return pictureEdit;
        }

        /// <summary>
        /// DevExpress picture editor without a border, filling its parent and painted in the system
        /// control color so it blends with the form.
        /// </summary>
        public PictureEdit CreateEdit(Image a_image)
        {
            var pictureEdit = new PictureEdit();

            pictureEdit.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            pictureEdit.Image = a_image;
            pictureEdit.Dock = DockStyle.Fill;
            pictureEdit.BackColor = Color.FromKnownColor(KnownColor.Control);

            return pictureEdit;
        }
    }

    /// <summary>
    /// Builds spin editors with the shared edit font.
    /// </summary>
    public class LayoutControlUtilSpinEdit
    {
        public SpinEdit Create()
        {
            return new SpinEdit() { Font = TableLayoutControlStyle.ComponentViewEdit() };
        }

        /// <summary>
        /// Restricts input with the regex \d*, so only digits are accepted: "42" is allowed while
        /// "-3" or "4.5" are not, and an empty entry also matches.
        /// </summary>
        public void SetAsInteger(SpinEdit Item)
        {
            Item.Properties.Mask.MaskType = MaskType.RegEx;
            Item.Properties.EditMask = @"\d*";
        }
    }

    /// <summary>
    /// Builds date editors with a typed-input mask.
    /// </summary>
    public class LayoutControlUtilDateEdit
    {
        public DateEdit Create(bool a_enable = true)
        {
            // The regex mask takes day/month/year: the day is 1–31 with an optional leading zero,
            // the month 1–12, and the year either two digits or four digits starting with 1, 2 or
            // 3. For example "5/3/24" and "05/03/2024" both match, while a day of "00" or a month
            // of "13" does not.
            var form = new DateEdit()
            {
                Font = TableLayoutControlStyle.ComponentViewEdit()
            };

            form.Properties.Mask.MaskType = MaskType.RegEx;
            form.Properties.EditMask = @"([012]?[1-9]|[123]0|31)/(0?[1-9]|1[012])/([123][0-9])?[0-9][0-9]";
            // Pressing Enter moves focus to the next control, which suits fast keyboard entry in
            // forms.
            form.EnterMoveNextControl = true;
            form.Enabled = a_enable;

            return form;
        }

        public LayoutControlUtilDateEdit()
        {

        }
    }
}
