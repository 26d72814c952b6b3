/*
 * Handles alerts from LMS on the main form and builds the form when it loads. Each alert goes
 * through LMSAlertEventHandler. It first calls LMSAlertGUIChanges to set labels and icons on the
 * UI thread. It then rereads parts of the shared dataInfo through DataProvider, depending on the
 * alert type, and stores the event as dataInfo.lastEvent with a localized copy in guiStrings.
 * After that it may show a balloon and the reboot dialog, then refreshes the data and the tray
 * icon. MainForm_Load keeps the form hidden while data is loaded and the tabs are filled from
 * guiStrings and dataInfo, then shows it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using System.Management;
using Microsoft.Win32;
using System.Threading;
using System.Runtime.InteropServices;

using AMT_SW_GUI;
using PrivacyIconClientGui.Common;
using static PrivacyIconClientGui.Common.Definitions;
using PrivacyIconClientGui.DAL;
using PrivacyIconClientGui.BL;
using System.Security.Principal;
using PrivacyIconClientGui.Properties;

using System.ServiceProcess;

namespace PrivacyIconClientGui.Forms
{
    public sealed partial class MainForm : Form
    {
        /// <summary>
        /// Updates the GUI controls according to the event received from LMS.
        /// </summary>
        private void LMSAlertGUIChanges(object sender, LMSAlertArgs e)
        {
            // Needs to change only GUI !!!
            Log.Verbose("LMSAlertGUIChanges");
            // LMS alerts can arrive on a worker thread. Invoke re-runs this method on the form's
            // thread and waits for it, and the return stops the control updates from running a
            // second time on the calling thread.
            if (InvokeRequired)
            {
                Invoke(new LMSAlertDelegate(LMSAlertGUIChanges), new object[] { sender, e });
                return;
            }

            // AlertId is an int cast to EEventType, so values with no case fall to default and
            // change nothing. Each session case writes the same text to guiStrings._AMTTab and to
            // the visible label, so the tab shows the right text when it is later reloaded from
            // guiStrings.
            switch ((EEventType)e.AlertId)
            {
                // IDER state
                case EEventType.IDER_STARTED:
                    guiStrings._AMTTab.lblIDERSessionStatus = Resources.SESSION_CONNECTED;
                    this.lblIDERsessionStatusValue.Text = Resources.SESSION_CONNECTED;
                    this.picIDERSessionStatusIcon.Image = Resources.icon_connected;
                    // Only the STARTED cases enable the stop button; the FINISHED cases leave its
                    // state as it is.
                    this.btnStopSessions.Enabled = true;
                        break;
                case EEventType.IDER_FINISHED:
                    guiStrings._AMTTab.lblIDERSessionStatus = Resources.SESSION_DISCONNECTED;
                    this.lblIDERsessionStatusValue.Text = Resources.SESSION_DISCONNECTED;
                    this.picIDERSessionStatusIcon.Image = Resources.icon_disconnected;
                    break;

                // SOL state
                case EEventType.SOL_STARTED:
                    guiStrings._AMTTab.lblSOLSessionsStatus = Resources.SESSION_CONNECTED;
                    Program.mainForm.lblSOLSessionsStatusValue.Text = Resources.SESSION_CONNECTED;
                    Program.mainForm.picSOLSessionStatusIcon.Image = Resources.icon_connected;
                    this.btnStopSessions.Enabled = true;
                        break;
                case EEventType.SOL_FINISHED:
                    guiStrings._AMTTab.lblSOLSessionsStatus = Resources.SESSION_DISCONNECTED;
                    this.lblSOLSessionsStatusValue.Text = Resources.SESSION_DISCONNECTED;
                    this.picSOLSessionStatusIcon.Image = Resources.icon_disconnected;
                    break;

                // KVM state
                case EEventType.KVM_SESSION_STARTED:
                    guiStrings._AMTTab.lblKVMConnStatusValue = Resources.SESSION_CONNECTED;
                    this.lblKVMSessionStatusValue.Text = Resources.SESSION_CONNECTED;
                    this.picKVMSessionStatusIcon.Image = Resources.icon_connected;
                    this.btnStopSessions.Enabled = true;
                    break;
                case EEventType.KVM_SESSION_FINISHED:
                    guiStrings._AMTTab.lblKVMConnStatusValue = Resources.SESSION_DISCONNECTED;
                    this.lblKVMSessionStatusValue.Text = Resources.SESSION_DISCONNECTED;
                    this.picKVMSessionStatusIcon.Image = Resources.icon_disconnected;
                    this.cbUCLanguages.Enabled = true; //This button was disabled during the KVM session.
                    break;

                // WLAN Link Protection
                case EEventType.WLAN_CONTROL_ON_PASSIVE:
                    // The warning table stays visible from WLAN_CONTROL_ON_PASSIVE until
                    // WLAN_CONTROL_OFF; LMSAlertEventHandler also rereads the WLAN link info for
                    // both events.
                    this.tblLinkProtectionWarning.Visible = true;
                    break;

                case EEventType.WLAN_CONTROL_OFF:
                    this.tblLinkProtectionWarning.Visible = false;
                    break;
                // User Consent Timeout (In order check if button should become active)
                case EEventType.USER_CONSENT_TIMEOUT_FINISHED:
                    // Once the user consent timeout ends, the language selector can be used again.
                    this.cbUCLanguages.Enabled = true;
                    
                    break;
                //PFWU events:
                case EEventType.EVENT_PARTIAL_FWU_BEGIN:
                    dataInfo.generalInformation.PFwUprogress = 0; //Reset PFWU progress indication
                    // The language selector stays locked while a PFWU runs; each END and
                    // MISSING_IMAGE case below enables it again.
                    if (cbUCLanguages.Enabled)
                        cbUCLanguages.Enabled = false;
                    break;
                // The three language outcomes (success, failure and missing image) are handled
                // alike: the selector is unlocked and enable_UC_Apply is cleared.
                case EEventType.EVENT_PARTIAL_FWU_END_SUCCESS_LANG:
                case EEventType.EVENT_PARTIAL_FWU_END_FAILURE_LANG:
                case EEventType.EVENT_PARTIAL_FWU_MISSING_IMAGE_LANG:
                    this.enable_UC_Apply = false; //We don't want to Apply the language again
                    this.cbUCLanguages.Enabled = true;
                    break;
                case EEventType.EVENT_PARTIAL_FWU_END_SUCCESS_WLAN:
                case EEventType.EVENT_PARTIAL_FWU_END_FAILURE_WLAN:
                    this.cbUCLanguages.Enabled = true;
                    // Either WLAN outcome sets dataInfo.MEexists. INFORMATION_AVAILABLE in
                    // LMSAlertEventHandler checks this flag before it reads provisioning and KVM
                    // data.
                    if (!dataInfo.MEexists)
                    {
                        Log.Verbose("Setting ME exists after PFWU end");
                        dataInfo.MEexists = true;
                    }
                    break;
                case EEventType.EVENT_PARTIAL_FWU_MISSING_IMAGE_WLAN:
                    this.cbUCLanguages.Enabled = true;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// All the receiving events are handled in this function,
        /// It gets event from LMS and then activate the relevant functions that need to be done. 
        /// </summary>
        private void LMSAlertEventHandler(object sender, LMSAlertArgs e)
        {
            // The GUI changes run first, so labels and icons change on the UI thread before the
            // data reads and notifications below.
            LMSAlertGUIChanges(sender, e);
            Log.Verbose("LMSAlertEventHandler");
            
            
            // refresh decides whether RefreshData runs near the end. The KVM_SESSION_FINISHED and
            // WLAN cases clear it because they read the data they need themselves.
            bool refresh = true;

           
            // An AlertId of 0 sets up toast notifications. IsToastSupported gates loading the
            // assembly, and the balloon callbacks are registered only when ToastSupported is true.
            // The case then sets updateExtendedDisplayData.
            if (e.AlertId == 0)
            {
                if (ToastNotificationManager.IsToastSupported())
                {
                    ToastNotificationManager.LoadAssembly();
                    
                }

                if (ToastNotificationManager.ToastSupported)
                {
                    // Create and register callback functions
                    ToastNotificationManager.SetCallbacks(new ToastNotificationManager.ToastCallback(notifyIcon_BalloonTipClicked),
                                        new ToastNotificationManager.ToastCallback(notifyIcon_BalloonTipClosed),
                                        new ToastNotificationManager.ToastCallback(notifyIcon_BalloonTipFailed));
                }
            
                updateExtendedDisplayData = true;
            }
       
            

                


            try
            {
                // The current setting is saved here and restored after the balloons are shown, so
                // controls can be touched from this thread in between.
                bool crossThreadChecks = Control.CheckForIllegalCrossThreadCalls;
                Control.CheckForIllegalCrossThreadCalls = false;             
                //Please be careful, this function execute a number of method according to the type of the event


                switch ((EEventType)e.AlertId)
                {
                    // The display-settings handler is attached by KVM_ENABLED and
                    // INFORMATION_AVAILABLE and detached by UNPROVISIONED, KVM_DISABLED and
                    // INFORMATION_UNAVAILABLE. Removing it through a new delegate works because
                    // delegates compare by target and method.
                    case EEventType.UNPROVISIONED:
                    case EEventType.KVM_DISABLED:
                        SystemEvents.DisplaySettingsChanged -= new EventHandler(SystemEventsDisplaySettingsChanged);
                        break;
                    case EEventType.KVM_ENABLED:
                        SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEventsDisplaySettingsChanged);
                        UpdateKVMData();
                        break;
                    case EEventType.KVM_SCREEN_SETTING_UPDATE:
                        UpdateKVMData();
                        break;
                    case EEventType.SOL_FINISHED:
                    case EEventType.IDER_FINISHED:
                        // When SOL or IDER ends, the redirection and UC data are reread before the
                        // KVM control is marked as not in a session.
                        DataProvider.GetRedirectionData(ref dataInfo);
                        DataProvider.GetUCData(ref dataInfo);

                        SetKVMControlSessionStarted(false);
                        break;
                    case EEventType.KVM_SESSION_STARTED:
                        // Session start saves the user's mouse settings and applies the session
                        // values; KVM_SESSION_FINISHED restores them.
                        UpdateMouseSettings(true);
                        break;
                    case EEventType.KVM_SESSION_FINISHED:
                        refresh = false;
                        
                        // Only KVM and UC data are reread here, and refresh was cleared, so the
                        // full RefreshData is skipped for this event.
                        DataProvider.GetKVMData(ref dataInfo);
                        DataProvider.GetUCData(ref dataInfo);
                        UpdateMouseSettings(false);    
                        
                        SetKVMControlSessionStarted(false);
                        break;

                    case EEventType.CIRA_CONNECTED:
                        // Once CIRA connects, the connect timer is no longer needed.
                        timer_CIRA.Stop();
                        Log.Verbose("timer_CIRA_.Stop()");
                        break;
                    case EEventType.CIRA_DISCONNECTED:
                        timer_CIRA_disconnect.Stop();
                        // After a disconnect the network info is read again. If the status is
                        // still CONNECTING, timer_CIRA restarts and the trigger is kept in
                        // _lastConnectionTrigger. The log line runs in either case.
                        DataProvider.GetNetworkConnectionInfo(ref dataInfo);
                        if (dataInfo._AMTInfo.RemoteAccessConnectionStatus == ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTING)
                        {
                            timer_CIRA.Start();
                            _lastConnectionTrigger = dataInfo._AMTInfo.RemoteAccessTrigger;
                        }                        
                        Log.Verbose("timer_CIRA_.Start() Interval=" + timer_CIRA.Interval.ToString());
                        break;
                    case EEventType.NETWORK_CHANGED:
                        // The network information object is refreshed only if it exists and
                        // reports itself accessible.
                        if (_AMTNetworkInformation != null && _AMTNetworkInformation.IsAccessible)
                        {
                            _AMTNetworkInformation.RefreshData();
                        }
                        break;
                    
                    case EEventType.WLAN_CONTROL_ON_PASSIVE:
                        refresh = false;
                        DataProvider.GetWLANLinkInfo(ref dataInfo);
                        break;
                    case EEventType.WLAN_CONTROL_OFF:
                        refresh = false;
                        DataProvider.GetWLANLinkInfo(ref dataInfo);
                        break;
                    case EEventType.INFORMATION_UNAVAILABLE:
                        // INFORMATION_UNAVAILABLE and LMS_IS_STOPPED both clear SubscriptionOk and
                        // fill dataInfo with unavailable values; only INFORMATION_UNAVAILABLE also
                        // detaches the display handler.
                        dataInfo.SubscriptionOk = false;
                        DataProvider.SetInfoUnavailableValues(ref dataInfo);
                        SystemEvents.DisplaySettingsChanged -= new EventHandler(SystemEventsDisplaySettingsChanged);
                        break;

                    case EEventType.INFORMATION_AVAILABLE:
                        
                        dataInfo.SubscriptionOk = true;
                        // Provisioning and KVM data are read only when ME exists. The display
                        // handler is attached and KVM data updated only when provisioning is in
                        // the POST state and KVM is enabled.
                        if (dataInfo.MEexists)
                        {
                            DataProvider.GetAMTProvisionStateProgress(ref dataInfo);
                            DataProvider.GetKVMData(ref dataInfo);
                            if (dataInfo._AMTInfo.AMTProvisionProgress == EAMT_PROVISIONING_PROGRESS.PROVISIONING_STATE_POST &&
                                dataInfo._KVM.KVMEnabled == EEnabledStatus.Enabled)
                            {
                                SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEventsDisplaySettingsChanged);
                                UpdateKVMData();
                            }
                        }
                        
                        break;

                    case EEventType.LMS_IS_STOPPED:
                        dataInfo.SubscriptionOk = false;
                        DataProvider.SetInfoUnavailableValues(ref dataInfo);
                        break;

                    case EEventType.HECI_DISABLED:
                        dataInfo.SubscriptionOk = false;
                        // HECI_DISABLED also clears MEexists, which blocks the reads in
                        // INFORMATION_AVAILABLE until HECI_ENABLED or a WLAN PFWU end sets it
                        // again.
                        dataInfo.MEexists = false;
                        DataProvider.SetInfoUnavailableValues(ref dataInfo);
                        break;
                    case EEventType.HECI_ENABLED:
                        // No data is read here; refresh stays true, so RefreshData below picks up
                        // the new state.
                        dataInfo.SubscriptionOk = true;
                        dataInfo.MEexists = true;
                        break;

                    default:
                        break;

                }

                // The thread's UI culture is set first so that the localized event text built
                // below follows guiStrings.CultureInfo.
                Thread.CurrentThread.CurrentUICulture = guiStrings.CultureInfo;
                EventData evData = new EventData((EEventType)e.AlertId, e.dateTime, true);
                // modifyEventIfNeeded may replace the event through ref before it is stored as
                // lastEvent and localized; each queued balloon below gets the same treatment.
                modifyEventIfNeeded(ref evData);

                dataInfo.lastEvent = evData;

                EventDataLocalized evDataToBeLocalized = new EventDataLocalized(evData);

                // The localized copy is filled from dataInfo and guiStrings and kept in
                // guiStrings.lastEventLocalized; its BalloonTipText is the text shown in the
                // balloon.
                DataInfoDataAccessLayer.SetEventDataLocalizedStr(ref evDataToBeLocalized, ref dataInfo, ref guiStrings);
                guiStrings.lastEventLocalized = evDataToBeLocalized;

                // The balloon and the reboot prompt for this event appear only when the user has
                // notifications turned on. ShowRebootDialog moves itself to the UI thread if
                // needed.
                if (dataInfo.generalInformation.ShowUserNotification)
                {
                    if (InvokeRequired)
                    {
                        Invoke(new ShowNotificationDelegate(notificationBalloon.ShowNotification), evData, guiStrings.lastEventLocalized.BalloonTipText);
                    }
                    else
                    {
                        notificationBalloon.ShowNotification(evData, guiStrings.lastEventLocalized.BalloonTipText);
                    }

                    if (evData.EventType == EEventType.EVENT_PROVISIONED_REBOOT_REQUIRED)
                    {
                        ShowRebootDialog(RebootDialogReason.ProvisionedRebootRequired);
                    }
                }

                if (refresh)
                {
                    RefreshData();
                }

                // NETWORK_CHANGED also shows the queued balloons from BalloonsToShow. Each is
                // modified and localized the same way, and EVENT_PROVISIONED_REBOOT_REQUIRED also
                // opens the reboot dialog.
                if (e.AlertId == (int)EEventType.NETWORK_CHANGED)   // this is when we refresh all
                {
                    List<EventData> eventsToShop;
                    dataInfoBL.dataInfoDAL.BalloonsToShow(out eventsToShop);

                    foreach (EventData eventToShow in eventsToShop)
                    {
                        EventData eventData = eventToShow;
                        modifyEventIfNeeded(ref eventData);

                        string balloonText;
                        dataInfoBL.dataInfoDAL.LocalizeBalloonString(eventData, out balloonText);

                        notificationBalloon.ShowNotification(eventData, balloonText);

                        if (eventData.EventType == EEventType.EVENT_PROVISIONED_REBOOT_REQUIRED)
                        {
                            ShowRebootDialog(RebootDialogReason.ProvisionedRebootRequired);
                        }
                    }
                }
                Control.CheckForIllegalCrossThreadCalls = crossThreadChecks;

                // The tray icon is updated last so it reflects the state after RefreshData.
                UpdateNotificationIcon();

            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so a failing alert does not reach the
                // code that raised the event.
                Log.Exception("LMSAlertEventHandler", ex);
            }
        }

        /// <summary>
        /// Open the existing instance of the UI, Show and bring to the front.
        /// </summary>
        public void ShowExistingInstance()
        {
            // Setting Minimized and then Normal brings a minimized window back to its normal size
            // before OpenGUI(true) runs.
            WindowState = FormWindowState.Minimized;
            WindowState = FormWindowState.Normal; 
            OpenGUI(true);
        }

        /// <summary>
        /// Selects which set of title and label resources ShowRebootDialog uses.
        /// </summary>
        private enum RebootDialogReason
        {
            ProvisionedRebootRequired,
            WlanPfuMeasuredBoot
        }

        /// <summary>
        /// Asks whether to reboot, using texts chosen by reason. Without reboot privileges the
        /// dialog only informs, with an OK button. With privileges it offers Yes/No, No is the
        /// default, and Yes calls NativeMethods.Reboot; if that fails an error message is shown.
        /// </summary>
        private void ShowRebootDialog(RebootDialogReason reason)
        {
            // Called from alert handlers that may run off the UI thread; Invoke re-runs it on the
            // form's thread so the dialog has a valid owner.
            if(InvokeRequired)
            {
                Invoke(new ShowRebootDialogDelegate(ShowRebootDialog), reason);
                return;
            }

            int lastError = 0;

            string rebootDialogTitle;
            string rebootDialogNormalLabel;
            string rebootDialogImpossibleLabel;

            switch (reason)
            {
                case RebootDialogReason.ProvisionedRebootRequired:
                    rebootDialogTitle = Resources.REBOOT_DIALOG_TITLE;
                    rebootDialogNormalLabel = Resources.REBOOT_DIALOG_LABEL;
                    rebootDialogImpossibleLabel = Resources.REBOOT_DIALOG_IMPOSSIBLE_LABEL;
                    break;

                case RebootDialogReason.WlanPfuMeasuredBoot:
                    rebootDialogTitle = Resources.REBOOT_WLAN_PFU_DIALOG_TITLE;
                    rebootDialogNormalLabel = Resources.REBOOT_WLAN_PFU_DIALOG_LABEL;
                    rebootDialogImpossibleLabel = Resources.REBOOT_WLAN_PFU_DIALOG_IMPOSSIBLE_LABEL;
                    break;

                default:
                    // The default branch cannot be reached with the two enum members, but C#
                    // definite assignment needs the three strings set on every path.
                    rebootDialogTitle = string.Empty;
                    rebootDialogNormalLabel = string.Empty;
                    rebootDialogImpossibleLabel = string.Empty;
                    break;
            }

            // GetRebootPrivileges returns false and fills lastError when it fails; the result
            // decides the text, the buttons and whether a reboot is attempted.
            bool rebootPriviliges = NativeMethods.GetRebootPrivileges(out lastError);
            
            string rebootDialogText;
            MessageBoxButtons rebootPossibleButtons;
            DialogResult rebootPossibleDefaultResult;

            if (rebootPriviliges == false)
            {
                rebootDialogText = rebootDialogImpossibleLabel;
                rebootPossibleButtons = MessageBoxButtons.OK;
                rebootPossibleDefaultResult = DialogResult.OK;
                Log.Warning("NativeMethods.GetRebootPrivileges failed with error " + lastError + "");
            }
            else
            {
                rebootDialogText = rebootDialogNormalLabel;
                rebootPossibleButtons = MessageBoxButtons.YesNo;
                rebootPossibleDefaultResult = DialogResult.No;
            }

            // The same four button labels are passed in both cases; the buttons and the default
            // result chosen above decide which dialog is shown.
            DialogResult result = MessageManager.ShowCustomMessage(this, rebootDialogText, rebootDialogTitle, MessageForm.MessageType.WARNING,
                rebootPossibleButtons,
                rebootPossibleDefaultResult,
                Resources.REBOOT_DIALOG_BUTTON_REBOOT_LABEL,
                Resources.REBOOT_DIALOG_BUTTON_NOREBOOT_LABEL,
                Resources.CANCEL,
                Resources.OK
            );

            Log.Verbose("Reboot dialog result was: " + result);

            // A reboot is tried only when privileges were granted and the user chose Yes; the
            // OK-only dialog cannot return Yes.
            if (rebootPriviliges && result == DialogResult.Yes)
            {
                if (NativeMethods.Reboot(out lastError) == false)
                {
                    Log.Warning("NativeMethods.Reboot failed with error " + lastError + "");
                    MessageManager.ShowErrorMessage(this, Resources.REBOOT_FAILED_MESSAGE, Resources.REBOOT_FAILED_DIALOG_TITLE);
                }
            }
        }

        /// <summary>
        /// On session start (true), the current ballistics and speed are saved as DWORDs under the
        /// user's settings key, then ballistics is turned off and the speed is set to 10. On
        /// finish, each value is restored only if it still holds the session value, and the saved
        /// values are deleted.
        /// </summary>
        private void UpdateMouseSettings(bool KVMSession)
        {
            try
            {
                if (KVMSession)
                {
                    uint balistics = Convert.ToUInt32(getMouseBalistics());
                    RegistryManger.SetDWordRegistryValue("MouseBalistics", balistics, RegistryType.CurrentUser, "Software\\Intel\\PIcon\\Setting");
                    setMouseBalistics(false);
               
                    uint currentSpeed = Convert.ToUInt32(getMouseSpeed());
                    RegistryManger.SetDWordRegistryValue("MouseSpeed", currentSpeed, RegistryType.CurrentUser, "Software\\Intel\\PIcon\\Setting");
                    // Example: with a speed of 14 before the session, 14 is saved and 10 is
                    // applied. At the end the speed is still 10, so it is set back to 14.
                    setMouseSpeed(10u);
                }
                else
                {
                    uint currentBalistic = Convert.ToUInt32(getMouseBalistics());
                    bool previousBalistic = getPreviousMouseBalistic();
                    // Ballistics is turned back on only when it is off now and was on before the
                    // session, so a user who had it off keeps it off.
                    if ((currentBalistic == 0) && (previousBalistic))
                    {
                        setMouseBalistics(true);
                    }

                    uint current_speed = Convert.ToUInt32(getMouseSpeed());
                    int prev_speed = getPreviousMouseSpeed();
                    // If the user changed the speed during the session, say to 12, the current
                    // value is not 10 and the user's choice is kept.
                    if (current_speed == 10u)
                    {
                        setMouseSpeed(Convert.ToUInt32(prev_speed));
                    }

                    // The saved values are deleted only after they have been read above, so the
                    // next session starts from fresh saved values.
                    RegistryManger.DeleteRegistryValue("MouseBalistics", RegistryType.CurrentUser, "Software\\Intel\\PIcon\\Setting");
                    RegistryManger.DeleteRegistryValue("MouseSpeed", RegistryType.CurrentUser, "Software\\Intel\\PIcon\\Setting");
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed; if a step fails, the mouse settings after it
                // are left unchanged.
                Log.Exception("UpdateMouseSettings", e);

            }

        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            Log.Verbose("MainForm_Load");
            // The form stays hidden with a wait cursor while data loads and the tabs are filled,
            // so the user does not see half-filled controls.
            this.Cursor = Cursors.WaitCursor;
            this.Hide();
            LoadDataInBackgroundWorker();
            DataInfoBusLogic.SetLayout(this);

            ApplyControlsStyle();
            LoadForm();

            this.Show();
            this.Cursor = Cursors.Default;            
            // Apply starts disabled and enable_UC_Apply false after all controls have been filled.
            this.btnApply.Enabled = false;
            this.enable_UC_Apply = false;

            // This runs after Show because a WinForms control reports Visible as false while its
            // form is hidden, which would make the captions look absent.
            SetServiceStatus();


            // showProvisionRebootDialogAfterLoad is read only after the form is shown, so the
            // dialog appears over a visible owner.
            if (showProvisionRebootDialogAfterLoad)
            {
                this.ShowRebootDialog(RebootDialogReason.ProvisionedRebootRequired);
            }
        }

        /// <summary>
        /// Sets the title, tray icon and context menu, fills each tab from guiStrings and dataInfo,
        /// limits the height, and applies the theme last so it covers the controls just filled.
        /// </summary>
        private void LoadForm()
        {
            
            this.Text = guiStrings.applicationInformation.ApplicationName;
            UpdateNotificationIcon();
            UpdateContextMenu();
            LoadGeneralTab();
            LoadAMTTab();
            LoadCommonSrvTab();
            LoadPsrTab();

            // When there is no primary screen, no maximum size is set. Otherwise the width stays
            // at its current value and the height is capped at the screen's working area.
            if (Screen.PrimaryScreen != null) 
                this.MaximumSize = new Size(Size.Width, Screen.PrimaryScreen.WorkingArea.Height);
            AMT_SW_GUI.ThemeManager.ApplyCurrentTheme();
        }

        private void SetServiceStatus()
        {
            // The information-unavailable text appears only when neither state caption is visible.
            txtInfoUnavailable.Visible = !lblAMTStateCaption.Visible && !lblLakeHoustonStateCaption.Visible;
        }

        /// <summary>
        /// addScrollWidth is true while the scrollbar width has not been added. Each branch flips
        /// it, so the width is added once when any of the three tabs shows a vertical scrollbar and
        /// removed once when none do. For example, with a 17-pixel scrollbar, the form and six
        /// containers grow by 17 and later shrink back by 17.
        /// </summary>
        private void UpdateScrollWidth()
        {

            if (tabGeneral.VerticalScroll.Visible || tabAMT.VerticalScroll.Visible || tabCommonSrv.VerticalScroll.Visible)
            { 
                if (addScrollWidth)
                {
                    addScrollWidth = false;
                    this.MinimumSize = this.MinimumSize + new Size(SystemInformation.VerticalScrollBarWidth, 0);             
                    this.mainPanel.MinimumSize += new Size(SystemInformation.VerticalScrollBarWidth, 0);
                    this.panelMainContainer.MinimumSize += new Size(SystemInformation.VerticalScrollBarWidth, 0);
                    this.tabMainContainer.MinimumSize += new Size(SystemInformation.VerticalScrollBarWidth, 0);
                    this.tabGeneral.MinimumSize +=  new Size(SystemInformation.VerticalScrollBarWidth, 0);
                    this.tabAMT.MinimumSize +=  new Size(SystemInformation.VerticalScrollBarWidth, 0);
                    this.tabCommonSrv.MinimumSize += new Size(SystemInformation.VerticalScrollBarWidth, 0);

                }
            
            }
            else
            {
                if (addScrollWidth == false)
                {
                    addScrollWidth = true;
                    this.MinimumSize = this.MinimumSize - new Size(SystemInformation.VerticalScrollBarWidth, 0);
                    this.mainPanel.MinimumSize -= new Size(SystemInformation.VerticalScrollBarWidth, 0);
                    this.panelMainContainer.MinimumSize -= new Size(SystemInformation.VerticalScrollBarWidth, 0);
                    this.tabMainContainer.MinimumSize -= new Size(SystemInformation.VerticalScrollBarWidth, 0);
                    this.tabGeneral.MinimumSize -= new Size(SystemInformation.VerticalScrollBarWidth, 0);
                    this.tabAMT.MinimumSize -= new Size(SystemInformation.VerticalScrollBarWidth, 0);
                    this.tabCommonSrv.MinimumSize -= new Size(SystemInformation.VerticalScrollBarWidth, 0);
                }    
            }
        }

        /// <summary>
        /// Load intel service status tab after they work in background. 
        /// </summary>
        private void LoadGeneralTab()
        {
            try
            {
                // Texts come from guiStrings, while the two checkboxes take their state from
                // dataInfo.generalInformation.
                tabGeneral.Text = guiStrings.generalTab.TabGeneralName;
                this.txtIntelServiceExplain.Text = Resources.General1;

                this.GBEventHistory.Text = guiStrings.generalTab.GBEventHistory;
                this.GBServiceStatus.Text = guiStrings.generalTab.grpBoxServiceStatus;
                this.GBRequestAssistance.Text = guiStrings.generalTab.grpBoxAdvancedInformation;

                this.lblHeaderCaption.Text = guiStrings.generalTab.lblHeader;
                this.btnClose.Text = guiStrings.generalTab.btnClose;
                this.btnApply.Text = guiStrings.generalTab.btnApply;
                this.btnOK.Text = guiStrings.generalTab.btnOK;
                this.CBShowApplication.Text = guiStrings.generalTab.CBShowApplication;
                this.CBShowApplication.Checked = dataInfo.generalInformation.UserAppAutoStart;
                this.CBShowUserNotification.Checked = dataInfo.generalInformation.ShowUserNotification;
                this.CBShowUserNotification.Text = guiStrings.generalTab.notification_checkbox;
                this.lblEventHistoryAction.Text = guiStrings.generalTab.lblEventHistoryAction;
                this.llHelp.Text = guiStrings.generalTab.llHelp;
                this.m_picBoxQuestion.Text = guiStrings.generalTab.picBoxQuestion;

                //Update the general tab by "Intel AMT/ Lake Houston" state.
                lblAMTStateCaption.Text = guiStrings.generalTab.lblAMTStateCaption;
                lblAMTExplain.Text = guiStrings.generalTab.lblIntelAMTBold;
                lblAMTStateValue.Text = guiStrings.generalTab.lblAMTStateValue;

                txtInfoUnavailable.Text = Resources.INFORMATION_UNAVAILABLE;

                //Enabling/disabling "Lake Houston" state if the device detected.
                bool lakeHoustonExists = (dataInfo._LAKEHOUSTONInfo.State == EEnabledStatus.Enabled) || (dataInfo._LAKEHOUSTONInfo.State == EEnabledStatus.Disabled);
                // The device counts as present when its state is Enabled or Disabled; any other
                // state hides the caption, which SetServiceStatus then reads.
                lblLakeHoustonStateCaption.Visible = lakeHoustonExists;

                lblLakeHoustonStateCaption.Text = guiStrings.generalTab.lblLakeHoustonStateCaption;
                lblLakeHoustonStateCaption.Visible = lakeHoustonExists;
                lblLakeHoustonStateValue.Text = guiStrings.generalTab.lblLakeHoustonStateValue;

                // The event history grid is refilled and its selection cleared, so no row starts
                // out selected.
                FillEventHistoryGrid(clearSelection: true);

                // Each tooltip string goes through GetToolTipStr before being attached to its
                // control on toolTipIMSS.
                SetToolTipEx(toolTipIMSS, lblAMTStateCaption, GetToolTipStr(guiStrings.generalTab.AMT_SERVICE_STATUS_HELP));
                SetToolTipEx(toolTipIMSS, lblLakeHoustonStateCaption, GetToolTipStr(guiStrings.generalTab.LAKEHOUSTON_STATUS_HELP));                
                SetToolTipEx(toolTipIMSS, GBEventHistory, GetToolTipStr(guiStrings.generalTab.EVENT_HISTORY_HELP));
                SetToolTipEx(toolTipIMSS, CBShowUserNotification, GetToolTipStr(guiStrings.generalTab.USER_NOTIFICATION_CB_HELP));
                SetToolTipEx(toolTipIMSS, CBShowApplication, GetToolTipStr(guiStrings.generalTab.SHOW_APPLICATION_CB_HELP));

                DesktopBridge.Helpers helper = new DesktopBridge.Helpers();
                // The auto-start checkbox is hidden when IsRunningAsUwp returns true.
                CBShowApplication.Visible = !helper.IsRunningAsUwp();




            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed; controls set before the failure keep their
                // new text and the rest keep their earlier text.
                Log.Exception("LoadGeneralTab", e);
            }
        }
    }
}
