/*
 * Fills the main form's common services tab and AMT tab from the device snapshot in dataInfo,
 * taking display texts from guiStrings. Both methods branch first on the AMT SKU. LoadCommonSrvTab
 * shows or hides the network, secure output and WLAN controls and rebuilds the message size list.
 * It then restores the language and size selections without losing a change the user has not
 * applied yet, using each combo box's Tag as a pending-change flag together with the
 * enable_UC_Apply field. LoadAMTTab adds or removes the AMT tab, sets the SOL, IDER, KVM and
 * system defense icons, and picks the KVM and CIRA controls by SKU and firmware version. It also
 * folds session and consent states into one flag that it passes to SetKVMControlSessionStarted.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AMT_SW_GUI;
using PrivacyIconClientGui.Common;
using PrivacyIconClientGui.Common.DataHandlerProtocol;
using PrivacyIconClientGui.Common.Definitions;
using PrivacyIconClientGui.Common.Notifications;
using PrivacyIconClientGui.DAL;
using PrivacyIconClientGui.Properties;
using PrivacyIconClientGui.WinAPI;
using static PrivacyIconClientGui.Common.Log;

namespace PrivacyIconClientGui.Forms
{
	// Token: 0x02000033 RID: 51
	public sealed partial class MainForm : Form
	{
		// Token: 0x06000550 RID: 1360 RVA: 0x00023774 File Offset: 0x00021974
		private void LoadCommonSrvTab()
		{
			// Layout is suspended so the many text and size changes below cause a single relayout
			// at the ResumeLayout call at the end; the method has no early return, so that call is
			// always reached.
			tblLayoutCommonsrvStatus.SuspendLayout();
			tabCommonSrv.Text = guiStrings.commonSrvTab.tabCommonSrvName;
			GBCommonSrvExplain.Text = guiStrings.commonSrvTab.GBME;
			lblCommonSrvExplain.Text = guiStrings.commonSrvTab.lblCommonSrvDescription;
			GBCommonSrvInfo.Text = guiStrings.commonSrvTab.GBCommonSrvInfo;
			lblCommonSrvStatusCaption.Text = guiStrings.commonSrvTab.lblCommonSrvStatusCaption;
			lblCommonSrvStatusValue.Text = guiStrings.commonSrvTab.lblCommonSrvStatusValue;
			lbl_CreationTimeValue.Text = guiStrings.configInfoWin.lblConfigTimeValue;
			lbl_ControlModeCaption.Text = guiStrings.configInfoWin.lblConfigModeCaption;
			lbl_ControlModeValue.Text = guiStrings.configInfoWin.lblConfigModeValue;

			lblExtendedSystemDetails.Text = guiStrings.commonSrvTab.lblExtendedSystemDetails;
			btnExtendedSystemDetails.Text = guiStrings.commonSrvTab.btnExtendedSystemDetails;
			lblAuditLogs.Text = guiStrings.commonSrvTab.lblAuditLog;
			btnAuditLogs.Text = guiStrings.commonSrvTab.btnAuditLog;
			// The control mode caption, its value and the creation time label share one visibility
			// flag from the string set.
			lbl_ControlModeCaption.Visible = guiStrings.configInfoWin.configInfoVisible;
			lbl_ControlModeValue.Visible = guiStrings.configInfoWin.configInfoVisible;
			lbl_CreationTimeValue.Visible = guiStrings.configInfoWin.configInfoVisible;

			SetToolTipEx(toolTipIMSS, lblCommonSrvStatusCaption, GetToolTipStr(guiStrings.commonSrvTab.ME_STATUS_HELP));
			SetToolTipEx(toolTipIMSS, btnExtendedSystemDetails, GetToolTipStr(guiStrings.commonSrvTab.EXTENDED_SYSTEM_HELP));
			SetToolTipEx(toolTipIMSS, btnAuditLogs, GetToolTipStr(guiStrings.commonSrvTab.AUDITLOGS_BTN_HELP));
			SetToolTipEx(toolTipIMSS, lbl_ControlModeCaption, GetToolTipStr(guiStrings.commonSrvTab.CTRL_MODE_BTN_HELP));

			// The SBT SKU, or the enum's zero value, hides the network details, secure output
			// group and WLAN group. The user-consent controls are then neither filled nor
			// re-selected.
			if (this.dataInfo.generalInformation.AMTSKU == EAMTSKU.SBT || this.dataInfo.generalInformation.AMTSKU == default(EAMTSKU))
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

				// Unknown SKU data or disabled AMT disables the language box and both detail
				// buttons. Otherwise Network Details is enabled only when wired or wireless info
				// exists, and Audit Logs is enabled.
				if (dataInfo.generalInformation.AMTSKU == EAMTSKU.INFORMATION_UNAVAILABLE || dataInfo._AMTInfo.Enabled == EAMTState.DISABLED)     // information to unavailable 
				{
					cbUCLanguages.Enabled = false;
					btnNetworkDetails.Enabled = false;
					btnAuditLogs.Enabled = false;
				}
				else
				{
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
				GBSecureOutputSettings.Text = guiStrings.commonSrvTab.GBSecureOutputSetting;  // GBSecrureOutput 
				lblUCLangugesCaption.Text = guiStrings.commonSrvTab.lblUCLangugesCaption;
				lblMEMessageSize.Text = guiStrings.commonSrvTab.lblMEMessageSize;
				lblSecureMessageCaption.Text = guiStrings.commonSrvTab.lblSecureMessageCaption;
				lbl_UserConsentPolicyCaption.Text = guiStrings.extendedSysDetailsWin.lblUserConsentPolicyCaption;
				lbl_UserConsentPolicyValue.Text = guiStrings.extendedSysDetailsWin.lblUserConsentPolicyValue;
				// The language list comes from bsLang, shown by each entry's Value and selected by
				// its Key.
				cbUCLanguages.DataSource = bsLang;
				cbUCLanguages.DisplayMember = "Value";
				cbUCLanguages.ValueMember = "Key";

				// The selected index is read before Clear, which resets the selection, so a size
				// the user picked but has not applied can be put back after the list is rebuilt.
				int pendingSize = cbMEMessageSize.SelectedIndex;
				cbMEMessageSize.Items.Clear();
				cbMEMessageSize.Items.Add(new ItemValue(guiStrings.commonSrvTab.CBRegular, UCZooms.NoZoom));
				cbMEMessageSize.Items.Add(new ItemValue(guiStrings.commonSrvTab.CBLarge, UCZooms.Zoom_x2));
				// Auto is offered only from AMT version 11 upward, so on older versions the list
				// holds just indices 0 and 1.
				if ((int)dataInfo.commonServicesInfo.AmtVersion >= 11)
				{
					cbMEMessageSize.Items.Add(new ItemValue(guiStrings.commonSrvTab.CBAuto, UCZooms.AutoZoom));
				}

				// Both Tags must hold boxed ints. A nonzero Tag means that box has a change
				// waiting for Apply, and 0 means none.
				int selectLangIndex = (int)cbUCLanguages.Tag;
				int selectMESizeIndex = (int)cbMEMessageSize.Tag;

				// language 
				string key = this.langSortedList[Convert.ToInt32(dataInfo.userConsent.Language)].ToString();
				// The device's current language value indexes langSortedList to get the display
				// text. FindStringExact turns that text into a list index, or -1 if no item
				// matches.
				int getLangIndex = cbUCLanguages.FindStringExact(key);
				// Only when no user-consent apply is pending does the language box snap back to
				// the device value. Its pending flag is then cleared, so a waiting user choice
				// survives each refresh.
				if (cbUCLanguages.SelectedIndex != getLangIndex && !enable_UC_Apply)
				{
					cbUCLanguages.SelectedIndex = getLangIndex;
					selectLangIndex = 0;
					enable_UC_Apply = false;
				}

				// Apply's state is saved here and restored after the selections are set, so the
				// refresh itself leaves that button as it was.
				bool openObjectStatus = btnApply.Enabled;

				// message size: a pending choice stays selected
				cbMEMessageSize.SelectedIndex = selectMESizeIndex != 0 && pendingSize < cbMEMessageSize.Items.Count ? pendingSize : -1;
				// Otherwise this selects the item whose zoom matches the device. If none matches
				// (for example AutoZoom with version 10), the selection stays -1.
				for (int i = 0; cbMEMessageSize.SelectedIndex == -1 && i < cbMEMessageSize.Items.Count; i++)
				{
					// The loop runs only while nothing is selected. Example: Tag 1 with pending
					// index 2 and three items keeps index 2 and the loop is skipped. The same
					// pending index with version 10 gives two items, so 2 < 2 fails, the selection
					// becomes -1, and the loop picks the device's zoom.
					ItemValue item = cbMEMessageSize.Items[i] as ItemValue;
					if (item != null && item.Value == dataInfo.userConsent.Zoom)
					{
						cbMEMessageSize.SelectedIndex = i;
						break;
					}
				}

				btnApply.Enabled = openObjectStatus;
				// The Tags are written back, with the language flag possibly cleared above.
				cbUCLanguages.Tag = selectLangIndex;
				cbMEMessageSize.Tag = selectMESizeIndex;

				// disable combo boxes if consent request is running or KVM is connected 
				if (dataInfo._KVM.KVMsession == EConnectionStatus.CONNECTED || dataInfo.userConsent.UserConsentState == EUserConsentState.REQUESTED)
				{
					// While a KVM session is connected or consent is requested, both boxes are
					// locked. The language box is forced back to the device value and its flag
					// cleared; the size flag is left as it was.
					cbMEMessageSize.Enabled = false;
					cbUCLanguages.Enabled = false;

					if (cbUCLanguages.SelectedIndex != getLangIndex)
					{
						cbUCLanguages.SelectedIndex = getLangIndex;
						cbUCLanguages.Tag = 0;
						enable_UC_Apply = false;
					}
				}
				else
				{
					// The size box is usable unless the control mode is unknown.
					cbMEMessageSize.Enabled = dataInfo.provisioningInfo.controlMode != ControlMode.INFORMATION_UNAVAILABLE; // when the set screen size operation with WMI is done, the cbMESize will not be changed
					// The language box is re-enabled only when it is currently disabled and
					// nothing is pending, and then only if checkLanguageUpdate returns true.
					if (!cbUCLanguages.Enabled && !enable_UC_Apply)
					{
						cbUCLanguages.Enabled = DataProvider.checkLanguageUpdate();   // when the set language operation with WMI is done, the cbUCLanguage will not be changed
					}
				}

				// Label WLAN Control 
				if (dataInfo.networkInformation.ShowWirelessInfo &&
					dataInfo.networkInformation.wirelessInfo.Preference == EWLANControl.ME &&
					dataInfo.networkInformation.wirelessInfo.Protection == EWLANProtection.NOT_EXIST)
				{
					// The WLAN control group appears only when wireless info is shown, the ME is
					// the preferred controller and no protection exists.
					gb_WLANControl.Visible = true;
					gb_WLANControl.Text = Resources.WLAN_CONTROL_CAPTION;
					lbl_WLANControl.Text = Resources.WLAN_ME_IS_CONTROLLING;
					btn_ReturnControl.Text = Resources.WLAN_HOST_CONTROL_BUTTON;
				}
				else // do not show when ME control WLAN sufficiently 
				{
					gb_WLANControl.Visible = false;
				}

				if (!dataInfo.commonServicesInfo.IsAllowFlashUpdate)
				{
					// Without flash update permission the language box is disabled, overriding
					// every earlier decision in this method.
					cbUCLanguages.Enabled = false;
				}

				//for the secure messaging settings
				SetToolTipEx(toolTipIMSS, lblUCLangugesCaption, GetToolTipStr(guiStrings.commonSrvTab.USER_CONSENT_LANG_HELP));
				SetToolTipEx(toolTipIMSS, lblMEMessageSize, GetToolTipStr(guiStrings.commonSrvTab.USER_CONSENT_SIZE_HELP));
				SetToolTipEx(toolTipIMSS, btnNetworkDetails, GetToolTipStr(guiStrings.commonSrvTab.NETWORK_INFO_HELP));
				SetToolTipEx(toolTipIMSS, GBSecureOutputSettings, GetToolTipStr(guiStrings.commonSrvTab.GBSecureOutputHelp));
				SetToolTipEx(toolTipIMSS, lbl_UserConsentPolicyCaption, GetToolTipStr(guiStrings.commonSrvTab.USER_CONSENT_POLICY_HELP));
				SetToolTipEx(toolTipIMSS, btn_ReturnControl, GetToolTipStr(guiStrings.commonSrvTab.RETURN_CONTROL_HELP));
			}

			// align side buttons 
			int width = Math.Max(
					btnNetworkDetails.Width,
					Math.Max(btnExtendedSystemDetails.Width,
					btnAuditLogs.Width));
			// All three side buttons get the widest one's width as their minimum. Example: widths
			// 110, 140 and 125 give a minimum of 140 for each. A height of 0 leaves height
			// unconstrained.
			btnNetworkDetails.MinimumSize = btnExtendedSystemDetails.MinimumSize 
				= btnAuditLogs.MinimumSize 
				= new Size(width, 0);
				
			width = Math.Max(
					cbUCLanguages.Width,
					Math.Max(cbMEMessageSize.Width,
					lbl_UserConsentPolicyValue.Width));
			// Setting the minimum and the maximum to the same width fixes both combo boxes and the
			// policy value label at exactly the widest width. A height of 0 places no limit on
			// height.
			cbUCLanguages.MinimumSize = cbMEMessageSize.MinimumSize = lbl_UserConsentPolicyValue.MinimumSize = new Size(width, 0);
			cbUCLanguages.MaximumSize = cbMEMessageSize.MaximumSize = lbl_UserConsentPolicyValue.MaximumSize = new Size(width, 0);

			// Apply is turned off only when neither a language nor a size change is pending.
			if ((int)cbUCLanguages.Tag == 0 && (int)cbMEMessageSize.Tag == 0)
			{
				// Otherwise Apply keeps the state restored earlier. The SBT path also reaches this
				// check, so both Tags must hold ints there too.
				btnApply.Enabled = false;
			}
			tblLayoutCommonsrvStatus.ResumeLayout();
		}

		// Token: 0x06000556 RID: 1366 RVA: 0x00023C40 File Offset: 0x00021E40
		private void LoadAMTTab()
		{
			// Any exception is logged by the catch below and not rethrown, so controls updated
			// before the failure keep their new values.
			try
			{
				// && binds tighter than ||, so the last term is the zero SKU together with
				// showAMTTab false. The else branch sets showAMTTab to true, so once the tab has
				// been shown, a zero SKU on its own no longer removes it.
				if ((this.dataInfo.generalInformation.AMTSKU == EAMTSKU.SBT && this.getSBTDisableDisplayMode()) || this.dataInfo.generalInformation.AMTSKU == EAMTSKU.INFORMATION_UNAVAILABLE || this.dataInfo._AMTInfo.Enabled == EAMTState.DISABLED || this.dataInfo.generalInformation.AMTSKU == default(EAMTSKU) && !this.dataInfo._AMTInfo.showAMTTab)
				{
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
					this.dataInfo._AMTInfo.showAMTTab = true;
					this.lblAMTStateValue.Visible = true;
					this.lblAMTStateCaption.Visible = true;
					if (!this.tabMainContainer.TabPages.Contains(this.tabAMT))
					{
						// The tab is inserted at index 1, the second position, and only if
						// missing, so it is never added twice.
						this.tabMainContainer.TabPages.Insert(1, this.tabAMT);
					}
				}

				this.llSBTInfo.Text = this.guiStrings._AMTTab.llSBTdetails;
				this.tabAMT.Text = this.guiStrings._AMTTab.TabAMTName;
				this.GBAMTTabExplain.Text = this.guiStrings._AMTTab.GBAMT;

				// For SBT with display mode off, the three groups are hidden and the SBT link is
				// shown instead. Either way nothing below runs for SBT.
				if (this.dataInfo.generalInformation.AMTSKU == EAMTSKU.SBT)
				{
					if (this.getSBTDisableDisplayMode() == false)
					{
						this.GBSystemDefense.Visible = false;
						this.GBFastCallForHelp.Visible = false;
						this.GBRequestAssistance.Visible = false;
						this.llSBTInfo.Visible = true;
					}
					return;
				}

				this.llSBTInfo.Visible = false;
				this.GBSystemDefense.Visible = true;
				this.GBFastCallForHelp.Visible = true;
				this.GBRequestAssistance.Visible = true;

				this.GBFastCallForHelp.Text = this.guiStrings._AMTTab.GBCira;
				this.lblSOLSessionsStatusCaption.Text = this.guiStrings._AMTTab.lblSOLSessions;

				// The flag becomes true for an active SOL or IDER session, a connected KVM
				// session, or consent that is requested or granted with no session open. It then
				// decides whether SetKVMControlSessionStarted treats a session as started.
				bool bFlagForKVMControl = false;

				switch (this.dataInfo._AMTInfo.SOLActivatation)
				{
					case EActive.NOT_Active:
						this.picSOLSessionStatusIcon.Visible = true;
						this.picSOLSessionStatusIcon.Image = Resources.icon_disconnected;
						bFlagForKVMControl = false;
						break;
					case EActive.ACTIVE:
						this.picSOLSessionStatusIcon.Visible = true;
						this.picSOLSessionStatusIcon.Image = Resources.icon_connected;
						bFlagForKVMControl = true;
						break;
					case EActive.INFORMATION_UNAVAILABLE:
						this.picSOLSessionStatusIcon.Visible = true;
						this.picSOLSessionStatusIcon.Image = Resources.icon_unavailable;
						bFlagForKVMControl = false;
						break;
					default:
						this.picSOLSessionStatusIcon.Visible = false;
						Warning("In main Form dataInfo._AMTInfo.SOLActivatation has invalid value");
						break;
				}


				this.lblIDERSessionStatusCaption.Text = this.guiStrings._AMTTab.lblIDERSession;
				this.btnStopSessions.Text = this.guiStrings._AMTTab.btnStopSessions;

				// Here only an active IDER session sets the flag. Not active and unavailable keep
				// the SOL result; for example, SOL active with IDER not active stays true.
				switch (this.dataInfo._AMTInfo.IDERActivatation)
				{
					case EActive.NOT_Active:
						this.picIDERSessionStatusIcon.Visible = true;
						this.picIDERSessionStatusIcon.Image = Resources.icon_disconnected;
						bFlagForKVMControl = bFlagForKVMControl;
						break;
					case EActive.ACTIVE:
						this.picIDERSessionStatusIcon.Visible = true;
						this.picIDERSessionStatusIcon.Image = Resources.icon_connected;
						bFlagForKVMControl = true;
						break;
					case EActive.INFORMATION_UNAVAILABLE:
						this.picIDERSessionStatusIcon.Visible = true;
						this.picIDERSessionStatusIcon.Image = Resources.icon_unavailable;
						bFlagForKVMControl = bFlagForKVMControl;
						break;
					default:
						this.picIDERSessionStatusIcon.Visible = false;
						Warning("Im main Form picIDERConnectionIcon has invalid value");
						break;
				}

				this.lblSystemDefenseStateCaption.Text = this.guiStrings._AMTTab.lblSystemDefenseStateCaption;
				this.lblLinkProtectionWarning.Text = this.guiStrings._AMTTab.lblLinkProtectionWarning;
				this.lblSOLSessionsStatusValue.Text = this.guiStrings._AMTTab.lblSOLSessionsStatus;
				this.lblIDERsessionStatusValue.Text = this.guiStrings._AMTTab.lblIDERSessionStatus;
				this.lblSystemDefenseValue.Text = this.guiStrings._AMTTab.lblSystemDefenseValue;
				this.lblUserConsentWarning.Text = this.guiStrings._AMTTab.lblUserConsentWarning;


				// The CIRA timer starts only for outside-enterprise or VPN connections that are
				// still connecting. The trigger is recorded only when the timer starts, so a
				// running timer keeps the first trigger.
				if (dataInfo._AMTInfo.AMTConnectionType == EAMTConnectionType.AMT_NETWORK_CONNECTION_OUTSIDE_ENTERPRISE ||
					dataInfo._AMTInfo.AMTConnectionType == EAMTConnectionType.AMT_NETWORK_CONNECTION_VPN)
				{
					if (dataInfo._AMTInfo.RemoteAccessConnectionStatus == ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTING)
					{
						if (!timer_CIRA.Enabled)
						{
							timer_CIRA.Start();
							_lastConnectionTrigger = dataInfo._AMTInfo.RemoteAccessTrigger;
						}
					}
				}

				UpdateFCFH_UI_Wrapper();

				this.GBRequestAssistance.Text = this.guiStrings._AMTTab.grpRequestAssistance;
				this.btnStopSessions.Text = this.guiStrings._AMTTab.btnStopSessions;
				// Whether Stop Sessions is usable comes from the string set.
				this.btnStopSessions.Enabled = this.guiStrings._AMTTab.IsbtnStopSessionsEnabled;
				// KVM controls are enabled only for Enabled; unknown values also disable them and
				// log a warning.
				switch (this.dataInfo._KVM.KVMEnabled)
				{
					case EEnabledStatus.INFORMATION_UNAVAILABLE:
						this.EnableKVMControls(false);
						break;
					case EEnabledStatus.Disabled:
						this.EnableKVMControls(false);
						break;
					case EEnabledStatus.Enabled:
						this.EnableKVMControls(true);
						break;
					default:
						this.EnableKVMControls(false);
						Warning("In main Form dataInfo._KVM.KVMEnabled has invalid value");
						break;
				}

				this.btnChangeHotkey.Text = this.guiStrings._AMTTab.btnChangeHotKey;

				this.btnChangeCiraCilaHotkey.Text = this.guiStrings._AMTTab.btnChangeCiraCilaHotKey;
				this.lblKVMSessionStatusValue.Text = this.guiStrings._AMTTab.lblKVMConnStatusValue;
				this.lblKVMSessionStatusCaption.Text = this.guiStrings._AMTTab.lblKVMConnStatusCaption;
				// Each hotkey label is its caption, a space, then the key text from
				// HotKeyToString, which receives guiStrings by reference.
				this.lblHotKey.Text = this.guiStrings._AMTTab.lblHotKey + " " + ImssHotKey.HotKeyToString(this.dataInfo.generalInformation.Kvm.KeyInfo, ref this.guiStrings);
				this.lblCiraCilaHotKey.Text = this.guiStrings._AMTTab.lblCiraCilaHotKey + " " + ImssHotKey.HotKeyToString(this.dataInfo.generalInformation.CiraCila.KeyInfo, ref this.guiStrings);

				switch (this.dataInfo._KVM.KVMsession)
				{
					case EConnectionStatus.NOT_CONNECTED:
						this.picKVMSessionStatusIcon.Visible = true;
						this.picKVMSessionStatusIcon.Image = Resources.icon_disconnected;
						break;
					case EConnectionStatus.CONNECTED:
						this.picKVMSessionStatusIcon.Visible = true;
						this.picKVMSessionStatusIcon.Image = Resources.icon_connected;
						// Only a connected KVM session sets the flag; the other cases leave it as
						// the SOL and IDER checks set it.
						bFlagForKVMControl = true;
						break;
					case EConnectionStatus.INFORMATION_UNAVAILABLE:
						this.picKVMSessionStatusIcon.Visible = true;
						this.picKVMSessionStatusIcon.Image = Resources.icon_unavailable;
						break;
					default:
						this.picKVMSessionStatusIcon.Visible = false;
						Warning("In main Form dataInfo._KVM.KVMsession has invalid value=" + this.dataInfo._KVM.KVMsession.ToString());
						break;
				}

				//check special cases
				switch (this.dataInfo.generalInformation.AMTSKU)
				{
					// vPro shows both KVM and CIRA controls. SKUs not listed here leave the
					// current visibility unchanged.
					case EAMTSKU.Vpro:
						this.ShowKVMControls(true);
						this.ShowCIRAControls(true);
						break;
					case EAMTSKU.StdMgt:
						this.ShowKVMControls(false);
						int fwVersion = 0;
						// The first two characters of FWVersion are read as the major version, and
						// CIRA shows from 16 upward. Example: "16.0" gives 16 and CIRA is shown,
						// while "15.0" hides it. A failed parse leaves 0 and also hides it. A
						// string shorter than two characters throws and ends in the catch.
						Int32.TryParse(this.dataInfo.commonServicesInfo.FWVersion.Substring(0, 2), out fwVersion);
						this.ShowCIRAControls(fwVersion < 16 ? false : true);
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

				// This runs after the SKU switch, so a KVM reported as not supported is hidden
				// even on vPro.
				if (this.dataInfo._KVM.KVMEnabled == EEnabledStatus.NotSupported)
				{
					this.ShowKVMControls(false);
				}

				this.GBSystemDefense.Visible = true;
				this.GBSystemDefense.Text = this.guiStrings._AMTTab.GBSystemDefense;
				this.lblSystemDefenseValue.Text = this.guiStrings._AMTTab.lblSystemDefenseValue;
				this.lblSystemDefenseStateCaption.Text = this.guiStrings._AMTTab.lblSystemDefenseStateCaption;

				// Any value other than active or not active shows the unavailable icon.
				switch (this.dataInfo._AMTInfo.SystemDefenseActivatation)
				{
					case EActive.ACTIVE:
						this.picSystemDefense.Image = Resources.icon_connected;
						break;
					case EActive.NOT_Active:
						this.picSystemDefense.Image = Resources.icon_not_active;
						break;
					default:
						this.picSystemDefense.Image = Resources.icon_unavailable;
						break;
				}

				// The link protection warning shows only for PASSIVE or HIGH wireless protection.
				if (dataInfo.networkInformation.wirelessInfo.Protection == EWLANProtection.PASSIVE || dataInfo.networkInformation.wirelessInfo.Protection == EWLANProtection.HIGH)
				{
					tblLinkProtectionWarning.Visible = true;
				}
				else
				{
					tblLinkProtectionWarning.Visible = false;
				}

				//User Consent label
				if ((dataInfo.userConsent.UserConsentState == EUserConsentState.GRANTED) &&
					(dataInfo._KVM.KVMsession != EConnectionStatus.CONNECTED && dataInfo._AMTInfo.IDERActivatation == EActive.NOT_Active && dataInfo._AMTInfo.SOLActivatation == EActive.NOT_Active))
				{
					// Granted consent with no KVM, IDER or SOL session shows the warning and sets
					// the flag. Requested consent sets the flag but hides the label.
					this.tblUCWarning.Visible = true;
					bFlagForKVMControl = true;
				}
				else if (dataInfo.userConsent.UserConsentState == EUserConsentState.REQUESTED)
				{
					this.tblUCWarning.Visible = false;     // hide label if rejection timer elapse 
					bFlagForKVMControl = true;
				}
				else
				{
					this.tblUCWarning.Visible = false;    // hide label if rejection timer elapse 
				}


				// enable the KVM's control at all time when the state become granted. 

				this.SetKVMControlSessionStarted(bFlagForKVMControl);

				//for the controlling menue
				SetToolTipEx(toolTipIMSS, btnFCFHRequest, GetToolTipStr(guiStrings._AMTTab.CIRA_BTN_HELP));
				SetToolTipEx(toolTipIMSS, lblFCFHConnectionStatusCaption, GetToolTipStr(guiStrings._AMTTab.CIRA_HELP_GB));
				SetToolTipEx(toolTipIMSS, lblKVMSessionStatusCaption, GetToolTipStr(guiStrings._AMTTab.KVM_HELP));
				SetToolTipEx(toolTipIMSS, btnChangeCiraCilaHotkey, GetToolTipStr(guiStrings._AMTTab.CiraChangeBtnHelp));
				SetToolTipEx(toolTipIMSS, lblCiraCilaHotKey, GetToolTipStr(guiStrings._AMTTab.CiraHotkeyHelp));
				SetToolTipEx(toolTipIMSS, btnChangeHotkey, GetToolTipStr(guiStrings._AMTTab.KVM_CHANGE_BTN_HELP));
				SetToolTipEx(toolTipIMSS, btnStopSessions, GetToolTipStr(guiStrings._AMTTab.STOP_SESS_BTN_HELP));
				SetToolTipEx(toolTipIMSS, lblHotKey, GetToolTipStr(guiStrings._AMTTab.STOP_SESS_HOTKEY_HELP));
				SetToolTipEx(toolTipIMSS, lblSOLSessionsStatusCaption, GetToolTipStr(guiStrings._AMTTab.SOL_HELP));
				SetToolTipEx(toolTipIMSS, lblIDERSessionStatusCaption, GetToolTipStr(guiStrings._AMTTab.IDER_HELP));
				SetToolTipEx(toolTipIMSS, lblSystemDefenseStateCaption, GetToolTipStr(guiStrings._AMTTab.SYSTEM_DEFENSE_HELP));
			}
			catch (Exception exception)
			{
				Error("Exception in LoadAMTTab " + exception);
			}
		}
	}
}
