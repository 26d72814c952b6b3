using Microsoft.Win32;
using System.Threading;
using System.Windows.Forms;
using AMT_SW_GUI;

/// <summary>
/// The namespace for privacy icon client GUI forms
/// </summary>
namespace PrivacyIconClientGui.Forms
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using PrivacyIconClientGui.Properties;
    using PrivacyIconClientGui.Common;
    using PrivacyIconClientGui.DAL;

    /// <summary>
    /// Main form of the Privacy usage display Panel.
    /// </summary>
    public sealed partial class MainForm : Form
    {
        #region LMS event received

        private void LMSAlertGUIChanges(object sender, LMSAlertArgs e)
        {
            PrivacyIconClientGui.Common.Log.Verbose("LMSAlertGUIChanges");

            if (this.InvokeRequired)
            {
                this.Invoke(new LMSAlertDelegate(LMSAlertGUIChanges), new object[] { sender, e });
                return;
            }
            switch ((Definitions.EEventType)e.AlertId)
            {
                case Definitions.EEventType.IDER_STARTED:
                    guiStrings._AMTTab.lblIDERSessionStatus = Properties.Resources.SESSION_CONNECTED;
                    lblIDERsessionStatusValue.Text = Properties.Resources.SESSION_CONNECTED;
                    picIDERSessionStatusIcon.Image = Properties.Resources.icon_connected;
                    btnStopSessions.Enabled = true;
                    break;
                case Definitions.EEventType.IDER_FINISHED:
                    guiStrings._AMTTab.lblIDERSessionStatus = Properties.Resources.SESSION_DISCONNECTED;
                    lblIDERsessionStatusValue.Text = Properties.Resources.SESSION_DISCONNECTED;
                    picIDERSessionStatusIcon.Image = Properties.Resources.icon_disconnected;
                    break;
                case Definitions.EEventType.SOL_STARTED:
                    guiStrings._AMTTab.lblSOLSessionsStatus = Properties.Resources.SESSION_CONNECTED;
                    Program.mainForm.lblSOLSessionsStatusValue.Text = Properties.Resources.SESSION_CONNECTED;
                    Program.mainForm.picSOLSessionStatusIcon.Image = Properties.Resources.icon_connected;
                    btnStopSessions.Enabled = true;
                    break;
                case Definitions.EEventType.SOL_FINISHED:
                    guiStrings._AMTTab.lblSOLSessionsStatus = Properties.Resources.SESSION_DISCONNECTED;
                    lblSOLSessionsStatusValue.Text = Properties.Resources.SESSION_DISCONNECTED;
                    picSOLSessionStatusIcon.Image = Properties.Resources.icon_disconnected;
                    break;
                case Definitions.EEventType.KVM_SESSION_STARTED:
                    guiStrings._AMTTab.lblKVMConnStatusValue = Properties.Resources.SESSION_CONNECTED;
                    lblKVMSessionStatusValue.Text = Properties.Resources.SESSION_CONNECTED;
                    picKVMSessionStatusIcon.Image = Properties.Resources.icon_connected;
                    btnStopSessions.Enabled = true;
                    break;
                case Definitions.EEventType.KVM_SESSION_FINISHED:
                    guiStrings._AMTTab.lblKVMConnStatusValue = Properties.Resources.SESSION_DISCONNECTED;
                    lblKVMSessionStatusValue.Text = Properties.Resources.SESSION_DISCONNECTED;
                    picKVMSessionStatusIcon.Image = Properties.Resources.icon_disconnected;
                    cbUCLanguages.Enabled = true;
                    break;
                case Definitions.EEventType.WLAN_CONTROL_ON_PASSIVE:
                    tblLinkProtectionWarning.Visible = true;
                    break;
                case Definitions.EEventType.WLAN_CONTROL_OFF:
                    tblLinkProtectionWarning.Visible = false;
                    break;
                case Definitions.EEventType.USER_CONSENT_TIMEOUT_FINISHED:
                    cbUCLanguages.Enabled = true;
                    break;
                case Definitions.EEventType.EVENT_PARTIAL_FWU_BEGIN:
                    dataInfo.generalInformation.PFwUprogress = 0;
                    if (cbUCLanguages.Enabled)
                        cbUCLanguages.Enabled = false;
                    break;
                case Definitions.EEventType.EVENT_PARTIAL_FWU_END_SUCCESS_LANG:
                case Definitions.EEventType.EVENT_PARTIAL_FWU_END_FAILURE_LANG:
                case Definitions.EEventType.EVENT_PARTIAL_FWU_MISSING_IMAGE_LANG:
                    enable_UC_Apply = false;
                    cbUCLanguages.Enabled = true;
                    break;
                case Definitions.EEventType.EVENT_PARTIAL_FWU_END_SUCCESS_WLAN:
                case Definitions.EEventType.EVENT_PARTIAL_FWU_END_FAILURE_WLAN:
                    cbUCLanguages.Enabled = true;
                    if (!dataInfo.MEexists)
                    {
                        PrivacyIconClientGui.Common.Log.Verbose("Setting ME exists after PFWU end");
                        dataInfo.MEexists = true;
                    }
                    break;
                case Definitions.EEventType.EVENT_PARTIAL_FWU_MISSING_IMAGE_WLAN:
                    cbUCLanguages.Enabled = true;
                    break;
                default:
                    break;
            }
        }

        private void LMSAlertEventHandler(object sender, LMSAlertArgs e)
        {
            LMSAlertGUIChanges(sender, e);
            PrivacyIconClientGui.Common.
            Log.Verbose("LMSAlertEventHandler");
            bool refreshOnlyEventHistory = true;
            if ((Definitions.EEventType)e.AlertId == Definitions.EEventType.IDER_STARTED)
            {
                if (ToastNotificationManager.IsToastSupported())
                {
                    ToastNotificationManager.LoadAssembly();
                }

                if (ToastNotificationManager.ToastSupported)
                {
                    ToastNotificationManager.SetCallbacks(
                        notifyIcon_BalloonTipClicked,
                        notifyIcon_BalloonTipClosed,
                        notifyIcon_BalloonTipFailed);
                }

                updateExtendedDisplayData = true;
            }

            PrivacyIconClientGui.Common.Log.Verbose("Get updated data, relevant for the event");
            // UPDATE DataInfo class with latest data 
            try
            {
                bool originalCheckValue = Control.CheckForIllegalCrossThreadCalls;
                Control.CheckForIllegalCrossThreadCalls = false;
                switch ((Definitions.EEventType)e.AlertId)
                {
                    case Definitions.EEventType.KVM_ENABLED:
                        SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEventsDisplaySettingsChanged);
                        UpdateKVMData();
                        break;
                    case Definitions.EEventType.KVM_DISABLED:
                    case Definitions.EEventType.UNPROVISIONED:
                        SystemEvents.DisplaySettingsChanged -= new EventHandler(SystemEventsDisplaySettingsChanged);
                        break;
                    case Definitions.EEventType.KVM_SCREEN_SETTING_UPDATE:
                        UpdateKVMData();
                        break;
                    case Definitions.EEventType.IDER_FINISHED:
                    case Definitions.EEventType.SOL_FINISHED:
                        DataProvider.GetRedirectionData(ref dataInfo);
                        DataProvider.GetUCData(ref dataInfo);
                        SetKVMControlSessionStarted(false);
                        break;
                    case Definitions.EEventType.KVM_SESSION_STARTED:
                        UpdateMouseSettings(true);
                        break;
                    case Definitions.EEventType.KVM_SESSION_FINISHED:
                        refreshOnlyEventHistory = false;
                        DataProvider.GetKVMData(ref dataInfo);
                        DataProvider.GetUCData(ref dataInfo);
                        UpdateMouseSettings(false);
                        SetKVMControlSessionStarted(false);
                        break;
                    case Definitions.EEventType.CIRA_CONNECTED:
                        MainForm.timer_CIRA.Stop();
                        PrivacyIconClientGui.Common.Log.Verbose("timer_CIRA_.Stop()");
                        break;
                    case Definitions.EEventType.CIRA_DISCONNECTED:
                        timer_CIRA_disconnect.Stop();
                        DataProvider.GetNetworkConnectionInfo(ref dataInfo);
                        if (dataInfo._AMTInfo.RemoteAccessConnectionStatus == Definitions.ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTING)
                        {
                            timer_CIRA.Start();
                            _lastConnectionTrigger = dataInfo._AMTInfo.RemoteAccessTrigger;
                        }
                        PrivacyIconClientGui.Common.Log.Verbose("timer_CIRA_.Start() Interval=" + timer_CIRA.Interval.ToString());
                        break;
                    case Definitions.EEventType.NETWORK_CHANGED:
                        if (_AMTNetworkInformation != null && _AMTNetworkInformation.IsAccessible)
                        {
                            _AMTNetworkInformation.RefreshData();
                        }
                        break;
                    case Definitions.EEventType.WLAN_CONTROL_ON_PASSIVE:
                        refreshOnlyEventHistory = false;
                        DataProvider.GetWLANLinkInfo(ref dataInfo);
                        break;
                    case Definitions.EEventType.WLAN_CONTROL_OFF:
                        refreshOnlyEventHistory = false;
                        DataProvider.GetWLANLinkInfo(ref dataInfo);
                        break;
                    case Definitions.EEventType.INFORMATION_UNAVAILABLE:
                        dataInfo.SubscriptionOk = false;
                        DataProvider.SetInfoUnavailableValues(ref dataInfo);
                        SystemEvents.DisplaySettingsChanged -= new EventHandler(SystemEventsDisplaySettingsChanged);
                        break;
                    case Definitions.EEventType.INFORMATION_AVAILABLE:
                        dataInfo.SubscriptionOk = true;
                        if (dataInfo.MEexists == true)
                        {
                            DataProvider.GetAMTProvisionStateProgress(ref dataInfo);
                            DataProvider.GetKVMData(ref dataInfo);
                            if (dataInfo._AMTInfo.AMTProvisionProgress == PrivacyIconClientGui.Common.Definitions.EAMT_PROVISIONING_PROGRESS.PROVISIONING_STATE_POST &&
                                dataInfo._KVM.KVMEnabled == Definitions.EEnabledStatus.Enabled)
                            {
                                SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEventsDisplaySettingsChanged);
                                UpdateKVMData();
                            }
                        }
                        break;
                    case Definitions.EEventType.LMS_IS_STOPPED:
                        dataInfo.SubscriptionOk = false;
                        DataProvider.SetInfoUnavailableValues(ref dataInfo);
                        break;
                    case Definitions.EEventType.HECI_DISABLED:
                        dataInfo.SubscriptionOk = false;
                        dataInfo.MEexists = false;
                        DataProvider.SetInfoUnavailableValues(ref dataInfo);
                        break;
                    case Definitions.EEventType.HECI_ENABLED:
                        dataInfo.SubscriptionOk = true;
                        dataInfo.MEexists = true;
                        break;
                    default:
                        break;
                }

                PrivacyIconClientGui.Common.Log.Verbose("Show the notification");
                Thread.CurrentThread.CurrentUICulture = guiStrings.CultureInfo;
                EventData evData = new EventData((Definitions.EEventType)e.AlertId, e.dateTime, true);
                dataInfo.lastEvent = evData;
                EventDataLocalized evLocalized = new EventDataLocalized(evData);
                DataInfoDataAccessLayer.SetEventDataLocalizedStr(ref evLocalized, ref dataInfo, ref guiStrings);
                guiStrings.lastEventLocalized = evLocalized;

                if (dataInfo.generalInformation.ShowUserNotification)
                {
                    PrivacyIconClientGui.Common.Log.Verbose("Show User Notification");
                    if (this.InvokeRequired)
                    {
                        this.Invoke(new ShowNotificationDelegate(notificationBalloon.ShowNotification), new object[] { evData, guiStrings.lastEventLocalized.BalloonTipText });
                    }
                    else
                    {
                        notificationBalloon.ShowNotification(evData, guiStrings.lastEventLocalized.BalloonTipText);
                    }
                }
                if (refreshOnlyEventHistory)
                {
                    PrivacyIconClientGui.Common.Log.Verbose("Refresh Required");
                    RefreshData();
                }
                if ((int)e.AlertId == 45)
                {
                    //on AMT event to reload UC data
                    dataInfoBL.dataInfoDAL.BalloonsToShow(out var balloons);

                    foreach (var balloon in balloons)
                    {
                        string balloonText;
                        dataInfoBL.dataInfoDAL.LocalizeBalloonString(balloon, out balloonText);
                        notificationBalloon.ShowNotification(balloon, balloonText);
                    }
                }
                Control.CheckForIllegalCrossThreadCalls = originalCheckValue;
                UpdateNotificationIcon();
            }
            catch (Exception ex)
            {
                PrivacyIconClientGui.Common.Log.Exception("LMSAlertEventHandler", ex);
            }
        }
        #endregion

        #region functions


        public void ShowExistingInstance()
        {
            this.WindowState = FormWindowState.Minimized;
            this.WindowState = FormWindowState.Normal;
            this.OpenGUI(true);
        }

        private void UpdateMouseSettings(bool KVMSession)
        {
            try
            {
                if (KVMSession)
                {
                    uint mouseBalistics = Convert.ToUInt32(getMouseBalistics());
                    RegistryManger.SetDWordRegistryValue("MouseBalistics", mouseBalistics, Definitions.RegistryType.CurrentUser, "Software\\Intel\\PIcon\\Setting");
                    setMouseBalistics(false);
                    uint mouseSpeed = Convert.ToUInt32(getMouseSpeed());
                    RegistryManger.SetDWordRegistryValue("MouseSpeed", mouseSpeed, Definitions.RegistryType.CurrentUser, "Software\\Intel\\PIcon\\Setting");
                    setMouseSpeed(10u);
                }
                else
                {
                    uint mouseBalistics = Convert.ToUInt32(getMouseBalistics());
                    bool previousMouseBalistics = getPreviousMouseBalistic();
                    if (mouseBalistics == 0 && previousMouseBalistics == true)
                    {
                        setMouseBalistics(true);
                    }
                    uint mouseSpeed = Convert.ToUInt32(getMouseSpeed());
                    int previousmouseSpeed = getPreviousMouseSpeed();
                    if (mouseSpeed == 10u)
                    {
                        setMouseSpeed(Convert.ToUInt32(previousmouseSpeed));
                    }
                    RegistryManger.DeleteRegistryValue("MouseBalistics", Definitions.RegistryType.CurrentUser, "Software\\Intel\\PIcon\\Setting");
                    RegistryManger.DeleteRegistryValue("MouseSpeed", Definitions.RegistryType.CurrentUser, "Software\\Intel\\PIcon\\Setting");

                }

            }
            catch (Exception ex)
            {
                PrivacyIconClientGui.Common.Log.Exception("UpdateMouseSettings", ex);
            }
        }

        /// <summary>
        /// Form Load event function
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">Event Handler</param>
        private void MainForm_Load(object sender, EventArgs e)
        {
            PrivacyIconClientGui.Common.Log.Verbose("MainForm_Load");
            this.Cursor = Cursors.WaitCursor;
            this.Hide();

            LoadDataInBackgroundWorker();
            PrivacyIconClientGui.BL.DataInfoBusLogic.SetLayout(this);
            ApplyControlsStyle();

            LoadForm();

            this.Show();
            this.Cursor = Cursors.Default;
            this.btnApply.Enabled = false;
            this.enable_UC_Apply = false;
            SetServiceStatus();
        }

        private void LoadForm()
        {
            this.Text = guiStrings.applicationInformation.ApplicationName;
            UpdateNotificationIcon();
            UpdateContextMenu();
            LoadGeneralTab();
            LoadAMTTab();
            LoadCommonSrvTab();
            LoadPsrTab();

            if (Screen.PrimaryScreen != null)
            {
                this.MaximumSize = new Size(this.Size.Width, Screen.PrimaryScreen.WorkingArea.Height);
            }

            ThemeManager.ApplyCurrentTheme();
        }

		private void SetServiceStatus()
		{
			this.txtInfoUnavailable.Visible = !lblAMTStateCaption.Visible && !lblLakeHoustonStateCaption.Visible;
		}
        private void UpdateScrollWidth()
        {
            {
                if (tabGeneral.VerticalScroll.Visible || tabAMT.VerticalScroll.Visible || tabCommonSrv.VerticalScroll.Visible)
                {
                    if (addScrollWidth)
                    {
                        addScrollWidth = false;
                        this.MinimumSize += new Size(SystemInformation.VerticalScrollBarWidth, 0);
                        mainPanel.MinimumSize += new Size(SystemInformation.VerticalScrollBarWidth, 0);
                        panelMainContainer.MinimumSize += new Size(SystemInformation.VerticalScrollBarWidth, 0);
                        tabMainContainer.MinimumSize += new Size(SystemInformation.VerticalScrollBarWidth, 0);
                        tabGeneral.MinimumSize += new Size(SystemInformation.VerticalScrollBarWidth, 0);
                        tabAMT.MinimumSize += new Size(SystemInformation.VerticalScrollBarWidth, 0);
                        tabCommonSrv.MinimumSize += new Size(SystemInformation.VerticalScrollBarWidth, 0);
                    }
                }
                else
                {
                    if (!addScrollWidth)
                    {
                        addScrollWidth = true;
                        this.MinimumSize -= new Size(SystemInformation.VerticalScrollBarWidth, 0);
                        mainPanel.MinimumSize -= new Size(SystemInformation.VerticalScrollBarWidth, 0);
                        panelMainContainer.MinimumSize -= new Size(SystemInformation.VerticalScrollBarWidth, 0);
                        tabMainContainer.MinimumSize -= new Size(SystemInformation.VerticalScrollBarWidth, 0);
                        tabGeneral.MinimumSize -= new Size(SystemInformation.VerticalScrollBarWidth, 0);
                        tabAMT.MinimumSize -= new Size(SystemInformation.VerticalScrollBarWidth, 0);
                        tabCommonSrv.MinimumSize -= new Size(SystemInformation.VerticalScrollBarWidth, 0);
                    }
                }
            }
        }

        #region General Tab
        /*****************************************************/
        //Load General Tab.
        
        /*****************************************************/
        private void LoadGeneralTab()
        {
            try
            {
                this.tabGeneral.Text = guiStrings.generalTab.TabGeneralName;

                this.txtIntelServiceExplain.Text = Properties.Resources.General1;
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
                this.lblAMTStateCaption.Text = guiStrings.generalTab.lblAMTStateCaption;
                this.lblAMTExplain.Text = guiStrings.generalTab.lblIntelAMTBold;
                this.lblAMTStateValue.Text = guiStrings.generalTab.lblAMTStateValue;
                this.txtInfoUnavailable.Text = Resources.INFORMATION_UNAVAILABLE;
                bool visibilityLHexists = dataInfo._LAKEHOUSTONInfo.State == Definitions.EEnabledStatus.Enabled || dataInfo._LAKEHOUSTONInfo.State == Definitions.EEnabledStatus.Disabled;
                this.lblLakeHoustonStateCaption.Visible = visibilityLHexists;
                this.lblLakeHoustonStateCaption.Text = guiStrings.generalTab.lblLakeHoustonStateCaption;
                this.lblLakeHoustonStateCaption.Visible = visibilityLHexists;
                this.lblLakeHoustonStateValue.Text = guiStrings.generalTab.lblLakeHoustonStateValue;

                // Init the event history grid.
                FillEventHistoryGrid(expandRow: true);

                //UI
                SetToolTipEx(this.toolTipIMSS, this.lblAMTStateCaption, GetToolTipStr(guiStrings.generalTab.AMT_SERVICE_STATUS_HELP));
                SetToolTipEx(this.toolTipIMSS, this.lblLakeHoustonStateCaption, GetToolTipStr(guiStrings.generalTab.LAKEHOUSTON_STATUS_HELP));
                SetToolTipEx(this.toolTipIMSS, this.GBEventHistory , GetToolTipStr(guiStrings.generalTab.EVENT_HISTORY_HELP));
                SetToolTipEx(this.toolTipIMSS, this.CBShowUserNotification, GetToolTipStr(guiStrings.generalTab.USER_NOTIFICATION_CB_HELP));
                SetToolTipEx(this.toolTipIMSS, this.CBShowApplication, GetToolTipStr(guiStrings.generalTab.SHOW_APPLICATION_CB_HELP));

                var helpers = new DesktopBridge.Helpers();
                this.CBShowApplication.Visible = !helpers.IsRunningAsUwp();
            }
            catch (Exception ex)
            {
                PrivacyIconClientGui.Common.Log.Exception("LoadGeneralTab", ex);
            }
        }

        #endregion
        #endregion
    }
}
