/*
 * Partial of MainForm that fills the PSR tab, shows wrapped tooltips over disabled controls, keeps
 * the KVM session menu item, button and timer in step with session state, opens the window and
 * loads firmware data on a BackgroundWorker, and handles Apply, OK, close, report and UPID
 * actions. Long work such as system info, audit logs, the PSR view or save, and UPID changes runs
 * through ProgressWindow callbacks that take (worker, args, object[] params). The rbOnLoad flag
 * stops the UPID radio handlers while LoadPsrTab sets them from code. The Tag values on the
 * toolTipIMSS control and the two consent combo boxes carry state between handlers.
 */
using Microsoft.Win32;
using PrivacyIconClientGui.AlertsUI;
using PrivacyIconClientGui.BL;
using PrivacyIconClientGui.Common;
using PrivacyIconClientGui.DAL;
using PrivacyIconClientGui.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace PrivacyIconClientGui.Forms
{
    public sealed partial class MainForm : Form
    {
        #region PSR

        /// <summary>
        /// Sets the PSR tab's text, then adds or removes the tab from the data in
        /// dataInfo._PSRInfo. Any exception is logged and swallowed, so the tab can be left
        /// part-filled.
        /// </summary>
        private void LoadPsrTab()
        {
            try
            {
                // Set text strings
                tabPsr.Text = guiStrings.psrTab.tabPsrName;
                lblPsrExplanation.Text = guiStrings.psrTab.lblPsrExplanation;
                gbUpid.Text = guiStrings.psrTab.gbUpid;
                rbUpidEnable.Text = guiStrings.psrTab.rbUpidEnable;
                rbUpidDisable.Text = guiStrings.psrTab.rbUpidDisable;
                gbPsr.Text = guiStrings.psrTab.gbPsr;
                btnViewPsrLog.Text = guiStrings.psrTab.btnViewPsr;
                btnSavePsrLog.Text = guiStrings.psrTab.btnSavePsr;
                gbBrand.Text = guiStrings.psrTab.gbBrand;
                lblBrand.Text = guiStrings.psrTab.lblBrand;

                // tooltips:
                SetToolTipEx(toolTipIMSS, btnViewPsrLog, GetToolTipStr(guiStrings.psrTab.btnViewPsrHelp));
                SetToolTipEx(toolTipIMSS, btnSavePsrLog, GetToolTipStr(guiStrings.psrTab.btnSavePsrHelp));

                Log.Verbose("LoadPsrTab: PsrCapabilityStatus: " + dataInfo._PSRInfo.PsrCapabilityStatus + ", UpidStatus: " + dataInfo._PSRInfo.UpidStatus);
                Log.Verbose("dataInfo._PSRInfo.Brand: " + dataInfo._PSRInfo.Brand);

                // Only the Enabled and Disabled values count as valid here. Any other UpidStatus
                // value makes this false.
                bool isValidPsrCapabilityStatus = dataInfo._PSRInfo.UpidStatus == Definitions.EEnabledStatus.Enabled
                    || dataInfo._PSRInfo.UpidStatus == Definitions.EEnabledStatus.Disabled;

                // Brand data counts as present when BrandString is non-null or Brand differs from
                // 9999u. The tab is shown if this or the status check above holds.
                bool isValidBrand = (dataInfo._PSRInfo.BrandString != null) || (dataInfo._PSRInfo.Brand != 9999u);

                if (isValidPsrCapabilityStatus || isValidBrand)
                {
                    // PSR tab should be shown
                    if(!tabMainContainer.TabPages.Contains(tabPsr))
                    {
                        tabMainContainer.TabPages.Add(tabPsr);
                    }

                    // While this flag is set, the CheckedChanged handlers below see a change made
                    // from code and do not start a UPID update.
                    rbOnLoad = true;

                    // General
                    if (isValidPsrCapabilityStatus)
                    {
                        rbUpidEnable.Enabled = true;
                        rbUpidDisable.Enabled = true;
                        tblUpid.Enabled = true;
                    }
                    else
                    {
                        rbUpidEnable.Enabled = false;
                        rbUpidDisable.Enabled = false;
                        tblUpid.Enabled = false;
                    }

                    // UPID Status
                    if (dataInfo._PSRInfo.UpidStatus == Definitions.EEnabledStatus.Enabled)
                    {
                        // Any status other than Enabled, including an invalid one, leaves the
                        // Disable button selected.
                        rbUpidEnable.Checked = true;
                        rbUpidDisable.Checked = false;
                    }
                    else
                    {
                        rbUpidEnable.Checked = false;
                        rbUpidDisable.Checked = true;
                    }

                    // Cleared only after both Checked values are set, so neither assignment can
                    // start a ProgressWindow.
                    rbOnLoad = false;

                    // PSR Log
                    btnViewPsrLog.Enabled =
                        (dataInfo._PSRInfo.UpidStatus == Definitions.EEnabledStatus.Enabled) &&
                        (dataInfo._PSRInfo.PsrCapabilityStatus == Definitions.EEnabledStatus.Enabled);
                    
                    // View and Save are enabled only when UpidStatus and PsrCapabilityStatus are
                    // both Enabled.
                    btnSavePsrLog.Enabled =
                        (dataInfo._PSRInfo.UpidStatus == Definitions.EEnabledStatus.Enabled) &&
                        (dataInfo._PSRInfo.PsrCapabilityStatus == Definitions.EEnabledStatus.Enabled);
                }
                else // PSR tab should not be shown
                {
                    if (tabMainContainer.TabPages.Contains(tabPsr))
                    {
                        tabMainContainer.TabPages.Remove(tabPsr);
                    }
                }

                // Gives both buttons the wider of their two widths, so translated texts don't
                // leave them uneven. For example, widths 90 and 120 make both at least 120 wide,
                // and height 0 sets no height limit.
                int maxWidth = Math.Max(btnViewPsrLog.Width, btnSavePsrLog.Width);
                btnViewPsrLog.MinimumSize = btnSavePsrLog.MinimumSize = new Size(maxWidth, 0);

                picUpidUacShield.Image = GetUacShieldImage();
                picPsrUacShield.Image = GetUacShieldImage();
            }
            catch (Exception ex)
            {
                Log.Exception("LoadPsrTab", ex);
            }
        }

        /// <summary>
        /// Sets the tooltip text and hooks the parent's MouseMove to parent_Move, which shows the
        /// tip by hand. A control with no parent gets only a warning and no tooltip.
        /// </summary>
        private void SetToolTipEx(ToolTip toolTip, Control control, string caption)
        {
            Control parent = control.Parent;
            if (parent == null)
            {
                Log.Warning(string.Format("Control [{0}] has Parent set to null", control.Name));
                return;
            }

            parent.MouseMove += new MouseEventHandler(parent_Move);
            toolTip.SetToolTip(control, caption);
        }

        /// <summary>
        /// Shows the tooltip only for a disabled child under the pointer, found through the
        /// parent's mouse position. toolTip.Tag remembers the child whose tip is showing, so moving
        /// inside it does not re-show the tip, and leaving it hides the tip.
        /// </summary>
        private void parent_Move(object sender, MouseEventArgs e)
        {
            ToolTip toolTip = this.toolTipIMSS;
            Control parent = sender as Control;
            Control lastToolTipControl = toolTip.Tag as Control;

            if (parent == null)
            {
                if (lastToolTipControl != null)
                {
                    toolTip.Hide(lastToolTipControl);
                }

                toolTip.Tag = null;
                return;
            }

            Control childControl = parent.GetChildAtPoint(e.Location);
            // Moving over empty space or over an enabled child hides any tip that was shown by
            // hand and clears the remembered control.
            if (childControl == null || childControl.Enabled)
            {
                if (lastToolTipControl != null)
                {
                    toolTip.Hide(lastToolTipControl);
                }

                toolTip.Tag = null;
                return;
            }

            if (childControl == lastToolTipControl)
            {
                return;
            }
            else
            {
                if (lastToolTipControl != null) // if there is a currently visible tool tip
                {
                    toolTip.Hide(lastToolTipControl);
                }

                toolTip.Tag = childControl;
                // Shows the tip that SetToolTipEx stored for this control, placed at the control's
                // centre.
                toolTip.Show(toolTip.GetToolTip(childControl), childControl, childControl.Width / 2, childControl.Height / 2);
            }
        }

        /// <summary>
        /// Wraps str into lines of about maxLineLength characters, breaking only at recorded
        /// separators. A separator is a character followed by a space. For Chinese, Japanese and
        /// Korean UI cultures, most non-ASCII characters also count. A run with no separator is
        /// never cut, so a line can be longer than the limit.
        /// </summary>
        private List<string> SplitToolTipStr(string str, int maxLineLength)
        {
            var strList = new List<string>();
            int startIdx = 0;
            int maxSeparatorIdx = -1;
            for (int idx = 0; idx < str.Length; idx++)
            {
                // If the line length (including idx) is reached and there is a space to split the line
                if (((idx - startIdx + 1) > maxLineLength) && maxSeparatorIdx > -1)
                {
                    string line = str.Substring(startIdx, maxSeparatorIdx - startIdx + 1).TrimStart();
                    // If the trimmed piece is empty, startIdx stays where it is and the cut is
                    // tried again on a later character.
                    if (line != string.Empty)
                    {
                        strList.Add(line);
                        startIdx = maxSeparatorIdx + 1;
                    }
                }

                if (idx + 1 < str.Length)
                {
                    char currChar = str[idx];
                    char nextChar = str[idx + 1];

                    if (Thread.CurrentThread.CurrentUICulture.Name.StartsWith("zh") ||
                        Thread.CurrentThread.CurrentUICulture.Name.StartsWith("ja") ||
                        Thread.CurrentThread.CurrentUICulture.Name.StartsWith("ko"))
                    {
                        // Any character at 0x80 or above, except U+FFFD, may end a line. It may
                        // not end one when the next character is the localized period, '?', '!' or
                        // ')', so those marks don't start a new line.
                        if ((currChar >= 0x80) && // char is double byte
                            (currChar != '\ufffd')) // not a char that we want to add a space before/after it
                        {
                            if ((nextChar == guiStrings.period[0]) ||
                                (nextChar == '?') ||
                                (nextChar == '!') ||
                                (nextChar == ')'))
                            {
                                // The continue skips the space check below, so a CJK character is
                                // never marked as a separator by the ASCII rule.
                                continue;
                            }
                            else
                            {
                                maxSeparatorIdx = idx;
                                continue;
                            }
                        }
                    }

                    // A character before a space is a break point, unless that character is '(',
                    // so an opening parenthesis is not left at the end of a line.
                    if ((currChar != '(') && (nextChar == ' '))
                    {
                        maxSeparatorIdx = idx;
                    }
                }
            }

            // Adds whatever text follows the last cut as the final line.
            if (startIdx < str.Length)
            {
                string line = str.Substring(startIdx).TrimStart();
                if (line != string.Empty)
                {
                    strList.Add(line);
                }
            }

            return strList;
        }

        /// <summary>
        /// Wraps tooltip text at 70 characters through SplitToolTipStr and joins the lines with
        /// newlines. Null or empty input comes back unchanged.
        /// </summary>
        private string GetToolTipStr(string str)
        {
            if (str == null || str.Length == 0)
            {
                return str;
            }
            
            const int MaxLineLength = 70;
            List<string> strList = SplitToolTipStr(str, MaxLineLength);
            
            StringBuilder sb = new StringBuilder();
            foreach (string line in strList)
            {
                sb.AppendLine(line);
            }
            // Only the trailing newline characters that AppendLine added are trimmed.
            return sb.ToString().TrimEnd(Environment.NewLine.ToCharArray());
        }
        #endregion

        /// <summary>
        /// Updates session controls on the UI thread. When called from another thread it re-enters
        /// itself through Invoke, which waits until the UI thread has run it.
        /// </summary>
        private void SetKVMControlSessionStarted(bool isSessionStarted)
        {
            if (this.InvokeRequired)
            {
                SetSessionStartedDelegate s = new SetSessionStartedDelegate(this.SetKVMControlSessionStarted);

                object[] args = { isSessionStarted };
                this.Invoke(s, args);
            }
            else
            {
                if (isSessionStarted)
                {
                    // The context-menu item is created once per session and only retitled on later
                    // calls, so repeated start notices don't add duplicate items.
                    if (StopKVMToolStripItem == null)
                    {
                        StopKVMToolStripItem = this.contextMenuStrip.Items.Add(guiStrings._AMTTab.btnStopSessions, null, btnKVMStopSession_Click);
                    }
                    else
                    {
                        StopKVMToolStripItem.Text = guiStrings._AMTTab.btnStopSessions;
                    }

                    if (this.btnStopSessions != null)
                    {
                        this.btnStopSessions.Enabled = true;
                    }

                    if (!timer_KVMConnectedIcon.Enabled)
                    {
                        timer_KVMConnectedIcon.Start();
                    }

                    // Language and message-size changes are locked while KVM is connected or user
                    // consent is requested.
                    if (this.dataInfo._KVM.KVMsession == PrivacyIconClientGui.Common.Definitions.EConnectionStatus.CONNECTED ||
                        this.dataInfo.userConsent.UserConsentState == PrivacyIconClientGui.Common.Definitions.EUserConsentState.REQUESTED)
                    {
                        this.cbUCLanguages.Enabled = false;
                        this.cbMEMessageSize.Enabled = false;
                    }
                }
                else
                {
                    // Disable connected KVMwBlade status only if all Sessions Actives are recognized as NON_ACTIVE
                    if (this.dataInfo._KVM.KVMsession != PrivacyIconClientGui.Common.Definitions.EConnectionStatus.CONNECTED &&
                        this.dataInfo._AMTInfo.IDERActivatation != PrivacyIconClientGui.Common.Definitions.EActive.ACTIVE &&
                        this.dataInfo._AMTInfo.SOLActivatation != PrivacyIconClientGui.Common.Definitions.EActive.ACTIVE &&
                        this.dataInfo.userConsent.UserConsentState != Common.Definitions.EUserConsentState.GRANTED)
                    {
                        if (StopKVMToolStripItem != null)
                        {
                            // The item is removed, disposed and nulled so the next session start
                            // builds a new one.
                            this.contextMenuStrip.Items.Remove(StopKVMToolStripItem);
                            StopKVMToolStripItem.Dispose();
                            StopKVMToolStripItem = null;
                        }

                        if (this.btnStopSessions != null)
                        {
                            this.btnStopSessions.Enabled = false;
                        }

                        if (timer_KVMConnectedIcon.Enabled)
                        {
                            timer_KVMConnectedIcon.Stop();
                        }

                        this.SetNotifyIconImage();

                        // The language combo is re-enabled only if it is disabled and no consent
                        // apply is pending. It is then enabled only when checkLanguageUpdate
                        // returns true.
                        if (!this.cbUCLanguages.Enabled && !this.enable_UC_Apply)
                        {
                            this.cbUCLanguages.Enabled = PrivacyIconClientGui.DAL.DataProvider.checkLanguageUpdate();
                        }

                        // Message size stays disabled only while the control mode is
                        // INFORMATION_UNAVAILABLE.
                        this.cbMEMessageSize.Enabled = !(this.dataInfo.provisioningInfo.controlMode == Common.Definitions.ControlMode.INFORMATION_UNAVAILABLE);
                    }
                }
            }
        }

        private void ShowKVMControls(bool showKVMControls)
        {
            try
            {
                this.lblKVMSessionStatusCaption.Visible = showKVMControls;
                this.picKVMSessionStatusIcon.Visible = showKVMControls;
                this.lblKVMSessionStatusValue.Visible = showKVMControls;
            }
            catch (Exception ex)
            {
                Common.Log.Exception("ShowKVMControls", ex);
            }
        }

        private void ShowCIRAControls(bool showCIRAControls)
        {
            try
            {
                this.lblFCFHConnectionStatusCaption.Visible = showCIRAControls;
                this.GBFastCallForHelp.Visible = showCIRAControls;
            }
            catch (Exception ex)
            {
                Common.Log.Exception("ShowCIRAControls", ex);
            }
        }

        /// <summary>
        /// Uses fields set elsewhere. The request button needs both _isFCFHEnabled and
        /// _isBtnFCFHEnabled, and the hotkey label and button show together.
        /// </summary>
        private void EnableCIRAControls()
        {
            try
            {
                this.picFCFHConnectionStatusIcon.Enabled = _isFCFHEnabled;
                this.btnFCFHRequest.Enabled = _isFCFHEnabled && _isBtnFCFHEnabled;
                this.lblCiraCilaHotKey.Visible = _isFCFHHotKeyEnabled;
                this.btnChangeCiraCilaHotkey.Visible = _isFCFHHotKeyEnabled;
            }
            catch (Exception ex)
            {
                Common.Log.Exception("EnableCIRAControls", ex);
            }
        }

        private void EnableKVMControls(bool EnableControls)
        {
            try
            {
                this.picKVMSessionStatusIcon.Enabled = EnableControls;
            }
            catch (Exception ex)
            {
                Common.Log.Exception("EnableKVMControls", ex);
            }
        }

        /// <summary>
        /// The form is shown before LoadForm. A preset TabToSelect wins over the last remembered
        /// tab index. With loadFWData false, no new firmware data is loaded, and the form shows
        /// whatever dataInfo already holds.
        /// </summary>
        public void OpenGUI(bool loadFWData = true)
        {
            this.ShowInTaskbar = true;

            Show();

            LoadForm();

            if (TabToSelect != null)
            {
                tabMainContainer.SelectedTab = TabToSelect;
            }
            else
            {
                tabMainContainer.SelectedIndex = MainContainerLastSelectedIndex;
            }


            Activate();

            this.WindowState = System.Windows.Forms.FormWindowState.Normal;

            // Stores the tab actually selected, which the closing handler later checks to mark
            // events reviewed.
            MainContainerLastSelectedIndex = tabMainContainer.SelectedIndex;

            if (loadFWData)
            {
                LoadDataInBackgroundWorker();
            }

            SetServiceStatus();
           
        }

        private void LoadDataInBackgroundWorker()
        {
            try
            {
                // A request made while a load is running is dropped, so at most one load runs at a
                // time. It is logged, not queued.
                if (!backgroundWorker_LoadFWData.IsBusy)
                {
                    BackgroundWorkerArg arg = new BackgroundWorkerArg();
                    arg.dataInfo = dataInfo;
                    arg.guiStrings = guiStrings;
                    backgroundWorker_LoadFWData.RunWorkerAsync(arg);
                    Common.Log.Verbose("backgroundWorker_LoadFWData.RunWorkerAsync");
                }
                else
                {
                    Common.Log.Verbose("backgroundWorker_LoadFWData.IsBusy");
                }
            }
            catch (Exception ex)
            {
                Common.Log.Exception("backgroundWorker_LoadFWData.RunWorkerAsync()", ex);
            }
        }

        /// <summary>
        /// Runs on a worker thread. The form's dataInfo and guiStrings come in through
        /// BackgroundWorkerArg, and dataInfoBL.LoadData fills them.
        /// </summary>
        private void backgroundWorker_LoadFWData_DoWork(object sender, DoWorkEventArgs e)
        {
            Common.Log.Verbose("backgroundWorker_LoadFWData_DoWork");

            PrivacyIconClientGui.Common.DataInfo dataInfoWP = ((BackgroundWorkerArg)e.Argument).dataInfo;
            PrivacyIconClientGui.Common.GUIStrings guiStringsWP = ((BackgroundWorkerArg)e.Argument).guiStrings;

            // A worker thread does not take the UI thread's culture. Copying the GUI culture makes
            // any text or numbers formatted during the load follow the chosen language.
            if (Thread.CurrentThread.CurrentUICulture != guiStringsWP.CultureInfo)
            {
                Thread.CurrentThread.CurrentUICulture = guiStringsWP.CultureInfo;
                Thread.CurrentThread.CurrentCulture = guiStringsWP.CultureInfo;
            }

            this.dataInfoBL.LoadData(ref dataInfoWP, ref guiStringsWP);
        }

        /// <summary>
        /// BackgroundWorker raises this on the thread that started it, here the UI thread, so
        /// controls can be updated directly. On a cancelled run only the cursor is reset.
        /// </summary>
        private void backgroundWorker_LoadFWData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Common.Log.Verbose("backgroundWorker_LoadFWData_RunWorkerCompleted");

            if (!e.Cancelled)
            {
                if (updateExtendedDisplayData)
                {
                    // The flag is cleared before the check, so this extra step runs at most once
                    // per request, even when the conditions fail.
                    updateExtendedDisplayData = false;
                    if (dataInfo._AMTInfo.AMTProvisionProgress == Common.Definitions.EAMT_PROVISIONING_PROGRESS.PROVISIONING_STATE_POST
                         && dataInfo._KVM.KVMEnabled == Common.Definitions.EEnabledStatus.Enabled)
                    {
                        // Register required events to refilter ExtendedDisplay when exclusive mode is ON.
                        Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEventsDisplaySettingsChanged);
                        // Runs only once provisioning is PROVISIONING_STATE_POST and KVM is
                        // enabled. It comes after the display-settings handler is attached.
                        UpdateKVMData();
                    }

                }

                RefreshForm();
                if (this._AMTNetworkInformation != null && this._AMTNetworkInformation.Visible)
                {
                    // The network information window is refreshed only while it is open and
                    // visible.
                    this._AMTNetworkInformation.RefreshData();
                }
                
                checkRetryLoadFWData(); // Retry FW Data only if it was triggered by this instance.
            }

            this.SetCursorDefault();
        }

        private void m_picBoxQuestion_Click(object sender, EventArgs e)
        {
            // A click on the question icon acts like a click on the help link's first link.
            this.llHelp_LinkClicked(sender, new LinkLabelLinkClickedEventArgs(this.llHelp.Links[0]));
        }

        /// <summary>
        /// On a failed save it returns early, so Apply stays enabled and the combo Tags stay set,
        /// and the user can retry.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {

            Cursor.Current = Cursors.WaitCursor;

            if (!SaveUserConfiguration())
            {
                return;
            }

            btnApply.Enabled = false;
            // Tag must hold a boxed int for this cast. A value of 1 locks the language combo after
            // a successful apply.
            if ((int)cbUCLanguages.Tag == 1)
            {
                cbUCLanguages.Enabled = false;
            }

            this.cbUCLanguages.Tag = 0;
            this.cbMEMessageSize.Tag = 0;

        }

        /// <summary>
        /// Saves only when Apply is enabled, that is, when changes are pending. The closing handler
        /// is then called directly, and because the reason is None it hides the form. A failed save
        /// leaves the window open.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {

            Cursor.Current = Cursors.WaitCursor;

            if (btnApply.Enabled) // applay button is enabled, we should save user setting
            {
                if (SaveUserConfiguration())
                {
                    MainForm_FormClosing(this, new FormClosingEventArgs(CloseReason.None, true));
                }
            }
            else //Applay button is disabled,GUI closes without updating FW
            {
                MainForm_FormClosing(this, new FormClosingEventArgs(CloseReason.None, true));
            }

        }

        /// <summary>
        /// Writes the two checkbox settings to the current user's registry first, so they are saved
        /// even if a firmware setting below fails. It returns false only when the language or zoom
        /// change is rejected.
        /// </summary>
        private bool SaveUserConfiguration()
        {
            // save show application window state
            Common.RegistryManger.SetRegistryValue(
                "UserAppAutoStart",
                (this.CBShowApplication.Checked) ? "1" : "0",
                Common.Definitions.RegistryType.CurrentUser,
                "Software\\Intel\\PIcon\\Setting");
            dataInfo.generalInformation.UserAppAutoStart = this.CBShowApplication.Checked;

            // Save show user window state
            this.dataInfo.generalInformation.ShowUserNotification = this.CBShowUserNotification.Checked;

            // Save show user notification state in the registy 
            Common.RegistryManger.SetRegistryValue(
                "ShowUserNotification",
                (this.CBShowUserNotification.Checked) ? "1" : "0",
                Common.Definitions.RegistryType.CurrentUser,
                "Software\\Intel\\PIcon\\Setting");

            // SBT and SBT1 SKUs skip the language and zoom settings entirely.
            if (dataInfo.generalInformation.AMTSKU != Common.Definitions.EAMTSKU.SBT && dataInfo.generalInformation.AMTSKU != Common.Definitions.EAMTSKU.SBT1)
            {
                string errorMsg = "";

                bool languageError = false;

                if (cbUCLanguages.SelectedIndex >= 0)
                {
                    // Each language combo item is a DictionaryEntry whose Key converts to an int
                    // matching a UCLanguages value.
                    Common.Definitions.UCLanguages newUcLanguage =
                        (PrivacyIconClientGui.Common.Definitions.UCLanguages)
                        Convert.ToInt32(((DictionaryEntry)cbUCLanguages.SelectedItem).Key);

                    if (dataInfo.userConsent.Language != newUcLanguage)
                    {
                        // Firmware is called only when the value actually changed. The cached
                        // value is updated only after the call succeeds.
                        if (PrivacyIconClientGui.DAL.DataProvider.setKVMLanguage(Convert.ToInt16(newUcLanguage)))
                        {
                            this.dataInfo.userConsent.Language = newUcLanguage;
                        }
                        else
                        {
                            errorMsg = guiStrings.commonSrvTab.MSGCannotChangeLanguage + " ";
                            languageError = true;
                        }
                    }
                    else
                    {
                        this.cbUCLanguages.Tag = 0;

                    }
                }

                if (cbMEMessageSize.SelectedIndex != -1)
                {
                    var selectedZoomLevel = (cbMEMessageSize.Items[cbMEMessageSize.SelectedIndex] as ItemValue);
                    if (null != selectedZoomLevel && dataInfo.userConsent.Zoom != selectedZoomLevel.Value)
                    {
                        if (PrivacyIconClientGui.DAL.DataProvider.setKVMZoom(Convert.ToInt16(selectedZoomLevel.Value)))
                        {
                            this.dataInfo.userConsent.Zoom = selectedZoomLevel.Value;
                        }
                        else
                        {
                            // When both changes fail, the message reads language error, space,
                            // period-plus-space string, zoom error.
                            if (languageError)
                            {
                                errorMsg = errorMsg + guiStrings.periodPlusSpace;
                            }

                            errorMsg = errorMsg + guiStrings.commonSrvTab.MSGCannotChangeZoom;
                        }
                    }
                }

                if (errorMsg != "")
                {
                    // The guard stops a second error box while one is already open. Focus goes to
                    // the language combo if it failed, otherwise to the zoom combo.
                    if (!showMessageBox_)
                    {
                        showMessageBox_ = true;
                        PrivacyIconClientGui.Common.MessageManager.ShowErrorMessage(this, errorMsg);
                        showMessageBox_ = false;

                        this.ActiveControl = (languageError) ? cbUCLanguages : cbMEMessageSize;
                    }
                    // Returns false even when the message box was suppressed, so callers never
                    // close or clear state after a failure.
                    return false;
                }
            }

            return true;
        }

        private void m_btnMinimize_Click(object sender, EventArgs e)
        {
            // Close runs MainForm_FormClosing, which cancels a user close, so this only hides the
            // window.
            this.Close();
        }

        private void m_notification_checkbox_CheckedChanged(object sender, EventArgs e)
        {
            this.btnApply.Enabled = true;
        }

        /// <summary>
        /// Hides the window instead of closing it, except on application exit, Task Manager close
        /// or Windows shutdown. Every other reason, including the None passed by OK, is cancelled,
        /// so the form stays alive for OpenGUI.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            PrivacyIconClientGui.Common.Log.Verbose("MainForm_FormClosing e.CloseReason=" + e.CloseReason);

            this.enable_UC_Apply = false;

            this.tmrNotifyIconSingleClick.Enabled = false;
            // Events are marked reviewed only when the first tab was last selected and the window
            // was actually showing.
            if ((int)MainContainerLastSelectedIndex == 0 && this.Visible)
            {
                this.SetAllEventsReviewed();
            }

            this.Hide();

            if (e.CloseReason == CloseReason.ApplicationExitCall || e.CloseReason == CloseReason.TaskManagerClosing || e.CloseReason == CloseReason.WindowsShutDown)
            {
                e.Cancel = false;
            }
            else
                e.Cancel = true;

            // Clears the pending-change markers so a reopened window starts with none.
            this.cbUCLanguages.Tag = 0;
            this.cbMEMessageSize.Tag = 0;

            //reduce memory usage when app is being closed
            Program.EmptyWorkingSet(System.Diagnostics.Process.GetCurrentProcess().Handle);

        }

        private void llHelp_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Only the Space key opens help. The help form is created first and then shown as a
            // modal dialog.
            if (e.KeyCode != System.Windows.Forms.Keys.Space) return;
            CreateHelpForm();
            this.helpForm.ShowDialog();
        }

        private void btnExtendedSystemDetails_Click(object sender, EventArgs e)
        {
            // ProgressWindow runs ShowSystemInfo as its callback and blocks while it runs. The
            // using block disposes it after it closes.
            using (ProgressWindow dlg = new ProgressWindow(this.ShowSystemInfo, null, PrivacyIconClientGui.Properties.Resources.EVENTS_MAIN_TITLE, PrivacyIconClientGui.Properties.Resources.RETREIVING_SYSTEM_INFORMATION, 40, RightToLeftLayout))
            {
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Any path other than a successful open, including an exception (which still passes on
        /// after the finally block), shows the error message.
        /// </summary>
        private void ShowSystemInfo(System.ComponentModel.BackgroundWorker worker, System.ComponentModel.DoWorkEventArgs e, object[] obj)
        {
            bool openFile = false;
            try
            {
                BL.DataInfoBusLogic.LoadSystemInfo(ref this.dataInfo, ref this.dataInfoBL);

                string systemInfoFilePath;
                string errorMsg = dataInfoBL.systemReport.CreateSystemInfoReport(out systemInfoFilePath);
                // The report is opened only when no error text came back and the returned path is
                // non-empty and exists.
                if (errorMsg.Length == 0 && systemInfoFilePath.Length > 0 && System.IO.File.Exists(systemInfoFilePath))
                {
                    long retVal = Common.UriHandlerUtils.OpenDefaultHanlder(systemInfoFilePath);
                    // Only a shell result above SHELL_EXECUTE_ERROR_CODE_LIMIT counts as a
                    // successful open. The report path is stored even when opening fails.
                    if (retVal > Common.UriHandlerUtils.SHELL_EXECUTE_ERROR_CODE_LIMIT)
                    {
                        openFile = true;
                    }

                    this.dataInfo.commonServicesInfo.SystemInfoFilePath = systemInfoFilePath;
                }

            }
            finally
            {
                if (!openFile)
                {
                    MessageManager.ShowErrorMessage(this, Properties.Resources.EXTENDED_SYSTEM_DETAILS_ERROR_MESSAGE);
                }
            }

        }

        private void btnViewAuditLogs_Click(object sender, EventArgs e)
        {
            using (ProgressWindow dlg = new ProgressWindow(this.GenerateAuditLogsReport, null, PrivacyIconClientGui.Properties.Resources.EVENTS_MAIN_TITLE, PrivacyIconClientGui.Properties.Resources.AUDITLOGS_IN_PROGRESS_MESSAGE, 40, RightToLeftLayout))
            {
                dlg.ShowDialog();
            }

        }

        /// <summary>
        /// Success here means the report was created from a non-empty dataInfo.auditLogs. An empty
        /// log or a failed report shows the error message.
        /// </summary>
        private void GenerateAuditLogsReport(System.ComponentModel.BackgroundWorker worker, System.ComponentModel.DoWorkEventArgs e, object[] obj)
        {
            bool openFile = false;
            try
            {
                DAL.DataProvider.GetAuditLogs();

                if (!string.IsNullOrEmpty(dataInfo.auditLogs))
                {
                    if (this.dataInfoBL.systemReport.CreateAuditLogReport(this.dataInfo.auditLogs))
                    {
                        openFile = true;
                    }
                }
            }
            finally
            {
                if (!openFile)
                {
                    PrivacyIconClientGui.Common.MessageManager.ShowErrorMessage(this, PrivacyIconClientGui.Properties.Resources.AUDITLOGS_ERROR_MESSAGE);
                }
            }

        }

        /// <summary>
        /// CheckedChanged fires on both check and uncheck, so only the button that becomes checked
        /// acts. Programmatic changes during LoadPsrTab are ignored through rbOnLoad.
        /// </summary>
        private void rbUpidEnable_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton selectedRB = sender as RadioButton;
            if (selectedRB == null)
            {
                Common.Log.Error("Sender is not a RadioButton");
                return;
            }

            if (selectedRB.Checked && !rbOnLoad)
            {
                Common.Log.Verbose("rbUpidEnable_Click");
                // Update UPID
                object[] param = new object[1];
                // True tells UpdateUpid to enable.
                param[0] = true;
                using (ProgressWindow dlg = new ProgressWindow(this.UpdateUpid, param, PrivacyIconClientGui.Properties.Resources.EVENTS_MAIN_TITLE, PrivacyIconClientGui.Properties.Resources.ENABLE_UPID_IN_PROGRESS_MESSAGE, 40, RightToLeftLayout))
                {
                    dlg.ShowDialog();
                }
            }
        }

        private void rbUpidDisable_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton selectedRB = sender as RadioButton;
            if (selectedRB == null)
            {
                Common.Log.Error("Sender is not a RadioButton");
                return;
            }

            if (selectedRB.Checked && !rbOnLoad)
            {
                Common.Log.Verbose("rbUpidDisable_Click");
                // Update UPID
                object[] param = new object[1];
                // False tells UpdateUpid to disable.
                param[0] = false;

                using (ProgressWindow dlg = new ProgressWindow(this.UpdateUpid, param, PrivacyIconClientGui.Properties.Resources.EVENTS_MAIN_TITLE, PrivacyIconClientGui.Properties.Resources.DISABLE_UPID_IN_PROGRESS_MESSAGE, 40, RightToLeftLayout))
                {
                    dlg.ShowDialog();
                }
            }
        }

        private void btnViewPsrLog_Click(object sender, EventArgs e)
        {
            Common.Log.Verbose("btnViewPsrLog_Click");
            using (ProgressWindow dlg = new ProgressWindow(this.GetAndViewPsrString, null, PrivacyIconClientGui.Properties.Resources.EVENTS_MAIN_TITLE, PrivacyIconClientGui.Properties.Resources.PSR_VIEW_IN_PROGRESS_MESSAGE, 40, RightToLeftLayout))
            {
                dlg.ShowDialog();
            }
        }

        private void btnSavePsrLog_Click(object sender, EventArgs e)
        {
            Common.Log.Verbose("btnSavePsrLog_Click");
            // A cancelled dialog returns before any work starts. The chosen path goes to
            // SavePsrRaw as its single parameter.
            SaveFileDialog psrSaveFileDialog = new SaveFileDialog();
            psrSaveFileDialog.Filter = "Binary files (*.bin)|*.bin";
            psrSaveFileDialog.RestoreDirectory = true;
            if (psrSaveFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                Common.Log.Error("failed getting path to save to");
                return;
            }

            string psrSaveFilePath = psrSaveFileDialog.FileName;
            Common.Log.Verbose("Path to save PSR raw data: " + psrSaveFilePath);

            object[] param = new object[1];
            param[0] = psrSaveFilePath;
            using (ProgressWindow dlg = new ProgressWindow(this.SavePsrRaw, param, PrivacyIconClientGui.Properties.Resources.EVENTS_MAIN_TITLE, PrivacyIconClientGui.Properties.Resources.PSR_SAVE_IN_PROGRESS_MESSAGE, 40, RightToLeftLayout))
            {
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// obj[0] must be a bool. The change runs through Program.RunAsAdmin as the "EnableUpid" or
        /// "DisableUpid" command, and a failure is logged and shown.
        /// </summary>
        private void UpdateUpid(System.ComponentModel.BackgroundWorker worker, System.ComponentModel.DoWorkEventArgs e, object[] obj)
        {
            bool isEnabled = (bool)obj[0];

            try
            {
                Program.RunAsAdmin(isEnabled ? "EnableUpid" : "DisableUpid", dataInfo, string.Empty);

            }
            catch (Exception ex)
            {
                Common.Log.Exception(isEnabled ? "Enabling UPID" : "Disabling UPID", ex);
                PrivacyIconClientGui.Common.MessageManager.ShowErrorMessage(this,
                    isEnabled ? PrivacyIconClientGui.Properties.Resources.ENABLE_UPID_ERROR_MESSAGE : PrivacyIconClientGui.Properties.Resources.DISABLE_UPID_ERROR_MESSAGE);
            }

            // Runs after both success and failure, so the PSR controls show the state after the
            // attempt.
            this.RefreshPsrUI();
        }
    }
}
