/*
 * Keeps one entity record in step with the edit controls of a form and talks to the rest of the
 * screen only through an Observer watcher. The constructor subscribes to watcher events. A
 * CHANGEDCURRENT notification stores the selected entity as OldState and runs ParserFrom, either
 * as a worker job or through Runner. ParserFrom reloads the record by id through the controller
 * and writes its values into every bound control, lookup and custom field. ParserTo goes the other
 * way: it reads the controls back into CurrentState, packs custom fields into a JSON string and
 * snapshots the result as OldState. SetController, SetLayoutViewBase and SetLayoutViewEdit supply
 * objects that these paths dereference, so they have to run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Dalnovio.Common.Utils;
using DevExpress.XtraEditors;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda.Util;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Dalnovio.Framework.Yoda
{
    public class YodaViewEditManagerCurrentRecord<Entity> : IYodaViewEditManager<Entity> where Entity : YodaEntity, new()
    {
        
        #region fields

        /// <summary>
        /// Observer used both to receive the ManagerEvents subscribed in the constructor and to
        /// publish state notifications; Free removes this manager from it.
        /// </summary>
        private Dalnovio.Common.Utils.Observer Watcher { get; set; }

        /// <summary>
        /// Context object handed to YodaWorkerBuilder when the record load is queued as a worker
        /// job.
        /// </summary>
        private object Context { get; set; }
        private YodaLayoutViewBaseEdit LayoutViewBase { get; set; }

        private TableLayoutControlDesigner LayoutViewEdit { get; set; }

        private YodaController<Entity> Controller { get; set; }

        /// <summary>
        /// Maps each bound control to the entity property it reads and writes; BindTo fills it and
        /// refuses a control that is already present.
        /// </summary>
        private Dictionary<Control, String> BindControls { get; set; }
            
        /// <summary>
        /// Same mapping for lookups; Init also calls Init on every key here.
        /// </summary>
        private Dictionary<IYodaViewLookup, String> BindLookups { get; set; }

        /// <summary>
        /// Text editors created by LoadCustomFields, each mapped to "custom_field_dynamic." plus
        /// the custom field id; ParserTo strips that prefix to build JSON keys.
        /// </summary>
        private Dictionary<Control, String> CustomFields { get; set; }

        /// <summary>
        /// Working copy that the controls are filled from and read into; OldState is the snapshot
        /// from the last load or ParserTo, sent with SETSTATE, AFTERSAVE and the
        /// register/unregister notifications.
        /// </summary>
        private Entity CurrentState { get; set; }
        private Entity OldState { get; set; }

        /// <summary>
        /// Loading overlay on the base view body, created in SetLayoutViewBase; ShowLoading
        /// dereferences it, so that setter must run first.
        /// </summary>
        private YodaViewGifLoading GifLoading { get; set; }

        /// <summary>
        /// Set to Locked for the duration of ParserFrom and back to Unlocked in its finally block.
        /// </summary>
        public ManagerCurrentRecordState State { get; set; }

        /// <summary>
        /// When true, CHANGEDCURRENT loads the record through a YodaWorkerManager job; otherwise
        /// Util.Runner.Run is used.
        /// </summary>
        private Boolean Async { get; set; }

        /// <summary>
        /// Optional hook set by RegisterEntityDecorator, applied to the entity copies that
        /// ParserFrom produces.
        /// </summary>
        private Action<IYodaEntity> DecorateEntity { get; set; }

        #endregion

        #region states

        public enum ManagerCurrentRecordState
        {
            Unlocked,
            Locked
        }

        #endregion

        #region events
        public void EventBaseEditChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// AFTERSAVE with OldState is raised only while no ParserFrom load is in progress, so a
        /// save signalled during a reload is not announced.
        /// </summary>
        public void EventSave(object sender, EventArgs e)
        {
            if (State == ManagerCurrentRecordState.Unlocked)
                Watcher.NotifyChange(ManagerEvents.AFTERSAVE, this.OldState);
        }

        /// <summary>
        /// On focus loss of a regex-masked date editor, text that does not parse as a DateTime is
        /// replaced by DBNull.Value, so the field ends up empty rather than holding partial text.
        /// </summary>
        private void EventDateEditChanged(object sender, EventArgs e)
        {
            DateTime date;
            DateEdit a_dateEdit = sender as DateEdit;
            if (DateTime.TryParse(((Control)a_dateEdit).Text, out date))
            {
            }
            else
            {
                a_dateEdit.EditValue = DBNull.Value;
            }
        }

        /// <summary>
        /// FORCEPARSERTO handler: pulls the controls into CurrentState, then raises FORCEGETSTATE,
        /// which this manager also handles in EventGetState, so listeners get the freshly read
        /// state.
        /// </summary>
        private void EventParserTo(object a_sender)
        {
            this.ParserTo();
            Watcher.NotifyChange(ManagerEvents.FORCEGETSTATE, null);
        }

        /// <summary>
        /// Publishes CurrentState as GETSTATE, then OldState as SETSTATE; ParserFrom also calls
        /// this directly after loading.
        /// </summary>
        private void EventGetState(object a_sender)
        {
            Watcher.NotifyChange(ManagerEvents.GETSTATE, CurrentState);
            Watcher.NotifyChange(ManagerEvents.SETSTATE, OldState);
        }

        /// <summary>
        /// The sender is the newly selected entity. If it is not an Entity, the cast yields null,
        /// and ParserFrom then starts from a new empty entity.
        /// </summary>
        private void EventChangedCurrent(object a_sender)
        {
            this.OldState = a_sender as Entity;
            this.ShowLoading(true);

            YodaExtensionControl.UpdateUI(this.LayoutViewBase.Layout.Layout, new UpdateUIAction(() => LayoutViewBase.Layout.Layout.Visible = true));
            YodaExtensionControl.UpdateUI(this.LayoutViewEdit.Layout, new UpdateUIAction(() => this.LayoutViewEdit.Layout.Visible = true));

            // In async mode the load is registered as an Exclusive job under a fixed Guid, with
            // the edit layout given as the job's control.
            if (Async)
                SimpleSingleton<YodaWorkerManager>.GetInstance().RegisterContextAction
                                                (
                                                    new YodaWorkerBuilder(this.Context)
                                                    .SetMessage("Recuperando o registro atual")
                                                    .SetJobConcurrence(YodaWorkerJobConcurrence.Exclusive, new Guid("{30BA91CA-2AD9-4513-913B-BD14A227AF63}"))
                                                    .SetControl(this.LayoutViewEdit.Layout, false)
                                                    .SetJob(new YodaWorkerAction(() => ParserFrom()))
                                                    .Build()
                                                );
            else
                Util.Runner.Run(ParserFrom, this.LayoutViewEdit.Layout);
        }

        private void EventSearching(object a_sender)
        {
            this.ShowLoading(true);
        }

        /// <summary>
        /// EMPTY handler: hides the edit layout through UpdateUI.
        /// </summary>
        private void EventEmpty(object a_sender)
        {
            YodaExtensionControl.UpdateUI(this.LayoutViewEdit.Layout, new UpdateUIAction(() => this.LayoutViewEdit.Layout.Visible = false));
        }

        #endregion

        #region managers

        /// <summary>
        /// Registers this instance as a watcher context and subscribes five handlers; the layouts,
        /// controller and async flag are still unset and must come from the Set methods.
        /// </summary>
        public YodaViewEditManagerCurrentRecord(object a_context, Dalnovio.Common.Utils.Observer a_watcher)
        {
            this.Watcher = a_watcher;
            this.Context = a_context;
            BindControls = new Dictionary<Control, string>();
            BindLookups = new Dictionary<IYodaViewLookup, string>();
            CustomFields = new Dictionary<Control, string>();

            this.State = ManagerCurrentRecordState.Unlocked;

            this.Watcher.RegisterContext(this);

            this.Watcher.RegisterContextAction(this, ManagerEvents.FORCEPARSERTO, EventParserTo);
            this.Watcher.RegisterContextAction(this, ManagerEvents.FORCEGETSTATE, EventGetState);
            this.Watcher.RegisterContextAction(this, ManagerEvents.CHANGEDCURRENT, EventChangedCurrent);
            this.Watcher.RegisterContextAction(this, ManagerEvents.SEARCHING, EventSearching);
            this.Watcher.RegisterContextAction(this, ManagerEvents.EMPTY, EventEmpty);
        }

        public void ShowControlBox(Boolean b)
        {
            this.LayoutViewBase.MainForm.ControlBox = b;
        }

        public void Free()
        {
            this.Watcher.Unregister(this);
        }

        /// <summary>
        /// Reinitialises every lookup and raises UPDATELOOKUP between BEFOREUNREGISTEREVENTS and
        /// AFTERREGISTEREVENTS; the finally block sends the re-register notification even if a
        /// lookup's Init throws.
        /// </summary>
        public void Init()
        {
            try
            {
                this.Watcher.NotifyChange(ManagerEvents.BEFOREUNREGISTEREVENTS, OldState);
                this.BindLookups.ToList().ForEach(x => x.Key.Init());
                this.Watcher.NotifyChange(ManagerEvents.UPDATELOOKUP);
            }
            finally { this.Watcher.NotifyChange(ManagerEvents.AFTERREGISTEREVENTS, this.OldState); }
        }

        /// <summary>
        /// Walks the control tree recursively. Grid controls are skipped together with their
        /// children. ButtonEdit-derived editors other than ComboBoxEdit, DateEdit, CalcEdit,
        /// SearchLookUpEdit and SpinEdit are also skipped, and because continue bypasses the
        /// recursive call, their children are skipped as well.
        /// </summary>
        private void RegisterUnregisterEvents(Control a_control, Boolean a_register)
        {
            foreach (Control control in a_control.Controls)
            {
                if (control is GridControl) { continue; }

                if (control is LabelControl) { }
                else if (control is ButtonEdit)
                {
                    if (!(control is ComboBoxEdit) && !(control is DateEdit) && !(control is CalcEdit) && !(control is SearchLookUpEdit) && !(control is SpinEdit))
                        continue;
                }
                if (control is BaseEdit)
                {
                    if (a_register)
                    {
                        // Regex-masked date editors get the LostFocus date check, CalcEdits react
                        // on LostFocus, and all other editors react on EditValueChanged.
                        if ((control is DateEdit) && ((control as DateEdit).Properties.Mask.MaskType == DevExpress.XtraEditors.Mask.MaskType.RegEx))
                        {
                            control.LostFocus += EventDateEditChanged;
                        }
                        else if (control is CalcEdit)
                        {
                            control.LostFocus += EventBaseEditChanged;
                        }
                        else
                        {
                            (control as BaseEdit).EditValueChanged += EventBaseEditChanged;
                        }
                    }
                    else
                    {
                        (control as BaseEdit).EditValueChanged -= EventBaseEditChanged;
                    }
                }

                RegisterUnregisterEvents(control, a_register);
            }
        }

        /// <summary>
        /// Handlers are attached first and AFTERREGISTEREVENTS is raised afterwards;
        /// UnregisterEvents detaches them and then raises BEFOREUNREGISTEREVENTS.
        /// </summary>
        public void RegisterEvents()
        {
            this.RegisterUnregisterEvents(this.LayoutViewEdit.Layout, true);
            this.Watcher.NotifyChange(ManagerEvents.AFTERREGISTEREVENTS, OldState);// Aqui seta os eventos observer
        }

        public void UnregisterEvents()
        {
            this.RegisterUnregisterEvents(this.LayoutViewEdit.Layout, false);
            this.Watcher.NotifyChange(ManagerEvents.BEFOREUNREGISTEREVENTS, OldState);//Desregistra os eventos observer
        }

        public void SetController(YodaController<Entity> a_controller)
        {
            this.Controller = a_controller;
        }

        public void SetLayoutViewBase(YodaLayoutViewBaseEdit a_layoutViewBase)
        {
            this.LayoutViewBase = a_layoutViewBase;
            GifLoading = new YodaViewGifLoading(this.LayoutViewBase.gc_body, false);
        }

        public void SetLayoutViewEdit(TableLayoutControlDesigner a_layoutViewEdit)
        {
            this.LayoutViewEdit = a_layoutViewEdit;
        }

        public void SetAsync(Boolean a_async)
        {
            this.Async = a_async;
        }

        public void ShowLoading(Boolean a_showOn)
        {
            if (a_showOn == true)
            {
                GifLoading.ShowOn(true);
            }
            else
            {
                GifLoading.ShowOff(true);
            }
        }

        /// <summary>
        /// Adds text editors for the custom fields cached under the entity's module id. It returns
        /// without change when that id is the default Guid and throws when no edit layout is set.
        /// With a_control, every editor goes into that container and the container fills one new
        /// row. Without it, one row is added per cached definition, and each TextEdit definition
        /// gets its own row labelled with its translated description. Definitions of another tipo
        /// add no editor, but in that case they still count toward AddRows.
        /// </summary>
        public void LoadCustomFields(Control a_control = null)
        {
            if (LayoutViewEdit != null)
            {
                Guid id_module = YodaExtensionEntity.LoadIdModuleCustomField(new Entity());
                if (id_module == default(Guid))
                {
                    return;
                }

                foreach (var customFields in Dalnovio.Common.Utils.SimpleSingleton<YodaCustomFieldCacheSingleton>.GetInstance().CustomFields.Where(x => x.Key == id_module))
                {
                    if (a_control != null)
                    {
                        LayoutViewEdit.AddRows(1);
                        foreach (var cf in customFields.Value)
                        {
                            if (cf.tipo == YodaCustomFieldDataType.TextEdit.GetEnumDescription())
                            {
                                TextEdit addControl = (TextEdit)LayoutControlComponentDesigner.TextEdit().Create(a_enabled: true);
                                CustomFields.Add(addControl, "custom_field_dynamic." + cf.id);

                                a_control.Controls.Add(addControl);
                            }
                        }
                        LayoutViewEdit.GetRow().NewItem(a_control, 1, true).BackToRow().BackToLayoutControl();
                    }
                    else
                    {
                        LayoutViewEdit.AddRows(customFields.Value.Count);
                        foreach (var cf in customFields.Value)
                        {
                            if (cf.tipo == YodaCustomFieldDataType.TextEdit.GetEnumDescription())
                            {
                                TextEdit addControl = (TextEdit)LayoutControlComponentDesigner.TextEdit().Create(a_enabled: true);
                                CustomFields.Add(addControl, "custom_field_dynamic." + cf.id);

                                LayoutViewEdit.GetRow().NewItem(addControl, 1, true).SetItemText(cf.descricao, true/*Traduzir*/, false).BackToRow().BackToLayoutControl();
                            }
                        }
                    }
                }
            }
            else
            {
                throw new Exception("O Layout não está criado.");
            }
        }

        /// <summary>
        /// Requires CurrentState to be set, normally by a prior ParserFrom; each bound control and
        /// lookup writes its value into the property it is mapped to.
        /// </summary>
        public void ParserTo()
        {
            foreach (KeyValuePair<Control, String> binder in this.BindControls)
            {
                YodaExtensionControl.ParserTo(binder.Key, this.CurrentState, binder.Value);
            }

            foreach (KeyValuePair<IYodaViewLookup, String> binder in this.BindLookups)
            {
                YodaExtensionControl.ParserTo(binder.Key, this.CurrentState, binder.Value);
            }

            this.BindControls.ToList().ForEach(x => YodaExtensionControl.ParserTo(x.Key, this.CurrentState, x.Value));
            this.BindLookups.ToList().ForEach(x => YodaExtensionControl.ParserTo(x.Key, this.CurrentState, x.Value));

            // Builds a flat JSON object from the custom field editors. For example, fields with
            // ids 7 and 9 holding "a" and null give {"7": "a",\n"9": ""}, because Convert.ToString
            // turns null into an empty string and JsonConvert.ToString quotes and escapes each
            // value.
            String Json = string.Empty;
            this.CustomFields.ToList().ForEach(x =>
            {
                if (Json == string.Empty)
                {
                    Json += '\"' + x.Value.Replace("custom_field_dynamic.", "") + "\": " + JsonConvert.ToString(Convert.ToString(YodaExtensionControl.GetValue<Entity>(x.Key)));
                }
                else
                {
                    Json += ',' + Environment.NewLine + '\"' + x.Value.Replace("custom_field_dynamic.", "") + "\": " + JsonConvert.ToString(Convert.ToString(YodaExtensionControl.GetValue<Entity>(x.Key)));
                }
            });

            // campo_customizado is written only when at least one custom field exists; otherwise
            // its previous value stays.
            if (Json != string.Empty)
            {
                Json = '{' + Json + '}';
                this.CurrentState.SetPropertyValue("campo_customizado", Json);
            }

            // The just-parsed state becomes the new baseline snapshot.
            this.OldState = CurrentState.ShallowCopyEntity();
            this.OldState.UpdateHTML();
        }

        /// <summary>
        /// Reloads the selected record and fills the controls. BEFOREUNREGISTEREVENTS is raised
        /// first so listeners detach while values are written. The finally block re-announces
        /// registration, hides the overlay and unlocks even when loading fails.
        /// </summary>
        public void ParserFrom()
        {
            try
            {
                this.State = ManagerCurrentRecordState.Locked;
                this.ShowLoading(true);

                this.Watcher.NotifyChange(ManagerEvents.BEFOREUNREGISTEREVENTS, OldState);

                YodaExtensionControl.UpdateUI(LayoutViewBase.lc_status, new UpdateUIAction(() => LayoutViewBase.lc_status.Text = String.Empty));

                // With no selected entity, only CurrentState is reset and OldState stays null. If
                // the controller finds the record, OldState and CurrentState become two separate
                // shallow copies, both decorated. If it finds none, CurrentState copies the
                // selected entity.
                if (this.OldState != null)
                {
                    Entity a_deep = Controller.RetriveByID(this.OldState);
                    if (a_deep != null) {
                        this.OldState = a_deep.ShallowCopyEntity();
                        this.CurrentState = a_deep.ShallowCopyEntity();
                        if (DecorateEntity != null)
                        {
                            DecorateEntity(this.OldState);
                            DecorateEntity(this.CurrentState);
                        }
                    }
                    else
                    {
                        if (OldState != null)
                        {
                            this.CurrentState = OldState.ShallowCopyEntity();
                            if (DecorateEntity != null)
                                DecorateEntity(this.CurrentState);
                        }
                        else
                        {
                            this.OldState = new Entity();
                            this.CurrentState = new Entity();
                        }
                    }
                }
                else
                {
                    this.CurrentState = new Entity();
                }


                // States are published before the controls are filled.
                this.EventGetState(null);

                this.BindControls.ToList().ForEach(x => YodaExtensionControl.ParserFrom(x.Key, this.CurrentState, x.Value));
                this.BindLookups.ToList().ForEach(x => YodaExtensionControl.ParserFrom(x.Key, this.CurrentState, x.Value));

                this.CustomFields.ToList().ForEach(x => YodaExtensionControl.ParserFrom(x.Key, this.CurrentState, x.Value));

                // The main form's ControlBox is set through Invoke because this method can run on
                // a worker thread.
                SetProp _show = new SetProp(ShowControlBox);
                this.LayoutViewBase.MainForm.Invoke(_show, true);
            }
            finally
            {
                this.Watcher.NotifyChange(ManagerEvents.AFTERREGISTEREVENTS, this.OldState);// Aqui seta os eventos observer
                this.ShowLoading(false);
                this.State = ManagerCurrentRecordState.Unlocked;
            }
        }

        public delegate void SetProp(Boolean b);


        /// <summary>
        /// Refreshes one bound control from CurrentState; a control that was never bound is
        /// ignored.
        /// </summary>
        public void ParserFrom(Control a_control)
        {
            if (this.BindControls.ContainsKey(a_control))
            {
                YodaExtensionControl.ParserFrom(a_control, this.CurrentState, this.BindControls.Where(x => x.Key == a_control).First().Value);
            }
        }

        public void ParserFrom(IYodaViewLookup a_control)
        {
            if (this.BindLookups.ContainsKey(a_control))
            {
                YodaExtensionControl.ParserFrom(a_control, this.CurrentState, this.BindLookups.Where(x => x.Key == a_control).First().Value);
            }
        }

        /// <summary>
        /// Throws when the control is already bound; a new binding takes effect on the next
        /// ParserFrom or ParserTo.
        /// </summary>
        public void BindTo(Control a_control, String a_fieldName)
        {
            if (!this.BindControls.ContainsKey(a_control))
            {
                this.BindControls.Add(a_control, a_fieldName);
            }
            else
            {
                throw new Exception("Este controle já foi adicionado anteriormente.");
            }
        }

        public void BindTo(IYodaViewLookup a_control, String a_property)
        {
            if (!this.BindLookups.ContainsKey(a_control))
            {
                this.BindLookups.Add(a_control, a_property);
            }
            else
            {
                throw new Exception("Este controle já foi adicionado anteriormente.");
            }
        }

        /// <summary>
        /// Before any load, this returns a fresh empty entity that is not stored, so changes made
        /// to it are not kept.
        /// </summary>
        public Entity GetCurrentState()
        {
            return this.CurrentState == null ? new Entity() : this.CurrentState;
        }

        /// <summary>
        /// Replaces any earlier decorator; passing null turns decoration off.
        /// </summary>
        public void RegisterEntityDecorator(Action<IYodaEntity> decorator)
        {
            DecorateEntity = decorator;
        }
        #endregion
    }
}
