/*
 * Drives the tray icon and status parts of the main window. It maps the remote-access connection
 * state onto the support-request labels and button, and reloads data and rebuilds the form while
 * keeping the user's unsaved choices. It also handles notify-icon clicks, balloon and toast
 * callbacks, the exit flow and hotkey messages. Handlers that may run off the UI thread re-invoke
 * themselves through Invoke before touching controls. Data flows from dataInfoBL.LoadData into
 * dataInfo and guiStrings, then RefreshForm redraws from them, and checkRetryLoadFWData schedules
 * a bounded reload when the load asked for a retry. Failed toasts are tracked in failedToasts and
 * toastsAwaitingResend, and timer_ResendToast shows them again.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Drawing;
using System.Reflection;
using Microsoft.Win32;
using System.Globalization;
using System.Security.Permissions;
using AMT_SW_GUI;
using PrivacyIconClientGui.BL;
using PrivacyIconClientGui.Common;
using AMT_COM_InterfaceLib;
using PrivacyIconClientGui.Utils.Json;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Net.NetworkInformation;
using System.Timers;
using AMTNetworkInformationForm;
using System.Security.Principal;
using PrivacyIconClientGui.DAL;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms.VisualStyles;

namespace PrivacyIconClientGui.Forms
{
    public sealed partial class MainForm : Form
    {
        /// <summary>
        /// Win32 message posted to the window when one of its registered hotkeys is pressed;
        /// WndProc forwards it to ImssHotKey.
        /// </summary>
        const UInt32 WM_HOTKEY = 0x0312;

        /// <summary>
        /// Sets the status label, description, button text, _picFCFHConnectionValue and
        /// _isBtnFCFHEnabled from dataInfo._AMTInfo. When the connection type is NETWORKED, the
        /// CILA texts are used whatever the remote-access state is; otherwise each
        /// RemoteAccessConnectionStatus value picks its own set of texts. Exceptions are only
        /// logged, so a failure part way through leaves the controls partly updated.
        /// </summary>
        private void UpdateFCFH_UI_ByState()
        {
            Log.Verbose(string.Format("UpdateFCFH_UI_ByState {0} {1} {2} {3}", dataInfo._AMTInfo.AMTConnectionType, dataInfo._AMTInfo.RemoteAccessConnectionStatus, dataInfo._AMTInfo.RemoteAccessTrigger, _isFCFHEnabled));

            try
            {
                // Inside the network, connecting or disconnecting shows the disconnecting text and
                // disables the button, and any other state is shown as connected. The method then
                // returns before the switch.
                if (dataInfo._AMTInfo.AMTConnectionType == Definitions.EAMTConnectionType.NETWORKED)
                {
                    if (dataInfo._AMTInfo.RemoteAccessConnectionStatus == Definitions.ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_DISCONNECTING ||
                        dataInfo._AMTInfo.RemoteAccessConnectionStatus == Definitions.ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTING)
                    {
                        lblFCFHConnectionStatusValue.Text = guiStrings._AMTTab.lblFCFHDisconnecting;
                        _isBtnFCFHEnabled = false;
                    }
                    else //connected or disoconnected
                    {
                        lblFCFHConnectionStatusValue.Text = guiStrings._AMTTab.lblFCFHConnectedCILA;
                    }
                    // setCILAButton configures the button for this case, and the return below
                    // keeps the switch from overwriting btnFCFHRequest.Text.
                    setCILAButton();
                    lblFCFHConnectionStatusDescription.Text = guiStrings._AMTTab.lblCILAConnectedExplain;
                    _picFCFHConnectionValue = Definitions.EConnectionStatus.CONNECTED;
                    return;
                }
                switch (dataInfo._AMTInfo.RemoteAccessConnectionStatus)
                {
                    // Connected: with _isFCFHEnabled set, the button offers disconnect only for a
                    // manually triggered connection; any other trigger keeps the request-support
                    // text.
                    case Definitions.ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTED:
                        lblFCFHConnectionStatusValue.Text = guiStrings._AMTTab.lblFCFHConnectedCIRA;
                        lblFCFHConnectionStatusDescription.Text = guiStrings._AMTTab.lblCIRAConnectedExplain;
                        _picFCFHConnectionValue = Definitions.EConnectionStatus.CONNECTED;
                        if (_isFCFHEnabled)
                        {
                            if (dataInfo._AMTInfo.RemoteAccessTrigger == Definitions.ERemoteAccessTrigger.Remote_Access_Trigger_Manual)
                            {
                                btnFCFHRequest.Text = guiStrings._AMTTab.btnFCFHDisconnect;
                            }
                            else
                            {
                                btnFCFHRequest.Text = guiStrings._AMTTab.btnFCFHRequestSupport;
                            }
                        }
                        else
                        {
                            // When _isFCFHEnabled is false, the button offers request support and
                            // is marked disabled.
                            btnFCFHRequest.Text = guiStrings._AMTTab.btnFCFHRequestSupport;
                            _isFCFHEnabled = false;
                            _isBtnFCFHEnabled = false;
                        }
                        break;

                    // Connecting: the button reads cancel for a manual trigger, and request
                    // support for any other trigger, because the cancel text set first is
                    // overwritten below.
                    case Definitions.ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTING:
                        lblFCFHConnectionStatusValue.Text = guiStrings._AMTTab.lblFCFHConnecting;
                        btnFCFHRequest.Text = guiStrings._AMTTab.btnFCFHCancel;
                        lblFCFHConnectionStatusDescription.Text = guiStrings._AMTTab.lblCIRADisconnectedExplain;
                        _picFCFHConnectionValue = Definitions.EConnectionStatus.NOT_CONNECTED;
                        if (dataInfo._AMTInfo.RemoteAccessTrigger != Definitions.ERemoteAccessTrigger.Remote_Access_Trigger_Manual)
                        {
                            btnFCFHRequest.Text = guiStrings._AMTTab.btnFCFHRequestSupport;
                        }
                        break;

                    case Definitions.ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_DISCONNECTED:
                        lblFCFHConnectionStatusValue.Text = guiStrings._AMTTab.lblFCFHDisconnected;
                        btnFCFHRequest.Text = guiStrings._AMTTab.btnFCFHRequestSupport;
                        lblFCFHConnectionStatusDescription.Text = guiStrings._AMTTab.lblCIRADisconnectedExplain;
                        _picFCFHConnectionValue = Definitions.EConnectionStatus.NOT_CONNECTED;
                        break;

                    // Disconnecting and canceling are transitional states, so the button is
                    // disabled; disconnecting still counts as connected for the picture.
                    case Definitions.ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_DISCONNECTING:
                        lblFCFHConnectionStatusValue.Text = guiStrings._AMTTab.lblFCFHDisconnecting;
                        btnFCFHRequest.Text = guiStrings._AMTTab.btnFCFHDisconnect;
                        lblFCFHConnectionStatusDescription.Text = guiStrings._AMTTab.lblCIRAConnectedExplain;
                        _isBtnFCFHEnabled = false;
                        _picFCFHConnectionValue = Definitions.EConnectionStatus.CONNECTED;
                        break;

                    case Definitions.ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CANCELING:
                        lblFCFHConnectionStatusValue.Text = guiStrings._AMTTab.lblFCFHCanceling;
                        btnFCFHRequest.Text = guiStrings._AMTTab.btnFCFHCancel;
                        lblFCFHConnectionStatusDescription.Text = guiStrings._AMTTab.lblCIRADisconnectedExplain;
                        _isBtnFCFHEnabled = false;
                        _picFCFHConnectionValue = Definitions.EConnectionStatus.NOT_CONNECTED;
                        break;
                    // Unavailable and unknown states both fall back to UpdateFCFH_UI_NA; only the
                    // default case also logs a warning.
                    case Definitions.ERemoteAccessConnectionStatus.INFORMATION_UNAVAILABLE:
                        UpdateFCFH_UI_NA();
                        break;
                    default:
                        UpdateFCFH_UI_NA();
                        Log.Warning("UpdateFCFH_UI_ByState: dataInfo._AMTInfo.RemoteAccessConnectionStatus has invalid value=" + dataInfo._AMTInfo.RemoteAccessConnectionStatus);
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Exception("UpdateFCFH_UI_ByState", ex);
            }
        }

        /// <summary>
        /// Fires only if no double click stopped the timer after a left click. A single click
        /// therefore opens the context menu, while a double click opens the window instead.
        /// </summary>
        private void tmrNotifyIconSingleClick_Tick(object sender, EventArgs e)
        {
            Log.Verbose("timer1_Tick_1");
            tmrNotifyIconSingleClick.Stop();
            Log.Verbose("tmrNotifyIconSingleClick.Stop");

            // The tooltip text is kept in notifyIconToolTip and cleared while the menu opens; if
            // the reflection lookup below fails, the text stays cleared.
            notifyIconToolTip = notifyIcon.Text;
            notifyIcon.Text = "";

            // NotifyIcon exposes no public way to open its menu on demand, so its non-public
            // ShowContextMenu instance method is looked up by reflection.
            MethodInfo mi = typeof(NotifyIcon).GetMethod("ShowContextMenu", BindingFlags.Instance | BindingFlags.NonPublic);

            if (mi == null)
            {
                Log.Error("Failed invoking ShowContextMenu");
                return;
            }

            // ShowContextMenu opens the menu at the current cursor position. The cursor is moved
            // to where the icon was clicked, the menu is shown, and then the cursor is put back.
            Point curpos = System.Windows.Forms.Cursor.Position;
            System.Windows.Forms.Cursor.Position = new System.Drawing.Point(notifyIconClickLocation.X, notifyIconClickLocation.Y);
            mi.Invoke(notifyIcon, null);
            System.Windows.Forms.Cursor.Position = curpos;
        }

        /// <summary>
        /// Any change to the show-application checkbox counts as an unsaved setting and enables
        /// Apply.
        /// </summary>
        private void m_chkShowApplication_CheckedChanged(object sender, EventArgs e)
        {
            btnApply.Enabled = true;
        }

        /// <summary>
        /// Ctrl+C is swallowed so the history grid does not copy its cells to the clipboard; all
        /// other keys pass through.
        /// </summary>
        private void m_historyEventDataGrid_KeyDown(KeyEventArgs e)
        {
            if (e.Control)
            {
                if (e.KeyCode == Keys.C)
                    e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Sets the UI culture first, so that resources read during the reload use the selected
        /// language. LoadData fills dataInfo and guiStrings by reference and the form is rebuilt
        /// from them. Only after that is the retry flag, which LoadData may have set, checked.
        /// </summary>
        private void RefreshData()
        {
            Thread.CurrentThread.CurrentUICulture = guiStrings.CultureInfo;
            Log.Verbose("MainForm:RefreshData");
            dataInfoBL.LoadData(ref dataInfo, ref guiStrings);
            RefreshForm();
            checkRetryLoadFWData();
        }

        /// <summary>
        /// Consumes dataInfo.RetryLoadData only while timer_LoadFWData is idle; a request that
        /// arrives while the timer runs stays set for the next call. Counter values 0 to 4 start
        /// the timer and advance it to 1 to 5. A request at 5 resets the counter to 0 without
        /// starting the timer, so the next request begins a new cycle of five.
        /// </summary>
        private void checkRetryLoadFWData()
        {
            if (dataInfo.RetryLoadData && !timer_LoadFWData.Enabled)
            {
                dataInfo.RetryLoadData = false;
                if (_loadFWDataRetries < 5)
                {
                    _loadFWDataRetries++;
                    timer_LoadFWData.Start();
                    Log.Verbose("Start timer_LoadFWData_ timer, try number " + _loadFWDataRetries);
                }
                else
                {
                    _loadFWDataRetries = 0;
                    Log.Verbose("LoadFWData has reached max retries");
                }
            }
        }

        /// <summary>
        /// Captures the control values that LoadForm would overwrite, so that RefreshForm can put
        /// them back after the rebuild.
        /// </summary>
        private void SaveUserInput(out Boolean showUserNotification, out Boolean showApplication, out Int32 lang, out Int32 size, out Int32 tabSelectedIndex)
        {
            showUserNotification = CBShowUserNotification.Checked;
            showApplication = this.CBShowApplication.Checked;
            lang = cbUCLanguages.SelectedIndex;
            size = cbMEMessageSize.SelectedIndex;
            tabSelectedIndex = tabMainContainer.SelectedIndex;
        }
        /// <summary>
        /// Puts back the values captured by SaveUserInput onto the rebuilt controls.
        /// </summary>
        private void LoadUserInput(Boolean showUserNotification, Boolean showApplication, Int32 lang, Int32 size, Int32 tabSelectedIndex)
        {
            this.CBShowUserNotification.Checked = showUserNotification;
            this.CBShowApplication.Checked = showApplication;



            // The combo boxes are restored only when their Tag holds the boxed Int32 value 1. Tag
            // must hold an Int32, because the unboxing cast throws otherwise and RefreshForm's
            // catch would only log it.
            if ((Int32)(cbUCLanguages.Tag) == 1)
                cbUCLanguages.SelectedIndex = lang;
            if ((Int32)(cbMEMessageSize.Tag) == 1)
                cbMEMessageSize.SelectedIndex = size;

            // The tab index is restored only if the rebuilt form still has that many tabs. For
            // example, a saved index of 4 with 4 tabs keeps whatever tab LoadForm selected.
            if (tabMainContainer.TabCount > tabSelectedIndex)
                tabMainContainer.SelectedIndex = tabSelectedIndex;
        }

        delegate void RefreshFormCallback();
        /// <summary>
        /// Called from another thread, it re-enters on the UI thread through a synchronous Invoke
        /// and rebuilds the form there. The save, LoadForm, restore order keeps the user's unsaved
        /// checkbox, combo and tab choices across the rebuild.
        /// </summary>
        private void RefreshForm()
        {
            try
            {
                Log.Verbose("MainForm:RefreshForm");

                if (this.InvokeRequired)
                {
                    Log.Verbose("Invoke Required");
                    RefreshFormCallback d = new RefreshFormCallback(RefreshForm);
                    Log.Verbose("callback: " + d);
                    this.Invoke(d);
                    Log.Verbose("After Invoke");

                }
                else
                {
                    Log.Verbose("Invoke not Required");
                    SaveUserInput(out bool saveUserNotification, out bool saveShowApplication, out Int32 saveLang, out int saveSize, out int saveTabSelectedIndex);
                    LoadForm();
                    LoadUserInput(saveUserNotification, saveShowApplication, saveLang, saveSize, saveTabSelectedIndex);
                    // The network information window is refreshed only while it is shown.
                    if ((_AMTNetworkInformation != null) && _AMTNetworkInformation.Visible)
                    {
                        _AMTNetworkInformation.RefreshData();
                    }
                    SetServiceStatus();
                }

            }
            catch (Exception ex)
            {
                Log.Exception("RefreshForm", ex);
            }
        }

        delegate void SetCursorDefaultCallback();
        /// <summary>
        /// Resets the form cursor to the default arrow, re-invoking itself on the UI thread when
        /// called from another thread.
        /// </summary>
        private void SetCursorDefault()
        {
            Log.Verbose("MainForm:SetCursorDefault");
            if (this.InvokeRequired)
            {
                SetCursorDefaultCallback d = new SetCursorDefaultCallback(SetCursorDefault);
                this.Invoke(d);
            }
            else
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Applies the localized texts to the Open and Exit items of the tray menu.
        /// </summary>
        private void UpdateContextMenu()
        {
            try
            {
                toolStripMenuItem_Open.Text = guiStrings.notifyIconStrings.tsmiOpen;
                toolStripMenuItem_Exit.Text = guiStrings.notifyIconStrings.tsmiExit;
            }
            catch (Exception ex)
            {
                Log.Exception("UpdateNotificationIcon", ex);
            }
        }

        /// <summary>
        /// Runs on the UI thread, re-entering through Invoke when called from elsewhere. It sets
        /// the icon image, makes the icon visible and sets its tooltip to the main title.
        /// </summary>
        private void UpdateNotificationIcon()
        {
            Log.Verbose("UpdateNotificationIcon");
            if (this.InvokeRequired)
            {
                MethodInvoker d = new MethodInvoker(UpdateNotificationIcon);
                this.Invoke(d);
                return;
            }
            try
            {
                SetNotifyIconImage();
                notifyIcon.Visible = true;   
                notifyIcon.Text = Properties.Resources.EVENTS_MAIN_TITLE;
            }
            catch (Exception ex)
            {
                Log.Exception("UpdateNotificationIcon", ex);
            }
        }

        /// <summary>
        /// The enabled icon is shown only when prevLMS_pid is non-zero and the application is
        /// enabled; otherwise the disabled icon is shown. Both use the 32x32 image from the icon
        /// resource.
        /// </summary>
        private void SetNotifyIconImage()
        {
            Log.Verbose("SetNotifyIconImage");
            try
            {
                if (prevLMS_pid != 0 && dataInfoBL.dataInfoDAL.IsApplicationEnable())
                {
                    notifyIcon.Icon = new Icon(Properties.Resources.Notification_icon_enabled, new Size(32, 32));
                    // A running SOL, IDER or KVM session, consent granted while none of them runs,
                    // or consent requested each add the stop-sessions menu item, enable
                    // btnStopSessions and start the connected-icon timer.
                    if (dataInfo._AMTInfo.SOLActivatation == Definitions.EActive.ACTIVE ||
                        dataInfo._AMTInfo.IDERActivatation == Definitions.EActive.ACTIVE || 
                        dataInfo._KVM.KVMsession == Definitions.EConnectionStatus.CONNECTED ||
                        (dataInfo.userConsent.UserConsentState == Definitions.EUserConsentState.GRANTED 
                                && dataInfo._KVM.KVMsession != Definitions.EConnectionStatus.CONNECTED &&
                                dataInfo._AMTInfo.IDERActivatation == Definitions.EActive.INACTIVE &&
                                dataInfo._AMTInfo.SOLActivatation == Definitions.EActive.INACTIVE) ||
                        (dataInfo.userConsent.UserConsentState == Definitions.EUserConsentState.REQUESTED))
                    {
                        // The menu item is created once and wired to btnKVMStopSession_Click;
                        // later calls only refresh its text, so repeated updates add no duplicate
                        // items.
                        if (StopKVMToolStripItem == null)
                        {
                            StopKVMToolStripItem = contextMenuStrip.Items.Add(guiStrings._AMTTab.btnStopSessions, null, btnKVMStopSession_Click);
                        }
                        else
                        {
                            StopKVMToolStripItem.Text = guiStrings._AMTTab.btnStopSessions;
                        }
                        if (btnStopSessions != null)
                            btnStopSessions.Enabled = true;
                        if (timer_KVMConnectedIcon != null && timer_KVMConnectedIcon.Enabled == false) // if we are already drawing it, don't try to start it again.
                            timer_KVMConnectedIcon.Start();
                    }
                    Log.Verbose("SetNotifyIconImage enabled");
                }
                else
                {
                    notifyIcon.Icon = new Icon(Properties.Resources.Notification_icon_disabled, new Size(32, 32));
                    Log.Verbose("SetNotifyIconImage disabled");
                }
            }
            catch (Exception ex)
            {
                Log.Exception("SetNotificationIcon", ex);
            }

        }

        /// <summary>
        /// Hides the help, network information and hotkey windows while remembering their
        /// visibility, then asks the user to confirm the exit, with the main form made visible as
        /// the owner.
        /// </summary>
        private void contextMenuStrip_Exit_Click(object sender, EventArgs e)
        {
            bool isHelpFormVisible = false;
            if (helpForm != null)
            {
                isHelpFormVisible = helpForm.Visible;
                helpForm.Visible = false;
            }

            bool isAMTNetworkInformationFormVisible = false;
            if (_AMTNetworkInformation != null)
            {
                isAMTNetworkInformationFormVisible = _AMTNetworkInformation.Visible;
                _AMTNetworkInformation.Visible = false;
            }

            bool isKVMHotkeyModificationFormVisible = false;
            if (_KVMHotkeyModification != null)
            {
                isKVMHotkeyModificationFormVisible = _KVMHotkeyModification.Visible;
                _KVMHotkeyModification.Visible = false;
            }

            // The tray menu is hidden and detached during the dialog, and kept in temp so it can
            // be reattached if the user cancels.
            this.Visible = true;
            notifyIcon.ContextMenuStrip.Visible = false;
            ContextMenuStrip temp = notifyIcon.ContextMenuStrip;
            notifyIcon.ContextMenuStrip = null;

            DialogResult dr = MessageManager.ShowWarningMessage(this, Properties.Resources.EXIT_MESSAGE, null);
            // Cancel reattaches the menu, returns each auxiliary window to its earlier visibility
            // and keeps the application running; the network window is also refreshed when it
            // comes back.
            if (dr == DialogResult.Cancel)
            {
                notifyIcon.ContextMenuStrip = temp;
                notifyIcon.ContextMenuStrip.Visible = false;
                if (helpForm != null)
                {
                    helpForm.Visible = isHelpFormVisible;
                }
                if (_AMTNetworkInformation != null)
                {
                    _AMTNetworkInformation.Visible = isAMTNetworkInformationFormVisible;
                    if (_AMTNetworkInformation.Visible)
                    {
                        _AMTNetworkInformation.RefreshData();
                    }
                }
                if (_KVMHotkeyModification != null)
                {
                    _KVMHotkeyModification.Visible = isKVMHotkeyModificationFormVisible;
                }
                notifyIcon.ContextMenuStrip.Visible = false;
                return;
            }

            // Any other answer exits. The system info file is deleted if it exists, and the
            // per-user auto-start setting is stored as 1 for Yes and 0 for any other answer.
            if (File.Exists(dataInfo.commonServicesInfo.SystemInfoFilePath))
                File.Delete(dataInfo.commonServicesInfo.SystemInfoFilePath);

            RegistryManger.SetRegistryValue("UserAppAutoStart", dr == DialogResult.Yes ? "1" : "0", Definitions.RegistryType.CurrentUser, @"Software\Intel\PIcon\Setting");
            // Exiting while the first tab was the last one selected marks all events as reviewed.
            if (MainContainerLastSelectedIndex == 0)
                SetAllEventsReviewed();

            if (timer_KVMConnectedIcon != null && timer_KVMConnectedIcon.Enabled)
            {
                timer_KVMConnectedIcon.Stop();
            }

            // The connected-icon timer has been stopped; the tray icon and then the form are
            // disposed before Application.Exit ends the message loops.
            notifyIcon.Dispose();
            Dispose(true);
            Application.Exit();
        }

        private void contextMenuStrip_Open_Click(object sender, EventArgs e)
        {
            OpenGUI(true);
        }
        
        /// <summary>
        /// Records where the click happened, for the delayed menu. A left click, or an event
        /// without mouse data, starts the single-click timer. A right click only stashes and clears
        /// the tooltip, and NotifyIcon's own right-click handling shows the context menu.
        /// </summary>
        private void notifyIcon_Click(object sender, EventArgs e)
        {
            notifyIconClickLocation = System.Windows.Forms.Cursor.Position;

            Log.Verbose("notifyIcon_Click");

            if (!(e is MouseEventArgs) || ((MouseEventArgs)e).Button == MouseButtons.Left)
            {
                tmrNotifyIconSingleClick.Start();
                Log.Verbose("tmrNotifyIconSingleClick.Start");
            }
            else if (e is MouseEventArgs && ((MouseEventArgs)e).Button == MouseButtons.Right)
            {
                notifyIconToolTip = notifyIcon.Text;
                notifyIcon.Text = "";
            }
        }

        /// <summary>
        /// Stopping the timer cancels the pending single-click menu, so a double click only opens
        /// the window.
        /// </summary>
        private void notifyIcon_DoubleClick(object sender, EventArgs e)
        {
            Log.Verbose("notifyIcon_DoubleClick");
            tmrNotifyIconSingleClick.Stop();
            Log.Verbose("tmrNotifyIconSingleClick.Stop");
             
            OpenGUI(true);            
        }

        /// <summary>
        /// Demands full trust from the caller. WM_HOTKEY is passed to ImssHotKey with wParam
        /// carrying the hotkey id and lParam carrying the modifiers and the virtual key. Every
        /// message, WM_HOTKEY included, still goes on to the base handler.
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case (int)WM_HOTKEY:
                    {
                        Log.Verbose("WM_HOTKEY received lParam=0x" + m.LParam.ToString("X") + ", wParam=0x" + m.WParam.ToString("X"));
                        ImssHotKey.HandleMessage(m.WParam, m.LParam);
                        break;
                    }
            }
            base.WndProc(ref m);
        }

        // Event types whose toast failed since the last resend tick.
        private readonly HashSet<Definitions.EEventType> toastsAwaitingResend = new HashSet<Definitions.EEventType>();

        /// <summary>
        /// The sender is the event type boxed by the toast code, and EVENT_NONE is ignored. A first
        /// failure creates a resend entry holding the localized balloon text; a repeat failure uses
        /// up one retry, and at zero the entry is dropped without a resend. Queued types go into
        /// toastsAwaitingResend and the resend timer is started if it is idle; the early returns
        /// skip starting it.
        /// </summary>
        private void notifyIcon_BalloonTipFailed(object sender, EventArgs e)
        {
            if (this.InvokeRequired) // solve thumbnails not shown on windows forms version
            {
                // Re-enters on the UI thread with the same sender and arguments, so the list, the
                // set and the timer are touched only there.
                this.Invoke(new ToastNotificationManager.ToastCallback(notifyIcon_BalloonTipFailed), sender, e);
                return;
            }
            else
            {
                Log.Verbose("notifyIcon_BalloonTipFailed");
                Definitions.EEventType balloonEventType = (Definitions.EEventType)sender;
                if (balloonEventType == Definitions.EEventType.EVENT_NONE)
                {
                    Log.Verbose("balloonEventType is -1");
                    return;
                }

                int index = failedToasts.FindIndex(t => t._eventData.EventType == balloonEventType);

                if (index == -1)
                {
                    EventData eventData = new EventData(balloonEventType, default(DateTime));
                    EventDataLocalized eventDataLocalized = new EventDataLocalized(eventData);
                    DataInfoDataAccessLayer.SetEventDataLocalizedStr(ref eventDataLocalized, ref dataInfo, ref guiStrings);
                    // The entry stores the localized text together with the event, so a resend
                    // shows the same text without rebuilding it.
                    ToastResendData toast = new ToastResendData(eventData, eventDataLocalized.BalloonTipText);
                    failedToasts.Add(toast);
                }
                else
                {
                    ToastResendData toast = failedToasts[index];
                    toast._retriesLeft--;

                    if (toast._retriesLeft == 0)
                    {
                        failedToasts.Remove(toast);
                        return;
                    }
                }
                toastsAwaitingResend.Add(balloonEventType);
            }

            if (timer_ResendToast.Enabled == false)
            {
                timer_ResendToast.Start();
            }


        }

        /// <summary>
        /// Each resend goes through notificationBalloon.ShowNotification. For example, if type A
        /// fails and is queued, the next tick keeps A and shows it again. If A fails once more
        /// before the following tick, it is queued again with one retry fewer; otherwise that tick
        /// removes it.
        /// </summary>
        private void timer_ResendToast_tick(object sender, EventArgs e)
        {
            Log.Verbose("timer_ResendToast_tick");
            // Entries that did not fail again since the previous resend are dropped, and each
            // tick shows the toasts still queued once more.
            failedToasts.RemoveAll(t => !toastsAwaitingResend.Contains(t._eventData.EventType));
            toastsAwaitingResend.Clear();
            foreach (ToastResendData toast in failedToasts)
            {
                notificationBalloon.ShowNotification(toast._eventData, toast._balloonTipText);
            }
        }

        /// <summary>
        /// Marshals to the UI thread, then lets NotificationBalloon update its state for the closed
        /// tip.
        /// </summary>
        private void notifyIcon_BalloonTipClosed(object sender, EventArgs e)
        {
            if (this.InvokeRequired) // solve thumbnails not shown on windows forms version
            {
                this.Invoke(new ToastNotificationManager.ToastCallback(notifyIcon_BalloonTipClosed), sender, e);
                return;
            }

            Log.Verbose("notifyIcon_BalloonTipClosed");
            BalloonTipClosed();
        }

        /// <summary>
        /// An int sender marks a toast click that carries the event type; any other sender is a
        /// classic balloon, whose type comes from NotificationBalloon.ShowingEventData. The click
        /// picks the tab for the event's category, closes the tip and brings the window up on that
        /// tab.
        /// </summary>
        private void notifyIcon_BalloonTipClicked(object sender, EventArgs e)
        {
            if (this.InvokeRequired) // solve thumbnails not shown on windows forms version
            {
                this.Invoke(new ToastNotificationManager.ToastCallback(notifyIcon_BalloonTipClicked), sender, e);
                return;
            }
            Log.Verbose("notifyIcon_BalloonTipClicked");
            bool isToast = false;
            if (sender.GetType() == typeof(int)) // toast clicked
                isToast = true;
            Definitions.EEventType balloonEventType = isToast ? (Definitions.EEventType)sender : NotificationBalloon.ShowingEventData.EventType;
            // EVENT_NONE is only logged; it still reaches the default case and selects the general
            // tab.
            if (balloonEventType == Definitions.EEventType.EVENT_NONE)
                Log.Verbose("balloonEventType is -1");

            if (isToast && !ToastNotificationManager.IsToastSupported()) // supporting windows 8 (shell proble) - event isn't shown on main form nor its thumbnail
            {
                // The event is rebuilt with the current time and stored as the last event. It is
                // then shown again as a classic balloon for 10000 ms with its localized text and
                // recorded as the showing event.
                EventData eventData = new EventData(balloonEventType, DateTime.Now);
                dataInfo.lastEvent = eventData;
                EventDataLocalized eventDataLocalized = new EventDataLocalized(eventData);
                DataInfoDataAccessLayer.SetEventDataLocalizedStr(ref eventDataLocalized, ref dataInfo, ref guiStrings);
                notifyIcon.BalloonTipText = eventDataLocalized.BalloonTipText;
                notifyIcon.BalloonTipTitle = Properties.Resources.EVENTS_MAIN_TITLE;
                notifyIcon.ShowBalloonTip(10000); // show balloon again with real message
                NotificationBalloon.ShowingEventData = eventData;
            }
            // A summary balloon for several events always targets the general tab, whatever the
            // event type is.
            if (notifyIcon.BalloonTipText == Properties.Resources.IMSS_SEVERAL_EVENTS_BALLOON)
            {
                TabToSelect = tabGeneral;
            }
            else
                switch (balloonEventType)
                {
                    case Definitions.EEventType.WLAN_PREFERENCE_ME:
                        TabToSelect = tabCommonSrv;
                        break;
                    case Definitions.EEventType.SOL_STARTED:
                    case Definitions.EEventType.SOL_FINISHED:
                    case Definitions.EEventType.IDER_STARTED:
                    case Definitions.EEventType.IDER_FINISHED:
                    case Definitions.EEventType.KVM_SESSION_STARTED:
                    case Definitions.EEventType.KVM_SESSION_FINISHED:
                    case Definitions.EEventType.KVM_SESSION_INITIATE_REQ:
                    case Definitions.EEventType.USER_CONSENT_GRANTED:
                    case Definitions.EEventType.USER_CONSENT_REQUESTED:
                        TabToSelect = tabAMT;
                        break;
                    default: // event is not specific to any tab (ME_POLICY, ME_CONNECTED, ME_DISCONNECT)
                        TabToSelect = tabGeneral;
                        break;
                }

            BalloonTipClosed();

            // when the user click on the balloon tip the event category tab should be selected
            if (!this.Visible)
            {
                // While the window is hidden, a last-selected index of 0 is replaced by the target
                // tab's index, so the stored index follows the clicked event.
                if ((MainContainerLastSelectedIndex == 0) &&
                    tabMainContainer.TabPages.IndexOf(TabToSelect) != 0)
                {
                    MainContainerLastSelectedIndex = tabMainContainer.TabPages.IndexOf(TabToSelect);
                }
            }
            if (!tabMainContainer.TabPages.Contains(TabToSelect)) // could be the case when ME_WLAN_PREFERENCE appears on not Cortado s.a. 5th gen (no tab WLAN)
            {
                // A reload can add tab pages; if the target tab is still missing afterwards, the
                // general tab is used instead.
                RefreshData();
                if (!tabMainContainer.TabPages.Contains(TabToSelect))// still not contained
                {
                    TabToSelect = tabGeneral;
                }
            }
            tabMainContainer.SelectedTab = TabToSelect;
            // A visible window is just brought to the front; a hidden one is opened through
            // OpenGUI.
            if (this.Visible == true)
            {
                this.Activate();
            }
            else
            {
                OpenGUI(false);
            }
        }

        /// <summary>
        /// Exceptions from NotificationBalloon are caught and logged, so they do not escape the
        /// notify-icon event handler.
        /// </summary>
        private void notifyIcon_BalloonTipShown(object sender, EventArgs e)
        {
            try
            {
                NotificationBalloon.BalloonTipShown();
            }
            catch (Exception ex)
            {
                Log.Exception("notifyIcon_BalloonTipShown", ex);
            }
        }


        /// <summary>
        /// Public entry point that forwards to NotificationBalloon; both the balloon-closed and
        /// balloon-clicked handlers call it.
        /// </summary>
        public void BalloonTipClosed()
        {
            NotificationBalloon.BalloonTipClosed();
        }
    }
}
