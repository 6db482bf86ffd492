/*
 * Connects the buttons of an edit layout to an observer that carries entity events between views.
 * The constructor subscribes this instance to state, current, empty and searching notifications.
 * The setters, above all SetLayoutViewBase and SetLayoutViewEdit, must run before RegisterEvents
 * and before any of those notifications arrive, because the handlers use both layouts without null
 * checks. Button clicks turn into observer notifications: new record, refresh and delete. Incoming
 * notifications show or hide the header menu, the edit layout and the new-record button through
 * UpdateUI, which moves the work onto the control's UI thread when needed.
 */
using System;

namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// Controle e regras para Voces do tipo Edit.
    /// </summary>
    /// <typeparam name="Entity"><code>YodaEntity</code>.</typeparam>
    public class YodaViewEditManagerAction<Entity> : IYodaViewEditManager<Entity> where Entity : YodaEntity, new()
    {
        private Dalnovio.Common.Utils.Observer Watcher { get; set; }
        private object Context { get; set; }
        private YodaLayoutViewBaseEdit LayoutViewBase { get; set; }
        private Framework.TableLayoutControl.TableLayoutControlDesigner LayoutViewEdit { get; set; }
        private YodaController<Entity> Controller { get; set; }
        private Boolean Async { get; set; }
        /// <summary>
        /// Both states are written only by the OnSendState handlers, and the `as` cast stores null
        /// when the payload is not an Entity.
        /// </summary>
        private Entity CurrentState { get; set; }
        private Entity OldState { get; set; }

        /// <summary>
        /// Cria um novo registro em branco na aplicação.
        /// </summary>
        /// <param name="sender">Nulo.</param>
        /// <param name="e">Parâmetros dos eventos aplicados ao Control</param>
        public void EventNewRecord(object sender, System.EventArgs e)
        {
            // The new() constraint on Entity supplies the blank record that listeners receive with
            // OnNew.
            Watcher.NotifyChange((int)Components.EventType.OnNew, new Entity());
        }
        /// <summary>
        /// Recarrega o form de edição.
        /// </summary>
        /// <param name="sender">Nulo.</param>
        /// <param name="e">Parâmetros dos eventos aplicados ao Control</param>
        public void EventRefresh(object sender, System.EventArgs e)
        {
            // Refresh sends OldState again as OnCurrent, so listeners reload the last state that
            // was sent; if no state has arrived yet, null is sent.
            Watcher.NotifyChange((int)Components.EventType.OnCurrent, OldState);
        }
        private void EventJob(object sender, EventArgs e)
        {
            // Opens the job browser as a modal window built from the view context given to the
            // constructor.
            YodaLayoutViewDesigner.ShowBrowserModal(new YodaViewBrowserJob(Context), YodaViewLayoutMode.Web);
        }
        private void EventRemove(object sender, EventArgs e)
        {
            // Delete also sends OldState, so the record removed is the last one sent through
            // OnSendState.
            Watcher.NotifyChange((int)Components.EventType.OnDelete, OldState);
        }
        private void EventSendOldState(object a_sender)
        {
            OldState = a_sender as Entity;
        }
        private void EventSendCurrentState(object a_sender)
        {
            CurrentState = a_sender as Entity;
        }
        private void EventChangedCurrent(object a_sender)
        {
            // A current record shows the header menu and the edit layout and hides the new-record
            // button; EventEmpty sets these three flags the other way round.
            LayoutViewBase.gc_header_menu.UpdateUI(() => { LayoutViewBase.gc_header_menu.Visible = true; });
            LayoutViewBase.gc_body_edit.UpdateUI(() => { LayoutViewEdit.Layout.Visible = true; });
            LayoutViewBase.gc_body_edit.UpdateUI(() => { LayoutViewBase.sb_new_record.Visible = false; });
        }
        private void EventEmpty(object a_sender)
        {
            LayoutViewBase.gc_header_menu.UpdateUI(() => { LayoutViewBase.gc_header_menu.Visible = false; });
            LayoutViewBase.gc_body_edit.UpdateUI(() => { LayoutViewEdit.Layout.Visible = false; });
            LayoutViewBase.gc_body_edit.UpdateUI(() => { LayoutViewBase.sb_new_record.Visible = true; });
        }
        private void EventSearching(object a_sender)
        {
            // Searching hides only the header menu and leaves the body as it is.
            LayoutViewBase.gc_header_menu.UpdateUI(() => { LayoutViewBase.gc_header_menu.Visible = false; });
        }

        /// <summary>
        /// Instancia os ouvintes para eventos em Controls.
        /// </summary>
        /// <param name="a_context">Contexto da View</param>
        /// <param name="a_watcher">Instância de observador</param>
        public YodaViewEditManagerAction(Object a_context, Dalnovio.Common.Utils.Observer a_watcher)
        {
            Watcher = a_watcher;
            Context = a_context;
            // The instance is registered as a context first, and then each handler is attached
            // under it for one event type.
            Watcher.RegisterContext(this);
            Watcher.RegisterContextAction(this, (int)Components.EventType.OnSendState, EventSendCurrentState);
            Watcher.RegisterContextAction(this, (int)Components.EventType.OnSendState, EventSendOldState);
            Watcher.RegisterContextAction(this, (int)Components.EventType.OnCurrent, EventChangedCurrent);
            Watcher.RegisterContextAction(this, (int)Components.EventType.OnEmpty, EventEmpty);
            Watcher.RegisterContextAction(this, (int)Components.EventType.OnSearching, EventSearching);
        }
        /// <summary>
        /// Desregistra o observador.
        /// </summary>
        public void Free()
        {
            // Only the observer link is removed here; the button Click handlers stay attached
            // until UnregisterEvents runs.
            Watcher.Unregister(this);
        }
        public void Init()
        {
            
        }
        /// <summary>
        /// Registra os eventos na instância.
        /// </summary>
        public void RegisterEvents()
        {
            // Each call adds another set of handlers, so calling it twice without UnregisterEvents
            // makes one click fire its notification twice.
            LayoutViewBase.sb_refresh.Click += EventRefresh;
            LayoutViewBase.sb_job.Click += EventJob;
            LayoutViewBase.sb_remove.Click += EventRemove;
            LayoutViewBase.sb_new_record.Click += EventNewRecord;
        }
        /// <summary>
        /// Evento assíncrono.
        /// </summary>
        /// <param name="a_async">Entrada assíncrona (true).</param>
        public void SetAsync(Boolean a_async)
        {
            Async = a_async;
        }
        public void SetController(YodaController<Entity> a_controller)
        {
            Controller = a_controller;
        }
        public void SetLayoutViewBase(YodaLayoutViewBaseEdit a_layoutViewBase)
        {
            LayoutViewBase = a_layoutViewBase;
        }
        public void SetLayoutViewEdit(Dalnovio.Framework.TableLayoutControl.TableLayoutControlDesigner a_layoutViewEdit)
        {
            LayoutViewEdit = a_layoutViewEdit;
        }
        public void ShowLoading(bool a_showOn)
        {
         
        }
        /// <summary>
        /// Desregistra os eventos na view.
        /// </summary>
        public void UnregisterEvents()
        {
            // Detaches exactly the four handlers that RegisterEvents attached.
            LayoutViewBase.sb_refresh.Click -= EventRefresh;
            LayoutViewBase.sb_job.Click -= EventJob;
            LayoutViewBase.sb_remove.Click -= EventRemove;
            LayoutViewBase.sb_new_record.Click -= EventNewRecord;
        }
    }
}
