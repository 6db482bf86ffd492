/*
 * Generic entity browser that builds a layout around a grid or tree wrapper and then creates data,
 * synchronize, grid, filter and action controls, all sharing one data control and one layout. The
 * expected order is construction, Prepare (creates the controls, wires double-click, request
 * actions and column widths), RegisterEvents, then Init. Init runs the subclass constraint and
 * condition hooks and starts each control, either as worker-manager jobs when async or directly.
 * The Push methods fill the constraint, parameter and condition lists that Prepare hands to the
 * data control. Subclasses supply caption, grid mode, paging mode, cache and edit view by
 * overriding the virtual hooks.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTreeList;
using Dalnovio.Common.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Dalnovio.Framework.Yoda
{
    public class YodaViewBrowser<Entity> : IYodaViewBrowser, IYodaView, IYodaAsyncable where Entity : YodaEntity, new()
    {
        /// <summary>
        /// Preferred edit-dialog size that RegisterEvents passes to the action control; zero unless
        /// a subclass sets it.
        /// </summary>
        protected int PrefWidth;
        protected int PrefHeight;

        protected YodaLayoutViewBaseBrowser LayoutView { get; set; }

        /// <summary>
        /// Default enabled state for the three record buttons; each nullable per-button flag below
        /// overrides it when it is not null.
        /// </summary>
        public bool enablebuttons { get; set; }
        public bool? enableCreateButton { get; set; }
        public bool? enableEditButton { get; set; }
        public bool? enableDeleteButton { get; set; }

        public YodaViewBaseBrowserDataControl<Entity> DataControl { get; set; }
        public YodaViewBaseBrowserGridControl<Entity> GridControl { get; set; }
        public YodaViewBaseBrowserActionControl<Entity> ActionControl { get; set; }
        private YodaViewBaseBrowserSyncronizeControl<Entity> SyncronizeControl { get; set; }
        public YodaViewBaseBrowserFilterControl<Entity> FilterControl { get; set; }

        private bool Async { get; set; }

        /// <summary>
        /// Each entry is (property name, getter for the current value, required); the action
        /// control copies these values onto new records.
        /// </summary>
        public List<Tuple<string, YodaViewGetCurrentValue, bool>> Constraints { get; private set; }
        public List<Tuple<string, string>> Parameters { get; set; }
        /// <summary>
        /// Parameters whose value is read through a delegate, unlike Parameters, which hold fixed
        /// strings.
        /// </summary>
        public List<Tuple<string, YodaViewGetCurrentValue>> DeferredParameters { get; set; }
        public List<IYodaExpCondition> Conditions { get; private set; }
        public Observer ObserverContext { get; private set; }

        private YodaViewLayoutMode LayoutMode { get; set; }
        protected IYodaViewEdit ViewEdit { get; set; }
        /// <summary>
        /// Object that receives a copy of the chosen entity in select mode.
        /// </summary>
        private Entity SelectedEntity { get; set; }
        private ValidEntitySelected SelectedActionValidate { get; set; }

        public bool NotSetDoubleClick { get; set; }

        protected List<string> ErrorsOnStartup { get; set; }
        /// <summary>
        /// Created lazily; Prepare pushes these actions to the data control, so actions added after
        /// Prepare are not passed on.
        /// </summary>
        private List<Tuple<Action, bool>> ActionsAfterRefresh { get; set; }

        /// <summary>
        /// Init stops the browser when any startup error has been recorded.
        /// </summary>
        public bool ContinueStartup
        {
            get { return ErrorsOnStartup.Count == 0; }
        }

        public string StartupErrors
        {
            get { return string.Join(Environment.NewLine, ErrorsOnStartup); }
        }

        /// <summary>
        /// Validation checks the data control's current entity, while the copy uses the entity
        /// passed in; on success the form closes.
        /// </summary>
        private void OnSelected(object a_sender)
        {
            bool valid = true;
            if (SelectedActionValidate != null)
            {
                valid = SelectedActionValidate(DataControl.GetCurrent());
            }
            if (valid)
            {
                PropertyCopy.Copy<Entity, Entity>(a_sender as Entity, SelectedEntity);
                LayoutView.MainForm.Close();
            }
        }

        /// <summary>
        /// GetWrapper runs inside this constructor, so a subclass override of GetViewGridMode or
        /// GetCaption runs before the subclass's own constructor body.
        /// </summary>
        public YodaViewBrowser()
        {
            enablebuttons = true;
            NotSetDoubleClick = false;
            LayoutView = new YodaLayoutViewBaseBrowser(GetWrapper());
            ObserverContext = new Observer();
            Async = false;
            Constraints = new List<Tuple<string, YodaViewGetCurrentValue, bool>>();
            Parameters = new List<Tuple<string, string>>();
            DeferredParameters = new List<Tuple<string, YodaViewGetCurrentValue>>();
            Conditions = new List<IYodaExpCondition>();
            // Also applies button enablement, using enablebuttons as already set just above.
            SetLayoutMode(YodaViewLayoutMode.Web);
            ObserverContext.RegisterContext(this);
            ErrorsOnStartup = new List<string>();
        }

        /// <summary>
        /// TreeHide and TreeExpand build a tree wrapper with expansion off or on; Grid builds a
        /// grid wrapper; any other mode throws NotSupportedException.
        /// </summary>
        private IYodaControlWrapper GetWrapper()
        {
            switch (GetViewGridMode())
            {
                case YodaViewGridMode.TreeHide:
                    return new YodaViewWrapperTreeList(false, GetCaption());
                case YodaViewGridMode.TreeExpand:
                    return new YodaViewWrapperTreeList(true, GetCaption());
                case YodaViewGridMode.Grid:
                    return new YodaViewWrapperGridControl(GetCaption());
                default:
                    throw new NotSupportedException();
            }
        }

        public virtual YodaViewGridMode GetViewGridMode()
        {
            return YodaViewGridMode.Grid;
        }

        /// <summary>
        /// Null means no cache; Prepare calls this once for each control it creates, so an override
        /// runs five times.
        /// </summary>
        public virtual List<Entity> GetCache()
        {
            return null;
        }

        public IYodaLayoutView GetLayoutView()
        {
            return LayoutView;
        }

        /// <summary>
        /// Must follow Prepare, since every control used here is created there; the action control
        /// gets its dialog size first.
        /// </summary>
        public void RegisterEvents()
        {
            ActionControl.SetPrefSize(PrefWidth, PrefHeight);
            DataControl.RegisterEvents();
            SyncronizeControl.RegisterEvents();
            GridControl.RegisterEvents();
            FilterControl.RegisterEvents();
            ActionControl.RegisterEvents();
        }

        public void RegisterWorkers()
        {
            if (Async)
            {
                // Registers this browser with the shared worker manager using a ping that always
                // returns true.
                SimpleSingleton<YodaWorkerManager>.GetInstance().RegisterContext(this, new YodaWorkerPingAction(() => true));
            }
        }

        public virtual void Prepare()
        {
            // The data control is created first because every other control takes it as an
            // argument.
            DataControl = new YodaViewBaseBrowserDataControl<Entity>(ObserverContext, this, LayoutView.be_search, LayoutView, Constraints, Conditions, GetCache(), Parameters, DeferredParameters);
            SyncronizeControl = new YodaViewBaseBrowserSyncronizeControl<Entity>(GetCaption(), this, DataControl, LayoutView, GetCache());
            GridControl = new YodaViewBaseBrowserGridControl<Entity>(this, DataControl, LayoutView, LayoutMode, GetCache());
            FilterControl = new YodaViewBaseBrowserFilterControl<Entity>(this, DataControl, LayoutView, GetCache());
            ActionControl = new YodaViewBaseBrowserActionControl<Entity>(this, DataControl, LayoutView, GetCache(), LayoutMode, new YodaViewBaseBrowserActionControl<Entity>.GetViewEditAction(GetViewEdit));

            DataControl.SetPagingMode(GetPagingMode());
            DataControl.SetAsync(Async);
            GetActionsAfterRefresh().ForEach(t => DataControl.PushAfterRefreshAction(t.Item1, t.Item2));

            ActionControl.RegisterEventOnSelectedAction(new OnSelectedAction(OnSelected));

            // Double-click editing is wired only if it is not disabled and the alter button is
            // enabled at this point, which EnableButtons already set in the constructor.
            if (!NotSetDoubleClick && LayoutView.sb_alter_record.Enabled)
            {
                LayoutView.ControlWrapper.SetDoubleClick((sender, e) =>
                {
                    TreeList treeList = sender as TreeList;
                    if (treeList != null)
                    {
                        // In a tree, only leaf nodes open the editor; a node with children is
                        // skipped.
                        if (treeList.FocusedNode != null && !treeList.FocusedNode.HasChildren)
                        {
                            ActionControl.EventAlterRecord(sender, e);
                        }
                    }
                    else
                    {
                        ActionControl.EventAlterRecord(sender, e);
                    }
                });
            }

            // Runs after the action control exists, because RegisterRequestEvent forwards to it.
            RegisterRequestsActions();
            ConfigGrid();
        }

        public void DisableDoubleClick()
        {
            LayoutView.ControlWrapper.UnsetDoubleClick();
        }

        public virtual YodaPagingMode GetPagingMode()
        {
            return YodaPagingMode.InfiniteScroll;
        }

        /// <summary>
        /// Each subclass hook gets a fresh Entity; if a hook records errors, they are shown joined
        /// by newlines and the form closes before any control starts.
        /// </summary>
        public virtual void Init()
        {
            RegisterConstraints(new Entity());
            RegisterConditions(new Entity());

            if (!ContinueStartup)
            {
                GUI.AlertMessage(StartupErrors);
                LayoutView.MainForm.Close();
                return;
            }

            SyncronizeControl.SetAsync(Async);
            DataControl.SetAsync(Async);

            // Async jobs are registered in the order synchronize, data, grid, action, filter,
            // while the direct path starts filter before action.
            if (Async)
            {
                YodaWorkerManager manager = SimpleSingleton<YodaWorkerManager>.GetInstance();

                manager.RegisterContextAction(new YodaWorkerBuilder(this)
                    .SetMessage("Iniciando o syncronize")
                    .SetJob(new YodaWorkerAction(() => SyncronizeControl.Init()))
                    .Build());

                manager.RegisterContextAction(new YodaWorkerBuilder(this)
                    .SetControl(LayoutView.gc_body_container, false)
                    .SetMessage("Iniciando o data control")
                    .SetJob(new YodaWorkerAction(() => DataControl.Init()))
                    .Build());

                manager.RegisterContextAction(new YodaWorkerBuilder(this)
                    .SetControl(LayoutView.gc_body_container, false)
                    .SetMessage("Iniciando o grid control")
                    .SetJob(new YodaWorkerAction(() => GridControl.Init()))
                    .Build());

                manager.RegisterContextAction(new YodaWorkerBuilder(this)
                    .SetControl(LayoutView.gc_header_menu, false)
                    .SetMessage("Iniciando o action control")
                    .SetJob(new YodaWorkerAction(() => ActionControl.Init()))
                    .Build());

                manager.RegisterContextAction(new YodaWorkerBuilder(this)
                    .SetControl(LayoutView.gc_header_menu, false)
                    .SetMessage("Iniciando o filtro")
                    .SetJob(new YodaWorkerAction(() => FilterControl.Init()))
                    .Build());
            }
            else
            {
                SyncronizeControl.Init();
                Util.Runner.Run(new Action(DataControl.Init), LayoutView.gc_body_container);
                Util.Runner.Run(new Action(GridControl.Init), LayoutView.gc_body_container);
                Util.Runner.Run(new Action(FilterControl.Init), LayoutView.gc_header_menu);
                Util.Runner.Run(new Action(ActionControl.Init), LayoutView.gc_header_menu);
            }
        }

        public virtual string GetCaption()
        {
            return "No caption defined.";
        }

        public virtual void SetAsync(bool a_async)
        {
            Async = a_async;
        }

        /// <summary>
        /// Unregisters from the worker manager and disposes the popup menus that exist;
        /// Application.DoEvents then processes pending window messages.
        /// </summary>
        public void Free()
        {
            SimpleSingleton<YodaWorkerManager>.GetInstance().UnregisterContext(this);
            if (LayoutView.pm_action != null)
            {
                LayoutView.pm_action.Dispose();
            }
            if (LayoutView.pm_action_extra != null)
            {
                LayoutView.pm_action_extra.Dispose();
            }
            Application.DoEvents();
        }

        /// <summary>
        /// Default edit view for any entity; if ViewEdit is null, the action control ignores
        /// new-record requests.
        /// </summary>
        public virtual IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return ViewEdit;
        }

        public void SetLayoutMode(YodaViewLayoutMode a_layoutMode)
        {
            LayoutMode = a_layoutMode;
            EnableButtons(enablebuttons);
        }

        public void SetObserver(Observer a_observer)
        {
            ObserverContext = a_observer;
        }

        public virtual bool NeedViewEdit()
        {
            return false;
        }

        public virtual void RegisterConstraints(Entity a_entity)
        {
        }

        public virtual void RegisterConditions(Entity a_entity)
        {
        }

        /// <summary>
        /// The per-button flags take precedence: with enableDeleteButton = false and a_bool true,
        /// only the remove button is disabled. The null check on the new-record button guards all
        /// three assignments.
        /// </summary>
        public void EnableButtons(bool a_bool = true)
        {
            if (LayoutView.sb_new_record != null)
            {
                LayoutView.sb_new_record.Enabled = enableCreateButton ?? a_bool;
                LayoutView.sb_alter_record.Enabled = enableEditButton ?? a_bool;
                LayoutView.sb_remove_record.Enabled = enableDeleteButton ?? a_bool;
            }
        }

        /// <summary>
        /// Fluent; a constraint is required by default, so ValidateRequiredConstraint rejects a new
        /// record while its value is empty.
        /// </summary>
        public YodaViewBrowser<Entity> PushConstraint(string a_field, YodaViewGetCurrentValue a_value, bool a_required = true)
        {
            Constraints.Add(new Tuple<string, YodaViewGetCurrentValue, bool>(a_field, a_value, a_required));
            return this;
        }

        public YodaViewBrowser<Entity> PushParameter(string a_parameter, string a_value)
        {
            Parameters.Add(new Tuple<string, string>(a_parameter, a_value));
            return this;
        }

        /// <summary>
        /// The overload with a getter stores into DeferredParameters instead of Parameters.
        /// </summary>
        public YodaViewBrowser<Entity> PushParameter(string a_parameter, YodaViewGetCurrentValue a_value)
        {
            DeferredParameters.Add(new Tuple<string, YodaViewGetCurrentValue>(a_parameter, a_value));
            return this;
        }

        public YodaViewBrowser<Entity> PushCondition(IYodaExpCondition a_exp)
        {
            Conditions.Add(a_exp);
            return this;
        }

        public virtual void RegisterRequestsActions()
        {
        }

        /// <summary>
        /// Needs Prepare to have run, since ActionControl is created there.
        /// </summary>
        public void RegisterRequestEvent(YodaViewAutoSaveAction a_action, YodaViewAutoSaveRule a_rule)
        {
            ActionControl.RegisterRequestEvent(a_action, a_rule);
        }

        public void Refresh()
        {
            DataControl.Refresh();
        }

        /// <summary>
        /// The link must be an Entity or null, otherwise the cast throws InvalidCastException;
        /// double-click is switched to selection only once ActionControl exists.
        /// </summary>
        public void SetSelectMode(object a_entityLink, ValidEntitySelected a_validate = null)
        {
            LayoutView.sb_select.Visible = true;
            SelectedEntity = (Entity)a_entityLink;
            SelectedActionValidate = a_validate;
            if (ActionControl != null)
            {
                LayoutView.ControlWrapper.SetDoubleClick(new EventHandler(ActionControl.EventSelect));
            }
        }

        private List<Tuple<Action, bool>> GetActionsAfterRefresh()
        {
            if (ActionsAfterRefresh == null)
                ActionsAfterRefresh = new List<Tuple<Action, bool>>();
            return ActionsAfterRefresh;
        }

        /// <summary>
        /// Must be called before Prepare to reach the data control; the flag is passed along with
        /// the action unchanged.
        /// </summary>
        public IYodaViewBrowser AddAfterRefreshAction(Action act, bool afterDataControlInitToo = false)
        {
            GetActionsAfterRefresh().Add(new Tuple<Action, bool>(act, afterDataControlInitToo));
            return this;
        }

        public bool IsAsynchronous()
        {
            return Async;
        }

        public void EnableCheck(bool useCheck = true)
        {
            LayoutView.ControlWrapper.EnableCheck(useCheck);
        }

        public int[] GetSelectedRows()
        {
            return LayoutView.ControlWrapper.GetSelectedRows();
        }

        /// <summary>
        /// Maps selected row indexes to the data source's objects; rows [0, 2] give the first and
        /// third objects.
        /// </summary>
        public List<Entity> GetSelectedObjects()
        {
            return GetSelectedRows().Select(i => DataControl.DataSource.Objects()[i]).ToList();
        }

        /// <summary>
        /// For each entity property with YodaViewDisplayAttribute, finds the column by the
        /// attribute's text and applies MinWidth only when it is positive. Columns that are not a
        /// GridColumn become null through the as-cast and are skipped.
        /// </summary>
        public void ConfigGrid()
        {
            if (GridControl == null)
                return;

            foreach (PropertyInfo property in typeof(Entity).GetProperties())
            {
                YodaViewDisplayAttribute display = property.GetCustomAttributes(typeof(YodaViewDisplayAttribute), true).FirstOrDefault() as YodaViewDisplayAttribute;
                if (display == null)
                    continue;

                GridColumn column = GridControl.GetLayout().ControlWrapper.GetColumn(display.Text) as GridColumn;
                if (column != null && display.MinWidth > 0)
                {
                    column.MinWidth = display.MinWidth;
                }
            }
        }

        public int Count()
        {
            return DataControl.DataSource.Count();
        }
    }
}
