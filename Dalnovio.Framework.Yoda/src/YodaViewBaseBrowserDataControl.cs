/*
 * Connects a browser's search box and grid wrapper to a data source and reports the data source's
 * state to an observer. The constructor uses an in-cache source when a cache list is given,
 * otherwise a database source, and registers handlers for the observer's delete, insert, refresh,
 * get-current, verify, search-text and refresh-browser operations. Init must follow: it subscribes
 * to the source's position changes and loads data with the stored paging mode, constraints,
 * conditions and parameters. Search, Order, Refresh and deletion run inline, or after
 * SetAsync(true) are queued on the shared worker manager under one exclusive job key per kind of
 * work. Handlers answer by notifying the observer with Set, Clear, Reset or SetAfterInsert and the
 * current entity.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Dalnovio.Common.Utils;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// Entity must be a YodaEntity with a parameterless constructor, because Clear, Insert and
    /// Reset notifications send a freshly built Entity when there is no current record.
    /// </summary>
    public class YodaViewBaseBrowserDataControl<Entity> where Entity : YodaEntity, new()
    {

        #region Properties

            /// <summary>
            /// Assigned by the constructor. Replacing it after Init leaves the position-changed
            /// subscription on the old source's observer.
            /// </summary>
            public IYodaViewBrowerDataSource<Entity> DataSource { get; set; }

            /// <summary>
            /// Observer that receives this control's notifications. The constructor registers this
            /// instance on it as a context before adding any handlers.
            /// </summary>
            public Observer ObserverTarget { get; private set; }

            private ButtonEdit SearchEdit { get; set; }

            private YodaLayoutViewBaseBrowser LayoutView { get; set; }
       
            /// <summary>
            /// Passed to every YodaWorkerBuilder this control creates.
            /// </summary>
            private Object Context { get; set; }

            /// <summary>
            /// False by default, so all work runs on the calling thread until SetAsync(true) is
            /// called.
            /// </summary>
            private Boolean Async { get; set; }

            /// <summary>
            /// Loading indicator drawn over the wrapper's control during search, order, refresh and
            /// Init.
            /// </summary>
            private YodaViewGifLoading Gif { get; set; }

            private List<Tuple<String, YodaViewGetCurrentValue, Boolean>> Constraints { get; set; }

            private List<Tuple<String, String>> Parameters { get; set; }

            /// <summary>
            /// Public and passed to DataSource.Init, so any change must be made before Init to
            /// affect the load.
            /// </summary>
            public List<Tuple<String, YodaViewGetCurrentValue>> DeferredParameters { get; set; }

            private List<IYodaExpCondition> Conditions { get; set; }

            /// <summary>
            /// Defaults to InfiniteScroll. It is read by Init and by OnViewUpdated, which reloads
            /// the whole wrapper only under FullScan.
            /// </summary>
            private YodaPagingMode PagingMode { get; set; }

            /// <summary>
            /// This key and the three below are created once per instance and each is paired with
            /// Exclusive concurrence for one kind of job: browser update after delete, search,
            /// order and refresh.
            /// </summary>
            private Guid JobContextUpdateBrowser { get; set; }

            private Guid JobContextSearchText { get; set; }

            private Guid JobContextApplyOrder { get; set; }

            private Guid JobContextRefresh { get; set; }

            private IYodaControlWrapper Wrapper { get; set; }

            /// <summary>
            /// Created on first use by GetActionsAfterRefresh. Item2 marks actions that also run at
            /// the end of Init.
            /// </summary>
            private List<Tuple<Action, Boolean>> ActionsAfterRefresh { get; set; }

            /// <summary>
            /// Holds a single callback; RegisterActionOnSelectedChange replaces any earlier one.
            /// </summary>
            private Action<IYodaEntity> OnSelectedChange { get; set; }

        #endregion

        #region Events

        /// <summary>
        /// Reached on Enter. It hides the message item, shows the grid, and sends Reset with the
        /// current entity before the new search changes it.
        /// </summary>
        private void EventSearchEditValueChanged(object sender, EventArgs e)
        {
            LayoutView.lc_message_data.Visible = false;
            LayoutView.ControlWrapper.SetVisible(true);
            ObserverTarget.NotifyChange(YodaEntityOperation.Reset, DataSource.GetCurrent());
            Search(SearchEdit.Text);
        }

        /// <summary>
        /// An empty result set sends Clear with a new Entity, so listeners never get a null current
        /// record.
        /// </summary>
        private void OnViewRefreshRecord(Object a_sender)
        {
            if (DataSource.GetDTO().ResultSetCount == 0)
            {
                ObserverTarget.NotifyChange(YodaEntityOperation.Clear, new Entity());
            }
            else
            {
                ObserverTarget.NotifyChange(YodaEntityOperation.Set, DataSource.GetCurrent());
            }
        }

        /// <summary>
        /// The selection callback runs before observers get Set, and both receive the same current
        /// entity.
        /// </summary>
        private void OnDataSourcePositionChanged(Object a_sender)
        {
            if (OnSelectedChange != null) OnSelectedChange(DataSource.GetCurrent());
            ObserverTarget.NotifyChange(YodaEntityOperation.Set, DataSource.GetCurrent());
        }

        /// <summary>
        /// The sender must be the saved Entity: the direct cast throws on any other type.
        /// SetAfterInsert is sent only when that entity's State is Insert.
        /// </summary>
        private void OnViewUpdated(Object a_sender)
        {
            DataSource.RefreshCurrent((Entity)a_sender);
            if (this.PagingMode == YodaPagingMode.FullScan)
            {
                this.Wrapper.RefreshData();
            }
            if ((a_sender as Entity).State == YodaEntityState.Insert)
            {
                ObserverTarget.NotifyChange(YodaEntityOperation.SetAfterInsert, GetCurrent());
            }
        }

        private void OnViewGetCurrent(Object a_sender)
        {
            ObserverTarget.NotifyChange(YodaEntityOperation.Set, DataSource.GetCurrent());
        }

        private void OnViewVerifyDataSource(Object a_sender)
        {
            if (DataSource.GetDTO().ResultSetCount == 0)
            {
                ObserverTarget.NotifyChange(YodaEntityOperation.Clear, new Entity());
            }
        }

        /// <summary>
        /// Removes the current record. When no visible rows remain, it sends Insert with a new
        /// Entity to the data source's own observer and returns early, so the result count is not
        /// decremented. Otherwise it sends Set for the record that is now current, lowers the count
        /// by one (10 becomes 9), sends SetAfterInsert and expands the group.
        /// </summary>
        protected virtual void ActionOnViewDeleted()
        {
            DataSource.RemoveCurrent();

            if (DataSource.GetVisibleCount() == 0)
            {
                DataSource.ObserverContext.NotifyChange(YodaEntityOperation.Insert, new Entity());
                return;
            }

            ObserverTarget.NotifyChange(YodaEntityOperation.Set, DataSource.GetCurrent());
            DataSource.GetDTO().SetResultSetCount(DataSource.GetDTO().ResultSetCount - 1);
            ObserverTarget.NotifyChange(YodaEntityOperation.SetAfterInsert, GetCurrent());
            Wrapper.ExpandGroup();

        }

        /// <summary>
        /// In async mode the worker is bound to the grid control and uses the update-browser key.
        /// Otherwise Util.Runner runs the same action with that control.
        /// </summary>
        private void OnViewDeleted(Object a_sender)
        {
            if (Async)
                SimpleSingleton<YodaWorkerManager>.GetInstance().RegisterContextAction(
                    new YodaWorkerBuilder(this.Context).
                    SetControl(this.LayoutView.ControlWrapper.GetControl(), false).
                    SetMessage("Atualizando o browser").
                    SetJobConcurrence(YodaWorkerJobConcurrence.Exclusive, JobContextUpdateBrowser).
                    SetJob(new YodaWorkerAction(ActionOnViewDeleted)).
                    Build()
                );
            else
                Util.Runner.Run(ActionOnViewDeleted, LayoutView.ControlWrapper.GetControl());
        }


        #endregion

        #region Constructor

        /// <summary>
        /// Callers still need RegisterEvents and Init. A non-null a_cacheList selects the in-cache
        /// data source, and the other lists are stored as given.
        /// </summary>
        public YodaViewBaseBrowserDataControl(
            Observer a_observerTarget,
            object a_context,
            ButtonEdit a_buttonEdit,
            YodaLayoutViewBaseBrowser a_layoutView,
            List<Tuple<String, YodaViewGetCurrentValue, Boolean>> a_constraints,
            List<IYodaExpCondition> a_conditions,
            List<Entity> a_cacheList = null,
            List<Tuple<String, String>> a_parameters = null,
            List<Tuple<String, YodaViewGetCurrentValue>> a_deferred_parameters = null
        )
        {
            ObserverTarget = a_observerTarget;

            Context = a_context;

            SearchEdit = a_buttonEdit;

            LayoutView = a_layoutView;

            Constraints = a_constraints;

            Parameters = a_parameters;

            DeferredParameters = a_deferred_parameters;

            Conditions = a_conditions;

            Wrapper = LayoutView.ControlWrapper;

            PagingMode = YodaPagingMode.InfiniteScroll;

            if (a_cacheList != null)
            {
                DataSource = new YodaDataSourceInCache<Entity>(a_cacheList);
            }
            else
            {
                DataSource = new YodaDataSourceInDataBase<Entity>(false);
            }

            // Binds the new data source to the grid wrapper before any data is loaded.
            DataSource.SetControl(Wrapper);

            Gif = new YodaViewGifLoading(LayoutView.ControlWrapper.GetControl(), false);

            Async = false;

            JobContextUpdateBrowser = Guid.NewGuid();

            JobContextSearchText = Guid.NewGuid();

            JobContextApplyOrder = Guid.NewGuid();

            JobContextRefresh = Guid.NewGuid();

            // The context is registered before its actions, which are all keyed by this instance.
            ObserverTarget.RegisterContext(this);
            ObserverTarget.RegisterContextAction(this, YodaEntityOperation.Delete, OnViewDeleted);
            ObserverTarget.RegisterContextAction(this, YodaEntityOperation.Insert, OnViewUpdated);
            ObserverTarget.RegisterContextAction(this, YodaEntityOperation.RefreshRecord, OnViewRefreshRecord);
            ObserverTarget.RegisterContextAction(this, YodaEntityOperation.GetCurrent, OnViewGetCurrent);
            ObserverTarget.RegisterContextAction(this, YodaEntityOperation.VerifyDataSource, OnViewVerifyDataSource);
            ObserverTarget.RegisterContextAction(this, YodaEntityOperation.SetSearchText, OnSetSearchText);
            ObserverTarget.RegisterContextAction(this, YodaEntityOperation.RefreshBrowser, OnRefreshBrowser);
        }

        #endregion

        #region Behavior

        private void OnRefreshBrowser(Object a_sender)
        {
            Refresh();
        }

        private void OnSetSearchText(Object a_sender)
        {
            // Only changes the box text. No search runs until the user presses Enter.
            SearchEdit.Text = a_sender.ToString();
        }

        public void SetAsync(Boolean a_async)
        {
            Async = a_async;
        }

        /// <summary>
        /// The finally block hides the indicator even when Search throws.
        /// </summary>
        protected virtual void DoSearch(String SearchText)
        {
            try
            {
                Gif.ShowOn(true);
                this.DataSource.Search(SearchText);
                Wrapper.ExpandGroup();
            }
            finally
            {
                Gif.ShowOff(true);
            }
        }

        /// <summary>
        /// The indicator is shown and Application.DoEvents pumps messages so it paints before work
        /// starts. In async mode DoSearch runs as a job under the search key. In both modes
        /// DoSearch's finally hides the indicator.
        /// </summary>
        public void Search(String a_textToSearch)
        {
            Gif.ShowOn(true);
            Application.DoEvents();
            if (Async)
                SimpleSingleton<YodaWorkerManager>.GetInstance().RegisterContextAction(
                    new YodaWorkerBuilder(this.Context).
                    SetMessage(String.Format("Buscando o texto [{0}]", a_textToSearch)).
                    SetJobConcurrence(YodaWorkerJobConcurrence.Exclusive, JobContextSearchText).
                    SetJob(new YodaWorkerAction(() => DoSearch(a_textToSearch))).
                    Build()
                );
            else
                DoSearch(a_textToSearch);
        }

        /// <summary>
        /// Same pattern as DoSearch, with ordering applied by the data source.
        /// </summary>
        protected virtual void DoOrder(String OrderBy) {
            try
            {
                Gif.ShowOn(true);
                DataSource.Order(OrderBy);
                Wrapper.ExpandGroup();
            }
            finally
            {
                Gif.ShowOff(true);
            }
        }

        /// <summary>
        /// Follows the same sequence as Search, using the apply-order key.
        /// </summary>
        public void Order(String a_order)
        {
            Gif.ShowOn(true);
            Application.DoEvents();
            if (Async)
                SimpleSingleton<YodaWorkerManager>.GetInstance().RegisterContextAction(
                    new YodaWorkerBuilder(this.Context).
                    SetMessage(String.Format("Aplicando a ordenação [{0}]", a_order)).
                    SetJobConcurrence(YodaWorkerJobConcurrence.Exclusive, JobContextApplyOrder).
                    SetJob(new YodaWorkerAction(() => DoOrder(a_order))).
                    Build()
                );
            else
                DoOrder(a_order);
        }

        /// <summary>
        /// Reset is sent before reloading, with a new Entity when there is no current record. After
        /// the reload, Clear is sent if the result set is empty.
        /// </summary>
        protected virtual void ActionRefresh()
        {
            try
            {
                Gif.ShowOn(true);
                ObserverTarget.NotifyChange(YodaEntityOperation.Reset, DataSource.GetCurrent() == null?new Entity():DataSource.GetCurrent());
                DataSource.Refresh();
                Wrapper.ExpandGroup();
                if (DataSource.GetDTO().ResultSetCount == 0)
                {
                    ObserverTarget.NotifyChange(YodaEntityOperation.Clear, new Entity());
                }
            }
            finally
            {
                Gif.ShowOff(true);
            }
        }

        /// <summary>
        /// Runs every registered action in the order added, whatever its Item2 flag.
        /// </summary>
        protected virtual void ActionAfterRefresh()
        {
            GetActionsAfterRefresh().ForEach(t => t.Item1());
        }

        /// <summary>
        /// In async mode the after-refresh actions are set as the worker's after-job. Inline, they
        /// run right after ActionRefresh. Any exception caught here is rethrown as a plain
        /// Exception carrying only the original message.
        /// </summary>
        public void Refresh()
        {
            try
            {
                if (Async)
                    SimpleSingleton<YodaWorkerManager>.GetInstance().RegisterContextAction(
                        new YodaWorkerBuilder(this.Context).
                        SetMessage("Executando o Refresh").
                        SetJobConcurrence(YodaWorkerJobConcurrence.Exclusive, JobContextRefresh).
                        SetJob(new YodaWorkerAction(ActionRefresh)).
                        SetAfterJob(new YodaWorkerAction(() => ActionAfterRefresh())).
                        Build()
                    );
                else
                {
                    ActionRefresh();
                    ActionAfterRefresh();
                }

            }
            catch (Exception ex)
            {
                throw new Exception("Não foi possível atualizar a tela: " + ex.Message);
            }
        }

        #endregion

        #region Exposed Interface

        /// <summary>
        /// Pressing Enter in the search box starts a search. Each call adds another handler.
        /// </summary>
        public void RegisterEvents()
        {
            SearchEdit.KeyUp += new KeyEventHandler(SearchEdit_KeyUp);
        }

        void SearchEdit_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            EventSearchEditValueChanged(sender, e);
        }

        public void NewRecord()
        {
            DataSource.NewRecord();
        }

        /// <summary>
        /// Subscribes to PositionChanged on the data source's observer before the load so the first
        /// position change is reported. After the load, only after-refresh actions flagged with
        /// Item2 run.
        /// </summary>
        public void Init()
        {
            try
            {
                Gif.ShowOn(true);
                DataSource.ObserverContext.RegisterContext(this);
                DataSource.ObserverContext.RegisterContextAction(this, YodaEntityOperation.PositionChanged, OnDataSourcePositionChanged);
                DataSource.Init(PagingMode, Constraints, Conditions, Parameters, DeferredParameters);
                GetActionsAfterRefresh().ForEach(t => { if (t.Item2) t.Item1(); });
            }
            finally
            {
                Gif.ShowOff(true);
            }
        }

        public Entity GetCurrent()
        {
            return DataSource.GetCurrent();
        }

        /// <summary>
        /// Read by Init and OnViewUpdated, so it must be called before Init to shape the initial
        /// load.
        /// </summary>
        public void SetPagingMode(YodaPagingMode a_mode)
        {
            PagingMode = a_mode;
        }

        #endregion

        #region Implementation

        private List<Tuple<Action, Boolean>> GetActionsAfterRefresh()
        {
            if (ActionsAfterRefresh == null) ActionsAfterRefresh = new List<Tuple<Action, Boolean>>();
            return ActionsAfterRefresh;
        }

        /// <summary>
        /// Pass afterInitToo as true to run the action at the end of Init as well as after every
        /// Refresh.
        /// </summary>
        public void PushAfterRefreshAction(Action act, bool afterInitToo = false)
        {
            GetActionsAfterRefresh().Add(new Tuple<Action, bool>(act, afterInitToo));
        }

        public void RegisterActionOnSelectedChange(Action<IYodaEntity> act)
        {
            OnSelectedChange = act;
        }

        #endregion
    }
}
