/*
 * Fills and drives part of the main settings window: the input privacy report (PSR) tab with its
 * UPID radio buttons, tooltips that also appear over disabled buttons, the remote-session
 * controls, and the window's open, apply, OK and close paths. Firmware data is loaded on a
 * BackgroundWorker and applied to the form in its completion handler. Longer actions (UPID
 * changes, PSR view and save, system details, audit logs) run as ProgressWindow callbacks that
 * take a worker, its event args and an object array. The shared flag rbOnLoad mutes the UPID radio
 * handlers while code sets them. Closing by the user only hides the form, so OpenGUI can show it
 * again and reload data.
 */
using System;
using System.Runtime;
using System.Runtime.ExceptionServices;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Win32;
using System.IO;
using System.Management;
using System.Collections;
using PrivacyIconClientGui.Common;
using static PrivacyIconClientGui.Common.Definitions;
using PrivacyIconClientGui.BL;
using PrivacyIconClientGui.DAL;
using PrivacyIconClientGui.Properties;
using System.Text;
using System.Threading;
using System.Linq;

namespace PrivacyIconClientGui.Forms
{
    public sealed partial class MainForm : Form
    {
        #region Input Privacy Report

        /// <summary>
        /// Localizes the PSR tab, then adds or removes it from the tab control based on UPID status
        /// and brand. Any exception is logged and swallowed, so a failure part way leaves the tab
        /// partly filled rather than stopping the form load.
        /// </summary>
        private void LoadPsrTab()
        {
            try
            {

                this.tabPsr.Text = guiStrings.psrTab.tabPsrName;
                this.lblPsrExplanation.Text = guiStrings.psrTab.lblPsrExplanation;

                // UPID
                this.gbUpid.Text = guiStrings.psrTab.gbUpid;
                this.rbUpidEnable.Text = guiStrings.psrTab.rbUpidEnable;
                this.rbUpidDisable.Text = guiStrings.psrTab.rbUpidDisable;

                // PSR
                this.gbPsr.Text = guiStrings.psrTab.gbPsr;
                this.btnViewPsrLog.Text = guiStrings.psrTab.btnViewPsr;
                this.btnSavePsrLog.Text = guiStrings.psrTab.btnSavePsr;

                // Branding
                this.gbBrand.Text = guiStrings.psrTab.gbBrand;
                this.lblBrand.Text = guiStrings.psrTab.lblBrand;

                // Tooltips
                SetToolTipEx(this.toolTipIMSS, this.btnViewPsrLog, this.GetToolTipStr(guiStrings.psrTab.btnViewPsrHelp));
                SetToolTipEx(this.toolTipIMSS, this.btnSavePsrLog, this.GetToolTipStr(guiStrings.psrTab.btnSavePsrHelp));

                // Logging reads _PSRInfo.Brand and calls ToString on the status values, all inside
                // the try, so a failure here skips all later setup.
                Log.Verbose("LoadPsrTab: PsrCapabilityStatus: " + dataInfo._PSRInfo.PsrCapabilityStatus.ToString() +
                    ", UpidStatus: " + dataInfo._PSRInfo.UpidStatus.ToString());
                Log.Verbose("dataInfo._PSRInfo.Brand: " + dataInfo._PSRInfo.Brand.ToString());

                // UPID counts as supported only when its status is exactly Enabled or Disabled;
                // any other value, such as NotSupported, makes this false.
                bool is_upid_supported = dataInfo._PSRInfo.UpidStatus == EEnabledStatus.Enabled ||
                    dataInfo._PSRInfo.UpidStatus == EEnabledStatus.Disabled ? true : false;
                // Only display the PSR tab if we are running on an SKU that supports UPID
                // or branding exists on this machine
                if (is_upid_supported || dataInfo._PSRInfo.Brand != 9999)
                {
                    // Add PSR tab to Tab Controller if it's not already there
                    if (!tabMainContainer.TabPages.Contains(tabPsr))
                    {
                        tabMainContainer.TabPages.Add(tabPsr);
                    }

                    // While rbOnLoad is true, the CheckedChanged handlers ignore the programmatic
                    // Checked changes below, so loading the tab does not start an enable or
                    // disable UPID action.
                    rbOnLoad = true;
                    if (is_upid_supported)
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

                    // Any status other than Enabled, including an unsupported one, selects the
                    // Disable radio button, so exactly one of the two is always checked.
                    if (dataInfo._PSRInfo.UpidStatus == EEnabledStatus.Enabled)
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

                    // Viewing and saving the PSR log need both UPID and PSR capability to be
                    // Enabled; RefreshPsrUI applies the same rule after a UPID change.
                    btnViewPsrLog.Enabled = dataInfo._PSRInfo.UpidStatus == EEnabledStatus.Enabled && dataInfo._PSRInfo.PsrCapabilityStatus == EEnabledStatus.Enabled;
                    btnSavePsrLog.Enabled = dataInfo._PSRInfo.UpidStatus == EEnabledStatus.Enabled && dataInfo._PSRInfo.PsrCapabilityStatus == EEnabledStatus.Enabled;
                }
                else
                {
                    // Remove the PSR tab if it is there and the feature is not enabled
                    if (tabMainContainer.TabPages.Contains(tabPsr))
                    {
                        tabMainContainer.TabPages.Remove(tabPsr);
                    }
                }

                // Gives both PSR buttons the width of the wider one so they line up; a height of 0
                // in MinimumSize sets no height limit.
                int buttonWidth = Math.Max(this.btnViewPsrLog.Width, this.btnSavePsrLog.Width);
                this.btnViewPsrLog.MinimumSize = this.btnSavePsrLog.MinimumSize = new Size(buttonWidth, 0);

                // Shows UAC shield if Windows did not show when form loads
                picUpidUacShield.Image = GetUacShieldImage();
                picPsrUacShield.Image = GetUacShieldImage();
            }
            catch (Exception e)
            {
                Log.Exception("LoadPsrTab", e);
            }
        }
        #endregion

        #region Tooltips
        /// <summary>
        /// Attaches parent_Move to the control's parent and registers the caption with the tooltip.
        /// A control with no parent only gets a warning, and its caption is never registered. Each
        /// call adds one more MouseMove handler to the parent.
        /// </summary>
        private void SetToolTipEx(ToolTip toolTip, Control control, string caption)
        {
            // Need to have the tooltip appear when a disabled button is hovered.
            // To do this, we need to give the button a parent so that we can track
            // mouse movement on the entire GroupBox.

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
        /// Handles mouse moves over a parent control and shows the tooltip of a disabled child
        /// under the cursor. The tooltip's Tag holds the control whose tip is showing now, so the
        /// tip is shown once per entry rather than on every move. Moving onto empty space or an
        /// enabled child hides it and clears Tag; enabled children keep the tooltip's normal hover
        /// behaviour.
        /// </summary>
        private void parent_Move(object sender, MouseEventArgs e)
        {
            ToolTip toolTip = this.toolTipIMSS;
            Control parent = sender as Control;
            Control tag = toolTip.Tag as Control;

            if (parent == null)
            {
                if (tag != null)
                {
                    toolTip.Hide(tag);
                }
                toolTip.Tag = null;
                return;
            }

            // GetChildAtPoint takes the point in parent coordinates, which is what
            // MouseEventArgs.Location gives for the parent's own event.
            Control control = parent.GetChildAtPoint(e.Location);
            if (control == null || control.Enabled)
            {
                if (tag != null)
                {
                    toolTip.Hide(tag);
                }
                toolTip.Tag = null;
                return;
            }

            // Still over the same disabled control, so the visible tip is left alone instead of
            // being shown again on every mouse move.
            if (control == tag)
            {
                return;
            }

            if (tag != null)
            {
                toolTip.Hide(tag);
            }
            toolTip.Tag = control;
            // Shows the registered caption anchored at the centre of the control, for example at
            // (40, 12) for an 80 by 24 button.
            toolTip.Show(toolTip.GetToolTip(control), control, control.Width / 2, control.Height / 2);
        }

        /// <summary>
        /// Word-wraps str into lines of about maxLineLength chars, breaking after the last allowed
        /// break point. For example, with max 10, "aaa bbb ccc dd" records breaks at index 2 and 6.
        /// At i = 10 it cuts "aaa bbb" and moves start to 7. The rest gives "ccc dd". A run with no
        /// break point longer than the max stays on one line.
        /// </summary>
        private List<string> SplitToolTipStr(string str, int maxLineLength)
        {
            List<string> lines = new List<string>();
            int start = 0;
            int lastSplit = -1;

            for (int i = 0; i < str.Length; i++)
            {
                // If we've surpassed the max line length, add it to the list.
                if ((i - start + 1) > maxLineLength && lastSplit > -1)
                {
                    // TrimStart with an empty char array trims leading white space, so the space
                    // after a break does not begin the next line.
                    string line = str.Substring(start, lastSplit - start + 1).TrimStart(Array.Empty<char>());
                    if (line != string.Empty)
                    {
                        lines.Add(line);
                        start = lastSplit + 1;
                    }
                }

                // Search for next space starting with index i
                if ((i + 1) < str.Length)
                {
                    char current = str[i];
                    char next = str[i + 1];

                    // This is for language that don't have spaces.
                    // This logic will find the next unicode character that isn't a punctuation mark.
                    if (Thread.CurrentThread.CurrentUICulture.Name.StartsWith("zh") ||
                        Thread.CurrentThread.CurrentUICulture.Name.StartsWith("ja") ||
                        Thread.CurrentThread.CurrentUICulture.Name.StartsWith("ko"))
                    {
                        // We have some Chinese characters that are non-breaking and
                        // show up as '\uFFFD' instead of a breakable chinese character.  We need to make sure
                        // we don't break on this character.
                        if (current >= 128 && current != '\uFFFD')
                        {
                            // guiStrings.period[0] takes the first char of the localized period
                            // string, so that string must not be empty here.
                            if (next == guiStrings.period[0] || next == '?' || next == '!' || next == ')')
                            {
                                continue;
                            }
                            else
                            {
                                lastSplit = i;
                                continue;
                            }
                        }
                    }

                    // This is for language that do have spaces.
                    // This logic will find the next space character and check if the character right
                    // before it is a punctuation mark.  If it is, it will continue to search for spaces.
                    if (current != '(' && next == ' ')
                    {
                        lastSplit = i;
                    }
                }
            }

            // Whatever follows the last break becomes the final line, with leading white space
            // trimmed and skipped if nothing is left.
            if (start < str.Length)
            {
                string line = str.Substring(start).TrimStart(Array.Empty<char>());
                if (line != string.Empty)
                {
                    lines.Add(line);
                }
            }

            return lines;
        }

        /// <summary>
        /// Wraps a tooltip caption at 70 chars per line and joins the lines with the platform new
        /// line. Null or empty input is returned unchanged.
        /// </summary>
        private string GetToolTipStr(string str)
        {
            if (str == null || str.Length == 0)
            {
                return str;
            }

            int charsPerLine = 70;
            List<string> lineList = SplitToolTipStr(str, charsPerLine);

            StringBuilder lines = new StringBuilder();
            foreach (string line in lineList)
            {
                lines.AppendLine(line);
            }
            // AppendLine leaves a new line after the last line; TrimEnd drops it, along with any
            // trailing new line chars, so the tip has no blank bottom row.
            return lines.ToString().TrimEnd(Environment.NewLine.ToCharArray());

        }

        #endregion

        /// <summary>
        /// Updates the tray menu, stop button, icon timer and user-consent combo boxes when a
        /// remote session starts or ends. Calls from other threads are re-run on the UI thread
        /// through Invoke.
        /// </summary>
        private void SetKVMControlSessionStarted(bool isSessionStarted)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SetSessionStartedDelegate(SetKVMControlSessionStarted), isSessionStarted);
                return;
            }
            else
            {
                if (isSessionStarted)
                {
                    // The stop-sessions menu item is created on the first start and only has its
                    // text refreshed after that, so repeated start notices do not add duplicate
                    // items.
                    if (StopKVMToolStripItem == null)
                    {
                        StopKVMToolStripItem = contextMenuStrip.Items.Add(guiStrings._AMTTab.btnStopSessions, null, new EventHandler(btnKVMStopSession_Click));
                    }
                    else
                    {
                        StopKVMToolStripItem.Text = guiStrings._AMTTab.btnStopSessions;
                    }

                    if (btnStopSessions != null)
                        btnStopSessions.Enabled = true;

                    // The timer is only started when it is stopped, so repeated calls leave its
                    // current run alone.
                    if (!timer_KVMConnectedIcon.Enabled) { timer_KVMConnectedIcon.Start(); }

                    // Language and message size cannot be changed while KVM is connected or user
                    // consent is requested.
                    if (dataInfo._KVM.KVMsession == EConnectionStatus.CONNECTED ||
                        dataInfo.userConsent.UserConsentState == EUserConsentState.REQUESTED)
                    {
                        cbUCLanguages.Enabled = false;
                        cbMEMessageSize.Enabled = false;
                    }
                }
                else
                {

                    // A stop notice only takes down the controls when no KVM, IDER or SOL session
                    // is still active and consent is not granted; otherwise everything stays as it
                    // was.
                    if (dataInfo._KVM.KVMsession != EConnectionStatus.CONNECTED &&
                    dataInfo._AMTInfo.IDERActivatation != EActive.ACTIVE && dataInfo._AMTInfo.SOLActivatation != EActive.ACTIVE &&
                    dataInfo.userConsent.UserConsentState != EUserConsentState.GRANTED)
                    {
                        if (StopKVMToolStripItem != null)
                        {
                            contextMenuStrip.Items.Remove(StopKVMToolStripItem);
                            // The item is removed, disposed and set to null, so the next session
                            // start creates a new one.
                            StopKVMToolStripItem.Dispose();
                            StopKVMToolStripItem = null;
                        }
                        if (btnStopSessions != null)
                            btnStopSessions.Enabled = false;

                        if (timer_KVMConnectedIcon.Enabled) { timer_KVMConnectedIcon.Stop(); }
                        // Called after the timer stops so the tray icon goes back to its normal
                        // image.
                        SetNotifyIconImage();

                        // The language combo is only re-enabled when it is disabled and
                        // enable_UC_Apply is false; DataProvider.checkLanguageUpdate decides the
                        // new Enabled value.
                        if ((!cbUCLanguages.Enabled) && !enable_UC_Apply)// won't enable language combobox when pressing apply
                        {
                            cbUCLanguages.Enabled = DataProvider.checkLanguageUpdate();
                        }

                        // Message size stays disabled while the control mode is
                        // INFORMATION_UNAVAILABLE.
                        cbMEMessageSize.Enabled = !(dataInfo.provisioningInfo.controlMode == ControlMode.INFORMATION_UNAVAILABLE);

                    }
                }
            }
        }

        private void ShowKVMControls(bool showKVMControls)
        {
            try
            {
                lblKVMSessionStatusCaption.Visible = showKVMControls;
                picKVMSessionStatusIcon.Visible = showKVMControls;
                lblKVMSessionStatusValue.Visible = showKVMControls;

            }
            catch (Exception e)
            {
                Log.Exception("ShowKVMControls", e);
            }
        }


        private void ShowCIRAControls(bool showCIRAControls)
        {
            try
            {
                lblFCFHConnectionStatusCaption.Visible = showCIRAControls;
                GBFastCallForHelp.Visible = showCIRAControls;
            }
            catch (Exception e)
            {
                Log.Exception("ShowCIRAControls", e);
            }
        }

        /// <summary>
        /// Sets the CIRA controls from the form's flags: the request button needs both
        /// _isFCFHEnabled and _isBtnFCFHEnabled, and the hotkey label and its button follow
        /// _isFCFHHotKeyEnabled.
        /// </summary>
        private void EnableCIRAControls()
        {
            try
            {
                picFCFHConnectionStatusIcon.Enabled = _isFCFHEnabled;
                btnFCFHRequest.Enabled = (_isFCFHEnabled && _isBtnFCFHEnabled);
                lblCiraCilaHotKey.Visible = _isFCFHHotKeyEnabled;
                btnChangeCiraCilaHotkey.Visible = _isFCFHHotKeyEnabled;
            }
            catch (Exception e)
            {
                Log.Exception("EnableCIRAControls", e);
            }
        }

        private void EnableKVMControls(bool EnableControls)
        {
            try
            {
                picKVMSessionStatusIcon.Enabled = EnableControls;

            }
            catch (Exception e)
            {
                Log.Exception("EnableKVMControls", e);
            }
        }

        /// <summary>
        /// Shows the hidden form again. It loads the form, selects TabToSelect or else the last
        /// selected tab, brings the window up restored, then reloads firmware data in the
        /// background unless loadFWData is false.
        /// </summary>
        public void OpenGUI(bool loadFWData = true)
        {
            this.ShowInTaskbar = true;
            this.Show();
            LoadForm();

            if (this.TabToSelect != null)
                this.tabMainContainer.SelectedTab = this.TabToSelect;
            else
                this.tabMainContainer.SelectedIndex = this.MainContainerLastSelectedIndex;

            this.Activate();
            this.WindowState = FormWindowState.Normal;
            // Records the selected tab so the next open returns to it and MainForm_FormClosing can
            // tell whether the first tab was showing.
            this.MainContainerLastSelectedIndex = this.tabMainContainer.SelectedIndex;

            if (loadFWData)
                LoadDataInBackgroundWorker();
            SetServiceStatus();
        }

        /// <summary>
        /// Starts the firmware load only when the worker is idle. RunWorkerAsync on a busy
        /// BackgroundWorker throws, so a second request during a load is only logged.
        /// </summary>
        private void LoadDataInBackgroundWorker()
        {
            try
            {
                if (!this.backgroundWorker_LoadFWData.IsBusy)
                {
                    // The form's own dataInfo and guiStrings travel in the argument object, and
                    // the worker reads them from there.
                    BackgroundWorkerArg args = new BackgroundWorkerArg();
                    args.dataInfo = this.dataInfo;
                    args.guiStrings = this.guiStrings;
                    this.backgroundWorker_LoadFWData.RunWorkerAsync(args);

                    Log.Verbose("backgroundWorker_LoadFWData.RunWorkerAsync");
                }
                else
                {
                    Log.Verbose("backgroundWorker_LoadFWData.IsBusy");
                }
            }
            catch (Exception ex)
            {
                Log.Exception("backgroundWorker_LoadFWData.RunWorkerAsync()", ex);
            }
        }

        /// <summary>
        /// Runs on the worker thread. The locals shadow the form's fields and hold the references
        /// passed in by LoadDataInBackgroundWorker.
        /// </summary>
        private void backgroundWorker_LoadFWData_DoWork(object sender, DoWorkEventArgs e)
        {
            Log.Verbose("backgroundWorker_LoadFWData_DoWork");
            DataInfo dataInfo = ((BackgroundWorkerArg)e.Argument).dataInfo;
            GUIStrings guiStrings = ((BackgroundWorkerArg)e.Argument).guiStrings;

            // A worker thread does not take the UI thread's culture, so it is set to the GUI
            // strings' culture before loading, keeping text and formats consistent.
            if (Thread.CurrentThread.CurrentUICulture != guiStrings.CultureInfo)
            {
                Thread.CurrentThread.CurrentUICulture = guiStrings.CultureInfo;
                Thread.CurrentThread.CurrentCulture = guiStrings.CultureInfo;
            }

            dataInfoBL.LoadData(ref dataInfo, ref guiStrings);
        }

        /// <summary>
        /// Applies loaded data to the form on completion. When cancelled, only the cursor is reset.
        /// </summary>
        private void backgroundWorker_LoadFWData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Log.Verbose("backgroundWorker_LoadFWData_RunWorkerCompleted");

            if (!e.Cancelled)
            {
                //KVM V5
                if (updateExtendedDisplayData)
                {
                    // The flag is cleared first, so the display-settings handler is subscribed and
                    // UpdateKVMData runs at most once. This happens only when provisioning is at
                    // PROVISIONING_STATE_POST and KVM is Enabled.
                    updateExtendedDisplayData = false; // update display data once
                    if (dataInfo._AMTInfo.AMTProvisionProgress == EAMT_PROVISIONING_PROGRESS.PROVISIONING_STATE_POST &&
                        dataInfo._KVM.KVMEnabled == EEnabledStatus.Enabled)
                    {
                        SystemEvents.DisplaySettingsChanged += SystemEventsDisplaySettingsChanged;

                        UpdateKVMData(); // update extended display data once

                    }
                }

                RefreshForm();

                // The network information window is refreshed only when it exists and is visible.
                if (_AMTNetworkInformation != null && _AMTNetworkInformation.Visible)
                {
                    this._AMTNetworkInformation.RefreshData();
                }

                checkRetryLoadFWData();
            }

            // Runs for cancelled and finished loads alike, so the wait cursor never stays on.
            SetCursorDefault();
        }

        private void m_picBoxQuestion_Click(object sender, EventArgs e)
        {
            // Reuses the help link handler, passing the link label's first link as if it had been
            // clicked.
            llHelp_LinkClicked(sender, new LinkLabelLinkClickedEventArgs(llHelp.Links[0]));
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            // If saving fails, Apply stays enabled so the user can correct the choice and retry.
            if (!SaveUserConfiguration())
            {
                return;
            }

            btnApply.Enabled = false; // disable button until something changes

            // A Tag of 1 on the language combo disables it after a successful apply; both combo
            // Tags are then reset to 0. The cast needs Tag to hold a boxed int, or it throws.
            if ((int)cbUCLanguages.Tag == 1)
                cbUCLanguages.Enabled = false;

            cbUCLanguages.Tag = 0;
            cbMEMessageSize.Tag = 0;
        }


        private void btnOK_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            // Saves only when Apply is enabled, meaning something changed; a failed save keeps the
            // window open.
            if (btnApply.Enabled && !SaveUserConfiguration())
            {
                return;
            }


            // Calls the closing handler directly with CloseReason.None, so the form is hidden
            // rather than closed.
            MainForm_FormClosing(this, new FormClosingEventArgs(CloseReason.None, true));
        }

        // Save the necessary configuration options that are available to the user.
        //true: Nothing Wrong. False: Some errors. Refer showMessageBox_
        private bool SaveUserConfiguration()
        {
            // The two check boxes are written to the current user's registry as "1" or "0" and
            // copied into generalInformation before the firmware settings are tried.
            RegistryManger.SetRegistryValue("UserAppAutoStart", CBShowApplication.Checked ? "1" : "0", RegistryType.CurrentUser, @"Software\Intel\PIcon\Setting");

            dataInfo.generalInformation.UserAppAutoStart = CBShowApplication.Checked;
            dataInfo.generalInformation.ShowUserNotification = CBShowUserNotification.Checked;
            RegistryManger.SetRegistryValue("ShowUserNotification", CBShowUserNotification.Checked ? "1" : "0", RegistryType.CurrentUser, @"Software\Intel\PIcon\Setting");

            //KVM 
            if (dataInfo.generalInformation.AMTSKU != EAMTSKU.SBT && dataInfo.generalInformation.AMTSKU != EAMTSKU.AMT_not_supported)
            {

                string showErrorMessage = "";
                bool isLanguageException = false; // if language has error, then ignore the message box check for this case

                if (cbUCLanguages.SelectedIndex >= 0)
                {
                    // The combo items are DictionaryEntry values whose Key converts to the
                    // UCLanguages number.
                    UCLanguages selectedUCLanguages = (UCLanguages)Convert.ToInt32(((DictionaryEntry)cbUCLanguages.SelectedItem).Key);

                    // For languages  if selection not changed or there is nothing in the drop-down no need to 
                    if (dataInfo.userConsent.Language != selectedUCLanguages)
                    {
                        // The new language is stored in dataInfo only after the firmware accepts
                        // it, so a failure leaves the old value and the next apply tries again.
                        if (DataProvider.setKVMLanguage((short)selectedUCLanguages))
                        {
                            dataInfo.userConsent.Language = selectedUCLanguages;
                        }
                        else
                        {
                            showErrorMessage = guiStrings.commonSrvTab.MSGCannotChangeLanguage + " ";
                            isLanguageException = true;
                        }
                    }
                    else
                    {
                        cbUCLanguages.Tag = 0;
                    }
                }

                if (cbMEMessageSize.SelectedIndex != -1)
                {
                    ItemValue item = cbMEMessageSize.Items[cbMEMessageSize.SelectedIndex] as ItemValue;
                    // Zoom is sent only when the selected item holds a value different from the
                    // current one.
                    if (item != null && dataInfo.userConsent.Zoom != item.Value)
                    {
                        if (DataProvider.setKVMZoom((short)(ushort)item.Value))
                        {
                            dataInfo.userConsent.Zoom = item.Value;
                        }
                        else
                        {
                            // When both settings fail, the zoom message is appended to the
                            // language one with the localized period and space between them.
                            if (isLanguageException)
                                showErrorMessage += guiStrings.periodPlusSpace;
                            showErrorMessage += guiStrings.commonSrvTab.MSGCannotChangeZoom;
                        }
                    }
                }

                if (showErrorMessage != "")
                {
                    // showMessageBox_ stops a second error box from opening while one is already
                    // up; the method still returns false without showing it.
                    if (!showMessageBox_)
                    {
                        showMessageBox_ = true;
                        MessageManager.ShowErrorMessage(this, showErrorMessage, null);
                        showMessageBox_ = false;
                        // Focus goes to the language combo if language failed, or else to message
                        // size.
                        this.ActiveControl = (isLanguageException ? cbUCLanguages : cbMEMessageSize);
                    }
                    return false;
                }
            }

            return true;//send back no error message
        }

        private void m_btnMinimize_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, which cancels a user close, so the window is only hidden.
            Close();
        }

        private void m_notification_checkbox_CheckedChanged(object sender, EventArgs e)
        {
            btnApply.Enabled = true;
        }

        /// <summary>
        /// Hides the window and cancels the close for every reason except application exit, Task
        /// Manager or Windows shutdown, so the process keeps running after a user closes it.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Log.Verbose("MainForm_FormClosing e.CloseReason=" + e.CloseReason.ToString());
            enable_UC_Apply = false;// won't enable "apply" button if combobox changed
            tmrNotifyIconSingleClick.Enabled = false;
            // Events are marked reviewed only when the first tab was last selected and the form
            // was still visible.
            if (MainContainerLastSelectedIndex == 0 &&
                this.Visible) // is not minimized
            {
                SetAllEventsReviewed();
            }

            this.Hide();

            if (e.CloseReason == CloseReason.ApplicationExitCall ||
                e.CloseReason == CloseReason.TaskManagerClosing ||
                e.CloseReason == CloseReason.WindowsShutDown)
            {
                e.Cancel = false;
            }
            else
            {
                e.Cancel = true;
            }

            cbUCLanguages.Tag = 0;

            cbMEMessageSize.Tag = 0;

            // The form is hidden, so its working set is handed back to the OS.
            Program.EmptyWorkingSet(System.Diagnostics.Process.GetCurrentProcess().Handle);  // When Icon closed release memory to OS

        }

        private void llHelp_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Don't respond to arrow keys or tab.
            if (e.KeyCode != Keys.Space)
            {
                return;
            }

            // Only Space opens help, shown as a modal dialog.
            CreateHelpForm();

            // open the link with Space key
            this.helpForm.ShowDialog();
        }

        private void btnExtendedSystemDetails_Click(object sender, EventArgs e)
        {
            // Runs ShowSystemInfo inside a modal progress window; disposal closes it when done.
            using (ProgressWindow frm = new ProgressWindow(ShowSystemInfo, null,
                           Resources.EVENTS_MAIN_TITLE, Resources.RETREIVING_SYSTEM_INFORMATION, 40, RightToLeftLayout))
            {

                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Loads system info, writes a report file and opens it with the default handler. The error
        /// message shows whenever that did not succeed, including when an exception escapes, which
        /// still propagates after the finally block.
        /// </summary>
        private void ShowSystemInfo(BackgroundWorker worker, DoWorkEventArgs e, object[] obj)
        {
            bool shellExecuteSucess = false;
            try
            {
                DataInfoBusLogic.LoadSystemInfo(ref dataInfo, ref dataInfoBL);

                string systemInfoFullFilePath;
                //GetFullPath directory to save system info.
                if ((dataInfoBL.systemReport.CreateSystemInfoReport(out systemInfoFullFilePath).Length == 0) &&
                    (systemInfoFullFilePath.Length > 0) && File.Exists(systemInfoFullFilePath))
                {
                    // A return at or below SHELL_EXECUTE_ERROR_CODE_LIMIT counts as a failure to
                    // open.
                    if (UriHandlerUtils.OpenDefaultHanlder(systemInfoFullFilePath) > UriHandlerUtils.SHELL_EXECUTE_ERROR_CODE_LIMIT)
                    {

                        shellExecuteSucess = true;

                    }
                    // The path is stored whenever the file exists, even if opening it failed.
                    dataInfo.commonServicesInfo.SystemInfoFilePath = systemInfoFullFilePath;
                }
            }
            finally
            {

                if (!shellExecuteSucess)
                {
                    MessageManager.ShowErrorMessage(this, Resources.EXTENDED_SYSTEM_DETAILS_ERROR_MESSAGE, null);
                }
            }
        }

        private void btnViewAuditLogs_Click(object sender, EventArgs e)
        {
            using (ProgressWindow frm = new ProgressWindow(GenerateAuditLogsReport, null,
                           Resources.EVENTS_MAIN_TITLE, Resources.AUDITLOGS_IN_PROGRESS_MESSAGE, 40, RightToLeftLayout))
            {

                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Fetches the audit logs, then reads dataInfo.auditLogs. Success needs non-empty logs and
        /// a report that CreateAuditLogReport accepts; otherwise the error message shows.
        /// </summary>
        private void GenerateAuditLogsReport(BackgroundWorker worker, DoWorkEventArgs e, object[] obj)
        {
            bool shellExecuteSucess = false;
            try
            {
                DataProvider.GetAuditLogs();

                if (!string.IsNullOrEmpty(dataInfo.auditLogs) &&
                    dataInfoBL.systemReport.CreateAuditLogReport(dataInfo.auditLogs))

                {
                    shellExecuteSucess = true;
                }
            }
            finally
            {

                if (!shellExecuteSucess)
                {
                    MessageManager.ShowErrorMessage(this, Resources.AUDITLOGS_ERROR_MESSAGE, null);
                }
            }
        }

    #region Provisioning

    #region UPID

        /// <summary>
        /// Both radio buttons raise CheckedChanged on every toggle; only the one becoming checked
        /// acts, and only when rbOnLoad is false, so code-driven changes do not start an update.
        /// </summary>
        private void rbUpidEnable_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;

            if (radioButton == null)
            {
                Log.Error("Sender is not a RadioButton");
                return;
            }

            if (radioButton.Checked && !rbOnLoad)
            {
                Log.Verbose("rbUpidEnable_Click");
                // The bool in objs reaches UpdateUpid as obj[0]; true asks it to enable UPID.
                object[] objs = { true };
                using (ProgressWindow frm = new ProgressWindow(UpdateUpid, objs,
                           Resources.EVENTS_MAIN_TITLE, Resources.ENABLE_UPID_IN_PROGRESS_MESSAGE, 40, RightToLeftLayout))
                {
                    frm.ShowDialog();
                }
            }
        }

        private void rbUpidDisable_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;

            if (radioButton == null)
            {
                Log.Error("Sender is not a RadioButton");
                return;
            }

            if (radioButton.Checked && !rbOnLoad)
            {
                Log.Verbose("rbUpidDisable_Click");
                // False tells UpdateUpid to disable UPID.
                object[] objs = { false };
                using (ProgressWindow frm = new ProgressWindow(UpdateUpid, objs,
                   Resources.EVENTS_MAIN_TITLE, Resources.DISABLE_UPID_IN_PROGRESS_MESSAGE, 40, RightToLeftLayout))
                {
                    frm.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Runs the elevated enable or disable command for obj[0], which must hold a bool. On
        /// failure it logs and shows the matching error. RefreshPsrUI runs either way, so the radio
        /// buttons show the state read back rather than the one clicked.
        /// </summary>
        private void UpdateUpid(BackgroundWorker worker, DoWorkEventArgs e, object[] obj)
        {
            bool enableUpid = (bool)obj[0];

            // UPID
            try
            {
                Program.RunAsAdmin(enableUpid ? "EnableUpid" : "DisableUpid", dataInfo, string.Empty);
            }
            catch (Exception e1)
            {
                Log.Exception(enableUpid ? "Enabling UPID" : "Disabling UPID", e1);
                MessageManager.ShowErrorMessage(this, enableUpid ? Resources.ENABLE_UPID_ERROR_MESSAGE : Resources.DISABLE_UPID_ERROR_MESSAGE, null);
            }

            RefreshPsrUI();
        }

        #endregion

    #region PSR

        private void btnViewPsrLog_Click(object sender, EventArgs e)
        {
            Log.Verbose("btnViewPsrLog_Click");
            using (ProgressWindow frm = new ProgressWindow(GetAndViewPsrString, null,
                Resources.EVENTS_MAIN_TITLE, Resources.PSR_VIEW_IN_PROGRESS_MESSAGE, 40, RightToLeftLayout))
            {
                frm.ShowDialog();
            }
        }

        private void btnSavePsrLog_Click(object sender, EventArgs e)
        {
            Log.Verbose("btnSavePsrLog_Click");
            // The dialog only offers .bin files; cancelling logs an error and saves nothing.
            SaveFileDialog sfd = new SaveFileDialog()
            {
                Filter = "Binary files (*.bin)|*.bin",
                RestoreDirectory = true
            };
            if (sfd.ShowDialog() != DialogResult.OK)
            {
                Log.Error("failed getting path to save to");
                return;
            }
            string path = sfd.FileName;
            Log.Verbose("Path to save PSR raw data: " + path);

            // The chosen path reaches SavePsrRaw as obj[0].
            object[] objs = { path };
            using (ProgressWindow frm = new ProgressWindow(SavePsrRaw, objs,
                   Resources.EVENTS_MAIN_TITLE, Resources.PSR_SAVE_IN_PROGRESS_MESSAGE, 40, RightToLeftLayout))
            {
                frm.ShowDialog();
            }

        }
        #endregion

    #region Refresh
        /// <summary>
        /// This attribute lets the catch below also catch corrupted-state exceptions, such as
        /// access violations, that the runtime would otherwise not deliver to it.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        private void RefreshPsrUI()
        {
            Log.Verbose("RefreshPsrUI");

            // UPID
            try
            {
                bool upidEnabled;
                // Reads the UPID state from firmware; any exception sets NotSupported, which then
                // shows as Disable with both PSR buttons off.
                dataInfo.GetLmsProvider().Get_PTHI_CommandsClass().GetUPIDFeatureState(out upidEnabled);
                Log.Verbose("GetUPIDFeatureState=" + upidEnabled.ToString());
                dataInfo._PSRInfo.UpidStatus = upidEnabled ? EEnabledStatus.Enabled : EEnabledStatus.Disabled;
            }
            catch (System.Exception e)
            {
                Log.Error("Exception in GetUPIDFeatureState " + e.Message);
                dataInfo._PSRInfo.UpidStatus = EEnabledStatus.NotSupported;
            }
            // Set while the radio buttons are changed by code, so their handlers do not start
            // another UpdateUpid.
            rbOnLoad = true;
            if (dataInfo._PSRInfo.UpidStatus == EEnabledStatus.Enabled)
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

            btnViewPsrLog.Enabled = dataInfo._PSRInfo.UpidStatus == EEnabledStatus.Enabled && dataInfo._PSRInfo.PsrCapabilityStatus == EEnabledStatus.Enabled;
            btnSavePsrLog.Enabled = dataInfo._PSRInfo.UpidStatus == EEnabledStatus.Enabled && dataInfo._PSRInfo.PsrCapabilityStatus == EEnabledStatus.Enabled;

        }
        #endregion
        #endregion
    }
}
