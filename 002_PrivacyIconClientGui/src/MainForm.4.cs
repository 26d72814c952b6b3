/*
 * Fills the common services tab of the main form from the localized string set and the current
 * device data, then sizes its labels. LoadCommonSrvTab first re-enables the tab's controls through
 * EnableCommonSRVTabControls and then selectively hides or disables them by SKU, network
 * availability, KVM session, user consent state, control mode and flash update permission. It
 * reads and writes form state shared with other handlers: the Tag values of the two user consent
 * combo boxes, the enable_UC_Apply flag and btnApply.Enabled. All changes happen between
 * SuspendLayout and ResumeLayout on the status table.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using PrivacyIconClientGui.Common;
using PrivacyIconClientGui.DAL;
using PrivacyIconClientGui.Properties;

namespace PrivacyIconClientGui
{
    public sealed partial class MainForm : Form
    {
        #region Common Server Tab routines

        /// <summary>
        /// This routine sets the common services tab-page data into the UI controls.
        /// </summary>
        private void LoadCommonSrvTab()
        {
            tblLayoutCommonsrvStatus.SuspendLayout();
            // Everything is enabled up front so that each call starts from the same state. The
            // branches below only switch controls off or hide them, so this call must stay before
            // them.
            EnableCommonSRVTabControls(true);
            tabCommonSrv.Text = guiStrings.commonSrvTab.tabCommonSrvName;
            lblCommonSrvDescription.Text = guiStrings.commonSrvTab.lblCommonSrvDescription;
            GBCommonSrvInfo.Text = guiStrings.commonSrvTab.GBCommonSrvInfo;
            lblCommonSrvStatusCaption.Text = guiStrings.commonSrvTab.lblCommonSrvStatusCaption;
            lblCommonSrvStatusValue.Text = guiStrings.commonSrvTab.lblCommonSrvStatusValue;
            GBMEExplain.Text = guiStrings.commonSrvTab.GBME;
            lblCommonSrvFwVerCaption.Text = guiStrings.commonSrvTab.lblCommonSrvFwVerCaption;
            lblCommonSrvFwVerValue.Text = guiStrings.commonSrvTab.lblCommonSrvFwVerValue;
            lbl_ControlModeCaption.Text = guiStrings.configInfoWin.lblConfigModeCaption;
            lbl_ControlModeValue.Text = guiStrings.configInfoWin.lblConfigModeValue;
            lblExtendedSystemDetails.Text = guiStrings.commonSrvTab.lblExtendedSystemDetails;
            btnExtendedSystemDetails.Text = guiStrings.commonSrvTab.btnExtendedSystemDetails;
            lblAuditLogs.Text = guiStrings.commonSrvTab.lblAuditLog;
            btnAuditLogs.Text = guiStrings.commonSrvTab.btnAuditLog;
            lbl_CreationTimeValue.Text = guiStrings.configInfoWin.lblConfigTimeValue;

            // Clearing the table and re-adding the labels at explicit cells (column, row) rebuilds
            // the layout on every call. Only the controls added below remain in the table.
            tblLayoutCommonsrvStatus.Controls.Clear();
            lblCommonSrvStatusValue.Anchor = AnchorStyles.Left | AnchorStyles.Top;
            tblLayoutCommonsrvStatus.Controls.Add(lblCommonSrvStatusValue, 1, 0);
            lblCommonSrvStatusCaption.Anchor = AnchorStyles.Left | AnchorStyles.Top;
            tblLayoutCommonsrvStatus.Controls.Add(lblCommonSrvStatusCaption, 0, 0);
            tblLayoutCommonsrvStatus.ForeColor = lbl_ControlModeValue.ForeColor = Color.FromArgb(0x01, 0x00, 0x00);
            // The control mode row (row 2) and the creation time cell (column 2, row 0) are added
            // only when the configuration info is marked visible. Otherwise they stay out of the
            // cleared table.
            if (guiStrings.configInfoWin.configInfoVisible)
            {
                lbl_ControlModeCaption.Visible = true;
                lbl_ControlModeCaption.Anchor = AnchorStyles.Left | AnchorStyles.Top;
                lbl_ControlModeCaption.Dock = DockStyle.Left;
                lbl_ControlModeCaption.TextAlign = ContentAlignment.MiddleLeft;
                tblLayoutCommonsrvStatus.Controls.Add(lbl_ControlModeCaption, 0, 2);

                lbl_ControlModeValue.Visible = true;
                lbl_ControlModeValue.Anchor = AnchorStyles.Left | AnchorStyles.Top;
                lbl_ControlModeValue.Dock = DockStyle.Left;
                lbl_ControlModeValue.TextAlign = ContentAlignment.MiddleLeft;
                tblLayoutCommonsrvStatus.Controls.Add(lbl_ControlModeValue, 1, 2);

                lbl_CreationTimeValue.Visible = true;
                lbl_CreationTimeValue.Dock = DockStyle.Left;
                lbl_CreationTimeValue.TextAlign = ContentAlignment.MiddleLeft;
                tblLayoutCommonsrvStatus.Controls.Add(lbl_CreationTimeValue, 2, 0);
            }
            toolTipIMSS.SetToolTip(lblCommonSrvStatusCaption, GetToolTipStr(guiStrings.commonSrvTab.ME_STATUS_HELP));
            toolTipIMSS.SetToolTip(lblCommonSrvFwVerCaption, GetToolTipStr(guiStrings.commonSrvTab.ME_VESION_HELP));
            toolTipIMSS.SetToolTip(btnExtendedSystemDetails, GetToolTipStr(guiStrings.commonSrvTab.EXTENDED_SYSTEM_HELP));
            toolTipIMSS.SetToolTip(btnAuditLogs, GetToolTipStr(guiStrings.commonSrvTab.AUDITLOGS_BTN_HELP));
            toolTipIMSS.SetToolTip(lbl_ControlModeCaption, GetToolTipStr(guiStrings.commonSrvTab.CTRL_MODE_BTN_HELP));

            // For the SBT and NONE SKUs, the network, secure output and WLAN parts are hidden and
            // the whole else block is skipped. The sizing code after it still runs.
            if (dataInfo.generalInformation.AMTSKU == Definitions.EAMTSKU.SBT
                || dataInfo.generalInformation.AMTSKU == Definitions.EAMTSKU.NONE)
            {
                GBSecureOutputSettings.Visible = false;
                lblNetworkDetails.Visible = false;
                btnNetworkDetails.Visible = false;
                gb_WLANControl.Visible = false;
            }
            else
            {
                GBSecureOutputSettings.Visible = true;
                lblNetworkDetails.Visible = true;
                btnNetworkDetails.Visible = true;

                // When the SKU is unavailable, the language combo, network details button and
                // audit log button are disabled. The combo can still be turned back on further
                // down through the checkLanguageUpdate branch.
                if (dataInfo.generalInformation.AMTSKU == Definitions.EAMTSKU.INFORMATION_UNAVAILABLE)
                {
                    cbUCLanguages.Enabled = false;
                    btnNetworkDetails.Enabled = false;
                    btnAuditLogs.Enabled = false;
                }
                else
                {
                    // The network details button is usable only when wired or wireless information
                    // is shown.
                    if (!dataInfo.networkInformation.ShowWiredInfo && !dataInfo.networkInformation.ShowWirelessInfo)
                    {
                        btnNetworkDetails.Enabled = false;
                    }
                    else
                    {
                        btnNetworkDetails.Enabled = true;
                    }
                    btnAuditLogs.Enabled = true;
                }

                lblNetworkDetails.Text = guiStrings.commonSrvTab.lblNetworkDetails;
                btnNetworkDetails.Text = guiStrings.commonSrvTab.btnNetworkDetails;
                GBSecureOutputSettings.Text = guiStrings.commonSrvTab.GBSecureOutputSetting;
                lblUCLangugesCaption.Text = guiStrings.commonSrvTab.lblUCLangugesCaption;
                txtMETextSize.Text = guiStrings.commonSrvTab.txtMETextSize;
                lblSecureMessageCaption.Text = guiStrings.commonSrvTab.lblSecureMessageCaption;
                lbl_UserConsentPolicyCaption.Text = guiStrings.extendedSysDetailsWin.lblUserConsentPolicyCaption;
                lbl_UserConsentPolicyValue.Text = guiStrings.extendedSysDetailsWin.lblUserConsentPolicyValue;
                // The language list is bound to bsLang: each entry's Value is displayed and its
                // Key is the selected value.
                cbUCLanguages.DataSource = bsLang;
                cbUCLanguages.DisplayMember = "Value";
                cbUCLanguages.ValueMember = "Key";
                //MessagingSizeMenu
                cbMEMessageSize.Items.Clear();
                cbMEMessageSize.Items.Add(guiStrings.commonSrvTab.CBRegular);
                cbMEMessageSize.Items.Add(guiStrings.commonSrvTab.CBLarge);

                // The Tags must hold boxed ints, or these unboxing casts throw. They are saved
                // here and written back at the end, because changing SelectedIndex can raise
                // selection-changed events.
                int UCLang = (int) cbUCLanguages.Tag;
                int UCZoom = (int) cbMEMessageSize.Tag;

                // The device's language value indexes langSortedList to get the display text,
                // which is then looked up in the combo. FindStringExact returns -1 when no entry
                // matches, and setting SelectedIndex to -1 clears the selection.
                string strCurrLang = langSortedList[Convert.ToInt32(dataInfo.userConsent.Language)].ToString();
                int verLangIndexExist = cbUCLanguages.FindStringExact(strCurrLang);
                // The combo is snapped back to the device language only while enable_UC_Apply is
                // not true. In that case the saved language Tag is reset to 0 before being
                // restored.
                if ((cbUCLanguages.SelectedIndex != verLangIndexExist) && (enable_UC_Apply != true))
                {
                    cbUCLanguages.SelectedIndex = verLangIndexExist;
                    UCLang = 0;
                    enable_UC_Apply = false;
                }
                //Save the btnApply value.
                bool btnApplyStatus = btnApply.Enabled;
                // Zoom is 1-based and the list is 0-based: Zoom 1 selects Regular (index 0) and
                // Zoom 2 selects Large (index 1). btnApply.Enabled is saved and restored around
                // this assignment so that the programmatic selection leaves it unchanged.
                cbMEMessageSize.SelectedIndex = (int) dataInfo.userConsent.Zoom - 1;
                btnApply.Enabled = btnApplyStatus;
                cbUCLanguages.Tag = UCLang;
                cbMEMessageSize.Tag = UCZoom;

                // While a KVM session is connected or user consent is requested, both combos are
                // locked. Any language selection that differs from the device's is reverted, with
                // the language Tag set to 0 and enable_UC_Apply cleared.
                if ((dataInfo._KVM.KVMsession == Definitions.EConnectionStatus.CONNECTED) || (dataInfo.userConsent.UserConsentState == Definitions.EUserConsentState.REQUESTED))
                {
                    cbMEMessageSize.Enabled = false;
                    cbUCLanguages.Enabled = false;
                    if (cbUCLanguages.SelectedIndex != verLangIndexExist)
                    {
                        cbUCLanguages.SelectedIndex = verLangIndexExist;
                        cbUCLanguages.Tag = 0;
                        enable_UC_Apply = false;
                    }
                }
                else
                {
                    // Message size is editable unless the control mode is unavailable. The
                    // language combo is re-enabled from checkLanguageUpdate only if it is
                    // currently disabled and enable_UC_Apply is not true.
                    cbMEMessageSize.Enabled = dataInfo.provisioningInfo.controlMode != Definitions.ControlMode.INFORMATION_UNAVAILABLE;
                    if (!cbUCLanguages.Enabled && (enable_UC_Apply != true))
                    {
                        cbUCLanguages.Enabled = DataProvider.checkLanguageUpdate();
                    }
                }

                // WLAN control section update
                if (dataInfo.networkInformation.ShowWirelessInfo &&
                        (dataInfo.networkInformation.wirelessInfo.Preference == Definitions.EWLANControl.ME) &&
                            (dataInfo.networkInformation.wirelessInfo.Protection == Definitions.EWLANProtection.NOT_EXIST))
                {
                    // The WLAN group is shown only when wireless info is shown, the preference is
                    // ME and protection is NOT_EXIST. In every other case it is hidden.
                    gb_WLANControl.Visible = true;
                    gb_WLANControl.Text = PrivacyIconClientGui.Properties.Resources.WLAN_CONTROL_CAPTION;
                    lbl_WLANControl.Text = PrivacyIconClientGui.Properties.Resources.WLAN_ME_IS_CONTROLLING;
                    btn_ReturnControl.Text = PrivacyIconClientGui.Properties.Resources.WLAN_HOST_CONTROL_BUTTON;
                }
                else
                {
                    gb_WLANControl.Visible = false;
                }

                // This check runs after every other rule that can enable the language combo. If
                // flash update is not allowed, the combo ends up disabled whatever the earlier
                // steps set.
                if (!dataInfo.commonServicesInfo.IsAllowFlashUpdate)
                {
                    cbUCLanguages.Enabled = false;
                }

                toolTipIMSS.SetToolTip(lblUCLangugesCaption, GetToolTipStr(guiStrings.commonSrvTab.USER_CONSENT_LANG_HELP));
                toolTipIMSS.SetToolTip(txtMETextSize, GetToolTipStr(guiStrings.commonSrvTab.USER_CONSENT_SIZE_HELP));
                toolTipIMSS.SetToolTip(btnNetworkDetails, GetToolTipStr(guiStrings.commonSrvTab.NETWORK_INFO_HELP));
                toolTipIMSS.SetToolTip(GBSecureOutputSettings, GetToolTipStr(guiStrings.commonSrvTab.GBSecureOutputHelp));
                toolTipIMSS.SetToolTip(lbl_UserConsentPolicyCaption, GetToolTipStr(guiStrings.commonSrvTab.USER_CONSENT_POLICY_HELP));
                toolTipIMSS.SetToolTip(btn_ReturnControl, GetToolTipStr(guiStrings.commonSrvTab.RETURN_CONTROL_HELP));

            }
            // When the inner table plus 20 pixels is wider than the tab, each description label is
            // capped so it fits beside the widest button and its margins. Example: tab 400, table
            // margins 3 and 3, buttonWidth 100 gives ldWidth 294, so each label is limited to
            // 294×35.
            if (tblMEtab.Width + 20 > tabCommonSrv.Width)
            {
                int buttonWidth = Math.Max(btnNetworkDetails.Width + System.Convert.ToInt32(btnNetworkDetails.Margin.Right) + System.Convert.ToInt32(btnNetworkDetails.Margin.Left) + System.Convert.ToInt32(lblNetworkDetails.Margin.Left) +
                                        System.Convert.ToInt32(lblNetworkDetails.Margin.Right), btnExtendedSystemDetails.Width + System.Convert.ToInt32(btnExtendedSystemDetails.Margin.Left) + System.Convert.ToInt32(btnExtendedSystemDetails.Margin.Right) +
                                        System.Convert.ToInt32(lblExtendedSystemDetails.Margin.Left) + System.Convert.ToInt32(lblExtendedSystemDetails.Margin.Right));
                buttonWidth = Math.Max(buttonWidth, btnAuditLogs.Width + System.Convert.ToInt32(btnAuditLogs.Margin.Right) + System.Convert.ToInt32(btnAuditLogs.Margin.Left) + System.Convert.ToInt32(btnAuditLogs.Margin.Left) +
                                        System.Convert.ToInt32(btnAuditLogs.Margin.Right));
                int ldWidth = tabCommonSrv.Width - System.Convert.ToInt32(tblMEtab.Margin.Right) - System.Convert.ToInt32(tblMEtab.Margin.Left) - buttonWidth;
                lblNetworkDetails.MaximumSize = new Size(ldWidth, 35);
                lblExtendedSystemDetails.MaximumSize = new Size(ldWidth, 35);
                lblAuditLogs.MaximumSize = new Size(ldWidth, 35);
            }

            // All caption labels get the same minimum width, which lines up the value column. That
            // width is the widest caption or a third of the status table, whichever is larger.
            // Example: captions 80, 95, 120 and 70 with a 300-pixel table give max(120, 100) =
            // 120.
            int maxStringWidth = Math.Max(lblCommonSrvStatusCaption.Width, lblCommonSrvFwVerCaption.Width);
            maxStringWidth = Math.Max(maxStringWidth, lblUCLangugesCaption.Width);
            maxStringWidth = Math.Max(maxStringWidth, txtMETextSize.Width);
            maxStringWidth = Math.Max(maxStringWidth, tblLayoutCommonsrvStatus.Width/3);
            Size lblLableMinSizeObj = new Size(maxStringWidth, 0);
            lblCommonSrvStatusCaption.MinimumSize = lblLableMinSizeObj;
            lblCommonSrvFwVerCaption.MinimumSize = lblLableMinSizeObj;
            lblUCLangugesCaption.MinimumSize = lblLableMinSizeObj;
            txtMETextSize.MinimumSize = lblLableMinSizeObj;

            // The WLAN text is measured wrapped to the group width minus the button width. The
            // result becomes the label's minimum height, so every wrapped line stays visible.
            Graphics lbl_WLANControlGfx = lbl_WLANControl.CreateGraphics();
            int wlanControlStrHeight = Convert.ToInt32(lbl_WLANControlGfx.MeasureString(lbl_WLANControl.Text,
                                            lbl_WLANControl.Font, (gb_WLANControl.Width - btn_ReturnControl.Width)).Height);
            lbl_WLANControl.MinimumSize = new Size(0, wlanControlStrHeight);

            // This matches the SuspendLayout at the start of the method, so the status table is
            // laid out once with all the changes above.
            tblLayoutCommonsrvStatus.ResumeLayout();
        }

        /// <summary>
        /// This routine enables/disables the Common services tab-page UI controls.
        /// </summary>
        /// <param name="_Enabled">A flag to enable/disable the controls</param>
        private void EnableCommonSRVTabControls(bool _Enabled)
        {
            GBCommonSrvInfo.Enabled = _Enabled;
            GBCommonSrvInfo.Enabled = _Enabled;
            lblCommonSrvStatusCaption.Enabled = _Enabled;
            lblCommonSrvFwVerCaption.Enabled = _Enabled;
            lblCommonSrvFwVerValue.Enabled = _Enabled;
            lblExtendedSystemDetails.Enabled = _Enabled;
            btnExtendedSystemDetails.Enabled = _Enabled;
            lblAuditLogs.Enabled = _Enabled;
            btnAuditLogs.Enabled = _Enabled;
            // For the SBT SKU the method returns before touching the network details label and
            // button, so their state is left as it was.
            if (dataInfo.generalInformation.AMTSKU == Definitions.EAMTSKU.SBT)
                return;
            lblNetworkDetails.Enabled = _Enabled;
            btnNetworkDetails.Enabled = _Enabled;
        }


        #endregion
    }
}
