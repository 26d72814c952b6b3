/*
 * Handles the main form's remote-assistance actions: Platform Service Record tasks run elevated,
 * the network-details and KVM hotkey dialogs, and the FCFH support button. GetTechnicalHelp picks
 * a CIRA, CILA or initiate-connection flow from the AMT connection type. Each flow queues a
 * background-worker action, starts or stops the CIRA timers, and writes the new status into the
 * shared dataInfo._AMTInfo. Form fields such as _isFCFHWirelessSession, _isCILAMessageSent and
 * InitiateConnectionStarted carry state between clicks, timer ticks and UI refreshes. Every
 * refresh goes through UpdateFCFH_UI_Wrapper, which recomputes the enable flags before the button
 * and icon are applied.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Management;
using System.Windows.Forms;
using PrivacyIconClientGui.Common;
using PrivacyIconClientGui.Properties;
using static PrivacyIconClientGui.Common.Definitions;
using PrivacyIconClientGui.DAL;
using Process = System.Diagnostics.Process;
using A      = AMT_SW_GUI;
using System.Timers;
using System.Security.Principal;
using System.Drawing;

namespace PrivacyIconClientGui.Forms
{
    public sealed partial class MainForm : Form
    {
        /// <summary>
        /// Has the DoWork handler signature but ignores worker, e and obj. It hands "GetPsrString"
        /// with dataInfo and an empty path to Program.RunAsAdmin. Any exception is logged and shown
        /// as an error box owned by this form.
        /// </summary>
        private void GetAndViewPsrString(BackgroundWorker worker, DoWorkEventArgs e, object[] obj){
            try
            {
                Program.RunAsAdmin("GetPsrString", dataInfo, string.Empty);
            }
            catch (Exception ex)
            {
                Log.Exception("Generating and Viewing Platform Service Record string", ex);
                MessageManager.ShowErrorMessage(this, Resources.GET_PSR_STRING_ERROR_MESSAGE, null);
            }
        }

        /// <summary>
        /// Expects obj[0] to hold the target path as a string. A missing element or a non-string
        /// value throws inside the try, so it is logged and reported with the save error message
        /// like any RunAsAdmin failure.
        /// </summary>
        private void SavePsrRaw(BackgroundWorker worker, DoWorkEventArgs e, object[] obj)
        {
            try
            {
                string path = (string)obj[0];
                Program.RunAsAdmin("SavePsrRaw", dataInfo, path);
            }
            catch (Exception ex)
            {
                Log.Exception("Saving Platform Service Record raw data", ex);
                MessageManager.ShowErrorMessage(this, Resources.SAVE_PSR_RAW_ERROR_MESSAGE, null);
            }
        }

        /// <summary>
        /// The AMT, KVM and HW selections are captured first and restored last, so the data reload
        /// and the modal dialog do not leave the tab showing different choices.
        /// </summary>
        private void btnNetworkDetails_Click(object sender, EventArgs e)
        {
            toolTipIMSS.Hide(btnNetworkDetails);
            bool isAMTChecked;
            bool isKVMChecked;
            int indexAMTSelectedItem;
            int indexKVMSelectedItem;
            int IndexHWSelectedItem;
            SaveUserInput(out isAMTChecked, out isKVMChecked, out indexAMTSelectedItem, out indexKVMSelectedItem, out IndexHWSelectedItem);
            if (_AMTNetworkInformation == null)
            {
                _AMTNetworkInformation = new AMTNetworkInformation(ref dataInfo, ref guiStrings);
                _AMTNetworkInformation.Owner = this;
                _AMTNetworkInformation.RightToLeftLayout = RightToLeftLayout;
                _AMTNetworkInformation.RightToLeft = this.RightToLeft;
            }
            // Called before ShowDialog, because ShowDialog blocks this handler until the dialog
            // closes.
            LoadDataInBackgroundWorker();
            _AMTNetworkInformation.ShowDialog();
            // Disposing and nulling the field means the null check above is true on every click,
            // so each click builds a fresh dialog with the current layout direction.
            _AMTNetworkInformation.Dispose();
            _AMTNetworkInformation = null;
            LoadUserInput(isAMTChecked, isKVMChecked, indexAMTSelectedItem, indexKVMSelectedItem, IndexHWSelectedItem);
        }

        /// <summary>
        /// Creates the help form lazily, once. While helpForm is non-null, later calls return at
        /// once, so RightToLeft settings are copied only when the form is created.
        /// </summary>
        private void CreateHelpForm()
        {
            if (helpForm != null)
            {
                return;
            }
            helpForm = new HelpForm(ref dataInfo, ref guiStrings);
            helpForm.RightToLeftLayout = RightToLeftLayout;
            helpForm.RightToLeft = this.RightToLeft;
        }

        /// <summary>
        /// Tick of the timer that CILAConnBtnClicked starts after queuing OPENCILA. Clearing
        /// _isCILAMessageSent lets setCILAButton stop showing the message-sent text on the refresh
        /// that follows. Exceptions are logged and dropped.
        /// </summary>
        void timer_CILAConnectionClicked_Tick(object sender, EventArgs e)
        {
            Log.Verbose("timer_CILAConnectionClicked_Tick");
            try
            {
                _isCILAMessageSent = false;
                UpdateFCFH_UI_Wrapper();
            }
            catch (Exception ex)
            {
                Log.Exception("timer_CILAConnectionClicked_Tick", ex);
                return;
            }
        }


        /// <summary>
        /// The dialog instance is kept in the field and reused across clicks, unlike the
        /// network-details dialog.
        /// </summary>
        private void btnKVMChangeHotkey_Click(object sender, EventArgs e)
        {
            toolTipIMSS.Hide(btnChangeHotkey);
            if (_KVMHotkeyModification == null)
            {
                _KVMHotkeyModification = new KVMHotkeyModification(ref dataInfo, ref guiStrings){RightToLeftLayout = RightToLeftLayout, RightToLeft = this.RightToLeft};
            }
            // Refreshed on every click from dataInfo, because the reused dialog could still show
            // an older shortcut.
            _KVMHotkeyModification.lblCurrentShortcutValue.Text = ImssHotKey.HotKeyToString(dataInfo.generalInformation.Kvm.KeyInfo, ref guiStrings);
            // Passes the current key info, StopSessions and a callback. The callback stores the
            // chosen modifiers and key as two DWORD values in the current-user settings key.
            DialogResult newhotkey = _KVMHotkeyModification.ShowDialog(dataInfo.generalInformation.Kvm.KeyInfo, StopSessions, delegate(ImssHotKey.KeyInfo info)
            {
                RegistryManger.SetDWordRegistryValue("KVMHotkeyModifiers", Convert.ToUInt32(info.KeyModifiers), RegistryType.CurrentUser, @"Software\Intel\PIcon\Setting");
                RegistryManger.SetDWordRegistryValue("KVMHotkey", Convert.ToUInt32(info.HotKey), RegistryType.CurrentUser, @"Software\Intel\PIcon\Setting");
            });
            // The main label is built from the dialog's shortcut label, not reread from the
            // registry, and only when the dialog returns OK.
            if (newhotkey == DialogResult.OK)
            {
                lblHotKey.Text = guiStrings._AMTTab.lblHotKey + _KVMHotkeyModification.lblCurrentShortcutValue.Text;
            }
        }

#region Apply control style
        private void ApplyControlsStyle()
        {
            PreventControlDisapearing();
        }

        /// <summary>
        /// Turning off UseVisualStyleBackColor makes each tab page paint with its own BackColor
        /// instead of the themed background. A failure is only logged.
        /// </summary>
        public void PreventControlDisapearing()
        {
            try
            {
                foreach (TabPage tp in tabMainContainer.TabPages)
                {
                    tp.UseVisualStyleBackColor = false;
                }
            }
            catch (Exception ex)
            {
                Log.Exception("PreventControlDisapearing", ex);
            }
        }

#endregion

        /// <summary>
        /// Entry point of the FCFH button. An unknown connection type goes to the
        /// initiate-connection flow, and any value outside the enum is only logged.
        /// </summary>
        private void GetTechnicalHelp()
        {
            Log.Verbose("GetTechnicalHelp Invoked");
            toolTipIMSS.Hide(btnFCFHRequest);
            try
            {
                // Direct connections use CIRA when a local MPS CIRA policy exists and CILA
                // otherwise; VPN and outside-enterprise always use CIRA.
                if (dataInfo._AMTInfo.AMTConnectionType == EAMTConnectionType.AMT_NETWORK_CONNECTION_DIRECT)
                {
                        if (dataInfo._AMTInfo.IsLocalMpsCIRAPolicyConfigured == ECIRAUserInitiatedPolicyLocalMpsExists.EXISTS)
                        {
                            CIRAConnBtnClicked();
                        }
                        else
                        {
                            CILAConnBtnClicked();
                        }
                }
                else if ((dataInfo._AMTInfo.AMTConnectionType == EAMTConnectionType.AMT_NETWORK_CONNECTION_VPN) || (dataInfo._AMTInfo.AMTConnectionType == EAMTConnectionType.AMT_NETWORK_CONNECTION_OUTSIDE_ENTERPRISE))
                {   
                        CIRAConnBtnClicked();
                }
                else if (dataInfo._AMTInfo.AMTConnectionType == EAMTConnectionType.AMT_NETWORK_CONNECTION_UNKNOWN)
                {
                        UnknownConnectionBtnClicked();
                        Log.Verbose("the user clicked Fast Call For Help while connection status is AMT_NETWORK_CONNECTION_UNKNOWN.");
                }
                else
                {
                        Log.Error("the user clicked Fast Call For Help while connection status is not in the enum list.");
                }
            }
            catch (Exception)
            {
                // Exceptions from the chosen flow are not logged here; the cursor is reset to
                // Default and the click ends.
                this.Cursor = Cursors.Default;
            }
        }

        private void btnRemoteAccessRequest_Click(object sender, EventArgs e)
        {
            GetTechnicalHelp();
        }

        /// <summary>
        /// Toggles a CILA request. The timer is stopped first so that, if OPENCILA is queued again,
        /// its period starts over from this click.
        /// </summary>
        private void CILAConnBtnClicked()
        {
            Log.Verbose("CILAConnBtnClicked");
            if (timer_CILAConnectionClicked.Enabled)
            {
                timer_CILAConnectionClicked.Stop();
            }

            switch (dataInfo._AMTInfo.RemoteAccessConnectionStatus)
            {
                case ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_DISCONNECTED:
                case ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTED:

                    // Disconnected and connected share one branch. Disconnect only when
                    // canCILADisconnect holds and no message-sent state is pending; otherwise
                    // open. For example, with _isFCFHWirelessSession false, canCILADisconnect is
                    // false, so OPENCILA is queued.
                    if (canCILADisconnect() && !_isCILAMessageSent)
                    {
                        // The close request uses the CLOSECIRA action. State changes only if the
                        // worker accepted the action, and DISCONNECTING is written locally so the
                        // refresh shows it before any later status update.
                        if (ExecuteActionInBackgroundWorker(BackgroundWorkerActions.CLOSECIRA))
                        {
                            _isFCFHWirelessSession = false;
                            dataInfo._AMTInfo.RemoteAccessConnectionStatus = ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_DISCONNECTING;
                            UpdateFCFH_UI_Wrapper();
                        }
                    }
                    else
                    {
                        if (ExecuteActionInBackgroundWorker(BackgroundWorkerActions.OPENCILA))
                        {
                            timer_CILAConnectionClicked.Start();
                            // This flag is what later lets canCILADisconnect and
                            // isCIRAWithInternalMPS return true, which turns the button into a
                            // disconnect button.
                            _isFCFHWirelessSession = true;
                        }
                    }
                    break;
                // CONNECTING is not expected in the CILA flow and is only logged.
                // INFORMATION_UNAVAILABLE is ignored without a log entry.
                case ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTING:
                    Log.Warning("in CILAConnBtnClicked, dataInfo._AMTInfo.RemoteAccessConnectionStatus has inavlid value : REMOTE_ACCESS_CONNECTION_STATUS_CONNECTING");
                    break;
                case ERemoteAccessConnectionStatus.INFORMATION_UNAVAILABLE:
                    break;
                default:
                    Log.Warning("in CILAConnBtnClicked, dataInfo._AMTInfo.RemoteAccessConnectionStatus has inavlid value");
                    break;
            }
        }

        /// <summary>
        /// CIRA state machine; every state change happens only after
        /// ExecuteActionInBackgroundWorker returns true. DISCONNECTED opens. CONNECTING started by
        /// another trigger is taken over as user-initiated, while a user's own CONNECTING is
        /// cancelled. CONNECTED closes if the user started it, otherwise it reopens as
        /// user-initiated.
        /// </summary>
        private void CIRAConnBtnClicked()
        {
            Log.Verbose("CIRAConnBtnClicked");
            switch (dataInfo._AMTInfo.RemoteAccessConnectionStatus)
            {
                case ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_DISCONNECTED:
                    if (ExecuteActionInBackgroundWorker(BackgroundWorkerActions.OPENCIRA))
                    {
                        // In this branch only _lastConnectionTrigger is set; dataInfo's
                        // RemoteAccessTrigger is left as it was.
                        timer_CIRA.Start();
                        _lastConnectionTrigger = EAMTConnectionTrigger.REMOTE_ACCESS_CONNECTION_TRIGGER_USER_INITIATED;
                        Log.Verbose("timer_CIRA.Start() Interval=" + timer_CIRA.Interval);
                        dataInfo._AMTInfo.RemoteAccessConnectionStatus = ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTING;
                    }
                    break;
                case ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTING:
                    if (dataInfo._AMTInfo.RemoteAccessTrigger != EAMTConnectionTrigger.REMOTE_ACCESS_CONNECTION_TRIGGER_USER_INITIATED)
                    {
                        if (ExecuteActionInBackgroundWorker(BackgroundWorkerActions.OPENCIRA))
                        {
                            // The timer may already run from the other trigger's attempt, so it is
                            // started only when stopped.
                            if (!timer_CIRA.Enabled)
                            {
                                timer_CIRA.Start();
                                Log.Verbose("timer_CIRA.Start() Interval=" + timer_CIRA.Interval);
                            }
                            _lastConnectionTrigger = EAMTConnectionTrigger.REMOTE_ACCESS_CONNECTION_TRIGGER_USER_INITIATED;
                            dataInfo._AMTInfo.RemoteAccessTrigger = EAMTConnectionTrigger.REMOTE_ACCESS_CONNECTION_TRIGGER_USER_INITIATED;
                        }
                    }
                    else
                    {
                        // Cancelling the user's own pending connection stops the connect timer and
                        // starts the disconnect timer, with CANCELING shown meanwhile.
                        if (ExecuteActionInBackgroundWorker(BackgroundWorkerActions.CLOSECIRA))
                        {
                            timer_CIRA.Stop();
                            Log.Verbose("timer_CIRA_.Stop() case REMOTE_ACCESS_CONNECTION_STATUS_CONNECTING");
                            timer_CIRA_disconnect.Start();
                            dataInfo._AMTInfo.RemoteAccessConnectionStatus = ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CANCELING;
                        }
                    }                   
                    break;
                case ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTED:
                    if (dataInfo._AMTInfo.RemoteAccessTrigger == EAMTConnectionTrigger.REMOTE_ACCESS_CONNECTION_TRIGGER_USER_INITIATED)
                    {
                        if (ExecuteActionInBackgroundWorker(BackgroundWorkerActions.CLOSECIRA))
                        {
                            timer_CIRA_disconnect.Start();
                            dataInfo._AMTInfo.RemoteAccessConnectionStatus = ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_DISCONNECTING;
                        }
                    }
                    else
                    {
                        if (ExecuteActionInBackgroundWorker(BackgroundWorkerActions.OPENCIRA))
                        {
                            timer_CIRA.Start();
                            Log.Verbose("timer_CIRA.Start() Interval=" + timer_CIRA.Interval);
                            _lastConnectionTrigger = EAMTConnectionTrigger.REMOTE_ACCESS_CONNECTION_TRIGGER_USER_INITIATED;
                            dataInfo._AMTInfo.RemoteAccessConnectionStatus = ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTING;
                            dataInfo._AMTInfo.RemoteAccessTrigger = EAMTConnectionTrigger.REMOTE_ACCESS_CONNECTION_TRIGGER_USER_INITIATED;
                        }
                    }
                    break;
                case ERemoteAccessConnectionStatus.INFORMATION_UNAVAILABLE:
                    Log.Warning("in CIRAConnBtnClicked, user clicked CIRA btn while INFORMATION_UNAVAILABLE");
                    break;
                default:
                    Log.Warning("in CIRAConnBtnClicked, dataInfo._AMTInfo.RemoteAccessConnectionStatus has inavlid value");
                    break;
            }
            // Runs on every path, including when no action was queued, so the button and labels
            // always reflect the current status.
            UpdateFCFH_UI_Wrapper();
        }

        /// <summary>
        /// Flow for an unknown connection type. DISCONNECTED initiates; CONNECTED or CONNECTING
        /// cancel when the user started them and initiate otherwise. INFORMATION_UNAVAILABLE and
        /// any other status, such as CANCELING, are only logged.
        /// </summary>
        private void UnknownConnectionBtnClicked()
        {
            ERemoteAccessConnectionStatus remoteAccessConnectionStatusBefore = dataInfo._AMTInfo.RemoteAccessConnectionStatus;
            switch (remoteAccessConnectionStatusBefore)
            {
                case ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_DISCONNECTED:
                    doInitiateConnection();
                    break;
                case ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTED:
                case ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTING:
                    if (dataInfo._AMTInfo.RemoteAccessTrigger == EAMTConnectionTrigger.REMOTE_ACCESS_CONNECTION_TRIGGER_USER_INITIATED)
                    {
                        cancelInitiateConnection();
                    }
                    else
                    {
                        doInitiateConnection();
                    }
                    break;
                case ERemoteAccessConnectionStatus.INFORMATION_UNAVAILABLE:
                default:
                    Log.Warning("in UnknownConnectionBtnClicked, dataInfo._AMTInfo.RemoteAccessConnectionStatus has inavlid value");
                    break;
            }
        }

        /// <summary>
        /// Acts as a toggle: a second call while InitiateConnectionStarted is set cancels instead
        /// of starting again.
        /// </summary>
        private void doInitiateConnection()
        {
            Log.Verbose("doInitiateConnection");
            if (InitiateConnectionStarted)
            {
                cancelInitiateConnection();
                return ;
            }

            // The flag and CONNECTING are set only if the INITCONNECTION action was queued.
            // UpdateFCFH_UI_InitConnection then relies on that flag.
            if (ExecuteActionInBackgroundWorker(BackgroundWorkerActions.INITCONNECTION))
            {
                InitiateConnectionStarted = true;
                dataInfo._AMTInfo.RemoteAccessConnectionStatus = ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTING;
                UpdateFCFH_UI_Wrapper();
            }
        }

        /// <summary>
        /// The order matters. The worker is asked to cancel (CancelAsync only requests it; the
        /// worker must observe it), the connect timer is stopped and the flag cleared. The UI shows
        /// CANCELING before the close call. If CloseUserInitiatedConnection throws, the disconnect
        /// timer is never started and the error is only logged.
        /// </summary>
        private void cancelInitiateConnection()
        {
            try
            {
                backgroundWorker_btnCIRA.CancelAsync();

                timer_CIRA.Stop();
                InitiateConnectionStarted = false;
                // An already disconnected status is kept rather than shown as CANCELING.
                if (dataInfo._AMTInfo.RemoteAccessConnectionStatus != ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_DISCONNECTED)
                {
                    dataInfo._AMTInfo.RemoteAccessConnectionStatus = ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CANCELING;
                }
                UpdateFCFH_UI_Wrapper();
                DataProvider.CloseUserInitiatedConnection();                
                timer_CIRA_disconnect.Start();

            }
            catch(Exception ex)
            {
                Log.Exception("cancelInitiateConnection",ex);
            }
        }

        /// <summary>
        /// Reports a guest user when any group SID ends in the part "514" or the principal is in
        /// the built-in Guest role. For example, "S-1-5-21-a-b-c-514" splits on '-' into parts
        /// whose last is "514", so it returns true at once.
        /// </summary>
        private bool isGuestUser() 
        {
            WindowsPrincipal  principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            IdentityReferenceCollection irc;
            try
            {
                irc = WindowsIdentity.GetCurrent().Groups;
            }
            catch (NotImplementedException)
            {
                // Mono has no group list; the role check below decides.
                irc = null;
            }
            if (irc != null)
            {
                foreach (IdentityReference ir in irc)
                {
                    string[] sid_parts = ir.ToString().Split(new char[] {'-'});
                    if (sid_parts[sid_parts.Length-1] == "514")
                    {
                        Log.Verbose("RID: 514");
                        return true;
                    }
                }
            }
            // Reached when no group matched or the group list is unavailable.
            return principal.IsInRole(WindowsBuiltInRole.Guest);
        }

        private bool isLinkProtectionOn()
        {
            Log.Verbose(string.Format("isLinkProtectionOn {0} ", dataInfo.networkInformation.wirelessInfo.Protection));
            // Only PASSIVE and HIGH count as protection on; any other value returns false.
            return (dataInfo.networkInformation.wirelessInfo.Protection == EWLANProtection.PASSIVE) || (dataInfo.networkInformation.wirelessInfo.Protection == EWLANProtection.HIGH);
        }

        /// <summary>
        /// True only when all five conditions hold. For example, a flagged wireless session under
        /// ME control with the wired link up still gives false, because the wired link must be
        /// down.
        /// </summary>
        private bool canCILADisconnect()
        {
            Log.Verbose(string.Format("canCILADisconnect {0} {1} {2} {3}",  _isFCFHWirelessSession, dataInfo.networkInformation.wirelessInfo.Control, dataInfo.networkInformation.wirelessInfo.LinkStatus, dataInfo.networkInformation.wiredInfo.LinkStatus));
            return  _isFCFHWirelessSession &&
                    isLinkProtectionOn() && 
                    (dataInfo.networkInformation.wirelessInfo.Control == EWLANControl.ME) &&
                    (dataInfo.networkInformation.wirelessInfo.LinkStatus == ELinkStatus.LINK_UP) &&
                    (dataInfo.networkInformation.wiredInfo.LinkStatus == ELinkStatus.LINK_DOWN);
        }

        /// <summary>
        /// The CIRA-enabled, non-guest and post-provisioning checks must all pass before any
        /// connection-type rule is tried. Then any one rule is enough. VPN or outside-enterprise
        /// needs the CIRA policy. Direct needs a CILA subscription, a disconnectable CILA session
        /// or a local MPS CIRA policy. Unknown needs wireless Enabled equal to "1" and HOST control
        /// or an initiate in progress.
        /// </summary>
        private bool isFCFHEnabled()
        {
            if (dataInfo._AMTInfo.ISCIRAEnabled != EEnabledStatus.Enabled)
            {
                return false;
            }
            if (isGuestUser())
            {
                return false;
            }
            if (dataInfo._AMTInfo.AMTProvisionProgress != EAMT_PROVISIONING_PROGRESS.PROVISIONING_STATE_POST)
            {
                return false;
            }
            if ((((dataInfo._AMTInfo.AMTConnectionType == EAMTConnectionType.AMT_NETWORK_CONNECTION_OUTSIDE_ENTERPRISE) 
                    || (dataInfo._AMTInfo.AMTConnectionType == EAMTConnectionType.AMT_NETWORK_CONNECTION_VPN)) 
                    && (dataInfo._AMTInfo.IsCIRAPolicyConfigured == ECIRAUserInitiatedPolicyExists.EXISTS))
                || ((dataInfo._AMTInfo.AMTConnectionType == EAMTConnectionType.AMT_NETWORK_CONNECTION_DIRECT) 
                    && ((dataInfo._AMTInfo.ISCILAConfigured == ECILASubscriptionExists.EXISTS) || canCILADisconnect()))
                || ((dataInfo._AMTInfo.AMTConnectionType == EAMTConnectionType.AMT_NETWORK_CONNECTION_UNKNOWN) 
                    && (dataInfo.networkInformation.wirelessInfo.Enabled == "1") 
                    && ((dataInfo.networkInformation.wirelessInfo.Control == EWLANControl.HOST) || (InitiateConnectionStarted)))
                || ((dataInfo._AMTInfo.AMTConnectionType == EAMTConnectionType.AMT_NETWORK_CONNECTION_DIRECT) 
                    && (dataInfo._AMTInfo.IsLocalMpsCIRAPolicyConfigured == ECIRAUserInitiatedPolicyLocalMpsExists.EXISTS)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets the feature flag and the button flag together. The hotkey flag comes only from the
        /// registry setting, independent of the other checks.
        /// </summary>
        private void checkFCFHEnabled()
        {
            int fwVersion = 0;
            // Only the first two characters are parsed. "16.1.2" gives 16 and passes. "9.1" gives
            // "9.", which does not parse and leaves 0, so a StdMgt SKU is then treated as below 16
            // and disabled.
            int.TryParse(dataInfo.commonServicesInfo.FWVersion.Substring(0,2), out fwVersion);
            if (!isFCFHEnabled() || ((dataInfo.generalInformation.AMTSKU == EAMTSKU.StdMgt)&& (fwVersion < 16)))
            {
                _isFCFHEnabled = false;
                _isBtnFCFHEnabled = false;
            }
            else
            {
                _isFCFHEnabled = true;
                _isBtnFCFHEnabled = true;
            }
            _isFCFHHotKeyEnabled = dataInfo.generalInformation.CiraCila.EnabledInRegistry;
            Log.Verbose(string.Format("checkFCFHEnabled {0} {1} {2}", _isFCFHEnabled, _isBtnFCFHEnabled, _isFCFHHotKeyEnabled));
        }

        /// <summary>
        /// Maps _picFCFHConnectionValue, which UpdateFCFH_UI_NA for example sets, to an icon. Any
        /// other value shows the NA icon and logs a warning.
        /// </summary>
        private void assignFCFHPic()
        {
            switch (_picFCFHConnectionValue)
            {
                case EConnectionStatus.NOT_CONNECTED:
                    picFCFHConnectionStatusIcon.Image = guiStrings._AMTTab.picFCFHDisconnected;
                    break;
                case EConnectionStatus.CONNECTED:
                    picFCFHConnectionStatusIcon.Image = guiStrings._AMTTab.picFCFHConnected;
                    break;
                case EConnectionStatus.INFORMATION_UNAVAILABLE:
                    picFCFHConnectionStatusIcon.Image = guiStrings._AMTTab.picFCFHNA;
                    break;
                default:
                    picFCFHConnectionStatusIcon.Image = guiStrings._AMTTab.picFCFHNA;
                    Log.Warning("Im main Form picCIRAConnectionString has invalid value");
                    break;
            }
        }

        /// <summary>
        /// Timer ticks and worker paths may call this off the UI thread. Control.Invoke runs
        /// UpdateFCFH_UI on the UI thread and blocks the caller until it finishes.
        /// </summary>
        private void UpdateFCFH_UI_Wrapper()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(UpdateFCFH_UI));
                return;
            }
            UpdateFCFH_UI();
        }

        /// <summary>
        /// checkFCFHEnabled first resets the enable flags; the state and initiate-connection
        /// updates may then clear _isBtnFCFHEnabled; EnableCIRAControls applies the final values.
        /// Moving checkFCFHEnabled later would re-enable a button those steps disabled. An
        /// exception skips the remaining steps, leaving the icon and controls unchanged.
        /// </summary>
        private void UpdateFCFH_UI()
        {
            try
            {
                checkFCFHEnabled();
                UpdateFCFH_UI_ByState();

                if (InitiateConnectionStarted)
                {
                    UpdateFCFH_UI_InitConnection();
                }

                lblFCFHConnectionStatusCaption.Text = guiStrings._AMTTab.lblRemoteAccess;

                assignFCFHPic();
                EnableCIRAControls();
            }
            catch (Exception ex)
            {
                Log.Exception("UpdateFCFH_UI", ex);
                return;
            }
        }

        /// <summary>
        /// Disables the button through the flag only; EnableCIRAControls and assignFCFHPic apply it
        /// and the INFORMATION_UNAVAILABLE icon later in UpdateFCFH_UI. _isFCFHEnabled is left as
        /// it was.
        /// </summary>
        private void UpdateFCFH_UI_NA()
        {
            lblFCFHConnectionStatusValue.Text = guiStrings._AMTTab.lblFCFHNA;
            btnFCFHRequest.Text = guiStrings._AMTTab.btnFCFHRequestSupport;
            lblFCFHConnectionStatusDescription.Text = guiStrings._AMTTab.lblFCFHNA;
            _isBtnFCFHEnabled = false;
            _picFCFHConnectionValue = EConnectionStatus.INFORMATION_UNAVAILABLE;
        }

        /// <summary>
        /// The message-sent text takes precedence over everything else. Next comes disconnect, for
        /// a disconnectable CILA session or a CIRA connection through the internal MPS, and
        /// otherwise request support.
        /// </summary>
        private void setCILAButton()
        {
            if (_isCILAMessageSent)
            {
                btnFCFHRequest.Text = guiStrings._AMTTab.btnCILAConMessageSent;
                return;
            }
            if (canCILADisconnect() || isCIRAWithInternalMPS())
            {
                btnFCFHRequest.Text = guiStrings._AMTTab.btnFCFHDisconnect;         
            }
            else
            {
                btnFCFHRequest.Text = guiStrings._AMTTab.btnFCFHRequestSupport;
            }
        }

        /// <summary>
        /// True only for a session flagged as FCFH wireless that is direct, CONNECTED and has a
        /// local MPS CIRA policy. Without the flag the other fields are not checked.
        /// </summary>
        private bool isCIRAWithInternalMPS()
        {
            Log.Verbose(string.Format("isCIRAWithInternalMPS {0} {1} {2} {3}", _isFCFHWirelessSession, dataInfo._AMTInfo.AMTConnectionType, dataInfo._AMTInfo.RemoteAccessConnectionStatus, dataInfo._AMTInfo.IsLocalMpsCIRAPolicyConfigured));
            if (!_isFCFHWirelessSession)
            {
                return false;
            }
            if ((dataInfo._AMTInfo.AMTConnectionType == EAMTConnectionType.AMT_NETWORK_CONNECTION_DIRECT)
                 && (dataInfo._AMTInfo.RemoteAccessConnectionStatus == ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTED)
                 && (dataInfo._AMTInfo.IsLocalMpsCIRAPolicyConfigured == ECIRAUserInitiatedPolicyLocalMpsExists.EXISTS))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Called only while InitiateConnectionStarted is set, after the state-based update, so its
        /// texts override the ones set there.
        /// </summary>
        private void UpdateFCFH_UI_InitConnection()
        {
            Log.Verbose(string.Format("UpdateFCFH_UI_InitConnection {0} {1}", dataInfo._AMTInfo.AMTConnectionType, dataInfo._AMTInfo.RemoteAccessConnectionStatus));
            // For a direct connection without a local MPS CIRA policy (a CILA request), the button
            // is disabled and the status shown as connected during initiate-connection.
            if ((dataInfo._AMTInfo.AMTConnectionType == EAMTConnectionType.AMT_NETWORK_CONNECTION_DIRECT) && (dataInfo._AMTInfo.IsLocalMpsCIRAPolicyConfigured != ECIRAUserInitiatedPolicyLocalMpsExists.EXISTS))
            {
                _isBtnFCFHEnabled = false;
                lblFCFHConnectionStatusValue.Text = guiStrings._AMTTab.lblFCFHConnected;
                return;
            }
            else if (dataInfo._AMTInfo.RemoteAccessConnectionStatus != ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CANCELING)
            {
                btnFCFHRequest.Text = guiStrings._AMTTab.btnFCFHCancel;
                lblFCFHConnectionStatusValue.Text = guiStrings._AMTTab.lblFCFHConnecting;
            }

        }
    }
}
