/*
 * Drives the main window's event history grid, its remote-connection (CIRA/CILA) flow and several
 * tray, timer and tab handlers. FillEventHistoryGrid rebuilds the grid from the localized event
 * list under its read lock, filtered by MatchSKU, then reapplies sort, colors and selection.
 * SetAllEventsReviewed clears the new state in the raw events, the grid and the localized list.
 * Connection and session actions go through ExecuteActionInBackgroundWorker to one of three
 * BackgroundWorkers; DoWork fills a BackgroundWorkerArg result that the completion handler
 * dispatches on by action. The completion handler then shows errors, starts timers or starts a
 * close, while timer_CIRA and timer_CIRA_disconnect poll connection info and refresh the UI
 * through UpdateFCFH_UI_Wrapper.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using PrivacyIconClientGui.Properties;
using PrivacyIconClientGui.Common;
using PrivacyIconClientGui.Common.Definitions;
using PrivacyIconClientGui.DAL;

namespace PrivacyIconClientGui.Forms
{
    public sealed partial class MainForm : Form
    {
        #region private void FillEventHistoryGrid(bool clearSelection = true)

        /// <summary>
        /// Rebuilds the grid from scratch on each call, so the current sort and selected row are
        /// captured before the rows are cleared and reapplied afterwards. With clearSelection true
        /// (the default) the grid ends with no row selected; with false, the first row whose four
        /// cell strings equal those of the previously selected row is reselected.
        /// </summary>
        private void FillEventHistoryGrid(bool clearSelection = true)
        {
            Log.Verbose("FillEventHistoryGrid");

            // Headers are reassigned from guiStrings on every fill, so new header text in
            // guiStrings appears on the next refill.
            TimeColumn.HeaderText = guiStrings.generalTab.timeColHeader;
            ApplicationColumn.HeaderText = guiStrings.generalTab.applicationColHeader;
            EventColumn.HeaderText = guiStrings.generalTab.eventColHeader;
            CommentColumn.HeaderText = guiStrings.generalTab.commentColHeader;

            // Captured before Rows.Clear. An unsorted grid reports SortOrder None, which maps to
            // Descending here; SortedColumn is then null, so the default sort below replaces both
            // values.
            SortOrder sortOrder = DGHistoryEvent.SortOrder;
            DataGridViewColumn sortedColumn = DGHistoryEvent.SortedColumn;
            ListSortDirection listSortDirection = sortOrder == SortOrder.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending;

            string selectionNew = string.Empty;
            string selectionApplication = string.Empty;
            string selectionEvent = string.Empty;
            string selectionDate = string.Empty;

            // Only a single selected row is remembered. A null cell value stays null, and the
            // comparison at the end matches it only against another null cell.
            if (DGHistoryEvent.SelectedRows.Count == 1)
            {
                selectionNew = DGHistoryEvent.SelectedRows[0].Cells[0].Value?.ToString();
                selectionApplication = DGHistoryEvent.SelectedRows[0].Cells[1].Value?.ToString();
                selectionEvent = DGHistoryEvent.SelectedRows[0].Cells[2].Value?.ToString();
                selectionDate = DGHistoryEvent.SelectedRows[0].Cells[3].Value?.ToString();
            }

            Log.Verbose("Add events");
            // The loop reads Values by index with a count taken once, so the read lock must be
            // held for the whole loop to keep that count valid.
            DGHistoryEvent.Rows.Clear();
            guiStrings.EventListLock.EnterReadLock();
            try
            {
                //Add to the event list including the local strings.
                EventListLocalized eventListWithLocalization = guiStrings.EventListWithLocalization;
                int count = eventListWithLocalization.Count;
                for (int i = 0; i < count; i++)
                {
                    // MatchSKU drops event types that the current SKU does not show, so filtered
                    // events never take up a grid row.
                    if (MatchSKU(eventListWithLocalization.Values[i].EventType))
                    {
                        string sIsNew = eventListWithLocalization.Values[i].NewEventStr;
                        string sApplication = eventListWithLocalization.Values[i].Application;
                        string sEvent = eventListWithLocalization.Values[i].EventDescription;
                        DateTime sTime = eventListWithLocalization.Values[i].EventDateTime;
                        DGHistoryEvent.Rows.Add(sIsNew, sApplication, sEvent, sTime);

                        // Caps the grid at MaxEventDataGridRows by removing the first row whenever
                        // an add goes over the cap, so the earliest rows in list order are
                        // dropped. For example, with a cap of 3 and four matching events, rows 2
                        // to 4 remain.
                        if (DGHistoryEvent.Rows.Count > MaxEventDataGridRows)
                        {
                            DGHistoryEvent.Rows.RemoveAt(0);
                        }
                    }
                }
            }
            finally
            {
                guiStrings.EventListLock.ExitReadLock();
            }

            Log.Verbose("Apply saved sort");
            // With no earlier sort, the grid sorts by the time column (index 3) descending, newest
            // first.
            if (sortedColumn == null)
            {
                sortedColumn = DGHistoryEvent.Columns[3];
                listSortDirection = ListSortDirection.Descending;
            }

            DGHistoryEvent.Sort(sortedColumn, listSortDirection);

            Log.Verbose("Apply colors");
            for (int i = 0; i < DGHistoryEvent.Rows.Count; i++)
            {
                for (int cellIndx = 0; cellIndx < DGHistoryEvent.Rows[i].Cells.Count; cellIndx++)
                {
                    // Every cell in a row gets the same color, chosen by column 0: the
                    // Resources.NEW string gives the new color, and any other value, including
                    // null or a non-string, gives the reviewed color.
                    if ((DGHistoryEvent.Rows[i].Cells[0].Value is string) &&
                        ((string)DGHistoryEvent.Rows[i].Cells[0].Value == Resources.NEW))
                    {
                        DGHistoryEvent.Rows[i].Cells[cellIndx].Style.ForeColor = DGHistoryEvent.NewEventColor;
                    }
                    else
                    {
                        DGHistoryEvent.Rows[i].Cells[cellIndx].Style.ForeColor = DGHistoryEvent.ReviewedEventColor;
                    }
                }
            }

            Log.Verbose("Apply saved selection");
            // Cleared on both paths, so when clearSelection is true no row stays selected after
            // the refill.
            DGHistoryEvent.ClearSelection();

            if (clearSelection)
            {
                return;
            }

            foreach (DataGridViewRow row in DGHistoryEvent.Rows)
            {
                // The break means only the first matching row is reselected when several rows hold
                // identical values.
                if (row.Cells[0].Value?.ToString() == selectionNew &&
                    row.Cells[1].Value?.ToString() == selectionApplication &&
                    row.Cells[2].Value?.ToString() == selectionEvent &&
                    row.Cells[3].Value?.ToString() == selectionDate)
                {
                    row.Selected = true;
                    break;
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns false to hide an event type. Hiding applies only to the StdMgt SKU, where all
        /// the listed KVM types are hidden and CIRA connect and disconnect are hidden when the
        /// firmware version prefix is below 16. Every other type, and every type under any other
        /// SKU, returns true.
        /// </summary>
        private bool MatchSKU(EEventType type)
        {
            if (dataInfo.generalInformation.AMTSKU == EAMTSKU.StdMgt)
            {
                switch (type)
                {
                    case EEventType.KVM_SESSION_STARTED:
                    case EEventType.KVM_SESSION_FINISHED:
                    case EEventType.KVM_CLOSE_CONTENT_MSG:
                    case EEventType.KVM_ENABLED:
                    case EEventType.KVM_DISABLED:
                    case EEventType.KVM_SESSION_INITIATE_REQ:
                    case EEventType.KVM_FW_TOOK_CONTROL:
                    case EEventType.KVM_FW_TAKE_CONTROL_TIMEOUT:
                    case EEventType.KVM_SECURIY_IO_CONFIG_CHANGED: return false;
                }
            }
            if (dataInfo.generalInformation.AMTSKU == EAMTSKU.StdMgt)
            {
                switch (type)
                {
                    case EEventType.CIRA_CONNECTED:
                    case EEventType.CIRA_DISCONNECTED:
                        {
                            int FWVersion = 0;
                            // Parses the first two characters of FWVersion. A prefix of "16" gives
                            // 16 and keeps the event, and "11" gives 11 and hides it. A prefix
                            // that does not parse leaves FWVersion at 0, which also hides the
                            // event.
                            int.TryParse(dataInfo.commonServicesInfo.FWVersion.Substring(0, 2), out FWVersion);
                            if (FWVersion < 16)
                                return false;
                            break;
                        }
                }
            }
            return true;
        }

        #region private void contextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)

        private void contextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            Log.Verbose("contextMenuStrip_Closed");
            // Setting the NotifyIcon tooltip to the current service status, in case, the user instead
            // of doing a selection on the context menu, he closed the context menu by left clicking elsewhere.
            notifyIcon.Text = notifyIconToolTip;
        }

        #endregion

        #region  private void StopSessions()

        /// <summary>
        /// Invokes the action to stop sessions of IDE-R KVM or SoL feature.
        /// </summary>
        void StopSessions()
        {
            Log.Verbose("StopSessions invoked");
            // Returns without starting a worker only when all five conditions hold: no KVM session
            // is connected, IDE-R and SoL are both inactive, and user consent is neither granted
            // nor requested. Any single active session or consent state sends STOPSESSIONS to the
            // default worker.
            if (dataInfo._KVM.KVMsession != EConnectionStatus.CONNECTED &&
                dataInfo._AMTInfo.IDERActivatation != EActive.ACTIVE &&
                dataInfo._AMTInfo.SOLActivatation != EActive.ACTIVE &&
                dataInfo.userConsent.UserConsentState != EUserConsentState.GRANTED &&
                dataInfo.userConsent.UserConsentState != EUserConsentState.REQUESTED)
            {
                // Nothing to do
                return;
            }

            ExecuteActionInBackgroundWorker(BackgroundWorkerActions.STOPSESSIONS);
        }

        #endregion

        #region btnKVMStopSession_Click

        private void btnKVMStopSession_Click(object sender, EventArgs e)
        {
            // Hides the tooltip shown over the stop button before the stop is requested.
            toolTipIMSS.Hide(btnStopSessions);
            StopSessions();
        }

        #endregion

        #region cbKVMLanguages_SelectedIndexChanged
        /// <summary>
        /// Marks pending changes: enables Apply, tags cbUCLanguages with 1 as its changed marker
        /// and sets enable_UC_Apply.
        /// </summary>
        private void cbKVMLanguages_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnApply.Enabled = true;
            cbUCLanguages.Tag = 1;
            enable_UC_Apply = true;
        }
        #endregion

        #region cbMEMessageSize_SelectedIndexChanged
        private void cbMEMessageSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A Tag of 1 marks this combo as changed, the same marker the language handler sets.
            btnApply.Enabled = true;
            cbMEMessageSize.Tag = 1;
        }
        #endregion

        #region Cila/Cira

        #region timer_CIRA_Tick

        /// <summary>
        /// Polls while a connection attempt is pending. CONNECTING returns at once and waits for
        /// the next tick, CONNECTED and DISCONNECTED stop the timer, and any other status falls
        /// through with the timer still running. Past the switch, a busy CIRA worker is asked to
        /// cancel and the UI is refreshed; exceptions are only logged.
        /// </summary>
        private void timer_CIRA_Tick(object sender, EventArgs e)
        {
            try
            {
                DataProvider.GetNetworkConnectionInfo(ref dataInfo);
                switch (dataInfo._AMTInfo.RemoteAccessConnectionStatus)
                {
                    case ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTING:
                        return;
                    case ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTED:
                        timer_CIRA.Stop();
                        Log.Verbose("CIRA is connected, timer_CIRA_.Stop()");
                        break;
                    case ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_DISCONNECTED:
                        timer_CIRA.Stop();
                        Log.Verbose("CIRA connection attempt has failed, timer_CIRA_.Stop()");
                        // CIRA establishment failed, it is the User Initiated else it will be Host Intiated CIRA.
                        if (_lastConnectionTrigger == EAMTConnectionTrigger.REMOTE_ACCESS_CONNECTION_TRIGGER_USER_INITIATED && !showMessageBox_)
                        {
                            showMessageBox_ = true;
                            BackgroundWorkerArg arg = new BackgroundWorkerArg();
                            arg.dataInfo = dataInfo;
                            arg.guiStrings = guiStrings;
                            arg.action = BackgroundWorkerActions.CLOSECIRA_WITH_ERR_MESSAGE;
                            ShowCIRAErrorMessage(arg);
                            showMessageBox_ = false;
                        }
                        break;
                }

                // An INITCONNECTION run checks CancellationPending in its retry loop, so this
                // stops it at the next pass and the completion handler then sees Cancelled.
                if (backgroundWorker_btnCIRA.IsBusy)
                    backgroundWorker_btnCIRA.CancelAsync();

                UpdateFCFH_UI_Wrapper();
            }
            catch (Exception exc)
            {
                Log.Exception("timer_CIRA_Tick", exc);
            }
        }

        #endregion

        #region tabMainContainer_SelectedIndexChanged

        private void tabMainContainer_SelectedIndexChanged(object sender, EventArgs e)
        {
            Log.Verbose("tabMainContainer_SelectedIndexChanged");

            // MainContainerLastSelectedIndex still holds the tab being left here, so leaving the
            // General tab (index 0) marks all events reviewed. It is updated only after this
            // check.
            if (MainContainerLastSelectedIndex == 0)
                SetAllEventsReviewed();

            MainContainerLastSelectedIndex = tabMainContainer.SelectedIndex;
            TabToSelect = tabMainContainer.SelectedTab;

            // update the service status if the user selects the 'General Tab'
            if (tabMainContainer.SelectedIndex == 0)
            {
                // Refreshes the service status only when the General tab is the tab just entered.
                SetServiceStatus();
            }
        }

        #endregion

        #region SetAllEventsReviewed / HideAllEventsReviewed

        /// <summary>
        /// Clears the new state in three places: the raw events in dataInfo.AllEvents, the grid
        /// rows and the localized list. The registry write at the end runs only if the raw list or
        /// the grid had something new. The localized list is reset on every call and does not
        /// affect that flag.
        /// </summary>
        private void SetAllEventsReviewed()
        {
            Log.Verbose("SetAllEventsReviewed");

            Boolean flagSetReviewedList = false;

            dataInfo.AllEventsLock.EnterReadLock();
            try
            {
                foreach (EventData event_i in dataInfo.AllEvents.Values)
                {
                    if (event_i.IsNew == true)
                    {
                        flagSetReviewedList = true;
                        event_i.IsNew = false;
                    }
                }
            }
            finally
            {
                dataInfo.AllEventsLock.ExitReadLock();
            }

            //Set DataGridView
            for (int i = 0; i < DGHistoryEvent.Rows.Count; i++)
            {
                // Any row whose column 0 is not the REVIEWED string, including null, is recolored
                // across its first four cells and relabeled as reviewed.
                if ((string)DGHistoryEvent.Rows[i].Cells[0].Value != Resources.REVIEWED)
                {
                    flagSetReviewedList = true;

                    for (int cellIndx = 0; cellIndx < 4; cellIndx++)
                    {
                        DGHistoryEvent.Rows[i].Cells[cellIndx].Style.ForeColor = DGHistoryEvent.ReviewedEventColor;
                    }
                    DGHistoryEvent.Rows[i].Cells[0].Value = Resources.REVIEWED;
                }
            }

            guiStrings.EventListLock.EnterWriteLock();
            try
            {
                //Set EventListWithLocalization
                foreach (EventDataLocalized eventWithLocal_i in guiStrings.EventListWithLocalization.Values)
                {
                    eventWithLocal_i.NewEventStr = Resources.REVIEWED;
                    eventWithLocal_i.IsNew = false;
                }
            }
            finally
            {
                guiStrings.EventListLock.ExitWriteLock();
            }

            if (flagSetReviewedList)
                dataInfo.AllEvents.writeExistListToUserRegistry();
        }

        /// <summary>
        /// Runs the same raw-list pass as SetAllEventsReviewed but leaves the grid and the
        /// localized list untouched, so only the stored events and the registry change.
        /// </summary>
        private void HideAllEventsReviewed()
        {
            Boolean flagSetReviewedList = false;

            dataInfo.AllEventsLock.EnterReadLock();
            try
            {
                foreach (EventData event_i in dataInfo.AllEvents.Values)
                {
                    if (event_i.IsNew)
                    {
                        flagSetReviewedList = true;
                        event_i.IsNew = false;
                    }
                }
            }
            finally
            {
                dataInfo.AllEventsLock.ExitReadLock();
            }

            if (flagSetReviewedList)
                dataInfo.AllEvents.writeExistListToUserRegistry();
        }

        #endregion

        #region ExecuteActionInBackgroundWorker

        /// <summary>
        /// Routes the action to one of three workers: opens and INITCONNECTION go to
        /// backgroundWorker_btnCIRA, closes go to backgroundWorker_CloseRemoteCon, and every other
        /// action goes to backgroundWorkerAction. RunWorkerAsync throws InvalidOperationException
        /// when the chosen worker is busy. The catch then restores the default cursor and returns
        /// false, so callers that check the return skip their follow-up steps.
        /// </summary>
        private bool ExecuteActionInBackgroundWorker(BackgroundWorkerActions action)
        {
            try
            {
                BackgroundWorkerArg arg = new BackgroundWorkerArg();
                arg.dataInfo = dataInfo;
                arg.guiStrings = guiStrings;
                arg.action = action;

                switch (action)
                {
                    case BackgroundWorkerActions.OPENCILA:
                    case BackgroundWorkerActions.OPENCIRA:
                    case BackgroundWorkerActions.INITCONNECTION:
                        backgroundWorker_btnCIRA.RunWorkerAsync(arg);
                        break;
                    case BackgroundWorkerActions.CLOSECIRA:
                    case BackgroundWorkerActions.CLOSECIRA_WITH_ERR_MESSAGE:
                        backgroundWorker_CloseRemoteCon.RunWorkerAsync(arg);
                        break;
                    default:
                        backgroundWorkerAction.RunWorkerAsync(arg);
                        break;
                }
                Log.Verbose("backgroundWorkerAction.RunWorkerAsync action=" + action.ToString());
                // backgroundWorkerAction_RunWorkerCompleted sets the cursor back to default.
                Cursor = Cursors.WaitCursor;
                return true;
            }
            catch (Exception exc)
            {
                Cursor = Cursors.Default;
                Log.Exception("backgroundWorkerAction.RunWorkerAsync()", exc);
                return false;
            }
        }

        #endregion

        #region backgroundWorkerAction_DoWork

        /// <summary>
        /// Runs on the worker thread. It replaces e.Result with a fresh BackgroundWorkerArg
        /// carrying the same action, so the completion handler can dispatch on it. The result flag
        /// stays false unless a case sets it, and exceptions are logged, keeping whatever result
        /// was set so far.
        /// </summary>
        private void backgroundWorkerAction_DoWork(object sender, DoWorkEventArgs e)
        {
            Log.Verbose("backgroundWorkerAction_DoWork");

            try
            {
                BackgroundWorker worker = sender as BackgroundWorker;
                if (worker == null)
                {
                    return;
                }

                BackgroundWorkerActions kindOfAction = ((BackgroundWorkerArg)e.Argument).action;
                // e.Result is set before the switch, so an exception inside a case still leaves a
                // readable result.
                e.Result = new BackgroundWorkerArg();
                ((BackgroundWorkerArg)e.Result).action = kindOfAction;

                short outstatus = -1;

                switch (kindOfAction)
                {
                    case BackgroundWorkerActions.OPENCILA:
                    case BackgroundWorkerActions.OPENCIRA:
                        {
                            ((BackgroundWorkerArg)e.Result).result = DataProvider.InitiatedUserConnection(out outstatus);
                            ((BackgroundWorkerArg)e.Result).InitiateConnectionStatus = outstatus;
                            // A nonzero out status overrides a true return, so success requires
                            // both a true return and status 0. Policy and connection info are
                            // reloaded on both outcomes.
                            if (outstatus != 0)
                                ((BackgroundWorkerArg)e.Result).result = false;

                            DataProvider.GetNetworkConnectionPolicy(ref dataInfo);
                            DataProvider.GetNetworkConnectionInfo(ref dataInfo);

                            break;
                        }
                    case BackgroundWorkerActions.STOPSESSIONS:
                        {
                            ((BackgroundWorkerArg)e.Result).result = DataProvider.StopSessions();
                            break;
                        }
                    case BackgroundWorkerActions.TAKEWLANCONTROL:
                        {
                            ((BackgroundWorkerArg)e.Result).result = DataProvider.TakeWLANControl();
                            // Refreshes data after the takeover so the completion handler's
                            // GetWLANLinkInfo check reads current state.
                            RefreshData();

                            break;
                        }
                    case BackgroundWorkerActions.INITCONNECTION:
                        {
                            initFCFHConnection(ref e, ref worker);
                            break;
                        }
                    default:
                        {
                            RefreshData();
                            break;
                        }
                }

            }
            catch (Exception exc)
            {
                Log.Exception("backgroundWorkerAction_DoWork", exc);
            }
        }

        /// <summary>
        /// Retries InitiatedUserConnection up to NumRetries times. A pass ends the loop on
        /// cancellation (setting e.Cancel), on a false return from the call, or when
        /// isFCFHConnectionInitiated returns true. For example, statuses 2, 2, 0 give two
        /// one-second waits and then success handling on the third pass.
        /// </summary>
        private void initFCFHConnection(ref DoWorkEventArgs e, ref System.ComponentModel.BackgroundWorker worker)
        {
            try
            {
                ((BackgroundWorkerArg)e.Result).result = false;
                short outstatus = -1;
                const int NumRetries = 27;
                for (int i = 0; i < NumRetries; i++)
                {
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        break;
                    }

                    if (!DataProvider.InitiatedUserConnection(out outstatus))
                        break;

                    if (isFCFHConnectionInitiated(ref outstatus, ref e))
                        break;
                }
                // Also reached when status 2057 ended the loop, since that path returns true
                // without setting result. The last status is kept for the failure path in the
                // completion handler.
                if (!((BackgroundWorkerArg)e.Result).result)
                {
                    ((BackgroundWorkerArg)e.Result).InitiateConnectionStatus = outstatus;
                    DataProvider.GetNetworkConnectionInfo(ref dataInfo);
                    DataProvider.GetNetworkConnectionPolicy(ref dataInfo);
                }
            }
            catch (Exception exc)
            {
                Log.Exception("backgroundWorkerAction_DoWork", exc);
            }
            return;
        }

        /// <summary>
        /// Returns true to end the retry loop. Status 0 records success, 2057 ends the loop with
        /// result still false, 2 sleeps one second and retries, and any other status retries at
        /// once.
        /// </summary>
        private bool isFCFHConnectionInitiated(ref short status, ref DoWorkEventArgs e)
        {
            switch (status)
            {
                case 0:
                    {
                        FCFHConnectionInitiatedSuccess(ref status, ref e);
                        return true;
                    }
                case 2:
                    {
                        System.Threading.Thread.Sleep(1000);
                        return false;
                    }
                case 2057:
                    {
                        return true;//To break the for loop. 
                    }
                default: return false;
            }
        }

        /// <summary>
        /// Sets result true first, then reloads connection info and policy and branches on the
        /// connection type. Types that have no case here keep result true without starting
        /// timer_CIRA.
        /// </summary>
        private void FCFHConnectionInitiatedSuccess(ref short status, ref DoWorkEventArgs e)
        {
            ((BackgroundWorkerArg)e.Result).result = true;
            ((BackgroundWorkerArg)e.Result).InitiateConnectionStatus = status;
            DataProvider.GetNetworkConnectionInfo(ref dataInfo);
            DataProvider.GetNetworkConnectionPolicy(ref dataInfo);

            switch (dataInfo._AMTInfo.AMTConnectionType)
            {
                case (EAMTConnectionType.AMT_NETWORK_CONNECTION_VPN):
                case (EAMTConnectionType.AMT_NETWORK_CONNECTION_OUTSIDE_ENTERPRISE):
                    timer_CIRA.Start();
                    // Marking the attempt user-initiated is what lets timer_CIRA_Tick show an
                    // error if it later sees DISCONNECTED.
                    _lastConnectionTrigger = EAMTConnectionTrigger.REMOTE_ACCESS_CONNECTION_TRIGGER_USER_INITIATED;
                    ((BackgroundWorkerArg)e.Result).result = true;
                    break;

                case (EAMTConnectionType.AMT_NETWORK_CONNECTION_DIRECT):
                    // With a local MPS CIRA policy only the status is recorded and timer_CIRA is
                    // not started; initConnectionCompleted continues this case through
                    // openCILACompletedHelper.
                    if (dataInfo._AMTInfo.IsLocalMpsCIRAPolicyConfigured == EAMTState.TRUE)
                    {
                        ((BackgroundWorkerArg)e.Result).InitiateConnectionStatus = status;
                    }
                    else
                    {
                        timer_CIRA.Start();
                        _lastConnectionTrigger = EAMTConnectionTrigger.REMOTE_ACCESS_CONNECTION_TRIGGER_USER_INITIATED;
                        ((BackgroundWorkerArg)e.Result).result = true;
                    }
                    break;
                case (EAMTConnectionType.AMT_NETWORK_CONNECTION_UNKNOWN):
                    ((BackgroundWorkerArg)e.Result).result = false;
                    break;
            }

        }

        /// <summary>
        /// When ISCILAConfigured is TRUE, a close is started, and only if that worker actually
        /// starts does the UI switch to disconnecting. The no-subscriber error is shown in either
        /// case. Otherwise the CILA click timer starts and the button is re-enabled with the
        /// message marked as sent.
        /// </summary>
        private void openCILACompletedHelper()
        {
            if (dataInfo._AMTInfo.ISCILAConfigured == EAMTState.TRUE)
            {
                if (ExecuteActionInBackgroundWorker(BackgroundWorkerActions.CLOSECIRA))
                {
                    _isFCFHWirelessSession = false;
                    dataInfo._AMTInfo.RemoteAccessConnectionStatus = ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_DISCONNECTING;
                    UpdateFCFH_UI_Wrapper();
                }
                showMessageBox_ = true;
                MessageManager.ShowErrorMessage(this, Resources.CILA_ERROR_NO_SUBSCRIBER);
                showMessageBox_ = false;
            }
            else
            {
                timer_CILAConnectionClicked.Start();
                _isBtnFCFHEnabled = true;
                _isCILAMessageSent = true;
                UpdateFCFH_UI_Wrapper();
            }
        }

        /// <summary>
        /// A cancelled failure does nothing, and success goes to openCILACompletedHelper.
        /// </summary>
        private void openCILACompleted(ref bool result, ref RunWorkerCompletedEventArgs e)
        {
            if (!result)
            {
                if (!e.Cancelled)
                {
                    timer_CILAConnectionClicked.Stop();

                    if (!showMessageBox_)
                    {
                        showMessageBox_ = true;
                        try
                        {
                            // Exceptions from showing the box are swallowed, and the finally
                            // clears showMessageBox_ either way.
                            MessageManager.ShowErrorMessage(this, Resources.CILA_ERROR);
                        }
                        catch { }
                        finally { showMessageBox_ = false; }
                    }
                    _isBtnFCFHEnabled = true;
                    UpdateFCFH_UI_Wrapper();
                }
            }
            else
            {
                openCILACompletedHelper();
            }
        }

        /// <summary>
        /// Stops polling and, unless the status already reads CONNECTED, starts a close-with-error
        /// run carrying the worker's InitiateConnectionStatus. It sets the wait cursor again after
        /// the completion handler reset it.
        /// </summary>
        private void openCIRAOrInitConnectionFailed(ref RunWorkerCompletedEventArgs e)
        {
            timer_CIRA.Stop();
            Log.Verbose("backgroundWorkerAction_RunWorkerCompleted:timer_CIRA.Stop() timer_CIRA.Enabled=" + timer_CIRA.Enabled);

            if (dataInfo._AMTInfo.RemoteAccessConnectionStatus != ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTED)
            {
                BackgroundWorkerArg arg = new BackgroundWorkerArg();
                arg.dataInfo = dataInfo;
                arg.guiStrings = guiStrings;
                arg.action = BackgroundWorkerActions.CLOSECIRA_WITH_ERR_MESSAGE;
                arg.InitiateConnectionStatus = ((BackgroundWorkerArg)e.Result).InitiateConnectionStatus;
                backgroundWorker_CloseRemoteCon.RunWorkerAsync(arg);
                Cursor = Cursors.WaitCursor;
            }
        }

        /// <summary>
        /// Clears InitiateConnectionStarted and sets the wireless-session flag on every completion.
        /// A failure that was not cancelled takes the shared close-with-error path, and a cancelled
        /// one marks the status disconnected and refreshes the UI.
        /// </summary>
        private void initConnectionCompleted(ref bool result, ref RunWorkerCompletedEventArgs e)
        {
            InitiateConnectionStarted = false;
            _isFCFHWirelessSession = true;
            if (!result)
            {
                if (!e.Cancelled)
                {
                    openCIRAOrInitConnectionFailed(ref e);
                    return;
                }
                dataInfo._AMTInfo.RemoteAccessConnectionStatus = ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_DISCONNECTED;
                UpdateFCFH_UI_Wrapper();
                return;
            }

            // For both AMT_NETWORK_CONNECTION_OUTSIDE_ENTERPRISE and AMT_NETWORK_CONNECTION_VPN
            // we handle CIRA when we are inside case AMT_UC_READY_TO_CONNECT:
            if (dataInfo._AMTInfo.AMTConnectionType == EAMTConnectionType.AMT_NETWORK_CONNECTION_DIRECT &&
                dataInfo._AMTInfo.IsLocalMpsCIRAPolicyConfigured == EAMTState.TRUE)
            {
                // This is the one successful case that FCFHConnectionInitiatedSuccess left without
                // starting timer_CIRA.
                openCILACompletedHelper();
            }
            return;
        }

        #endregion

        #region tblCommonSrvTab_CellPaint

        /// <summary>
        /// While gb_WLANControl is hidden, draws its separator line along the bottom of the table
        /// row it occupies. The line runs from its left padding to the clip width minus its right
        /// padding, in its LineColor.
        /// </summary>
        private void tblCommonSrvTab_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
        {
            if (!gb_WLANControl.Visible)
            {
                if (e.Row == tblCommonSrvTab.GetCellPosition(gb_WLANControl).Row)
                {
                    if (e.Graphics != null)
                    {
                        e.Graphics.DrawLine(new Pen(gb_WLANControl.LineColor),
                                            gb_WLANControl.Padding.Left,
                                            e.CellBounds.Bottom,
                                            (e.ClipRectangle.Width - gb_WLANControl.Padding.Right),
                                            e.CellBounds.Bottom);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// BackgroundWorker action completed
        /// </summary>
        private void backgroundWorkerAction_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Log.Verbose("backgroundWorkerAction_RunWorkerCompleted");

            // Reset first, so any case below that starts another worker and sets the wait cursor
            // leaves the wait cursor in place.
            Cursor = Cursors.Default;

            try
            {
                // A cancelled worker has no Result to read. Only the connection worker is ever
                // cancelled, and it runs INITCONNECTION alone, so that is the action to complete.
                BackgroundWorkerArg workerResult = e.Cancelled ? new BackgroundWorkerArg() { action = BackgroundWorkerActions.INITCONNECTION } : (BackgroundWorkerArg)e.Result;
                BackgroundWorkerActions kindOfAction = workerResult.action;
                bool result = workerResult.result;

                switch (kindOfAction)
                {
                    case BackgroundWorkerActions.OPENCILA:
                        openCILACompleted(ref result, ref e);
                        break;
                    case BackgroundWorkerActions.OPENCIRA:
                        {
                            // A successful open needs no follow-up here; only failures that were
                            // not cancelled take the shared close-with-error path.
                            if (!result)
                            {
                                if (!e.Cancelled)
                                {
                                    openCIRAOrInitConnectionFailed(ref e);
                                }
                            }
                            break;
                        }
                    case BackgroundWorkerActions.INITCONNECTION:
                        {
                            initConnectionCompleted(ref result, ref e);
                            break;
                        }
                    case BackgroundWorkerActions.STOPSESSIONS:
                        {
                            // CannotStopSessionsOpened keeps a second copy of this error from
                            // opening while one is already shown.
                            if (!result && (!e.Cancelled) && !CannotStopSessionsOpened)
                            {
                                CannotStopSessionsOpened = true;
                                MessageManager.ShowErrorMessage(this, Resources.CANNOT_STOP_SESSION);
                                CannotStopSessionsOpened = false;
                            }
                            break;
                        }
                    case BackgroundWorkerActions.TAKEWLANCONTROL:
                        {
                            // GetWLANLinkInfo should be called after RefreshData.
                            //    If this call is done before RefreshData, FW might not have updated this value.
                            //    So, the user gets a false notification as if he has taken over the control & informs him about this.
                            if (!result)
                            {
                                // A failed call shows the error. A successful call is checked
                                // below against the refreshed link state, where any value other
                                // than HOST shows the same error.
                                if (!e.Cancelled && !CannotTakeWLANControlOpened)
                                {
                                    CannotTakeWLANControlOpened = true;
                                    MessageManager.ShowErrorMessage(this, Resources.CANNOT_TAKE_WLAN_CONTROL);
                                    CannotTakeWLANControlOpened = false;
                                }
                            }
                            else if (BL.DataInfoBusLogic.GetWLANLinkInfo() == EWLANControl.HOST)
                            {
                                MessageManager.ShowInfoMessage(this, Resources.WLAN_ME_PREFERENCE_DEACTIVATED_EVENT_HISTORY);
                            }
                            else if (!CannotTakeWLANControlOpened)
                            {
                                CannotTakeWLANControlOpened = true;
                                MessageManager.ShowErrorMessage(this, Resources.CANNOT_TAKE_WLAN_CONTROL);
                                CannotTakeWLANControlOpened = false;
                            }
                            break;
                        }
                }
            }
            catch (Exception exc)
            {
                Log.Exception("backgroundWorkerAction_RunWorkerCompleted", exc);
            }
            return;
        }

        #endregion

        #region KVMIcon

        #region private void timerKVMIcon_Tick(object sender, EventArgs e)

        /// <summary>
        /// Animates the tray icon one frame per tick through IconArrKVMConnected and wraps to frame
        /// 0 after the last frame. Frames 5 and 15 reset KVMIconCycle, so frame 6 then shows for 2
        /// ticks and frame 16 for 10. For example, at frame 6 with cycle 0 the tick shows 6 and
        /// sets cycle to 1, and the next tick shows 6 again and advances to 7.
        /// </summary>
        private void timerKVMIcon_Tick(object sender, EventArgs e)
        {
            if (KVMIconCurrIndex >= IconArrKVMConnected.GetLength(0))
            {
                // The wrap tick shows frame 0 and moves straight on to frame 1.
                KVMIconCurrIndex = 0;
                notifyIcon.Icon = IconArrKVMConnected[KVMIconCurrIndex];
                KVMIconCurrIndex++;
            }
            else
            {
                notifyIcon.Icon = IconArrKVMConnected[KVMIconCurrIndex];

                switch (KVMIconCurrIndex)
                {
                    case 5:
                    case 15:
                        KVMIconCycle = 0;
                        KVMIconCurrIndex += 1;
                        break;
                    case 6:
                        if (KVMIconCycle < 1)
                            KVMIconCycle += 1;
                        else
                            KVMIconCurrIndex += 1;
                        break;
                    case 16:
                        if (KVMIconCycle < 9)
                            KVMIconCycle += 1;
                        else
                            KVMIconCurrIndex += 1;
                        break;
                    default:
                        KVMIconCurrIndex += 1;
                        break;
                }
            }
        }

        #endregion

        #endregion

        #region private void timer_CIRA_disconnect_Tick(object sender, EventArgs e)

        private void timer_CIRA_disconnect_Tick(object sender, EventArgs e)
        {
            Log.Verbose("timer_CIRA_disconnect_Tick");

            // Polls during a disconnect. If the firmware still reports CONNECTED, the displayed
            // status is set back to CONNECTED; otherwise it is left as it was. The UI is refreshed
            // on every tick.
            DataProvider.GetNetworkConnectionInfo(ref dataInfo);

            if (dataInfo._AMTInfo.FWRemoteAccessConnectionStatus == ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTED)
                dataInfo._AMTInfo.RemoteAccessConnectionStatus = ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTED;
            UpdateFCFH_UI_Wrapper();
        }

        #endregion

        #region HideAllForms / CloseChildForm

        /// <summary>
        /// Hides each of the three child forms that exists and is visible, without closing any of
        /// them.
        /// </summary>
        public void HideAllForms()
        {
            if (helpForm != null && helpForm.Visible)
                helpForm.Visible = false;

            if ((_AMTNetworkInformation != null) && (_AMTNetworkInformation.Visible))
                _AMTNetworkInformation.Visible = false;

            if ((_KVMHotkeyModification != null) && (_KVMHotkeyModification.Visible))
                _KVMHotkeyModification.Visible = false;
        }

        /// <summary>
        /// Hides only the first visible child form in a fixed order (help, network information,
        /// hotkey) and returns true. False means none was visible, so repeated calls hide them one
        /// at a time.
        /// </summary>
        public bool CloseChildForm()
        {
            if (helpForm != null && helpForm.Visible)
            {
                helpForm.Visible = false;
                return true;
            }
            if ((_AMTNetworkInformation != null) && (_AMTNetworkInformation.Visible))
            {
                _AMTNetworkInformation.Visible = false;
                return true;
            }
            if ((_KVMHotkeyModification != null) && (_KVMHotkeyModification.Visible))
            {
                _KVMHotkeyModification.Visible = false;
                return true;
            }

            return false;
        }

        #endregion

        #region DGHistoryEvent

        #region /// DGHistoryEventDataGrid_CellClick ///

        private void DGHistoryEventDataGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            Log.Verbose("DGHistoryEventDataGrid_CellClick");

            // A click on any cell marks every event reviewed, not just the clicked row.
            SetAllEventsReviewed();
        }

        #endregion

        #endregion
    }
}
