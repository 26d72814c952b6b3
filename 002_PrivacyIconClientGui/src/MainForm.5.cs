/*
 * Drives the main window's lifetime, its saved settings and its detail actions. OpenGUI shows and
 * restores the form, then starts backgroundWorker_LoadFWData. Its DoWork fills the shared dataInfo
 * off the UI thread, and its completion handler refreshes the form, may hook display-change events
 * for KVM, and calls checkRetryLoadFWData. Apply and OK write checkbox choices to the current-user
 * registry and send language and zoom changes through DataProvider, with the Tags of two combo
 * boxes used as shared change flags. Closing usually hides the form and cancels the close, except
 * on application exit, task-manager close or shutdown. Other handlers open modal child forms
 * centred over this one, run reports behind progress windows, and route the remote-access button
 * by connection type.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using PrivacyIconClientGui.BL;
using PrivacyIconClientGui.Common;
using PrivacyIconClientGui.DAL;

namespace PrivacyIconClientGui
{
    public sealed partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// The labels and picture follow _isFCFHEnabled alone. The request button also needs
        /// _isBtnFCFHEnabled, so it stays disabled when either flag is false. Failures are logged
        /// and not rethrown.
        /// </summary>
        private void EnableCIRAControls()
        {
            try
            {
                lblFCFHConCaption.Enabled = _isFCFHEnabled;
                lblFCFHConStatusDescription.Enabled = _isFCFHEnabled;
                lblFCFHConValue.Enabled = _isFCFHEnabled;
                picFCFHConnection.Enabled = _isFCFHEnabled;
                btnFCFHRequest.Enabled = _isFCFHEnabled && _isBtnFCFHEnabled;
            }
            catch (Exception ex)
            {
                Log.Exception("ShowCIRAControls", ex);
            }
        }

        /// <summary>
        /// Only the two KVM status labels follow EnableControls. Any exception is logged and
        /// swallowed.
        /// </summary>
        private void EnableKVMControls(bool EnableControls)
        {
            try
            {
                lblKVMConnectionStatus.Enabled = EnableControls;
                lblKVMConnStatusValue.Enabled = EnableControls;
            }
            catch (Exception ex)
            {
                Log.Exception("EnableKVMControls", ex);
            }
        }

        /// <summary>
        /// The form is shown and put in the taskbar before LoadForm runs. TabToSelect wins when
        /// set; otherwise the tab index remembered in MainContainerLastSelectedIndex is restored.
        /// Activate plus WindowState Normal bring back a minimized window. The index is then read
        /// back from the real selection so it matches the tab actually shown. Passing false for
        /// loadFWData skips the background refresh, but SetServiceStatus runs in both cases.
        /// </summary>
        public void OpenGUI(bool loadFWData = true)
        {
            ShowInTaskbar = true;
            base.Show();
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
            WindowState = FormWindowState.Normal;
            MainContainerLastSelectedIndex = tabMainContainer.SelectedIndex;
            if (loadFWData)
            {
                LoadDataInBackgroundWorker();
            }
            SetServiceStatus();
        }

        /// <summary>
        /// The worker starts only when it is idle. A call made while a load is running is logged
        /// and dropped, not queued, so that caller sees only the data of the pass already in
        /// progress.
        /// </summary>
        private void LoadDataInBackgroundWorker()
        {
            try
            {
                if (!backgroundWorker_LoadFWData.IsBusy)
                {
                    // The worker receives the form's current dataInfo and guiStrings through this
                    // argument object rather than reading the fields from the background thread.
                    BackgroundWorkerArg arg = new BackgroundWorkerArg() { dataInfo = dataInfo, guiStrings = guiStrings };
                    backgroundWorker_LoadFWData.RunWorkerAsync(arg);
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
        /// Runs on a worker thread. Nothing is returned through e.Result; the completion handler
        /// reads the form's dataInfo afterwards.
        /// </summary>
        private void backgroundWorker_LoadFWData_DoWork(object sender, DoWorkEventArgs e)
        {
            Log.Verbose("backgroundWorker_LoadFWData_DoWork");
            DataInfo workerDataInfo = ((BackgroundWorkerArg)e.Argument).dataInfo;
            GUIStrings workerGuiStrings = ((BackgroundWorkerArg)e.Argument).guiStrings;
            // The worker thread's UI culture and formatting culture are both set to the culture
            // chosen in guiStrings. Strings and numbers produced by LoadData then follow the
            // selected language, not the pool thread's default.
            if (Thread.CurrentThread.CurrentUICulture != workerGuiStrings.CultureInfo)
            {
                Thread.CurrentThread.CurrentUICulture = workerGuiStrings.CultureInfo;
                Thread.CurrentThread.CurrentCulture = workerGuiStrings.CultureInfo;
            }
            dataInfoBL.LoadData(ref workerDataInfo, ref workerGuiStrings);
        }

        /// <summary>
        /// Runs back on the UI thread. On a cancelled run nothing is refreshed, but the cursor is
        /// still reset to the default.
        /// </summary>
        private void backgroundWorker_LoadFWData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Log.Verbose("backgroundWorker_LoadFWData_RunWorkerCompleted");
            if (!e.Cancelled)
            {
                // updateExtendedDisplayData acts as a one-shot flag. It is cleared before the
                // check, so the display-settings handler is subscribed once per setting of the
                // flag, and only when provisioning is in the post state and KVM is enabled.
                if (updateExtendedDisplayData)
                {
                    updateExtendedDisplayData = false;
                    if (dataInfo._AMTInfo.AMTProvisionProgress == Definitions.EAMT_PROVISIONING_PROGRESS.PROVISIONING_STATE_POST
                        && dataInfo._KVM.KVMEnabled == Definitions.EEnabledStatus.Enabled)
                    {
                        SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEventsDisplaySettingsChanged);
                        UpdateKVMData();
                    }
                }
                RefreshForm();
                // The network-information dialog is refreshed only while it exists and is visible.
                // btnNetworkDetails_Click starts a load just before showing it, so this can update
                // the open dialog.
                if (_AMTNetworkInformation != null && _AMTNetworkInformation.Visible)
                {
                    _AMTNetworkInformation.RefreshData();
                }
                // Runs only after a completed, uncancelled load, once the form shows the new data.
                checkRetryLoadFWData();
            }
            SetCursorDefault();
        }

        private void m_picBoxQuestion_Click(object sender, EventArgs e)
        {
            // Reuses the help link handler and passes the link's first entry, as if the link had
            // been clicked.
            lnkHelp_LinkClicked(sender, new LinkLabelLinkClickedEventArgs(lnkHelp.Links[0]));
        }

        /// <summary>
        /// When the save fails, the method returns with Apply still enabled so the user can retry.
        /// The unboxing casts need Tag to hold an int; a null Tag would throw. A language Tag of 1
        /// disables the language combo after a successful apply, and both Tags are then reset to 0.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            if (!SaveUserConfiguration())
            {
                return;
            }
            btnApply.Enabled = false;
            if ((int)cbUCLanguages.Tag == 1)
            {
                cbUCLanguages.Enabled = false;
            }
            cbUCLanguages.Tag = 0;
            cbMEMessageSize.Tag = 0;
        }

        /// <summary>
        /// An enabled Apply button marks unsaved changes. The form closes only if the save
        /// succeeds, so a failed language or zoom change keeps it open. Both paths close through
        /// MainForm_FormClosing with CloseReason.None, which hides the form and cancels the close.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            if (btnApply.Enabled)
            {
                if (SaveUserConfiguration())
                {
                    MainForm_FormClosing(this, new FormClosingEventArgs(CloseReason.None, true));
                }
            }
            else
            {
                MainForm_FormClosing(this, new FormClosingEventArgs(CloseReason.None, true));
            }
        }

        /// <summary>
        /// Returns false only when a language or zoom change fails. The checkbox values are written
        /// first, as "1" or "0" strings under the current-user key and into dataInfo, and they stay
        /// saved even when the method then returns false.
        /// </summary>
        private bool SaveUserConfiguration()
        {
            RegistryManger.SetRegistryValue("UserAppAutoStart", CBShowApplication.Checked ? "1" : "0", Definitions.RegistryType.CurrentUser, "Software\\Intel\\PIcon\\Setting");
            dataInfo.generalInformation.UserAppAutoStart = CBShowApplication.Checked;
            dataInfo.generalInformation.ShowUserNotification = CBShowUserNotification.Checked;
            RegistryManger.SetRegistryValue("ShowUserNotification", CBShowUserNotification.Checked ? "1" : "0", Definitions.RegistryType.CurrentUser, "Software\\Intel\\PIcon\\Setting");
            // When cbATUserNotification is null, the AT notification setting is left untouched.
            if (cbATUserNotification != null)
            {
                dataInfo.atInfo.ATMarketingNotification = cbATUserNotification.Checked;
                RegistryManger.SetRegistryValue("ShowATMarketingNotification", cbATUserNotification.Checked ? "1" : "0", Definitions.RegistryType.CurrentUser, "Software\\Intel\\PIcon\\Setting");
            }
            // Language and zoom are handled only for SKUs other than SBT and NONE. For those two
            // SKUs the method returns true right after the checkbox writes.
            if (dataInfo.generalInformation.AMTSKU != Definitions.EAMTSKU.SBT && dataInfo.generalInformation.AMTSKU != Definitions.EAMTSKU.NONE)
            {
                string errorMessage = "";
                bool languageError = false;
                if (cbUCLanguages.SelectedIndex >= 0)
                {
                    // Each combo item is a DictionaryEntry whose Key converts to the UCLanguages
                    // value sent to the device.
                    Definitions.UCLanguages language = (Definitions.UCLanguages)Convert.ToInt32(((DictionaryEntry)cbUCLanguages.SelectedItem).Key);
                    if (dataInfo.userConsent.Language != language)
                    {
                        // dataInfo is updated only when the device call succeeds, so a failed
                        // change is tried again on the next save.
                        if (DataProvider.setKVMLanguage((short)language))
                        {
                            dataInfo.userConsent.Language = language;
                        }
                        else
                        {
                            errorMessage = guiStrings.commonSrvTab.MSGCannotChangeLanguage + " ";
                            languageError = true;
                        }
                    }
                    else
                    {
                        // An unchanged language clears the language Tag, so btnApply_Click will
                        // not disable the combo.
                        cbUCLanguages.Tag = 0;
                    }
                }
                // Zoom values are one-based while combo indexes start at 0. For example, index 2
                // is compared with and sent as zoom 3. The cached zoom changes only on success.
                if ((int)dataInfo.userConsent.Zoom != cbMEMessageSize.SelectedIndex + 1)
                {
                    if (DataProvider.setKVMZoom((short)(cbMEMessageSize.SelectedIndex + 1)))
                    {
                        dataInfo.userConsent.Zoom = (Definitions.UCZooms)(cbMEMessageSize.SelectedIndex + 1);
                    }
                    else
                    {
                        // When both changes fail, periodPlusSpace joins the two messages, giving
                        // the language message, a space, periodPlusSpace, then the zoom message.
                        if (languageError)
                        {
                            errorMessage += guiStrings.periodPlusSpace;
                        }
                        errorMessage += guiStrings.commonSrvTab.MSGCannotChangeZoom;
                    }
                }
                if (errorMessage != "")
                {
                    // showMessageBox_ keeps a second error box from opening while one is already
                    // shown. Focus then moves to the failing control, and the language combo wins
                    // if both failed.
                    if (!showMessageBox_)
                    {
                        showMessageBox_ = true;
                        ShowErrorMessage(errorMessage);
                        showMessageBox_ = false;
                        this.ActiveControl = languageError ? cbUCLanguages : cbMEMessageSize;
                    }
                    return false;
                }
            }
            return true;
        }

        private void m_btnMinimize_Click(object sender, EventArgs e)
        {
            // Goes through MainForm_FormClosing. A user close there is cancelled, so the form is
            // only hidden.
            Close();
        }

        private void m_notification_checkbox_CheckedChanged(object sender, EventArgs e)
        {
            // Any change to a notification checkbox enables Apply. btnOK_Click then treats the
            // settings as unsaved.
            btnApply.Enabled = true;
        }

        /// <summary>
        /// Also called directly from btnOK_Click with CloseReason.None. Events are marked reviewed
        /// only when the first tab was the last selected and the form is still visible, so this
        /// check must run before Hide.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Log.Verbose("MainForm_FormClosing e.CloseReason=" + e.CloseReason);
            enable_UC_Apply = false;
            timer1.Enabled = false;
            if (MainContainerLastSelectedIndex == 0 && this.Visible)
            {
                SetAllEventsReviewed();
            }
            this.Hide();
            // Only application exit, task-manager close and Windows shutdown let the close go
            // ahead. Every other reason, including user closes and the OK button's None, cancels
            // it and leaves the form hidden for reuse.
            if (e.CloseReason == CloseReason.ApplicationExitCall || e.CloseReason == CloseReason.TaskManagerClosing || e.CloseReason == CloseReason.WindowsShutDown)
            {
                e.Cancel = false;
            }
            else
            {
                e.Cancel = true;
            }
            cbUCLanguages.Tag = 0;
            cbMEMessageSize.Tag = 0;
            // Removing a new delegate instance works because delegate removal matches on target
            // and method, not on the instance.
            SystemEvents.UserPreferenceChanged -= new UserPreferenceChangedEventHandler(SystemEvents_UserPreferenceChanged);
            IntPtr processHandle = Process.GetCurrentProcess().Handle;
            // The handle of the current process is passed to Program.EmptyWorkingSet after the
            // window is hidden.
            Program.EmptyWorkingSet(processHandle);
        }

        private void m_lnkHelp_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Only the Space key opens help here. The help form is kept after the dialog closes,
            // so CreateHelpForm reuses it next time.
            if (e.KeyCode != Keys.Space)
            {
                return;
            }
            CreateHelpForm();
            helpForm.ShowDialog();
        }

        private void btnExtendedSystemDetails_Click(object sender, EventArgs e)
        {
            ProgressBarDelegate loadSystemInfoDelegate = new ProgressBarDelegate(LoadSystemInfo);
            // LoadSystemInfo runs behind a modal ProgressWindow with no arguments. The using block
            // disposes the window once the dialog returns.
            using (AMT_SW_GUI.ProgressWindow progressWindow = new AMT_SW_GUI.ProgressWindow(loadSystemInfoDelegate, (object[])null, Properties.Resources.EVENTS_MAIN_TITLE, Properties.Resources.RETREIVING_SYSTEM_INFORMATION, false, false))
            {
                progressWindow.ShowDialog();
            }
        }

        /// <summary>
        /// Host, device and NIC data are gathered through WMIDataProvider. The power policy is read
        /// only when SKU information is available. Report strings and the report file are then
        /// built. Any exception, a non-empty error string, an empty path or a missing file all lead
        /// to the same error message.
        /// </summary>
        private void LoadSystemInfo(BackgroundWorker worker, DoWorkEventArgs e, object[] obj)
        {
            try
            {
                HostInfo hostInfo = new HostInfo();
                DevicesInfo devicesInfo = new DevicesInfo();
                WMIDataProvider.LoadHostInfo(hostInfo);
                WMIDataProvider.LoadDevicesInfo(devicesInfo, dataInfo.commonServicesInfo.Enabled);
                WMIDataProvider.LoadNICInfo(dataInfo, hostInfo);
                if (dataInfo.generalInformation.AMTSKU != Definitions.EAMTSKU.INFORMATION_UNAVAILABLE)
                {
                    DataProvider.GetPowerPolicy(ref dataInfo.commonServicesInfo);
                }
                dataInfoBL.dataInfoDAL.LoadSystemInfoStrings(hostInfo, devicesInfo);
                string reportFilePath;
                string reportError = dataInfoBL.systemReport.CreateSystemInfoReport(out reportFilePath);
                if (reportError.Length == 0 && reportFilePath.Length > 0 && File.Exists(reportFilePath))
                {
                    // The path is wrapped in quotes so msinfo32 receives it as one argument even
                    // when it contains spaces. The path is stored in dataInfo only after the
                    // viewer has been started.
                    ProcessStartInfo startInfo = new ProcessStartInfo() { FileName = "msinfo32.exe", Arguments = "\"" + reportFilePath + "\"" };
                    Process.Start(startInfo);
                    dataInfo.commonServicesInfo.SystemInfoFilePath = reportFilePath;
                }
                else
                {
                    ShowErrorMessage(Properties.Resources.EXTENDED_SYSTEM_DETAILS_ERROR_MESSAGE);
                }
            }
            catch (Exception)
            {
                ShowErrorMessage(Properties.Resources.EXTENDED_SYSTEM_DETAILS_ERROR_MESSAGE);
            }
        }

        private void btnViewAuditLogs_Click(object sender, EventArgs e)
        {
            try
            {
                // The audit logs are fetched behind a cyclic progress bar. A null or empty
                // dataInfo.auditLogs afterwards means nothing was retrieved, and it shows the same
                // error as a failed report.
                ShowCyclicProgressBar(new ProgressBarDelegate(GenerateAuditLogsReport));
                if (string.IsNullOrEmpty(dataInfo.auditLogs))
                {
                    ShowErrorMessage(Properties.Resources.AUDITLOGS_ERROR_MESSAGE);
                    return;
                }
                if (!dataInfoBL.systemReport.CreateAuditLogReport(dataInfo.auditLogs))
                {
                    ShowErrorMessage(Properties.Resources.AUDITLOGS_ERROR_MESSAGE);
                    return;
                }
            }
            catch (Exception)
            {
                ShowErrorMessage(Properties.Resources.AUDITLOGS_ERROR_MESSAGE);
            }
        }

        private void GenerateAuditLogsReport(BackgroundWorker worker, DoWorkEventArgs e, object[] obj)
        {
            // The call's return value is discarded. btnViewAuditLogs_Click reads
            // dataInfo.auditLogs once this returns.
            DataProvider.GetAuditLogs();
        }

        /// <summary>
        /// Six user inputs are saved before the modal dialog and restored afterwards. Edits on this
        /// form therefore survive both the dialog and the background reload started just before it.
        /// </summary>
        private void btnNetworkDetails_Click(object sender, EventArgs e)
        {
            toolTipIMSS.Hide(btnNetworkDetails);
            bool input1, input2, input3;
            int input4, input5, input6;
            SaveUserInput(out input1, out input2, out input3, out input4, out input5, out input6);
            if (_AMTNetworkInformation == null)
            {
                _AMTNetworkInformation = new AMTNetworkInformation(ref dataInfo, ref guiStrings);
                // Centring example: a form at Left 100 with Width 600 and a dialog Width of 400
                // gives a dialog Left of 100 + (600 - 400) / 2 = 200. The same formula is used for
                // Top.
                _AMTNetworkInformation.Left = this.Left + (this.Width - _AMTNetworkInformation.Width) / 2;
                _AMTNetworkInformation.Top = this.Top + (this.Height - _AMTNetworkInformation.Height) / 2;
                _AMTNetworkInformation.RightToLeftLayout = RightToLeftLayout;
                _AMTNetworkInformation.RightToLeft = this.RightToLeft;
            }
            LoadDataInBackgroundWorker();
            _AMTNetworkInformation.ShowDialog();
            // The dialog is disposed and nulled after each showing, so the next click builds a
            // fresh one with current data.
            _AMTNetworkInformation.Dispose();
            _AMTNetworkInformation = null;
            LoadUserInput(input1, input2, input3, input4, input5, input6);
        }

        /// <summary>
        /// The help form is created or reused, shown modally, then disposed and nulled, so the next
        /// call builds a new one.
        /// </summary>
        private void lnkHelp_LinkClicked()
        {
            CreateHelpForm();
            helpForm.ShowDialog();
            helpForm.Dispose();
            helpForm = null;
        }

        private void CreateHelpForm()
        {
            // An existing instance is returned untouched, keeping its earlier position and layout
            // direction.
            if (helpForm != null)
            {
                return;
            }
            helpForm = new HelpForm(ref dataInfo, ref guiStrings);
            helpForm.Left = this.Left + (this.Width - helpForm.Width) / 2;
            helpForm.Top = this.Top + (this.Height - helpForm.Height) / 2;
            helpForm.RightToLeftLayout = RightToLeftLayout;
            helpForm.RightToLeft = this.RightToLeft;
        }

        private void timer_CILAConnectionClicked_Tick(object sender, EventArgs e)
        {
            Log.Verbose("timer_CILAConnectionClicked_Tick");
            try
            {
                // Clearing _isCILAMessageSent lets the next press of the remote-access button take
                // the disconnect path when canCILADisconnect allows it.
                _isCILAMessageSent = false;
                UpdateFCFH_UI_Wrapper();
            }
            catch (Exception ex)
            {
                Log.Exception("timer_CILAConnectionClicked_Tick", ex);
            }
        }

        private void btnKVMChangeHotkey_Click(object sender, EventArgs e)
        {
            toolTipIMSS.Hide(btnChangeHotkey);
            // The dialog is built and filled only once and is never disposed here. On later clicks
            // its current-shortcut label keeps whatever the dialog left in it.
            if (_KVMHotkeyModification == null)
            {
                _KVMHotkeyModification = new KVMHotkeyModification(ref dataInfo, ref guiStrings);
                _KVMHotkeyModification.Left = this.Left + (this.Width - _KVMHotkeyModification.Width) / 2;
                _KVMHotkeyModification.Top = this.Top + (this.Height - _KVMHotkeyModification.Height) / 2;
                _KVMHotkeyModification.RightToLeftLayout = RightToLeftLayout;
                _KVMHotkeyModification.RightToLeft = this.RightToLeft;
                // The stored modifier and key numbers are cast to KVMHotKey.KeyModifiers and Keys,
                // then turned into localized display text.
                KVMHotKey.KeyModifiers modifiers = (KVMHotKey.KeyModifiers)dataInfo.generalInformation.StopSessionHotkeyModifiers;
                Keys hotkey = (Keys)dataInfo.generalInformation.StopSessionsHotkey;
                string hotkeyText = KVMHotKey.HotKeyToString(modifiers, hotkey, ref guiStrings);
                _KVMHotkeyModification.lblCurrentShortcutValue.Text = hotkeyText;
            }
            if (_KVMHotkeyModification.ShowDialog() == DialogResult.OK)
            {
                // Only an OK result updates the visible hotkey label, as the tab's prefix followed
                // by the dialog's shortcut text.
                lblHotKey.Text = guiStrings._AMTTab.lblHotKey + _KVMHotkeyModification.lblCurrentShortcutValue.Text;
            }
        }

        private void ApplyControlsStyle()
        {
            // Tab page colours are set before the culture-specific font and size changes.
            PreventControlDisapearing();
            LocalizationCustomization();
        }

        private void LocalizationCustomization()
        {
            // For the two Chinese cultures, the four link labels use their own painting, the help
            // link font becomes 12 pt and the listed buttons 8 pt, each keeping its font family.
            if (Thread.CurrentThread.CurrentUICulture.Name.Equals("zh-TW", StringComparison.OrdinalIgnoreCase)
                || Thread.CurrentThread.CurrentUICulture.Name.Equals("zh-CN", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    lnkHelp.OverrideOnPaint = true;
                    llDetails.OverrideOnPaint = true;
                    llATInfo.OverrideOnPaint = true;
                    llSBTInfo.OverrideOnPaint = true;
                    lnkHelp.Font = new Font(lnkHelp.Font.FontFamily, 12f);
                    btnChangeHotkey.Font = new Font(btnChangeHotkey.Font.FontFamily, 8f);
                    btnStopSessions.Font = new Font(btnStopSessions.Font.FontFamily, 8f);
                    btnFCFHRequest.Font = new Font(btnFCFHRequest.Font.FontFamily, 8f);
                    btnNetworkDetails.Font = new Font(btnNetworkDetails.Font.FontFamily, 8f);
                    btnExtendedSystemDetails.Font = new Font(btnExtendedSystemDetails.Font.FontFamily, 8f);
                    btnAuditLogs.Font = new Font(btnAuditLogs.Font.FontFamily, 8f);
                    btn_ReturnControl.Font = new Font(btn_ReturnControl.Font.FontFamily, 8f);
                    btnOK.Font = new Font(btnOK.Font.FontFamily, 8f);
                    btnClose.Font = new Font(btnClose.Font.FontFamily, 8f);
                    btnApply.Font = new Font(btnApply.Font.FontFamily, 8f);
                }
                catch (Exception ex)
                {
                    Log.Exception("LocalizationCustomization", ex);
                }
            }
            // Both Chinese cultures and Korean give the notification checkbox a minimum size of 20
            // by 25.
            if (Thread.CurrentThread.CurrentUICulture.Name.Equals("zh-TW", StringComparison.OrdinalIgnoreCase)
                || Thread.CurrentThread.CurrentUICulture.Name.Equals("zh-CN", StringComparison.OrdinalIgnoreCase)
                || Thread.CurrentThread.CurrentUICulture.Name.Equals("ko-KR", StringComparison.OrdinalIgnoreCase)
                || Thread.CurrentThread.CurrentUICulture.Name.Equals("ko-KR", StringComparison.OrdinalIgnoreCase))
            {
                CBShowUserNotification.MinimumSize = new Size(20, 25);
            }
        }

        /// <summary>
        /// Only the first match found is made bold, at 8 pt in the box's font family. A missing
        /// string is logged as a warning and the text is left unchanged.
        /// </summary>
        private void BoldFormatText(ref RichTextBox p_txt, string p_str)
        {
            try
            {
                int index = p_txt.Find(p_str);
                if (index < 0)
                {
                    Log.Warning("String " + p_str + " does not exists in string " + p_txt);
                    return;
                }
                p_txt.Select(index, p_str.Length);
                p_txt.SelectionFont = new Font(p_txt.Font.Name, 8f, FontStyle.Bold);
            }
            catch (Exception ex)
            {
                Log.Exception("BoldFormatText", ex);
            }
        }

        /// <summary>
        /// Every case-sensitive match gets the given size. After each match the search resumes past
        /// it; for example "ab" in "ab ab" matches at 0 and 3, and the index then reaches 5, the
        /// text length, which ends the loop.
        /// </summary>
        private void FontSizeFormatText(ref RichTextBox p_txt, string p_str, int p_fontSize)
        {
            try
            {
                int index = 0;
                index = p_txt.Find(p_str, index, RichTextBoxFinds.MatchCase);
                for (; index >= 0; index = p_txt.Find(p_str, index, RichTextBoxFinds.MatchCase))
                {
                    p_txt.Select(index, p_str.Length);
                    p_txt.SelectionFont = new Font(p_txt.Font.Name, p_fontSize);
                    index += p_str.Length;
                    if (index >= p_txt.TextLength)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Exception("FontSizeFormatText", ex);
            }
        }

        public void PreventControlDisapearing()
        {
            try
            {
                // Each tab page of the main container has UseVisualStyleBackColor turned off.
                foreach (TabPage tabPage in tabMainContainer.TabPages)
                {
                    tabPage.UseVisualStyleBackColor = false;
                }
            }
            catch (Exception ex)
            {
                Log.Exception("PreventControlDisapearing", ex);
            }
        }

        private static void SetAutoSize(Control control)
        {
            try
            {
                // Layout is handled by DataInfoBusLogic.SetLayout. Failures are logged under the
                // main form's tag.
                DataInfoBusLogic.SetLayout(control);
            }
            catch (Exception ex)
            {
                Log.Exception("SetAutoSize - main form", ex);
            }
        }

        private void btnRemoteAccessRequest_Click(object sender, EventArgs e)
        {
            toolTipIMSS.Hide(btnFCFHRequest);
            try
            {
                // Direct connections go to the CILA path, VPN and outside-enterprise connections
                // to the CIRA path. Unknown has its own handler, and any other value is only
                // logged. Any exception resets the cursor and is swallowed without logging.
                switch (dataInfo._AMTInfo.AMTConnectionType)
                {
                    case Definitions.EAMTConnectionType.AMT_NETWORK_CONNECTION_DIRECT:
                        CILAConnBtnClicked();
                        break;
                    case Definitions.EAMTConnectionType.AMT_NETWORK_CONNECTION_VPN:
                    case Definitions.EAMTConnectionType.AMT_NETWORK_CONNECTION_OUTSIDE_ENTERPRISE:
                        CIRAConnBtnClicked();
                        break;
                    case Definitions.EAMTConnectionType.AMT_NETWORK_CONNECTION_UNKNOWN:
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
                this.Cursor = Cursors.Default;
            }
        }

        private void CILAConnBtnClicked()
        {
            // Any running timer is stopped first. It is restarted only after a successful OPENCILA
            // request.
            if (timer_CILAConnectionClicked_.Enabled)
            {
                timer_CILAConnectionClicked_.Stop();
            }
            switch (dataInfo._AMTInfo.RemoteAccessConnectionStatus)
            {
                case Definitions.ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_DISCONNECTED:
                case Definitions.ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTED:
                    // The disconnect path needs canCILADisconnect and no open request still
                    // pending from the timer window; otherwise an open is requested. Setting
                    // DISCONNECTING locally lets the UI show the change before the worker reports
                    // back.
                    if (canCILADisconnect() && !_isCILAMessageSent)
                    {
                        if (ExecuteActionInBackgroundWorker(BackgroundWorkerActions.CLOSECIRA))
                        {
                            _isFCFHWirelessSession = false;
                            dataInfo._AMTInfo.RemoteAccessConnectionStatus = Definitions.ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_DISCONNECTING;
                            UpdateFCFH_UI_Wrapper();
                        }
                    }
                    else if (ExecuteActionInBackgroundWorker(BackgroundWorkerActions.OPENCILA))
                    {
                        timer_CILAConnectionClicked_.Start();
                        _isFCFHWirelessSession = true;
                    }
                    break;
                // A press during CONNECTING is logged as unexpected and ignored.
                // INFORMATION_UNAVAILABLE is ignored without a log entry.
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
    }
}
