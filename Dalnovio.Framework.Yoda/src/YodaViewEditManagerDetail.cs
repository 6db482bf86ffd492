/*
 * Hosts detail browsers inside containers of an edit form and refreshes them when the master
 * record changes. PushDetail collects container/browser pairs. Init builds each browser's layout
 * into its container and runs its Prepare, RegisterEvents, RegisterWorkers and Init sequence,
 * either as worker jobs or through Runner. It then subscribes to CHANGEDCURRENT. Both
 * CHANGEDCURRENT and REFRESHDETAILS refresh every detail, and Free frees each browser.
 */
using Dalnovio.Framework.TableLayoutControl;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dalnovio.Common.Utils;
using System.ComponentModel.DataAnnotations;

namespace Dalnovio.Framework.Yoda
{
    public class YodaViewEditManagerDetail<Entity> : IYodaViewEditManager<Entity> where Entity : YodaEntity, new()
    {

        #region fields

        private Dalnovio.Common.Utils.Observer Watcher { get; set; }
        private object Context { get; set; }
        private YodaLayoutViewBaseEdit LayoutViewBase { get; set; }
        private TableLayoutControlDesigner LayoutViewEdit { get; set; }
        private YodaController<Entity> Controller { get; set; }
        /// <summary>
        /// Each pair is the host container and the browser shown in it; list order is the order of
        /// initialisation, refresh and freeing.
        /// </summary>
        public List<Tuple<Control, IYodaViewBrowser>> Details { get; private set; }
        private Boolean Async { get; set; }

        #endregion

        #region events

        /// <summary>
        /// Subscribed only by Init, so changes of the master record before Init do not refresh the
        /// details.
        /// </summary>
        private void EventCurrentChanged(object a_sender)
        {
            this.Details.ForEach(x => x.Item2.Refresh());
        }

        private void EventRefreshDetails(object a_sender)
        {
            this.Details.ForEach(x => x.Item2.Refresh());
        }

        #endregion

        #region managers

        /// <summary>
        /// REFRESHDETAILS is subscribed right away, unlike CHANGEDCURRENT, which waits for Init.
        /// </summary>
        public YodaViewEditManagerDetail(object a_context, Dalnovio.Common.Utils.Observer a_watcher)
        {
            this.Watcher = a_watcher;
            this.Context = a_context;
            this.Details = new List<Tuple<Control, IYodaViewBrowser>>();

            this.Watcher.RegisterContext(this);
            this.Watcher.RegisterContextAction(this, ManagerEvents.REFRESHDETAILS, this.EventRefreshDetails);
        }

        public void PushDetail(Control a_control, IYodaViewBrowser a_detail)
        {
            this.Details.Add(new Tuple<Control, IYodaViewBrowser>(a_control, a_detail));
        }

        public void Free()
        {
            if (Details == null) return;
            this.Details.ForEach(x => x.Item2.Free());
        }

        /// <summary>
        /// The layout is added to the container before Prepare, and the browser's own Init runs
        /// last after its events and workers are registered; being virtual, this sequence can be
        /// replaced by a subclass.
        /// </summary>
        protected virtual void InitDetail(Tuple<Control, IYodaViewBrowser> detail)
        {
            detail.Item1.Controls.Add(YodaLayoutViewDesigner.ConfigureLayoutViewBrowserDetail(detail.Item2, YodaViewLayoutMode.Desktop).Layout);
            detail.Item2.Prepare();
            detail.Item2.RegisterEvents();
            detail.Item2.RegisterWorkers();
            detail.Item2.Init();
        }

        /// <summary>
        /// In async mode each detail becomes its own worker job with its container as the job
        /// control, and a further job performs the CHANGEDCURRENT subscription; otherwise each
        /// detail runs through Runner and the subscription is made directly.
        /// </summary>
        public void Init()
        {
            if (this.Async)
            {
                this.Details.ForEach
                (
                    detail => SimpleSingleton<YodaWorkerManager>.GetInstance().RegisterContextAction
                              (
                                  new YodaWorkerBuilder(this.Context)
                                    .SetControl(detail.Item1, false)
                                    .SetMessage(String.Format("Iniciando o browser detail [{0}]", detail.Item2))
                                    .SetJob(new YodaWorkerAction(() => this.InitDetail(detail)))
                                    .Build()
                              )
                );

                SimpleSingleton<YodaWorkerManager>.GetInstance().RegisterContextAction
                (
                    new YodaWorkerBuilder(this.Context)
                        .SetMessage("Registrando o observer")
                        .SetJob(new YodaWorkerAction(() => Watcher.RegisterContextAction(this, ManagerEvents.CHANGEDCURRENT, EventCurrentChanged)))
                        .Build()
                );
            }
            else
            {
                this.Details.ForEach
                (
                    detail => Util.Runner.Run(() => this.InitDetail(detail), detail.Item1)
                );

                Watcher.RegisterContextAction(this, ManagerEvents.CHANGEDCURRENT, EventCurrentChanged);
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

        public void SetLayoutViewEdit(TableLayoutControlDesigner a_layoutViewEdit)
        {
            this.LayoutViewEdit = a_layoutViewEdit;
        }

        public void ShowLoading(Boolean a_showOn)
        {

        }

        public void UnregisterEvents()
        {

        }

        #endregion

    }
}
