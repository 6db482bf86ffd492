/*
 * Binds a DevExpress SearchLookUpEdit, and optionally a companion TextEdit, to an entity data
 * source, so the user picks a record by the value of Fields[0] while Fields[1] is shown as its
 * description. Init runs the constraint and condition hooks, builds a database data source with
 * infinite-scroll paging, then configures the lookup and attaches its event handlers. SetCurrent
 * loads an entity by key and pushes its values into the controls. Searches run either as
 * worker-manager jobs sharing one per-instance Guid or through Runner, depending on IsAsync, and
 * control changes are posted through UpdateUI. Named action lists let callers hook in after a
 * refresh, after a find-box search and after a value change. The second class puts a TreeList
 * behind IYodaControlWrapper for tree display.
 */
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.Utils;
using DevExpress.Utils.Win;
using System.Reflection;
using System.ComponentModel.DataAnnotations;
using DevExpress.XtraLayout.Utils;
using DevExpress.Data;
using Dalnovio.Common.Resource;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations.Schema;
using NpgsqlTypes;



namespace Dalnovio.Framework.Yoda
{
    /* YodaViewLookup
   * 
   * Essa classe deve ser utilizada para utilizar a variável YodaDataSource para um controle que seja SearchLookUpEdit.
   *
   */
    public class YodaViewLookup<Entity> : IYodaViewLookup, IYodaAsyncable where Entity : YodaEntity, new()
    {
        /// <summary>
        /// Signature of the callbacks in EventsOnChanged; OnChanged casts the current selection to
        /// Entity before calling each one.
        /// </summary>
        public delegate void OnChangedAction(Entity a_entity);
        
        /* Propriedades
       * 
       * Lookup: SearchLookUpEdit que será utilizado para mostrar os registros.
       *
       *
       */
        protected SearchLookUpEdit Lookup { get; set; }
        /// <summary>
        /// Optional description box; it may be null, and every use below checks for that before
        /// touching it.
        /// </summary>
        private TextEdit Text { get; set; }

        /// <summary>
        /// Grid wrapper around Lookup, created in the constructor and handed to the data source in
        /// ConfigureDataSource.
        /// </summary>
        private IYodaControlWrapper ControlWrapper { get; set; }
        public IYodaViewBrowerDataSource<Entity> DataSource { get; set; }
        /// <summary>
        /// Fields[0] is the key, display and value member of the lookup; Fields[1] feeds the
        /// description TextEdit. Each entry also becomes a popup column, in this order.
        /// </summary>
        public string[] Fields { get; set; }

        /// <summary>
        /// Supplies the context passed to every YodaWorkerBuilder this class creates.
        /// </summary>
        private IYodaViewEdit Context { get; set; }

        // Controla a atualização dos TextBoxes após realizar o preenchimento do SearchLookUpEdit.
        private bool PopupConfigured { get; set; }
        /// <summary>
        /// Set to true only for the duration of EventBeforePopup; EventValueChanging reads it to
        /// skip the change raised when the find box is cleared.
        /// </summary>
        private bool PopupShown { get; set; }

        // Controla o Job que trabalha com o carregamento do lookup.
        private Guid JobContextSearch { get; set; }

        /// <summary>
        /// Chooses between worker-manager jobs (true) and Runner (false) for every search; changed
        /// through SetAsync.
        /// </summary>
        protected bool IsAsync { get; set; } // Controla se o lookup realiza as buscas de forma assíncrona.

        // Criação da lista de contrações
        private List<Tuple<string, YodaViewGetCurrentValue, bool>> Constraints { get; set; }

        // Criação da lista de condições
        private List<IYodaExpCondition> Conditions { get; set; }

        // Lista de eventos que são disparados quando o usuário edita um evento.
        public List<OnChangedAction> EventsOnChanged { get; set; }
        /// <summary>
        /// Created on first use by GetRegisteredActions, keyed by the names used in the three
        /// Get...Actions methods.
        /// </summary>
        private Dictionary<string, List<Action>> RegisteredActions { get; set; }

        /// <summary>
        /// Used by SetCurrent to reload an entity by its key; the constructor supplies a default
        /// when none is passed.
        /// </summary>
        private YodaController<Entity> Controller { get; set; }

        /* EventValueChanged
      * 
      * Executa a atualização dos TextBoxes de acordo com a seleção do SearchLookUpEdit.
      *
      */
        private void EventValueChanged(object sender, EventArgs e)
        {
            // Assumes the lookup's data is bound through a BindingSource, which the data source
            // set up in ConfigureDataSource provides through the wrapper.
            var bs = Lookup.Properties.DataSource as BindingSource;
            // Moves the binding position to the row whose key equals the edit value, so GetCurrent
            // returns that row; when the key is not among the loaded rows the index is -1 and the
            // position stays where it was.
            var index = Lookup.Properties.GetIndexByKeyValue(Lookup.EditValue);
            if (index >= 0) bs.Position = index;

            // Refreshes the description box from the row that was just positioned, so it must
            // follow the position change above.
            UpdateTextEdit();
            // Internal callers pass a null sender, so OnChanged callbacks fire only for changes
            // raised by the control itself; the after-change actions below run in both cases.
            if (sender != null)
            {
                OnChanged(GetCurrent());
            }

            //Trigger event after the EventValueChanged.
            GetAfterEventValueChangedActions().ForEach(a => a.Invoke());
        }

        /* EventClosed
    * 
    * Executa a validação quando o popup do lookup for fechado.
    *
    */
        public void EventClosed(object sender, ClosedEventArgs e)
        {

            // When the popup closes on a key that is not among the loaded rows, that key is
            // searched for first and the selection is synced afterwards; otherwise it is synced
            // right away.
            if (Lookup.EditValue != null && Lookup.Properties.GetIndexByKeyValue(Lookup.EditValue) < 0)
            {
                // Every search from this instance is registered as exclusive under the same
                // JobContextSearch Guid, so they all share one concurrence key.
                if (IsAsync) SimpleSingleton<YodaWorkerManager>
                                .GetInstance().RegisterContextAction(
                                    new YodaWorkerBuilder(Context.GetContext())
                                        .SetMessage($"Buscando o texto [{Lookup.EditValue.ToString()}]")
                                        .SetJobConcurrence(YodaWorkerJobConcurrence.Exclusive, JobContextSearch)
                                        .SetJob(new YodaWorkerAction(() =>
                                        {
                                            // Searches by the text of the current key so the
                                            // matching record lands in the loaded rows before the
                                            // sync below.
                                            DataSource.Search(Lookup.EditValue.ToString());
                                            // The sync is posted through UpdateUI because it moves
                                            // the binding position and writes to the TextEdit from
                                            // inside the job.
                                            Lookup.UpdateUI(new UpdateUIAction(() =>
                                            {
                                                EventValueChanged(null, null);
                                            }));
                                        }))
                                        .Build());
                else if (DataSource != null)
                        Runner.Run(new Action(() =>
                        {
                            // Synchronous-mode counterpart of the job above; it only runs when a
                            // data source exists.
                            DataSource.Search(Lookup.EditValue.ToString());
                            Lookup.UpdateUI(new UpdateUIAction(() =>
                            {
                                EventValueChanged(null, null);
                            }));
                        }));


            }
            else
            {
                // The key is already loaded (or the value is null), so the position and
                // description are synced at once.
                EventValueChanged(null, null);
            }
        }

        /* EventValueChanging
    * 
    * Executa a busca dos registros quanto uma alteração for realizada no campo de busca.
    *
    */
        private void EventValueChanging(object sender, ChangingEventArgs e)
        {
            // PopupShown is set only while EventBeforePopup runs, so a change raised by its
            // clearing of the find box is skipped and starts no empty search.
            if (PopupShown)
            {
                // Clearing the flag here means at most one change is skipped per popup opening.
                PopupShown = false;
            }
            else
            {

                // Each change in the popup's find box starts a new search; the
                // AfterEventValueChanging actions run as the job's after-step.
                if (IsAsync) SimpleSingleton<YodaWorkerManager>
                                .GetInstance().RegisterContextAction(
                                    new YodaWorkerBuilder(Context.GetContext())
                                        .SetMessage($"Buscando o texto [{e.NewValue}]")
                                        .SetJobConcurrence(YodaWorkerJobConcurrence.Exclusive, JobContextSearch)
                                        .SetJob(new YodaWorkerAction(() =>
                                        {
                                            // A cleared find box (null value) searches with an
                                            // empty string.
                                            DataSource.Search(e.NewValue != null ? e.NewValue.ToString() : string.Empty);
                                        }))
                                        .SetAfterJob(new YodaWorkerAction(() =>
                                        GetAfterEventValueChangingActions().ForEach(a => a.Invoke())))
                                        .Build());
                else if (DataSource != null)
                        Runner.Run(new Action(() =>
                        {
                            DataSource.Search(e.NewValue != null ? e.NewValue.ToString() : string.Empty);
                            // In synchronous mode the after-change actions run inside the same
                            // Runner action, right after the search.
                            GetAfterEventValueChangingActions().ForEach(a => a.Invoke());
                        }));

            }
        }

        /* EventPopup
    * 
    * Atualiza a largura do popup quando o popup for carregado.
    *
    */
        protected virtual void EventPopup(object sender, EventArgs e)
        {
            // The sender is the popup control of the lookup, raised once the popup is shown.
            var c = (sender as IPopupControl).PopupWindow;

            if (Text != null)
            {
                // The popup spans the lookup and its description box; for example a 150-pixel
                // lookup and a 250-pixel TextEdit give a 400-pixel popup.
                c.Width = Lookup.Width + Text.Width;
            }
            else
            {
                // Without a description box the popup is only as wide as the lookup, overriding
                // the 300-pixel width set in ConfigureLookup.
                c.Width = Lookup.Width;
            }
        }

        /* EventBeforePopup
    * 
    * Altera algumas propriedades da componente do lookup para qe seja configurados de acordo com a aplicação.
    *
    */

        public void EventBeforePopup(object sender, EventArgs e)
        {
            // Raised before the find box is cleared below, so the EditValueChanging raised by that
            // clearing is ignored by EventValueChanging.
            this.PopupShown = true;

            var c = (sender as IPopupControl).PopupWindow;

            // Form-relative position of the lookup, used to place the popup just below it.
            var p = Lookup.GetPositionInForm();

            // Puts the popup's top-left corner at the lookup's bottom-left corner.
            c.Location = new Point(p.X, p.Y + Lookup.Height);

            // PopupConfigured is set once the EditValueChanging handler is attached to the find
            // box, so this block runs until then.
            if (!this.PopupConfigured)
            {
                // The built-in find box and find button of the popup are located by name,
                // searching all nested child controls; a name that is not found is skipped.
                var names = new string[] { "teFind", "btFind" };
                foreach (var name in names)
                {
                    var controls = c.Controls.Find(name, true);
                    if (controls.Length > 0)
                    {
                        var control = controls[0] as System.Windows.Forms.Control;
                        // Only controls hosted directly in a LayoutControl are changed, since both
                        // the edit and the visibility are reached through its layout item.
                        var layoutControl = control.Parent as LayoutControl;
                        if (layoutControl != null)
                        {

                            // The find box is cleared, given a search icon and a "Buscar..."
                            // placeholder, and wired to EventValueChanging; every other name (the
                            // find button) is hidden.
                            if (name == "teFind")
                            {
                                (layoutControl.GetItemByControl(control).Control as TextEdit).EditValue = null;
                                (layoutControl.GetItemByControl(control).Control as TextEdit).Properties.ContextImage = SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Find();
                                (layoutControl.GetItemByControl(control).Control as TextEdit).Properties.AllowNullInput = DefaultBoolean.True;
                                (layoutControl.GetItemByControl(control).Control as TextEdit).Properties.NullText = "Buscar...";
                                (layoutControl.GetItemByControl(control).Control as TextEdit).Properties.NullValuePrompt = "Buscar...";
                                (layoutControl.GetItemByControl(control).Control as TextEdit).Properties.ShowNullValuePromptWhenFocused = true;
                                (layoutControl.GetItemByControl(control).Control as TextEdit).Properties.NullValuePromptShowForEmptyValue = true;
                                (layoutControl.GetItemByControl(control).Control as TextEdit).EditValueChanging += (s, ev) => EventValueChanging(s, ev);
                                // Setting this only inside the teFind branch means the
                                // configuration repeats on every popup until the find box has been
                                // found and wired, and the handler is attached once.
                                this.PopupConfigured = true;
                            }
                            else
                            {
                                // Hides the find button's layout item so searching happens only
                                // through typing in the find box.
                                layoutControl.GetItemByControl(control).Visibility = LayoutVisibility.Never;
                            }
                        }
                    }
                }

            }

            // Reset at the end in case clearing the find box raised no change for
            // EventValueChanging to consume.
            this.PopupShown = false;
        }

        /* YodaViewLookup<Entity>
		* 
		* Execução das configurações necessárias para preencher o lookup.
		*
		*/
        public YodaViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit, string[] a_fields, YodaController<Entity> a_Controller = null)
        {
            this.Lookup = a_lookup;
            // May be null; the lookup then works without a description box.
            this.Text = a_textEdit;
            this.Fields = a_fields;
            this.Context = a_context;
            // A default YodaController is created when none is passed; SetCurrent depends on it
            // for RetriveByID.
            this.Controller = a_Controller ?? new YodaController<Entity>();

            this.ControlWrapper = new YodaViewWrapperGridLookUpEdit(this.Lookup);
            this.PopupConfigured = false;
            // One Guid per instance, reused by every search job so they share a concurrence key.
            this.JobContextSearch = Guid.NewGuid();
            // The lists exist from construction, so PushConstraint and PushCondition can be called
            // before Init.
            this.Constraints = new List<Tuple<string, YodaViewGetCurrentValue, bool>>();
            this.Conditions = new List<IYodaExpCondition>();
            this.EventsOnChanged = new List<OnChangedAction>();
        }

        /// <summary>
        /// Takes object because GetCurrent and SetCurrent deal in object; a null argument reaches
        /// the callbacks as null.
        /// </summary>
        private void OnChanged(object a_entity)
        {
            // Callbacks run in registration order on the calling thread.
            EventsOnChanged.ForEach(x => x((Entity)a_entity));
        }

        /* Init
		* 
		* Execução da Inicialização do Lookup.
		*
		*/
        public virtual void Init()
        {
            // Constraints and conditions must be registered before ConfigureDataSource, which
            // hands both lists to DataSource.Init; ConfigureLookup comes last because it attaches
            // the event handlers.
            RegisterConstraints();
            RegisterConditions();
            ConfigureDataSource();
            ConfigureLookup();
        }

        /* GetCurrent
		* 
		* Retorna o Entity selecionado.
		*
		*/
        public object GetCurrent()
        {
            // An empty edit value means no selection, so the data source is not consulted.
            if (Lookup.EditValue == null)
            {
                return null;
            }
            else
            {
                // Returns the data source's current row, which EventValueChanged positions to
                // match the edit value.
                return DataSource.GetCurrent();
            }
        }

        /* SetCurrent
		* 
		* Preenche o Entity selecionado.
		*
		*/
        public void SetCurrent(object a_entity, bool a_reloadPage = false)
        {
            try
            {
                // The handler is detached while the edit value is set, so assigning it here does
                // not raise EventValueChanged with a sender; the finally block reattaches it even
                // if a step throws.
                Lookup.EditValueChanged -= EventValueChanged;
                Lookup.EditValue = null;

                if (a_entity == null)
                {
                    // Passing null clears the lookup and description and restores the
                    // "Selecione..." placeholder; no OnChanged callback runs in this case.
                    ChangeNullText("Selecione...");
                    if (Text != null)
                    {
                        Text.UpdateUI(new UpdateUIAction(() => Text.Text = string.Empty));
                    }
                }
                else
                {
                    // The placeholder reads "Carregando..." while the entity is resolved and is
                    // set back to "Selecione..." below.
                    ChangeNullText("Carregando...");
                    // Only an entity with a key is reloaded by ID; one without a key is used as
                    // passed. A key that finds nothing is replaced by a new, blank Entity.
                    if (!(a_entity as Entity).KeyIsNull())
                    {
                        a_entity = Controller.RetriveByID(a_entity as Entity) ;
                        if (a_entity == null)
                        {
                            a_entity = new Entity();
                        }
                    }
                    // The edit value is the string form of the Fields[0] property, or null when
                    // that property is null.
                    Lookup.UpdateUI(new UpdateUIAction(() => Lookup.EditValue = (a_entity as Entity).GetPropertyValue(Fields[0])?.ToString()));

                    if (Text != null)
                    {
                        // The description box gets the Fields[1] property of the resolved entity.
                        Text.UpdateUI(new UpdateUIAction(() => Text.Text = (a_entity as Entity).GetPropertyValue(Fields[1])?.ToString()));
                    }

                    // With a_reloadPage the data source is searched by the key text, so the page
                    // holding the entity is loaded.
                    if (a_reloadPage)
                    {
                        if (IsAsync) SimpleSingleton<YodaWorkerManager>
                                        .GetInstance().RegisterContextAction(
                                            new YodaWorkerBuilder(Context.GetContext())
                                                .SetMessage("Carregando lookup")
                                                .SetJob(new YodaWorkerAction(() =>
                                                {
                                                    ChangeNullText("Carregando...");
                                                    DataSource.Search((a_entity as Entity).GetPropertyValue(Fields[0])?.ToString());
                                                    ChangeNullText("Selecione...");
                                                }))
                                                .Build());
                        else Runner.Run(new Action(() =>
                        {
                            if (DataSource != null)
                            {
                                ChangeNullText("Carregando...");
                                DataSource.Search((a_entity as Entity).GetPropertyValue(Fields[0])?.ToString());
                                ChangeNullText("Selecione...");
                            }
                        }));
                        
                    }
                    else
                    {
                        ChangeNullText("Selecione...");
                    }

                    // When a key was set, the popup row for it is located or loaded, then the
                    // position and description are synced through EventValueChanged with a null
                    // sender.
                    if (Lookup.EditValue != null)
                    {
                        // The key is missing from the loaded rows, so it is searched for first.
                        if (Lookup.Properties.GetIndexByKeyValue(Lookup.EditValue) < 0)
                        {
                            if (IsAsync) SimpleSingleton<YodaWorkerManager>
                                            .GetInstance().RegisterContextAction(
                                                new YodaWorkerBuilder(Context.GetContext())
                                                    .SetMessage($"Buscando o texto [{Lookup.EditValue.ToString()}]")
                                                    .SetJobConcurrence(YodaWorkerJobConcurrence.Exclusive, JobContextSearch)
                                                    .SetJob(new YodaWorkerAction(() =>
                                                    {

                                                        DataSource.Search(Lookup.EditValue.ToString());

                                                        // If the search still did not load the key, the
                                                        // entity itself is appended to the cursor's objects
                                                        // so the lookup can show it; the cast relies on
                                                        // ConfigureDataSource having created a
                                                        // YodaDataSourceInDataBase.
                                                        if (Lookup.Properties.GetIndexByKeyValue(Lookup.EditValue) < 0)
                                                        {
                                                            Lookup.UpdateUI(new UpdateUIAction(() => (DataSource as YodaDataSourceInDataBase<Entity>).GetCursor().Objects().Add(a_entity as Entity)));
                                                        }

                                                        // Sync runs through UpdateUI after the search and
                                                        // the possible append, so the position lands on the
                                                        // entity's row.
                                                        Lookup.UpdateUI(new UpdateUIAction(() =>
                                                        {
                                                            EventValueChanged(null, null);
                                                        }));

                                                    }))
                                                    .Build());
                            else if (DataSource != null)
                                    Runner.Run(new Action(() =>
                                    {
                                        DataSource.Search(Lookup.EditValue.ToString());
                                        if (Lookup.Properties.GetIndexByKeyValue(Lookup.EditValue) < 0)
                                            Lookup.UpdateUI(new UpdateUIAction(() => (DataSource as YodaDataSourceInDataBase<Entity>).GetCursor().Objects().Add(a_entity as Entity)));

                                        Lookup.UpdateUI(new UpdateUIAction(() =>
                                        {
                                            EventValueChanged(null, null);
                                        }));
                                    }));



                        }
                        else
                        {
                            // The key is already loaded, so the selection is synced without a
                            // search.
                            EventValueChanged(null, null);
                        }
                    }
                    else
                    {
                        // With no key value the lookup stays empty, and the callbacks receive the
                        // resolved entity directly.
                        OnChanged(a_entity);
                    }
                }
            }
            finally
            {
                // Reattached in all cases, including when a_entity was null or an exception was
                // thrown.
                Lookup.EditValueChanged += EventValueChanged;
            }
        }

        /* ChangeNullText
		* 
		* Alteração do texto do NullText.
		*
		*/
        private void ChangeNullText(string a_text)
        {
            // Runs through UpdateUI so it can be called from search jobs as well as the UI thread.
            Lookup.UpdateUI(new UpdateUIAction(() =>
            {
                Lookup.Properties.NullText = a_text;
                // Both properties are set so the same text shows whether or not the editor has
                // focus, given the prompt options set in ConfigureLookup.
                Lookup.Properties.NullValuePrompt = a_text;
            }));
        }

        /* UpdateTextEdit
		* 
		* Realiza a atualização do campo com alguma descrição caso exista.
		*
		*/
        private void UpdateTextEdit()
        {
            if (Text != null)
            {
                // The text is computed inside the posted action, so it reflects the data source
                // position at the time the action runs.
                Text.UpdateUI(new UpdateUIAction(() =>
                {
                    if (Fields.Length > 1)
                    {
                        // The description is empty when nothing is selected or when the Fields[1]
                        // property is null; otherwise it is that property's string form.
                        Text.Text = GetCurrent() == null ? string.Empty :
                                    (GetCurrent() as Entity).GetPropertyValue(Fields[1]) == null ? string.Empty :
                                    (GetCurrent() as Entity).GetPropertyValue(Fields[1]).ToString();
                    }
                    else
                    {
                        // A description box needs at least two fields; with only Fields[0] this
                        // throws inside the posted action.
                        throw new Exception("Não foi encontrado o campo para associar ao campo de descrição.");
                    }
                }));
            }
        }

        /* ConfigureLookup
		* 
		* Configurações de Lookup.
		*
		*/
        private void ConfigureLookup()
        {
            ChangeNullText("Selecione...");

            Lookup.Properties.NullValuePromptShowForEmptyValue = true;
            Lookup.Properties.ShowNullValuePromptWhenFocused = true;

            Lookup.Properties.AllowNullInput = DefaultBoolean.True;
            Lookup.Properties.ShowFooter = false;
            // The user cannot type into the lookup itself; searching happens through the popup's
            // find box configured in EventBeforePopup.
            Lookup.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            Lookup.Properties.ShowClearButton = false;
            Lookup.Properties.AllowDropDownWhenReadOnly = DefaultBoolean.True;
            Lookup.Properties.ShowAddNewButton = false;

            // Display, value and key all use Fields[0], so the edit value is matched against that
            // field by GetIndexByKeyValue.
            Lookup.Properties.DisplayMember = Fields[0];
            Lookup.Properties.ValueMember = Fields[0];
            Lookup.Properties.KeyMember = Fields[0];

            // Initial popup size; EventPopup replaces the width each time the popup opens.
            Lookup.Properties.PopupFormSize = new Size(300, 300);
            Lookup.Properties.View.Columns.Clear();

            var i = 0;
            foreach (var field in Fields)
            {
                // One grid column per field, captioned with the entity's display text for that
                // field and ordered as in Fields.
                var gridColumn = LayoutControlComponentDesigner.GridView()
                        .GetColumn((new Entity()).GetDisplayText(field), field) as DevExpress.XtraGrid.Columns.GridColumn;
                Lookup.Properties.View.Columns.Add(gridColumn);
                gridColumn.Visible = true;
                gridColumn.VisibleIndex = i++;
            }

            if (Text != null)
            {
                // The description box is disabled, since it only mirrors the selected row's
                // Fields[1] value.
                Text.Enabled = false;
            }

            // Events are attached after the lookup is configured, so the setup above raises none
            // of them.
            RegisterEvents();
        }

        /* RegisterEvents
    * 
    * Registra os eventos que serão necessários para realizar as buscas e configurações.
    *
    */
        private void RegisterEvents()
        {
            Lookup.EditValueChanged += EventValueChanged;
            Lookup.BeforePopup += EventBeforePopup;
            Lookup.Closed += EventClosed;
            Lookup.Popup += EventPopup;
        }

        /* ConfigureDataSource
    * 
    * Configura a conexão do banco de dados e a restrições.
    *
    */
        private void ConfigureDataSource()
        {
            // A new database data source is created on each call; the true argument is passed to
            // its constructor as given.
            DataSource = new YodaDataSourceInDataBase<Entity>(true);
            DataSource.SetControl(ControlWrapper);

            // The Constraints and Conditions lists filled by the Register hooks and Push methods
            // are handed over here, which is why Init calls those hooks first.
            DataSource.Init(YodaPagingMode.InfiniteScroll, Constraints, Conditions);
            DataSource.GetDTO().SetCondition(Conditions);
        }

        /* PushConstraint
    * 
    * Registra as restrições para realizar as buscas.
    *
    */
        public YodaViewLookup<Entity> PushConstraint(string a_field, YodaViewGetCurrentValue a_value, bool a_required = true)
        {
            // a_required defaults to true when only a field and a value getter are given.
            Constraints.Add(new Tuple<string, YodaViewGetCurrentValue, bool>(a_field, a_value, a_required));
            // Before Init there is no data source, so the constraint is only queued in the list;
            // after Init the DTO's constraints are refreshed at once.
            if (DataSource != null)
            {
                DataSource.GetDTO().RefreshConstraints();
            }
            return this;
        }

        /* PushCondition
    * 
    * Registra as condições para realizar as buscas.
    *
    */
        public YodaViewLookup<Entity> PushCondition(IYodaExpCondition a_exp)
        {
            // Unlike PushConstraint, nothing is refreshed here, so a condition pushed after Init
            // is only in the list.
            Conditions.Add(a_exp);
            return this;
        }

        /* RegisterConstraints
    * 
    * Virtual para registrar as restrições.
    *
    */
        public virtual void RegisterConstraints()
        {

        }

        /* RegisterConditions
    * 
    * Virtual para registrar as condições.
    *
    */
        public virtual void RegisterConditions()
        {

        }

        /* ClearConstraints
    * 
    * Limpa as constraints.
    *
    */
        public void ClearConstraints()
        {
            // Only the list is emptied; the data source is not refreshed here.
            Constraints.Clear();
        }

        /* ClearConditions
    * 
    * Limpa as conditions.
    *
    */
        public void ClearConditions()
        {
            Conditions.Clear();
        }

        /* RegisterEventOnChanged
    * 
    * Registra quais eventos que serão executados após realizar a preenchimento do lookup.
    *
    */
        public YodaViewLookup<Entity> RegisterEventOnChanged(OnChangedAction a_action)
        {
            // Returns this so registrations can be chained.
            EventsOnChanged.Add(a_action);
            return this;
        }

        /// <summary>
        /// Reloads data, then runs the AfterRefresh actions, then has the wrapper redraw, in that
        /// order.
        /// </summary>
        public void Refresh()
        {
            DataSource.Refresh();
            GetAfterRefreshActions().ForEach(a => a.Invoke());
            ControlWrapper.RefreshData();
        }

        /// <summary>
        /// Redraws the control from the rows already loaded, without reloading the data source.
        /// </summary>
        public void RefreshLocal()
        {
            ControlWrapper.RefreshData();
        }

        public void ClearEvents()
        {
            EventsOnChanged.Clear();
        }


        private Dictionary<string, List<Action>> GetRegisteredActions()
        {
            // Created on first request, so the action lists can be used before any registration.
            if (RegisteredActions == null) RegisteredActions = new Dictionary<string, List<Action>>();
            return RegisteredActions;
        }

        private List<Action> GetRegisteredActions(string actionName)
        {
            // A missing name gets an empty list, so each Get...Actions method returns a list and
            // ForEach on it is safe even when nothing was registered.
            if (!GetRegisteredActions().ContainsKey(actionName)) GetRegisteredActions().Add(actionName, new List<Action>());
            return GetRegisteredActions()[actionName];
        }

        protected List<Action> GetAfterRefreshActions()
        {
            return GetRegisteredActions("AfterRefresh");
        }

        /// <summary>
        /// Run after each find-box search started by EventValueChanging.
        /// </summary>
        protected List<Action> GetAfterEventValueChangingActions()
        {
            return GetRegisteredActions("AfterEventValueChanging");
        }

        /// <summary>
        /// Run at the end of every EventValueChanged call, whether raised by the control or called
        /// internally.
        /// </summary>
        protected List<Action> GetAfterEventValueChangedActions()
        {
            return GetRegisteredActions("AfterEventValueChanged");
        }




        public void RegisterAfterRefreshAction(Action act)
        {
            GetAfterRefreshActions().Add(act);
        }

        public void RegisterAfterEventValueChangingAction(Action act)
        {
            GetAfterEventValueChangingActions().Add(act);
        }

        public void RegisterAfterEventValueChangedAction(Action act)
        {
            GetAfterEventValueChangedActions().Add(act);
        }



        /// <summary>
        /// Takes effect on the next search; jobs already started are not affected.
        /// </summary>
        public void SetAsync(bool asynchronous)
        {
            IsAsync = asynchronous;
        }

        public bool IsAsynchronous()
        {
            return IsAsync;
        }
    }

    /* YodaViewWrapperTreeList
	* 
	* Classe para criar o Wrapper de TreeList. 
	* Sendo necessário implementar a IYodaControlWrapper.
	*
	*/
    public class YodaViewWrapperTreeList : IYodaControlWrapper
    {

        /// <summary>
        /// Created by the constructor and owned by this wrapper; GetControl hands it out for
        /// placement on a form.
        /// </summary>
        private TreeList TreeView { get; set; }
        /// <summary>
        /// When true, RefreshData, ConfigureViewMode and ExpandGroup expand every node.
        /// </summary>
        private bool Expand { get; set; }

        /// <summary>
        /// Passed to the export confirmation in Export.
        /// </summary>
        private string Caption { get; set; }

        /* YodaViewWrapperTreeList
		* 
		* Construtor padrão que realiza a inicialização da variável TreeList.
		*
		*/
        public YodaViewWrapperTreeList(bool a_Expand, string a_Caption)
        {
            // The TreeList is built by the layout designer, not supplied by the caller.
            TreeView = LayoutControlComponentDesigner.TreeList().Create();
            Expand = a_Expand;
            Caption = a_Caption;
        }

        /* GetControl
		* 
		* Retorna o control com a TreeList.
		*
		*/
        public Control GetControl()
        {
            return TreeView;
        }

        /* RefreshData
		* 
		* Executa o refresh das informações.
		*
		*/
        public void RefreshData()
        {
            TreeView.UpdateUI(new UpdateUIAction(() =>
            {
                // Reassigns the tree's own BindingSource through SetDataSource, which rebinds it
                // so changed rows are picked up.
                SetDataSource(TreeView.DataSource as BindingSource);
                TreeView.Refresh();
                if (Expand)
                {
                    TreeView.ExpandAll();
                }
            }));
        }

        /* SetDataSource
		* 
		* Preenche a variável do datasource.
		*
		*/
        public void SetDataSource(BindingSource a_dataSource)
        {
            // Clearing first forces a rebind even when the same BindingSource instance is passed
            // again.
            TreeView.DataSource = null;
            TreeView.DataSource = a_dataSource;
        }

        /* SetVisible
		* 
		* Habilita ou desabilita a visibilidade do controle.
		*
		*/
        public void SetVisible(bool a_visible)
        {
            TreeView.Visible = a_visible;
        }

        /* RefreshRow
		* 
		* Realiza o refresh de uma determinada linha a partir do índice recebido por a_row.
		*
		*/
        public void RefreshRow(int a_row)
        {
            // Indexes only the top-level node collection, so a_row must be a valid top-level
            // index.
            TreeView.RefreshNode(TreeView.Nodes[a_row]);
        }

        /* FocusedRowHandle
		* 
		* Retorna o índice da linha que está atual selecionada.
		*
		*/
        public int FocusedRowHandle()
        {
            // Position of the focused node as returned by GetNodeIndex.
            return TreeView.GetNodeIndex(TreeView.FocusedNode);
        }

        /* TopRowIndex
		* 
		* Retorna o índice da linha do topo da tela.
		*
		*/
        public int TopRowIndex()
        {
            // The node at visible index 0 is the one at the top of the view.
            return TreeView.GetNodeIndex(TreeView.GetNodeByVisibleIndex(0));
        }

        /* InfoRowCell
		* 
		* Retorna se o a posição pertence a uma célula ou a um point.
		*
		*/
        public bool InfoRowCell(Point a_point)
        {
            // The tree wrapper answers no point as a cell.
            return false;
        }

        /* InfoRowHandle
		* 
		* Retorna o handle da row posicionada na localização do point.
		*
		*/
        public int InfoRowHandle(Point a_point)
        {
            // The tree wrapper answers handle 0 for any point.
            return 0;
        }

        /* SetFocusedRowHandle
		* 
		* Seta o foco em uma determinada linha.
		*
		*/
        public void SetFocusedRowHandle(int a_row)
        {

        }

        /* SetMouseEventHandler
		* 
		* Registra o evento para a execução de um evento do mouse.
		*
		*/
        public void SetMouseEventHandler(MouseEventHandler a_event)
        {

        }

        /* SetTopRowChangedEventHandler
		* 
		* Registra o evento para a execução de um evento quando a linha do topo mudar.
		*
		*/
        public void SetTopRowChangedEventHandler(EventHandler a_event)
        {

        }

        /* SetRowCellStyleEventHandler
		* 
		* Registra o evento para a execução de um evento quando a célula for preenchida.
		*
		*/
        public void SetRowCellStyleEventHandler(RowCellStyleEventHandler a_event)
        {

        }

        /* HideColumnHeader
		* 
		* Habilita ou não a visiblidade do header das colunas do grid.
		*
		*/
        public void HideColumnHeader(bool a_visible)
        {
            // Passing true shows the column headers and false hides them.
            TreeView.OptionsView.ShowColumns = a_visible;
        }

        /* GetColumnCount
		* 
		* Retorna a quantidade de colunas.
		*
		*/
        public int GetColumnCount()
        {
            return TreeView.Columns.Count;
        }

        /* AddColumn
		* 
		* Adiciona uma coluna no Grid.
		*
		*/
        public void AddColumn(object a_column)
        {
            // The argument is cast with as, so it is expected to be a TreeListColumn.
            TreeView.Columns.Add(a_column as TreeListColumn);
        }

        /* NewColumn
		* 
		* Cria uma nova coluna.
		*
		*/
        public object NewColumn()
        {
            return new TreeListColumn();
        }

        /* GetColumn
		* 
		* Retorna a coluna a partir do índice.
		*
		*/
        public object GetColumn(int a_index)
        {
            return TreeView.Columns[a_index];
        }

        /* GetColumn
		* 
		* Retorna a coluna a partir do nome da caption.
		*
		*/
        public object GetColumn(string a_columnName)
        {
            // Returns the first column whose caption equals the name exactly, or null when none
            // does.
            foreach (TreeListColumn column in TreeView.Columns)
            {
                if (column.Caption == a_columnName)
                    return column;
            }

            return null;
        }

        /* ChangeVisibilityColumn
		* 
		* Muda a visibilidade de uma determinada coluna.
		*
		*/
        public void ChangeVisibilityColumn(string a_columnName, bool a_visibility = false)
        {
            var column = GetColumn(a_columnName) as TreeListColumn;

            // An unknown caption is ignored; with the default argument the column is hidden.
            if (column != null) column.Visible = a_visibility;
        }

        /* NewColumn
		* 
		* Cria uma nova coluna com o caption e o fieldname recebido e já adiciona na lista de colunas.
		*
		*/
        public object NewColumn(string a_caption, string a_fieldName)
        {
            // The designer builds the column for this TreeView with the given caption and field
            // name.
            return LayoutControlComponentDesigner.TreeList().CreateColumnTree(TreeView, a_caption, a_fieldName, false);
        }

        /* SetColumnVisible
		* 
		* Executa a visibilidade da coluna a partir do índice.
		*
		*/
        public void SetColumnVisible(int a_index, bool a_visible)
        {
            TreeView.Columns[a_index].Visible = a_visible;
        }

        /* GetColumnFieldName
		* 
		* Retorna o fieldname da coluna a partir do índice.
		*
		*/
        public string GetColumnFieldName(int a_index)
        {
            return TreeView.Columns[a_index].FieldName;
        }

        /* SetRepositoryItem
		* 
		* Adiciona um repository na coluna a partir do índice.
		*
		*/
        public void SetRepositoryItem(int a_index, RepositoryItem a_repository)
        {
            TreeView.Columns[a_index].ColumnEdit = a_repository;
        }

        /* SetRepositoryItem
		* 
		* Adiciona um repository na coluna a partir do nome da coluna.
		*
		*/
        public void SetRepositoryItem(string a_fieldName, RepositoryItem a_repository)
        {
            // First throws InvalidOperationException when no column has that field name.
            TreeView.Columns
                .Where(x => x.FieldName == a_fieldName)
                .First().ColumnEdit = a_repository;
        }

        /* ClearColumns
		* 
		* Limpa as colunas deste controle.
		*
		*/
        public void ClearColumns()
        {
            TreeView.Columns.Clear();
        }

        public void ConfigureViewMode(YodaEntity a_entity)
        {
            // The entity type must have at least one property marked with
            // YodaViewTreeParentAttribute, or tree mode cannot be configured and this throws.
            if (a_entity.GetType().GetProperties().Where(x => x.GetCustomAttributes(typeof(YodaViewTreeParentAttribute), true).Count() > 0).Count() == 0)
            {
                throw new Exception($"Não foi configurado o nome do parent para o entity [{a_entity}] para exibição em modo árvore.");
            }

            // The first property marked [Key] becomes the key field; First throws when the type
            // has none.
            var key = a_entity.GetType().GetProperties().Where(x => x.GetCustomAttributes(typeof(KeyAttribute), true).Count() > 0).First();
            var parent = a_entity.GetType().GetProperties().Where(x => x.GetCustomAttributes(typeof(YodaViewTreeParentAttribute), true).Count() > 0).First();

            // The TreeList builds the hierarchy by matching each row's parent field against other
            // rows' key field.
            TreeView.KeyFieldName = key.Name;
            TreeView.ParentFieldName = parent.Name;

                if (Expand)
                {
                    TreeView.ExpandAll();
                }

        }

        public void ExpandGroup()
        {
            if (Expand)
            {
                TreeView.ExpandAll();
            }

            // Column widths are fitted after the optional expansion, so the expanded nodes are
            // included.
            TreeView.BestFitColumns();
        }

        public void SetDoubleClick(EventHandler click)
        {
            // Adds the handler on each call; repeated calls attach it more than once.
            TreeView.DoubleClick += click;
        }

        public void SetNodeCellStyleEventHandler(GetCustomNodeCellStyleEventHandler a_event)
        {
            TreeView.NodeCellStyle += a_event;
        }

        public void Export()
        {   
            string fileName;

            // Exports only when the confirmation returns true, writing an .xlsx file to the name
            // it returns.
            if (YodaUtilExportacao.ConfirmaExportacao(Caption, out fileName))
            {
                TreeView.ExportToXlsx(fileName);
            }
        }

        /// <summary>
        /// Check boxes are not supported by the tree wrapper; calling this throws
        /// NotSupportedException.
        /// </summary>
        public void EnableCheck(bool useCheck)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Multiple selection is not supported by the tree wrapper; calling this throws
        /// NotSupportedException.
        /// </summary>
        public int[] GetSelectedRows()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Throws NotSupportedException; a handler added through SetDoubleClick cannot be removed
        /// through this wrapper.
        /// </summary>
        public void UnsetDoubleClick()
        {
            throw new NotSupportedException();
        }
    }
}
