/*
 * Fills the AMT and AT tabs of the main form from the device state in dataInfo and the localized
 * text in guiStrings, and first decides whether each tab is shown and at which position.
 * LoadAMTTab chooses the visible group boxes from the SKU and feature states, and sets the status
 * icons for SOL, IDER, KVM and System Defense. It folds those states and user consent into one
 * session-active flag and passes it to SetKVMControlSessionStarted, which manages the
 * stop-sessions menu item, the icon timer and the combo box locks. GetToolTipStr reshapes help
 * strings into one sentence per line for the tooltips, and LoadATTab does the matching tab and
 * visibility work for anti-theft status. Both loaders catch and log every exception, so a failure
 * partway leaves the earlier control changes in place.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using PrivacyIconClientGui.Common;
using PrivacyIconClientGui.DAL;
using PrivacyIconClientGui.Properties;

namespace PrivacyIconClientGui
{
    public sealed partial class MainForm : Form
    {
        #region AMT Tab
        /// <summary>
        /// Rebuilds the AMT tab from the current dataInfo snapshot and can be called repeatedly:
        /// tab membership is checked before each insert or remove, so the tab is never added twice.
        /// An SBT system returns early after its own layout, and every other shown SKU goes on to
        /// the full session, KVM, CIRA and System Defense layout.
        /// </summary>
        private void LoadAMTTab()
        {
            try
            {
                // The tab is hidden for SBT in disable-display mode, for RPAT_C, for unavailable
                // SKU information, and for the enum's default value unless showAMTTab was already
                // set. For example, a Vpro SKU falls into the else branch, and the tab is shown.
                if (((dataInfo.generalInformation.AMTSKU == PrivacyIconClientGui.Common.Definitions.EAMTSKU.SBT) && getSBTDisableDisplayMode())
                    || (dataInfo.generalInformation.AMTSKU == PrivacyIconClientGui.Common.Definitions.EAMTSKU.RPAT_C)
                    || (dataInfo.generalInformation.AMTSKU == PrivacyIconClientGui.Common.Definitions.EAMTSKU.INFORMATION_UNAVAILABLE)
                    || ((dataInfo.generalInformation.AMTSKU == default(PrivacyIconClientGui.Common.Definitions.EAMTSKU)) &&
                        (!dataInfo._AMTInfo.showAMTTab)))
                {
                    lblAMTStatusValueGeneralTab.Visible = false;
                    txtAMTExplain.Visible = false;
                    // The return sits inside the check, so it only runs when a tab is actually
                    // removed. If the tab was already absent, execution continues to the text
                    // assignments below.
                    if (tabMainContainer.TabPages.Contains(tabAMT))
                    {
                        tabMainContainer.TabPages.Remove(tabAMT);
                        return;
                    }
                }
                else
                {
                    // Setting showAMTTab here means a later call that sees the default SKU value
                    // still keeps the tab, because the default-SKU hide case requires this flag to
                    // be false.
                    dataInfo._AMTInfo.showAMTTab = true;
                    lblAMTStatusValueGeneralTab.Visible = true;
                    txtAMTExplain.Visible = true;
                    if (!tabMainContainer.TabPages.Contains(tabAMT))
                    {
                         // Index 1 places the AMT tab second; LoadATTab inserts its tab at index
                         // 2, right after it.
                         tabMainContainer.TabPages.Insert(1, tabAMT);
                    }
                }

                llSBTInfo.Text              = guiStrings._AMTTab.llSBTdetails;
                tabAMT.Text                = guiStrings._AMTTab.TabAMTName;
                lblAMTStatusCaption.Text   = guiStrings._AMTTab.lblAMTStatusCaption;
                lblAMTStatusValue.Text     = guiStrings._AMTTab.lblAMTStatusValue;
                GBAMTTabExplain.Text       = guiStrings._AMTTab.GBAMT;
                // For SBT, either the four group boxes are swapped for the SBT info link, when not
                // in disable-display mode, or nothing further is changed. In both cases the method
                // returns here and skips all the session and layout work below.
                if (dataInfo.generalInformation.AMTSKU == PrivacyIconClientGui.Common.Definitions.EAMTSKU.SBT)
                {
                    if (getSBTDisableDisplayMode() == false)
                    {
                        GBSystemDefense.Visible = false;
                        GBFastCallForHelp.Visible = false;
                        grpRequestAssistance.Visible = false;
                        GBBrowser.Visible = false;
                        llSBTInfo.Visible = true;
                       
                    }
                    return;
                }
                else
                {
                    llSBTInfo.Visible = false;
                    GBSystemDefense.Visible = true;
                    GBFastCallForHelp.Visible = true;
                    grpRequestAssistance.Visible = true;
                    GBBrowser.Visible = true;
                    // some controls on CIRA group box are not visible in this group box
                    GBFastCallForHelp.Text        = guiStrings._AMTTab.GBCira;
                    lblSOLSessionsCaption.Text    = guiStrings._AMTTab.lblSOLSessions;
                    /* handle SOL */
                    bool anySessionIsActive = false;
                    // The SOL switch is the first to write anySessionIsActive, so it sets the flag
                    // outright; the later IDER and KVM switches only ever raise it to true.
                    switch (dataInfo._AMTInfo.SOLActivatation)
                    {
                        case (PrivacyIconClientGui.Common.Definitions.EActive.NOT_Active):
                            picSOLConnectionIcon.Visible = true;
                            picSOLConnectionIcon.Image = Resources.not_connected;
                            anySessionIsActive = false;
                            break;
                        case (PrivacyIconClientGui.Common.Definitions.EActive.ACTIVE):
                            picSOLConnectionIcon.Visible = true;
                            picSOLConnectionIcon.Image = Resources.connected;
                            anySessionIsActive = true;
                            break;
                        case (PrivacyIconClientGui.Common.Definitions.EActive.INFORMATION_UNAVAILABLE):
                            picSOLConnectionIcon.Visible = true;
                            picSOLConnectionIcon.Image = Resources.unavailable;
                            anySessionIsActive = false;
                            break;
                        // An unknown SOL value hides the icon and leaves the flag at its initial
                        // false.
                        default:
                            picSOLConnectionIcon.Visible = false;
                            Log.Warning("In main Form dataInfo._AMTInfo.SOLActivatation has invalid value");
                            break;
                    }

                    /* handle IDER */
                    lblIDERSessionCaption.Text  = guiStrings._AMTTab.lblIDERSession;
                    btnStopSessions.Text = guiStrings._AMTTab.btnStopSessions;
                    switch (dataInfo._AMTInfo.IDERActivatation)
                    {
                        case (PrivacyIconClientGui.Common.Definitions.EActive.NOT_Active):
                            picIDERConnectionIcon.Visible = true;
                            picIDERConnectionIcon.Image = Resources.not_connected;
                            // OR-ing with false keeps whatever the SOL switch decided, so a
                            // not-active IDER cannot clear a session that SOL reported as active.
                            anySessionIsActive |= false;
                            break;
                        case (PrivacyIconClientGui.Common.Definitions.EActive.ACTIVE):
                            picIDERConnectionIcon.Visible = true;
                            picIDERConnectionIcon.Image = Resources.connected;
                            anySessionIsActive = true;
                            break;
                        case (PrivacyIconClientGui.Common.Definitions.EActive.INFORMATION_UNAVAILABLE):
                            picIDERConnectionIcon.Visible = true;
                            picIDERConnectionIcon.Image = Resources.unavailable;
                            anySessionIsActive |= false;
                            break;
                        default:
                            picIDERConnectionIcon.Visible = false;
                            Log.Warning("Im main Form picIDERConnectionIcon has invalid value");
                            break;
                    }

                    lblSystemDefenseStateCaption.Text = guiStrings._AMTTab.lblSystemDefenseStateCaption;
                    lblLinkProtectionWarning.Text = guiStrings._AMTTab.lblLinkProtectionWarning;
                    lblSOLSessionsStatus.Text     = guiStrings._AMTTab.lblSOLSessionsStatus;
                    lblIDERsessionStatus.Text     = guiStrings._AMTTab.lblIDERSessionStatus;
                    lblSystemDefenseValue.Text    = guiStrings._AMTTab.lblSystemDefenseValue;
                    lblUserConsentWarning.Text    = guiStrings._AMTTab.lblUserConsentWarning;

                    // The CIRA timer is only started for connections from outside the enterprise
                    // or over VPN, while the remote-access status is still connecting. The Enabled
                    // check keeps a running timer from being restarted, and the trigger that began
                    // this attempt is stored in _lastConnectionTrigger.
                    if ((dataInfo._AMTInfo.AMTConnectionType == PrivacyIconClientGui.Common.Definitions.EAMTConnectionType.AMT_NETWORK_CONNECTION_OUTSIDE_ENTERPRISE) ||
                        (dataInfo._AMTInfo.AMTConnectionType == PrivacyIconClientGui.Common.Definitions.EAMTConnectionType.AMT_NETWORK_CONNECTION_VPN))
                    {
                        if ((dataInfo._AMTInfo.RemoteAccessConnectionStatus == PrivacyIconClientGui.Common.Definitions.ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTING) &&
                            (timer_CIRA_.Enabled == false))
                        {
                            timer_CIRA_.Start();
                            _lastConnectionTrigger = dataInfo._AMTInfo.RemoteAccessTrigger;
                        }
                    }

                    //CIRA elements
                    UpdateFCFH_UI_Wrapper();

                    grpRequestAssistance.Text           = guiStrings._AMTTab.grpRequestAssistance;
                    btnStopSessions.Text                = guiStrings._AMTTab.btnStopSessions;
                    // This is only the initial enabled state from the string table;
                    // SetKVMControlSessionStarted, called further down, sets the button enabled or
                    // disabled again depending on the session flag.
                    btnStopSessions.Enabled             = guiStrings._AMTTab.IsbtnStopSessionsEnabled;
                    // Only an explicit Enabled status enables the KVM controls; unavailable,
                    // disabled, NotSupported and unknown values all disable them, and the unknown
                    // case is also logged.
                    switch (dataInfo._KVM.KVMEnabled)
                    {
                        case(PrivacyIconClientGui.Common.Definitions.EEnabledStatus.INFORMATION_UNAVAILABLE):
                            EnableKVMControls(false);
                            break;
                        case (PrivacyIconClientGui.Common.Definitions.EEnabledStatus.Disabled):
                            EnableKVMControls(false);
                            break;
                        case (PrivacyIconClientGui.Common.Definitions.EEnabledStatus.Enabled):
                            EnableKVMControls(true);
                            break;
                        default:
                            EnableKVMControls(false);
                            Log.Warning("In main Form dataInfo._KVM.KVMEnabled has invalid value");
                            break;
                    }
                    btnChangeHotkey.Text                = guiStrings._AMTTab.btnChangeHotKey;
                    lblKVMConnStatusValue.Text          = guiStrings._AMTTab.lblKVMConnStatusValue;
                    lblKVMConnectionStatus.Text = guiStrings._AMTTab.lblKVMConnStatusCaption;

                    // The stored hotkey is kept as plain numbers and is cast back to the modifier
                    // flags and the Keys value, so HotKeyToString can format it for the label.
                    KVMHotKey.KeyModifiers stopSessionHotKeyM = (KVMHotKey.KeyModifiers)dataInfo.generalInformation.StopSessionHotkeyModifiers;
                    Keys stopSessionKey = (Keys)dataInfo.generalInformation.StopSessionsHotkey;
                   
                    string hotKeyStr = PrivacyIconClientGui.Common.KVMHotKey.HotKeyToString(stopSessionHotKeyM, stopSessionKey, ref guiStrings);
                    
                    lblHotKey.Text = guiStrings._AMTTab.lblHotKey + " " + hotKeyStr;
                    // A connected KVM session marks a session as active; the other states keep the
                    // flag from SOL and IDER.
                    switch (dataInfo._KVM.KVMsession)
                    {
                        case(PrivacyIconClientGui.Common.Definitions.EConnectionStatus.NOT_CONNECTED):
                            picKVMConnectionIcon.Visible = true;
                            picKVMConnectionIcon.Image = Resources.not_connected;
                            anySessionIsActive |= false;
                            break;
                         case (PrivacyIconClientGui.Common.Definitions.EConnectionStatus.CONNECTED):
                            picKVMConnectionIcon.Visible = true;
                            picKVMConnectionIcon.Image = Resources.connected;
                            anySessionIsActive = true;
                            break;
                        case (PrivacyIconClientGui.Common.Definitions.EConnectionStatus.INFORMATION_UNAVAILABLE):
                            picKVMConnectionIcon.Visible = true;
                            picKVMConnectionIcon.Image = Resources.unavailable;
                            anySessionIsActive |= false;
                            break;
                        default:
                            picKVMConnectionIcon.Visible = false;
                            anySessionIsActive |= false; // when unavailable don't change status 
                            Log.Warning("In main Form dataInfo._KVM.KVMsession has invalid value=" + dataInfo._KVM.KVMsession);
                            break;
                    }
                    // The SKU decides which optional controls exist: Vpro shows both KVM and CIRA,
                    // StdMgt shows neither, and B55 shows only CIRA. Any SKU not listed keeps the
                    // visibility the controls already had.
                    switch (dataInfo.generalInformation.AMTSKU)
                    {
                        case (PrivacyIconClientGui.Common.Definitions.EAMTSKU.Vpro):
                            ShowKVMControls(true);
                            ShowCIRAControls(true);
                            break;
                        case (PrivacyIconClientGui.Common.Definitions.EAMTSKU.StdMgt):
                            ShowKVMControls(false);
                            ShowCIRAControls(false);
                            break;
                        case (PrivacyIconClientGui.Common.Definitions.EAMTSKU.B55):
                            ShowKVMControls(false);
                            ShowCIRAControls(true);
                            break;
                        case PrivacyIconClientGui.Common.Definitions.EAMTSKU.SBT:
                        {
                            ShowKVMControls(false);
                            ShowCIRAControls(false);
                            break;
                        }

                    }
                    // This runs after the SKU switch, so a KVM feature reported as NotSupported
                    // hides the KVM controls even on a Vpro system.
                    if (dataInfo._KVM.KVMEnabled == PrivacyIconClientGui.Common.Definitions.EEnabledStatus.NotSupported)
                    {
                        ShowKVMControls(false);
                    }

                    /* SD */
                    GBSystemDefense.Visible              = true;
                    GBSystemDefense.Text                 = guiStrings._AMTTab.GBSystemDefense;
                    lblSystemDefenseValue.Text           = guiStrings._AMTTab.lblSystemDefenseValue;
                    lblSystemDefenseStateCaption.Text    = guiStrings._AMTTab.lblSystemDefenseStateCaption;

                    // Any value other than active or not active, including unavailable, shows the
                    // unavailable icon; this switch needs no default warning.
                    switch (dataInfo._AMTInfo.SystemDefenseActivatation)
                    {
                        case (PrivacyIconClientGui.Common.Definitions.EActive.ACTIVE):
                            {
                                picSystemDefense.Image = Resources.connected;
                                break;
                            }
                        case (PrivacyIconClientGui.Common.Definitions.EActive.NOT_Active):
                            {
                                picSystemDefense.Image = Resources.not_connected;
                                break;
                            }
                        default:
                            {
                                picSystemDefense.Image = Resources.unavailable;
                                break;
                            }
                            
                    }
                     /* static information */
                    GBBrowser.Visible = false;
                    // The link-protection warning appears only for the PASSIVE and HIGH wireless
                    // protection levels; every other level hides it.
                    if ((dataInfo.networkInformation.wirelessInfo.Protection == PrivacyIconClientGui.Common.Definitions.EWLANProtection.PASSIVE)
                        || (dataInfo.networkInformation.wirelessInfo.Protection == PrivacyIconClientGui.Common.Definitions.EWLANProtection.HIGH))
                    {
                        tblLinkProtectionWarning.Visible = true;
                    }
                    else
                    {
                        tblLinkProtectionWarning.Visible = false;
                    }

                    // Granted consent with no KVM, IDER or SOL session running shows the consent
                    // warning and counts as an active session. A requested consent also counts as
                    // active but shows no warning, and any other consent state leaves the flag as
                    // the session switches set it.
                    if ((dataInfo.userConsent.UserConsentState == PrivacyIconClientGui.Common.Definitions.EUserConsentState.GRANTED) && 
                        dataInfo._KVM.KVMsession != PrivacyIconClientGui.Common.Definitions.EConnectionStatus.CONNECTED &&
                        dataInfo._AMTInfo.IDERActivatation == PrivacyIconClientGui.Common.Definitions.EActive.NOT_Active &&
                        dataInfo._AMTInfo.SOLActivatation == PrivacyIconClientGui.Common.Definitions.EActive.NOT_Active)
                    {
                        tblUCWarning.Visible = true;
                        anySessionIsActive = true;
                    }
                    else if (dataInfo.userConsent.UserConsentState == PrivacyIconClientGui.Common.Definitions.EUserConsentState.REQUESTED)
                    {
                        tblUCWarning.Visible = false;
                        anySessionIsActive = true;
                    }
                    else
                    {
                        tblUCWarning.Visible = false;
                    }

                    // The combined flag decides whether the stop-sessions menu item, the stop
                    // button and the connected-icon timer are turned on or torn down.
                    SetKVMControlSessionStarted(anySessionIsActive);

                    /* handle tips */
                    toolTipIMSS.ShowAlways = true;
                    // Every help text goes through GetToolTipStr, so each sentence shows on its
                    // own line in the tooltip.
                    toolTipIMSS.SetToolTip(btnFCFHRequest, GetToolTipStr(guiStrings._AMTTab.CIRA_BTN_HELP));
                    toolTipIMSS.SetToolTip(lblFCFHConCaption, GetToolTipStr(guiStrings._AMTTab.CIRA_HELP_GB));
                    toolTipIMSS.SetToolTip(lblKVMConnectionStatus, GetToolTipStr(guiStrings._AMTTab.KVM_HELP));
                    toolTipIMSS.SetToolTip(btnChangeHotkey, GetToolTipStr(guiStrings._AMTTab.KVM_CHANGE_BTN_HELP));
                    toolTipIMSS.SetToolTip(btnStopSessions, GetToolTipStr(guiStrings._AMTTab.STOP_SESS_BTN_HELP));
                    toolTipIMSS.SetToolTip(lblHotKey, GetToolTipStr(guiStrings._AMTTab.STOP_SESS_HOTKEY_HELP));

                    toolTipIMSS.SetToolTip(lblSOLSessionsCaption, GetToolTipStr(guiStrings._AMTTab.SOL_HELP));
                    toolTipIMSS.SetToolTip(lblIDERSessionCaption, GetToolTipStr(guiStrings._AMTTab.IDER_HELP));
                    toolTipIMSS.SetToolTip(lblSystemDefenseStateCaption, GetToolTipStr(guiStrings._AMTTab.SYSTEM_DEFENSE_HELP));

                    // resize labels 
                    int widthLabels = lblKVMConnectionStatus.Width;
                    // The caption width starts as the widest of the KVM, SOL and IDER captions, so
                    // all status captions line up in one column.
                    widthLabels = Math.Max(widthLabels, lblSOLSessionsCaption.Width);
                    widthLabels = Math.Max(widthLabels, lblIDERSessionCaption.Width);

                    // check fastcall for help element
                    if (tblFastCallForHelp.Width >= GBFastCallForHelp.Width - GBFastCallForHelp.Padding.Right - GBFastCallForHelp.Padding.Left)
                    {
                        // limit label to what remains
                        widthLabels = Math.Min(widthLabels, GBFastCallForHelp.Width - (GBFastCallForHelp.Padding.Right + GBFastCallForHelp.Padding.Left +
                            (tblFastCallForHelp.Margin.Right + tblFastCallForHelp.Margin.Left + picFCFHConnection.Width + picFCFHConnection.Margin.Left + picFCFHConnection.Margin.Right + lblFCFHConValue.Width +
                            lblFCFHConValue.Margin.Left + lblFCFHConValue.Margin.Right + btnFCFHRequest.Width + btnFCFHRequest.Margin.Left + btnFCFHRequest.Margin.Right)));
                    }

                    // check request assistance element
                    if (tblRequestAssistance.Width >= grpRequestAssistance.Width - grpRequestAssistance.Padding.Right - grpRequestAssistance.Padding.Left)
                    {
                        // limit label to what remains
                        widthLabels = Math.Min(widthLabels, grpRequestAssistance.Width - (grpRequestAssistance.Padding.Right + grpRequestAssistance.Padding.Left +
                            (tblRequestAssistance.Margin.Right + tblRequestAssistance.Margin.Left + picKVMConnectionIcon.Width + picKVMConnectionIcon.Margin.Left + picKVMConnectionIcon.Margin.Right +
                            lblKVMConnStatusValue.Width + lblKVMConnStatusValue.Margin.Left + lblKVMConnStatusValue.Margin.Right + btnStopSessions.Width + btnStopSessions.Margin.Right +
                            btnStopSessions.Margin.Left)));
                    }

                    // A maximum height of 0 leaves the height unconstrained, so each caption wraps
                    // inside the shared width and grows downward. The minimum size holds every
                    // caption at that width and at least 22 px tall.
                    lblFCFHConCaption.MaximumSize = new Size(widthLabels, 0);
                    lblFCFHConCaption.MinimumSize = new Size(widthLabels, 22);
                    lblSystemDefenseStateCaption.MaximumSize = new Size(widthLabels, 0);
                    lblSystemDefenseStateCaption.MinimumSize = new Size(widthLabels, 22);
                    lblKVMConnectionStatus.MaximumSize = new Size(widthLabels, 0);
                    lblKVMConnectionStatus.MinimumSize = new Size(widthLabels, 22);
                    lblIDERSessionCaption.MaximumSize = new Size(widthLabels, 0);
                    lblIDERSessionCaption.MinimumSize = new Size(widthLabels, 22);
                    lblSOLSessionsCaption.MaximumSize = new Size(widthLabels, 0);
			        lblSOLSessionsCaption.MinimumSize = new Size(widthLabels, 22);

                }
            }
            catch (Exception except)
            {
                // Any exception is only logged, so controls that were already updated above keep
                // their new values.
                Log.Error("Exception in LoadAMTTab " + except);
            }

        }

        /// <summary>
        /// This method is used to put each sentence of a string on its own line, ending each one with a period.
        /// The method works with strings or localized strings received from rc files.
        /// </summary>
        /// <param name="src">String that needs to be processed.</param>
        /// <returns></returns>
        private string GetToolTipStr(string src)
        {
            // Turns a help text into one line per sentence. It splits on the question mark and on
            // guiStrings.periodPlusSpace; when no separator is found the input comes back
            // unchanged. Otherwise the non-empty parts are joined with newlines, each given a
            // trailing guiStrings.period unless it already ends with one or with a period followed
            // by a closing bracket. For example, with a period-and-space separator, "Stop all.
            // Press the key" becomes "Stop all." and "Press the key." on two lines.
            string retval = src;
            string[] parts = src.Split(new string[] { "?", guiStrings.periodPlusSpace, "?"}, StringSplitOptions.None); 
            if (parts == null)
            {
                return retval;
            }

            // A single part means no separator matched, so the text is returned as is, without a
            // period added.
            if (parts.Length == 1)
            {
                return src;
            }

            retval = "";
            foreach (string s in parts)
            {
                // Empty parts come from adjacent separators or from a separator at the end, and
                // they are skipped so no blank lines appear.
                if (s != "")
                {
                    if (retval != "")
                    {
                        retval += System.Environment.NewLine;
                    }
                    retval += s;
                    // The check is made on the accumulated text, which at this point ends with the
                    // part just added. Because the separator text was consumed by the split, a
                    // sentence that ended in a question mark gets the period here.
                    if (!retval.EndsWith(guiStrings.period) && !retval.EndsWith(guiStrings.period + ")"))
                    {
                        retval += guiStrings.period;
                    }
                }
            }
            return retval;

        }


        /// <summary>
        /// Lets SetKVMControlSessionStarted call itself again on the form's UI thread when it is
        /// reached from another thread.
        /// </summary>
        private delegate void SetSessionStartedDelegate(bool isSessionStarted);
        /// <summary>
        /// This method updates the stop sessions controls depending on whether any session is active.
        /// </summary>
        /// <param name="isSessionStarted">It states if we have some sessions active or not.</param>
        private void SetKVMControlSessionStarted(bool isSessionStarted)
        {
            // Invoke blocks until the UI thread has run the call, so the controls are updated when
            // this method returns to a background caller.
            if (this.InvokeRequired)
            {
                this.Invoke(new SetSessionStartedDelegate(SetKVMControlSessionStarted), isSessionStarted);
            }
            else
            {
                if (isSessionStarted)
                {
                    // The context-menu item is created once and then reused. Only its text is
                    // refreshed, so repeated calls with true never add a second stop item.
                    if (this.StopKVMToolStripItem == null)
                    {
                        StopKVMToolStripItem = contextMenuStrip.Items.Add(guiStrings._AMTTab.btnStopSessions, null, btnKVMStopSession_Click);

                    }
                    else
                    {
                        StopKVMToolStripItem.Text = guiStrings._AMTTab.btnStopSessions;
                    }
                    if (btnStopSessions != null)
                    {
                        btnStopSessions.Enabled = true;
                    }
                    if (timer_KVMConnectedIcon_.Enabled == false)
                    {
                        timer_KVMConnectedIcon_.Start();
                    }
                    //Request Assistance is on: disallow Language and Icon changes
                    if (dataInfo._KVM.KVMsession == Definitions.EConnectionStatus.CONNECTED               ||
                        dataInfo.userConsent.UserConsentState == Definitions.EUserConsentState.REQUESTED
                        )
                    {
                        cbUCLanguages.Enabled   = false;
                        cbMEMessageSize.Enabled = false;
                    }

                }
                else
                {

                // A false flag only tears the stop controls down when no KVM, IDER or SOL session
                // is active and consent is not granted. Otherwise the stop item, the button and
                // the timer stay as they are.
                if ((dataInfo._KVM.KVMsession != Definitions.EConnectionStatus.CONNECTED)         && 
                    (dataInfo._AMTInfo.IDERActivatation != Definitions.EActive.ACTIVE)            && 
                    (dataInfo._AMTInfo.SOLActivatation != Definitions.EActive.ACTIVE)             && 
                    (dataInfo.userConsent.UserConsentState != Definitions.EUserConsentState.GRANTED)
                    )
                    {
                        if ( StopKVMToolStripItem != null)
                        {
                            // The item is removed from the menu, disposed and set to null, so the
                            // next call with true builds a fresh one.
                            contextMenuStrip.Items.Remove(StopKVMToolStripItem);
                            StopKVMToolStripItem.Dispose();
                            StopKVMToolStripItem = null;
                        }
                        if (btnStopSessions != null)
                        {
                            btnStopSessions.Enabled = false;
                        }
                        if (timer_KVMConnectedIcon_.Enabled)
                        {
                            timer_KVMConnectedIcon_.Stop();
                        }

                        // set the icon, by default is connected icon
                        SetNotifyIconImage();

                        // The language combo is only re-enabled if it is currently disabled and
                        // enable_UC_Apply is false; whether it is enabled then depends on
                        // DataProvider.checkLanguageUpdate().
                        if (!cbUCLanguages.Enabled && !enable_UC_Apply)
                        {
                            cbUCLanguages.Enabled = DataProvider.checkLanguageUpdate();
                        }

                        // Message size can be changed in every control mode except
                        // INFORMATION_UNAVAILABLE.
                        cbMEMessageSize.Enabled =   dataInfo.provisioningInfo.controlMode == Definitions.ControlMode.INFORMATION_UNAVAILABLE ? 
                                                    false : true;
                    }

                }
            }
        }
        #endregion AMT Tab

        #region AT Tab
        /// <summary>
        /// Rebuilds the AT tab from dataInfo.atInfo. When AT is disabled the tab is removed and the
        /// method returns. When AT is disabled by the OEM the status texts stay visible but the tab
        /// is removed, while the strings below are still filled in. When AT is enabled the tab is
        /// inserted third, at index 2, and the status decides which group boxes show.
        /// </summary>
        private void LoadATTab()
        {
            try
            {
                // check if AT is enabled
                if (dataInfo.atInfo.Enabled == false)
                {
                    //AT is not enabled hide the AT Tab
                    txtATExplain.Visible = false;
                    lbl_ATStatusValue.Visible = false;
                    if (tabMainContainer.TabPages.Contains(tabAT))
                    {
                        tabMainContainer.TabPages.Remove(tabAT);
                    }
                    // Returning here skips all text, combo and tooltip setup, so a disabled AT
                    // leaves the tab controls as they were.
                    return;
                }
                else
                {
                    //check if disabled by OEM
                    if (dataInfo.atInfo.DisabledByOEM == true)
                    {
                        //AT is disabled by OEM but is enabled
                        txtATExplain.Visible = true;
                        lbl_ATStatusValue.Visible = true;
                        if (tabMainContainer.TabPages.Contains(tabAT))
                        {
                            tabMainContainer.TabPages.Remove(tabAT);
                        }
                    }
                    else
                    {
                        //AT is enabled shows the AT Tab
                        txtATExplain.Visible = true;
                        lbl_ATStatusValue.Visible = true;
                        if (!tabMainContainer.TabPages.Contains(tabAT))
                        {
                            tabMainContainer.TabPages.Insert(2, tabAT);
                            // showATTab is only set when this call actually inserts the tab; a tab
                            // that was already present leaves the flag unchanged.
                            dataInfo.atInfo.showATTab = true;
                        }
                    }

                }

                // AT Tab 
                // Tab name
                tabAT.Text = guiStrings._ATTab.TabATName;

                // Anti Theft explanation Box
                GBATExplain.Text = guiStrings._ATTab.GBATExplain;
                rtbATExplain.Text = guiStrings._ATTab.rtbATExplain;
                llATInfo.Text = guiStrings._ATTab.llATInfo;

                // AT Status Boxs
                GBATStatus.Text = guiStrings._ATTab.GBATStatus;
                lblATStatus.Text = guiStrings._ATTab.lblATStatus;
                // Line breaks are stripped from the status value so it stays on a single label
                // line.
                lblATStatusValue.Text = guiStrings._ATTab.lblATStatusValue.Replace("\r\n", ""); ;

                //Registration Boxs
                GBATRegistration.Text = guiStrings._ATTab.GBATRegistration;
                rtbATRegistrationExplain.Text = guiStrings._ATTab.rtbATRegistrationExplain;
                lblChooseLocation.Text = guiStrings._ATTab.lblChooseLocation;
                // Clearing the list before adding keeps the two location entries from piling up on
                // repeated calls. The first entry is then selected every time.
                cbLocation.Items.Clear();
                cbLocation.Items.Add(guiStrings._ATTab.CBUnitedStates );
                cbLocation.Items.Add(guiStrings._ATTab.CBCanada);
                cbLocation.SelectedIndex = 0;
                // cbATUserNotification is checked for null before each use, so a form without this
                // check box still loads the rest of the tab.
                if (cbATUserNotification != null)
                {
                    cbATUserNotification.Text = guiStrings._ATTab.CBUserNotification;
                }
                llDetails.Text = guiStrings._ATTab.llDetailsLink;
                // setting the status of the user notification check box
                if (cbATUserNotification != null)
                {
                    cbATUserNotification.Checked = dataInfo.atInfo.ATMarketingNotification;

                }

                //AT Warnings
                if (dataInfo.atInfo.ATStatus == Definitions.EATStatus.AT_STOLEN)
                {
                    rtbWarningString.Text = "";
                    rtbWarningString.Text = guiStrings._ATTab.rtbATWarningCaption + "\n" + guiStrings._ATTab.rtbATWarningMessage;
                }

                // AT enabled and not disabled by OEM: show the controls for the current AT status
                if ((dataInfo.atInfo.Enabled == true) && (dataInfo.atInfo.DisabledByOEM == false))
                {
                    // This ensures the tab is present for the enabled, not-OEM-disabled case, even
                    // when the earlier branch did not insert it.
                    if (!tabMainContainer.TabPages.Contains(tabAT))
                    {
                        tabMainContainer.TabPages.Insert(2, tabAT);
                    }
                    // Each status sets the full visible set: enrolled shows status only, not
                    // enrolled adds the registration box, stolen shows only the warning, and not
                    // available shows status with the unavailable text. Any other status leaves
                    // visibility unchanged.
                    switch (dataInfo.atInfo.ATStatus)
                    {
                        case Definitions.EATStatus.AT_ENROLLED: // showing AT status as Enrolled
                            {
                                GBATRegistration.Visible = false;
                                picWarning.Visible = false;
                                rtbWarningString.Visible = false;
                                lblATStatus.Visible = true;
                                lblATStatusValue.Visible = true;
                                picATState.Visible = true;
                                break;
                            }
                        case Definitions.EATStatus.AT_NOT_ENROLLED:  // showing AT status as not Enrolled
                            {
                                GBATRegistration.Visible = true;
                                picWarning.Visible = false;
                                rtbWarningString.Visible = false;
                                lblATStatus.Visible = true;
                                lblATStatusValue.Visible = true;

                                picATState.Visible = true;
                                break;
                            }
                        case Definitions.EATStatus.AT_STOLEN: // showing AT status as STOLEN
                            {
                                GBATRegistration.Visible = false;
                                picWarning.Visible = true;
                                rtbWarningString.Visible = true;
                                lblATStatus.Visible = false;
                                lblATStatusValue.Visible = false;

                                picATState.Visible = false;


                                break;
                            }
                        case Definitions.EATStatus.AT_NOT_AVAILABLE: // showing AT status as unavailable
                            {
                                GBATRegistration.Visible = false;
                                picWarning.Visible = false;
                                rtbWarningString.Visible = false;
                                lblATStatus.Visible = true;
                                lblATStatusValue.Visible = true;
                                // This overrides the status text set from guiStrings above, so the
                                // unavailable text is shown instead.
                                lblATStatusValue.Text = Resources.INFORMATION_UNAVAILABLE;
                                picATState.Visible = true;
                                break;
                            }
                    }
                }

                // The status image is chosen from guiStrings._ATTab.picState, not from
                // atInfo.ATStatus. Stolen and any other unlisted value leave the image unchanged;
                // for stolen the image is hidden anyway.
                switch (guiStrings._ATTab.picState)
                {
                        case Definitions.EATStatus.AT_ENROLLED: 
                            {
                                picATState.Image = Resources.connected; break;
                            }
                        case Definitions.EATStatus.AT_NOT_ENROLLED:
                            {
                                picATState.Image = Resources.not_connected; break;
                            }
                        case Definitions.EATStatus.AT_NOT_AVAILABLE:
                            {
                                picATState.Image = Resources.unavailable; break;
                            }

                }
                /* set tool tip */
                toolTipIMSS.SetToolTip(lblATStatus, GetToolTipStr( guiStrings._ATTab.AT_STATUS_HELP));
                toolTipIMSS.SetToolTip(cbATUserNotification, GetToolTipStr(guiStrings._ATTab.AT_NOTIFICATION_CB_HELP));
    
            }
            catch (Exception exception)
            {
                // Exceptions are logged under the method name and not rethrown, so earlier control
                // changes stay in place.
                Log.Exception("LoadATTab", exception);
            }
        }
        #endregion AT Tab

        #region Visibility controls
        /// <summary>
        /// Shows or hides the KVM caption, the connection icon and the status value together. It is
        /// called from the SKU switch and again when KVM is reported as NotSupported.
        /// </summary>
        private void ShowKVMControls(bool showKVMControls)
        {
            try
            {
                this.lblKVMConnectionStatus.Visible = showKVMControls;
                this.picKVMConnectionIcon.Visible = showKVMControls;
                this.lblKVMConnStatusValue.Visible = showKVMControls;
            }
            catch (Exception exception)
            {
                Log.Exception("ShowKVMControls", exception);
            }
        }

        /// <summary>
        /// Shows or hides the CIRA caption and its whole group box. This can hide the box that
        /// LoadAMTTab made visible earlier for non-SBT systems.
        /// </summary>
        private void ShowCIRAControls(bool showCIRAControls)
        {
            try
            {
                this.lblFCFHConCaption.Visible = showCIRAControls;
                this.GBFastCallForHelp.Visible = showCIRAControls;
            }
            catch (Exception exception)
            {
                Log.Exception("ShowCIRAControls", exception);
            }
        }
        #endregion Visibility controls
    }
}
