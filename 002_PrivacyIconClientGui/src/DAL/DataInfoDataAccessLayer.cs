/*
 * Turns the firmware, registry and event state held in a shared DataInfo into the display texts
 * held in a shared GUIStrings, and decides whether the tray application should start at all. Both
 * objects arrive through the constructor or LoadDataInfoDAL and live in two fields that every
 * loader reads from and writes to. A refresh first pulls data through DataProvider, then
 * loadGUIStrings runs the per-window loaders in a fixed order, because some loaders copy texts
 * that earlier ones produced. Event-history rows and tray balloons are worded by the static
 * SetEventDataLocalizedStr, which both the event-list rebuild and LocalizeBalloonString use. Most
 * loaders catch and log their own exceptions, so one failing section still leaves the other
 * sections filled.
 */
using System;
using System.Collections;
using System.Resources;
using System.Reflection;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using System.Text;
using PrivacyIconClientGui.Common;
using static PrivacyIconClientGui.Common.Definitions;
using PrivacyIconClientGui.Properties;

namespace PrivacyIconClientGui.DAL
{
    public class DataInfoDataAccessLayer
    {
        /// <summary>
        /// Source side of every loader. Besides reading firmware, network and event state from it,
        /// this class also writes back into it: firstTime, the start-up and hotkey settings,
        /// IsApplicationEnabled, IsAllowFlashUpdate, and the NewFromLMS flag on events.
        /// </summary>
        private DataInfo dataInfo;

        /// <summary>
        /// Output side of every Load* method. Each assignment sets one caption, value, image or
        /// help text under the section for one window or tab. It also carries the event list, its
        /// lock and the last localized event.
        /// </summary>
        private GUIStrings guiStrings;

        /// <summary>
        /// Command-line switch that IsStartupInCommandLine looks for. When an argument equals it,
        /// IsStartApplication hides the main form and applies the auto-start rules instead of
        /// always starting.
        /// </summary>
        private const string SRART_UP_STRING = "-startup";

        /// <summary>
        /// Only stores the two objects. Nothing is fetched or localized until LoadDataInfoDAL is
        /// called.
        /// </summary>
        public DataInfoDataAccessLayer(ref DataInfo _dataInfo, ref GUIStrings _guiStrings)
        {
            dataInfo = _dataInfo;
            guiStrings = _guiStrings;
        }

        public void LoadDataInfoDAL(ref DataInfo _dataInfo, ref GUIStrings _guiStrings)
        {
            try
            {
                // The fields are replaced first because loadDataInfo and every string loader work
                // on the fields, not on these parameters, so a caller can hand in new instances
                // between refreshes.
                dataInfo = _dataInfo;
                guiStrings = _guiStrings;
                loadDataInfo();

            }
            catch (Exception e)
            {
                // Reached only for failures outside loadDataInfo's own catch. Either way, the
                // string loading below still runs.
                Log.Exception("LoadDataInfoDAL", e, "error loading DataInfo");
            }
            // A separate try, so the strings are rebuilt from whatever DataInfo already holds even
            // when fetching fresh data threw.
            try
            {
                loadGUIStrings();
            }
            catch (Exception e)
            {
                Log.Exception("LoadDataInfoDAL", e, "error loading loadGUIStrings");
            }
        }


        /// <summary>
        /// Refreshes DataInfo through DataProvider. The first call does the full fetch, and later
        /// calls only refresh firmware data through LoadFWData. Errors are logged here rather than
        /// passed to LoadDataInfoDAL.
        /// </summary>
        private void loadDataInfo()
        {
            try
            {
                // The help URL is re-read from the registry on every load, first or not, and
                // getHelpURL falls back to the bundled URL when the registry value is empty.
                dataInfo.applicationSettings.HelpURL = getHelpURL();
                if (dataInfo.firstTime)
                {
                    // Runs before the five getters, so any value it sets can be overwritten by the
                    // getters that follow it.
                    DataProvider.SetInfoUnavailableValues(ref dataInfo);
                    DataProvider.GetManageabilityInfo(ref dataInfo);
                    DataProvider.GetGeneralTabData(ref dataInfo);
                    DataProvider.GetKVMData(ref dataInfo);
                    DataProvider.GetRedirectionData(ref dataInfo);
                    DataProvider.GetUCData(ref dataInfo);
                    
                    // Cleared only after all six calls have returned. If any one of them throws,
                    // firstTime stays true and the next load repeats the whole sequence instead of
                    // taking the LoadFWData path.
                    dataInfo.firstTime = false;
                }
                else
                {
                    // Later refreshes skip the manageability, general, KVM, redirection and UC
                    // getters and rely on LoadFWData alone.
                    DataProvider.LoadFWData(ref dataInfo);
                }
            }catch (Exception e)
            {
                Log.Exception("loadDataInfo", e);
            }

        }

        /// <summary>
        /// Reads the start-up, notification, hotkey and flash-update settings from the registry
        /// into DataInfo. Machine-wide values act as defaults and per-user values override them.
        /// IsStartApplication calls this before it makes any start decision. Returns without
        /// changes when dataInfo is null.
        /// </summary>
        private void GetApplicationStartGeneralInformation()
        {
            if (dataInfo == null)
            {
                return;
            }
            string AppAutoStartDefaultVal = RegistryManger.GetRegistryValue("AppAutoStartDefaultVal", RegistryType.LocalMachine, "Software\\Intel\\PIcon\\Setting");
            string AutoStartInDisabled = RegistryManger.GetRegistryValue("AutoStartInDisabled", RegistryType.LocalMachine, "Software\\Intel\\PIcon\\Setting");
            // Default auto-start is on unless the machine value is exactly "0", so an empty value
            // also counts as on. AutoStartInDisabled is on only for exactly "1", so an empty value
            // counts as off.
            dataInfo.generalInformation.AppAutoStartDefaultVal = !AppAutoStartDefaultVal.Equals("0");
            dataInfo.generalInformation.AutoStartInDisabled = AutoStartInDisabled.Equals("1");

            string UserAppAutoStart = RegistryManger.GetRegistryValue("UserAppAutoStart", RegistryType.CurrentUser, "Software\\Intel\\PIcon\\Setting");
            // An empty per-user value falls back to the machine default computed above. Any other
            // value except "0" turns auto-start on. For example, "" takes the default, "1" or "2"
            // gives true, and "0" gives false.
            if (UserAppAutoStart == "")
            {
                dataInfo.generalInformation.UserAppAutoStart = dataInfo.generalInformation.AppAutoStartDefaultVal;
            }
            else
            {
                dataInfo.generalInformation.UserAppAutoStart = !(UserAppAutoStart.Equals("0"));
            }

            string ShowUserNotification = RegistryManger.GetRegistryValue("ShowUserNotification", RegistryType.CurrentUser, "Software\\Intel\\PIcon\\Setting");
            // The same setting is read from both hives. The per-user one wins when it is
            // non-empty.
            string ShowUserNotificationLM = RegistryManger.GetRegistryValue("ShowUserNotification", RegistryType.LocalMachine, "Software\\Intel\\PIcon\\Setting");

            // The user value is empty here, so the machine value decides, where an empty machine
            // value also counts as on. When the machine value is null, ShowUserNotification keeps
            // whatever DataInfo already held.
            if (ShowUserNotification == "")
            {
                if (ShowUserNotificationLM != null) dataInfo.generalInformation.ShowUserNotification = !(ShowUserNotificationLM.Equals("0"));
            }
            else
            {
                dataInfo.generalInformation.ShowUserNotification = !(ShowUserNotification.Equals("0"));
            }
            // KVM shortcut for stopping the current session
            int hotKeyModifiers = RegistryManger.GetDWordRegistryValue("KVMHotkeyModifiers", RegistryType.CurrentUser, "Software\\Intel\\PIcon\\Setting");
            // The modifier bitmask is accepted only in the range 0..15. Any other value, including
            // the -1 that marks a failed read, keeps Shift. For example, 3 is cast as is, while 16
            // or -1 leaves ModShift.
            ImssHotKey.KeyModifiers KVMmodifierKeys = ImssHotKey.KeyModifiers.ModShift;
            if (0 <= hotKeyModifiers && hotKeyModifiers <= 15)
            {
                KVMmodifierKeys = (ImssHotKey.KeyModifiers)hotKeyModifiers;
            }

            int hotKey = RegistryManger.GetDWordRegistryValue("KVMHotkey", RegistryType.CurrentUser, "Software\\Intel\\PIcon\\Setting");
            // A key code that is not a defined Keys member falls back to Escape. With neither
            // value usable, the KVM shortcut ends up as Shift+Escape.
            Keys KVMhotKey = (System.Enum.IsDefined(typeof(Keys), hotKey)) ? (Keys)hotKey : Keys.Escape;
            dataInfo.generalInformation.Kvm = new GeneralInformation.KvmData(new ImssHotKey.KeyInfo(KVMhotKey, KVMmodifierKeys));
            // Logs the shortcut that was finally chosen, defaults included.
            Log.Verbose("KVM HotKey=" + dataInfo.generalInformation.Kvm.KeyInfo.ToString());

            // CIRA/CILA shortcut for triggering the call
            bool ciraModifiersFound = false;
            // Both CIRA/CILA values are read before any decision because the stored shortcut is
            // used only when both reads succeed.
            int ciraHotKeyModifiers = RegistryManger.GetDWordRegistryValue("CILACIRAHotKeyModifiers", RegistryType.CurrentUser, "Software\\Intel\\PIcon\\Setting");
            int ciraHotKey = RegistryManger.GetDWordRegistryValue("CILACIRAHotKey", RegistryType.CurrentUser, "Software\\Intel\\PIcon\\Setting");
            // Ctrl+Alt+F12 remains the shortcut when either read returns -1.
            ImssHotKey.KeyModifiers ciraModifierKeys = ImssHotKey.KeyModifiers.ModControl | ImssHotKey.KeyModifiers.ModAlt;
            Keys ciraTriggerHotKey = Keys.F12;

            //check if the RegistryManager returned an error while reading the values

            if (ciraHotKeyModifiers != -1 && ciraHotKey != -1)
            {
                // Reached only when both reads succeeded. Each value is still checked on its own:
                // modifiers 20 with a valid F5 key code give Ctrl+Alt+F5, and an undefined key
                // code keeps F12.
                if (0 <= ciraHotKeyModifiers && ciraHotKeyModifiers <= 15)
                {
                    ciraModifierKeys = (ImssHotKey.KeyModifiers)ciraHotKeyModifiers;
                }

                ciraTriggerHotKey = (System.Enum.IsDefined(typeof(Keys), ciraHotKey)) ? (Keys)ciraHotKey : ciraTriggerHotKey;

                // Set whenever both reads succeeded, even when the range and enum checks rejected
                // both values and the defaults remain.
                ciraModifiersFound = true;
            }

            // CiraCilaData receives, separately from the chosen key, whether both registry values
            // were read.
            dataInfo.generalInformation.CiraCila = new GeneralInformation.CiraCilaData(new ImssHotKey.KeyInfo(ciraTriggerHotKey, ciraModifierKeys), ciraModifiersFound);
            Log.Verbose("CIRACILA HotKey=" + dataInfo.generalInformation.CiraCila.KeyInfo.ToString());

            // The service key is tried first. The second location is read only when the first read
            // returns -1.
            int UpdateEnabled = RegistryManger.GetDWordRegistryValue("AllowFlashUpdate", RegistryType.LocalMachine, "SYSTEM\\CurrentControlSet\\Services\\LMS\\IntelAMTUNS");
            if (UpdateEnabled == -1)
            {
                UpdateEnabled = RegistryManger.GetDWordRegistryValue("AllowFlashUpdate", RegistryType.LocalMachine, "Software\\Intel\\IntelAMTUNS");
            }
            // Flash update counts as allowed for any value other than 0. That includes -1, which
            // is what remains when neither location has the value.
            dataInfo.commonServicesInfo.IsAllowFlashUpdate = !UpdateEnabled.Equals(0);
        }

        /// <summary>
        /// Just the per-user auto-start flag, so GetApplicationStartGeneralInformation must have
        /// filled it first.
        /// </summary>
        private bool IsNeedStartApplication()
        {
            return dataInfo.generalInformation.UserAppAutoStart;
        }

        /// <summary>
        /// Order matters. LoadGeneralStrings sets the period texts used when balloons are
        /// assembled. LoadGeneralTabLocalizedStrings produces lblAMTProvisionProgress, which
        /// LoadCommonSrvLocalizedStrings copies. LoadAMTLocalizedStrings later sets
        /// generalTab.lblAMTStateValue. There is no catch here: an exception from a loader without
        /// its own try (general strings, KVM hotkey window, extended system window) skips the
        /// loaders after it and ends in LoadDataInfoDAL's catch.
        /// </summary>
        public void loadGUIStrings()
        {
            LoadGeneralStrings();
            LoadApplicationInformationStrings();
            LoadHelpFormLocalizationStrings();
            LoadGeneralTabLocalizedStrings();
            LoadAMTLocalizedStrings();
            LoadCommonSrvLocalizedStrings();
            LoadPsrLocalizedStrings();
            LoadKVMHotkeyWindowsLocalizedStrings();
            LoadExtendedSysWinLocalizedStrings();
            LoadNetworkInfoWinLocalizedStrings();
            LoadConfigInfoWinLocalizedStrings();
        }

        private void LoadGeneralStrings()
        {
            // SetEventDataLocalizedStr places these between sentences of balloon texts, so they
            // must be set before any event is localized.
            guiStrings.period = Resources.PERIOD;
            guiStrings.periodPlusSpace = Resources.PERIOD + " ";
        }

        /// <summary>
        /// Refreshes commonServicesInfo through DataProvider before building texts. Then it maps
        /// the user consent policy to its label and sets the event-history column headers. It is
        /// public and has no catch of its own, so a failure propagates to its caller.
        /// </summary>
        public void LoadExtendedSysWinLocalizedStrings()
        {
            DataProvider.GetCommonServiceInfo(ref dataInfo.commonServicesInfo);
            guiStrings.extendedSysDetailsWin.lblUserConsentPolicyCaption = Resources.USER_CONSENT_POLICY;
            // Any policy outside the three known values, including an unavailable one, shows the
            // information-unavailable text.
            switch (dataInfo.userConsent.UserConsentPolicy)
            {
                case EUserConsentPolicy.KVM_ONLY:
                    guiStrings.extendedSysDetailsWin.lblUserConsentPolicyValue = Resources.USER_CONSENT_POLICY_KVM;
                    break;
                case EUserConsentPolicy.NOT_REQUIRED:
                    guiStrings.extendedSysDetailsWin.lblUserConsentPolicyValue = Resources.USER_CONSENT_POLICY_NONE;
                    break;
                case EUserConsentPolicy.ALL_SESSIONS:
                    guiStrings.extendedSysDetailsWin.lblUserConsentPolicyValue = Resources.USER_CONSENT_POLICY_ALL;
                    break;
                default:
                    guiStrings.extendedSysDetailsWin.lblUserConsentPolicyValue = Resources.INFORMATION_UNAVAILABLE;
                    break;
            }
            // The event-history column headers are set here, not in the general-tab loader, so
            // they exist only after this method has run.
            guiStrings.generalTab.applicationColHeader = Resources.APPLICATION_COLUMN_HEADER;
            guiStrings.generalTab.commentColHeader = Resources.COMMENT_COLUMN_HEADER;
            guiStrings.generalTab.eventColHeader = Resources.TYPE_COLUMN_HEADER;
            guiStrings.generalTab.timeColHeader = Resources.TIME_COLUMN_HEADER;
        }
        /// <summary>
        /// Fills the network window for the wired and wireless interfaces from networkInformation.
        /// Each interface sits in its own try, so an exception in the wired part still lets the
        /// wireless part fill. The literal "INFORMATION_UNAVAILABLE" is a marker stored inside the
        /// data strings, and it is replaced by the localized text wherever it is checked.
        /// </summary>
        public void LoadNetworkInfoWinLocalizedStrings()
        {
            guiStrings.networkInfoWin.lblConfiguredForWirelessCaption = Resources.ConfiguredforWireless;
            guiStrings.networkInfoWin.lblIPv4ModeCaption = Resources.Mode;
            guiStrings.networkInfoWin.lblMacAddressCaption = Resources.MACInformation;
            guiStrings.networkInfoWin.lblLinkStatusCaption = Resources.LinkStatus;
            guiStrings.networkInfoWin.lblIPInfoHeader = Resources.IPInformation;
            guiStrings.networkInfoWin.btnClose = Resources.CloseButton;
            guiStrings.networkInfoWin.lblConnectionTypeHeader = Resources.INTERFACE_TYPE;
            guiStrings.networkInfoWin.WindowTitle = Resources.NETORK_WIN_NAME;
            guiStrings.networkInfoWin.lblIPv4AddressCaption = Resources.IPv4_ADDRESS;
            guiStrings.networkInfoWin.lblIPv6AddressCaption = Resources.IPv6_ADDRESS;
            try
            {
                // Known DHCP states map to DHCP, static or unavailable. Any other value shows the
                // "not available" text and logs a warning, which keeps an unexpected enum value
                // apart from a reported-unavailable one.
                switch (dataInfo.networkInformation.wiredInfo.DhcpEnabled)
                {
                    case EAMT_DHCP_ACTIVE.ACTIVE:
                        guiStrings.networkInfoWin.wiredInfo.lblIPv4ModeValue = Resources.DHCP;
                        break;
                    case EAMT_DHCP_ACTIVE.PASSIVE:
                        guiStrings.networkInfoWin.wiredInfo.lblIPv4ModeValue = Resources.STATIC;
                        break;
                    case EAMT_DHCP_ACTIVE.INFORMATION_UNAVAILABLE:
                        guiStrings.networkInfoWin.wiredInfo.lblIPv4ModeValue =
                        Resources.INFORMATION_UNAVAILABLE;
                        break;

                    default:
                        guiStrings.networkInfoWin.wiredInfo.lblIPv4ModeValue = Resources.NOT_AVAILABLE;
                        Log.Warning("dataInfo.networkInformation.wiredInfo.DhcpEnabled has invalid value");
                        break;
                }
                // Null, empty and marker IPv4 values all show the localized unavailable text.
                if (!String.IsNullOrEmpty(dataInfo.networkInformation.wiredInfo.Ipv4Address) && dataInfo.networkInformation.wiredInfo.Ipv4Address != "INFORMATION_UNAVAILABLE")
                {
                    guiStrings.networkInfoWin.wiredInfo.lblIpv4AddressValue = dataInfo.networkInformation.wiredInfo.Ipv4Address;
                }
                else
                {
                    guiStrings.networkInfoWin.wiredInfo.lblIpv4AddressValue = Resources.INFORMATION_UNAVAILABLE;
                }
                // Each usable IPv6 address goes on its own line. Every address is prefixed with a
                // newline, and the leading newline characters are trimmed at the end. On Windows,
                // {"fe80::1", "", "2001:db8::5"} builds "\r\nfe80::1\r\n2001:db8::5", which is
                // trimmed to "fe80::1\r\n2001:db8::5". A non-null list with no usable entries
                // gives an empty string, not the unavailable text.
                if (dataInfo.networkInformation.wiredInfo.Ipv6Address != null)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (string s in dataInfo.networkInformation.wiredInfo.Ipv6Address)
                    {
                        if (!string.IsNullOrEmpty(s) && s != "INFORMATION_UNAVAILABLE")
                        {
                            sb.Append(Environment.NewLine + s);
                        }
                    }
                    guiStrings.networkInfoWin.wiredInfo.lblIpv6Value = sb.ToString().TrimStart(Environment.NewLine.ToCharArray());
                }
                else
                {
                    guiStrings.networkInfoWin.wiredInfo.lblIpv6Value = Resources.INFORMATION_UNAVAILABLE;
                }

                // Any link state other than up or down shows as unavailable.
                switch (dataInfo.networkInformation.wiredInfo.LinkStatus)
                {
                    case ELinkStatus.LINK_UP:
                        guiStrings.networkInfoWin.wiredInfo.lblLinkStatusValue = Resources.LINK_UP;
                        break;
                    case ELinkStatus.LINK_DOWN:
                        guiStrings.networkInfoWin.wiredInfo.lblLinkStatusValue = Resources.LINK_DOWN;
                        break;
                    default:
                        guiStrings.networkInfoWin.wiredInfo.lblLinkStatusValue = Resources.INFORMATION_UNAVAILABLE;
                        break;
                }

                // Only the exact marker string is replaced. Any other value, including null or
                // empty, is shown as it stands.
                guiStrings.networkInfoWin.wiredInfo.lblMacAddressValue = dataInfo.networkInformation.wiredInfo.MacAddress == "INFORMATION_UNAVAILABLE" ? Resources.INFORMATION_UNAVAILABLE : dataInfo.networkInformation.wiredInfo.MacAddress;
            }
            catch (Exception e)
            {
                Log.Exception("Wired Info - LoadNetworkInfoWinLocalizedStrings", e);
            }

            // The wireless block repeats the wired mapping and adds the configured-for-wireless
            // value.
            try
            {
                switch (dataInfo.networkInformation.wirelessInfo.DhcpEnabled)
                {
                    case EAMT_DHCP_ACTIVE.ACTIVE:
                        guiStrings.networkInfoWin.wirelessInfo.lblIPv4ModeValue = Resources.DHCP;
                        break;
                    case EAMT_DHCP_ACTIVE.PASSIVE:
                        guiStrings.networkInfoWin.wirelessInfo.lblIPv4ModeValue = Resources.STATIC;
                        break;
                    case EAMT_DHCP_ACTIVE.INFORMATION_UNAVAILABLE:
                        guiStrings.networkInfoWin.wirelessInfo.lblIPv4ModeValue =
                        Resources.INFORMATION_UNAVAILABLE;
                        break;

                    default:
                        guiStrings.networkInfoWin.wirelessInfo.lblIPv4ModeValue = Resources.NOT_AVAILABLE;
                        Log.Warning("dataInfo.networkInformation.wirelessInfo.DhcpEnabled has invalid value");
                        break;
                }
                if (!String.IsNullOrEmpty(dataInfo.networkInformation.wirelessInfo.Ipv4Address) && dataInfo.networkInformation.wirelessInfo.Ipv4Address != "INFORMATION_UNAVAILABLE")
                {
                    guiStrings.networkInfoWin.wirelessInfo.lblIpv4AddressValue = dataInfo.networkInformation.wirelessInfo.Ipv4Address;
                }
                else
                {
                    guiStrings.networkInfoWin.wirelessInfo.lblIpv4AddressValue = Resources.INFORMATION_UNAVAILABLE;
                }
                if (dataInfo.networkInformation.wirelessInfo.Ipv6Address != null)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (string s in dataInfo.networkInformation.wirelessInfo.Ipv6Address)
                    {
                        if (!string.IsNullOrEmpty(s) && s != "INFORMATION_UNAVAILABLE")
                        {
                            sb.Append(Environment.NewLine + s);
                        }
                    }
                    guiStrings.networkInfoWin.wirelessInfo.lblIpv6Value = sb.ToString().TrimStart(Environment.NewLine.ToCharArray());
                }
                else
                {
                    guiStrings.networkInfoWin.wirelessInfo.lblIpv6Value = Resources.INFORMATION_UNAVAILABLE;
                }

                switch (dataInfo.networkInformation.wirelessInfo.LinkStatus)
                {
                    case ELinkStatus.LINK_UP:
                        guiStrings.networkInfoWin.wirelessInfo.lblLinkStatusValue = Resources.LINK_UP;
                        break;
                    case ELinkStatus.LINK_DOWN:
                        guiStrings.networkInfoWin.wirelessInfo.lblLinkStatusValue = Resources.LINK_DOWN;
                        break;
                    default:
                        guiStrings.networkInfoWin.wirelessInfo.lblLinkStatusValue = Resources.INFORMATION_UNAVAILABLE;
                        break;
                }

                guiStrings.networkInfoWin.wirelessInfo.lblMacAddressValue = dataInfo.networkInformation.wirelessInfo.MacAddress == "INFORMATION_UNAVAILABLE" ? Resources.INFORMATION_UNAVAILABLE : dataInfo.networkInformation.wirelessInfo.MacAddress;
                // Enabled is a string here. "0" means disabled, "1" means enabled, and anything
                // else, such as null, empty or the marker, shows unavailable.
                switch (dataInfo.networkInformation.wirelessInfo.Enabled)
                {
                    case "0":
                        guiStrings.networkInfoWin.wirelessInfo.lblConfiguredforWirelessValue = Resources.WIRELESS_DISABLED;
                        break;
                    case "1":
                        guiStrings.networkInfoWin.wirelessInfo.lblConfiguredforWirelessValue = Resources.WIRELESS_ENABLED;
                        break;
                    default:
                        guiStrings.networkInfoWin.wirelessInfo.lblConfiguredforWirelessValue = Resources.INFORMATION_UNAVAILABLE;
                        break;
                }

            }
            catch (Exception e)
            {
                Log.Exception("Wireless Info - LoadNetworkInfoWinLocalizedStrings", e);
            }
        }

        /// <summary>
        /// Fills the common-services tab: captions, language and size choices, error messages and
        /// tooltips.
        /// </summary>
        private void LoadCommonSrvLocalizedStrings()
        {
            try
            {
                guiStrings.commonSrvTab.tabCommonSrvName = Resources.COMMON_SRV_TAB_NAME;
                guiStrings.commonSrvTab.lblCommonSrvDescription = Resources.COMMON_SRV_TAB_EXPLAIN;
                guiStrings.commonSrvTab.GBCommonSrvInfo = Resources.COMMON_SRV_GROUP_NAME;
                guiStrings.commonSrvTab.GBMEExplain = Resources.COMMON_SRV_GROUP_NAME;
                guiStrings.commonSrvTab.lblCommonSrvStatusCaption = Resources.COMMON_SRV_STATUS;
                guiStrings.commonSrvTab.lblExtendedSystemDetails = Resources.ExtendedSystemDetails;
                guiStrings.commonSrvTab.btnExtendedSystemDetails = Resources.ExtendedSystemDetailsButton;
                guiStrings.commonSrvTab.lblNetworkDetails = Resources.NetworkDetails;
                guiStrings.commonSrvTab.btnNetworkDetails = Resources.NetworkDetailsButton;
                guiStrings.commonSrvTab.btnAuditLog = Resources.AUDITLOGS_BTN;
                guiStrings.commonSrvTab.lblAuditLog = Resources.AUDITLOGS_LABEL_MESSAGE;
                guiStrings.commonSrvTab.GBSecureOutputSetting = Resources.SECURE_OUTPUT_WINDOW_SETT;
                guiStrings.commonSrvTab.GBSecureOutputHelp = Resources.SECURE_OUTPUT_WINDOW_HELP;
                guiStrings.commonSrvTab.GBME = Resources.WHAT_IS_ME;
                // The language names come from the en-US resources, whatever the current UI
                // culture. The Windows-default entry below uses the ordinary culture-dependent
                // property instead.
                CultureInfo enCulture = new CultureInfo("en-US");
                guiStrings.commonSrvTab.CBChinese_Traditional = Resources.ResourceManager.GetString("LANG_CHINESE_TRADITIONAL", enCulture);
                guiStrings.commonSrvTab.CBEnglish = Resources.ResourceManager.GetString("LANG_ENGLISH", enCulture);
                guiStrings.commonSrvTab.CBFrench = Resources.ResourceManager.GetString("LANG_FRENCH", enCulture);
                guiStrings.commonSrvTab.CBJapanese = Resources.ResourceManager.GetString("LANG_JAPANESE", enCulture);
                guiStrings.commonSrvTab.CBGerman = Resources.ResourceManager.GetString("LANG_GERMAN", enCulture);
                guiStrings.commonSrvTab.CBRussian = Resources.ResourceManager.GetString("LANG_RUSSIAN", enCulture);
                guiStrings.commonSrvTab.CBItalian = Resources.ResourceManager.GetString("LANG_ITALIAN", enCulture);
                guiStrings.commonSrvTab.CBSpanish = Resources.ResourceManager.GetString("LANG_SPANISH", enCulture);
                guiStrings.commonSrvTab.CBPortuguese_Brazil = Resources.ResourceManager.GetString("LANG_PORTUGUESE_BRAZIL", enCulture);
                guiStrings.commonSrvTab.CBKorean = Resources.ResourceManager.GetString("LANG_KOREAN", enCulture);
                guiStrings.commonSrvTab.CBChinese_Simplified = Resources.ResourceManager.GetString("LANG_CHINESE_SIMPLIFIED", enCulture);
                guiStrings.commonSrvTab.CBArabic = Resources.ResourceManager.GetString("LANG_ARABIC", enCulture);
                guiStrings.commonSrvTab.CBCzech = Resources.ResourceManager.GetString("LANG_CHECH", enCulture);
                guiStrings.commonSrvTab.CBDanish = Resources.ResourceManager.GetString("LANG_DANISH", enCulture);
                guiStrings.commonSrvTab.CBGreek = Resources.ResourceManager.GetString("LANG_GREEK", enCulture);
                guiStrings.commonSrvTab.CBFinnish = Resources.ResourceManager.GetString("LANG_FINNISH", enCulture);
                guiStrings.commonSrvTab.CBHebrew = Resources.ResourceManager.GetString("LANG_HEBREW", enCulture);
                guiStrings.commonSrvTab.CBHungarian = Resources.ResourceManager.GetString("LANG_HUNGARIAN", enCulture);
                guiStrings.commonSrvTab.CBDutch = Resources.ResourceManager.GetString("LANG_DUTCH", enCulture);
                guiStrings.commonSrvTab.CBNorwegian = Resources.ResourceManager.GetString("LANG_NORWEGIAN", enCulture);
                guiStrings.commonSrvTab.CBPolish = Resources.ResourceManager.GetString("LANG_POLISH", enCulture);
                guiStrings.commonSrvTab.CBPortuguese_Portugal = Resources.ResourceManager.GetString("LANG_PORTUGUESE_PORTUGAL", enCulture);
                guiStrings.commonSrvTab.CBSlovak = Resources.ResourceManager.GetString("LANG_SLOVAK", enCulture);
                guiStrings.commonSrvTab.CBSlovenian = Resources.ResourceManager.GetString("LANG_SLOVENIAN", enCulture);
                guiStrings.commonSrvTab.CBSwedish = Resources.ResourceManager.GetString("LANG_SWEDISH", enCulture);
                guiStrings.commonSrvTab.CBThai = Resources.ResourceManager.GetString("LANG_THAI", enCulture);
                guiStrings.commonSrvTab.CBTurkish = Resources.ResourceManager.GetString("LANG_TURKISH", enCulture);
                guiStrings.commonSrvTab.CBWindows_Default = Resources.LANG_WIN_DEFAULT;
                //size
                guiStrings.commonSrvTab.CBRegular = Resources.SIZE_REGULAR;
                guiStrings.commonSrvTab.CBLarge = Resources.SIZE_LARGE;
                guiStrings.commonSrvTab.CBAuto = Resources.SIZE_AUTO;
                        
                guiStrings.commonSrvTab.MSGCannotChangeLanguage = Resources.COMMON_SRV_ERR_CHANG_LANG;
                guiStrings.commonSrvTab.MSGCannotChangeZoom = Resources.COMMON_SRV_ERR_CHANG_ZOOM;
                //Localize User Consent
                guiStrings.commonSrvTab.lblUCLangugesCaption = Resources.COMMON_SERVICES_MSG_LANG_CAPTION;
                guiStrings.commonSrvTab.lblMEMessageSize = Resources.COMMON_SERVICES_MSG_SIZE_CAPTION;
                guiStrings.commonSrvTab.lblSecureMessageCaption = Resources.SECURE_OUTPUT_DESCRIPTION;
                // localized tooltip
                guiStrings.commonSrvTab.ME_STATUS_HELP = Resources.ME_STATUS_HELP;
                guiStrings.commonSrvTab.ME_VESION_HELP = Resources.ME_VERSION_HELP;
                guiStrings.commonSrvTab.USER_CONSENT_LANG_HELP = Resources.USER_CONSENT_LANG_HELP;
                guiStrings.commonSrvTab.USER_CONSENT_SIZE_HELP = Resources.USER_CONSENT_SIZE_HELP;
                guiStrings.commonSrvTab.NETWORK_INFO_HELP = Resources.NETWORK_INFO_HELP;
                guiStrings.commonSrvTab.EXTENDED_SYSTEM_HELP = Resources.EXTENDED_SYSTEM_HELP;
                guiStrings.commonSrvTab.AUDITLOGS_BTN_HELP = Resources.AUDITLOGS_BTN_HELP;
                guiStrings.commonSrvTab.CTRL_MODE_BTN_HELP = Resources.CTRL_MODE_BTN_HELP;
                guiStrings.commonSrvTab.USER_CONSENT_POLICY_HELP = Resources.USER_CONSENT_POLICY_HELP;

                guiStrings.commonSrvTab.RETURN_CONTROL_HELP = Resources.WLAN_HOST_CONTROL_BUTTON_HELP;
                
                // Copies the provisioning text built by LoadGeneralTabLocalizedStrings. If the
                // call order in loadGUIStrings changed, this would pick up the previous load's
                // value.
                guiStrings.commonSrvTab.lblCommonSrvStatusValue = guiStrings.generalTab.lblAMTProvisionProgress;
            }
            catch (Exception e)
            {
                Log.Exception("LoadCommonSrvLocalizedStrings", e);
            }
        }

        /// <summary>
        /// Fills the PSR tab: fixed captions plus a brand label derived from bits of
        /// _PSRInfo.Brand.
        /// </summary>
        private void LoadPsrLocalizedStrings()
        {
            try
            {
                guiStrings.psrTab.tabPsrName = Resources.PSR_TAB_NAME;
                guiStrings.psrTab.lblPsrExplanation = Resources.PSR_TAB_EXPLANATION;
                //UPID
                guiStrings.psrTab.gbUpid = Resources.UPID_GROUP_NAME;
                guiStrings.psrTab.rbUpidEnable = Resources.ENABLED;
                guiStrings.psrTab.rbUpidDisable = Resources.DISABLED;
                //PSR
                guiStrings.psrTab.gbPsr = Resources.PSR_GROUP_NAME;
                guiStrings.psrTab.btnViewPsr = Resources.PSR_VIEW_BTN;
                guiStrings.psrTab.btnSavePsr = Resources.PSR_SAVE_BTN;
                //PSR help
                guiStrings.psrTab.btnViewPsrHelp = Resources.PSR_VIEW_BTN_HELP;
                guiStrings.psrTab.btnSavePsrHelp = Resources.PSR_SAVE_BTN_HELP;
                //BRAND
                guiStrings.psrTab.gbBrand = Resources.BRAND_GROUP_NAME;
               
                // The code treats 9999 as "brand identity not supported", as its log line states,
                // and skips bit decoding.
                if (dataInfo._PSRInfo.Brand == 9999)
                {
                    Log.Verbose("Brand Identity is not supported.");
                    guiStrings.psrTab.lblBrand = Resources.NOT_SUPPORTED;
                }
                else
                {
                    // Brand is split into bytes and then into bits, so on a little-endian host bit
                    // index n is the value 2^n in the lowest byte. Only bits 1, 2 and 4 are
                    // checked, in that priority. Brand 2 gives enterprise, 4 gives essentials, 16
                    // gives the third brand, 6 gives enterprise because bit 1 wins, and 0 or 1
                    // gives unconfigured.
                    var brand = new System.Collections.BitArray(BitConverter.GetBytes(dataInfo._PSRInfo.Brand));
                    var ENTERPRISE = brand.Get(1);
                    var ESSENTIALS = brand.Get(2);
                    var INTELBASED = brand.Get(4);

                    if (ENTERPRISE)
                        guiStrings.psrTab.lblBrand = Resources.BRAND_ENTERPRISE;
                    else if (ESSENTIALS)
                        guiStrings.psrTab.lblBrand = Resources.BRAND_ESSENTIALS;
                    else if (INTELBASED)
                    {
                        //Check Xeon for Workstation
                        if (dataInfo.generalInformation.PlatformType == EPLATFORM_TYPE.Workstation && dataInfo.generalInformation.CpuBrand == CPU_BRAND.XEONVPRO)
                            guiStrings.psrTab.lblBrand = Resources.BRAND_INTEL_BASED_XEON_WS;
                        else
                            guiStrings.psrTab.lblBrand = Resources.BRAND_INTEL_BASED;
                    }
                    else
                        guiStrings.psrTab.lblBrand = Resources.UNCONFIGURED;

                }
            }
            catch (Exception e)
            {
                Log.Exception("LoadPsrLocalizedStrings", e);
            }

        }

        /// <summary>
        /// Fills the configuration-mode window. It starts visible and is hidden for
        /// not-provisioned, unavailable, not-supported and unknown modes. For NotProvisioned and
        /// NotSupported the value label is not written, so it keeps whatever an earlier load set.
        /// </summary>
        public void LoadConfigInfoWinLocalizedStrings()
        {
            try 
            {
                guiStrings.configInfoWin.configInfoVisible = true;
                guiStrings.configInfoWin.lblConfigModeCaption = Resources.ConfigModeCaption;

                switch (dataInfo.provisioningInfo.controlMode)
                {
                    case ControlMode.NotProvisioned:
                        guiStrings.configInfoWin.configInfoVisible = false;
                        break;
                    case ControlMode.AdminControl:
                        guiStrings.configInfoWin.lblConfigModeValue = Resources.AdminControl;
                        break;
                    case ControlMode.ClientControl:
                        guiStrings.configInfoWin.lblConfigModeValue = Resources.ClientControl;
                        break;
                    case ControlMode.INFORMATION_UNAVAILABLE:
                        guiStrings.configInfoWin.lblConfigModeValue = Resources.INFORMATION_UNAVAILABLE;
                        guiStrings.configInfoWin.configInfoVisible = false;
                        break;
                    case ControlMode.NotSupported:
                        guiStrings.configInfoWin.configInfoVisible = false;
                        break;
                    default:
                        guiStrings.configInfoWin.lblConfigModeValue = Resources.INFORMATION_UNAVAILABLE;
                        guiStrings.configInfoWin.configInfoVisible = false;
                        break;
                }

                // A null or marker timestamp shows an empty value rather than the unavailable
                // text. Any other string is shown raw, without date formatting.
                if (dataInfo.provisioningInfo.creationTimeStamp == null || dataInfo.provisioningInfo.creationTimeStamp == "INFORMATION_UNAVAILABLE")
                {
                     guiStrings.configInfoWin.lblConfigTimeValue = "";
                }
                else {
                     guiStrings.configInfoWin.lblConfigTimeValue = dataInfo.provisioningInfo.creationTimeStamp;
                }
            }
            catch (Exception e) 
            {
                Log.Exception("LoadConfigInfoWinLocalizedStrings", e);
            }
        }

        /// <summary>
        /// Has its own try, so a failure here does not end loadGUIStrings before the loaders that
        /// follow it.
        /// </summary>
        private void LoadApplicationInformationStrings()
        {
            try
            {
                guiStrings.applicationInformation.ApplicationName = Resources.APPLICATION_NAME;
            }
            catch (Exception e)
            {
                Log.Exception("LoadApplicationInformationStrings", e);
            }
        }

        /// <summary>
        /// Decides whether the application should run. Without "-startup", ShowMainForm is set and
        /// the result is always true. With it, the main form is hidden and the result is (AMT or
        /// common services enabled, or AutoStartInDisabled) and user auto-start. For example, with
        /// both disabled, AutoStartInDisabled false and auto-start on, the result is false. Setting
        /// AutoStartInDisabled to true makes it true.
        /// </summary>
        public bool IsStartApplication()
        {

            Log.Verbose("IsStartApplication");
            // Must run before IsNeedStartApplication, which reads the UserAppAutoStart value set
            // here. It also refreshes the hotkey and notification settings even when the result
            // ends up true.
            GetApplicationStartGeneralInformation();
            bool startFromCommandLine = IsStartupInCommandLine();

            dataInfo.generalInformation.ShowMainForm = !(startFromCommandLine);
            if (startFromCommandLine)
            {
                // Besides returning the flag, this also stores it in
                // generalInformation.IsApplicationEnabled.
                bool appEnable = IsApplicationEnable();
                bool needStart = IsNeedStartApplication();
                Log.Verbose("appEnable: " + appEnable);
                Log.Verbose("AutoStartInDisabled: " + dataInfo.generalInformation.AutoStartInDisabled);
                Log.Verbose("needStart: " + needStart);
                // AutoStartInDisabled lets start-up proceed even while nothing is enabled, but the
                // user's own auto-start flag is still required.
                bool startApp = ((appEnable || dataInfo.generalInformation.AutoStartInDisabled) && needStart);
                return startApp;
            }
            return true;
        }

        /// <summary>
        /// True when common services are enabled or the AMT state is ENABLED. AMT DISABLED or
        /// unavailable, with common services off, gives false. If reading the state throws, false
        /// is stored and returned.
        /// </summary>
        public bool IsApplicationEnable()
        {
            bool appEnable = false;
            try
            {

                Log.Verbose("dataInfo.commonServicesInfo.Enabled: " + dataInfo.commonServicesInfo.Enabled);
                Log.Verbose("dataInfo._AMTInfo.Enabled: " + dataInfo._AMTInfo.Enabled);
                if (dataInfo.commonServicesInfo.Enabled || dataInfo._AMTInfo.Enabled == EAMTState.ENABLED)
                {
                    appEnable = true;
                }
                dataInfo.generalInformation.IsApplicationEnabled = appEnable;
                return appEnable;
            }
            catch (Exception)
            {
                dataInfo.generalInformation.IsApplicationEnabled = appEnable;
                return false;
            }
        }

        /// <summary>
        /// Scans every argument, including the executable path at index 0. A match needs the whole
        /// argument to compare equal to "-startup" under a case-sensitive culture comparison, so
        /// "-Startup" or "/startup" do not match. Being static, it needs no instance.
        /// </summary>
        public static bool IsStartupInCommandLine()
        {
            foreach (string argStr in Environment.GetCommandLineArgs())
            {
                Log.Verbose("Command Line Arg: " + argStr);
                if (argStr.CompareTo(SRART_UP_STRING) == 0)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Fills the AMT tab and two general-tab values. The tab title and the "what is" text
        /// depend on the SKU. These switches have no default, so INFORMATION_UNAVAILABLE or any
        /// other SKU leaves those fields with their previous values. The two helper loaders it
        /// calls have their own catches.
        /// </summary>
        private void LoadAMTLocalizedStrings()
        {
            try 
            {
                switch (dataInfo.generalInformation.AMTSKU)
                {
                    case EAMTSKU.Vpro: 
                        {
                            guiStrings._AMTTab.TabAMTName = Resources.AMT_TAB_NAME;
                            break;
                        }
                    case EAMTSKU.StdMgt:
                        {
                            guiStrings._AMTTab.TabAMTName = Resources.AMT_TAB_NAME_BASIC;
                            break;
                        }
                    case EAMTSKU.B55:
                        {
                            guiStrings._AMTTab.TabAMTName = Resources.AMT_TAB_NAME_B55;
                            break;
                        }
                    case EAMTSKU.SBT:
                        {
                            guiStrings._AMTTab.TabAMTName = Resources.AMT_TAB_NAME_SBT;
                            break;
                        }
                }
                //SOL
                guiStrings._AMTTab.lblSOLSessions = Resources.TEMINAL_REDIRECTION;
                //IDER
                guiStrings._AMTTab.lblIDERSession = Resources.MEDIA_REDIRECTION;
                //Remote Access
                guiStrings._AMTTab.lblSystemDefenseStateCaption = Resources.SystemDefenseState;
                guiStrings._AMTTab.lblRemoteAccess = Resources.REMOTE_CONNECTION;
                guiStrings._AMTTab.GBCira = Resources.CIRA_NAME;
                guiStrings._AMTTab.llSBTdetails = Resources.AMT_SBT_INFO_LINK;
                switch (dataInfo.generalInformation.AMTSKU)
                {
                    case  EAMTSKU.Vpro:
                    {
                        guiStrings._AMTTab.GBAMT = Resources.WHAT_IS_AMT;
                        break;
                    }
                    case EAMTSKU.StdMgt:
                    {
                        guiStrings._AMTTab.GBAMT = Resources.WHAT_IS_AMT_BASIC;
                        break;
                    }
                    case EAMTSKU.B55:
                    {
                        guiStrings._AMTTab.GBAMT = Resources.WHAT_IS_AMT_B55;
                    break;
                    }
                    case EAMTSKU.SBT:
                    {
                        guiStrings._AMTTab.GBAMT = Resources.WHAT_IS_SBT;
                        break;
                    }
                }
                guiStrings._AMTTab.GBSystemDefense = Resources.SystemDefenseName;
                guiStrings._AMTTab.lblSystemDefenseStateCaption = Resources.STATUS;
                guiStrings._AMTTab.KVM_MSG_CANNOT_STOP_SESSION = Resources.CANNOT_STOP_SESSION;
                guiStrings._AMTTab.CILA_MSG_CANNOT_CONNECT = Resources.CILA_ERROR;
                // Both helpers catch their own errors, so the KVM and help texts below are set
                // even if one of them fails.
                LoadRemoteAccessConStr();
                LoadSOL_IDER_SysDefenseLocalizedStr();
                //KVM
                guiStrings._AMTTab.grpRequestAssistance = Resources.REMOTE_ACCESS_CAPTION;
                guiStrings._AMTTab.lblKVMTitle = Resources.KVM_NAME;
                guiStrings._AMTTab.lblKVMDescription = Resources.KVM_DESCRIPTION;
                guiStrings._AMTTab.lblKVMstopSession = Resources.KVM_STOP_SESSION_DESCRIPTION;
              
                // With consent granted but no KVM, IDER or SOL session active yet, the button gets
                // the prevent-access wording and its help text. Once any session runs, or consent
                // is not granted, it gets the stop-session wording.
                if ((dataInfo.userConsent.UserConsentState == EUserConsentState.GRANTED) && (dataInfo._KVM.KVMsession != EConnectionStatus.CONNECTED) && (dataInfo._AMTInfo.IDERActivatation == EActive.INACTIVE) && (dataInfo._AMTInfo.SOLActivatation == EActive.INACTIVE))
                {
                    guiStrings._AMTTab.btnStopSessions = Resources.USER_CONSENT_PREVENT_ACCESS;
                    guiStrings._AMTTab.STOP_SESS_BTN_HELP = Resources.STOP_SESS_BTN_HELP_EN;
                }
                else
                {
                    guiStrings._AMTTab.btnStopSessions = Resources.STOP_SESSION;
                    guiStrings._AMTTab.STOP_SESS_BTN_HELP = Resources.STOP_SESS_BTN_HELP;
                }
                guiStrings._AMTTab.CiraChangeBtnHelp = Resources.CIRA_CHANGE_BTN_HELP;

                guiStrings._AMTTab.lblLinkProtectionWarning = Resources.LINK_PROTECTION_WARNING;
                guiStrings._AMTTab.lblHotKey = Resources.HOTKEY_DESCRIPTION;

                //CIRA
                guiStrings._AMTTab.lblCiraCilaHotKey = Resources.HOTKEY_DESCRIPTION;
                //KVM hot key
                guiStrings._AMTTab.lblKVMDescription = Resources.KVM_DESCRIPTION;
                guiStrings._AMTTab.lblKVMConnStatusCaption = Resources.KVM_TITLE;
                guiStrings._AMTTab.btnChangeHotKey = Resources.KVM_CHANGE_HOTKEY_BTN;
                 guiStrings._AMTTab.btnChangeCiraCilaHotKey = Resources.KVM_CHANGE_HOTKEY_BTN;
                guiStrings._AMTTab.lblUserConsentWarning = Resources.USER_CONSENT_WARNING;

                // An unknown SKU overrides the AMT state: the label shows unavailable whatever
                // _AMTInfo.Enabled holds. Enabled values outside the three listed cases leave the
                // label unchanged.
                if (dataInfo.generalInformation.AMTSKU == EAMTSKU.INFORMATION_UNAVAILABLE)
                {
                    guiStrings.generalTab.lblAMTStateValue = Resources.INFORMATION_UNAVAILABLE;
                }
                else
                {
                    switch (dataInfo._AMTInfo.Enabled)
                    {
                        case EAMTState.ENABLED:
                            guiStrings.generalTab.lblAMTStateValue = Resources.ENABLED;
                            break;
                        case EAMTState.DISABLED:
                            guiStrings.generalTab.lblAMTStateValue = Resources.DISABLED;
                            break;
                        case EAMTState.INFORMATION_UNAVAILABLE:
                            guiStrings.generalTab.lblAMTStateValue = Resources.INFORMATION_UNAVAILABLE;
                            break;
                    }
                }

                // KVM Status
                switch (dataInfo._KVM.KVMsession)
                {
                    // Unknown KVM states fall to the default branch and show the same unavailable
                    // text as a reported-unavailable state.
                    case EConnectionStatus.NOT_CONNECTED:
                        {
                            guiStrings._AMTTab.lblKVMConnStatusValue = Resources.SESSION_DISCONNECTED; ;
                            break;
                        }
                    case EConnectionStatus.CONNECTED:
                        {
                            guiStrings._AMTTab.lblKVMConnStatusValue = Resources.SESSION_CONNECTED;
                            break;
                        }
                    case EConnectionStatus.INFORMATION_UNAVAILABLE:
                        {
                            guiStrings._AMTTab.lblKVMConnStatusValue = Resources.INFORMATION_UNAVAILABLE;
                            break;
                        }
                    default:
                        {
                            guiStrings._AMTTab.lblKVMConnStatusValue = Resources.INFORMATION_UNAVAILABLE;
                            break;
                        }
                }

                // Local help texts are used only on the intranet and when the local policy is not
                // known to be missing; an unknown policy state counts as present.
                if ((dataInfo._AMTInfo.AMTConnectionType == EAMTConnectionType.AMT_NETWORK_CONNECTION_DIRECT) && (dataInfo._AMTInfo.IsLocalMpsCIRAPolicyConfigured != ECIRAUserInitiatedPolicyLocalMpsExists.NOT_EXISTS))
                {
                    guiStrings._AMTTab.CIRA_HELP_GB=Resources.CIRA_HELP_GB_LOCAL;
                    guiStrings._AMTTab.CIRA_BTN_HELP = Resources.CIRA_BTN_HELP_LOCAL;
                }
                else  
                {
                    guiStrings._AMTTab.CIRA_HELP_GB = Resources.CIRA_HELP_GB_REMOTE;
                    guiStrings._AMTTab.CIRA_BTN_HELP = Resources.CIRA_BTN_HELP_REMOTE;

                }

                //enable StopSessionsBtn 
                if (dataInfo._KVM.KVMsession == EConnectionStatus.CONNECTED
                    || dataInfo._AMTInfo.IDERActivatation == EActive.ACTIVE || dataInfo._AMTInfo.SOLActivatation == EActive.ACTIVE
                    || dataInfo.userConsent.UserConsentState == EUserConsentState.GRANTED || dataInfo.userConsent.UserConsentState == EUserConsentState.REQUESTED)
                {
                    // Enabled while anything is active or pending: a KVM connection, an active
                    // IDER or SOL session, or consent that is granted or requested. For example,
                    // consent REQUESTED with no sessions still enables the button.
                    guiStrings._AMTTab.IsbtnStopSessionsEnabled = true;
                }
                else
                {
                    guiStrings._AMTTab.IsbtnStopSessionsEnabled = false;
                }
                //help strings
                guiStrings._AMTTab.KVM_HELP = Resources.KVM_HELP;
                guiStrings._AMTTab.STOP_SESS_HOTKEY_HELP = Resources.STOP_SESS_HOTKEY_HELP;
                guiStrings._AMTTab.CiraHotkeyHelp = Resources.CIRA_HOTKEY_HELP;
                guiStrings._AMTTab.KVM_CHANGE_BTN_HELP = Resources.KVM_CHANGE_BTN_HELP;
                guiStrings._AMTTab.KVM_DISCONNET_HOTKEY_HELP = Resources.KVM_DISCONNET_HOTKEY_HELP;
                guiStrings._AMTTab.SOL_HELP = Resources.SOL_HELP;
                guiStrings._AMTTab.IDER_HELP = Resources.IDER_HELP;
                guiStrings._AMTTab.SYSTEM_DEFENSE_HELP = Resources.SYSTEM_DEFENSE_HELP;

                
            }
            catch (Exception e)
            {
                Log.Exception("LoadAMTLocalizedStrings", e);
            }
        }

        /// <summary>
        /// Fills the KVM hotkey dialog captions and the key-name texts. There is no catch, so an
        /// exception here skips the loaders that loadGUIStrings calls after it.
        /// </summary>
        private void LoadKVMHotkeyWindowsLocalizedStrings()
        {
            guiStrings.stopSessionsHotkeyModify.btnApply = Resources.BTN_APPLY;
            guiStrings.stopSessionsHotkeyModify.btnCancel = Resources.btnCancel;
            guiStrings.stopSessionsHotkeyModify.HotkeyWinName = Resources.KVM_HOTKEY_WIN_TITLE;
            guiStrings.stopSessionsHotkeyModify.lblCurrentShortcutCaption = Resources.KVM_CURRENT_SHORTCUT;
            guiStrings.stopSessionsHotkeyModify.lblKVMModifyInstructions = Resources.KVM_HOTKEY_EXPLAINATION;
            guiStrings.stopSessionsHotkeyModify.lblSelecttShortcutCaption = Resources.KVM_SELECTED_SHORTCUT;
            guiStrings.stopSessionsHotkeyModify.txtNotAllowed = Resources.KVM_NOT_ALLOWED;
            guiStrings.stopSessionsHotkeyModify.gbKVMHotKeyCaption = Resources.KVM_CAPTION;
            guiStrings.stopSessionsHotkeyModify.txtKeyAlt = Resources.KEY_ALT;
            guiStrings.stopSessionsHotkeyModify.txtKeyCtrl = Resources.KEY_CTRL;
            guiStrings.stopSessionsHotkeyModify.txtKeyShift = Resources.KEY_SHIFT;
            guiStrings.stopSessionsHotkeyModify.txtKeyEscape = Resources.KEY_ESCAPE;
            guiStrings.stopSessionsHotkeyModify.txtCantUseHotkey = Resources.KVM_CANT_USE_HOTKEY;
        }

        private bool isMEHasNoConfiguredIP()
        {
            return ((dataInfo.networkInformation.wiredInfo.LinkStatus != ELinkStatus.LINK_UP)
                && (dataInfo.networkInformation.wirelessInfo.LinkStatus != ELinkStatus.LINK_UP));
        }

        /// <summary>
        /// Fills the remote-access captions and status icons from fixed resources, with no
        /// state-dependent choice.
        /// </summary>
        private void LoadRemoteAccessConStr()
        {
            try
            {
                guiStrings._AMTTab.btnCILAConMessageSent = Resources.REMOTE_ACCESS_BTN_REQUEST_SENT;
                guiStrings._AMTTab.btnFCFHRequestSupport = Resources.REMOTE_ACCESS_BTN_Request_Support;
                guiStrings._AMTTab.btnFCFHCancel = Resources.CANCEL;
                guiStrings._AMTTab.btnFCFHDisconnect = Resources.REMOTE_ACCESS_BTN_DISCONNECT;
                guiStrings._AMTTab.lblFCFHConnected = Resources.REMOTE_ACCESS_CONNECTED;
                guiStrings._AMTTab.lblFCFHConnecting = Resources.REMOTE_ACCESS_CONNECTING;
                guiStrings._AMTTab.lblFCFHDisconnected = Resources.REMOTE_ACCESS_DISCONNECTED;
                guiStrings._AMTTab.lblFCFHDisconnecting = Resources.REMOTE_ACCESS_DISCONNECTING;
                guiStrings._AMTTab.lblFCFHCanceling = Resources.REMOTE_ACCESS_CANCELING;
                guiStrings._AMTTab.lblFCFHNA = Resources.INFORMATION_UNAVAILABLE;
                guiStrings._AMTTab.picFCFHConnected = Resources.icon_connected;
                guiStrings._AMTTab.picFCFHDisconnected = Resources.icon_disconnected;
                guiStrings._AMTTab.picFCFHNA = Resources.icon_unavailable;
                guiStrings._AMTTab.lblRemoteAccess = Resources.REMOTE_CONNECTION;
                guiStrings._AMTTab.lblCILAConnectedExplain = Resources.CILA_CONNECTED_EXPLAIN;
                guiStrings._AMTTab.lblCIRAConnectedExplain = Resources.CIRA_CONNECTED_EXPLAIN;

                guiStrings._AMTTab.lblCIRAUnableToConnect = Resources.CIRA_UNABLE_2CONNECT_EXPLAIN;
                guiStrings._AMTTab.lblCIRADisconnectedExplain = Resources.CIRA_DISCONNECTED_EXPLAIN;

            }
            catch (Exception e)
            {
                Log.Exception("LoadRemoteAccessConStr", e);
            }
        }

        /// <summary>
        /// Fills the SOL, IDER and System Defense status labels, each in its own try so one failure
        /// still leaves the other two set. Values other than ACTIVE or INACTIVE show the
        /// unavailable text.
        /// </summary>
        private void LoadSOL_IDER_SysDefenseLocalizedStr()
        {
            try
            {
                switch (dataInfo._AMTInfo.SOLActivatation)
                {
                    case EActive.ACTIVE:
                        guiStrings._AMTTab.lblSOLSessionsStatus = Resources.SESSION_CONNECTED;
                        break;
                    case EActive.INACTIVE:
                        guiStrings._AMTTab.lblSOLSessionsStatus = Resources.SESSION_DISCONNECTED;
                        break;
                    default:
                        guiStrings._AMTTab.lblSOLSessionsStatus = Resources.INFORMATION_UNAVAILABLE;
                        break;
                }
            }
            catch (Exception e)
            {
                Log.Exception("LoadRemoteAccessConStr", e, "error in SOLActivatation");
            }
            try
            {
                switch (dataInfo._AMTInfo.IDERActivatation)
                {
                    case EActive.ACTIVE:
                        guiStrings._AMTTab.lblIDERSessionStatus = Resources.SESSION_CONNECTED;
                        break;
                    case EActive.INACTIVE:
                        guiStrings._AMTTab.lblIDERSessionStatus = Resources.SESSION_DISCONNECTED;
                        break;
                    default:
                        guiStrings._AMTTab.lblIDERSessionStatus = Resources.INFORMATION_UNAVAILABLE;
                        break;
                }
            }
            catch (Exception e)
            {
                Log.Exception("LoadRemoteAccessConStr", e, "error in IDERActivatation");
            }
            try
            {
                switch (dataInfo._AMTInfo.SystemDefenseActivatation)
                {
                    case EActive.ACTIVE:
                        guiStrings._AMTTab.lblSystemDefenseValue = Resources.SYSTEM_DEFENSE_ACTIVATED;
                        break;
                    case EActive.INACTIVE:
                        guiStrings._AMTTab.lblSystemDefenseValue = Resources.SYSTEM_DEFENSE_NOT_ACTIVE;
                        break;
                    default:
                        guiStrings._AMTTab.lblSystemDefenseValue = Resources.INFORMATION_UNAVAILABLE;
                        break;
                }
            }
            catch (Exception e)
            {
                Log.Exception("LoadRemoteAccessConStr", e, "error in SystemDefenseActivatation");
            }
        }
        /// <summary>
        /// Fills the general tab: captions, SKU-specific explanations, provisioning and LAKEHOUSTON
        /// state, and tooltips. It also rebuilds the localized event-history list under
        /// EventListLock.
        /// </summary>
        private void LoadGeneralTabLocalizedStrings()
        {
            try
            {
                guiStrings.generalTab.TabGeneralName = Resources.GENERAL_TAB_NAME;
                guiStrings.generalTab.IntelServiceExplain = Resources.General1;
                guiStrings.generalTab.GBEventHistory = Resources.EventHistoryCaption;
                guiStrings.generalTab.lblEventHistoryAction = Resources.EventHistoryBottom;
                guiStrings.generalTab.grpBoxServiceStatus = Resources.ServiceStatusCaption;
                guiStrings.generalTab.grpBoxAMTState = Resources.AMTStateCaption;
                guiStrings.generalTab.lblAMTStateStatus = Resources.AMTStateStatus;
                guiStrings.generalTab.lblAMTStateMode = Resources.AMTStateMode;
                guiStrings.generalTab.groupRemoteAccess = Resources.REMOTE_ACCESS_CAPTION;
                guiStrings.generalTab.btnClose = Resources.btnCancel;
                guiStrings.generalTab.btnApply = Resources.BTN_APPLY;
                guiStrings.generalTab.CBShowApplication = Resources.ShowApplication;
                guiStrings.generalTab.notification_checkbox = Resources.POP_UPS_CHECK_BOX;
                guiStrings.generalTab.llHelp = Resources.ViewHelp;

                // Only a UI culture named exactly ar-SA gets the _ARA image, with case ignored, so
                // "AR-sa" matches but "ar-EG" gets the _LTR one.
                guiStrings.generalTab.picBoxQuestion = Thread.CurrentThread.CurrentUICulture.Name.Equals("ar-SA", StringComparison.OrdinalIgnoreCase) ? Resources.question_mark_ARA : Resources.question_mark_LTR;

                // No default branch, so an unknown or unavailable SKU leaves both texts as
                // previously set.
                switch (dataInfo.generalInformation.AMTSKU) {
                    case EAMTSKU.Vpro: 
                        {

                            guiStrings.generalTab.lblAMTStateCaption = Resources.AMT_EXPLAIN;
                            guiStrings.generalTab.lblIntelAMTBold = Resources.AMT_TAB_EXPLAIN;
                            break;
                        }
                    case EAMTSKU.StdMgt:
                        {
                            guiStrings.generalTab.lblAMTStateCaption = Resources.AMT_EXPLAIN_BASIC;
                            guiStrings.generalTab.lblIntelAMTBold = Resources.AMT_TAB_EXPLAIN_BASIC;
                            break;
                        }
                    case EAMTSKU.B55:
                        {
                            guiStrings.generalTab.lblAMTStateCaption = Resources.AMT_EXPLAIN_B55;
                            guiStrings.generalTab.lblIntelAMTBold = Resources.AMT_TAB_EXPLAIN_B55;
                            break;
                        }
                    case EAMTSKU.SBT:
                        {
                            guiStrings.generalTab.lblAMTStateCaption = Resources.AMT_EXPLAIN_SBT;
                            // Only the SBT text gets two trailing newlines appended. The other
                            // SKUs use their resource as is.
                            guiStrings.generalTab.lblIntelAMTBold = Resources.AMT_TAB_EXPLAIN_SBT + "\n\n";
                            break;
                        }
                }

                // Set before the event loop below, because SetEventDataLocalizedStr reads these
                // two texts for the COMMON_SERVICES events.
                guiStrings.generalTab.CommonServicesDisabled = Resources.DISABLED;
                guiStrings.generalTab.CommonServicesEnabled = Resources.ENABLED;
                guiStrings.generalTab.lblHeader = Resources.APPLICATION_NAME;

                guiStrings.generalTab.btnOK = Resources.btnOK;
                guiStrings.generalTab.btnCancel = Resources.btnCancel;
                //NotifyIcon
                guiStrings.notifyIconStrings.tsmiOpen = Resources.OPEN;
                guiStrings.notifyIconStrings.tsmiExit = Resources.EXIT;

                // POST maps to configured, IN and PRE map to unconfigured, unavailable maps to
                // unavailable, and anything else shows "not available".
                // LoadCommonSrvLocalizedStrings later copies the result.
                switch (dataInfo._AMTInfo.AMTProvisionProgress)
                {
                    case EAMT_PROVISIONING_PROGRESS.PROVISIONING_STATE_POST:
                        guiStrings.generalTab.lblAMTProvisionProgress = Resources.CONFIGURED;
                        break;
                    case EAMT_PROVISIONING_PROGRESS.INFORMATION_UNAVAILABLE:
                        guiStrings.generalTab.lblAMTProvisionProgress = Resources.INFORMATION_UNAVAILABLE;
                        break;
                    case EAMT_PROVISIONING_PROGRESS.PROVISIONING_STATE_IN:
                        guiStrings.generalTab.lblAMTProvisionProgress =  Resources.UNCONFIGURED;
                        break;
                    case EAMT_PROVISIONING_PROGRESS.PROVISIONING_STATE_PRE:
                        guiStrings.generalTab.lblAMTProvisionProgress = Resources.UNCONFIGURED;
                        break;
                    default:
                        guiStrings.generalTab.lblAMTProvisionProgress = Resources.NOT_AVAILABLE;
                        break;
                }
                // Unavailable and NotSupported clear both caption and value. There is no default
                // branch, so other values keep the previous strings.
                switch (dataInfo._LAKEHOUSTONInfo.State)
                {
                    case EEnabledStatus.Disabled:
                        guiStrings.generalTab.lblLakeHoustonStateCaption = Resources.LAKEHOUSTON_EXPLAIN;
                        guiStrings.generalTab.lblLakeHoustonStateValue = Resources.DISABLED;
                        break;
                    case EEnabledStatus.Enabled:
                        guiStrings.generalTab.lblLakeHoustonStateCaption = Resources.LAKEHOUSTON_EXPLAIN;
                        guiStrings.generalTab.lblLakeHoustonStateValue = Resources.ENABLED;
                        break;
                    case EEnabledStatus.INFORMATION_UNAVAILABLE:
                    case EEnabledStatus.NotSupported:
                        guiStrings.generalTab.lblLakeHoustonStateCaption = string.Empty;
                        guiStrings.generalTab.lblLakeHoustonStateValue = string.Empty;
                        break;
                }

                // The write lock covers the whole clear-and-refill, so code that takes
                // EventListLock for reading sees either the old list or the complete new one. The
                // finally block releases the lock even when something inside throws.
                guiStrings.EventListLock.EnterWriteLock();
                try
	            {		 
                    EventListLocalized list = guiStrings.EventListWithLocalization;
                    // A full rebuild, so events no longer present in AllEvents also disappear from
                    // the localized list.
                    list.Clear();
                    Log.Verbose("**** EventListWithLocalization: " + list.Keys.Count + " " + list?.Keys);
                    Log.Verbose("**** dataInfo.AllEvents: ");
                    foreach (var kv in dataInfo.AllEvents)
                    {
                        Log.Verbose("* " + kv.Key);
                        Log.Verbose("* " +kv.Value);
                    }
                    Log.Verbose("**** dataInfo.AllEvents.Values: ");

                    foreach (EventData eventData in dataInfo.AllEvents.Values)
                    {
                        Log.Verbose("* eventdata: " + eventData);
                        // Each event is wrapped and worded with the current DataInfo state, so
                        // texts that depend on sessions reflect the present state, not the state
                        // when the event happened.
                        EventDataLocalized eventDataLocalized = new EventDataLocalized(eventData);
                        SetEventDataLocalizedStr(ref eventDataLocalized, ref dataInfo, ref guiStrings);
                        Log.Verbose("* eventDataLocalized.Key" + eventDataLocalized.Key);
                        Log.Verbose("* eventDataLocalized" + eventDataLocalized);
                        // Assigned through the indexer, so two events with the same Key keep only
                        // the later one. lastEventLocalized ends as the final event in AllEvents'
                        // enumeration order, or stays unchanged when AllEvents is empty.
                        list[eventDataLocalized.Key] = eventDataLocalized;
                        guiStrings.lastEventLocalized = eventDataLocalized;
                    }

		        }
	            finally
	            {
		            guiStrings.EventListLock.ExitWriteLock();
	            }

                // SBT gets its own service-status tooltip. Every other SKU, including an
                // unavailable one, gets the AMT tooltip.
                if (dataInfo.generalInformation.AMTSKU == EAMTSKU.SBT)
                {
                    guiStrings.generalTab.AMT_SERVICE_STATUS_HELP = Resources.SBT_TOOLTIP;
                }
                else
                {
                    guiStrings.generalTab.AMT_SERVICE_STATUS_HELP = Resources.AMT_SERVICE_STATUS_HELP;
                }
                guiStrings.generalTab.LAKEHOUSTON_STATUS_HELP = Resources.LAKEHOUSTON_STATUS_HELP;
                guiStrings.generalTab.USER_NOTIFICATION_CB_HELP = Resources.USER_NOTIFICATION_CB_HELP;
                guiStrings.generalTab.EVENT_HISTORY_HELP = Resources.EVENT_HISTORY_HELP_AMT;
                guiStrings.generalTab.SHOW_APPLICATION_CB_HELP = Resources.SHOW_APPLICATION_CB_HELP_AMT;
            }
            catch (Exception ex)
            {
                Log.Exception("LoadGeneralTabLocalizedStrings", ex);

            }

        }

        /// <summary>
        /// Collects the events that should raise a balloon. With notifications off, it returns an
        /// empty list without touching NewFromLMS, so those flags stay set and the events are
        /// considered again on a later call. Otherwise, only new events of the listed types are
        /// returned.
        /// </summary>
        public void BalloonsToShow(out List<EventData> newEvents)
        {
            newEvents = new List<EventData>();
            if (!dataInfo.generalInformation.ShowUserNotification)
            {
                return;
            }
            foreach (EventData eventData in dataInfo.AllEvents.Values)
            {
                if (eventData.NewFromLMS)
                {
                    //hide old notification.
                    eventData.NewFromLMS = false;
                    if (eventData.EventType == EEventType.AMT_DISABLE
                        || eventData.EventType == EEventType.AMT_ENABLE
                        || eventData.EventType == EEventType.SOL_STARTED
                        || eventData.EventType == EEventType.SOL_FINISHED
                        || eventData.EventType == EEventType.IDER_STARTED
                        || eventData.EventType == EEventType.IDER_FINISHED
                        || eventData.EventType == EEventType.USER_CONSENT_REQUESTED
                        || eventData.EventType == EEventType.USER_CONSENT_TIMEOUT_FINISHED
                        || eventData.EventType == EEventType.EVENT_PARTIAL_FWU_END_SUCCESS_WLAN
                        || eventData.EventType == EEventType.EVENT_PARTIAL_FWU_END_SUCCESS_LANG
                        || eventData.EventType == EEventType.EVENT_PARTIAL_FWU_END_FAILURE_WLAN
                        || eventData.EventType == EEventType.EVENT_PARTIAL_FWU_END_FAILURE_LANG
                        || eventData.EventType == EEventType.EVENT_PARTIAL_FWU_MISSING_IMAGE_WLAN
                        || eventData.EventType == EEventType.EVENT_PARTIAL_FWU_MISSING_IMAGE_LANG
                        || eventData.EventType == EEventType.MEBX_CHANGED
                        || eventData.EventType == EEventType.UNPROVISIONED)
                    {
                        // Only the event is returned. The text comes from LocalizeBalloonString,
                        // and some listed types, such as AMT_ENABLE on SBT, localize to an empty
                        // balloon.
                        newEvents.Add(eventData);
                    }
                }
            }
        }

        /// <summary>
        /// Words one event with the current DataInfo and returns its balloon text. As a side
        /// effect, it replaces guiStrings.lastEventLocalized. The text is empty for event types
        /// that set no balloon.
        /// </summary>
        public void LocalizeBalloonString(EventData ev, out string ballonText)
        {
            EventDataLocalized eventDataLoc = new EventDataLocalized(ev);
            SetEventDataLocalizedStr(ref eventDataLoc, ref dataInfo, ref guiStrings);
            guiStrings.lastEventLocalized = eventDataLoc;
            ballonText = guiStrings.lastEventLocalized.BalloonTipText;
        }
        

        /// <summary>
        /// Maps the SKU to the name shown in the event application column. An unknown or
        /// unavailable SKU, or any exception, gives the generic AMT_NAME. SetEventDataLocalizedStr
        /// uses this as the default application name.
        /// </summary>
        public static string AMTskuToApplicationString(EAMTSKU sku)
        {
            string res;
            try
            {
                switch (sku)
                {
                    case EAMTSKU.Vpro:
                        {
                            res = Resources.AMT_SHORTCUT;
                            break;
                        }
                    case EAMTSKU.StdMgt:
                        {
                            res = Resources.AMT_SHORTCUT_BASIC;
                            break;
                        }
                    case EAMTSKU.B55:
                        {
                            res = Resources.AMT_SHORTCUT_B55;
                            break;
                        }
                    case EAMTSKU.SBT:
                        {
                            res = Resources.AMT_SHORTCUT_SBT;
                            break;
                        }
                    default:
                        {
                            res = Resources.AMT_NAME;
                            break;
                        }
                }
            }
            catch (Exception e)
            {
                res = Resources.AMT_NAME;
                Log.Exception("AMTskuToApplicationString", e);
            }
            return res;
        }
        /// <summary>
        /// Words one event from its type and the current DataInfo. Defaults are set first:
        /// Application from the SKU, NewEventStr from IsNew, and an empty balloon. The cases then
        /// override them. Wherever a balloon text is assembled, the "*****" placeholder is replaced
        /// by the KVM hotkey string. An exception is logged, and fields already set stay set.
        /// </summary>
        public static void SetEventDataLocalizedStr(ref EventDataLocalized eventDataLocalized, ref DataInfo _dataInfo, ref GUIStrings _guiStrings)
        {
            try
            {
                EAMTSKU amtSKU = _dataInfo.generalInformation.AMTSKU;
                eventDataLocalized.Application = DataInfoDataAccessLayer.AMTskuToApplicationString(amtSKU);
                eventDataLocalized.NewEventStr = (eventDataLocalized.IsNew) ? Resources.NEW : Resources.REVIEWED;
                // Reset here so that event types whose case sets no balloon always end with an
                // empty text.
                eventDataLocalized.BalloonTipText = "";
                switch (eventDataLocalized.EventType)
                {
                    case EEventType.PROVISIONED:
                        eventDataLocalized.Application = Resources.COMMON_SERVICES_SHORTCUT;
                        eventDataLocalized.EventDescription = Resources.CONFIGURED;
                        eventDataLocalized.BalloonTipText = Resources.AMT_PROVISIONED_EVENT;
                        break;
                    case EEventType.UNPROVISIONED:
                        eventDataLocalized.Application = Resources.COMMON_SERVICES_SHORTCUT;
                        eventDataLocalized.EventDescription = Resources.UNCONFIGURED;
                        eventDataLocalized.BalloonTipText = Resources.AMT_UNPROVISIONED_EVENT;
                        break;
                    case EEventType.SOL_STARTED:
                        eventDataLocalized.EventDescription = Resources.AMT_SOL_START_EVENT;
                        // The link technology is queried through DataProvider when the event is
                        // worded. Wireless gets its own start text. The balloon is the start text,
                        // then the period and space, then TO_DISCONNECT, and only after that is
                        // the placeholder replaced.
                        if (DataProvider.GetRedirectionSessionLinkTechnology(RedirectionSession.SOL) == EAMT_CONNECTION_INTERFACE.WIRELESS)
                        {
                            eventDataLocalized.BalloonTipText = Resources.AMT_SOL_WIRELESS_START_EVENT + _guiStrings.periodPlusSpace + Resources.TO_DISCONNECT;
                        }
                        else
                        {
                            eventDataLocalized.BalloonTipText = Resources.AMT_SOL_START_EVENT + _guiStrings.periodPlusSpace + Resources.TO_DISCONNECT;
                        }

                        // The KVM key info is used for SOL as well, so every session type shows
                        // the same shortcut.
                        string toDisconnectHotKeyStr = ImssHotKey.HotKeyToString(_dataInfo.generalInformation.Kvm.KeyInfo,ref _guiStrings);
                        eventDataLocalized.BalloonTipText = eventDataLocalized.BalloonTipText.Replace("*****", toDisconnectHotKeyStr);
                      
                        break;
                    case EEventType.SOL_FINISHED:
                        eventDataLocalized.EventDescription = Resources.AMT_SOL_FINISH_EVENT;
                        eventDataLocalized.BalloonTipText = Resources.AMT_SOL_FINISH_EVENT;
                        // The session-ended sentence is added only when no other session remains
                        // under all-sessions consent: consent granted, policy ALL_SESSIONS, KVM
                        // not connected and IDER inactive. For example, SOL finishing while IDER
                        // is still active gets no suffix.
                        if (_dataInfo.userConsent.UserConsentState == EUserConsentState.GRANTED
                            && _dataInfo.userConsent.UserConsentPolicy == EUserConsentPolicy.ALL_SESSIONS
                            && _dataInfo._KVM.KVMsession == EConnectionStatus.NOT_CONNECTED
                            && _dataInfo._AMTInfo.IDERActivatation == EActive.INACTIVE)
                        {
                            eventDataLocalized.BalloonTipText += _guiStrings.periodPlusSpace + Resources.SESSION_ENDED_EVENT_MESSAGE; ;
                        }
                        break;
                    case EEventType.IDER_STARTED:
                        eventDataLocalized.EventDescription = Resources.AMT_IDER_START_EVENT;
                        if (DataProvider.GetRedirectionSessionLinkTechnology(RedirectionSession.IDER) == EAMT_CONNECTION_INTERFACE.WIRELESS)
                        {
                            eventDataLocalized.BalloonTipText = Resources.AMT_IDER_WIRELESS_START_EVENT + _guiStrings.periodPlusSpace + Resources.TO_DISCONNECT;
                        }
                        else
                        {
                            eventDataLocalized.BalloonTipText = Resources.AMT_IDER_START_EVENT + _guiStrings.periodPlusSpace + Resources.TO_DISCONNECT;
                        }
                        string toDisconnectHotKeyStr2 = ImssHotKey.HotKeyToString(_dataInfo.generalInformation.Kvm.KeyInfo,ref _guiStrings);
                        eventDataLocalized.BalloonTipText = eventDataLocalized.BalloonTipText.Replace("*****", toDisconnectHotKeyStr2);
                        break;
                    case EEventType.IDER_FINISHED:
                        eventDataLocalized.EventDescription = Resources.AMT_IDER_FINISH_EVENT;
                        eventDataLocalized.BalloonTipText = Resources.AMT_IDER_FINISH_EVENT;
                        // Mirrors the SOL_FINISHED rule, with SOL taking IDER's place in the check
                        // for other active sessions.
                        if (_dataInfo.userConsent.UserConsentState == EUserConsentState.GRANTED
                            && _dataInfo.userConsent.UserConsentPolicy == EUserConsentPolicy.ALL_SESSIONS
                            && _dataInfo._KVM.KVMsession == EConnectionStatus.NOT_CONNECTED
                            && _dataInfo._AMTInfo.SOLActivatation == EActive.INACTIVE)
                        {
                            eventDataLocalized.BalloonTipText += _guiStrings.periodPlusSpace + Resources.SESSION_ENDED_EVENT_MESSAGE; ;
                        }
                        break;
                    case EEventType.SD_STARTED:
                        eventDataLocalized.EventDescription = Resources.AMT_SD_START_EVENT;
                        break;
                    case EEventType.SD_FINISHED:
                        eventDataLocalized.EventDescription = Resources.AMT_SD_FINISH_EVENT;
                        break;
                    case EEventType.REMOTE_REBOOT:
                        eventDataLocalized.EventDescription = Resources.AMT_REMOTE_REBOOT_EVENT_MESSAGE;
                        break;
                    case EEventType.AMT_ENABLE:
                        eventDataLocalized.EventDescription = Resources.AMT_Enable_EVENT;
                        // SBT and any other SKU have no case here, so their balloon stays empty.
                        switch (_dataInfo.generalInformation.AMTSKU)
                        {
                            case EAMTSKU.Vpro: { eventDataLocalized.BalloonTipText = Resources.AMT_ENABLED_BALLOON; break; }
                            case EAMTSKU.StdMgt: { eventDataLocalized.BalloonTipText = Resources.BASIC_ENABLED_BALLOON; break; }
                            case EAMTSKU.B55: { eventDataLocalized.BalloonTipText = Resources.B55_ENABLED_BALLOON; break; }
                        }
                        break;
                    case EEventType.AMT_DISABLE:
                        eventDataLocalized.EventDescription = Resources.AMT_Disable_EVENT;
                        switch (_dataInfo.generalInformation.AMTSKU)
                        {
                            case EAMTSKU.Vpro: { eventDataLocalized.BalloonTipText = Resources.AMT_DISABLED_BALLOON; break; }
                            case EAMTSKU.StdMgt: { eventDataLocalized.BalloonTipText = Resources.BASIC_DISABLED_BALLOON; break; }
                            case EAMTSKU.B55: { eventDataLocalized.BalloonTipText = Resources.B55_DISABLED_BALLOON; break; }
                        }
                        break;
                    case EEventType.KVM_SESSION_STARTED:
                        eventDataLocalized.EventDescription = Resources.KVM_SESSION_STARTED;
                        if ((DataProvider.GetRedirectionSessionLinkTechnology(RedirectionSession.KVM)) == EAMT_CONNECTION_INTERFACE.WIRELESS)
                        {
                            eventDataLocalized.BalloonTipText = Resources.KVM_WIRELESS_SESSION_STARTED_BALLOON;
                        }
                        else
                        {
                            eventDataLocalized.BalloonTipText = Resources.KVM_SESSION_STARTED_BALLOON;
                        }
                        
                        string toStopHotkeyStr = ImssHotKey.HotKeyToString(_dataInfo.generalInformation.Kvm.KeyInfo,ref _guiStrings);
                        
                        eventDataLocalized.BalloonTipText =
                            eventDataLocalized.BalloonTipText.Replace("*****", toStopHotkeyStr);
                        break;
                    case EEventType.KVM_SESSION_FINISHED:
                        eventDataLocalized.EventDescription = Resources.KVM_SESSION_ENDED;
                        eventDataLocalized.BalloonTipText = Resources.KVM_SESSION_STOPPED_BALLOON;
                        // Under KVM_ONLY, the suffix is added whenever consent is granted,
                        // whatever SOL and IDER are doing. Under ALL_SESSIONS, both must also be
                        // inactive. Other policies never get the suffix.
                        if (_dataInfo.userConsent.UserConsentState == EUserConsentState.GRANTED 
                            && ((_dataInfo.userConsent.UserConsentPolicy == EUserConsentPolicy.ALL_SESSIONS
                            && _dataInfo._AMTInfo.IDERActivatation == EActive.INACTIVE
                            && _dataInfo._AMTInfo.SOLActivatation == EActive.INACTIVE)
                            || (_dataInfo.userConsent.UserConsentPolicy == EUserConsentPolicy.KVM_ONLY)))
                        {
                            eventDataLocalized.BalloonTipText += _guiStrings.periodPlusSpace + Resources.SESSION_ENDED_EVENT_MESSAGE; ;
                        }
                        break;
                    case EEventType.KVM_CLOSE_CONTENT_MSG:
                        eventDataLocalized.EventDescription = Resources.KVM_CLOSE_PAVP_MESSAGE;
                        break;
                    case EEventType.KVM_ENABLED:
                        eventDataLocalized.EventDescription = Resources.KVM_ENABLED;
                        break;
                    case EEventType.KVM_DISABLED:
                        eventDataLocalized.EventDescription = Resources.KVM_DISABLED;
                        break;
                    case EEventType.COMMON_SERVICES_ENABLED:
                        {
                            eventDataLocalized.Application = Resources.COMMON_SERVICES_SHORTCUT;
                            // Reads the text from guiStrings, so it reflects the most recent
                            // LoadGeneralTabLocalizedStrings run.
                            eventDataLocalized.EventDescription = _guiStrings.generalTab.CommonServicesEnabled;
                            eventDataLocalized.BalloonTipText = Resources.ME_ENABLED_BALLOON;
                        }
                        break;
                    case EEventType.COMMON_SERVICES_DISABLED:
                        {
                            eventDataLocalized.Application = Resources.COMMON_SERVICES_SHORTCUT;
                            eventDataLocalized.EventDescription = _guiStrings.generalTab.CommonServicesDisabled;
                            eventDataLocalized.BalloonTipText = Resources.ME_DISABLED_BALLOON;
                        }
                        break;
                    case EEventType.KVM_SESSION_INITIATE_REQ:
                        
                        eventDataLocalized.EventDescription = Resources.KVM_ABOUT_TO_START;
                        eventDataLocalized.BalloonTipText = Resources.KVM_SESSION_INITIATED_BALLOON;
                        string toStopHotkeyStr3 = ImssHotKey.HotKeyToString(_dataInfo.generalInformation.Kvm.KeyInfo, ref _guiStrings);
                        eventDataLocalized.BalloonTipText =
                                                eventDataLocalized.BalloonTipText.Replace("*****", toStopHotkeyStr3);
                        break;
                    case EEventType.USER_CONSENT_TIMEOUT_FINISHED:
                        eventDataLocalized.EventDescription = Resources.USER_CONSENT_TIMEOUT_FINISHED_EVENT_DES;
                        eventDataLocalized.BalloonTipText = Resources.USER_CONSENT_TIMEOUT_FINISHED_EVENT_TEXT;
                        break;
                    case EEventType.USER_CONSENT_GRANTED:
                        eventDataLocalized.EventDescription = Resources.USER_CONSENT_GRANTED_EVENT_DES;
                        eventDataLocalized.BalloonTipText = Resources.USER_CONSENT_GRANTED_BALLOON;
                        string toStopHotkeyStr2 = ImssHotKey.HotKeyToString(_dataInfo.generalInformation.Kvm.KeyInfo, ref _guiStrings);
                        eventDataLocalized.BalloonTipText = eventDataLocalized.BalloonTipText.Replace("*****", toStopHotkeyStr2);
                        break;
                    case EEventType.USER_CONSENT_REQUESTED:
                        // A consent request is worded exactly like KVM_SESSION_INITIATE_REQ,
                        // placeholder replacement included.
                        eventDataLocalized.EventDescription = Resources.KVM_ABOUT_TO_START;
                        eventDataLocalized.BalloonTipText = Resources.KVM_SESSION_INITIATED_BALLOON;
                        string toStopHotkeyStr1 = ImssHotKey.HotKeyToString(_dataInfo.generalInformation.Kvm.KeyInfo,ref _guiStrings);
                        
                        eventDataLocalized.BalloonTipText =
                            eventDataLocalized.BalloonTipText.Replace("*****", toStopHotkeyStr1);
                        break;
                    case EEventType.USER_CONSENT_TIMEOUT_STARTED:
                        // The timeout start reuses the granted description and sets no balloon.
                        eventDataLocalized.EventDescription = Resources.USER_CONSENT_GRANTED_EVENT_DES;
                        break;
                    case EEventType.CIRA_CONNECTED:
                        eventDataLocalized.EventDescription = Resources.CIRA_CONNECTED_EXPLAIN;
                        break;
                    case EEventType.CIRA_DISCONNECTED:
                        eventDataLocalized.EventDescription = Resources.CIRA_DISCONNECTED_EXPLAIN;
                        break;
                    // Log-only types from here on keep the default application and balloon and set
                    // no description.
                    case EEventType.NETWORK_CHANGED:
                        Log.Info("EventType=NETWORK_CHANGED");
                        break;
                    case EEventType.POWER_POLICY_CHANGED:
                        Log.Info("EventType=OWER_POLICY_CHANGED");
                        break;
                    case EEventType.KVM_FW_TOOK_CONTROL:
                        Log.Info("EventType=KVM_FW_TOOK_CONTROL");
                        break;
                    case EEventType.KVM_FW_TAKE_CONTROL_TIMEOUT:
                        Log.Info("EventType=KVM_FW_TAKE_CONTROL_TIMEOUT");
                        break;
                    
                    case EEventType.KVM_SECURIY_IO_CONFIG_CHANGED:
                        Log.Info("EventType=KVM_SECURIY_IO_CONFIG_CHANGED");
                        break;

                    case EEventType.WLAN_PREFERENCE_ME:
                        eventDataLocalized.EventDescription = Resources.WLAN_ME_PREFERENCE_ACTIVATED_EVENT_HISTORY;
                        eventDataLocalized.BalloonTipText = Resources.WLAN_ME_PREFERENCE_ACTIVATED_EVENT_TEXT;
                        break;
                    case EEventType.WLAN_PREFERENCE_HOST:
                        eventDataLocalized.EventDescription = Resources.WLAN_ME_PREFERENCE_DEACTIVATED_EVENT_HISTORY;
                        break;
                    case EEventType.WLAN_CONTROL_ME:
                        Log.Info("EventType=WLAN_CONTROL_ME");
                        break;
                    case EEventType.WLAN_CONTROL_HOST:
                        Log.Info("EventType=WLAN_CONTROL_HOST");
                        break;
                    case EEventType.EVENT_PARTIAL_FWU_BEGIN:
                        eventDataLocalized.Application = Resources.COMMON_SERVICES_SHORTCUT;
                        eventDataLocalized.EventDescription = Resources.PARTIAL_FWU_BEGIN;
                        eventDataLocalized.BalloonTipText = Resources.PARTIAL_FWU_BEGIN;
                        break;
                    case EEventType.EVENT_PARTIAL_FWU_END_SUCCESS_WLAN:
                        eventDataLocalized.Application = Resources.COMMON_SERVICES_SHORTCUT;
                        eventDataLocalized.EventDescription = Resources.PARTIAL_FWU_END_SUCCESS_WLAN;
                        eventDataLocalized.BalloonTipText = Resources.PARTIAL_FWU_END_SUCCESS_WLAN;
                        break;
                    case EEventType.EVENT_PARTIAL_FWU_END_SUCCESS_LANG:
                        eventDataLocalized.Application = Resources.COMMON_SERVICES_SHORTCUT;
                        eventDataLocalized.EventDescription = Resources.PARTIAL_FWU_END_SUCCESS_LANG;
                        eventDataLocalized.BalloonTipText = Resources.PARTIAL_FWU_END_SUCCESS_LANG;
                        break;
                    case EEventType.EVENT_PARTIAL_FWU_END_FAILURE_WLAN:
                        eventDataLocalized.Application = Resources.COMMON_SERVICES_SHORTCUT;
                        eventDataLocalized.EventDescription = Resources.PARTIAL_FWU_END_FAILURE_WLAN;
                        eventDataLocalized.BalloonTipText = Resources.PARTIAL_FWU_END_FAILURE_WLAN;
                        break;
                    case EEventType.EVENT_PARTIAL_FWU_END_FAILURE_LANG:
                        eventDataLocalized.Application = Resources.COMMON_SERVICES_SHORTCUT;
                        eventDataLocalized.EventDescription = Resources.PARTIAL_FWU_END_FAILURE_LANG;
                        eventDataLocalized.BalloonTipText = Resources.PARTIAL_FWU_END_FAILURE_LANG;
                        break;
                    case EEventType.EVENT_PARTIAL_FWU_MISSING_IMAGE_LANG:
                        eventDataLocalized.Application = Resources.COMMON_SERVICES_SHORTCUT;
                        eventDataLocalized.EventDescription = Resources.PARTIAL_FWU_MISSING_IMAGE_LANG;
                        eventDataLocalized.BalloonTipText = Resources.PARTIAL_FWU_MISSING_IMAGE_LANG;
                        break;
                    case EEventType.EVENT_PARTIAL_FWU_MISSING_IMAGE_WLAN:
                        eventDataLocalized.Application = Resources.COMMON_SERVICES_SHORTCUT;
                        eventDataLocalized.EventDescription = Resources.PARTIAL_FWU_MISSING_IMAGE_WLAN;
                        eventDataLocalized.BalloonTipText = Resources.PARTIAL_FWU_MISSING_IMAGE_WLAN;
                        break;
                    case EEventType.EVENT_PROVISIONED_REBOOT_REQUIRED:
                        eventDataLocalized.Application = Resources.COMMON_SERVICES_SHORTCUT;
                        eventDataLocalized.EventDescription = Resources.CONFIGURED;
                        eventDataLocalized.BalloonTipText = Resources.AMT_PROVISIONED_REBOOT_EVENT;
                        break;
                    // Measured boot reuses the WLAN success texts.
                    case EEventType.EVENT_PARTIAL_FWU_WLAN_MEASURED_BOOT:
                        eventDataLocalized.Application = Resources.COMMON_SERVICES_SHORTCUT;
                        eventDataLocalized.EventDescription = Resources.PARTIAL_FWU_END_SUCCESS_WLAN;
                        eventDataLocalized.BalloonTipText = Resources.PARTIAL_FWU_END_SUCCESS_WLAN;
                        break;
                    // Listed on purpose with no texts, so that it does not fall into the warning
                    // branch below.
                    case EEventType.CONTROL_MODE_CHANGED:
                        break;             

                    // Unknown types are logged but keep the defaults set above.
                    default:
                        Log.Warning("SetEventDataLocalizedStr unknown event=" + eventDataLocalized.EventType.ToString());
                        break;
                }
            }
            catch (Exception e)
            {
                Log.Exception("SetEventDataLocalizadStr", e);
            }

        }
        /// <summary>
        /// Fills the system-information strings from dataInfo plus the passed host and device data.
        /// loadGUIStrings does not call it, so the caller must supply both objects. Enum values are
        /// turned into text through GetEnumValueDescription.
        /// </summary>
        public void LoadSystemInfoStrings(HostInfo hostInfo, DevicesInfo devicesInfo)
        {
            try
            {
                //_MeInfo
                guiStrings.systemInfo._MEInfo.BIOSboot = dataInfo._MEInfo.BIOSboot.GetEnumValueDescription();
                guiStrings.systemInfo._MEInfo.CryptographySupport = dataInfo._MEInfo.CryptographySupport.GetEnumValueDescription();
                guiStrings.systemInfo._MEInfo.LastMEResetReason = dataInfo.commonServicesInfo.LastMEResetReason.GetEnumValueDescription();
                guiStrings.systemInfo._MEInfo.LocalFWUpdate = dataInfo._MEInfo.LocalFWUpdate.GetEnumValueDescription();
                guiStrings.systemInfo._MEInfo.MEControlMode = dataInfo.provisioningInfo.controlMode.GetEnumValueDescription();
                guiStrings.systemInfo._MEInfo.PowerPolicy = dataInfo.commonServicesInfo.PowerPolicy;
                guiStrings.systemInfo._MEInfo.ProvisioningMode = dataInfo._AMTInfo.AMTProvisionProgress.GetEnumValueDescription();
                guiStrings.systemInfo._MEInfo.SystemUUID = dataInfo.commonServicesInfo.SystemUUID;
                //_FWCapabilities
                guiStrings.systemInfo._FWCapabilities.ProtectAudioVideoPath = dataInfo._FWCapabilities.PAVP.GetEnumValueDescription();
                guiStrings.systemInfo._FWCapabilities.CapabilityLicensingService = dataInfo._FWCapabilities.CLS.GetEnumValueDescription();
                guiStrings.systemInfo._FWCapabilities.DynamicApplicationLoader = dataInfo._FWCapabilities.DAL.GetEnumValueDescription();
                guiStrings.systemInfo._FWCapabilities.ActiveManagementTechnology = dataInfo._AMTInfo.Enabled.GetEnumValueDescription();
                //Components
                guiStrings.systemInfo.componentsInfo.LMSVersion = dataInfo.commonServicesInfo.LMSVersion;
                guiStrings.systemInfo.componentsInfo.FWVersion = dataInfo.commonServicesInfo.FWVersion;
                guiStrings.systemInfo.componentsInfo.MEBxVersion = dataInfo._MEInfo.MEBxVersion;
                guiStrings.systemInfo.componentsInfo.MEIDriverVersion = dataInfo.commonServicesInfo.HECIVersion;
                guiStrings.systemInfo.componentsInfo.MEIDeviceID = devicesInfo.MEIDeviceID;
                guiStrings.systemInfo.componentsInfo.SOLDeviceID = devicesInfo.SOLDeviceID;
                guiStrings.systemInfo.componentsInfo.SOLDriverVersion = devicesInfo.SOLDriverVersion;
                guiStrings.systemInfo.componentsInfo.PMCVersion = devicesInfo.PMCVersion;
                //ExtendedSys
                guiStrings.systemInfo._MEInfo.SystemUUID = dataInfo.commonServicesInfo.SystemUUID;
                guiStrings.systemInfo._MEInfo.LastMEResetReason = dataInfo.commonServicesInfo.LastMEResetReason.GetEnumValueDescription();
                guiStrings.systemInfo._MEInfo.PowerPolicy = dataInfo.commonServicesInfo.PowerPolicy;


                //network
                if (dataInfo.generalInformation.AMTSKU != EAMTSKU.SBT)
                {
                    guiStrings.systemInfo.networkInfo.IPv4Address = dataInfo.networkInformation.wiredInfo.Ipv4Address;
                    guiStrings.systemInfo.networkInfo.LanMACAddress = dataInfo.networkInformation.wiredInfo.MacAddress;
                    guiStrings.systemInfo.networkInfo.WLanIPv4Address = dataInfo.networkInformation.wirelessInfo.Ipv4Address;
                    guiStrings.systemInfo.networkInfo.WLanMACAddress = dataInfo.networkInformation.wirelessInfo.MacAddress;
                    guiStrings.systemInfo.networkInfo.IPv6Enablement = dataInfo.networkInformation.wiredInfo.IPv6Enable.GetEnumValueDescription();
                    guiStrings.systemInfo.networkInfo.WLanIPv6Enablement = dataInfo.networkInformation.wirelessInfo.IPv6Enable.GetEnumValueDescription();
                    guiStrings.systemInfo.networkInfo.LanConfigurationState = dataInfo.networkInformation.wiredInfo.DhcpEnabled.GetEnumValueDescription();
                    guiStrings.systemInfo.networkInfo.WLanConfigurationState = dataInfo.networkInformation.wirelessInfo.DhcpEnabled.GetEnumValueDescription();
                    guiStrings.systemInfo.networkInfo.WLanLinkStatus = dataInfo.networkInformation.wirelessInfo.LinkStatus.GetEnumValueDescription();
                    guiStrings.systemInfo.networkInfo.LanLinkStatus = dataInfo.networkInformation.wiredInfo.LinkStatus.GetEnumValueDescription();
                }
                //hostInfo
                guiStrings.systemInfo.hostInfo.BIOSVersion = hostInfo.BIOSVersion;
                guiStrings.systemInfo.hostInfo.LANDeviceID = hostInfo.LANDeviceID;
                guiStrings.systemInfo.hostInfo.LANDriver = hostInfo.LANDriver;
                // An empty LAN driver is shown as "Disabled" when the firmware reports a real LAN
                // MAC and the MEI driver version is known. With the MAC empty or equal to the
                // marker, the driver stays "". The literal "Disabled" does not come from the
                // resources.
                if (guiStrings.systemInfo.hostInfo.LANDriver == "" && guiStrings.systemInfo.networkInfo.LanMACAddress != ""
                     && guiStrings.systemInfo.networkInfo.LanMACAddress != "INFORMATION_UNAVAILABLE"
                     && guiStrings.systemInfo.componentsInfo.MEIDriverVersion != "INFORMATION_UNAVAILABLE"
                    )
                {//should be disabled
                    guiStrings.systemInfo.hostInfo.LANDriver = "Disabled";
                }
                guiStrings.systemInfo.hostInfo.OSName = hostInfo.OSName;
                guiStrings.systemInfo.hostInfo.OSVersion = hostInfo.OSVersion;
                guiStrings.systemInfo.hostInfo.Processors = hostInfo.Processors;
                guiStrings.systemInfo.hostInfo.SystemManufacturer = hostInfo.SystemManufacturer;
                guiStrings.systemInfo.hostInfo.SystemModel = hostInfo.SystemModel;
                guiStrings.systemInfo.hostInfo.SystemName = hostInfo.SystemName;
                guiStrings.systemInfo.hostInfo.WirelessDeriverVersion = hostInfo.WirelessDeriverVersion;
                // Applies the same rule to the wireless driver, using the wireless MAC.
                if (guiStrings.systemInfo.hostInfo.WirelessDeriverVersion == "" && guiStrings.systemInfo.networkInfo.WLanMACAddress != ""
                     && guiStrings.systemInfo.networkInfo.WLanMACAddress != "INFORMATION_UNAVAILABLE"
                     && guiStrings.systemInfo.componentsInfo.MEIDriverVersion != "INFORMATION_UNAVAILABLE"
                    )
                {//should be disabled
                    guiStrings.systemInfo.hostInfo.WirelessDeriverVersion = "Disabled";
                }

                guiStrings.systemInfo.hostInfo.WirelessDeviceID = hostInfo.WirelessDeviceID;
                //AMT
                guiStrings.systemInfo._AMT.AMTState = dataInfo._AMTInfo.Enabled.GetEnumValueDescription();
                // POST maps to configured and unavailable to unavailable. Every other value,
                // including IN, PRE and unknown ones, maps to not configured, unlike the general
                // tab, where unknown values show "not available".
                switch (dataInfo._AMTInfo.AMTProvisionProgress)
                {
                    case EAMT_PROVISIONING_PROGRESS.PROVISIONING_STATE_POST:
                        guiStrings.systemInfo._AMT.AMTStatus = EAMT_STATUS.CONFIGURED.GetEnumValueDescription();
                        break;
                    case EAMT_PROVISIONING_PROGRESS.INFORMATION_UNAVAILABLE:
                        guiStrings.systemInfo._AMT.AMTStatus = EAMT_STATUS.INFORMATION_UNAVAILABLE.GetEnumValueDescription();
                        break;
                    default:
                        guiStrings.systemInfo._AMT.AMTStatus = EAMT_STATUS.NOT_CONFIGURED.GetEnumValueDescription();
                        break;
                }
                // The CIRA status is taken straight from the enum description, with no mapping.
                guiStrings.systemInfo._AMT.CIRAConnectionStatus = dataInfo._AMTInfo.RemoteAccessConnectionStatus.GetEnumValueDescription();

                // LAKEHOUSTON                
                guiStrings.systemInfo._LAKEHOUSTON.LAKEHOUSTONState = dataInfo._LAKEHOUSTONInfo.State.GetEnumValueDescription();
                guiStrings.systemInfo._LAKEHOUSTON.LAKEHOUSTONStatus = dataInfo._LAKEHOUSTONInfo.Status.GetEnumValueDescription();


            }
            catch (Exception e)
            {
                Log.Exception("LoadSystemInfoStrings", e);
            }
        }

        private void LoadHelpFormLocalizationStrings()
        {
            try
            {
                guiStrings.helpFormStrings.llLinkLearnMoreValue = dataInfo.applicationSettings.HelpURL;
                guiStrings.helpFormStrings.lblHelpString = Resources.HELP_STRING_PrivacyURL;

                guiStrings.helpFormStrings.HelpWindowTitle = Resources.HELP_TITLE;
                guiStrings.helpFormStrings.lblLegalAcknowledgement = Resources.LEGAL_ACKNOWLEDGEMENT;
                guiStrings.helpFormStrings.llLinkLearnMoreText = Resources.CLICK_FOR_MORE_DETAILS;
                guiStrings.helpFormStrings.llLinkLearnMoreValue = Resources.HELP_Privacy_URL;
                guiStrings.helpFormStrings.lblCopyright = GetCopyright();
                guiStrings.helpFormStrings.gbHelpCaption = Resources.HELP_CAPTION;
                guiStrings.helpFormStrings.lblMoreInfo = Resources.HELP_MORE_INFO;
                guiStrings.helpFormStrings.btnClose = Resources.CloseButton;
            }
            catch (Exception ex)
            {
                Log.Exception("LoadHelpFormLocalizationStrings", ex);
            }
        }

        /// <summary>
        /// Reads AssemblyCopyrightAttribute from the entry assembly. A missing attribute gives
        /// null. The resource text is used only when an exception is thrown, for example when
        /// GetEntryAssembly returns null because there is no managed entry point.
        /// </summary>
        private static string GetCopyright()
        {
            try
            {
                string copyright = null;
                object[] attributes = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                if (attributes.Length > 0)
                {
                    AssemblyCopyrightAttribute copyrightAttribute = attributes[0] as AssemblyCopyrightAttribute;
                    if (copyrightAttribute != null)
                    {
                        copyright = copyrightAttribute.Copyright;
                    }
                }
                return copyright;
            }
            catch (Exception e)
            {
                Log.Exception("getCopyright", e);
                return Resources.COPYRIGHT_STRING;
            }
        }

        private void LoadDefaultValuesForTesting()
        {
        }

        /// <summary>
        /// Reads HelpURL from the machine settings key. An empty value, or an exception, gives the
        /// bundled privacy URL.
        /// </summary>
        private static string getHelpURL()
        {
            try
            {
                string URL = RegistryManger.GetRegistryValue("HelpURL", RegistryType.LocalMachine, "Software\\Intel\\PIcon\\Setting");
                return (URL == "") ? Resources.HELP_Privacy_URL : URL;
            }
            catch (Exception e)
            {
                Log.Exception("getHelpURL", e);
                return Resources.HELP_Privacy_URL;
            }
        }

    }

}
