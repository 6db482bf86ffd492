/*
 * A browser data source that reads rows from the database a page at a time, for infinite
 * scrolling. Calls go in this order: constructor, SetControl, then Init. Init builds the DTO,
 * loads custom fields, creates the cursor, binds it to the control with a PositionChanged handler
 * and loads the first page by ordering with the default order. CallNextPage fetches one page with
 * that handler detached, sets State to InCache once a page comes back short, and queues the
 * cursor's Update on the UI. Moving the selection near the end of the loaded rows fetches the next
 * page, while Search, Order and Refresh clear the rows and start again from the first page.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using Dalnovio.Common.Utils;
using Dalnovio.Common.Database;
using System.Linq;
using LinqKit;
using Dalnovio.Framework.Yoda.Util;

namespace Dalnovio.Framework.Yoda
{
    public class YodaDataSourceInDataBase<Entity> : IDisposable, IYodaViewBrowerDataSource<Entity>, IYodaAsyncable where Entity : YodaEntity, new()
    {
        private IYodaControlWrapper ViewControl { get; set; }
        private YodaCursorInDataBase<Entity> Cursor { get; set; }
        private YodaViewDTO<Entity> DataTransferObject { get; set; }
        /// <summary>
        /// InCache means every row is loaded and scrolling fetches no more; InDataBase means more
        /// pages may exist.
        /// </summary>
        private YodaDataSourceState State { get; set; }
        public Observer ObserverContext { get; private set; }

        private bool IsAsync { get; set; }

        /// <summary>
        /// Observers hear of every move first. No page is fetched if fewer rows than one page are
        /// loaded or if State is InCache. Otherwise a fetch starts once the rows after Position
        /// drop to the threshold: with 200 rows loaded and Position 190, 10 rows remain, so a
        /// threshold of 10 or more fetches.
        /// </summary>
        void EventPositionChanged(object sender, EventArgs e)
        {
            if (GetCurrent() != null)
            {
                ObserverContext.NotifyChange((int)ObserverOperation.EventPositionChanged, GetCurrent());
            }
            if (Cursor.Objects().Count < YodaUtilInfiniteScroll.NumberRecordByPage())
                return;

            if (State == YodaDataSourceState.InCache)
                return;

            if ((Cursor.Objects().Count - Cursor.Position) <= YodaUtilInfiniteScroll.NumberRecordDiffToPaging())
            {
                // In async mode the fetch is registered with the worker manager as a job with a
                // progress message; otherwise Runner.Run runs it with the control.
                if (IsAsync)
                    SimpleSingleton<YodaWorkerManager>.GetInstance().RegisterContextAction(
                        new YodaWorkerBuilder(this)
                        .SetControl(ViewControl.GetControl(), false)
                        .SetMessage("Recuperando a próxima página")
                        .SetJob(new YodaWorkerAction(() =>
                        {
                            CallNextPage();
                        })).Build());

                else
                    Runner.Run(new Action(() => { CallNextPage(); }), ViewControl.GetControl());
            }
        }

        void LoadCustomFields()
        {
            // A default Guid means the entity has no custom-field module, so nothing is loaded;
            // otherwise that module's fields are read ordered by ordem and stored on the DTO.
            var id_module = YodaExtensionEntity.LoadIdModuleCustomField(new Entity());

            if (id_module != default(Guid))
            {
                // The using block disposes this separate controller right after the read.
                using (var controller = new YodaController<YodaCustomFieldEntity>())
                {
                    DataTransferObject.SetCustomFields(controller.RetriveAll(x => x.id_module == id_module, x => x.ordem));
                }
            }
        }

        /// <summary>
        /// The DTO and cursor stay null until Init; GetCurrent checks for a null cursor, but the
        /// other members use them directly.
        /// </summary>
        public YodaDataSourceInDataBase(bool UseDtoWithSimplifiedEntity = false)
        {
            State = YodaDataSourceState.Initializing;
            ObserverContext = new Observer();
        }

        public IYodaCursor<Entity> GetCursor()
        {
            return Cursor;
        }

        public void Init(YodaPagingMode a_pagingMode = YodaPagingMode.InfiniteScroll,
                        List<Tuple<string, YodaViewGetCurrentValue, bool>> a_constraints = null,
                        List<IYodaExpCondition> a_conditions = null,
                       List<Tuple<string, string>> a_parameters = null,
                       List<Tuple<string, YodaViewGetCurrentValue>> deferredParameters = null)
        {
            if (ViewControl == null)
            {
                throw new Exception("O método [SetControl] deve ser chamado antes de inicializar o DataSource.");
            }

            // Each Init builds a new DTO and cursor, replacing any earlier ones.
            DataTransferObject = new YodaViewDTO<Entity>();
            DataTransferObject.SetPagingMode(a_pagingMode);
            DataTransferObject.SetConstraint(a_constraints);
            DataTransferObject.SetCondition(a_conditions);
            DataTransferObject.SetParameter(a_parameters);
            DataTransferObject.SetDeferredParameters(deferredParameters);
            LoadCustomFields();
            // DTO.Init runs only after the paging mode, constraints, conditions, parameters and
            // custom fields are all set.
            DataTransferObject.Init();

            Cursor = new YodaCursorInDataBase<Entity>(DataTransferObject);
            ConfigureBindingSource();

            // Async mode registers this source with the worker manager, using a ping action that
            // returns true; Dispose unregisters it.
            if (IsAsynchronous())
                SimpleSingleton<YodaWorkerManager>.GetInstance().RegisterContext(this, new YodaWorkerPingAction(() => { return true; }));

            // The first page loads through Order, so it starts from InDataBase with the rows
            // cleared.
            Order(DataTransferObject.EntityContext.GetDefaultOrder());
        }

        public void SetControl(IYodaControlWrapper a_control)
        {
            ViewControl = a_control;
        }

        public void Order(string a_orderName)
        {
            // Setting InDataBase lets the position handler fetch more pages again after a new
            // order.
            State = YodaDataSourceState.InDataBase;

            DataTransferObject.SetFirstPage(true);
            DataTransferObject.ChangeOrder(a_orderName);
            CallNextPage(true);
        }

        private void CallNextPage(bool a_clearObjects = false)
        {
            List<Entity> ret = null;
            // The handler is detached while fetching, so position changes during the fetch can't
            // start a nested one; the finally block attaches it again even if the fetch throws.
            Cursor.PositionChanged -= EventPositionChanged;

            try
            {
                ret = Cursor.NextPage(a_firstPage: a_clearObjects);
            }
            finally
            {
                Cursor.PositionChanged += EventPositionChanged;
            }

            // With a page size of 200, a fetch returning 150 rows sets InCache and scrolling stops
            // fetching; a null result leaves InDataBase.
            State = (ret != null && ret.Count < YodaUtilInfiniteScroll.NumberRecordByPage()) ? YodaDataSourceState.InCache : YodaDataSourceState.InDataBase;

            // The bind runs through UpdateUI with the control: it clears rows on a fresh load or
            // appends them otherwise, then expands groups and notifies observers with the DTO.
            YodaExtensionControl.UpdateUI(ViewControl.GetControl(), new UpdateUIAction(() =>
            {
                Cursor.Update(a_clearObjects);
                ViewControl.ExpandGroup();
                ObserverContext.NotifyChange((int)YodaActionObserver.AfterExecuteQueryDataSource, DataTransferObject);
            }));
        }

        private void ConfigureBindingSource()
        {
            ViewControl.SetDataSource(Cursor);
            // The handler is attached only here, so positions change events only after Init.
            Cursor.PositionChanged += EventPositionChanged;
        }

        public YodaViewDTO<Entity> GetDTO()
        {
            return DataTransferObject;
        }

        public void Search(string a_text)
        {
            State = YodaDataSourceState.InDataBase;

            DataTransferObject.SetFirstPage(true);
            DataTransferObject.ChangeTextToSearch(a_text);
            CallNextPage(true);
        }

        public void Dispose()
        {
            SimpleSingleton<YodaWorkerManager>.GetInstance().UnregisterContext(this);
        }

        public void Refresh()
        {
            State = YodaDataSourceState.InDataBase;

            DataTransferObject.SetFirstPage(true);
            CallNextPage(true);
            ObserverContext.NotifyChange((int)ObserverOperation.EventPositionChanged, GetCurrent());
        }

        public int GetFullScanCount()
        {
            return Cursor.GetFullScanCount();
        }

        public YodaDataSourceState GetSate() { return State; }

        public Entity GetCurrent() { return (Cursor != null) ? Cursor.Actual() : null; }

        public void RefreshCurrent(Entity a_newState)
        {
            Cursor.ChangeCurrentState(a_newState);
            ViewControl.RefreshData();
        }

        public void NewRecord()
        {
            var entity = Cursor.New();
            Cursor.ChangeCurrent(entity);
            ViewControl.RefreshData();
            // A new row is not from the database, so the stored result count is raised by one to
            // include it.
            GetDTO().SetResultSetCount(GetDTO().ResultSetCount + 1);
            ObserverContext.NotifyChange((int)ObserverOperation.EventPositionChanged, GetCurrent());
        }

        public void RemoveCurrent()
        {
            // RemoveCurrent is the BindingSource method; it removes the row at Position from the
            // bound list.
            Cursor.RemoveCurrent();
            ViewControl.RefreshData();
        }

        public Entity Prior() { return Cursor.Prior(); }

        public Entity Next() { return Cursor.Next(); }

        public Entity Last() { return Cursor.Last(); }

        public Entity First() { return Cursor.First(); }

        public void Remove(Entity a_entity) { Cursor.Remove(a_entity); ViewControl.RefreshData(); }

        public int GetVisibleCount() { return Cursor.Count; }

        public List<Entity> Objects() { return Cursor.Objects(); }

        public void SetAsync(bool asynchronous)
        {
            IsAsync = asynchronous;
        }

        public bool IsAsynchronous()
        {
            return IsAsync;
        }

        public int Count() { return Cursor.Count; }
    }
}
