/*
 * Runs workspace clear-out and refresh steps contributed as add-in items, either synchronously
 * through StartClearOut or on a background worker behind a modal progress dialog through
 * StartRefresh. StartRefresh builds a RefreshBackgroundWorker, starts it once the dialog is shown,
 * and waits in ShowDialog. The worker's DoWork filters the items to the requested feature names,
 * runs clear-outs and then refreshes, and checks for cancellation after each step. The completion
 * handler closes the dialog and stores one of the WS_REFRESH_* codes in refreshResult, which
 * StartRefresh then returns. Cancel in the progress dialog suspends the worker and shows
 * CancelRefreshDlg until the user continues or quits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using log4net;
using ICSharpCode.Core;
using Fenvevo.Core.Workspace.ExtensionPoints;
using Fenvevo.Core.Workspace.Gui;
using Fenvevo.Core.Services.Messaging;
using Fenvevo.Core.Services.Configuration;

namespace Fenvevo.Core.Workspace.Migration
{
    class RefreshWorkspace
    {
        #region constant definitions
        private ILog logger = LogManager.GetLogger("fenvevo.log");
        /// <summary>
        /// Created on first read of Instance and then shared, so bgwRefresh, frmRefreshProgress and
        /// refreshResult carry over between calls.
        /// </summary>
        private static RefreshWorkspace instance = null;

        public const string PATH_WS_REFRESH = "/Fenvevo/Workspace/Refresh";
        public const string PATH_WS_CLEAR_OUT = "/Fenvevo/Workspace/ClearOut"; 

        public const string FEATURE_LIST_TO_REFRESH = "FEATURE_LIST_TO_REFRESH";
        public const string FEATURE_LIST_TO_CLEAR_OUT = "FEATURE_LIST_TO_CLEAR_OUT";

        /// <summary>
        /// Result codes returned by StartClearOut and StartRefresh; for StartRefresh, the
        /// completion handler picks one per run.
        /// </summary>
        public const int WS_REFRESH_SUCCESSFUL = 1;
        public const int WS_REFRESH_FAILED = -1;
        public const int WS_REFRESH_CANCELLED = -2;
        #endregion

        #region Variable Definitions

        /// <summary>
        /// Worker of the latest StartRefresh call; CancelledRefresh suspends it and DoWork reports
        /// progress and checks cancellation through it.
        /// </summary>
        private RefreshBackgroundWorker bgwRefresh;
        /// <summary>
        /// Progress dialog of the running refresh; the completion handler closes it and sets it to
        /// null, and the progress handler checks this before updating it.
        /// </summary>
        private RefreshProgressDlg frmRefreshProgress;
        /// <summary>
        /// Returned by StartRefresh after its dialog closes; it starts as cancelled and is
        /// overwritten by each run's completion handler.
        /// </summary>
        private int refreshResult = WS_REFRESH_CANCELLED;
        /// <summary>
        /// Cleared at the start of each DoWork; when not null after a failure, the completion
        /// handler shows it instead of the generic failure text.
        /// </summary>
        private string sRefreshErrorMsg;
        #endregion
        #region public properties

        /// <summary>
        /// Get the singleton instance of Refreshing this type.
        /// </summary>
        public static RefreshWorkspace Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RefreshWorkspace();
                }

                return instance;
            }
        }

        #endregion

        #region public methods
        /// <summary>
        /// StartClearOut
        /// </summary>
        public int StartClearOut(ArrayList featureListToClearOut)
        {
            // Runs on the caller's thread with no dialog or progress. A null or empty list leaves
            // clearOuts null, so nothing runs and the result is WS_REFRESH_SUCCESSFUL; any
            // exception from building or running a clear-out stops the remaining ones and yields
            // WS_REFRESH_FAILED.
            try
            {
                logger.DebugFormat("RefreshWorkspace.StartClearOut() Clearout WS features:{0}  WS folder:{1}",
                                           WorkspaceManager.Instance.GetFeatureList(featureListToClearOut), Configuration.WorkspaceDirectory);
                List<IWSClearOut> clearOuts = null;
                //get all the clearouts registered with the WSClearOut extension point
                if (featureListToClearOut != null && featureListToClearOut.Count > 0)
                {
                    clearOuts = ICSharpCode.Core.AddInTree.BuildItems<IWSClearOut>(PATH_WS_CLEAR_OUT, null, false);
                    for (int i = 0; i < clearOuts.Count; i++)
                    {
                        IWSClearOut co = clearOuts[i];
                        if (!featureListToClearOut.Contains(co.FeatureName))
                        {//do not excute clear out of the feature that is not in the list.
                            // Stepping i back after RemoveAt keeps the item that shifted into slot
                            // i from being skipped; removing index 1 of [A,B,C] moves C to index
                            // 1, which is examined next.
                            clearOuts.RemoveAt(i);
                            i--;
                        }
                    }
                }

                if (clearOuts != null && clearOuts.Count > 0)
                {
                    //clear out WS
                    for (int i = 0; i < clearOuts.Count; i++)
                    {
                        DateTime beginTime = DateTime.Now;
                        IWSClearOut co = clearOuts[i];
                        co.ClearOutWSData();

                        TimeSpan runtime = DateTime.Now.Subtract(beginTime);
                        if (logger.IsDebugEnabled)
                        {
                            logger.DebugFormat("RefreshWorkspace.StartClearOut() Clearout Module: {0} Belong to feature: {1} Time used: {2} ms",
                                    co.GetType().Name, co.FeatureName, runtime.TotalMilliseconds);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error("RefreshWorkspace.StartClearOut()", ex);
                
                return WS_REFRESH_FAILED;
            }
            return WS_REFRESH_SUCCESSFUL;
        }
        /// <summary>
        /// Refresh without any clear-out step.
        /// </summary>
        public int StartRefresh(ArrayList featureListToRefresh)
        {
            return StartRefresh(null, featureListToRefresh);
        }
        /// <summary>
        /// StartRefresh
        /// </summary>
        public int StartRefresh(ArrayList featureListToClearOut, ArrayList featureListToRefresh)
        {

            // A new worker per call, so the handlers wired here belong to this run only; the field
            // is replaced so CancelledRefresh reaches this worker.
            bgwRefresh = new RefreshBackgroundWorker();
            bgwRefresh.WorkerReportsProgress = true;
            bgwRefresh.WorkerSupportsCancellation = true;
            bgwRefresh.DoWork += new DoWorkEventHandler(bgwRefresh_DoWork);
            bgwRefresh.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgwRefresh_RunWorkerCompleted);
            bgwRefresh.ProgressChanged += new ProgressChangedEventHandler(bgwRefresh_ProgressChanged);
            
            try
            {
                // Both lists reach DoWork through this argument under the FEATURE_LIST_* keys;
                // either may be null.
                GlobalEventArgs ge = new GlobalEventArgs("StartRefreshingWorkspace");
                ge[FEATURE_LIST_TO_CLEAR_OUT] = featureListToClearOut;
                ge[FEATURE_LIST_TO_REFRESH] = featureListToRefresh;

                // A dialog left from an earlier call is closed and disposed before a new one is
                // shown.
                if (frmRefreshProgress != null)
                {
                    frmRefreshProgress.Close();
                    frmRefreshProgress.Dispose();
                    frmRefreshProgress = null;
                }

                // The local and the field point at the same new dialog; the completion handler
                // sets the field to null, so the FormClosing handler below uses the local.
                using (RefreshProgressDlg frm = frmRefreshProgress = new RefreshProgressDlg())
                {
                    // The dialog's cancel action is CancelledRefresh, which pauses the worker
                    // while the user decides.
                    frmRefreshProgress.EnableCancelBtn(new RefreshProgressDlg.JobCancelledDelegate(this.CancelledRefresh));
                    frmRefreshProgress.Text = ResourceService.GetString("refresh_ws_progress_title");
                    // The worker starts once the dialog is up; its completion handler closes the
                    // dialog, which ends ShowDialog. Its progress and completion events run on
                    // this thread meanwhile.
                    frmRefreshProgress.Shown += delegate { bgwRefresh.RunWorkerAsync(ge); };
                    // Quit in the cancel dialog exits the application. Mono cannot close this
                    // dialog then, as the cancel dialog has disabled it; the result ends it once
                    // the cancel dialog is gone.
                    frmRefreshProgress.FormClosing += delegate(object sender, FormClosingEventArgs e)
                    {
                        if (e.CloseReason == CloseReason.ApplicationExitCall)
                            frm.DialogResult = DialogResult.Cancel;
                    };
                    frmRefreshProgress.ShowDialog();
                }
                // Holds whatever the completion handler last stored, starting at
                // WS_REFRESH_CANCELLED.
                return refreshResult;
            }
            catch (Exception ex)
            {
                // Failures while setting up or showing the dialog are logged and reported as
                // WS_REFRESH_FAILED; exceptions inside DoWork instead reach the completion
                // handler.
                logger.Error("RefreshWorkspace.StartRefresh()", ex);
                return WS_REFRESH_FAILED;
            }
        }

        /// <summary>
        /// Cancelled Refresh
        /// </summary>
        public bool CancelledRefresh()
        {
            // Suspend is called on the worker before the modal prompt; Continue in
            // CancelRefreshDlg resumes it and Quit exits the application. Whatever the choice,
            // false is returned to the progress dialog.
            bgwRefresh.Suspend();
            using (CancelRefreshDlg cancelRefreshDlg = new CancelRefreshDlg(bgwRefresh))
            {
                cancelRefreshDlg.ShowDialog();
            }
            return false;
        }

        #endregion 
        #region BackgroundWorker event handlers
        private void bgwRefresh_DoWork(object sender, DoWorkEventArgs e)
        {
            // Records on the worker the thread that runs this work, before any step starts.
            bgwRefresh.WorkerThread = Thread.CurrentThread;

            sRefreshErrorMsg = null;
            try
            {
                GlobalEventArgs arg = e.Argument as GlobalEventArgs;
                
                // A null or empty list skips that phase below.
                ArrayList featureListToRefresh = (ArrayList)arg[FEATURE_LIST_TO_REFRESH];
                ArrayList featureListToClearOut = (ArrayList)arg[FEATURE_LIST_TO_CLEAR_OUT];

                // Zero puts the dialog's bar at the start before any item is built.
                bgwRefresh.ReportProgress(0);

                logger.DebugFormat("RefreshWorkspace.bgwRefresh_DoWork() Clearout WS features:{0}  WS folder:{1}",
                                         WorkspaceManager.Instance.GetFeatureList(featureListToClearOut), Configuration.WorkspaceDirectory);
                logger.DebugFormat("RefreshWorkspace.bgwRefresh_DoWork() Refresh WS features:{0}  WS folder:{1}",
                                         WorkspaceManager.Instance.GetFeatureList(featureListToRefresh), Configuration.WorkspaceDirectory);

                List<IWSClearOut> clearOuts = null;
                List<IWSRefresh> refreshes = null;

                //get all the clearouts registered with the WSClearOut extension point
                if (featureListToClearOut != null && featureListToClearOut.Count > 0)
                {
                    clearOuts = ICSharpCode.Core.AddInTree.BuildItems<IWSClearOut>(PATH_WS_CLEAR_OUT, null, false);
                    for (int i = 0; i < clearOuts.Count; i++)
                    {
                        IWSClearOut co = clearOuts[i];
                        if (!featureListToClearOut.Contains(co.FeatureName))
                        {//do not excute clear out of the feature that is not in the list.
                            clearOuts.RemoveAt(i);
                            i--;
                        }
                    }
                }
                // Cancellation is checked between phases and after every item; setting e.Cancel
                // makes the completion handler record WS_REFRESH_CANCELLED.
                if (bgwRefresh.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                
                //get all the refreshes registered with the WSRefresh extension point
                if (featureListToRefresh != null && featureListToRefresh.Count > 0)
                {
                    refreshes = ICSharpCode.Core.AddInTree.BuildItems<IWSRefresh>(PATH_WS_REFRESH, null, false);

                    //device refresh should go first all the time
                    foreach (IWSRefresh refreshItem in refreshes)
                    {
                        // Device goes to the front before filtering, and filtering keeps the
                        // relative order, so Device runs first when it is requested; the doozer
                        // names any item without a feature property Device. The break is needed
                        // because changing the list would make the foreach enumerator throw on its
                        // next step.
                        if (refreshItem.FeatureName == "Device")
                        {
                            refreshes.Remove(refreshItem);
                            refreshes.Insert(0, refreshItem);
                            break;
                        }
                    }

                    for (int i = 0; i < refreshes.Count; i++)
                    {
                        IWSRefresh refreshItem = refreshes[i];
                        if (!featureListToRefresh.Contains(refreshItem.FeatureName))
                        {//do not load/refresh the feature that is not in the list.
                            refreshes.RemoveAt(i);
                            i--;
                        }
                    }
                }
                if (bgwRefresh.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                //get progress current and total.
                int iCurrentProgress = 0;                
                int iRefreshPercent = 0;
                //each and WS feature has weight on the stargth bar according time.
                int iClearOutWeight = 5;
                // Each clear-out counts 5 and each refresh 80 toward totalProgress; for example 2
                // clear-outs and 3 refreshes give 2*5 + 3*80 = 250.
                int iRefreshWeight = 80;
                //calculate total value
                int totalProgress = (clearOuts == null ? 0 : clearOuts.Count) * iClearOutWeight +
                                                (refreshes == null ? 0 : refreshes.Count) * iRefreshWeight;

                //clear out WS
                if (clearOuts != null && clearOuts.Count > 0)
                {
                    // Integer share of 100 per clear-out; with the totals above, 100*5/250 = 2.
                    // totalProgress is above zero here because at least one clear-out exists.
                    iRefreshPercent = 100 * iClearOutWeight / totalProgress;
                    for (int i = 0; i < clearOuts.Count; i++)
                    {
                        DateTime beginTime = DateTime.Now;
                        IWSClearOut co = clearOuts[i];
                        co.ClearOutWSData();

                        TimeSpan runtime = DateTime.Now.Subtract(beginTime);
                        // Clear-outs only advance the running total without reporting it; the
                        // total becomes the start of the first refresh's range.
                        iCurrentProgress += iRefreshPercent;
                        if (logger.IsDebugEnabled)
                        {
                            logger.DebugFormat("RefreshWorkspace.bgwRefresh_DoWork() Clearout Module: {0} Belong to feature: {1} Time used: {2} ms",
                                    co.GetType().Name, co.FeatureName, runtime.TotalMilliseconds);
                        }
                        if (bgwRefresh.CancellationPending)
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                }

                //refresh WS
                if (refreshes != null && refreshes.Count > 0)
                {
                    // With the example totals, 100*80/250 = 32 per refresh, so the ranges run
                    // 4-36, 36-68 and 68-100. Integer division can end below 100, e.g. three
                    // refreshes alone get 33 each and finish at 99; the final ReportProgress(100)
                    // covers the rest.
                    iRefreshPercent = 100 * iRefreshWeight / totalProgress;
                    for (int i = 0; i < refreshes.Count; i++)
                    {
                        DateTime beginTime = DateTime.Now;

                        IWSRefresh refreshItem = refreshes[i];
                        // The item receives the worker plus the start and end percentages of its
                        // slice of the bar.
                        refreshItem.RefreshWSData(bgwRefresh, iCurrentProgress, iCurrentProgress + iRefreshPercent);
                        TimeSpan runtime = DateTime.Now.Subtract(beginTime);

                        iCurrentProgress += iRefreshPercent;
                        if (logger.IsDebugEnabled)
                        {
                            logger.DebugFormat("RefreshWorkspace.bgwRefresh_DoWork() Refresh Module: {0} Belong to feature: {1} Time used: {2} ms",
                                    refreshItem.GetType().Name, refreshItem.FeatureName, runtime.TotalMilliseconds);
                        }
                        if (bgwRefresh.CancellationPending)
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                }
                // Reached only when no cancellation was seen and nothing threw.
                bgwRefresh.ReportProgress(100);              
            }
            catch (Exception ex)
            {
                logger.Error("RefreshWorkspace.bgwRefresh_DoWork()", ex);
                // Sets CancellationPending and rethrows, so BackgroundWorker hands the exception
                // to the completion handler as e.Error.
                bgwRefresh.CancelAsync();
                throw ex;
            }
        }
        private void bgwRefresh_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

            // has user cancelled refresh progress bar
            if (frmRefreshProgress != null && !frmRefreshProgress.Disposing)
            {
                frmRefreshProgress.SetProgress(e.ProgressPercentage);
            }
        }

        private void bgwRefresh_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (frmRefreshProgress != null && !frmRefreshProgress.Disposing)
            {
                // Closing ends the ShowDialog call in StartRefresh; since this handler runs on
                // that same thread, refreshResult is set below before StartRefresh reads it.
                frmRefreshProgress.Close();
                frmRefreshProgress.Dispose();
                frmRefreshProgress = null;
            }

            // Errors are checked before cancellation: a DoWork exception is shown in a message box
            // laid out right-to-left when the current UI culture needs it, and recorded as
            // WS_REFRESH_FAILED.
            if (e.Error != null)
            {
                logger.Debug("WorkspaceManager.bgwRefresh_RunWorkerCompleted()" + e.Error);
                if (sRefreshErrorMsg != null)
                {
                    if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                        MessageBox.Show(sRefreshErrorMsg, Configuration.ProductLabel,
                         MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1,
                         MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                    else
                        MessageBox.Show(sRefreshErrorMsg, Configuration.ProductLabel,
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                }
                else
                {
                    if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                        MessageBox.Show(ResourceService.GetString("msg_refresh_ws_fail"), Configuration.ProductLabel,
                         MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1,
                         MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                    else
                        MessageBox.Show(ResourceService.GetString("msg_refresh_ws_fail"), Configuration.ProductLabel,
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                refreshResult = WS_REFRESH_FAILED;                
            }
            else if (e.Cancelled)
            {
                logger.Debug("WorkspaceManager.bgwRefresh_RunWorkerCompleted(): Canceled");
                // Reached when DoWork set e.Cancel after a cancellation request.
                refreshResult = WS_REFRESH_CANCELLED;
            }
            else
            {
                logger.Debug("WorkspaceManager.bgwRefresh_RunWorkerCompleted(): Successful");
                refreshResult = WS_REFRESH_SUCCESSFUL;
            }
        }

        #endregion 
    }
}
