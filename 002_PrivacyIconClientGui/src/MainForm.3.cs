/*
 * Handles the alerts the local service raises and fills the General tab when the main form first
 * loads. LMSAlertEventHandler is the entry point for each alert. It first lets LMSAlertGUIChanges
 * update the session labels and controls on the UI thread, then records and localizes the event
 * and shows a notification. Next it refetches only the data that event affects, or falls back to a
 * full RefreshData, and finally updates the tray icon. A KVM session start or end also saves or
 * restores the user's mouse settings through UpdateMouseSettings. MainForm_Load builds the form
 * while it is hidden, then shows it and sets the service-status banner from which explanation
 * texts ended up visible.
 */
using AMT_SW_GUI;
using AMTcomInterfaceLib;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Management;
using System.Resources;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using PrivacyIconClientGui.BL;
using PrivacyIconClientGui.Common;
using PrivacyIconClientGui.DAL;
using PrivacyIconClientGui.Properties;
using Timer = System.Timers.Timer;

namespace PrivacyIconClientGui
{
    public sealed partial class MainForm : Form
    {
        /// <summary>
        /// Reflects a single alert in the visible controls. When called off the UI thread it
        /// re-enters itself through a synchronous Invoke, so the caller continues only after the
        /// controls are updated. Alert ids with no case here change nothing.
        /// </summary>
        private void LMSAlertGUIChanges(object sender, LMSAlertArgs e)
        {
            Log.Verbose("LMSAlertGUIChanges");
            if (InvokeRequired)
            {
                Invoke(new LMSAlertDelegate(LMSAlertGUIChanges), new[] { sender, e });
                return;
            }
            // Each session case writes the status string twice: once to the cached copy in
            // guiStrings._AMTTab and once to the label, so both hold the same text.
            switch ((Definitions.EEventType)e.AlertId)
            {
                case Definitions.EEventType.SOL_STARTED:
                    {
                        guiStrings._AMTTab.lblSOLSessionsStatus = Resources.SESSION_CONNECTED;
                        Program.mainForm.lblSOLSessionsStatus.Text = Resources.SESSION_CONNECTED;
                        Program.mainForm.picSOLConnectionIcon.Image = Resources.connected;
                        // Any session start enables the stop button. None of the finish cases
                        // disable it again.
                        btnStopSessions.Enabled = true;
                        break;
                    }
                case Definitions.EEventType.SOL_FINISHED:
                    {
                        guiStrings._AMTTab.lblSOLSessionsStatus = Resources.SESSION_DISCONNECTED;
                        lblSOLSessionsStatus.Text = Resources.SESSION_DISCONNECTED;
                        picSOLConnectionIcon.Image = Resources.not_connected;
                        break;
                    }
                case Definitions.EEventType.IDER_STARTED:
                    {
                        guiStrings._AMTTab.lblIDERSessionStatus = Resources.SESSION_CONNECTED;
                        lblIDERsessionStatus.Text = Resources.SESSION_CONNECTED;
                        picIDERConnectionIcon.Image = Resources.connected;
                        btnStopSessions.Enabled = true;
                        break;
                    }

                case Definitions.EEventType.IDER_FINISHED:
                    {
                        guiStrings._AMTTab.lblIDERSessionStatus = Resources.SESSION_DISCONNECTED;
                        lblIDERsessionStatus.Text = Resources.SESSION_DISCONNECTED;
                        picIDERConnectionIcon.Image = Resources.not_connected;
                        break;
                    }
                case Definitions.EEventType.KVM_SESSION_STARTED:
                    {
                        guiStrings._AMTTab.lblKVMConnStatusValue = Resources.SESSION_CONNECTED;
                        lblKVMConnStatusValue.Text = Resources.SESSION_CONNECTED;
                        picKVMConnectionIcon.Image = Resources.connected;
                        btnStopSessions.Enabled = true;
                        break;
                    }
                case Definitions.EEventType.KVM_SESSION_FINISHED:
                    {
                        guiStrings._AMTTab.lblKVMConnStatusValue = Resources.SESSION_DISCONNECTED;
                        lblKVMConnStatusValue.Text = Resources.SESSION_DISCONNECTED;
                        picKVMConnectionIcon.Image = Resources.not_connected;
                        // The language combo is enabled again once a KVM session ends.
                        cbUCLanguages.Enabled = true;
                        break;
                    }
                case Definitions.EEventType.WLAN_CONTROL_ON_PASSIVE:
                    {
                        tblLinkProtectionWarning.Visible = true;
                        break;
                    }
                case Definitions.EEventType.WLAN_CONTROL_OFF:
                    {
                        tblLinkProtectionWarning.Visible = false;
                        break;
                    }
                case Definitions.EEventType.USER_CONSENT_TIMEOUT_FINISHED:
                    {
                        cbUCLanguages.Enabled = true;
                        break;
                    }
                case Definitions.EEventType.EVENT_PARTIAL_FWU_BEGIN:
                    {
                        // Progress starts again from zero for each partial update, and the
                        // language combo stays disabled until one of the end or missing-image
                        // cases below enables it again.
                        dataInfo.generalInformation.pFWUprogress = 0;
                        if(cbUCLanguages.Enabled)
                            cbUCLanguages.Enabled = false;
                        break;
                    }
                case Definitions.EEventType.EVENT_PARTIAL_FWU_END_FAILURE_LANG:
                case Definitions.EEventType.EVENT_PARTIAL_FWU_END_SUCCESS_LANG:
                case Definitions.EEventType.EVENT_PARTIAL_FWU_MISSING_IMAGE_LANG:
                    {
                        // Each language update outcome, whether success, failure or missing image,
                        // clears the pending UC apply flag and enables the combo again.
                        this.enable_UC_Apply = false;
                        cbUCLanguages.Enabled = true;
                        break;
                    }
                case Definitions.EEventType.EVENT_PARTIAL_FWU_END_FAILURE_WLAN:
                case Definitions.EEventType.EVENT_PARTIAL_FWU_END_SUCCESS_WLAN:
                    {
                        cbUCLanguages.Enabled = true;
                        // A completed wireless update sets MEexists to true, so data reads that
                        // depend on it, such as the INFORMATION_AVAILABLE branch of the main
                        // handler, run again.
                        if (!dataInfo.MEexists)
                        {
                            Log.Verbose("Setting ME exists after PFWU end");
                            dataInfo.MEexists = true;
                        }
                        break;
                    }
                case Definitions.EEventType.EVENT_PARTIAL_FWU_MISSING_IMAGE_WLAN:
                    {
                        cbUCLanguages.Enabled = true;
                        break;
                    }

            }
        }
        /// <summary>
        /// Main dispatcher for service alerts, taking the steps in a fixed order. It updates the
        /// controls, sets the UI culture, stores and localizes the event, and may show a balloon.
        /// It then runs the per-event data update and either a targeted data fetch or a full
        /// RefreshData. Queued balloons follow, and the tray icon is updated last. Any exception
        /// after the balloon step is logged and swallowed, so one bad alert does not stop later
        /// alerts from being handled.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502", Justification="Will refactor code in the future.")]
        private void LMSAlertEventHandler(object sender, LMSAlertArgs e)
        {
            // When DisabledByOEM is set, alert ids 48 through 51 are dropped before any control,
            // data or notification changes.
            if (dataInfo.atInfo.DisabledByOEM)
                if (e.AlertId == 48 || e.AlertId == 49 || e.AlertId == 50 || e.AlertId == 51)
                    return;

            // The controls are updated first. LMSAlertGUIChanges marshals itself to the UI thread,
            // so this call is safe from the service callback thread.
            LMSAlertGUIChanges(sender, e);

            Log.Verbose("LMSAlertEventHandler");

            bool refreshData = true;
            // Only alert id 0 sets up toast support: it loads the toast assembly if toasts are
            // supported, registers the balloon click, close and fail callbacks, and marks the
            // extended display data for update.
            if (e.AlertId == 0)
            {
                if (ToastNotificationManager.IsToastSupported())
                    ToastNotificationManager.LoadAssembly();

                if (ToastNotificationManager.ToastSupported)
                    ToastNotificationManager.SetCallbacks(notifyIcon_BalloonTipClicked, notifyIcon_BalloonTipClosed, notifyIcon_BalloonTipFailed);
                updateExtendedDisplayData = true;
            }           

            // Sets the culture on the calling thread so that resource lookups during localization
            // below use the language chosen in guiStrings rather than the thread's default.
            Thread.CurrentThread.CurrentUICulture = guiStrings.CultureInfo;

            EventData eventData = new EventData((Definitions.EEventType)e.AlertId, e.dateTime, true);

            // The raw event is kept in dataInfo.lastEvent, and its localized form in
            // guiStrings.lastEventLocalized. The notification below reads the balloon text from
            // that localized copy.
            dataInfo.lastEvent = eventData;
            
            var eventDataLocalized =                new EventDataLocalized(eventData);
            DataInfoDataAccessLayer.SetEventDataLocalizedStr(ref eventDataLocalized, ref dataInfo, ref guiStrings);
            guiStrings.lastEventLocalized = eventDataLocalized;

            // A balloon appears only while the user has notifications turned on, and never for
            // AT_DISABLED.
            if (dataInfo.generalInformation.ShowUserNotification && eventData.EventType != Definitions.EEventType.AT_DISABLED)
            {
                notificationBalloon.ShowNotification(eventData, guiStrings.lastEventLocalized.BalloonTipText);
            }
           
            try
            {
                // The current cross-thread check setting is saved here and written back after the
                // switch, the full refresh and the queued balloons have run.
                var cc = Control.CheckForIllegalCrossThreadCalls;
                Control.CheckForIllegalCrossThreadCalls = false;
  
                // Stays true when an event needs a full RefreshData. Cases that fetch exactly the
                // data they need set refreshData to false to skip the full reload.
                switch ((Definitions.EEventType)e.AlertId)
                {
                    case Definitions.EEventType.UNPROVISIONED:
                        {
                            // Starts the reload timer and drops the display-settings subscription.
                            // Removing a handler that is not attached is a no-op, so this is
                            // harmless if KVM was never enabled.
                            timer_UNPROVISIONED_ReloadData_.Start();
                            SystemEvents.DisplaySettingsChanged -= SystemEventsDisplaySettingsChanged;
                            Log.Verbose("timer_UNPROVISIONED_ReloadData_.Start()");
                       
                            break;
                        }
                    case Definitions.EEventType.KVM_ENABLED:
                        {
                            // While KVM is enabled, display changes call
                            // SystemEventsDisplaySettingsChanged. UpdateKVMData then pushes the
                            // current screen data right away.
                            SystemEvents.DisplaySettingsChanged += SystemEventsDisplaySettingsChanged;
                            UpdateKVMData();
                            break;
                            
                        }
                    case Definitions.EEventType.KVM_SCREEN_SETTING_UPDATE:
                        {
                            UpdateKVMData();

                            break;
                        }
                    case Definitions.EEventType.KVM_DISABLED:
                        {
                            SystemEvents.DisplaySettingsChanged -= SystemEventsDisplaySettingsChanged;
                            break;
                        }
                        
                    case Definitions.EEventType.SOL_FINISHED:
                        {
                            
                            refreshData = false;
                            // A serial or disk redirection session ending only needs the
                            // redirection and user consent data again, plus the KVM control
                            // session flag cleared.
                            DataProvider.GetRedirectionData(ref dataInfo);
                            DataProvider.GetUCData(ref dataInfo);
                            SetKVMControlSessionStarted(false);
                            break;
                        }
                    case Definitions.EEventType.IDER_FINISHED:
                        {
                            
                            refreshData = false;
                            DataProvider.GetRedirectionData(ref dataInfo);
                            DataProvider.GetUCData(ref dataInfo);
                            SetKVMControlSessionStarted(false);
                            break;
                        }
                    case Definitions.EEventType.KVM_SESSION_STARTED:
                        {
                            // Saves the user's mouse settings and applies the values used during
                            // remote control. UpdateMouseSettings(false) in the finish case
                            // reverses this.
                            UpdateMouseSettings(true);
                            break;
                        }
                    case Definitions.EEventType.KVM_SESSION_FINISHED:
                        {
                            refreshData = false;
                            // KVM and user consent data are refetched instead of a full refresh.
                            // The mouse settings are then restored, and the control session flag
                            // is cleared.
                            DataProvider.GetKVMData(ref dataInfo);
                            DataProvider.GetUCData(ref dataInfo);
                            UpdateMouseSettings(false);
                            SetKVMControlSessionStarted(false);
                            break;
                        }
                    case Definitions.EEventType.CIRA_CONNECTED:
                    {
                        // The connection succeeded, so the retry timer started by
                        // CIRA_DISCONNECTED is stopped.
                        timer_CIRA_.Stop();
                        Log.Verbose("timer_CIRA_.Stop()");
                        break;
                    }
                    case Definitions.EEventType.CIRA_DISCONNECTED:
                    {
                        // The disconnect timer stops, and the connection status is read again. The
                        // retry timer starts only if the status is still CONNECTING, and the
                        // trigger that started the attempt is saved in _lastConnectionTrigger. The
                        // log line below runs in both outcomes.
                        timer_CIRA_disconnect_.Stop();
                        DataProvider.GetNetworkConnectionInfo(ref dataInfo);
                        if (dataInfo._AMTInfo.RemoteAccessConnectionStatus ==
                            Definitions.ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTING)
                        {
                            timer_CIRA_.Start();
                            _lastConnectionTrigger = dataInfo._AMTInfo.RemoteAccessTrigger;
                        }
                        Log.Verbose("timer_CIRA_.Start() Interval=" + timer_CIRA_.Interval);
                        break;
                    }
                    case Definitions.EEventType.NETWORK_CHANGED:
                    {
                        // The network information window is refreshed only if it exists and
                        // IsAccessible reports it can be updated. Otherwise the alert only leads
                        // to the full refresh.
                        if (_AMTNetworkInformation != null && _AMTNetworkInformation.IsAccessible)
                        {
                            _AMTNetworkInformation.RefreshData();
                        }
                        break;
                    }
                    case Definitions.EEventType.WLAN_CONTROL_ON_PASSIVE:
                    {
                        refreshData = false;
                        // Both wireless control changes refetch only the wireless link
                        // information. The warning banner was already shown or hidden in
                        // LMSAlertGUIChanges.
                        DataProvider.GetWLANLinkInfo(ref dataInfo);
                        break;
                    }
                    case Definitions.EEventType.WLAN_CONTROL_OFF:
                    {
                        refreshData = false;
                        DataProvider.GetWLANLinkInfo(ref dataInfo);
                        break;
                    }
                    case Definitions.EEventType.INFORMATION_UNAVAILABLE:
                        {
                            // Marks the subscription as lost and resets the shown values to their
                            // unavailable state. Display tracking also stops, so KVM screen
                            // updates are no longer pushed.
                            dataInfo.SubscriptionOk = false;

                            DataProvider.SetInfoUnavailableValues(ref dataInfo);

                            SystemEvents.DisplaySettingsChanged -= SystemEventsDisplaySettingsChanged;

                            break;
                        }
                    case Definitions.EEventType.INFORMATION_AVAILABLE:
                        {
                            // Provisioning progress and KVM data are read only when MEexists is
                            // true. Display tracking resumes only when provisioning is at
                            // PROVISIONING_STATE_POST and KVM is enabled, the same condition the
                            // KVM_ENABLED path assumes.
                            dataInfo.SubscriptionOk = true;

                            // verify current provisioning stage
                            if (dataInfo.MEexists)
                            {
                                DataProvider.GetAMTProvisionStateProgress(ref dataInfo);
                                DataProvider.GetKVMData(ref dataInfo);
                                if ((dataInfo._AMTInfo.AMTProvisionProgress ==
                                     Definitions.EAMT_PROVISIONING_PROGRESS.PROVISIONING_STATE_POST) &&
                                    dataInfo._KVM.KVMEnabled == Definitions.EEnabledStatus.Enabled)
                                {
                                    SystemEvents.DisplaySettingsChanged += SystemEventsDisplaySettingsChanged;
                                    UpdateKVMData();
                                }
                            }

                            break;
                        }
                    case Definitions.EEventType.LMS_IS_STOPPED:
                        {
                            // Treated like INFORMATION_UNAVAILABLE, but the display-settings
                            // subscription is left as it is.
                            dataInfo.SubscriptionOk = false;
                            DataProvider.SetInfoUnavailableValues(ref dataInfo);

                            break;
                        }
                    case Definitions.EEventType.HECI_DISABLED:
                        {
                            // Unlike LMS_IS_STOPPED, this also clears MEexists, so a later
                            // INFORMATION_AVAILABLE skips the provisioning and KVM reads until
                            // HECI_ENABLED or a completed wireless update sets the flag again.
                            dataInfo.SubscriptionOk = false;
                            dataInfo.MEexists = false;
                            DataProvider.SetInfoUnavailableValues(ref dataInfo);
                            break;
                        }
                    case Definitions.EEventType.HECI_ENABLED:
                        {
                            dataInfo.SubscriptionOk = true;
                            dataInfo.MEexists = true;
                            break;
                        }
                    case Definitions.EEventType.AT_DISABLED:
                        {
                            dataInfo.SubscriptionOk = true;
                            break;
                        }
                    case Definitions.EEventType.AT_ENROLLED:
                        {
                            dataInfo.SubscriptionOk = true;
                            break;
                        }
                    case Definitions.EEventType.AT_NOT_ENROLLED:
                        {
                            dataInfo.SubscriptionOk = true;
                            break;
                        }
                    case Definitions.EEventType.AT_STOLEN:
                        {
                            dataInfo.SubscriptionOk = true;
                            break;
                        }

                    // These events need no specific handling and only lead to the full refresh
                    // below.
                    case Definitions.EEventType.SOL_STARTED:
                    case Definitions.EEventType.IDER_STARTED:
                    case Definitions.EEventType.KVM_CLOSE_CONTENT_MSG:
                    case Definitions.EEventType.KVM_SESSION_INITIATE_REQ:
                    case Definitions.EEventType.COMMON_SERVICES_ENABLED:
                    case Definitions.EEventType.COMMON_SERVICES_DISABLED:
                    case Definitions.EEventType.LMS_ALIVE:
                    case Definitions.EEventType.BIOS_PAUSED:
                    case Definitions.EEventType.POWER_POLICY_CHANGED:
                    case Definitions.EEventType.KVM_FW_TOOK_CONTROL:
                    case Definitions.EEventType.KVM_FW_TAKE_CONTROL_TIMEOUT:
                    case Definitions.EEventType.KVM_SECURIY_IO_CONFIG_CHANGED:
                    case Definitions.EEventType.CCK_ENABLE:
                    case Definitions.EEventType.CCK_DISABLE:
                    case Definitions.EEventType.SUBSCRIPTION_LOST:
                    case Definitions.EEventType.LMS_RESUMED:
                    case Definitions.EEventType.USER_CONSENT_GRANTED:
                    case Definitions.EEventType.USER_CONSENT_TIMEOUT_FINISHED:
                    case Definitions.EEventType.WLAN_PREFERENCE_HOST:
                    case Definitions.EEventType.WLAN_PREFERENCE_ME:
                    case Definitions.EEventType.WLAN_CONTROL_HOST:
                    case Definitions.EEventType.WLAN_CONTROL_ME:
                    case Definitions.EEventType.USER_CONSENT_REQUESTED:
                    case Definitions.EEventType.USER_CONSENT_TIMEOUT_STARTED:
                    case Definitions.EEventType.WLAN_CONTROL_ON_HIGH:
                        break;
                        
                }

                // Runs after the switch so the refresh sees the SubscriptionOk and MEexists values
                // set above.
                if (refreshData)
                {
                    RefreshData();
                }

                

                // For alert id 45, the pending notifications come from the data layer. Each is
                // localized on its own and shown as its own balloon, in list order.
                if (e.AlertId == 45)
                {
                    List<EventData> pBalloonsToShow;
                    dataInfoBL.dataInfoDAL.BalloonsToShow(out pBalloonsToShow);
                    foreach (var e1 in pBalloonsToShow)
                    {
                        string toolTipText;
                        dataInfoBL.dataInfoDAL.LocalizeBalloonString(e1, out toolTipText);
                        notificationBalloon.ShowNotification(e1,toolTipText);
                    }
                }
                Control.CheckForIllegalCrossThreadCalls = cc;

                // The tray icon is updated last, after all data changes for this alert.
                UpdateNotificationIcon();                
            }
            catch (Exception ex)
            {
                Log.Exception("LMSAlertEventHandler", ex);
            }
           
        }
       
        /// <summary>
        /// Saves or restores the user's mouse ballistics and speed around a KVM session. Both saved
        /// values live as DWORDs under the current user's PIcon settings key. On any exception the
        /// error is logged, and whatever steps already ran stay in effect.
        /// </summary>
        private void UpdateMouseSettings(bool KVMSession)
        {
            try
            {
                if (KVMSession)
                {
                    // Start branch: each current value is written to the registry before it is
                    // overwritten, so the finish branch can put it back. Ballistics is then turned
                    // off and the speed set to 10.
                    var registryMouseBalistics = Convert.ToUInt32(getMouseBalistics());
                    RegistryManger.SetDWordRegistryValue("MouseBalistics", registryMouseBalistics, Definitions.RegistryType.CurrentUser, "Software\\Intel\\PIcon\\Setting");
                    setMouseBalistics(false);

                    var registryMouseSpeed = Convert.ToUInt32(getMouseSpeed());
                    RegistryManger.SetDWordRegistryValue("MouseSpeed", registryMouseSpeed, Definitions.RegistryType.CurrentUser, "Software\\Intel\\PIcon\\Setting");
                    setMouseSpeed(10);
                    
                }
                else
                {
                    // Finish branch: each setting is restored only if the value read now still
                    // equals what the start branch set (ballistics 0, speed 10). A value the user
                    // changed during the session is therefore kept.
                    var registryMouseBalistics = Convert.ToUInt32(getMouseBalistics());
                    var prevMouseBalistic = getPreviousMouseBalistic();
                    if (registryMouseBalistics == 0 && prevMouseBalistic)
                    {
                        setMouseBalistics(true);
                    }

                    var registryMouseSpeed = Convert.ToUInt32(getMouseSpeed());
                    
                    var prevMouseSpeed = getPreviousMouseSpeed();

                    // For example, if the speed was 6 before the session and is still 10 now, it
                    // goes back to 6. If the user set it to 12 meanwhile, it stays at 12.
                    if (registryMouseSpeed == 10)
                        setMouseSpeed(Convert.ToUInt32(prevMouseSpeed));

                    // The saved values are deleted in both cases, so a later session end without a
                    // matching start finds nothing to restore.
                    RegistryManger.DeleteRegistryValue("MouseBalistics", Definitions.RegistryType.CurrentUser, "Software\\Intel\\PIcon\\Setting");
                    RegistryManger.DeleteRegistryValue("MouseSpeed", Definitions.RegistryType.CurrentUser, "Software\\Intel\\PIcon\\Setting");
                
                }
            }
            catch (Exception ex)
            {
                Log.Exception("UpdateMouseSettings",ex);
            }
        }

        /// <summary>
        /// Builds the form while it is hidden, behind a wait cursor. Data is loaded before layout
        /// and styling, and LoadForm fills the controls from that data before Show.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            Log.Verbose("MainForm_Load");
            Cursor = Cursors.WaitCursor;
            Hide();
            LoadDataInBackgroundWorker();
            setLogo();
            DataInfoBusLogic.SetLayout(this);
            ApplyControlsStyle();
            LoadForm();
            Show();
            
            Cursor = Cursors.Default;
            // Apply starts disabled, and the UC apply flag is cleared, so loading the controls
            // does not count as a pending change.
            btnApply.Enabled = false;
            this.enable_UC_Apply = false;
            // Called after Show because Control.Visible reads false for any control whose form is
            // hidden. Before Show, all three texts would appear hidden.
            SetServiceStatus();
        }

        /// <summary>
        /// Fills the title, tray icon, context menu and every tab from guiStrings and dataInfo,
        /// then sizes the form.
        /// </summary>
        private void LoadForm()
        {
            Text = guiStrings.applicationInformation.ApplicationName;
            UpdateNotificationIcon();
            UpdateContextMenu();
            LoadGeneralTab();
            LoadAMTTab();
            LoadATTab();
            LoadCommonSrvTab();

            var h = Graphics.FromHwnd(DGhistoryEventDataGrid.Handle);
            // The header height is the measured header text height, rounded to an int, plus 8
            // pixels of padding. For example, a measured height of 15.6 gives 16 + 8 = 24.
            DGhistoryEventDataGrid.ColumnHeadersHeight = Convert.ToInt32(h.MeasureString(EventColumn.HeaderText, DGhistoryEventDataGrid.Font).Height) + 8;
            
            // cbUCLanguages.Tag must hold a boxed int by this point. A value of 0 keeps Apply
            // disabled.
            if((int)cbUCLanguages.Tag == 0)
                btnApply.Enabled = false;

            // The form's height ends 15 pixels below the bottom of the main button panel.
            Height = tblLayoutPaneMainBtn.Bottom + 15;
        }

        /// <summary>
        /// The "information unavailable" text is shown only when all three explanation texts are
        /// hidden. If any one of them is visible, for example only txtATExplain, the unavailable
        /// text is hidden.
        /// </summary>
        private void SetServiceStatus()
        {
            var shouldDisplayInfoUnavailableMessage =
              !txtCCKStatusCaption.Visible
              &&
              !this.txtATExplain.Visible
              &&
              !this.txtAMTExplain.Visible;

            if (shouldDisplayInfoUnavailableMessage)
                txtInfoUnavailable.Visible = true;
            else
                txtInfoUnavailable.Visible = false;

        }

        /// <summary>
        /// Sets the General tab's captions, checkbox states, status values, event history grid and
        /// tooltips. The status values come from strings the other tabs keep in guiStrings. An
        /// exception is logged, and the assignments after it are skipped.
        /// </summary>
        private void LoadGeneralTab()
        {
            try
            {
                tabGeneral.Text = guiStrings.generalTab.TabGeneralName;
                txtIntelServiceExplain.Text = Resources.General1;
                lblEventHistoryCaption.Text = guiStrings.generalTab.grpBoxEventHistory;
                GBServiceStatus.Text = guiStrings.generalTab.grpBoxServiceStatus;
                grpRequestAssistance.Text = guiStrings.generalTab.grpBoxAdvancedInformation;

                btnClose.Text = guiStrings.generalTab.btnClose;
                btnApply.Text = guiStrings.generalTab.btnApply;
                btnOK.Text = guiStrings.generalTab.btnOK;

                CBShowApplication.Text = guiStrings.generalTab.CBShowApplication;
                // The two checkboxes start from the stored settings in
                // dataInfo.generalInformation.
                CBShowApplication.Checked = dataInfo.generalInformation.UserAppAutoStart;

                CBShowUserNotification.Checked = dataInfo.generalInformation.ShowUserNotification;
                CBShowUserNotification.Text = guiStrings.generalTab.notification_checkbox;
                lblEventHistory.Text = guiStrings.generalTab.lblEventHistory;
                lnkHelp.Text = guiStrings.generalTab.lnkHelp;

                m_picBoxQuestion.Image = guiStrings.generalTab.picBoxQuestion;

                txtCCKStatusCaption.Text = guiStrings.generalTab.txtCCKExplain;
                txtAMTExplain.Text = guiStrings.generalTab.txtAMTExplain;
                lblIntelAMTDescription.Text = guiStrings.generalTab.lblIntelAMTBold;
                lblAMTStatusValueGeneralTab.Text = guiStrings._AMTTab.lblAMTStatusValue;
                lblCCKStatusValue.Text = guiStrings.generalTab.lblCCKStatusValue;

                lbl_ATStatusValue.Text = guiStrings._ATTab.lblATState;
                // Line breaks are removed from the AT explanation so it shows as a single
                // paragraph.
                txtATExplain.Text = guiStrings.generalTab.txtATExplain.Replace("\r\n", "");

                txtInfoUnavailable.Text = Resources.INFORMATION_UNAVAILABLE;
              
                // The history grid is filled after the labels and before the tooltips, so an
                // exception while filling it leaves the tooltips unset.
                FillEventHistoryGrid();

                // Each tooltip text goes through GetToolTipStr before it is attached to its
                // control.
                toolTipIMSS.SetToolTip(txtAMTExplain, GetToolTipStr(guiStrings.generalTab.AMT_SERVICE_STATUS_HELP));
                toolTipIMSS.SetToolTip(txtATExplain, GetToolTipStr(guiStrings.generalTab.AT_SERVICE_STATUS_HELP));
                toolTipIMSS.SetToolTip(lblEventHistoryCaption, GetToolTipStr(guiStrings.generalTab.EVENT_HISTORY_HELP));
                toolTipIMSS.SetToolTip(CBShowUserNotification, GetToolTipStr(guiStrings.generalTab.USER_NOTIFICATION_CB_HELP));
                toolTipIMSS.SetToolTip(CBShowApplication, GetToolTipStr(guiStrings.generalTab.SHOW_APPLICATION_CB_HELP));
               

               
            }
            catch (Exception ex)
            {
                Log.Exception("LoadGeneralTab", ex);
            }
        }

       
        
        
   }
}
