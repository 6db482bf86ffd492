/*
 * Keeps a browser view's caption, alert banner and no-data message in step with its data source.
 * Init subscribes to the data source's NewPage event and the target's ChangedResultSetCount event,
 * then counts the full result set. The count runs once, or as a permanent worker job when
 * asynchronous and not cached. CountPage stores FullScanCount and compares it with the DTO's
 * loaded ResultSetCount, and a larger full count shows a clickable alert with the difference.
 * Clicking it refreshes the data and copies FullScanCount into the DTO.
 */
using DevExpress.XtraEditors;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda.Util;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Dalnovio.Framework.Yoda
{
    public class YodaViewBaseBrowserSyncronizeControl<Entity>
        where Entity : YodaEntity, new()
    {
        private YodaLayoutViewBaseBrowser LayoutView { get; set; }
        private object Context { get; set; }

        private YodaViewBaseBrowserDataControl<Entity> DataControl { get; set; }
        private string MainFormCaption { get; set; }
        private int FullScanCount { get; set; }

        /// <summary>
        /// True when the constructor received a non-null cache list; only this flag is kept, and it
        /// makes asynchronous Init count once instead of scheduling a permanent job.
        /// </summary>
        private bool InCache { get; set; }
        /// <summary>
        /// False until SetAsync and read only in Init, so SetAsync must come before Init to change
        /// the counting mode.
        /// </summary>
        private bool IsAsync { get; set; }

        public YodaViewBaseBrowserSyncronizeControl(string a_mainFormCaption, object a_context, YodaViewBaseBrowserDataControl<Entity> a_dataControl, YodaLayoutViewBaseBrowser a_layoutView, List<Entity> a_cacheList)
        {
            Context = a_context;
            DataControl = a_dataControl;
            LayoutView = a_layoutView;
            MainFormCaption = a_mainFormCaption;
            InCache = a_cacheList != null;
            IsAsync = false;
        }

        public void RegisterEvents()
        {
            LayoutView.hl_alert.Click += EventAlertClick;
        }

        public void Init()
        {
            DataControl.DataSource.ObserverContext.RegisterContext(this);
            DataControl.DataSource.ObserverContext.RegisterContextAction(this, ObserverEvent.DataSourceContext.NewPage, EventObserverNewPage);

            DataControl.ObserverTarget.RegisterContext(this);
            DataControl.ObserverTarget.RegisterContextAction(this, ObserverEvent.TargetContext.ChangedResultSetCount, EventChangedResultSetCount);

            if (IsAsync)
            {
                if (!InCache)
                    SimpleSingleton<YodaWorkerManager>.GetInstance().RegisterContextAction(
                        new YodaWorkerBuilder(Context)
                            .SetControl(LayoutView.gc_body_alert, false)
                            .SetMessage("Contando a Página")
                            .SetJob(delegate { CountPage(); })
                            .SetJobMode(YodaWorkerJobMode.Permanent, 30)
                            .Build()
                    );
                else
                    CountPage();
            }
            else
            {
                Runner.Run(CountPage, LayoutView.gc_body_alert);
            }
        }

        private void CountPage()
        {
            try
            {
                // While the data source is still initializing, the count, caption and alert are
                // left as they are.
                if (DataControl.DataSource.GetSate() == YodaDataSourceState.Initializing)
                    return;

                FullScanCount = 0;
                FullScanCount = DataControl.DataSource.GetFullScanCount();
                ShowOnAlert();
            }
            catch (System.Exception)
            {
                throw;
            }

        }

        private void EventObserverNewPage(object a_sender)
        {
            // Here the caption shows the loaded ResultSetCount, while ShowOnAlert shows the full
            // scan count.
            ChangeCaption(DataControl.DataSource.GetDTO().ResultSetCount);

            // In the Failing state the alert keeps whatever visibility it had.
            if (DataControl.DataSource.GetSate() != YodaDataSourceState.Failing)
                ShowOffAlert();

            // With no visible rows, the current record is cleared by notifying ClearCurrent with a
            // blank entity, and the grid gives way to the no-data message.
            if (DataControl.DataSource.GetVisibleCount() == 0)
            {
                DataControl.ObserverTarget.NotifyChange(ObserverEvent.TargetContext.ClearCurrent, new Entity());
                LayoutView.ControlWrapper.SetVisible(false);
                LayoutView.lc_message_data.Visible = true;
            }
            else
            {
                LayoutView.ControlWrapper.SetVisible(true);
                LayoutView.lc_message_data.Visible = false;
            }
        }

        private void EventAlertClick(object sender, System.EventArgs e)
        {
            ShowOffAlert();
            DataControl.Refresh();
            // Copying the full count into the DTO makes the next ShowOnAlert compare equal, so the
            // alert stays hidden until the full count grows past it again.
            DataControl.DataSource.GetDTO().SetResultSetCount(FullScanCount);
        }

        private void EventChangedResultSetCount(object a_sender)
        {
            // Seeds FullScanCount with the new count before recounting.
            FullScanCount = DataControl.DataSource.GetDTO().ResultSetCount;
            CountPage();
        }

        private void ShowOffAlert()
        {
            LayoutView.gc_body_alert.UpdateUI(()
                => LayoutView.gc_body_alert.Visible = false
            );
        }

        private void ChangeCaption(int a_count)
        {
            Control MainControl = LayoutView.Layout.Layout.GetFirstKnowMainControl();
            // Appends the count in parentheses, so a caption Orders with 42 becomes Orders (42).
            MainControl.UpdateUI(()
                => MainControl.Text = MainFormCaption + string.Format(" ({0})", a_count)
            );
        }

        private void ShowOnAlert()
        {
            ChangeCaption(FullScanCount);

            // Example: a FullScanCount of 120 and a ResultSetCount of 100 make the link report 20
            // new records and show the banner; 100 or fewer hides it.
            if (FullScanCount > DataControl.DataSource.GetDTO().ResultSetCount)
            {
                LayoutView.gc_body_alert.UpdateUI(()
                    => 
                    {
                        LayoutView.hl_alert.Text = string.Format("Você tem {0} novo(s) registro(s). Atualize agora.", (FullScanCount - DataControl.DataSource.GetDTO().ResultSetCount).ToString());
                        // DoEvents processes pending window messages, so the new link text can
                        // paint before the banner appears.
                        Application.DoEvents();
                        LayoutView.gc_body_alert.Visible = true;
                        LayoutView.ControlWrapper.GetControl().BringToFront();
                    }
                );
            }
            else
            {
                ShowOffAlert();
            }
        }

        public void SetAsync(bool asynchronous)
        {
            IsAsync = asynchronous;
        }
    }
}
