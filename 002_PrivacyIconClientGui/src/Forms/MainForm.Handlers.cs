using System;
using System.ComponentModel;
using System.Drawing;
using System.Timers;
using System.Windows.Forms;
using PrivacyIconClientGui.Common;
using PrivacyIconClientGui.DAL;
using static PrivacyIconClientGui.Common.Definitions;

namespace PrivacyIconClientGui.Forms
{
    /// <summary>
    /// The handlers and helpers that InitializeComponent and the other parts of the window wire
    /// or call.
    /// </summary>
    public sealed partial class MainForm
    {
        private delegate void ShowNotificationDelegate(EventData eventData, string balloonText);

        private delegate void ShowRebootDialogDelegate(RebootDialogReason reason);

        /// <summary>
        /// Desktop pixels per pixel the window is given; set by SetDpiProportion.
        /// </summary>
        private float dpiProportion = 1;

        private CheckUNSLive checkUNSLive;

        /// <summary>
        /// Another try at loading the firmware data after a load asked for one.
        /// </summary>
        private void timer_LoadFWData_Tick(object sender, ElapsedEventArgs e)
        {
            Log.Verbose("timer_LoadFWData_Tick");
            RefreshData();
        }

        /// <summary>
        /// A provisioning event becomes a reboot-required one when the firmware needs a restart to
        /// finish provisioning; then the reboot dialog follows it.
        /// </summary>
        private void modifyEventIfNeeded(ref EventData ev)
        {
            if (ev.EventType != EEventType.PROVISIONED)
            {
                return;
            }
            try
            {
                dataInfo.GetLmsProvider().Get_PTHI_CommandsClass().IsRebootAfterProvisioningNeeded(out bool rebootNeeded);
                if (rebootNeeded)
                {
                    ev = new EventData(EEventType.EVENT_PROVISIONED_REBOOT_REQUIRED, ev.EventDateTime, ev.NewFromLMS) { IsNew = ev.IsNew };
                }
            }
            catch (Exception ex)
            {
                Log.Exception("modifyEventIfNeeded", ex);
            }
        }

        /// <summary>
        /// The shield that marks the buttons whose work runs elevated.
        /// </summary>
        private Image GetUacShieldImage()
        {
            return new Icon(SystemIcons.Shield, new Size(16, 16)).ToBitmap();
        }

        /// <summary>
        /// Tells the user that the connection to the IT department could not be made.
        /// </summary>
        private void ShowCIRAErrorMessage(BackgroundWorkerArg arg)
        {
            Log.Verbose("ShowCIRAErrorMessage status=" + arg.InitiateConnectionStatus);
            MessageManager.ShowErrorMessage(this, guiStrings._AMTTab.lblCIRAUnableToConnect);
        }

        private void llHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            CreateHelpForm();
            this.helpForm.ShowDialog();
        }

        /// <summary>
        /// Changes the shortcut that asks for remote assistance, as btnKVMChangeHotkey does for
        /// the one that stops sessions.
        /// </summary>
        private void btnChangeCiraCilaHotkey_Click(object sender, EventArgs e)
        {
            toolTipIMSS.Hide(btnChangeCiraCilaHotkey);
            if (_KVMHotkeyModification == null)
            {
                _KVMHotkeyModification = new KVMHotkeyModification(ref dataInfo, ref guiStrings) { RightToLeftLayout = RightToLeftLayout, RightToLeft = this.RightToLeft };
            }
            _KVMHotkeyModification.lblCurrentShortcutValue.Text = ImssHotKey.HotKeyToString(dataInfo.generalInformation.CiraCila.KeyInfo, ref guiStrings);
            DialogResult newhotkey = _KVMHotkeyModification.ShowDialog(dataInfo.generalInformation.CiraCila.KeyInfo, GetTechnicalHelp, delegate (ImssHotKey.KeyInfo info)
            {
                RegistryManger.SetDWordRegistryValue("CILACIRAHotKeyModifiers", Convert.ToUInt32(info.KeyModifiers), RegistryType.CurrentUser, @"Software\Intel\PIcon\Setting");
                RegistryManger.SetDWordRegistryValue("CILACIRAHotKey", Convert.ToUInt32(info.HotKey), RegistryType.CurrentUser, @"Software\Intel\PIcon\Setting");
                dataInfo.generalInformation.CiraCila.EnabledInRegistry = true;
            });
            if (newhotkey == DialogResult.OK)
            {
                lblCiraCilaHotKey.Text = guiStrings._AMTTab.lblCiraCilaHotKey + " " + _KVMHotkeyModification.lblCurrentShortcutValue.Text;
            }
        }

        private void btn_ReturnControl_Click(object sender, EventArgs e)
        {
            toolTipIMSS.Hide(btn_ReturnControl);
            ExecuteActionInBackgroundWorker(BackgroundWorkerActions.TAKEWLANCONTROL);
        }

        /// <summary>
        /// Closes the user's connection to the IT department and reads the connection state back.
        /// </summary>
        private void backgroundWorker_CloseRemoteCon_DoWork(object sender, DoWorkEventArgs e)
        {
            var arg = (BackgroundWorkerArg)e.Argument;
            arg.result = DataProvider.CloseUserInitiatedConnection();
            DataProvider.GetNetworkConnectionInfo(ref dataInfo);
            e.Result = arg;
        }

        private void backgroundWorker_CloseRemoteCon_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Cursor = Cursors.Default;
            if (e.Error != null)
            {
                Log.Exception("backgroundWorker_CloseRemoteCon", e.Error);
                return;
            }
            var arg = (BackgroundWorkerArg)e.Result;
            if (arg.action == BackgroundWorkerActions.CLOSECIRA_WITH_ERR_MESSAGE && !showMessageBox_)
            {
                showMessageBox_ = true;
                ShowCIRAErrorMessage(arg);
                showMessageBox_ = false;
            }
            UpdateFCFH_UI_Wrapper();
        }

        /// <summary>
        /// The first tick starts the check that the management service is alive; the check then
        /// runs on its own timer and raises its alerts on Alert.
        /// </summary>
        private void timer_CheckLMS_Tick(object sender, EventArgs e)
        {
            timer_CheckLMS.Stop();
            if (checkUNSLive == null)
            {
                checkUNSLive = new CheckUNSLive(ref dataInfo) { CheckUNSLiveIsActiveInit = true };
            }
        }

        /// <summary>
        /// Draws the tooltips in the theme's colours.
        /// </summary>
        private void toolTipIMSS_Draw(object sender, DrawToolTipEventArgs e)
        {
            using (var back = new SolidBrush(toolTipBackColor))
            using (var border = new Pen(toolTipBorderColor))
            {
                e.Graphics.FillRectangle(back, e.Bounds);
                e.Graphics.DrawRectangle(border, e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height - 1);
            }
            TextRenderer.DrawText(e.Graphics, e.ToolTipText, e.Font, e.Bounds, toolTipForeColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
        }
    }
}
