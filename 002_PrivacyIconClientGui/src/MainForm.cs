/*
 * Partial MainForm logic for the PSR controls, the network-details and KVM hotkey dialogs, and the
 * FCFH button, which opens or closes CIRA or CILA connections or a user-initiated connection
 * depending on the AMT connection type. A click on the FCFH button goes through GetTechnicalHelp
 * to one of three handlers. Each handler queues an action with ExecuteActionInBackgroundWorker.
 * Only when that call returns true does the handler change
 * dataInfo._AMTInfo.RemoteAccessConnectionStatus, start or stop the CIRA/CILA timers, and set
 * shared flags such as _isFCFHWirelessSession and InitiateConnectionStarted. UpdateFCFH_UI,
 * reached through UpdateFCFH_UI_Wrapper so it runs on the UI thread, reads those flags and
 * statuses back to decide the button's enabled state, its captions and the status picture.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using PrivacyIconClientGui.Common;
using PrivacyIconClientGui.DAL;
using PrivacyIconClientGui.Forms;
using PrivacyIconClientGui.Properties;
using static PrivacyIconClientGui.Common.Definitions;
using static PrivacyIconClientGui.Common.ImssHotKey;
using AMT_COM_InterfaceLib;
using System.ComponentModel;
using System.Timers;
using System.Management;
using System.Media;
using Microsoft.Win32;
using DesktopBridge;

namespace PrivacyIconClientGui
{
    namespace Forms
    {
        /// <summary>
        /// Summary description for MainForm.
        /// </summary>
        public sealed partial class MainForm : Form
        {
            /// <summary>
            /// Check whether can view/save PSR logs in UI
            /// </summary>
            [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            private void RefreshPsrUI()
            {
                // The attribute on this method lets its catch (Exception) block also receive
                // corrupted-state exceptions thrown by the COM call below, instead of the process
                // ending.
                Log.Verbose("RefreshPsrUI");

                // Refresh upid status
                try
                {
                    // Ask the LMS provider for the UPID feature state. Any failure leaves
                    // UpdidStatus as NotSupported rather than throwing, so the radio buttons and
                    // PSR buttons below always get a defined state.
                    bool upidEnabled;
                    dataInfo.GetLmsProvider().Get_PTHI_CommandsClass().GetUPIDFeatureState(out upidEnabled);
                    Log.Verbose("GetUPIDFeatureState=" + upidEnabled);
                    dataInfo._PSRInfo.UpidStatus = upidEnabled ? Definitions.EEnabledStatus.Enabled : Definitions.EEnabledStatus.Disabled;
                }
                catch (NotImplementedException ex)
                {
                    // NotImplementedException is caught before the general handler so it is logged
                    // as a warning, not an error. Both paths give the same NotSupported status.
                    Log.Warning("Warning: GetUPIDFeatureState is not implemented: " + ex.Message);
                    dataInfo._PSRInfo.UpidStatus = Definitions.EEnabledStatus.NotSupported;
                }
                catch (Exception ex)
                {
                    Log.Error("Exception in GetUPIDFeatureState " + ex.Message);
                    dataInfo._PSRInfo.UpidStatus = Definitions.EEnabledStatus.NotSupported;
                }

                // rbOnLoad is true only while the two radio buttons are set from the queried state
                // and is cleared straight after. Anything that reads it during these assignments
                // can treat them as load-time updates. NotSupported and Disabled both select the
                // Disable button.
                rbOnLoad = true;
                if (dataInfo._PSRInfo.UpidStatus == Definitions.EEnabledStatus.Enabled)
                {
                    rbUpidEnable.Checked = true;
                    rbUpidDisable.Checked = false;
                }
                else
                {
                    rbUpidEnable.Checked = false;
                    rbUpidDisable.Checked = true;
                }
                rbOnLoad = false;

                // View/Save PSR log is available when UPID is enabled and PSR capability is gotten
                btnViewPsrLog.Enabled = dataInfo._PSRInfo.UpidStatus == Definitions.EEnabledStatus.Enabled && dataInfo._PSRInfo.PsrCapabilityStatus == Definitions.EEnabledStatus.Enabled;
                // Both PSR buttons need UPID Enabled and PsrCapabilityStatus Enabled. If either is
                // Disabled or NotSupported, both buttons are greyed out.
                btnSavePsrLog.Enabled = dataInfo._PSRInfo.UpidStatus == Definitions.EEnabledStatus.Enabled && dataInfo._PSRInfo.PsrCapabilityStatus == Definitions.EEnabledStatus.Enabled;
            }

            /// <summary>
            /// Has the BackgroundWorker action signature. It starts the elevated "GetPsrString"
            /// operation with an empty argument. A failure is logged and reported in an error box
            /// owned by this form. It is not rethrown.
            /// </summary>
            private void GetAndViewPsrString(System.ComponentModel.BackgroundWorker worker, System.ComponentModel.DoWorkEventArgs e, object[] obj)
            {
                try
                {
                    Program.RunAsAdmin("GetPsrString", dataInfo, string.Empty);
                }
                catch (Exception ex)
                {
                    Log.Exception("Generating and Viewing Platform Service Record string", ex);
                    MessageManager.ShowErrorMessage(this, Properties.Resources.GET_PSR_STRING_ERROR_MESSAGE, null);
                }
            }

            private void SavePsrRaw(System.ComponentModel.BackgroundWorker worker, System.ComponentModel.DoWorkEventArgs e, object[] obj)
            {
                try
                {
                    // obj[0] must be a string; it is passed unchanged as the argument of the
                    // elevated "SavePsrRaw" operation. A missing element or a non-string value
                    // lands in the catch below, like any other failure.
                    string arg = (string)obj[0];
                    Program.RunAsAdmin("SavePsrRaw", dataInfo, arg);
                }
                catch (Exception ex)
                {
                    Log.Exception("Saving Platform Service Record raw data", ex);
                    MessageManager.ShowErrorMessage(this, Properties.Resources.SAVE_PSR_RAW_ERROR_MESSAGE, null);
                }
            }

            private void btnNetworkDetails_Click(object sender, EventArgs e)
            {
                toolTipIMSS.Hide(btnNetworkDetails);
                bool chVProIsEnabled, chKVMIsEnabled;
                int keyCode;
                int chNTWProtocol, chCOMSProtocol;
                // The user's current, unapplied AMT-tab choices (vPro and KVM checkboxes, hotkey
                // code and the two protocol selections) are captured before the modal dialog and
                // written back by LoadUserInput after it closes.
                SaveUserInput(out chVProIsEnabled, out chKVMIsEnabled, out keyCode, out chCOMSProtocol, out chNTWProtocol);
                if (_AMTNetworkInformation == null)
                {
                    _AMTNetworkInformation = new AMTNetworkInformation(ref dataInfo, ref guiStrings);
                    _AMTNetworkInformation.Owner = this;
                    _AMTNetworkInformation.RightToLeftLayout = this.RightToLeftLayout;
                    _AMTNetworkInformation.RightToLeft = this.RightToLeft;
                }
                // A background data load is started, then the dialog is shown modally. The dialog
                // is disposed and the field is nulled after every showing, so each click builds a
                // new dialog that takes this form's current right-to-left settings.
                LoadDataInBackgroundWorker();
                _AMTNetworkInformation.ShowDialog();
                _AMTNetworkInformation.Dispose();
                _AMTNetworkInformation = null;
                LoadUserInput(chVProIsEnabled, chKVMIsEnabled, keyCode, chCOMSProtocol, chNTWProtocol);

            }


            /* Help between tab window */
            private void CreateHelpForm()
            {
                // The help form is created once and reused. Later calls keep the existing
                // instance, and its right-to-left settings are the ones in effect when it was
                // first created.
                if (helpForm != null)
                {
                    return;
                }
                helpForm = new HelpForm(ref dataInfo, ref guiStrings);
                helpForm.RightToLeftLayout = this.RightToLeftLayout;
                helpForm.RightToLeft = this.RightToLeft;
            }

            private void timer_CILAConnectionClicked_Tick(object sender, EventArgs e)
            {
                Log.Verbose("timer_CILAConnectionClicked_Tick");
                try
                {
                    // Clearing _isCILAMessageSent makes setCILAButton stop showing the
                    // message-sent caption. The following refresh recomputes the button from the
                    // current connection state.
                    _isCILAMessageSent = false;
                    UpdateFCFH_UI_Wrapper();
                }
                catch (Exception ex)
                {
                    Log.Exception("timer_CILAConnectionClicked_Tick", ex);
                }
            }

            private void btnKVMChangeHotkey_Click(object sender, System.EventArgs e)
            {
                toolTipIMSS.Hide(btnChangeHotkey);
                if (_KVMHotkeyModification == null)
                {
                    // Unlike the network-details dialog, this dialog is kept and reused after it
                    // closes. Its current-shortcut label is reset from dataInfo before every
                    // showing.
                    _KVMHotkeyModification = new KVMHotkeyModification(ref dataInfo, ref guiStrings)
                    {
                        RightToLeftLayout = this.RightToLeftLayout,
                        RightToLeft = this.RightToLeft,
                    };
                }
                _KVMHotkeyModification.lblCurrentShortcutValue.Text = HotKeyToString(dataInfo.generalInformation.Kvm.KeyInfo, ref guiStrings);
                DialogResult result;
                if ((result = _KVMHotkeyModification.ShowDialog(dataInfo.generalInformation.Kvm.KeyInfo, StopSessions, info =>
                {
                    // Callback passed to the dialog: it stores the chosen modifiers and key as two
                    // DWORD values under the current user's registry setting key.
                    RegistryManger.SetDWordRegistryValue("KVMHotkeyModifiers",
                                                         (uint)info.KeyModifiers,
                                                         Definitions.RegistryType.CurrentUser,
                                                         "Software\\Intel\\PIcon\\Setting");
                    RegistryManger.SetDWordRegistryValue("KVMHotkey",
                                                         (uint)info.HotKey,
                                                         Definitions.RegistryType.CurrentUser,
                                                         "Software\\Intel\\PIcon\\Setting");
                })) == DialogResult.OK)
                {
                    // The hotkey label is updated only on OK, as the tab's prefix text followed by
                    // the dialog's shortcut label text.
                    lblHotKey.Text = guiStrings._AMTTab.lblHotKey +
                        _KVMHotkeyModification.lblCurrentShortcutValue.Text;
                }

            }

            private void ApplyControlsStyle()
            {
                PreventControlDisapearing();
            }

            /// <summary>
            /// RS4 OS upgrade fix: when RS3 is upgraded to RS4 the tab page background colors behave differently,
            /// so the visual style back color of the tab pages is turned off.
            /// </summary>
            public void PreventControlDisapearing()
            {

                try
                {
                    foreach (TabPage tp in tabMainContainer.TabPages)
                    {
                        // Turning off the visual-style background makes each page paint its own
                        // BackColor. If an exception occurs, it is logged and any pages after the
                        // failing one keep their previous setting.
                        tp.UseVisualStyleBackColor = false;

                    }
                }
                catch (Exception ex)
                {
                    Log.Exception("PreventControlDisapearing", ex);
                }


            }

           

            private void GetTechnicalHelp()
            {
                Log.Verbose("GetTechnicalHelp Invoked");
                toolTipIMSS.Hide(btnFCFHRequest);
                try
                {
                    // Dispatch on connection type. With a direct connection, CIRA is used only
                    // when the local MPS CIRA policy is Disabled; otherwise CILA is used. VPN and
                    // outside-enterprise connections always go through CIRA. Unknown goes to the
                    // user-initiated connection path.
                    switch (dataInfo._AMTInfo.AMTConnectionType)
                    {
                        case EAMTConnectionType.AMT_NETWORK_CONNECTION_DIRECT:
                            if (dataInfo._AMTInfo.IsLocalMpsCIRAPolicyConfigured == EEnabledStatus.Disabled)
                            {
                                CIRAConnBtnClicked();
                            }
                            else
                            {
                                CILAConnBtnClicked();
                            }
                            break;

                        case EAMTConnectionType.AMT_NETWORK_CONNECTION_VPN:
                        case EAMTConnectionType.AMT_NETWORK_CONNECTION_OUTSIDE_ENTERPRISE:
                            CIRAConnBtnClicked();
                            break;

                        case EAMTConnectionType.AMT_NETWORK_CONNECTION_UNKNOWN:
                            UnknownConnectionBtnClicked();
                            Log.Verbose("the user clicked Fast Call For Help while connection status is AMT_NETWORK_CONNECTION_UNKNOWN.");
                            break;

                        default:
                            Log.Error("the user clicked Fast Call For Help while connection status is not in the enum list.");
                            break;
                    }
                }
                catch (Exception)
                {
                    // Any exception from the handlers is swallowed after the cursor is reset to
                    // the default, so the click never propagates an error.
                    this.Cursor = System.Windows.Forms.Cursors.Default;
                }
            }
            
            private void btnRemoteAccessRequest_Click(object sender, EventArgs e)
            {
                GetTechnicalHelp();
            }

            private void CILAConnBtnClicked()
            {
                Log.Verbose("CILAConnBtnClicked");
                if (timer_CILAConnectionClicked.Enabled)
                {
                    // The click timer is stopped first so that, if OPENCILA is queued below, Start
                    // begins a new full interval. When that interval elapses, the tick clears the
                    // message-sent state.
                    timer_CILAConnectionClicked.Stop();
                }
                switch (dataInfo._AMTInfo.RemoteAccessConnectionStatus)
                {
                    case Definitions.ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTED:
                    case Definitions.ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_DISCONNECTED:
                        // Connected and Disconnected are handled alike. Closing is chosen only
                        // when canCILADisconnect holds and no message is pending; otherwise
                        // OPENCILA is queued. The state and flags are changed only when the worker
                        // accepts the action.
                        if (canCILADisconnect() && !_isCILAMessageSent)
                        {
                            if (ExecuteActionInBackgroundWorker(BackgroundWorkerActions.CLOSECIRA))
                            {
                                // Clearing the wireless-session flag makes canCILADisconnect false
                                // on the next click, so that click opens again instead of closing.
                                _isFCFHWirelessSession = false;
                                dataInfo._AMTInfo.RemoteAccessConnectionStatus = Definitions.ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_DISCONNECTING;
                                UpdateFCFH_UI_Wrapper();
                            }
                        }
                        else
                        {
                            if (ExecuteActionInBackgroundWorker(BackgroundWorkerActions.OPENCILA))
                            {
                                timer_CILAConnectionClicked.Start();
                                // Setting the flag here is what lets a later click take the
                                // disconnect branch above, if the wireless link conditions in
                                // canCILADisconnect also hold.
                                _isFCFHWirelessSession = true;
                            }
                        }
                        break;

                    case Definitions.ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTING:
                        Log.Warning("in CILAConnBtnClicked, dataInfo._AMTInfo.RemoteAccessConnectionStatus has inavlid value : REMOTE_ACCESS_CONNECTION_STATUS_CONNECTING");
                        break;

                    case Definitions.ERemoteAccessConnectionStatus.INFORMATION_UNAVAILABLE:
                        break;

                    default:
                        Log.Warning("in CILAConnBtnClicked, dataInfo._AMTInfo.RemoteAccessConnectionStatus has inavlid value");
                        break;
                }
            }
            private void CIRAConnBtnClicked()
            {
                Log.Verbose("CIRAConnBtnClicked");

                // CIRA toggle driven by the current status and trigger. Connecting or Connected
                // reached through a timer trigger is closed and the status moves to Canceling or
                // Disconnecting. A user-initiated Connecting or Connected re-queues OPENCIRA and
                // marks the trigger as user-initiated. The UI is refreshed at the end in every
                // case, even if the worker refused the action.
                switch (dataInfo._AMTInfo.RemoteAccessConnectionStatus)
                {
                    // User wants to connect to CIRA - we didn't start any action
                    case Definitions.ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_DISCONNECTED:
                        if (ExecuteActionInBackgroundWorker(BackgroundWorkerActions.OPENCIRA))
                        {
                            timer_CIRA.Start();
                            _lastConnectionTrigger = Definitions.EAMTConnectionTrigger.REMOTE_ACCESS_CONNECTION_TRIGGER_USER_INITIATED;
                            Log.Verbose("timer_CIRA.Start() Interval=" + timer_CIRA.Interval);
                            dataInfo._AMTInfo.RemoteAccessConnectionStatus = Definitions.ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTING;
                        }
                        break;
                    // User wants to cancel event triggered connection - timer already started and CIRA action started
                    case Definitions.ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTING:
                        if (dataInfo._AMTInfo.RemoteAccessTrigger == EAMTConnectionTrigger.REMOTE_ACCESS_CONNECTION_TRIGGER_TIMER)
                        {
                            if (ExecuteActionInBackgroundWorker(BackgroundWorkerActions.CLOSECIRA))
                            {
                                timer_CIRA.Stop();
                                Log.Verbose("timer_CIRA_.Stop() case REMOTE_ACCESS_CONNECTION_STATUS_CONNECTING");
                                // Stopping timer_CIRA before starting timer_CIRA_disconnect means
                                // that, after a cancel, only the disconnect timer keeps running.
                                timer_CIRA_disconnect.Start();
                                dataInfo._AMTInfo.RemoteAccessConnectionStatus = Definitions.ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CANCELING;
                            }
                        }
                        else
                        {
                            if (ExecuteActionInBackgroundWorker(BackgroundWorkerActions.OPENCIRA))
                            {
                                // timer_CIRA is restarted only if it is not already running, so an
                                // ongoing interval is not reset.
                                if (!timer_CIRA.Enabled)
                                {
                                    timer_CIRA.Start();
                                    Log.Verbose("timer_CIRA.Start() Interval=" + timer_CIRA.Interval);
                                }
                                _lastConnectionTrigger = Definitions.EAMTConnectionTrigger.REMOTE_ACCESS_CONNECTION_TRIGGER_USER_INITIATED;
                                dataInfo._AMTInfo.RemoteAccessTrigger = Definitions.EAMTConnectionTrigger.REMOTE_ACCESS_CONNECTION_TRIGGER_USER_INITIATED;
                            }
                        }
                        break;
                    // User wants to disconnect to CIRA - CIRA already connected
                    case Definitions.ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTED:
                        if (dataInfo._AMTInfo.RemoteAccessTrigger == EAMTConnectionTrigger.REMOTE_ACCESS_CONNECTION_TRIGGER_TIMER)
                        {
                            if (ExecuteActionInBackgroundWorker(BackgroundWorkerActions.CLOSECIRA))
                            {
                                timer_CIRA_disconnect.Start();
                                dataInfo._AMTInfo.RemoteAccessConnectionStatus = Definitions.ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_DISCONNECTING;
                            }
                        }
                        else
                        {
                            if (ExecuteActionInBackgroundWorker(BackgroundWorkerActions.OPENCIRA))
                            {
                                timer_CIRA.Start();
                                Log.Verbose("timer_CIRA.Start() Interval=" + timer_CIRA.Interval);
                                _lastConnectionTrigger = Definitions.EAMTConnectionTrigger.REMOTE_ACCESS_CONNECTION_TRIGGER_USER_INITIATED;
                                dataInfo._AMTInfo.RemoteAccessConnectionStatus = Definitions.ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTING;
                                dataInfo._AMTInfo.RemoteAccessTrigger = Definitions.EAMTConnectionTrigger.REMOTE_ACCESS_CONNECTION_TRIGGER_USER_INITIATED;
                            }
                        }
                        break;
                    // Shouldn't happen...
                    case Definitions.ERemoteAccessConnectionStatus.INFORMATION_UNAVAILABLE:
                        Log.Warning("in CIRAConnBtnClicked, user clicked CIRA btn while INFORMATION_UNAVAILABLE");
                        break;
                    default:
                        Log.Warning("in CIRAConnBtnClicked, dataInfo._AMTInfo.RemoteAccessConnectionStatus has inavlid value");
                        break;
                }
                UpdateFCFH_UI_Wrapper();
            }

            private void UnknownConnectionBtnClicked()
            {
                // Disconnected starts a user-initiated connection. Connected or Connecting through
                // a timer trigger is cancelled. A user-initiated Connected or Connecting goes to
                // doInitiateConnection, which itself cancels if a connection was already started.
                // Any other status is only logged.
                switch (dataInfo._AMTInfo.RemoteAccessConnectionStatus)
                {
                    case Definitions.ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_DISCONNECTED:
                        doInitiateConnection();
                        break;
                    case Definitions.ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTED:
                    case Definitions.ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTING:
                        if (dataInfo._AMTInfo.RemoteAccessTrigger == EAMTConnectionTrigger.REMOTE_ACCESS_CONNECTION_TRIGGER_TIMER)
                        {
                            cancelInitiateConnection();
                        }
                        else
                        {
                            doInitiateConnection();
                        }
                        break;
                    default:
                        Log.Warning("in UnknownConnectionBtnClicked, dataInfo._AMTInfo.RemoteAccessConnectionStatus has inavlid value");
                        break;
                }
            }

            private void doInitiateConnection()
            {
                Log.Verbose("doInitiateConnection");
                // This acts as a toggle: a second call while a connection is under way cancels it
                // instead of starting another.
                if (InitiateConnectionStarted)
                {
                    cancelInitiateConnection();
                    return;
                }
                if (ExecuteActionInBackgroundWorker(BackgroundWorkerActions.INITCONNECTION))
                {
                    // The flag is set before the UI refresh so that UpdateFCFH_UI also runs
                    // UpdateFCFH_UI_InitConnection and shows the connecting captions.
                    InitiateConnectionStarted = true;
                    dataInfo._AMTInfo.RemoteAccessConnectionStatus = Definitions.ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTING;
                    UpdateFCFH_UI_Wrapper();
                }
            }

            private void cancelInitiateConnection()
            {
                try
                {
                    // The steps run in a fixed order. The worker is asked to cancel and the timer
                    // is stopped. The flag is cleared before the UI refresh, so UpdateFCFH_UI
                    // skips the init-connection captions. The status becomes Canceling unless it
                    // is already Disconnected. The connection is then closed and the disconnect
                    // timer started. If any step throws, the rest are skipped and only a log entry
                    // is written.
                    backgroundWorker_btnCIRA.CancelAsync();
                    timer_CIRA.Stop();
                    InitiateConnectionStarted = false;
                    if (dataInfo._AMTInfo.RemoteAccessConnectionStatus != Definitions.ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_DISCONNECTED)
                    {
                        dataInfo._AMTInfo.RemoteAccessConnectionStatus = Definitions.ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CANCELING;
                    }
                    UpdateFCFH_UI_Wrapper();
                    DataProvider.CloseUserInitiatedConnection();
                    timer_CIRA_disconnect.Start();
                }
                catch (Exception ex)
                {
                    Log.Exception("cancelInitiateConnection", ex);
                }
            }

            private bool isGuestUser()
            {
                //using user groups - more accurate way of verifying guest user
                WindowsPrincipal w1 = new WindowsPrincipal(WindowsIdentity.GetCurrent());
                // A user counts as a guest if any token group's SID ends in the relative id 514.
                // For example, "S-1-5-21-x-y-z-514" split on '-' gives "514" as its last part.
                // Otherwise the built-in Guest role check on the principal decides.
                var groups = WindowsIdentity.GetCurrent().Groups;
                if (groups != null)
                {
                    foreach (var grp in groups)
                    {
                        var sid_parts = grp.ToString().Split('-');
                        var rid = sid_parts[sid_parts.Length - 1];
                        if (rid == "514")
                        {
                            Log.Verbose("RID: 514");
                            return true;
                        }
                    }
                }
                return w1.IsInRole(WindowsBuiltInRole.Guest);
            }

            private bool isLinkProtectionOn()
            {
                Log.Verbose($"isLinkProtectionOn {dataInfo.networkInformation.wirelessInfo.Protection} ");
                // Only the PASSIVE and HIGH wireless protection levels count as on; any other
                // value returns false.
                return dataInfo.networkInformation.wirelessInfo.Protection == EWLANProtection.PASSIVE || dataInfo.networkInformation.wirelessInfo.Protection == EWLANProtection.HIGH;
            }
            private bool canCILADisconnect()
            {
                Log.Verbose($"canCILADisconnect {_isFCFHWirelessSession} {dataInfo.networkInformation.wirelessInfo.Control} {dataInfo.networkInformation.wirelessInfo.LinkStatus} {dataInfo.networkInformation.wiredInfo.LinkStatus}");
                // All five conditions must hold. This form must have started the wireless FCFH
                // session, link protection must be on, the wireless link must be controlled by ME
                // and up, and the wired link must be down. For example, plugging in a cable sets
                // the wired link up and makes this false.
                return _isFCFHWirelessSession &&
                        isLinkProtectionOn() &&
                         dataInfo.networkInformation.wirelessInfo.Control == EWLANControl.ME &&
                         dataInfo.networkInformation.wirelessInfo.LinkStatus == ELinkStatus.LINK_UP &&
                         dataInfo.networkInformation.wiredInfo.LinkStatus == ELinkStatus.LINK_DOWN;
            }
            private bool isFCFHEnabled()
            {
                // Three preconditions are checked first, and each one alone disables FCFH: CIRA
                // not Enabled, a guest user, or provisioning not in the POST state.
                if (dataInfo._AMTInfo.ISCIRAEnabled != EEnabledStatus.Enabled)
                    return false;

                if (isGuestUser())
                    return false;
                if (dataInfo._AMTInfo.AMTProvisionProgress != EAMT_PROVISIONING_PROGRESS.PROVISIONING_STATE_POST)
                    return false;

                // After those checks, FCFH is enabled when any one of four cases holds. First,
                // outside-enterprise or VPN with IsCIRAPolicyConfigured Disabled. Second, direct
                // with CILA not configured or canCILADisconnect true. Third, unknown type with
                // wireless Enabled equal to "1" and either HOST control or a started initiated
                // connection. Fourth, direct with the local MPS CIRA policy Disabled.
                if ((((dataInfo._AMTInfo.AMTConnectionType == EAMTConnectionType.AMT_NETWORK_CONNECTION_OUTSIDE_ENTERPRISE ||
                       dataInfo._AMTInfo.AMTConnectionType == EAMTConnectionType.AMT_NETWORK_CONNECTION_VPN) && dataInfo._AMTInfo.IsCIRAPolicyConfigured == EEnabledStatus.Disabled) ||
                      (dataInfo._AMTInfo.AMTConnectionType == EAMTConnectionType.AMT_NETWORK_CONNECTION_DIRECT &&
                       ((dataInfo._AMTInfo.ISCILAConfigured == EEnabledStatus.Disabled) || (canCILADisconnect())))) ||
                      ((dataInfo._AMTInfo.AMTConnectionType == EAMTConnectionType.AMT_NETWORK_CONNECTION_UNKNOWN) && (dataInfo.networkInformation.wirelessInfo.Enabled == "1"
                       && (dataInfo.networkInformation.wirelessInfo.Control == EWLANControl.HOST || InitiateConnectionStarted))) ||
                      ((dataInfo._AMTInfo.AMTConnectionType == EAMTConnectionType.AMT_NETWORK_CONNECTION_DIRECT) && (dataInfo._AMTInfo.IsLocalMpsCIRAPolicyConfigured == EEnabledStatus.Disabled)))
                    return true;
                return false;
            }

            private void checkFCFHEnabled()
            {
                int FWVersion = 0;
                // The first two characters of the firmware version are parsed as the major number;
                // "16.0.x" gives 16. If parsing fails, TryParse leaves 0, so a StdMgt SKU then
                // counts as below 16 and FCFH is disabled.
                int.TryParse(dataInfo.commonServicesInfo.FWVersion.Substring(0, 2), out FWVersion);
                
                // The feature flag and the button flag always get the same value here. Later steps
                // in UpdateFCFH_UI, such as UpdateFCFH_UI_InitConnection, may still clear the
                // button flag alone.
                if (isFCFHEnabled() && !(dataInfo.generalInformation.AMTSKU == EAMTSKU.StdMgt && FWVersion < 16))
                {
                    _isFCFHEnabled = true;
                    _isBtnFCFHEnabled = true;
                }
                else
                {
                    _isFCFHEnabled = false;
                    _isBtnFCFHEnabled = false;
                }
               

                // The hotkey flag comes only from the registry setting and does not depend on the
                // checks above.
                _isFCFHHotKeyEnabled = dataInfo.generalInformation.CiraCila.EnabledInRegistry;

                Log.Verbose($"checkFCFHEnabled {_isFCFHEnabled} {_isBtnFCFHEnabled} {_isFCFHHotKeyEnabled}");
            }

            private void assignFCFHPic()
            {
                // Any value other than the three known ones shows the same N/A picture as
                // INFORMATION_UNAVAILABLE and is logged as a warning.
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

            private void UpdateFCFH_UI_Wrapper()
            {
                // Invoke is synchronous, so a caller on a timer or worker thread waits until the
                // UI update has finished on the UI thread.
                if (this.InvokeRequired)
                {
                    this.Invoke((MethodInvoker)UpdateFCFH_UI);
                }
                else
                {
                    UpdateFCFH_UI();
                }
            }

            private void UpdateFCFH_UI()
            {
                try
                {
                    // The order matters. The flags are computed first, then the connection-state
                    // step, then the init-connection step, which may override the button flag and
                    // captions. The picture and EnableCIRAControls come last so they see the final
                    // values. If an exception occurs, it is logged and the remaining steps are
                    // skipped.
                    checkFCFHEnabled();         // update  _isFCFHEnabled   and  _isBtnFCFHEnabled     variable 
                    UpdateFCFH_UI_ByState();     // Update _picFCFHConnectionValue variable
                    if (InitiateConnectionStarted)
                    {
                        UpdateFCFH_UI_InitConnection();
                    }
                    lblFCFHConnectionStatusCaption.Text = guiStrings._AMTTab.lblRemoteAccess;
                    assignFCFHPic();            // reasigning the assignFCFHPic
                    EnableCIRAControls();
                }
                catch (Exception ex)
                {
                    Log.Exception("UpdateFCFH_UI", ex);
                }
            }
            private void UpdateFCFH_UI_NA()
            {
                // Puts the FCFH area into the not-available state. It sets the captions right
                // away; the button flag and picture value only take effect once assignFCFHPic and
                // EnableCIRAControls run.
                lblFCFHConnectionStatusValue.Text = guiStrings._AMTTab.lblFCFHNA;
                btnFCFHRequest.Text = guiStrings._AMTTab.btnFCFHRequestSupport;
                lblFCFHConnectionStatusDescription.Text = guiStrings._AMTTab.lblFCFHNA;
                _isBtnFCFHEnabled = false;
                _picFCFHConnectionValue = EConnectionStatus.INFORMATION_UNAVAILABLE;
            }
            private void setCILAButton()
            {
                // Caption priority: the message-sent text wins. After it comes the disconnect text
                // when a CILA wireless session can be closed or a CIRA session runs with an
                // internal MPS. The request text is the fallback.
                if (_isCILAMessageSent)
                {
                    btnFCFHRequest.Text = guiStrings._AMTTab.btnCILAConMessageSent;
                }
                else
                {
                    if (canCILADisconnect() || isCIRAWithInternalMPS())
                    {
                        btnFCFHRequest.Text = guiStrings._AMTTab.btnFCFHDisconnect;
                    }
                    else
                    {
                        btnFCFHRequest.Text = guiStrings._AMTTab.btnFCFHRequestSupport;
                    }
                }
            }
            private bool isCIRAWithInternalMPS()
            {
                Log.Verbose($"isCIRAWithInternalMPS {_isFCFHWirelessSession} {dataInfo._AMTInfo.AMTConnectionType} {dataInfo._AMTInfo.RemoteAccessConnectionStatus} {dataInfo._AMTInfo.IsLocalMpsCIRAPolicyConfigured}");
                // True only for a session this form marked as wireless, on a direct connection,
                // currently Connected, with the local MPS CIRA policy Disabled.
                return _isFCFHWirelessSession && 
                        dataInfo._AMTInfo.AMTConnectionType == EAMTConnectionType.AMT_NETWORK_CONNECTION_DIRECT &&
                        dataInfo._AMTInfo.RemoteAccessConnectionStatus == Definitions.ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTED &&
                        dataInfo._AMTInfo.IsLocalMpsCIRAPolicyConfigured == EEnabledStatus.Disabled;

            }

            private void UpdateFCFH_UI_InitConnection()
            {
                Log.Verbose($"UpdateFCFH_UI_InitConnection {dataInfo._AMTInfo.AMTConnectionType} {dataInfo._AMTInfo.RemoteAccessConnectionStatus}");
                // On a direct connection where the local MPS CIRA policy is not Disabled, the
                // button is disabled and the CILA-connected caption is shown. The cancel and
                // connecting captions below are then skipped.
                if ((dataInfo._AMTInfo.AMTConnectionType == EAMTConnectionType.AMT_NETWORK_CONNECTION_DIRECT) &&
                           (dataInfo._AMTInfo.IsLocalMpsCIRAPolicyConfigured != EEnabledStatus.Disabled))
                {
                    _isBtnFCFHEnabled = false;
                    lblFCFHConnectionStatusValue.Text = guiStrings._AMTTab.lblFCFHConnectedCILA;
                    return;
                }
                // While Canceling, the captions are left as the earlier steps set them. In every
                // other status, the button offers Cancel and the status reads connecting.
                if (dataInfo._AMTInfo.RemoteAccessConnectionStatus != Definitions.ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CANCELING)
                {
                    btnFCFHRequest.Text = guiStrings._AMTTab.btnFCFHCancel;
                    lblFCFHConnectionStatusValue.Text = guiStrings._AMTTab.lblFCFHConnecting;
                }
            }
        }
    }
}
