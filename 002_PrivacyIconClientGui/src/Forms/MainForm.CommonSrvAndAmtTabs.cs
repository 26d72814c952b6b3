/*
 * Fills the common-services tab and the AMT tab of the main form from the shared dataInfo snapshot
 * and the localized guiStrings set. LoadCommonSrvTab sets captions and tooltips, then shows,
 * hides, enables or disables controls by SKU, AMT state, KVM session and user consent state. It
 * also restores the selections in the language and message-size combos, using their Tag ints,
 * enable_UC_Apply and btnApply together to track choices not yet applied. LoadAMTTab removes the
 * AMT tab or inserts it at index 1, then sets session icons, KVM and CIRA controls, hotkey labels
 * and warnings, and passes one combined sessionsRunning flag to SetKVMControlSessionStarted. Both
 * can run more than once: the size combo is cleared before it is refilled, and the tab is inserted
 * only when absent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using PrivacyIconClientGui.Common;
using PrivacyIconClientGui.DAL;

using static PrivacyIconClientGui.Common.Definitions;
using PrivacyIconClientGui.Properties;
using System.Media;
using AMT_SW_GUI;

namespace PrivacyIconClientGui.Forms
{
    public sealed partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Refreshes the common-services tab. Captions, the three config labels and four tooltips
        /// are always set. The secure-output group, network details and WLAN control are handled
        /// only when the SKU is neither SBT nor the raw value 0. Both combo Tags must already hold
        /// boxed ints, because they are unboxed below and a null or non-int Tag makes the cast
        /// throw.
        /// </summary>
        private void LoadCommonSrvTab()
        {
            // Layout of the status table is held off until the ResumeLayout call at the end, so
            // the many text, visibility and size changes below are laid out together rather than
            // one by one.
            this.tblLayoutCommonsrvStatus.SuspendLayout();

            this.tabCommonSrv.Text = guiStrings.commonSrvTab.tabCommonSrvName;

            this.GBCommonSrvExplain.Text = guiStrings.commonSrvTab.GBME;
            
            this.lblCommonSrvExplain.Text = guiStrings.commonSrvTab.lblCommonSrvDescription;

            this.GBCommonSrvInfo.Text = guiStrings.commonSrvTab.GBCommonSrvInfo;

            this.lblCommonSrvStatusCaption.Text = guiStrings.commonSrvTab.lblCommonSrvStatusCaption;
            this.lblCommonSrvStatusValue.Text = guiStrings.commonSrvTab.lblCommonSrvStatusValue;

            // The creation-time and control-mode labels take their text from the configInfoWin
            // string set, not from commonSrvTab.
            this.lbl_CreationTimeValue.Text = guiStrings.configInfoWin.lblConfigTimeValue;

            this.lbl_ControlModeCaption.Text = guiStrings.configInfoWin.lblConfigModeCaption;

            this.lbl_ControlModeValue.Text = guiStrings.configInfoWin.lblConfigModeValue;

            this.lblExtendedSystemDetails.Text = guiStrings.commonSrvTab.lblExtendedSystemDetails;
            this.btnExtendedSystemDetails.Text = guiStrings.commonSrvTab.btnExtendedSystemDetails;

            this.lblAuditLogs.Text = guiStrings.commonSrvTab.lblAuditLog;
            this.btnAuditLogs.Text = guiStrings.commonSrvTab.btnAuditLog;

            // One flag, configInfoVisible, drives all three config labels, so the caption and both
            // values always show or hide together.
            this.lbl_ControlModeCaption.Visible = guiStrings.configInfoWin.configInfoVisible;
            this.lbl_ControlModeValue.Visible = guiStrings.configInfoWin.configInfoVisible;
            this.lbl_CreationTimeValue.Visible = guiStrings.configInfoWin.configInfoVisible;

            // Each tooltip text goes through GetToolTipStr before SetToolTipEx attaches it to the
            // shared toolTipIMSS tooltip.
            SetToolTipEx(toolTipIMSS, lblCommonSrvStatusCaption,
                GetToolTipStr(guiStrings.commonSrvTab.ME_STATUS_HELP));

            SetToolTipEx(toolTipIMSS, btnExtendedSystemDetails,
                GetToolTipStr(guiStrings.commonSrvTab.EXTENDED_SYSTEM_HELP));

            SetToolTipEx(toolTipIMSS, btnAuditLogs,
                GetToolTipStr(guiStrings.commonSrvTab.AUDITLOGS_BTN_HELP));

            SetToolTipEx(toolTipIMSS, lbl_ControlModeCaption,
                GetToolTipStr(guiStrings.commonSrvTab.CTRL_MODE_BTN_HELP));

            // For SBT or an AMTSKU of 0, only the hiding below runs. The combos, their Tags, the
            // policy labels and the remaining tooltips are left exactly as they were. The
            // audit-logs button's Enabled state is also left as it was, since only the else branch
            // sets it.
            if ((dataInfo.generalInformation.AMTSKU == EAMTSKU.SBT) || ((int)dataInfo.generalInformation.AMTSKU == 0))
            {
                this.GBSecureOutputSettings.Visible = false;
                this.lblNetworkDetails.Visible = false;
                this.btnNetworkDetails.Visible = false;
                this.gb_WLANControl.Visible = false;
            }
            else
            {
                this.GBSecureOutputSettings.Visible = true;
                this.lblNetworkDetails.Visible = true;
                this.btnNetworkDetails.Visible = true;

                // When the SKU is unknown or AMT is disabled, the language combo and both buttons
                // are turned off. The message-size combo is not touched here; later steps decide
                // its state.
                if ((dataInfo.generalInformation.AMTSKU == EAMTSKU.INFORMATION_UNAVAILABLE) ||
                    (dataInfo._AMTInfo.Enabled == EAMTState.DISABLED))
                {
                    this.cbUCLanguages.Enabled = false;
                    this.btnNetworkDetails.Enabled = false;
                    this.btnAuditLogs.Enabled = false;
                }
                else
                {
                    // Disabling NetworkDetails button if Network device is not present
                    if (((dataInfo.networkInformation.ShowWiredInfo == false))
                        && ((dataInfo.networkInformation.ShowWirelessInfo == false)))
                    {
                        this.btnNetworkDetails.Enabled = false;
                    }
                    else
                    {
                        this.btnNetworkDetails.Enabled = true;
                    }
                    this.btnAuditLogs.Enabled = true;
                }

                this.lblNetworkDetails.Text = guiStrings.commonSrvTab.lblNetworkDetails;
                this.btnNetworkDetails.Text = guiStrings.commonSrvTab.btnNetworkDetails;

                this.GBSecureOutputSettings.Text = guiStrings.commonSrvTab.GBSecureOutputSetting;
                this.lblUCLangugesCaption.Text = guiStrings.commonSrvTab.lblUCLangugesCaption;
                this.lblMEMessageSize.Text = guiStrings.commonSrvTab.lblMEMessageSize;
                this.lblSecureMessageCaption.Text = guiStrings.commonSrvTab.lblSecureMessageCaption;

                this.lbl_UserConsentPolicyCaption.Text = guiStrings.extendedSysDetailsWin.lblUserConsentPolicyCaption;
                this.lbl_UserConsentPolicyValue.Text = guiStrings.extendedSysDetailsWin.lblUserConsentPolicyValue;

                // Binding to bsLang shows each item's Value property as text and uses its Key
                // property as the selected value.
                this.cbUCLanguages.DataSource = this.bsLang;
                this.cbUCLanguages.DisplayMember = "Value";
                this.cbUCLanguages.ValueMember = "Key";

                // The current size index is read before Items.Clear, because clearing resets
                // SelectedIndex to -1 and a choice that has not been applied would otherwise be
                // lost.
                int pendingSize = this.cbMEMessageSize.SelectedIndex;
                this.cbMEMessageSize.Items.Clear();
                // Regular and Large always sit at indexes 0 and 1. Auto is appended as index 2
                // only when AmtVersion, as an int, is 11 or more. For example, version 10 yields
                // two items and version 11 yields three.
                this.cbMEMessageSize.Items.Add(new ItemValue(guiStrings.commonSrvTab.CBRegular, UCZooms.NoZoom));
                this.cbMEMessageSize.Items.Add(new ItemValue(guiStrings.commonSrvTab.CBLarge, UCZooms.Zoom_x2));
                if ((11 <= (int)dataInfo.commonServicesInfo.AmtVersion))
                {
                    this.cbMEMessageSize.Items.Add(new ItemValue(guiStrings.commonSrvTab.CBAuto,
                        UCZooms.AutoZoom));
                }

                // Non-zero Tag values mark a choice the user made but has not applied yet. Zero
                // means nothing is pending.
                int indexUCLang = (int)this.cbUCLanguages.Tag;
                int indexZoom = (int)this.cbMEMessageSize.Tag;
                // The stored consent language, converted to int, selects an entry of
                // langSortedList. That entry's text is then matched exactly against the combo
                // items. FindStringExact returns -1 when no item matches.
                string language = this.langSortedList[Convert.ToInt32(dataInfo.userConsent.Language)].ToString();

                int languageSelectedIdx = this.cbUCLanguages.FindStringExact(language);
                // Unless a language change is waiting for Apply, the combo is snapped back to the
                // stored language and its pending marker is cleared. A -1 match clears the
                // selection.
                if (this.cbUCLanguages.SelectedIndex != languageSelectedIdx && !this.enable_UC_Apply)
                {
                    this.cbUCLanguages.SelectedIndex = languageSelectedIdx;
                    indexUCLang = 0;
                    enable_UC_Apply = false;
                }

                // The Apply state is saved here and restored after the size selection changes.
                // Setting SelectedIndex can raise selection-change handlers, and this keeps any
                // such handler from leaving Apply changed.
                bool applyBttnState = this.btnApply.Enabled;
                // A pending choice stays selected. Otherwise the stored zoom is selected, or no
                // item when none matches it, rather than a stale one.
                this.cbMEMessageSize.SelectedIndex = indexZoom != 0 && pendingSize < this.cbMEMessageSize.Items.Count ? pendingSize : -1;
                // This loop runs only while nothing is selected, and it picks the first item whose
                // Value equals the stored Zoom. For example, a stored AutoZoom on AmtVersion 10
                // finds no item and leaves the selection at -1. A pending index of 2 with only two
                // items is also dropped by the line above, and the stored value is then searched
                // instead.
                for (int i = 0; this.cbMEMessageSize.SelectedIndex == -1 && i < this.cbMEMessageSize.Items.Count; i++)
                {
                    ItemValue valueItem = this.cbMEMessageSize.Items[i] as ItemValue;
                    if (valueItem != null)
                        if (valueItem.Value == dataInfo.userConsent.Zoom)
                        {
                            this.cbMEMessageSize.SelectedIndex = i;
                            break;
                        }
                }
                this.btnApply.Enabled = applyBttnState;

                // The Tags are written back: indexUCLang may have been reset to 0 above, while
                // indexZoom keeps whatever marker it had.
                this.cbUCLanguages.Tag = indexUCLang;
                this.cbMEMessageSize.Tag = indexZoom;

                // While a KVM session is connected or consent is being requested, both combos are
                // locked. The language is also forced back to the stored one, dropping a pending
                // language choice and its marker. The zoom marker is kept.
                if ((dataInfo._KVM.KVMsession == EConnectionStatus.CONNECTED) || (dataInfo.userConsent.UserConsentState == EUserConsentState.REQUESTED))
                {
                    this.cbMEMessageSize.Enabled = false;
                    this.cbUCLanguages.Enabled = false;

                    if (this.cbUCLanguages.SelectedIndex != languageSelectedIdx)
                    {
                        this.cbUCLanguages.SelectedIndex = languageSelectedIdx;
                        this.cbUCLanguages.Tag = 0;
                        enable_UC_Apply = false;

                    }
                }
                else
                {
                    // Outside a session, the size combo is enabled unless the provisioning control
                    // mode is unknown.
                    this.cbMEMessageSize.Enabled = !(dataInfo.provisioningInfo.
                        controlMode == ControlMode.INFORMATION_UNAVAILABLE);

                    // The language combo is reconsidered only when it is currently disabled and no
                    // language change is pending. DataProvider.checkLanguageUpdate then decides,
                    // and a combo that is already enabled is left alone.
                    if (!this.cbUCLanguages.Enabled && !this.enable_UC_Apply)
                    {
                        this.cbUCLanguages.Enabled = DataProvider.checkLanguageUpdate();
                    }
                }

                // The WLAN control group appears only when wireless info is shown, the preference
                // is ME and protection is NOT_EXIST. Its texts come from Resources rather than
                // guiStrings.
                if ((dataInfo.networkInformation.ShowWirelessInfo == true) &&
                (dataInfo.networkInformation.wirelessInfo.Preference == EWLANControl.ME) &&
                (dataInfo.networkInformation.wirelessInfo.Protection == EWLANProtection.NOT_EXIST)
                )
                {
                    this.gb_WLANControl.Visible = true;
                    this.gb_WLANControl.Text = Resources.WLAN_CONTROL_CAPTION;
                    this.lbl_WLANControl.Text = Resources.WLAN_ME_IS_CONTROLLING;
                    this.btn_ReturnControl.Text = Resources.WLAN_HOST_CONTROL_BUTTON;
                }
                else
                {
                    this.gb_WLANControl.Visible = false;
                }

                // This runs after every other language-combo decision, so a disallowed flash
                // update disables the combo whatever was set above.
                if (!dataInfo.commonServicesInfo.IsAllowFlashUpdate)
                {
                    this.cbUCLanguages.Enabled = false;
                }

                // These tooltips belong to controls that exist only in the non-SBT layout, so they
                // are attached only in this branch.
                SetToolTipEx(toolTipIMSS, lblUCLangugesCaption,
                    GetToolTipStr(guiStrings.commonSrvTab.USER_CONSENT_LANG_HELP));

                SetToolTipEx(toolTipIMSS, lblMEMessageSize,
                    GetToolTipStr(guiStrings.commonSrvTab.USER_CONSENT_SIZE_HELP));

                SetToolTipEx(toolTipIMSS, btnNetworkDetails,
                    GetToolTipStr(guiStrings.commonSrvTab.NETWORK_INFO_HELP));

                SetToolTipEx(toolTipIMSS, GBSecureOutputSettings,
                    GetToolTipStr(guiStrings.commonSrvTab.GBSecureOutputHelp));

                SetToolTipEx(toolTipIMSS, lbl_UserConsentPolicyCaption,
                    GetToolTipStr(guiStrings.commonSrvTab.USER_CONSENT_POLICY_HELP));

                SetToolTipEx(toolTipIMSS, btn_ReturnControl, GetToolTipStr(guiStrings.commonSrvTab.RETURN_CONTROL_HELP));

            }

            // All three buttons get a minimum width equal to the widest of them, so they line up
            // in one column. A hidden button's width still counts. The height of 0 sets no minimum
            // height.
            int maxBtnsSize = Math.Max(this.btnNetworkDetails.Width,
                Math.Max(this.btnExtendedSystemDetails.Width, this.btnAuditLogs.Width));

            this.btnNetworkDetails.MinimumSize = this.btnExtendedSystemDetails.MinimumSize =
            this.btnAuditLogs.MinimumSize = new Size(maxBtnsSize, 0);

            // The language combo, size combo and policy label are pinned to one width, the widest
            // of the three, by setting both minimum and maximum size to it. A height of 0 leaves
            // the height unconstrained.
            int comboSize = Math.Max(this.cbUCLanguages.Width, Math.Max(this.cbMEMessageSize.Width, this.lbl_UserConsentPolicyValue.Width));
            this.cbUCLanguages.MinimumSize = this.cbMEMessageSize.MinimumSize = 
                this.lbl_UserConsentPolicyValue.MinimumSize =  new Size(comboSize,0);

            this.cbUCLanguages.MaximumSize = this.cbMEMessageSize.MaximumSize =
                this.lbl_UserConsentPolicyValue.MaximumSize = new Size(comboSize, 0);

            // Zero markers on both combos mean nothing is pending, so Apply is turned off. Any
            // non-zero marker leaves Apply in whatever state it already had.
            if ((int)this.cbUCLanguages.Tag == 0 && (int)this.cbMEMessageSize.Tag == 0)
            {
                this.btnApply.Enabled = false;
            }

            // Pairs with the SuspendLayout call at the start of the method.
            this.tblLayoutCommonsrvStatus.ResumeLayout();
        }

        /// <summary>
        /// Shows or removes the AMT tab and fills it. The tab is hidden in four cases: SBT with the
        /// display-disable mode on, an unknown SKU, AMT disabled, or SKU 0 while showAMTTab is
        /// false. Otherwise the tab is inserted if missing. Only non-SBT SKUs get the session, KVM,
        /// CIRA and defense content.
        /// </summary>
        private void LoadAMTTab()
        {
            try
            {
                if ((dataInfo.generalInformation.AMTSKU == EAMTSKU.SBT
                    && getSBTDisableDisplayMode() == true)
                    || dataInfo.generalInformation.AMTSKU == EAMTSKU.INFORMATION_UNAVAILABLE
                    || dataInfo._AMTInfo.Enabled == EAMTState.DISABLED
                    || ((int)dataInfo.generalInformation.AMTSKU == 0 && dataInfo._AMTInfo.showAMTTab == false)
                    )
                {
                    // In the hide case, the method returns only when it actually removes the tab.
                    // If the tab was already gone, control falls through and the rest of the
                    // method still updates the detached tab. For a disabled AMT on a non-SBT SKU,
                    // that includes the whole session section.
                    this.lblAMTStateValue.Visible = false;
                    this.lblAMTStateCaption.Visible = false;

                    if (this.tabMainContainer.TabPages.Contains(this.tabAMT))
                    {
                        this.tabMainContainer.TabPages.Remove(this.tabAMT);
                        return;
                    }
                }
                else
                {
                    // The flag is set to true here, so a later pass that sees SKU 0 keeps the tab.
                    // That hide condition requires showAMTTab to be false.
                    dataInfo._AMTInfo.showAMTTab = true;
                    this.lblAMTStateValue.Visible = true;
                    this.lblAMTStateCaption.Visible = true;

                    if (this.tabMainContainer.TabPages.Contains(this.tabAMT) == false)
                    {
                        // Index 1 makes the AMT tab the second page whenever it is re-added.
                        this.tabMainContainer.TabPages.Insert(1, this.tabAMT);
                    }
                }

                this.llSBTInfo.Text = guiStrings._AMTTab.llSBTdetails;

                this.tabAMT.Text = guiStrings._AMTTab.TabAMTName;

                this.GBAMTTabExplain.Text = guiStrings._AMTTab.GBAMT;

                // getSBTDisableDisplayMode is called again here. When it returns true for an SBT
                // SKU, this branch changes nothing and the groups keep their earlier visibility.
                if (dataInfo.generalInformation.AMTSKU == EAMTSKU.SBT)
                {
                    if (!getSBTDisableDisplayMode())
                    {
                        this.GBSystemDefense.Visible = false;
                        this.GBFastCallForHelp.Visible = false;
                        this.GBRequestAssistance.Visible = false;
                        this.llSBTInfo.Visible = true;
                    }
                }
                else
                {
                    this.llSBTInfo.Visible = false;

                    this.GBSystemDefense.Visible = true;
                    this.GBFastCallForHelp.Visible = true;
                    this.GBRequestAssistance.Visible = true;

                    this.GBFastCallForHelp.Text = guiStrings._AMTTab.GBCira;
                    this.lblSOLSessionsStatusCaption.Text = guiStrings._AMTTab.lblSOLSessions;

                    // The flag collects activity from SOL, IDER, KVM and the user consent state.
                    // Any active one sets it to true, and only the SOL switch, which runs first,
                    // writes false.
                    bool sessionsRunning = false;

                    // Each known SOL state shows its matching icon. An unknown enum value hides
                    // the icon and logs a warning, leaving the flag false.
                    switch (dataInfo._AMTInfo.SOLActivatation)
                    {
                        case EActive.NOT_Active:

                            this.picSOLSessionStatusIcon.Visible = true;
                            this.picSOLSessionStatusIcon.Image = Resources.icon_disconnected;
                            sessionsRunning = false;

                            break;

                        case EActive.ACTIVE:

                            this.picSOLSessionStatusIcon.Visible = true;
                            this.picSOLSessionStatusIcon.Image = Resources.icon_connected;
                            sessionsRunning = true;

                            break;

                        case EActive.INFORMATION_UNAVAILABLE:

                            this.picSOLSessionStatusIcon.Visible = true;
                            this.picSOLSessionStatusIcon.Image = Resources.icon_unavailable;
                            sessionsRunning = false;

                            break;

                        default:
                            this.picSOLSessionStatusIcon.Visible = false;
                            // invalid value
                            Log.Warning("In main Form dataInfo._AMTInfo.SOLActivatation has invalid value");
                            break;
                    }

                    this.lblIDERSessionStatusCaption.Text = guiStrings._AMTTab.lblIDERSession;
                    this.btnStopSessions.Text = guiStrings._AMTTab.btnStopSessions;

                    // The IDER switch works like the SOL one, but only ACTIVE changes the flag, so
                    // an active SOL session is never cleared here.
                    switch (dataInfo._AMTInfo.IDERActivatation)
                    {
                        case EActive.NOT_Active:

                            this.picIDERSessionStatusIcon.Visible = true;
                            this.picIDERSessionStatusIcon.Image = Resources.icon_disconnected;

                            break;

                        case EActive.ACTIVE:

                            this.picIDERSessionStatusIcon.Visible = true;
                            this.picIDERSessionStatusIcon.Image = Resources.icon_connected;
                            sessionsRunning = true;

                            break;

                        case EActive.INFORMATION_UNAVAILABLE:

                            this.picIDERSessionStatusIcon.Visible = true;
                            this.picIDERSessionStatusIcon.Image = Resources.icon_unavailable;

                            break;

                        default:
                            this.picIDERSessionStatusIcon.Visible = false;

                            // invalid value
                            Log.Warning("Im main Form picIDERConnectionIcon has invalid value");
                            break;
                    }

                    
                    this.lblSystemDefenseStateCaption.Text = guiStrings._AMTTab.lblSystemDefenseStateCaption;

                    this.lblLinkProtectionWarning.Text = guiStrings._AMTTab.lblLinkProtectionWarning;

                    this.lblSOLSessionsStatusValue.Text = guiStrings._AMTTab.lblSOLSessionsStatus;
                    this.lblIDERsessionStatusValue.Text = guiStrings._AMTTab.lblIDERSessionStatus;
                    this.lblSystemDefenseValue.Text = guiStrings._AMTTab.lblSystemDefenseValue;

                    this.lblUserConsentWarning.Text = guiStrings._AMTTab.lblUserConsentWarning;

                    // CIRA polling starts only for outside-enterprise or VPN connections whose
                    // status is connecting. The trigger is recorded only when the timer starts, so
                    // a refresh while the timer already runs keeps the first trigger.
                    if (dataInfo._AMTInfo.AMTConnectionType == EAMTConnectionType.AMT_NETWORK_CONNECTION_OUTSIDE_ENTERPRISE ||
                        dataInfo._AMTInfo.AMTConnectionType == EAMTConnectionType.AMT_NETWORK_CONNECTION_VPN)
                    {
                        if (dataInfo._AMTInfo.RemoteAccessConnectionStatus == ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTING)
                        {
                            if (!timer_CIRA.Enabled)
                            {
                                timer_CIRA.Start();
                                this._lastConnectionTrigger = dataInfo._AMTInfo.RemoteAccessTrigger;
                            }
                        }
                    }
                    //Update FCFH state..     
                    this.UpdateFCFH_UI_Wrapper();
                    
                    this.GBRequestAssistance.Text = guiStrings._AMTTab.grpRequestAssistance;

                    this.btnStopSessions.Text = guiStrings._AMTTab.btnStopSessions;
                    // Whether Stop Sessions is clickable comes from a flag in the string set, not
                    // from the session states read here.
                    this.btnStopSessions.Enabled = guiStrings._AMTTab.IsbtnStopSessionsEnabled;

                    // Only Enabled turns the KVM controls on. Every other value, including
                    // NotSupported, reaches a disabling case. NotSupported lands in default, so it
                    // also logs a warning.
                    switch (dataInfo._KVM.KVMEnabled)
                    {
                        case EEnabledStatus.INFORMATION_UNAVAILABLE:
                            {
                                this.EnableKVMControls(false);
                                break;
                            }
                        case EEnabledStatus.Disabled:
                            {
                                this.EnableKVMControls(false);
                                break;
                            }
                        case EEnabledStatus.Enabled:
                            {
                                this.EnableKVMControls(true);
                                break;
                            }
                        default:
                            {
                                this.EnableKVMControls(false);
                                // invalid value
                                Log.Warning("In main Form dataInfo._KVM.KVMEnabled has invalid value");
                                break;
                            }
                    }

                    this.btnChangeHotkey.Text = guiStrings._AMTTab.btnChangeHotKey;
                    this.btnChangeCiraCilaHotkey.Text = guiStrings._AMTTab.btnChangeCiraCilaHotKey;
                    this.lblKVMSessionStatusValue.Text = guiStrings._AMTTab.lblKVMConnStatusValue;
                    this.lblKVMSessionStatusCaption.Text = guiStrings._AMTTab.lblKVMConnStatusCaption;

                    // Each hotkey label is its caption, a space, then the text HotKeyToString
                    // builds from the stored key info. guiStrings is passed by reference.
                    this.lblHotKey.Text = guiStrings._AMTTab.lblHotKey + " " +
                        ImssHotKey.HotKeyToString(dataInfo.generalInformation.Kvm.KeyInfo, ref guiStrings);

                    this.lblCiraCilaHotKey.Text = guiStrings._AMTTab.lblCiraCilaHotKey + " " +
                        ImssHotKey.HotKeyToString(dataInfo.generalInformation.CiraCila.KeyInfo, ref guiStrings);

                    // A connected KVM session sets the shared flag. Unknown values hide the icon
                    // and log the raw enum value.
                    switch (dataInfo._KVM.KVMsession)
                    {
                        case EConnectionStatus.NOT_CONNECTED:
                            {
                                this.picKVMSessionStatusIcon.Visible = true;
                                this.picKVMSessionStatusIcon.Image = Resources.icon_disconnected;
                                break;
                            }
                        case EConnectionStatus.CONNECTED:
                            {
                                this.picKVMSessionStatusIcon.Visible = true;
                                this.picKVMSessionStatusIcon.Image = Resources.icon_connected;
                                sessionsRunning = true;
                                break;
                            }
                        case EConnectionStatus.INFORMATION_UNAVAILABLE:
                            {
                                this.picKVMSessionStatusIcon.Visible = true;
                                this.picKVMSessionStatusIcon.Image = Resources.icon_unavailable;
                                break;
                            }
                        default:
                            {
                                this.picKVMSessionStatusIcon.Visible = false;
                                // invalid value
                                Log.Warning("In main Form dataInfo._KVM.KVMsession has invalid value=" + dataInfo._KVM.KVMsession.ToString());
                                break;
                            }
                    }

                    // The SKU picks which control groups show: Vpro shows both, B55 shows only
                    // CIRA, and StdMgt hides KVM and decides CIRA by firmware version. Any SKU
                    // without a case leaves both groups as they were.
                    switch (dataInfo.generalInformation.AMTSKU)
                    {
                        case EAMTSKU.Vpro:
                            this.ShowKVMControls(true);
                            this.ShowCIRAControls(true);
                            break;

                        case EAMTSKU.StdMgt:
                            this.ShowKVMControls(false);
                            int tempInt = 0;
                            // The first two characters of FWVersion are parsed as the major
                            // version, and TryParse leaves 0 on failure. For example, "15.x" gives
                            // 15 and hides CIRA, "16.x" shows it, and "9.x" fails to parse and
                            // hides it. A string shorter than two characters makes Substring
                            // throw, which the outer catch logs.
                            int.TryParse(dataInfo.commonServicesInfo.FWVersion.Substring(0, 2), out tempInt);
                            this.ShowCIRAControls((tempInt < 16) ? false : true);
                            break;

                        case EAMTSKU.B55:
                            this.ShowKVMControls(false);
                            this.ShowCIRAControls(true);
                            break;
                        case EAMTSKU.SBT:
                            this.ShowKVMControls(false);
                            this.ShowCIRAControls(false);
                            break;
                    }

                    // NotSupported overrides the SKU choice above, hiding KVM controls even on
                    // Vpro.
                    if (dataInfo._KVM.KVMEnabled == EEnabledStatus.NotSupported)
                    {
                        this.ShowKVMControls(false);
                    }

                    this.GBSystemDefense.Visible = true;
                    this.GBSystemDefense.Text = guiStrings._AMTTab.GBSystemDefense;
                    this.lblSystemDefenseValue.Text = guiStrings._AMTTab.lblSystemDefenseValue;
                    this.lblSystemDefenseStateCaption.Text = guiStrings._AMTTab.lblSystemDefenseStateCaption;

                    // Only NOT_Active and ACTIVE get their own icons. INFORMATION_UNAVAILABLE and
                    // any other value all show the unavailable icon, without a warning.
                    switch (dataInfo._AMTInfo.SystemDefenseActivatation)
                    {
                        case EActive.NOT_Active:
                            this.picSystemDefense.Image = Resources.icon_not_active;
                            break;

                        case EActive.ACTIVE:
                            this.picSystemDefense.Image = Resources.icon_connected;
                            break;

                        default:
                            this.picSystemDefense.Image = Resources.icon_unavailable;
                            break;
                    }

                    // The link-protection warning follows the wireless protection level alone,
                    // whether or not wireless info is shown.
                    if (dataInfo.networkInformation.wirelessInfo.Protection == EWLANProtection.PASSIVE ||
                        dataInfo.networkInformation.wirelessInfo.Protection == EWLANProtection.HIGH)
                    {
                        this.tblLinkProtectionWarning.Visible = true;
                    }
                    else
                    {
                        this.tblLinkProtectionWarning.Visible = false;
                    }

                    // When consent is granted but no KVM, IDER or SOL session is active, the
                    // warning table appears. The flag is also raised so session controls act as if
                    // a session were running. A requested consent raises the flag without the
                    // warning.
                    if ((dataInfo.userConsent.UserConsentState == EUserConsentState.GRANTED) &&
                        dataInfo._KVM.KVMsession != EConnectionStatus.CONNECTED &&
                        dataInfo._AMTInfo.IDERActivatation == EActive.NOT_Active &&
                        dataInfo._AMTInfo.SOLActivatation == EActive.NOT_Active)
                    {
                        // Display User Consent Warning.
                        tblUCWarning.Visible = true;
                        sessionsRunning = true;
                    }
                    // flashing user concent need filter out by SOL/IDER/KVM
                    else if (dataInfo.userConsent.UserConsentState == EUserConsentState.REQUESTED)
                    {
                        tblUCWarning.Visible = false;
                        sessionsRunning = true;
                    }
                    else
                    {
                        tblUCWarning.Visible = false;
                    }

                    // The combined flag from all the checks above decides the session-started
                    // state of the KVM controls.
                    SetKVMControlSessionStarted(sessionsRunning);

                    this.SetToolTipEx(toolTipIMSS, btnFCFHRequest, this.GetToolTipStr(guiStrings._AMTTab.CIRA_BTN_HELP));

                    this.SetToolTipEx(toolTipIMSS, lblFCFHConnectionStatusCaption, this.GetToolTipStr(guiStrings._AMTTab.CIRA_HELP_GB));

                    this.SetToolTipEx(toolTipIMSS, lblKVMSessionStatusCaption,
                        this.GetToolTipStr(guiStrings._AMTTab.KVM_HELP));

                    this.SetToolTipEx(toolTipIMSS, btnChangeCiraCilaHotkey,
                         this.GetToolTipStr(guiStrings._AMTTab.CiraChangeBtnHelp));

                    this.SetToolTipEx(toolTipIMSS, lblCiraCilaHotKey,
                        this.GetToolTipStr(guiStrings._AMTTab.CiraHotkeyHelp));

                    this.SetToolTipEx(toolTipIMSS, btnChangeHotkey,
                        this.GetToolTipStr(guiStrings._AMTTab.KVM_CHANGE_BTN_HELP));

                    this.SetToolTipEx(toolTipIMSS, btnStopSessions,
                        this.GetToolTipStr(guiStrings._AMTTab.STOP_SESS_BTN_HELP));

                    this.SetToolTipEx(toolTipIMSS, lblHotKey,
                        this.GetToolTipStr(guiStrings._AMTTab.STOP_SESS_HOTKEY_HELP));

                    this.SetToolTipEx(toolTipIMSS, lblSOLSessionsStatusCaption,
                        this.GetToolTipStr(guiStrings._AMTTab.SOL_HELP));

                    this.SetToolTipEx(toolTipIMSS, lblIDERSessionStatusCaption,
                        this.GetToolTipStr(guiStrings._AMTTab.IDER_HELP));

                    this.SetToolTipEx(toolTipIMSS, lblSystemDefenseStateCaption,
                        this.GetToolTipStr(guiStrings._AMTTab.SYSTEM_DEFENSE_HELP));
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the update at that point. It is logged with its full text and
                // not rethrown, so the tab can be left partly refreshed.
                Log.Error("Exception in LoadAMTTab " + ex.ToString());
            }
        }
    }
}
