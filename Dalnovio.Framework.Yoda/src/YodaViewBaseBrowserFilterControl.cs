/*
 * Adds a drop-down filter panel under a browser's search box and feeds the typed filter values
 * into the data control's search. The constructor builds the hidden panel with an apply button.
 * Init adds one labelled text edit per DTO filter field, skipping display texts in ExceptionList,
 * so SetExceptionList must come first. RegisterEvents wires the apply button and the search box's
 * second button. Applying copies each edit's text into its field's FilterValue, turning enum names
 * into their integer value, switches the second button's look, and reruns the search with the
 * box's text.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.TableLayoutControl;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Dalnovio.Framework.Yoda
{


    public class YodaViewBaseBrowserFilterControl<Entity> where Entity : YodaEntity, new()
    {
        /// <summary>
        /// Filter fields whose DisplayText exactly equals an entry here get no edit. It is read
        /// only by Init.
        /// </summary>
        public List<String> ExceptionList;
        #region Properties

        private YodaLayoutViewBaseBrowser LayoutView { get; set; }
       
        private Object Context { get; set; }

        private YodaViewBaseBrowserDataControl<Entity> DataControl { get; set; }

        private TableLayoutControlDesigner LayoutFilter { get; set; }
        #endregion

        #region Privates

        #endregion
        /// <summary>
        /// Maps each edit to the DTO field it fills. Writing FilterValue changes the field object
        /// held in the DTO's FieldsForFilter list.
        /// </summary>
        private Dictionary<Control, YodaViewDTOField> Controls { get; set; }



        private Boolean InCache { get; set; }

        private GroupControl gc_filter { get; set; }
        private GroupControl gc_filter_action { get; set; }
        private SimpleButton sb_apply { get; set; }


        #region Events

        /// <summary>
        /// Converts the search box origin to screen and then to form coordinates, so the panel sits
        /// just below the box. It then toggles visibility and brings the panel to the front.
        /// </summary>
        private void EventCDropDownClick(object sender, EventArgs e)
        {
            var screenPoint = LayoutView.be_search.PointToScreen(Point.Empty);

            var screenToFormPoint = LayoutView.Layout.Layout.FindForm().PointToClient(screenPoint);
            gc_filter.Location = new Point(screenToFormPoint.X , screenToFormPoint.Y + LayoutView.be_search.Height );

            if (!gc_filter.Visible)
            {
                gc_filter.Show();
            }
            else
            {
                gc_filter.Hide();
            }
            gc_filter.BringToFront();

        }
        public void SetExceptionList(List<String> a_exceptionlist)
        {
            ExceptionList = a_exceptionlist;
        }

        /// <summary>
        /// Hides the panel, then writes each edit's text into its field before searching.
        /// </summary>
        private void EventFilterClick(object sender, EventArgs e)
        {
            gc_filter.Visible = false;
            foreach (KeyValuePair<Control, YodaViewDTOField> keyValuePair in Controls)
            {
                YodaViewDTOField Field = keyValuePair.Value;

                try
                {
                    // Reflection looks up the field's Property by name on the DTO's EntityContext
                    // to find out whether it is an enum.
                    PropertyInfo info = DataControl.DataSource.GetDTO().EntityContext.GetType().GetProperty(Field.Property);

                    if (info != null && info.PropertyType.IsEnum && (((BaseEdit)((Object)keyValuePair.Key))).Text != String.Empty)
                    {
                        // Names are compared case-insensitively. For example, if a member named
                        // Active has value 2, typing "active" stores "2". When no name matches,
                        // the raw text set in the else branch remains.
                        foreach (Object obj in Enum.GetValues(info.PropertyType))
                        {
                            int value = (int)obj;
                            string s = obj.ToString();

                            if (s.ToLower() == ((BaseEdit)((Object)keyValuePair.Key)).Text.ToLower())
                            {
                                Field.FilterValue = value.ToString();
                                break;
                            }
                            else
                            {
                                Field.FilterValue = ((BaseEdit)((Object)keyValuePair.Key)).Text;
                            }
                        }
                    }
                    else
                    {
                        Field.FilterValue = ((BaseEdit)((Object)keyValuePair.Key)).Text;
                    }
                }
                catch
                {
                    // Any failure during the lookup or conversion stores the raw edit text.
                    Field.FilterValue = ((BaseEdit)((Object)keyValuePair.Key)).Text;
                }
            }

            // A field with a non-empty FilterValue switches the button to the Delete look; empty
            // edits store an empty string.
            if (DataControl.DataSource.GetDTO().FieldsForFilter.Exists(x => x.FilterValue != String.Empty))
            {
                LayoutView.be_search.Properties.Buttons[1].Kind = ButtonPredefines.Delete;
            }
            else
            {
                LayoutView.be_search.Properties.Buttons[1].Kind = ButtonPredefines.DropDown;
            }
            DataControl.Search(LayoutView.be_search.Text);
        }


        #endregion

        #region Constructor

        /// <summary>
        /// InCache is true when a cache list is given. Components are built here, but the filter
        /// edits wait for Init because they need the loaded DTO.
        /// </summary>
        public YodaViewBaseBrowserFilterControl(Object a_context, YodaViewBaseBrowserDataControl<Entity> a_dataControl, YodaLayoutViewBaseBrowser a_layoutView, List<Entity> a_cacheList)
        {
            LayoutView = a_layoutView;

            Context = a_context;

            DataControl = a_dataControl;

            InCache = a_cacheList != null;

            Controls = new Dictionary<Control, YodaViewDTOField>();

            CreateComponents();
        }

        #endregion

        #region Behavior

        #endregion

        #region Exposed Interface

        public void RegisterEvents()
        {
            sb_apply.Click += new EventHandler(EventFilterClick);
            LayoutView.be_search.Properties.Buttons[1].Click += new EventHandler(EventCDropDownClick);
        }

        public void Init()
        {
            LoadFieldsForFilter();
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Builds the hidden filter group, as wide as the search box, with a bottom strip holding
        /// the apply button on its right.
        /// </summary>
        private void CreateComponents()
        {

            gc_filter_action = LayoutControlComponentDesigner.GroupControl().Create(30 , 0, true);
            gc_filter = LayoutControlComponentDesigner.GroupControl().Create(230, LayoutView.be_search.Width, true);

            gc_filter.Visible = false;
            gc_filter.Width = LayoutView.be_search.Width;
            
            gc_filter.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            

            sb_apply = LayoutControlComponentDesigner.Button().CreateSimpleButton( SimpleSingleton<ResourceImage>.GetInstance().GetViewBrowser().Checked(), true);
            sb_apply.Width = 100;
            LayoutControlComponentDesigner.GroupControl().AddControl(gc_filter_action, sb_apply, DockStyle.Right);

            LayoutControlComponentDesigner.GroupControl().AddControl(gc_filter, (Control)gc_filter_action, DockStyle.Bottom);
        }



        /// <summary>
        /// The table is sized for every filter field, including those skipped by ExceptionList.
        /// </summary>
        private void LoadFieldsForFilter()
        {
            LayoutFilter = new TableLayoutControlDesigner(DataControl.DataSource.GetDTO().FieldsForFilter.Count, true);
           
            foreach (YodaViewDTOField Field in DataControl.DataSource.GetDTO().FieldsForFilter)
            {
                if (ExceptionList!= null && ExceptionList.Count > 0)
                {

                    if (ExceptionList.Exists(x => x == Field.DisplayText))
                    {
                        continue;
                    }
                }
                TextEdit Edit = LayoutControlComponentDesigner.TextEdit().Create(true);
                YodaExtensionControl.Format(Edit);
                // Each edit is labelled with the field's DisplayText on its own row.
                LayoutFilter.GetRow().NewItem(Edit, 1, true).SetItemText(Field.DisplayText, true, false);
                Controls.Add(Edit, Field);
            }

            gc_filter.Controls.Add(LayoutFilter.Layout);
            LayoutFilter.Layout.BringToFront();

            // A browser on a tab page not shown yet has no form: the panel stays on its own layout.
            LayoutControlComponentDesigner.GroupControl().AddControl(LayoutView.Layout.Layout.FindForm() ?? (Control)LayoutView.Layout.Layout, gc_filter, DockStyle.None);
        }
        #endregion



    }
}
