/*
 * Coordinates automatic saving of one edited entity in a WinForms edit view. The view talks to it
 * through an Observer: state snapshots arrive as CurrentState and OldState, and edit, change and
 * delete notifications lead to EventUpdate, validation or EventDelete. Callers register one action
 * per auto-save rule with RegisterRequestEvent. In synchronous mode, EventUpdate and EventDelete
 * run the Before, main and After actions in order. In asynchronous mode, each action becomes an
 * exclusive permanent job in the shared YodaWorkerManager, keyed by a per-rule Guid and later
 * released by FreeContext. SetAsync must precede RegisterRequestEvent, and SetLayoutViewBase,
 * SetLayoutViewEdit and SetValidator must precede any save or delete.
 */
using Dalnovio.API;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// Entity must derive from YodaEntity and have a parameterless constructor.
    /// </summary>
    public class YodaViewEditManagerRequest<Entity> : IYodaViewEditManager<Entity>, IYodaAsyncable
        where Entity : YodaEntity, new()
    {
        private YodaLayoutViewBaseEdit LayoutViewBase { get; set; }
        private Dalnovio.Framework.TableLayoutControl.TableLayoutControlDesigner LayoutViewEdit { get; set; }
        private Object Context { get; set; }
        private YodaController<Entity> Controller { get; set; }
        /// <summary>
        /// Holds (action, rule) pairs in registration order. Synchronous runs take only the first
        /// pair for each rule, so a later registration for the same rule is stored but never run
        /// that way.
        /// </summary>
        private List<Tuple<YodaViewAutoSaveAction, YodaViewAutoSaveRule>> Events { get; set; }
        /// <summary>
        /// Called directly by ChangedCurrent and DoActionAutoSave with no null check, so it must be
        /// set before any change notification or save arrives.
        /// </summary>
        private GetValidatorAction ValidatorAction { get; set; }
        /// <summary>
        /// Starts as Child in the constructor; Init reads it to decide whether the remove button is
        /// shown.
        /// </summary>
        private YodaViewState ViewState { get; set; }

        private Observer Watcher { get; set; }
        private Boolean Async { get; set; }

        /// <summary>
        /// Holds the entity being edited, as sent by the view; save and delete actions receive this
        /// instance.
        /// </summary>
        private Entity CurrentState { get; set; }
        /// <summary>
        /// Holds the stored snapshot: a null key means the record is not yet persisted, so
        /// EventUpdate takes the insert path.
        /// </summary>
        private Entity OldState { get; set; }

        public delegate YodaValidator<Entity> GetValidatorAction(YodaViewAutoSaveRule a_rule);

        private void EventSendCurrentState(Object a_sender)
        {
            // The "as" cast leaves the state null when the sender is not an Entity.
            this.CurrentState = a_sender as Entity;
        }

        private void EventSendOldState(Object a_sender)
        {
            this.OldState = a_sender as Entity;
        }

        private void DeleteCurrent(Object a_sender)
        {
            EventDelete();
        }

        private void ChangedCurrent(Object a_sender)
        {
            // Runs the Update validator with a null entity and the flag true, and discards the
            // returned result.
            this.ValidatorAction(YodaViewAutoSaveRule.Update).Validate(null, true);
        }

        private void EditValueChanged(Object a_sender)
        {
            EventUpdate();
        }

        /// <summary>
        /// Registers this instance with the observer and binds five observer actions to the
        /// handlers above. It then creates one Guid per YodaViewAutoSaveRule value; these Guids
        /// identify this instance's worker jobs, so RegisterWorkerJob and FreeContext see the same
        /// Guid for a rule.
        /// </summary>
        public YodaViewEditManagerRequest(Object a_context, Observer a_watcher)
        {
            this.Watcher = a_watcher;
            this.Context = a_context;
            this.Events = new List<Tuple<YodaViewAutoSaveAction, YodaViewAutoSaveRule>>();
            this.ViewState = YodaViewState.Child;

            Watcher.RegisterContext(this);
            Watcher.RegisterContextAction(this, (int)YodaViewEditObserverAction.SendCurrentState, EventSendCurrentState);
            Watcher.RegisterContextAction(this, (int)YodaViewEditObserverAction.SendOldState, EventSendOldState);
            Watcher.RegisterContextAction(this, (int)YodaViewEditObserverAction.ChangedCurrent, ChangedCurrent);
            Watcher.RegisterContextAction(this, (int)YodaViewEditObserverAction.Deleting, DeleteCurrent);
            Watcher.RegisterContextAction(this, (int)YodaViewEditObserverAction.EditValueChanged, EditValueChanged);

            // Holds one entry per enum value, so the First() lookups in FreeContext and
            // RegisterRequestEvent find a match for any defined rule.
            this.AutoSaveRuleContext = new List<Tuple<YodaViewAutoSaveRule, Guid>>();
            foreach (var action in Enumerations.GetValues<YodaViewAutoSaveRule>())
            {
                this.AutoSaveRuleContext.Add(new Tuple<YodaViewAutoSaveRule, Guid>(action, Guid.NewGuid()));
            }
        }

        /// <summary>
        /// When true, any save or delete that succeeds in DoActionAutoSave closes the main form,
        /// not just an insert.
        /// </summary>
        public Boolean CloseAfterInsert = false;
        private List<Tuple<YodaViewAutoSaveRule, Guid>> AutoSaveRuleContext { get; set; }

        private void FreeContext(YodaViewAutoSaveRule a_rule)
        {
            // Releases, in the worker manager, the job registered under this view's context and
            // this rule's Guid.
            SimpleSingleton<YodaWorkerManager>.GetInstance().FreeToRun(this.Context, this.AutoSaveRuleContext.Where(x => x.Item1 == a_rule).First().Item2);
        }

        private void RegisterWorkerJob(Guid a_context, YodaViewAutoSaveRule a_rule, YodaWorkerAction a_action)
        {
            // The rule's enum description becomes the first word of the job message.
            var rule = Enumerations.GetEnumDescription(a_rule);

            // Builds a permanent job (passing 5 with the mode) that starts in
            // WaitingInternalAction and runs exclusively under the rule's Guid. FreeContext is how
            // this class later releases it.
            SimpleSingleton<YodaWorkerManager>.GetInstance()
               .RegisterContextAction(new YodaWorkerBuilder(this.Context)
               .SetMessage(String.Format("{0} o Registro", rule))
               .SetJobMode(YodaWorkerJobMode.Permanent, 5)
               .SetJobState(YodaWorkerState.WaitingInternalAction)
               .SetJobConcurrence(YodaWorkerJobConcurrence.Exclusive, a_context)
               .SetJob(() => { a_action(); })
               .Build());
        }

        private void DoActionAutoSave(YodaViewAutoSaveAction a_action, String a_message, YodaViewAutoSaveRule a_rule, YodaViewEditObserverAction a_observerAspect)
        {
            // Pumps pending UI messages, then sends ParserTo so that any observer handling it runs
            // before CurrentState is validated.
            Application.DoEvents();
            this.Watcher.NotifyChange((int)YodaViewEditObserverAction.ParserTo, null);

            var validator = this.ValidatorAction(a_rule).Validate(this.CurrentState, false);
            // On failed validation, only the status text changes; nothing is persisted and no
            // observer is notified.
            if (validator.Valid == false)
            {
                YodaExtensionControl.UpdateUI(this.LayoutViewBase.lc_status, () =>
                {
                    this.LayoutViewBase.lc_status.Text = String.Concat("Inconsistências encontradas.", Environment.NewLine, "Posicione o mouse sobre o ícone de erro para identificar o motivo.");
                });
            }
            else
            {
                if (a_rule == YodaViewAutoSaveRule.Insert)
                {
                    // If OldState already has a key, the record counts as inserted and the method
                    // returns without a message, so a repeated insert trigger does not insert
                    // twice.
                    if (YodaExtensionEntity.KeyIsNull(this.OldState) == false) return;

                    // Both snapshots get the same new Guid before the action runs, so the entity
                    // is persisted with its key and OldState stays matched to it.
                    Guid UUID = Guid.NewGuid();
                    this.CurrentState.SetKey(UUID);
                    this.OldState.SetKey(UUID);
                }

                YodaExtensionControl.UpdateUI(this.LayoutViewBase.lc_status, () =>
                {
                    this.LayoutViewBase.lc_status.Text = Enumerations.GetEnumDescription(a_rule);
                });

                APIResultSet ResultSet = null;
                // The delete action runs through UpdateUI on the edit layout control; every other
                // rule calls the action directly on the current thread.
                if (a_rule == YodaViewAutoSaveRule.Delete)
                {
                    YodaExtensionControl.UpdateUI(this.LayoutViewEdit.Layout, () =>
                    {
                        ResultSet = a_action(this.CurrentState);
                    });
                }
                else
                {
                    ResultSet = a_action(this.CurrentState);
                }

                if (ResultSet.HasError())
                {
                    YodaExtensionControl.UpdateUI(this.LayoutViewBase.lc_status, () =>
                    {
                        this.LayoutViewBase.lc_status.Text = String.Concat("Ocorreu um erro na persistência: ", Environment.NewLine, ResultSet.Mensagem);
                    });
                    // A failed insert puts both keys back to Guid.Empty, undoing the assignment
                    // above.
                    if (a_rule == YodaViewAutoSaveRule.Insert)
                    {
                        this.CurrentState.SetKey(Guid.Empty);
                        this.OldState.SetKey(Guid.Empty);
                    }
                }
                else
                {
                    // Tags OldState with the operation that succeeded, only for the notification
                    // on the next step; it is reset to None after ChangeClearStatus.
                    switch (a_rule)
                    {
                        case YodaViewAutoSaveRule.Insert:
                            this.OldState.State = YodaEntityState.Insert;
                            break;
                        case YodaViewAutoSaveRule.Delete:
                            this.OldState.State = YodaEntityState.Delete;
                            break;
                        case YodaViewAutoSaveRule.Update:
                            this.OldState.State = YodaEntityState.Update;
                            break;
                        default:
                            break;
                    }
                    // Observers receive OldState under the aspect the caller chose: Updated for
                    // insert and update, Deleted for delete.
                    this.Watcher.NotifyChange((int)a_observerAspect, this.OldState);

                    YodaExtensionControl.UpdateUI(this.LayoutViewBase.lc_status, () =>
                    {
                        this.LayoutViewBase.lc_status.Text = a_message;
                    });

                    this.Watcher.NotifyChange((int)YodaViewEditObserverAction.ChangeClearStatus, null);
                    this.OldState.State = YodaEntityState.None;
                    
                    if (CloseAfterInsert)
                    {
                        YodaExtensionControl.UpdateUI(this.LayoutViewBase.lc_status, () =>
                        {
                            this.LayoutViewBase.MainForm.Close();
                        });
                    }
                }
            }
        }

        public void Free()
        {
            
        }

        /// <summary>
        /// In Child state, shows the remove button only if a Delete action is registered; Modal
        /// always hides it. It reads Events and LayoutViewBase, so call it after registration and
        /// SetLayoutViewBase.
        /// </summary>
        public void Init()
        {
            switch (this.ViewState)
            {
                case YodaViewState.Child:
                    this.LayoutViewBase.sb_remove.Visible = this.Events.Exists(x => x.Item2 == YodaViewAutoSaveRule.Delete);
                    break;
                case YodaViewState.Modal:
                    this.LayoutViewBase.sb_remove.Visible = false;
                    break;
                default:
                    break;
            }
        }

        public void RegisterEvents()
        {
            
        }

        public void SetAsync(Boolean a_async)
        {
            this.Async = a_async;
        }

        public void SetController(YodaController<Entity> a_controller)
        {
            this.Controller = a_controller;
        }

        public void SetLayoutViewBase(YodaLayoutViewBaseEdit a_layoutViewBase)
        {
            this.LayoutViewBase = a_layoutViewBase;
        }

        public void SetLayoutViewEdit(Dalnovio.Framework.TableLayoutControl.TableLayoutControlDesigner a_layoutViewEdit)
        {
            this.LayoutViewEdit = a_layoutViewEdit;
        }

        public void ShowLoading(Boolean a_showOn)
        {
            
        }

        public void UnregisterEvents()
        {
            
        }

        /// <summary>
        /// Always stores the pair. In asynchronous mode it also creates one worker job per call:
        /// Before and After rules invoke the action on CurrentState and ignore its result, while
        /// Insert, Update and Delete go through DoActionAutoSave. Each lambda reads
        /// this.CurrentState when the job runs, not when it is registered.
        /// </summary>
        public void RegisterRequestEvent(YodaViewAutoSaveAction a_action, YodaViewAutoSaveRule a_rule)
        {
            Events.Add(new Tuple<YodaViewAutoSaveAction, YodaViewAutoSaveRule>(a_action, a_rule));

            if (IsAsynchronous() == false) return;

            switch (a_rule)
            {
                case YodaViewAutoSaveRule.BeforeInsert:
                    // The rule's Guid from AutoSaveRuleContext ties this job to the later
                    // FreeContext call for the same rule.
                    RegisterWorkerJob(this.AutoSaveRuleContext.Where(x => x.Item1 == a_rule).First().Item2, a_rule, () =>
                    {
                        a_action(this.CurrentState);
                    });
                    break;
                case YodaViewAutoSaveRule.Insert:
                    RegisterWorkerJob(this.AutoSaveRuleContext.Where(x => x.Item1 == a_rule).First().Item2, a_rule, () =>
                    {
                        DoActionAutoSave(a_action, "Todas as alterações foram salvas", YodaViewAutoSaveRule.Insert, YodaViewEditObserverAction.Updated);
                    });
                    break;
                case YodaViewAutoSaveRule.AfterInsert:
                    RegisterWorkerJob(this.AutoSaveRuleContext.Where(x => x.Item1 == a_rule).First().Item2, a_rule, () =>
                    {
                        a_action(this.CurrentState);
                    });
                    break;
                case YodaViewAutoSaveRule.BeforeDelete:
                    RegisterWorkerJob(this.AutoSaveRuleContext.Where(x => x.Item1 == a_rule).First().Item2, a_rule, () =>
                    {
                        a_action(this.CurrentState);
                    });
                    break;
                case YodaViewAutoSaveRule.Delete:
                    RegisterWorkerJob(this.AutoSaveRuleContext.Where(x => x.Item1 == a_rule).First().Item2, a_rule, () =>
                    {
                        DoActionAutoSave(a_action, String.Empty, a_rule, YodaViewEditObserverAction.Deleted);
                    });
                    break;
                case YodaViewAutoSaveRule.AfterDelete:
                    RegisterWorkerJob(this.AutoSaveRuleContext.Where(x => x.Item1 == a_rule).First().Item2, a_rule, () =>
                    {
                        a_action(this.CurrentState);
                    });
                    break;
                case YodaViewAutoSaveRule.BeforeUpdate:
                    RegisterWorkerJob(this.AutoSaveRuleContext.Where(x => x.Item1 == a_rule).First().Item2, a_rule, () =>
                    {
                        a_action(this.CurrentState);
                    });
                    break;
                case YodaViewAutoSaveRule.Update:
                    RegisterWorkerJob(this.AutoSaveRuleContext.Where(x => x.Item1 == a_rule).First().Item2, a_rule, () =>
                    {
                        DoActionAutoSave(a_action, "Todas as alterações foram salvas", a_rule, YodaViewEditObserverAction.Updated);
                    });
                    break;
                case YodaViewAutoSaveRule.AfterUpdate:
                    RegisterWorkerJob(this.AutoSaveRuleContext.Where(x => x.Item1 == a_rule).First().Item2, a_rule, () =>
                    {
                        a_action(this.CurrentState);
                    });
                    break;
            }
        }

        public void SetViewState(YodaViewState a_state)
        {
            this.ViewState = a_state;
        }

        public void SetValidator(GetValidatorAction a_action)
        {
            this.ValidatorAction = a_action;
        }

        /// <summary>
        /// OldState's key chooses the sequence: with no key it runs BeforeInsert, Insert,
        /// AfterInsert, otherwise BeforeUpdate, Update, AfterUpdate. The synchronous path runs each
        /// rule in order, skipping unregistered ones; the asynchronous path releases the three jobs
        /// instead.
        /// </summary>
        public void EventUpdate()
        {
            Application.DoEvents();
            YodaExtensionControl.UpdateUI(this.LayoutViewBase.lc_status, () =>
            {
                this.LayoutViewBase.lc_status.Text = "Preparando para salvar...";
            });
            Application.DoEvents();

            if (this.OldState.KeyIsNull())
            {
                if (IsAsynchronous())
                {
                    FreeContext(YodaViewAutoSaveRule.BeforeInsert);
                    FreeContext(YodaViewAutoSaveRule.Insert);
                    FreeContext(YodaViewAutoSaveRule.AfterInsert);
                }
                else
                    new YodaViewAutoSaveRule[]
                    { 
                        YodaViewAutoSaveRule.BeforeInsert
                        , YodaViewAutoSaveRule.Insert
                        , YodaViewAutoSaveRule.AfterInsert
                    }.ToList().ForEach(RunRegisteredRequestEvent);
            }
            else
            {
                if (IsAsynchronous())
                {
                    FreeContext(YodaViewAutoSaveRule.BeforeUpdate);
                    FreeContext(YodaViewAutoSaveRule.Update);
                    FreeContext(YodaViewAutoSaveRule.AfterUpdate);
                }
                else
                    new YodaViewAutoSaveRule[]
                    {
                        YodaViewAutoSaveRule.BeforeUpdate
                        , YodaViewAutoSaveRule.Update
                        , YodaViewAutoSaveRule.AfterUpdate
                    }.ToList().ForEach(RunRegisteredRequestEvent);
            }
        }

        public void EventDelete()
        {
            // Declining the confirmation leaves everything untouched and sends no notification.
            if (GUI.QuestionMessage("Deseja realmente excluir este registro?"))
            {
                if (IsAsynchronous())
                {
                    FreeContext(YodaViewAutoSaveRule.BeforeDelete);
                    FreeContext(YodaViewAutoSaveRule.Delete);
                    FreeContext(YodaViewAutoSaveRule.AfterDelete);
                }
                else
                    new YodaViewAutoSaveRule[]
                    {
                        YodaViewAutoSaveRule.BeforeDelete
                        , YodaViewAutoSaveRule.Delete
                        , YodaViewAutoSaveRule.AfterDelete
                    }.ToList().ForEach(RunRegisteredRequestEvent);
                // Sent right after the three delete rules are run or released, not only when the
                // delete succeeds.
                this.Watcher.NotifyChange((int)YodaViewEditObserverAction.ChangeDeleteStatus, null);
            }
        }

        public void RunRegisteredRequestEvent(YodaViewAutoSaveRule rule)
        {
            // A rule with no registration is skipped silently; with several registrations, only
            // the first one runs.
            RunRequestEventIfRegistered(Events.Where(e => e.Item2 == rule));
        }

        protected void RunRequestEventIfRegistered(IEnumerable<Tuple<YodaViewAutoSaveAction, YodaViewAutoSaveRule>> e)
        {
            if (e.Count() > 0)
                RunAutoSaveAction(e.First());
        }

        /// <summary>
        /// Insert and Update go through DoActionAutoSave with the saved message and the Updated
        /// aspect, and Delete with an empty message and the Deleted aspect. Every other rule calls
        /// the action directly on CurrentState and ignores its result set.
        /// </summary>
        protected void RunAutoSaveAction(Tuple<YodaViewAutoSaveAction, YodaViewAutoSaveRule> t)
        {
            if (t != null)
            {
                switch (t.Item2)
                {
                    case YodaViewAutoSaveRule.Insert:
                    case YodaViewAutoSaveRule.Update:
                        DoActionAutoSave(t.Item1, "Todas as alterações foram salvas", t.Item2, YodaViewEditObserverAction.Updated);
                        break;
                    case YodaViewAutoSaveRule.Delete:
                        DoActionAutoSave(t.Item1, String.Empty, t.Item2, YodaViewEditObserverAction.Deleted);
                        break;
                    default:
                        t.Item1(this.CurrentState);
                        break;
                }

            }
        }

        public Boolean IsAsynchronous()
        {
            // Returns the value last passed to SetAsync, or false if SetAsync was never called.
            return this.Async;
        }
    }
}
