/*
 * Shows and maintains the main form's event history grid, hands long device operations to
 * background workers, and polls connection state with timers. FillEventHistoryGrid copies the
 * shared localized event list into DGHistoryEvent under its read lock, keeping only events that
 * MatchSKU allows. SetAllEventsReviewed clears the new-event marks in dataInfo.AllEvents, in the
 * grid and in the localized list, and saves to the user registry when needed.
 * ExecuteActionInBackgroundWorker picks one of three workers by action. The DoWork code calls
 * DataProvider away from the UI thread, and backgroundWorkerAction_RunWorkerCompleted turns each
 * result into UI state and messages. The timers re-read connection state, refresh the
 * remote-access UI and animate the KVM tray icon.
 */
using System;
using System.CodeDom;
using System.ComponentModel;
using System.Drawing;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;

using PrivacyIconClientGui.BL;
using PrivacyIconClientGui.Common;
using static PrivacyIconClientGui.Common.Definitions;
using PrivacyIconClientGui.DAL;
using PrivacyIconClientGui.Properties;
using PrivacyIconClientGui.Forms;

namespace PrivacyIconClientGui.Forms
{
    public sealed partial class MainForm : Form
    {
        #region Event Permissions functions

        /// <summary>
        /// Rebuilds the grid and keeps the user's view. It saves the sort column and direction and
        /// the texts of a single selected row, then clears the rows and re-adds every event that
        /// MatchSKU accepts. It then restores the sort, colours each row by its status text and
        /// restores the selection if clearSelection is false. Each row is added as status,
        /// application, description and the event's DateTime, so column 3 holds the time value.
        /// </summary>
        private void FillEventHistoryGrid(bool clearSelection = true)
        {
            this.TimeColumn.HeaderText = this.guiStrings.generalTab.timeColHeader;
            this.ApplicationColumn.HeaderText = this.guiStrings.generalTab.applicationColHeader;
            this.EventColumn.HeaderText = this.guiStrings.generalTab.eventColHeader;
            this.CommentColumn.HeaderText = this.guiStrings.generalTab.commentColHeader;

            // When the grid is unsorted, column is null and the direction computed here is
            // replaced by the default below.
            SortOrder order = DGHistoryEvent.SortOrder; //save current sorting
            DataGridViewColumn column = DGHistoryEvent.SortedColumn;
            ListSortDirection direction = order == SortOrder.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending;

            String NewEvent = String.Empty;
            String Application = String.Empty;
            String EventDesc = String.Empty;
            String Comment = String.Empty;
            // A selection is remembered only when exactly one row is selected. With none or
            // several, the four strings stay empty and no row can match them later, because column
            // 3 always holds a DateTime.
            if (DGHistoryEvent.SelectedRows.Count == 1) //save current selection (to retain it after the scheduled refresh)
            {
                // An empty cell gives null here, and it compares equal to another empty cell's
                // null when the selection is restored.
                NewEvent = DGHistoryEvent.SelectedRows[0].Cells[0].Value?.ToString();
                Application = DGHistoryEvent.SelectedRows[0].Cells[1].Value?.ToString();
                EventDesc = DGHistoryEvent.SelectedRows[0].Cells[2].Value?.ToString();
                Comment = DGHistoryEvent.SelectedRows[0].Cells[3].Value?.ToString();
            }
            DGHistoryEvent.Rows.Clear();
            // The read lock blocks SetAllEventsReviewed, which rewrites the same list under the
            // write lock, while the rows are copied. The finally block releases the lock even if
            // adding a row throws.
            guiStrings.EventListLock.EnterReadLock();
            try
            {
                EventListLocalized list = guiStrings.EventListWithLocalization;
                int count = list.Count;
                for (int i = 0; i < count; i++)
                {
                    // Matching events are added in list order, so the grid can hold fewer rows
                    // than the list.
                    if (MatchSKU(list.Values[i].EventType)) //Add only events that are supported by current SKU (as AMT events might be delayed, wrong version, etc.)
                    {
                        string sNewEvent = list.Values[i].NewEventStr;
                        string sApplication = list.Values[i].Application;
                        string sEventDesc = list.Values[i].EventDescription;
                        DateTime dateTime = list.Values[i].EventDateTime;
                        DGHistoryEvent.Rows.Add(sNewEvent,
                            sApplication, sEventDesc, dateTime);
                        // Caps the grid at MaxEventDataGridRows by dropping row 0, the earliest
                        // added, whenever the limit is exceeded. For example, with a cap of 100
                        // and 120 matching events, the first 20 are removed and the last 100 in
                        // list order stay.
                        if (DGHistoryEvent.Rows.Count > MainForm.MaxEventDataGridRows)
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
            // With no earlier sort, the grid falls back to column 3 (the DateTime) in descending
            // order, so the latest events appear first.
            if (column == null)
            {
                column = DGHistoryEvent.Columns[3];
                direction = ListSortDirection.Descending;
            }
            // Sorting has to happen after every row is added, because the rows were added in list
            // order, not in display order.
            DGHistoryEvent.Sort(column, direction); //restore sorting

            // Colour is set on each cell's own Style, so it travels with the row through the sort.
            // A row is painted in the new colour only when its column 0 text equals Resources.NEW.
            for (int i = 0; i < DGHistoryEvent.Rows.Count; i++)
            {
                for (int j = 0; j < DGHistoryEvent.Rows[i].Cells.Count; j++)
                {
                    if (DGHistoryEvent.Rows[i].Cells[0].Value is string && ((string)DGHistoryEvent.Rows[i].Cells[0].Value == Resources.NEW))
                    {
                        DGHistoryEvent.Rows[i].Cells[j].Style.ForeColor = DGHistoryEvent.NewEventColor;
                    }
                    else
                    {
                        DGHistoryEvent.Rows[i].Cells[j].Style.ForeColor = DGHistoryEvent.ReviewedEventColor;
                    }
                }
            }
            DGHistoryEvent.ClearSelection(); //clear old selection if exists
            // The saved texts are matched against all four cells, and only the first matching row
            // is selected. Duplicate rows therefore leave the later copies unselected.
            if (!clearSelection) //should have new selection (after the scheduled refresh)
            {
                foreach (DataGridViewRow row in DGHistoryEvent.Rows)
                {
                    if (row.Cells[0].Value?.ToString() == NewEvent && row.Cells[1].Value?.ToString() == Application &&
                        row.Cells[2].Value?.ToString() == EventDesc && row.Cells[3].Value?.ToString() == Comment)
                    {
                        row.Selected = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether an event type is shown for the current AMT SKU. Any SKU other than
        /// StdMgt shows everything. StdMgt hides the nine KVM event types. It also hides CIRA
        /// connected and disconnected events when the firmware major version read from FWVersion is
        /// below 16.
        /// </summary>
        bool MatchSKU(EEventType type)
        {
            if(dataInfo.generalInformation.AMTSKU == EAMTSKU.StdMgt)
            {
                if (type == EEventType.KVM_SESSION_STARTED ||
                    type == EEventType.KVM_SESSION_FINISHED ||
                    type == EEventType.KVM_CLOSE_CONTENT_MSG ||
                    type == EEventType.KVM_ENABLED ||
                    type == EEventType.KVM_DISABLED ||
                    type == EEventType.KVM_SESSION_INITIATE_REQ ||
                    type == EEventType.KVM_FW_TOOK_CONTROL ||
                    type == EEventType.KVM_FW_TAKE_CONTROL_TIMEOUT ||
                    type == EEventType.KVM_SECURIY_IO_CONFIG_CHANGED)
                {
                    return false;
                }
            }

            if (dataInfo.generalInformation.AMTSKU == EAMTSKU.StdMgt)
            {
                if (type == EEventType.CIRA_CONNECTED ||
                    type == EEventType.CIRA_DISCONNECTED)
                {
                    int version = 0;
                    // Reads the first two characters of FWVersion, which must be at least two long
                    // or Substring throws. For example, "15.0" gives 15 and the event is hidden,
                    // and "16.1" gives 16 and it is shown. "9.5" gives "9.", which fails to parse
                    // and leaves version 0, so the event is hidden.
                    int.TryParse(dataInfo.commonServicesInfo.FWVersion.Substring(0, 2), out version);
                    if(version < 16)
                    return false;
                }
            }

            return true;
        }
        #endregion

        #region Forms events

        /// <summary>
        /// A handler for the notification's menu close event.
        /// Clears the notification tooltip.
        /// </summary>
        /// <param name="sender">Not used.</param>
        /// <param name="e">Not used.</param>
        private void contextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            Log.Verbose("contextMenuStrip_Closed");
            // Puts back the tooltip text kept in notifyIconToolTip.
            notifyIcon.Text = notifyIconToolTip;
        }

        /// <summary>
        /// Stop KVM & IDER & SOL sessions helper function
        /// </summary>
        private void StopSessions()
        {
            Log.Verbose("StopSessions invoked");
            // Returns early unless something is active: a connected KVM session, active IDER or
            // SOL, or user consent that is granted or requested. Only then is a stop requested.
            if (dataInfo._KVM.KVMsession != EConnectionStatus.CONNECTED &&
                dataInfo._AMTInfo.IDERActivatation != EActive.ACTIVE &&
                dataInfo._AMTInfo.SOLActivatation != EActive.ACTIVE &&
                dataInfo.userConsent.UserConsentState != EUserConsentState.GRANTED &&
                dataInfo.userConsent.UserConsentState != EUserConsentState.REQUESTED)
            {
                return;
            }
            // STOPSESSIONS falls to the default branch and runs on backgroundWorkerAction. A
            // failure is reported by the completed handler.
            this.ExecuteActionInBackgroundWorker(BackgroundWorkerActions.STOPSESSIONS);
        } // private void StopSessions()

        private void btnKVMStopSession_Click(Object sender, EventArgs e)
        {
            // Hides the button's tooltip first, so it does not stay on screen while the stop
            // request runs.
            toolTipIMSS.Hide(this.btnStopSessions);
            StopSessions();
        }

        #endregion Forms events

        #region Tabs events handling

        private void cbKVMLanguages_SelectedIndexChanged(Object sender, EventArgs e)
        {
            // Enables Apply and sets the Tag of cbUCLanguages, not of the sender, to 1, together
            // with enable_UC_Apply.
            this.btnApply.Enabled = true;
            this.cbUCLanguages.Tag = 1;
            enable_UC_Apply = true;
        } // private void cbKVMLanguages_SelectedIndexChanged(Object sender, System.EventArgs e)

        private void cbMEMessageSize_SelectedIndexChanged(Object sender, EventArgs e)
        {
            // Enables Apply and sets this combo's own Tag to 1.
            this.btnApply.Enabled = true;
            this.cbMEMessageSize.Tag = 1;
        } // private void cbMEMessageSize_SelectedIndexChanged(Object sender, System.EventArgs e)
        #endregion Tabs events handling

        /// <summary>
        /// Polls the firmware while a user-initiated CIRA connection is pending. Returning on
        /// CONNECTING leaves the timer running, so the next tick polls again. Both CONNECTED and
        /// DISCONNECTED stop the timer. Any other status passes through the switch with the timer
        /// still running and reaches the cancel and UI refresh below.
        /// </summary>
        private void timer_CIRA_Tick(object sender, EventArgs e)
        {
            try
            {
                DataProvider.GetNetworkConnectionInfo(ref dataInfo);
                switch (dataInfo._AMTInfo.RemoteAccessConnectionStatus)
                {
                    case ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTING:
                        return; // wait more for AMT FW answer until time out (3-5min)
                    case ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTED:
                        timer_CIRA.Stop();
                        Log.Verbose("CIRA is connected, timer_CIRA_.Stop()");
                        break;
                    case ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_DISCONNECTED:
                        timer_CIRA.Stop();
                        Log.Verbose("CIRA connection attempt has failed, timer_CIRA_.Stop()");
                        // The error is shown only for a connection the user asked for, recorded by
                        // FCFHConnectionInitiatedSuccess. showMessageBox_ is held true during the
                        // call so that other handlers testing it skip their own boxes meanwhile.
                        if (_lastConnectionTrigger == EAMTConnectionTrigger.REMOTE_ACCESS_CONNECTION_TRIGGER_USER_INITIATED && showMessageBox_ == false)
                        {
                            showMessageBox_ = true;
                            BackgroundWorkerArg arg = new BackgroundWorkerArg() { dataInfo = dataInfo, guiStrings = guiStrings, action = BackgroundWorkerActions.CLOSECIRA_WITH_ERR_MESSAGE };
                            ShowCIRAErrorMessage(arg);
                            showMessageBox_ = false;
                        }
                        break;
                }
                // CancelAsync only requests a stop. initFCFHConnection checks CancellationPending
                // at the start of each retry, and a cancelled run reaches the completed handler
                // with Cancelled set.
                if (this.backgroundWorker_btnCIRA.IsBusy)
                {
                    this.backgroundWorker_btnCIRA.CancelAsync();
                }
                UpdateFCFH_UI_Wrapper();
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so a failed poll leaves the timer in
                // whatever state it had reached.
                Log.Exception("timer_CIRA_Tick", ex);
            }
        }

        private void tabMainContainer_SelectedIndexChanged(object sender, EventArgs e)
        {
            Log.Verbose("tabMainContainer_SelectedIndexChanged");
            // The previous index is read before it is overwritten, so leaving tab 0, or
            // reselecting while tab 0 was the last index, marks every event reviewed.
            if (MainContainerLastSelectedIndex == 0)
            {
                SetAllEventsReviewed();
            }
            MainContainerLastSelectedIndex = tabMainContainer.SelectedIndex;
            TabToSelect = this.tabMainContainer.SelectedTab;
            // Arriving on tab 0 refreshes the service status shown there.
            if (tabMainContainer.SelectedIndex == 0)
            {
                SetServiceStatus();
            }
        }

        /// <summary>
        /// Marks every event reviewed in three places: the IsNew flags in dataInfo.AllEvents, each
        /// grid row's text and colour, and the cached localized list. dirty is set only by the
        /// first two. A change made only to the localized cache therefore does not trigger a
        /// registry write.
        /// </summary>
        private void SetAllEventsReviewed()
        {
            Log.Verbose("SetAllEventsReviewed");
            bool dirty = false;
            foreach (EventData eventData in this.dataInfo.AllEvents.Values)
            {
                if (eventData.IsNew)
                {
                    dirty = true;
                    eventData.IsNew = false;
                }
            }
            for (int i = 0; i < DGHistoryEvent.Rows.Count; i++)
            {
                // Any row whose status text is not REVIEWED is rewritten, including NEW and empty
                // cells. The loop below assumes four columns, matching the four values
                // FillEventHistoryGrid adds.
                if ((string)DGHistoryEvent.Rows[i].Cells[0].Value != Resources.REVIEWED)
                {
                    dirty = true;
                    for (int j = 0; j < 4; j++)
                    {
                        DGHistoryEvent.Rows[i].Cells[j].Style.ForeColor = DGHistoryEvent.ReviewedEventColor;
                    }
                    DGHistoryEvent.Rows[i].Cells[0].Value = Resources.REVIEWED;
                }
            }

            //Update potential cached translated versions
            guiStrings.EventListLock.EnterWriteLock();
            // Takes the write lock because FillEventHistoryGrid reads this list under the matching
            // read lock. The finally block releases the lock even if an update throws.
            try
            {
                foreach (var ev in guiStrings.EventListWithLocalization.Values)
                {
                    ev.NewEventStr = Resources.REVIEWED;
                    ev.IsNew = false;
                }
            }
            finally
            {
                guiStrings.EventListLock.ExitWriteLock();
            }

            if (dirty)
            {
                // Saves to the user registry only when a flag or a row actually changed, so
                // repeated calls with nothing new write nothing.
                dataInfo.AllEvents.writeExistListToUserRegistry();
            }
        }

        /// <summary>
        /// Clears only the IsNew flags in dataInfo.AllEvents and saves them. The grid rows and the
        /// localized list are left as they are.
        /// </summary>
        private void HideAllEventsReviewed()
        {
            bool dirty = false;
            foreach (EventData eventData in this.dataInfo.AllEvents.Values)
            {
                if (eventData.IsNew)
                {
                    dirty = true;
                    eventData.IsNew = false;
                }
            }

            if (dirty)
            {
                dataInfo.AllEvents.writeExistListToUserRegistry();
            }
        }

        #region process functions

        /// <summary>
        /// Starts an action on a worker chosen by its kind. Connect and init go to
        /// backgroundWorker_btnCIRA, the two close actions to backgroundWorker_CloseRemoteCon, and
        /// everything else to backgroundWorkerAction. It returns true once the worker has started.
        /// The wait cursor set here is reset by the completed handler.
        /// </summary>
        private bool ExecuteActionInBackgroundWorker(BackgroundWorkerActions action)
        {
            try
            {
                // The argument carries references to the shared dataInfo and guiStrings together
                // with the action.
                BackgroundWorkerArg arg = new BackgroundWorkerArg() { dataInfo = dataInfo, guiStrings = guiStrings, action = action };
                switch (action)
                {
                    case BackgroundWorkerActions.OPENCIRA:
                    case BackgroundWorkerActions.OPENCILA:
                    case BackgroundWorkerActions.INITCONNECTION:
                        this.backgroundWorker_btnCIRA.RunWorkerAsync(arg);
                        break;
                    case BackgroundWorkerActions.CLOSECIRA:
                    case BackgroundWorkerActions.CLOSECIRA_WITH_ERR_MESSAGE:
                        this.backgroundWorker_CloseRemoteCon.RunWorkerAsync(arg);
                        break;
                    default:
                        this.backgroundWorkerAction.RunWorkerAsync(arg);
                        break;
                }
                Log.Verbose("backgroundWorkerAction.RunWorkerAsync action=" + action.ToString());
                this.Cursor = Cursors.WaitCursor;

                return true;
            }
            catch (Exception ex)
            {
                // RunWorkerAsync throws when the chosen worker is already busy. That case lands
                // here: the cursor is reset and false is returned, so callers such as
                // openCILACompletedHelper skip their follow-up UI changes.
                this.Cursor = Cursors.Default;
                Log.Exception("backgroundWorkerAction.RunWorkerAsync()", ex);
                return false;
            }
        }

        /// <summary>
        /// Runs on the worker thread. It replaces e.Result with a fresh BackgroundWorkerArg that
        /// holds only the action, so result starts false and only the chosen branch can set it. The
        /// completed handler reads action, result and InitiateConnectionStatus from this object.
        /// </summary>
        private void backgroundWorkerAction_DoWork(object sender, DoWorkEventArgs e)
        {
            Log.Verbose("backgroundWorkerAction_DoWork");
            try
            {
                // The pattern supplies the typed worker that initFCFHConnection needs for
                // cancellation checks. A sender that is not a BackgroundWorker returns with no
                // Result set.
                if (!(sender is BackgroundWorker worker))
                {
                    return;
                }
                BackgroundWorkerActions action = ((BackgroundWorkerArg)(e.Argument)).action;
                e.Result = new BackgroundWorkerArg
                {
                    action = action
                };
                short status = -1;
                switch (action)
                {
                    // CILA and CIRA make a single connection attempt. Any nonzero status forces
                    // result to false even if the call itself returned true. Policy and connection
                    // info are then refreshed for the UI either way.
                    case BackgroundWorkerActions.OPENCILA:
                    case BackgroundWorkerActions.OPENCIRA:
                        ((BackgroundWorkerArg)(e.Result)).result = DataProvider.InitiatedUserConnection(out status);
                        ((BackgroundWorkerArg)(e.Result)).InitiateConnectionStatus = status;
                        if (status != 0)
                        {
                            ((BackgroundWorkerArg)(e.Result)).result = false;
                        }
                        DataProvider.GetNetworkConnectionPolicy(ref dataInfo);
                        DataProvider.GetNetworkConnectionInfo(ref dataInfo); // update OpenCIRA.../CloseCIRA button UI MenuStates
                        break;
                    case BackgroundWorkerActions.STOPSESSIONS:
                        ((BackgroundWorkerArg)(e.Result)).result = DataProvider.StopSessions();
                        break;
                    case BackgroundWorkerActions.TAKEWLANCONTROL:
                        ((BackgroundWorkerArg)(e.Result)).result = DataProvider.TakeWLANControl();
                        RefreshData();
                        break;
                    case BackgroundWorkerActions.INITCONNECTION:
                        // INITCONNECTION runs the retry loop instead of a single attempt and fills
                        // e.Result and e.Cancel itself.
                        initFCFHConnection(ref e, ref worker);
                        break;
                    default:
                        RefreshData();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Exception("backgroundWorkerAction_DoWork", ex);
            }
        }

        /// <summary>
        /// Retries the user-initiated connection up to 27 times. Each pass first checks for
        /// cancellation, then stops if the call returns false or if isFCFHConnectionInitiated
        /// reports the loop done. When status stays at 2, each pass sleeps one second, so the loop
        /// runs about 27 seconds plus call time.
        /// </summary>
        private void initFCFHConnection(ref DoWorkEventArgs e, ref BackgroundWorker worker)
        {
            try
            {
                ((BackgroundWorkerArg)(e.Result)).result = false;
                short status = -1;
                for (int iCounter = 0; iCounter < 27; iCounter++)
                {
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        break;
                    }

                    // A false return ends the loop with result still false and the latest status
                    // kept.
                    if (!DataProvider.InitiatedUserConnection(out status))
                        break;

                    if (isFCFHConnectionInitiated(ref status, ref e))
                        break;
                }
                // This covers every path without success: the call failing, status 2057,
                // cancellation and exhausted retries. The last status is stored for the error
                // message, and the UI data is refreshed.
                if (!((BackgroundWorkerArg)(e.Result)).result)
                {
                    ((BackgroundWorkerArg)(e.Result)).InitiateConnectionStatus = status;
                    DataProvider.GetNetworkConnectionInfo(ref dataInfo); // update OpenCIRA.../CloseCIRA button UI MenuStates
                    DataProvider.GetNetworkConnectionPolicy(ref dataInfo);
                }
            }
            catch (Exception ex)
            {
                Log.Exception("backgroundWorkerAction_DoWork", ex);
            } // try/catch
        }

        /// <summary>
        /// Classifies one attempt's status. 0 records success and ends the loop. 2 waits 1000 ms
        /// and retries. 2057 ends the loop without success. Any other value retries at once.
        /// </summary>
        private bool isFCFHConnectionInitiated(ref short status, ref DoWorkEventArgs e)
        {
            switch (status)
            {
                case 0:
                    FCFHConnectionInitiatedSuccess(ref status, ref e);
                    return true;
                case 2:
                    Thread.Sleep(1000);
                    return false;
                case 2057:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Sets result true first and then refreshes info and policy, because the switch depends on
        /// the refreshed AMTConnectionType. A connection type not listed here leaves result true.
        /// </summary>
        private void FCFHConnectionInitiatedSuccess(ref short status, ref DoWorkEventArgs e)
        {
            ((BackgroundWorkerArg)(e.Result)).result = true;
            ((BackgroundWorkerArg)(e.Result)).InitiateConnectionStatus = status;
            DataProvider.GetNetworkConnectionInfo(ref dataInfo); // update OpenCIRA.../CloseCIRA button UI MenuStates
            DataProvider.GetNetworkConnectionPolicy(ref dataInfo);
            switch (dataInfo._AMTInfo.AMTConnectionType)
            {
                case EAMTConnectionType.AMT_NETWORK_CONNECTION_VPN:
                case EAMTConnectionType.AMT_NETWORK_CONNECTION_OUTSIDE_ENTERPRISE:
                    // Starting timer_CIRA makes timer_CIRA_Tick poll the connection. The
                    // user-initiated trigger makes it show an error if the connection ends
                    // DISCONNECTED.
                    timer_CIRA.Start();
                    _lastConnectionTrigger = EAMTConnectionTrigger.REMOTE_ACCESS_CONNECTION_TRIGGER_USER_INITIATED;
                    ((BackgroundWorkerArg)(e.Result)).result = true;
                    break;
                case EAMTConnectionType.AMT_NETWORK_CONNECTION_DIRECT:
                    // A direct connection polls only when a local MPS CIRA policy exists.
                    // Otherwise result stays true from above, and initConnectionCompleted sends
                    // this case to openCILACompletedHelper.
                    if (dataInfo._AMTInfo.IsLocalMpsCIRAPolicyConfigured == ECIRAUserInitiatedPolicyLocalMpsExists.EXISTS)
                    {
                        timer_CIRA.Start();
                        _lastConnectionTrigger = EAMTConnectionTrigger.REMOTE_ACCESS_CONNECTION_TRIGGER_USER_INITIATED;
                        ((BackgroundWorkerArg)(e.Result)).result = true;
                    }
                    else
                    {
                        ((BackgroundWorkerArg)(e.Result)).InitiateConnectionStatus = status;
                    }
                    break;
                case EAMTConnectionType.AMT_NETWORK_CONNECTION_UNKNOWN:
                    ((BackgroundWorkerArg)(e.Result)).result = false;
                    break;

            }//switch
        }

        /// <summary>
        /// Completes a CILA start. With no CILA subscription it tries to close the connection and
        /// always shows the no-subscriber error. The UI moves to DISCONNECTING only if the close
        /// worker actually started. With a subscription it starts timer_CILAConnectionClicked and
        /// re-enables the button.
        /// </summary>
        private void openCILACompletedHelper()
        {
            if (dataInfo._AMTInfo.ISCILAConfigured != ECILASubscriptionExists.EXISTS)
            {
                if (this.ExecuteActionInBackgroundWorker(BackgroundWorkerActions.CLOSECIRA))
                {
                    _isFCFHWirelessSession = false;
                    dataInfo._AMTInfo.RemoteAccessConnectionStatus = ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_DISCONNECTING;
                    UpdateFCFH_UI_Wrapper();
                }
                // showMessageBox_ is held true around the error, so timer_CIRA_Tick and
                // openCILACompleted skip their own message boxes while this one runs.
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
        /// A failed CILA start that was not cancelled stops the CILA timer, shows one guarded error
        /// and re-enables the button. A cancelled failure changes nothing. Success goes to
        /// openCILACompletedHelper.
        /// </summary>
        private void openCILACompleted(ref bool result, ref RunWorkerCompletedEventArgs e)
        {
            if (!result)//OpenCILA failed
            {
                if (!e.Cancelled)
                {
                    timer_CILAConnectionClicked.Stop();
                    if (showMessageBox_ == false)
                    {
                        showMessageBox_ = true;
                        // Any exception from the message box is swallowed. The finally block
                        // resets the flag so that later errors are not blocked.
                        try
                        {
                            MessageManager.ShowErrorMessage(this, Resources.CILA_ERROR);
                        }
                        catch
                        {
                        }
                        finally
                        {
                            showMessageBox_ = false;
                        }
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
        /// Stops polling. If firmware has not reported CONNECTED, it starts the close-with-error
        /// action, passing the last attempt's status. It calls RunWorkerAsync directly, so if the
        /// close worker is busy the exception reaches the caller's catch. This is only called when
        /// the run was not cancelled, so e.Result is readable.
        /// </summary>
        private void openCIRAOrInitConnectionFailed(ref RunWorkerCompletedEventArgs e)
        {
            timer_CIRA.Stop();
            Log.Verbose("backgroundWorkerAction_RunWorkerCompleted:timer_CIRA.Stop() timer_CIRA.Enabled=" + timer_CIRA.Enabled.ToString());
            if (dataInfo._AMTInfo.RemoteAccessConnectionStatus != ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTED)
            {
                BackgroundWorkerArg arg = new BackgroundWorkerArg() { dataInfo = dataInfo, guiStrings = guiStrings, action = BackgroundWorkerActions.CLOSECIRA_WITH_ERR_MESSAGE, InitiateConnectionStatus = ((BackgroundWorkerArg)(e.Result)).InitiateConnectionStatus };
                this.backgroundWorker_CloseRemoteCon.RunWorkerAsync(arg);
                this.Cursor = Cursors.WaitCursor;
            }
        }

        /// <summary>
        /// Ends an init-connection run. The started flag is cleared and the wireless-session flag
        /// is set on every path. A failure that was not cancelled goes through the shared failure
        /// path. A cancelled run just shows DISCONNECTED.
        /// </summary>
        private void initConnectionCompleted(ref bool result, ref RunWorkerCompletedEventArgs e)
        {
            InitiateConnectionStarted = false;
            _isFCFHWirelessSession = true;
            if (!result)//OpenCIRA failed or wireless won't be established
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
            // Matches the success case in FCFHConnectionInitiatedSuccess where a direct connection
            // has no local MPS policy. It continues as a CILA start, which closes the connection
            // if no CILA subscription exists.
            if (dataInfo._AMTInfo.AMTConnectionType == EAMTConnectionType.AMT_NETWORK_CONNECTION_DIRECT && dataInfo._AMTInfo.IsLocalMpsCIRAPolicyConfigured != ECIRAUserInitiatedPolicyLocalMpsExists.EXISTS)
            {
                openCILACompletedHelper();
            }
        }

        /// <summary>
        /// While the WLAN group box is hidden, its table row would show no border. This draws a
        /// horizontal line across the bottom of that row in the group's LineColor, inset by the
        /// group's left and right padding.
        /// </summary>
        private void tblCommonSrvTab_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
        {
            if (!gb_WLANControl.Visible)
            {
                if (e.Row == tblCommonSrvTab.GetCellPosition(gb_WLANControl).Row && e.Graphics != null)
                {
                    e.Graphics.DrawLine(new Pen(gb_WLANControl.LineColor),
                                        gb_WLANControl.Padding.Left, e.CellBounds.Bottom,
                                        e.ClipRectangle.Width - gb_WLANControl.Padding.Right, e.CellBounds.Bottom);
                }
            }
        }

        /// <summary>
        /// Handles a finished worker run. The cursor is reset first so that it recovers even if
        /// handling throws. Close actions and default refresh actions have no case, so they only
        /// reset the cursor. Exceptions are logged and not rethrown.
        /// </summary>
        private void backgroundWorkerAction_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Log.Verbose("backgroundWorkerAction_RunWorkerCompleted");
            this.Cursor = Cursors.Default;
            try
            {
                // A cancelled worker has no Result to read. Only the connection worker is ever
                // cancelled, and it runs INITCONNECTION alone, so that is the action to complete.
                BackgroundWorkerArg workerResult = e.Cancelled ? new BackgroundWorkerArg() { action = BackgroundWorkerActions.INITCONNECTION } : (BackgroundWorkerArg)(e.Result);
                BackgroundWorkerActions action = workerResult.action;
                // For a cancelled run the substitute object leaves result false, so
                // initConnectionCompleted takes its cancelled branch.
                bool result = workerResult.result;
                switch (action)
                {
                    case BackgroundWorkerActions.OPENCILA:
                        openCILACompleted(ref result, ref e);
                        break;
                    case BackgroundWorkerActions.OPENCIRA:
                        if (!result && !e.Cancelled)//OpenCIRA failed
                        {
                            openCIRAOrInitConnectionFailed(ref e);
                        }
                        break;
                    case BackgroundWorkerActions.INITCONNECTION:
                        initConnectionCompleted(ref result, ref e);
                        break;
                    case BackgroundWorkerActions.STOPSESSIONS:
                        if (!result)
                        {
                            //if not already opened, and there was not some specific "Stop Session error message" that canceled the operation - send generic message:
                            if (!e.Cancelled && CannotStopSessionsOpened == false)
                            {
                                // The flag is held true while the message call runs, so a second
                                // failure arriving during that time does not open another message.
                                CannotStopSessionsOpened = true;
                                MessageManager.ShowErrorMessage(this, Resources.CANNOT_STOP_SESSION);
                                CannotStopSessionsOpened = false;
                            }
                        }
                        break;
                    case BackgroundWorkerActions.TAKEWLANCONTROL:
                        if (!result)
                        {
                            if (!e.Cancelled && CannotTakeWLANControlOpened == false)
                            {
                                CannotTakeWLANControlOpened = true;
                                MessageManager.ShowErrorMessage(this, Resources.CANNOT_TAKE_WLAN_CONTROL);
                                CannotTakeWLANControlOpened = false;
                            }
                        }
                        else
                        {
                            // After a reported success the WLAN link owner is checked again. HOST
                            // shows an info message. Any other owner shows the cannot-take-control
                            // error, even though the call reported success.
                            if (BL.DataInfoBusLogic.GetWLANLinkInfo() == Common.Definitions.EWLANControl.HOST)
                            {
                                MessageManager.ShowInfoMessage(this, Resources.WLAN_ME_PREFERENCE_DEACTIVATED_EVENT_HISTORY);
                            }
                            //else - if not already opened, and there was not some specific "Take Ctrl error message" that canceled the operation - send generic message:
                            else if (CannotTakeWLANControlOpened == false)
                            {
                                CannotTakeWLANControlOpened = true;
                                MessageManager.ShowErrorMessage(this, Resources.CANNOT_TAKE_WLAN_CONTROL);
                                CannotTakeWLANControlOpened = false;
                            }
                        }
                        break;
                } // switch (action)
            }
            catch (Exception ex)
            {
                Log.Exception("backgroundWorkerAction_RunWorkerCompleted", ex);
            }
        }

        /// <summary>
        /// Advances the KVM-connected tray animation by one frame per tick through
        /// IconArrKVMConnected. Frames 5 and 15 show once and reset KVMIconCycle to 0. Frame 6 then
        /// shows twice, because the counter goes 0 to 1 before advancing, and frame 16 shows ten
        /// times (0 to 9). The rest show once, and past the end the animation wraps to frame 0.
        /// </summary>
        private void timerKVMIcon_Tick(object sender, EventArgs e)
        {
            if (KVMIconCurrIndex < IconArrKVMConnected.GetLength(0))
            {
                notifyIcon.Icon = IconArrKVMConnected[KVMIconCurrIndex];
                switch (KVMIconCurrIndex)
                {
                    case 5:
                    case 15: //hold 5th/15th icon for single time interval
                        KVMIconCycle = 0;
                        KVMIconCurrIndex++;
                        break;
                    case 6:
                        if (KVMIconCycle >= 1) //repeat 6th icon two times (repetitions - 3rd, 4th icons)
                        {
                            KVMIconCurrIndex++;
                        }
                        else
                        {
                            KVMIconCycle++;
                        }
                        break;
                    case 16:
                        if (KVMIconCycle >= 9) //repeat 16th icon ten times (repetitions - 13th, 14th icons)
                        {
                            KVMIconCurrIndex++;
                        }
                        else
                        {
                            KVMIconCycle++;
                        }
                        break;
                    default:
                        KVMIconCurrIndex++;
                        break;
                }
            }
            else
            {
                // Shows frame 0 on the wrapping tick and moves to frame 1 at once, so frame 0 is
                // not shown twice.
                KVMIconCurrIndex = 0; //reset displayed status icon index
                notifyIcon.Icon = IconArrKVMConnected[KVMIconCurrIndex];
                KVMIconCurrIndex++;
            }
        }

        /// <summary>
        /// Re-reads connection info. If the firmware still reports CONNECTED, the displayed status
        /// goes back to CONNECTED before the UI refresh. This handler never stops its own timer.
        /// </summary>
        private void timer_CIRA_disconnect_Tick(object sender, EventArgs e)
        {
            Log.Verbose("timer_CIRA_disconnect_Tick");

            DataProvider.GetNetworkConnectionInfo(ref dataInfo);
            if (dataInfo._AMTInfo.FWRemoteAccessConnectionStatus == ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTED)
            {
                dataInfo._AMTInfo.RemoteAccessConnectionStatus = ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTED;
            }
            UpdateFCFH_UI_Wrapper();
        }
        public void HideAllForms()
        {
            // Each child form is only hidden, not closed, so it can be shown again later. Null and
            // already-hidden forms are skipped.
            if (helpForm != null && helpForm.Visible)
            {
                helpForm.Visible = false;
            }
            if (_AMTNetworkInformation != null && _AMTNetworkInformation.Visible)
            {
                _AMTNetworkInformation.Visible = false;
            }
            if (_KVMHotkeyModification != null && _KVMHotkeyModification.Visible)
            {
                _KVMHotkeyModification.Visible = false;
            }
        }

        //returns false if no child form was visible
        public bool CloseChildForm()
        {
            // Hides at most one visible child per call, checked in this order: help, network
            // information, hotkey modification. Hiding all of them takes repeated calls until it
            // returns false.
            if (helpForm != null && helpForm.Visible)
            {
                helpForm.Visible = false;
                return true;
            }
            if (_AMTNetworkInformation != null && _AMTNetworkInformation.Visible)
            {
                _AMTNetworkInformation.Visible = false;
                return true;
            }
            if (_KVMHotkeyModification != null && _KVMHotkeyModification.Visible)
            {
                _KVMHotkeyModification.Visible = false;
                return true;
            }
            return false;
        }

        #endregion process functions

        private void DGHistoryEventDataGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            Log.Verbose("DGHistoryEventDataGrid_CellClick");
            // Any click on a grid cell marks every event reviewed and may trigger a registry
            // write.
            SetAllEventsReviewed();
        }

        private void DGHistoryEventDataGrid_CallFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Every formatted cell takes its selection colours from the grid's own properties, so
            // selected rows look the same whatever per-cell colours FillEventHistoryGrid set.
            e.CellStyle.SelectionBackColor = DGHistoryEvent.SelectionBackColor;
            e.CellStyle.SelectionForeColor = DGHistoryEvent.SelectionForeColor;
        }
    }
}
