/*
 * Base edit view for one entity type, driving four managers (current record, request, action and
 * detail) that share this view's Watcher and Context. Prepare builds the managers, then runs the
 * loading display, component creation, layout building, layout formatting, form configuration and
 * a ControlStateChanged notification in order, through the worker manager or Runner depending on
 * SetAsync. Subclasses customize the view by overriding the virtual hooks. Init starts each
 * manager, NotifyCurrent broadcasts Current, and Free releases the managers, deferring through a
 * timer while CanFree is false. Entities whose direct base is YodaBaseEntity get four audit
 * fields.
 */
using DevExpress.XtraEditors;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda.Util;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Timers;
using System.Windows.Forms;
using static Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner;
using Timer = System.Timers.Timer;

namespace Dalnovio.Framework.Yoda
{
    public class YodaViewEdit<Entity> : IYodaViewEdit
        where Entity : YodaEntity, new()
    {
        public delegate void RegisterOrUnregisterEventAction();

        protected TableLayoutControlDesigner LayoutViewEdit { get; set; }
        protected YodaLayoutViewBaseEdit LayoutView { get; set; }

        protected IYodaViewEditManager<Entity> CurrentRecordManager { get; set; }
        private IYodaViewEditManager<Entity> RequestControlManager { get; set; }
        /// <summary>
        /// Each pair holds an action and a rule combination, and each pair is later registered once
        /// for every single rule it contains.
        /// </summary>
        private List<Tuple<YodaViewAutoSaveAction, YodaViewAutoSaveRule>> CombinedRequestEvents = new List<Tuple<YodaViewAutoSaveAction, YodaViewAutoSaveRule>>();
        protected IYodaViewEditManager<Entity> ActionManager { get; set; }
        private IYodaViewEditManager<Entity> DetailManager { get; set; }
        /// <summary>
        /// ConfigureManager fills this in creation order: current record, request, action, detail;
        /// Init, RegisterEvents, UnregisterEvents and FreeNow all follow that order.
        /// </summary>
        private List<IYodaViewEditManager<Entity>> Managers { get; set; }

        private string _caption;
        private bool Async;

        /// <summary>
        /// Observer shared with every manager; this view registers on it for ChangeCurrent.
        /// </summary>
        public Observer Watcher { get; private set; }
        /// <summary>
        /// Per-view key handed to every manager and worker job, and released from the worker
        /// manager in FreeNow.
        /// </summary>
        public object Context { get; private set; }

        public Entity Current { get; set; }
        public RegisterOrUnregisterEventAction RegisterEventAction { get; set; }
        public RegisterOrUnregisterEventAction UnregisterEventAction { get; set; }

        protected TextEdit te_created_by { get; set; }
        protected DateEdit de_created_at { get; set; }
        protected TextEdit te_updated_by { get; set; }
        protected DateEdit de_updated_at { get; set; }

        /// <summary>
        /// True only when Entity's direct base type is YodaBaseEntity; an entity that derives from
        /// a subclass of YodaBaseEntity yields false and gets no audit fields.
        /// </summary>
        public bool audit;

        /// <summary>
        /// Starts false, so a Free before the first NotifyCurrent only enables the timer, which
        /// fires every 100 ms and frees only once this becomes true.
        /// </summary>
        protected bool CanFree { get; set; }
        protected Timer FreeTimer { get; set; }

        /// <summary>
        /// The Watcher and layout objects are built here, but the managers are built only in
        /// Prepare, so GetCurrent, BindTo and the other manager wrappers need Prepare to have run.
        /// </summary>
        public YodaViewEdit(string caption = "No caption defined.")
        {
            this._caption = caption;
            Async = false;

            Managers = new List<IYodaViewEditManager<Entity>>();
            Watcher = new Observer();
            Watcher.RegisterContext(this);

            Watcher.RegisterContextAction(this, ObserverEvent.TargetContext.ChangeCurrent,
                new ObserverAction(EventOnChangedCurrent));

            LayoutView = new YodaLayoutViewBaseEdit();
            LayoutViewEdit = new TableLayoutControlDesigner(0, true);

            InitContext();

            audit = typeof(Entity).BaseType == typeof(YodaBaseEntity);
        }

        public IYodaLayoutView GetLayoutView()
        {
            return LayoutView;
        }

        private void PrepareRegisterWorker(string a_message, Control a_control, YodaWorkerAction a_action)
        {
            SimpleSingleton<YodaWorkerManager>.GetInstance().RegisterContextAction(
                new YodaWorkerBuilder(Context)
                    .SetMessage(a_message)
                    .SetControl(a_control, false)
                    .SetJob(a_action)
                    .Build()
            );
        }

        public void Prepare()
        {
            // Runs directly and before any queued step, because the steps below call into
            // CurrentRecordManager, which this creates.
            CreateControls();

            // Each step is its own worker job or Runner call on the given control, issued in this
            // order; RegisterWorkers is called before the steps, so subclass jobs are registered
            // ahead of them.
            if (IsAsynchronous())
            {
                RegisterWorkers();
                PrepareRegisterWorker("Desenhando loading",
                        LayoutView.gc_body, () => CurrentRecordManager.ShowLoading(true)
                );

                PrepareRegisterWorker("Criando os componentes",
                        LayoutView.gc_body, () => CreateComponents()
                );

                PrepareRegisterWorker("Criando o layout",
                        LayoutView.Layout.Layout, () => LayoutViewEdit = GetLayout()
                );

                PrepareRegisterWorker("Configurando o layout",
                        LayoutView.gc_body, () => ConfigureLayoutView()
                );

                PrepareRegisterWorker("Configurando o formulário",
                        LayoutView.gc_body, () => ConfigureForm()
                );

                PrepareRegisterWorker("Ativando eventos",
                        LayoutView.gc_body, () => Watcher.NotifyChange(ObserverEvent.TargetContext.ControlStateChanged, null)
                );
            }
            else
            {
                Runner.Run(
                        () => CurrentRecordManager.ShowLoading(true),
                        LayoutView.gc_body);

                Runner.Run(
                        () => CreateComponents(),
                        LayoutView.gc_body);

                Runner.Run(
                        () => LayoutViewEdit = GetLayout(),
                        LayoutView.Layout.Layout);

                Runner.Run(
                        () => ConfigureLayoutView(),
                        LayoutView.gc_body);

                Runner.Run(
                        () => ConfigureForm(),
                        LayoutView.gc_body);

                Runner.Run(
                        () => Watcher.NotifyChange(ObserverEvent.TargetContext.ControlStateChanged, null),
                        LayoutView.gc_body);
            }
        }

        private void InitContext()
        {
            // A fresh GUID string, so every view instance has its own worker and observer key.
            this.Context = new Regex("[^a-zA-Z0-9 -]").Replace(Guid.NewGuid().ToString(), string.Empty);

            if (IsAsynchronous())
                SimpleSingleton<YodaWorkerManager>.GetInstance().RegisterContext(Context,
                    () =>
                        true
                );
        }

        /// <summary>
        /// Managers receive the Async value current at this point, so SetAsync has to be called
        /// before Prepare for the managers to see it.
        /// </summary>
        private void ConfigureManager(IYodaViewEditManager<Entity> a_manager)
        {
            a_manager.SetController(GetController());
            a_manager.SetLayoutViewBase(LayoutView);
            a_manager.SetLayoutViewEdit(LayoutViewEdit);
            a_manager.SetAsync(Async);
            Managers.Add(a_manager);
        }

        private void CreateControls()
        {
            // Stays hidden while the managers and components are built; Bind later adds it to
            // gc_body_edit.
            LayoutViewEdit.Layout.Visible = false;

            CurrentRecordManager = new YodaViewEditManagerCurrentRecord<Entity>(GetContext(), Watcher);
            ConfigureManager(CurrentRecordManager);
            // Save button clicks go straight to the current-record manager's EventSave.
            LayoutView.sb_save.Click += ((YodaViewEditManagerCurrentRecord<Entity>)CurrentRecordManager).EventSave;

            // The request manager gets GetValidator as a delegate, so overriding GetValidator
            // changes validation for each auto-save rule.
            RequestControlManager = new YodaViewEditManagerRequest<Entity>(GetContext(), Watcher);
            ConfigureManager(RequestControlManager);
            (RequestControlManager as YodaViewEditManagerRequest<Entity>).SetValidator(GetValidator);

            ActionManager = new YodaViewEditManagerAction<Entity>(GetContext(), Watcher);
            ConfigureManager(ActionManager);

            DetailManager = new YodaViewEditManagerDetail<Entity>(GetContext(), Watcher);
            ConfigureManager(DetailManager);

            // The hook runs once all four managers exist and are in Managers.
            AfterCreateControls();
        }

        private void ConfigureForm()
        {
            // Subclass hooks run first, and the loop after RegisterRequestsActions then registers
            // the combined handlers that it queued.
            this.ConfigureLookups();
            this.RegisterAndUnregisterEvents();
            this.RegisterEvents();
            this.RegisterDefaultEvents();
            this.RegisterRequestsActions();
            // Splits each combination into single rules: an action registered for Insert | Update
            // is registered once under Insert and once under Update.
            foreach (var combined in CombinedRequestEvents)
                foreach (YodaViewAutoSaveRule rule in Enumerations.GetValues<YodaViewAutoSaveRule>())
                    if (combined.Item2.HasFlag(rule))
                        (RequestControlManager as YodaViewEditManagerRequest<Entity>).RegisterRequestEvent(combined.Item1, rule);

            // Details and the initial binding use a blank entity; records arrive later through the
            // ChangeCurrent notification.
            this.RegisterDetails(new Entity());
            this.RegisterDetailsConstraints();
            this.RegisterDetailsConditions();

            Bind(new Entity());
        }

        public void NotifyCurrent()
        {
            try
            {
                // While this is false, Free defers to the timer, and the finally restores it even
                // if the call throws. In async mode the job is only queued, so CanFree is true
                // again before the job runs.
                CanFree = false;
                if (Async)
                    SimpleSingleton<YodaWorkerManager>.GetInstance().RegisterContextAction(
                        new YodaWorkerBuilder(Context)
                            .SetMessage("Carregando o registro")
                            .SetControl(LayoutView.gc_body, false)
                            .SetJob(() => Watcher.NotifyChange(ObserverEvent.TargetContext.ChangeCurrent, Current))
                            .Build()
                    );
                else
                    Runner.Run(() => Watcher.NotifyChange(ObserverEvent.TargetContext.ChangeCurrent, Current), LayoutView.gc_body);
            }
            finally
            {
                CanFree = true;
            }
        }

        private void ConfigureLayoutView()
        {
            YodaExtensionControl.Format(LayoutViewEdit.Layout.Controls);
        }

        public virtual void Init()
        {
            // Managers start in list order, each as its own worker job or Runner call.
            if (Async)
                Managers.ForEach(manager =>
                    SimpleSingleton<YodaWorkerManager>.GetInstance().RegisterContextAction(
                        new YodaWorkerBuilder(Context)
                            .SetMessage(string.Format("Iniciando o manager: {0}", manager.GetType().Name))
                            .SetControl(LayoutView.gc_body, false)
                            .SetJob(() => { manager.Init(); })
                            .Build()
                    )
                );
            else
                Managers.ForEach(manager => Runner.Run(manager.Init, LayoutView.gc_body));
        }

        public void Free()
        {
            // Frees at once when allowed; otherwise it enables the timer, and its Elapsed handler
            // frees on a later tick.
            if (CanFree)
                FreeNow();
            else
                GetFreeTimer().Enabled = true;
        }

        private void FreeNow()
        {
            SimpleSingleton<YodaWorkerManager>.GetInstance().UnregisterContext(Context);
            Managers.ForEach(x => x.Free());

            if (LayoutView.pm_action != null)
            {
                LayoutView.pm_action.Dispose();
            }
        }

        public virtual void SetItemMenuHint(string hint)
        {
            LayoutView.sb_action.ToolTip = hint;
        }

        public virtual void EnableExtraActions(bool enable)
        {
            LayoutView.sb_action.Enabled = enable;
        }

        public virtual void AddItemMenu(DevExpress.XtraBars.BarItem item, bool enable = true, string hint = "", bool separator = false)
        {
            item.Enabled = enable;
            item.Hint = hint;

            LayoutView.pm_action.ItemLinks.Add(item, separator);

            // This is a bar-manager setting, so the enable flag of the most recently added item
            // decides screen tips for all menus: tips show only when that item was added disabled.
            LayoutView.bm_manager.ShowScreenTipsInMenus = !enable;

            // Reassigned on every add; attaching pm_action is what gives sb_action its dropdown.
            LayoutView.sb_action.DropDownControl = LayoutView.pm_action;

            item.Manager.ShowShortcutInScreenTips = true;
        }

        public virtual void AddItemMenu(DevExpress.XtraBars.BarSubItem item)
        {
            LayoutView.pm_action.ItemLinks.Add(item);

            LayoutView.sb_action.DropDownControl = LayoutView.pm_action;
        }

        public virtual string GetCaption()
        {
            return _caption;
        }

        public void SetAsync(bool a_async)
        {
            Async = a_async;
        }

        /// <summary>
        /// Delegates to the current-record manager; like the other cast wrappers here, it needs the
        /// managers that Prepare creates.
        /// </summary>
        public void BindTo(Control a_control, string a_fieldName)
        {
            (CurrentRecordManager as YodaViewEditManagerCurrentRecord<Entity>).BindTo(a_control, a_fieldName);
        }

        public void BindTo(IYodaViewLookup a_control, string a_property)
        {
            (CurrentRecordManager as YodaViewEditManagerCurrentRecord<Entity>).BindTo(a_control, a_property);
        }

        public void LoadCustomFields()
        {
            (CurrentRecordManager as YodaViewEditManagerCurrentRecord<Entity>).LoadCustomFields(null);
        }

        #region Códigos de instalação necessários.
        /// <summary>
        /// ConfigureManager calls this once per manager, so by default each manager gets a separate
        /// controller.
        /// </summary>
        public virtual YodaController<Entity> GetController()
        {
            return new YodaController<Entity>();
        }

        public virtual TableLayoutControlDesigner GetLayout()
        {
            // Appends one row with the four audit editors, labelled created by, created at,
            // updated by and updated at; they exist because CreateComponents built them under the
            // same flag.
            if (this.audit)
            {
                this.LayoutViewEdit.AddRows(1);

                this.LayoutViewEdit
                    .GetRow()
                        .NewItem(te_created_by, 1, 3, 1, true)
                            .SetItemText("Criado por", true, false)
                        .BackToRow()
                        .NewItem(de_created_at, 4, 3, 1, true)
                            .SetItemText("Criado em", true, false)
                        .BackToRow()
                        .NewItem(te_updated_by, 7, 3, 1, true)
                            .SetItemText("Atualizado por", true, false)
                        .BackToRow()
                        .NewItem(de_updated_at, 10, 3, 1, true)
                            .SetItemText("Atualizado em", true, false)
                        .BackToRow()
                    .BackToLayoutControl()
                .Build();
            }

            // Without audit the designer is returned unchanged; Prepare stores the result back
            // into LayoutViewEdit.
            return this.LayoutViewEdit;
        }

        public virtual void RegisterDefaultEvents()
        {

        }

        public virtual void RegisterAndUnregisterEvents()
        {
        }

        /// <summary>
        /// ConfigureForm calls this during Prepare; the managers register first, then the optional
        /// delegate set through SetRegisterEvent.
        /// </summary>
        public void RegisterEvents()
        {
            Managers.ForEach(x => x.RegisterEvents());

            if (RegisterEventAction != null)
                RegisterEventAction();
        }

        /// <summary>
        /// Mirror of RegisterEvents: the managers unregister first, then the optional delegate set
        /// through SetUnregisterEvent.
        /// </summary>
        public void UnregisterEvents()
        {
            Managers.ForEach(x => x.UnregisterEvents());

            if (UnregisterEventAction != null)
                UnregisterEventAction();
        }

        public void SetRegisterEvent(RegisterOrUnregisterEventAction a_action)
        {
            RegisterEventAction = a_action;
        }

        public void SetUnregisterEvent(RegisterOrUnregisterEventAction a_action)
        {
            UnregisterEventAction = a_action;
        }

        public virtual void RegisterWorkers()
        {
        }

        /// <summary>
        /// Builds the audit editors so that GetLayout and Bind can place and bind them; an override
        /// that skips base leaves them null.
        /// </summary>
        public virtual void CreateComponents()
        {
            if (this.audit)
            {
                te_created_by = LayoutControlComponentDesigner.TextEdit().Create(false);
                de_created_at = LayoutControlComponentDesigner.DateTimeEdit().Create(false);
                te_updated_by = LayoutControlComponentDesigner.TextEdit().Create(false);
                de_updated_at = LayoutControlComponentDesigner.DateTimeEdit().Create(false);
            }
        }

        public virtual void Bind(Entity a_entity)
        {
            // The edit layout joins the form here: it is added to gc_body_edit and raised above
            // the other controls there.
            LayoutView.gc_body_edit.Controls.Add(LayoutViewEdit.Layout);
            LayoutViewEdit.Layout.BringToFront();

            if (audit)
            {
                YodaBaseEntity rec = (YodaBaseEntity)(Object)a_entity;
                this.BindTo(te_created_by, "created_by");
                this.BindTo(de_created_at, "created_at");
                this.BindTo(te_updated_by, "updated_by");
                this.BindTo(de_updated_at, "updated_at");
            }
        }

        public virtual void ConfigureLookups()
        {
        }

        public virtual void RegisterRequestsActions()
        {
        }

        public virtual void RegisterDetails(Entity a_entity)
        {
        }

        public virtual void RegisterDetailsConstraints()
        {
        }

        public virtual void RegisterDetailsConditions()
        {
        }

        /// <summary>
        /// Handed to the request manager as a delegate in CreateControls; by default every rule
        /// gets a new YodaValidator.
        /// </summary>
        public virtual YodaValidator<Entity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            return new YodaValidator<Entity>();
        }

        #endregion Códigos de instalação necessários.

        #region Códigos criados devido ao uso.
        /// <summary>
        /// A handler for one rule is registered at once; one for several rules waits in
        /// CombinedRequestEvents until ConfigureForm registers it after RegisterRequestsActions,
        /// so a handler registered for exactly a rule comes first and is the one that runs.
        /// </summary>
        public void RegisterRequestEvent(YodaViewAutoSaveAction a_action, YodaViewAutoSaveRule a_rule)
        {
            if (Enum.IsDefined(typeof(YodaViewAutoSaveRule), a_rule))
                (RequestControlManager as YodaViewEditManagerRequest<Entity>).RegisterRequestEvent(a_action, a_rule);
            else
                CombinedRequestEvents.Add(new Tuple<YodaViewAutoSaveAction, YodaViewAutoSaveRule>(a_action, a_rule));
        }

        public void RegisterDetail(Control a_control, IYodaViewBrowser a_detail)
        {
            (DetailManager as YodaViewEditManagerDetail<Entity>).PushDetail(a_control, a_detail);
        }

        public Entity GetCurrent()
        {
            return (CurrentRecordManager as YodaViewEditManagerCurrentRecord<Entity>).GetCurrentState();
        }

        public void SetModal(bool a_modal)
        {
            (RequestControlManager as YodaViewEditManagerRequest<Entity>).SetViewState(a_modal ? YodaViewState.Modal : YodaViewState.Child);
        }

        public void SetCloseAfterInsert()
        {
            (RequestControlManager as YodaViewEditManagerRequest<Entity>).CloseAfterInsert = true;
        }

        public object GetContext()
        {
            return Context;
        }

        private void EventOnChangedCurrent(object a_sender)
        {
            // A null sender becomes a blank entity, and a sender of another type becomes null
            // through the as cast.
            OnChangedCurrent(a_sender == null ? new Entity() : a_sender as Entity);
        }

        public virtual void OnChangedCurrent(Entity entity)
        {

        }

        public void SetCurrent<Entity1>(Entity1 a_entity)
            where Entity1 : YodaEntity, new()
        {
            // The cast through object lets any entity type compile; if Entity1 is not an Entity,
            // Current becomes null. Nothing is broadcast here, because NotifyCurrent does that.
            this.Current = (object)a_entity as Entity;
            AfterSetCurrent();
        }

        public void ParserFrom(IYodaViewLookup a_control)
        {
            (CurrentRecordManager as YodaViewEditManagerCurrentRecord<Entity>).ParserFrom(a_control);
        }

        public void ParserFrom(Control a_control)
        {
            (CurrentRecordManager as YodaViewEditManagerCurrentRecord<Entity>).ParserFrom(a_control);
        }

        public void ShowHideControl(Control a_control, bool a_hide)
        {
            LayoutViewEdit.ShowHideControl(a_control, a_hide);
        }

        public void SetItemText(Control a_control, string a_text, bool a_textVisible = true)
        {
            LayoutViewEdit.SetItemText(a_control, a_text, a_textVisible);
        }

        #endregion Códigos criados devido ao uso.

        #region Códigos criados para usos internos utilizado.
        public void ForceRequestAction(YodaViewAutoSaveRule a_rule)
        {
            // Only the three single rules are accepted; combined flags and any other value throw
            // NotSupportedException.
            switch (a_rule)
            {
                case YodaViewAutoSaveRule.Insert:
                    (RequestControlManager as YodaViewEditManagerRequest<Entity>).EventUpdate();
                    break;
                case YodaViewAutoSaveRule.Delete:
                    (RequestControlManager as YodaViewEditManagerRequest<Entity>).EventDelete();
                    break;
                case YodaViewAutoSaveRule.Update:
                    (RequestControlManager as YodaViewEditManagerRequest<Entity>).EventUpdate();
                    break;
                default:
                    throw new NotSupportedException("Implementação de ForceRequestAction não suportada.");
            }
        }

        public virtual int GetHeight()
        {
            // Default height of 600 for subclasses that don't override it.
            return 600;
        }

        public bool IsAsynchronous()
        {
            return Async;
        }

        /// <summary>
        /// Created lazily and disabled; Free enables it. Elapsed is marshalled to the body's UI
        /// thread, so FreeNow runs on the UI thread.
        /// </summary>
        protected Timer GetFreeTimer()
        {
            if (FreeTimer == null)
            {
                FreeTimer = new Timer();
                FreeTimer.Interval = 100;
                FreeTimer.Enabled = false;
                FreeTimer.SynchronizingObject = LayoutView.gc_body;
                FreeTimer.Elapsed += FreeTimer_Elapsed;
            }
            return FreeTimer;
        }

        private void FreeTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Checking Enabled drops ticks that arrive after the timer was disabled, and disabling
            // it before FreeNow makes one Free free only once.
            if (CanFree && FreeTimer.Enabled)
            {
                FreeTimer.Enabled = false;
                FreeNow();
            }
        }

        protected virtual void AfterSetCurrent()
        {

        }

        protected virtual void AfterCreateControls()
        {

        }

        #endregion Códigos criados para usos internos utilizado.
    }
}
