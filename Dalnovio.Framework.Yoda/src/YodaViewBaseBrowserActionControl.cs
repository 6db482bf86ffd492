/*
 * Connects a browser layout's buttons and popup menu to record operations on a shared data
 * control: refresh, order, filter, insert, edit, delete, select and export. Insert and edit open
 * the edit view returned by a caller-supplied delegate, modally in Desktop mode, and then refresh
 * the data. Delete happens only through registered request actions. Each registered (action, rule)
 * pair runs after the operation its rule names. Because Init reads these pairs to decide whether
 * the remove button is shown, RegisterRequestEvent calls must come before Init. The constructor
 * also subscribes to the data control's observer, so an observer event can start the same
 * new-record path as the button.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Dalnovio.API;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace Dalnovio.Framework.Yoda
{
    public class YodaViewBaseBrowserActionControl<Entity> where Entity : YodaEntity, new()
    {
        /// <summary>
        /// Returns the edit view for an entity; a null result makes EventNewRecord return without
        /// inserting anything.
        /// </summary>
        public delegate IYodaViewEdit GetViewEditAction(YodaEntity a_entity);

        /// <summary>
        /// Size handed to the edit dialog in ShowModal; both stay zero unless SetPrefSize is
        /// called.
        /// </summary>
        private int PrefWidth;
        private int PrefHeight;

        /// <summary>
        /// Captions left out of the order-by menu built in Init; null unless SetExceptionList runs
        /// before Init.
        /// </summary>
        public List<string> ExceptionList;

        private YodaLayoutViewBaseBrowser LayoutView { get; set; }
        private object Context { get; set; }
        private YodaViewBaseBrowserDataControl<Entity> DataControl { get; set; }
        private GetViewEditAction GetViewEdit { get; set; }
        private YodaViewLayoutMode LayoutMode { get; set; }
        private bool InCache { get; set; }
        /// <summary>
        /// Request actions paired with the rule that says when each runs; within one rule they run
        /// in registration order.
        /// </summary>
        private List<Tuple<YodaViewAutoSaveAction, YodaViewAutoSaveRule>> RequestsEvents { get; set; }

        public OnSelectedAction SelectedAction { get; set; }

        /// <summary>
        /// The data control's ObserverTarget must already exist, because this instance is
        /// registered as a context and event code 7 is mapped to EventObserverNewRecord.
        /// </summary>
        public YodaViewBaseBrowserActionControl(object a_context, YodaViewBaseBrowserDataControl<Entity> a_dataControl, YodaLayoutViewBaseBrowser a_layoutView, List<Entity> a_cacheList, YodaViewLayoutMode a_layoutMode, GetViewEditAction a_getViewEditAction)
        {
            Context = a_context;
            DataControl = a_dataControl;
            LayoutView = a_layoutView;
            InCache = a_cacheList != null;
            GetViewEdit = a_getViewEditAction;
            LayoutMode = a_layoutMode;
            RequestsEvents = new List<Tuple<YodaViewAutoSaveAction, YodaViewAutoSaveRule>>();

            DataControl.ObserverTarget.RegisterContext(this);
            DataControl.ObserverTarget.RegisterContextAction(this, 7, new ObserverAction(EventObserverNewRecord));
        }

        public void SetPrefSize(int width, int height)
        {
            PrefWidth = width;
            PrefHeight = height;
        }

        public void EventRefresh(object sender, EventArgs e)
        {
            DataControl.Refresh();
        }

        public void EventSelect(object sender, EventArgs e)
        {
            if (SelectedAction != null)
                SelectedAction(DataControl.GetCurrent());
        }

        private void EventOrder(object sender, ItemClickEventArgs e)
        {
            // The clicked menu item's caption is used as the ordering key.
            DataControl.Order(e.Item.Caption);
        }

        private void EventFilter(object sender, ItemClickEventArgs e)
        {
            // Fixed filters are cleared first so only one menu choice is active at a time.
            DataControl.DataSource.GetDTO().FixedFilters.Clear();
            if (e.Item.Caption == "Todos")
            {
                DataControl.DataSource.GetDTO().FixedFilters.AddRange(YodaExtensionLambda.GetDefaultFixcedFilter<Entity>(new Entity()));
            }
            else
            {
                DataControl.DataSource.GetDTO().FixedFilters.Add(new YodaViewDTOFilter { Id = ((SessionModel)e.Item.Tag).Id });
            }
            DataControl.Refresh();
        }

        private void EventJob(object sender, EventArgs e)
        {
            YodaViewBrowserJob browserJob = new YodaViewBrowserJob(Context);
            YodaLayoutViewDesigner.ShowBrowserModal(browserJob, YodaViewLayoutMode.Web);
        }

        public void EventNewRecord(object sender, EventArgs e)
        {
            // The current entity is passed only to check that an edit view exists.
            if (GetViewEdit(DataControl.GetCurrent()) == null)
                return;

            // A current entity with a null key is a record still being inserted, so a second
            // insert is refused.
            if (DataControl.DataSource.GetCurrent() != null && YodaExtensionEntity.KeyIsNull(DataControl.DataSource.GetCurrent()))
            {
                GUI.AlertMessage("Você já encontra-se inserindo um registro.");
                return;
            }

            DataControl.NewRecord();
            // Copies each constraint's current value onto the new entity, so it starts linked to
            // the parent values.
            UpdateConstraints(DataControl.GetCurrent());

            switch (LayoutMode)
            {
                case YodaViewLayoutMode.Web:
                    LayoutView.ControlWrapper.SetVisible(true);
                    LayoutView.lc_message_data.Visible = false;
                    break;
                case YodaViewLayoutMode.Desktop:
                    // A required constraint with no value (null, Guid.Empty or empty text) means
                    // there is no parent record; the data is refreshed instead of opening the
                    // editor.
                    if (!ValidateRequiredConstraint())
                    {
                        GUI.AlertMessage("Não é possível inserir este registro antes de inserir o registro pai.");
                        DataControl.Refresh();
                        return;
                    }
                    LayoutView.ControlWrapper.SetVisible(true);
                    LayoutView.lc_message_data.Visible = false;
                    // ShowModal blocks until the dialog closes, so the refresh that follows picks
                    // up the saved edit.
                    ShowModal();
                    DataControl.Refresh();
                    break;
            }

            // AfterInsert actions run in both modes; in Desktop mode they receive the current
            // entity after the refresh.
            foreach (Tuple<YodaViewAutoSaveAction, YodaViewAutoSaveRule> requestEvent in RequestsEvents)
            {
                if (requestEvent.Item2 == YodaViewAutoSaveRule.AfterInsert)
                {
                    requestEvent.Item1(DataControl.GetCurrent());
                }
            }
        }

        /// <summary>
        /// Applies the constraints to the current entity again, then hands the entity and layout
        /// mode to the designer, which configures and shows the dialog at the preferred size.
        /// </summary>
        private void ShowModal()
        {
            IYodaViewEdit viewEdit = GetViewEdit(DataControl.GetCurrent());
            YodaLayoutViewDesigner.ConfigureLayoutViewEdit(viewEdit, LayoutMode, UpdateConstraints(DataControl.GetCurrent()))
                .ShowModal(false, PrefWidth, PrefHeight);
        }

        public void EventAlterRecord(object sender, EventArgs e)
        {
            // Returns when the alter button is hidden; this also covers the double-click path that
            // the browser wires to this method.
            if (!LayoutView.sb_alter_record.Visible)
                return;

            if (DataControl.DataSource.GetCurrent() == null)
            {
                GUI.AlertMessage("Selecione um registro para alteração.");
                return;
            }

            LayoutView.ControlWrapper.SetVisible(true);
            LayoutView.lc_message_data.Visible = false;
            try
            {
                ShowModal();
            }
            catch (AccessViolationException)
            {
            }
            // Refreshes after the dialog closes so edits appear in the grid, and only then runs
            // the AfterUpdate actions.
            DataControl.Refresh();

            foreach (Tuple<YodaViewAutoSaveAction, YodaViewAutoSaveRule> requestEvent in RequestsEvents)
            {
                if (requestEvent.Item2 == YodaViewAutoSaveRule.AfterUpdate)
                {
                    requestEvent.Item1(DataControl.GetCurrent());
                }
            }
        }

        /// <summary>
        /// The entity is deleted only by Delete-rule actions; if several are registered, each runs
        /// and only the last one's result is checked for an error.
        /// </summary>
        private void EventRemoveRecord(object sender, EventArgs e)
        {
            if (DataControl.DataSource.GetCurrent() == null)
            {
                GUI.AlertMessage("Selecione um registro para exclusão.");
                return;
            }

            if (!GUI.QuestionMessage("Deseja realmente excluir este registro?"))
                return;

            APIResultSet result = new APIResultSet();
            foreach (Tuple<YodaViewAutoSaveAction, YodaViewAutoSaveRule> requestEvent in RequestsEvents)
            {
                if (requestEvent.Item2 == YodaViewAutoSaveRule.Delete)
                {
                    result = requestEvent.Item1(DataControl.GetCurrent());
                }
            }

            if (APIExtension.HasError(result))
            {
                GUI.ErrorMessage(result.Mensagem);
                return;
            }

            // On success, observers are notified with code 2 and the current entity, and then the
            // AfterDelete actions run.
            DataControl.ObserverTarget.NotifyChange(2, DataControl.GetCurrent());
            foreach (Tuple<YodaViewAutoSaveAction, YodaViewAutoSaveRule> requestEvent in RequestsEvents)
            {
                if (requestEvent.Item2 == YodaViewAutoSaveRule.AfterDelete)
                {
                    requestEvent.Item1(DataControl.GetCurrent());
                }
            }
        }

        /// <summary>
        /// Observer callback that runs EventNewRecord as if the new-record button had been clicked.
        /// </summary>
        private void EventObserverNewRecord(object a_sender)
        {
            EventNewRecord(LayoutView.sb_new_record, null);
        }

        /// <summary>
        /// Returns false as soon as any required constraint (Item3 true) yields null, Guid.Empty or
        /// a value whose text is empty; optional constraints are skipped. For example, ("ParentId",
        /// () =&gt; Guid.Empty, true) gives false.
        /// </summary>
        private bool ValidateRequiredConstraint()
        {
            foreach (Tuple<string, YodaViewGetCurrentValue, bool> constraint in DataControl.DataSource.GetDTO().Constraints)
            {
                if (!constraint.Item3)
                    continue;

                object value = constraint.Item2();
                if (value == null || (value is Guid && (Guid)value == Guid.Empty) || value.ToString() == string.Empty)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Writes each constraint's current value, required or not, into the entity property named
        /// by Item1, and returns the same entity so the call can be used inline.
        /// </summary>
        private Entity UpdateConstraints(Entity a_entity)
        {
            foreach (Tuple<string, YodaViewGetCurrentValue, bool> constraint in DataControl.DataSource.GetDTO().Constraints)
            {
                YodaExtensionEntity.SetPropertyValue(a_entity, constraint.Item1, constraint.Item2());
            }
            return a_entity;
        }

        public void SetExceptionList(List<string> a_exceptionlist)
        {
            ExceptionList = a_exceptionlist;
        }

        /// <summary>
        /// Each call adds one more subscription per button, so a second call makes every handler
        /// run twice.
        /// </summary>
        public void RegisterEvents()
        {
            LayoutView.sb_refresh.Click += EventRefresh;
            LayoutView.sb_new_record.Click += EventNewRecord;
            LayoutView.sb_alter_record.Click += EventAlterRecord;
            LayoutView.sb_remove_record.Click += EventRemoveRecord;
            LayoutView.sb_select.Click += EventSelect;
            LayoutView.sb_export.Click += EventExport;
        }

        /// <summary>
        /// Uses reflection on WinForms Control's private static EventClick key and its non-public
        /// Events list, then removes the whole delegate stored under that key. This clears every
        /// Click subscriber of the button, including ones added outside this class.
        /// </summary>
        public void RemoveClickEvent(SimpleButton b)
        {
            FieldInfo eventClickField = typeof(Control).GetField("EventClick", BindingFlags.Static | BindingFlags.NonPublic);
            object eventKey = eventClickField.GetValue(b);
            PropertyInfo eventsProperty = b.GetType().GetProperty("Events", BindingFlags.Instance | BindingFlags.NonPublic);
            EventHandlerList handlers = (EventHandlerList)eventsProperty.GetValue(b, null);
            handlers.RemoveHandler(eventKey, handlers[eventKey]);
        }

        public void RemoveEventoAdd()
        {
            LayoutView.sb_remove_record.Click -= EventRemoveRecord;
        }

        private void EventExport(object sender, EventArgs e)
        {
            // FullScan loads every row so the export contains the full result; afterwards the
            // paging mode is set to InfiniteScroll and the data is loaded again.
            DataControl.DataSource.GetDTO().SetPagingMode(YodaPagingMode.FullScan);
            DataControl.DataSource.Refresh();
            LayoutView.ControlWrapper.Export();
            DataControl.DataSource.GetDTO().SetPagingMode(YodaPagingMode.InfiniteScroll);
            DataControl.DataSource.Refresh();
        }

        /// <summary>
        /// Builds the order and filter menus from a fresh Entity. Shows the remove button only when
        /// a Delete action is registered, and the export button only in Desktop mode.
        /// </summary>
        public void Init()
        {
            YodaUtilPopupMenu.DrawPopupMenuOrderBy(LayoutView.pm_action, new Entity(), new ItemClickEventHandler(EventOrder), ExceptionList);
            YodaUtilPopupMenu.DrawPopupMenuFilterBy(LayoutView.pm_action, new Entity(), new ItemClickEventHandler(EventFilter));
            LayoutView.sb_remove_record.Visible = RequestsEvents.Exists(x => x.Item2 == YodaViewAutoSaveRule.Delete);
            LayoutView.sb_export.Visible = LayoutMode == YodaViewLayoutMode.Desktop;
        }

        /// <summary>
        /// The same action may be registered under several rules and then runs once for each of
        /// them.
        /// </summary>
        public void RegisterRequestEvent(YodaViewAutoSaveAction a_action, YodaViewAutoSaveRule a_rule)
        {
            RequestsEvents.Add(new Tuple<YodaViewAutoSaveAction, YodaViewAutoSaveRule>(a_action, a_rule));
        }

        /// <summary>
        /// Replaces any earlier selection callback; EventSelect calls it with the current entity.
        /// </summary>
        public void RegisterEventOnSelectedAction(OnSelectedAction a_action)
        {
            SelectedAction = a_action;
        }
    }
}
