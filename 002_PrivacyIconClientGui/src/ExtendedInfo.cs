/*
 * Caches status readings as localized display strings and hands them to callers on request.
 * Setters turn raw inputs (enum values, "0"/"1" flags, "x-version" strings and two sentinel
 * strings) into `Resources` text and store it in a string array, using the index constants at the
 * end of the class. Setters mostly return 0. Most getters return the stored text only after
 * `setUpdateValue(true)`, and many also require `setHECIDisabledState(true)`; otherwise they
 * return the unavailable text. A few setters also write numeric or bit-string codes to the `set`
 * object, and the wired and wireless network values are kept in two separate settings records.
 * `setAMTConnectionStatus` should run before `setRemoteAccess`, which reads the connection state
 * it stores.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using PrivacyUtilities;
using PrivacyIconClientGui.Properties;

namespace PrivacyIconClientGui
{
    /// <summary>
    /// Implements `IExtendedInfo` with one shared string array, so every setter and getter pair
    /// meets at the same slot index. A getter for a slot that was never set returns null unless it
    /// is gated or parses with a fallback.
    /// </summary>
    class ExtendedInfo : IExtendedInfo
    {
        /// <summary>
        /// Starts with the update flag false and the HECI flag at its default false, so gated
        /// getters report unavailable until both flags are raised.
        /// </summary>
        public ExtendedInfo()
        {
            // Receives the numeric and bit-string codes that `setTPMState`, `setSessionReport` and
            // `setAMTConfiguration` produce alongside their display text.
            set = new RegistryUserVariable();
            // All slots start null; only the slots named by the index constants are read or
            // written.
            m_dataInfo = new string[35];
            m_wirelessSettings = new Definition.LAN_SETTINGS();
            m_wiredSettings = new Definition.LAN_SETTINGS();
            m_eventHistory = new List<Definition.HistoryEvent>();
            m_isUpdated = false;
        }

        /// <summary>
        /// Stores the gate flag. True lets the getters that test `m_HECIEnables` return stored
        /// data; false makes them return the unavailable text regardless of what was set.
        /// </summary>
        public void setHECIDisabledState(Boolean HECIEnables)
        {
             m_HECIEnables=HECIEnables;
        }

        #region "Setting Methods for attributes"

        /// <summary>
        /// Stores both version strings as given. `getTPMVersion` and `getTCPSpecVersion` later
        /// check only the TCG entry for the "Not Available" sentinel.
        /// </summary>
        public int setTPMVersion(string TPMVersion, string TCGSpecVersion)
        {
            m_dataInfo[TPM_VERSION] = TPMVersion;
            m_dataInfo[TCG_VERSION] = TCGSpecVersion;
            return 0;
        }

        public int setDanburyState(string DanburyState)
        {
            m_dataInfo[DANBURY_STATE] = DanburyState;
            return 0;
        }

        public int setDanburySKU(string DanburyState)
        {
            m_dataInfo[DANBURY_SKU] = DanburyState;
            return 0;
        }

        public int setDanburyHDDStatus(string DanburyHDDStatus)
        {
            m_dataInfo[DANBURY_HDD_STATUS] = DanburyHDDStatus;
            return 0;
        }

        public int setAMTBasicSKU(string AMTBasicSKU)
        {
            m_dataInfo[AMT_BASIC_SKU] = AMTBasicSKU;
            return 0;
        }

        public int setAMTB43SKU(string AMTB43SKU)
        {
            m_dataInfo[AMT_B43_SKU] = AMTB43SKU;
            return 0;
        }

        /// <summary>
        /// Stores the enum's name, such as "AMT_NETWORK_CONNECTION_WIRED", so
        /// `getAMTNetworkConnectionType` can parse it back with `Enum.Parse`.
        /// </summary>
        public int setAMTNetworkConnectionType(Definition.EAMTConnectionType amtConnectionType)
        {
            m_dataInfo[AMT_ConnectionType] = amtConnectionType.ToString(); 
            return 0;
        }

        public int setCILARequestSubmitted(string CilaReqSubmitted)
        {
            m_dataInfo[CILA_REQUEST_SUBMITTED] = CilaReqSubmitted;
            return 0;
        }

        /// <summary>
        /// Returns the same flag as `checkIfUpdated`, which the getters use as their gate.
        /// </summary>
        public Boolean isUpdated()
        {
            return m_isUpdated;
        }

        /// <summary>
        /// Normalizes the input to "1" or "0". Only the exact string "1" is kept; "2", "true" and
        /// null all store "0".
        /// </summary>
        public int setTPMSKUState(string tpmSKU)
        {
            m_dataInfo[TPM_SKU_STATE] = (tpmSKU == "1") ?tpmSKU:"0";
            return 0;
        
        }
        public int setAMTSKUState(string amtSKU)
        {
             m_dataInfo[AMT_SKU_STATE] = (amtSKU == "1") ? amtSKU : "0";
            return 0;
        }

        /// <summary>
        /// Writes display text plus a code to `set.TPMState`: operational 0, failure 1, not
        /// detected 2, anything else 3. `getTPMStatus` compares the stored text with these same
        /// resources, so the two must stay in step.
        /// </summary>
        public int setTPMState(Definition.ETPMState TPMState)
        {
            switch (TPMState)
            {
                case Definition.ETPMState.TPM_OPERATIONAL:
                    m_dataInfo[TPM_STATE] = Resources.TPM_OPERATE;
                    set.TPMState = 0x00;
                    break;
                case Definition.ETPMState.TPM_FAILURE:
                    m_dataInfo[TPM_STATE] = Resources.TPM_FAIL;
                    set.TPMState = 0x01;
                    break;
                case Definition.ETPMState.TPM_NOT_DETECTED:
                    m_dataInfo[TPM_STATE] = Resources.TPM_NOT_DETECTED;
                    set.TPMState = 0x02;
                    break;
                default:
                    m_dataInfo[TPM_STATE] = Resources.INFORMATION_UNAVAILABLE;
                    set.TPMState = 0x03;
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Each flag chooses between a paired positive and negative resource. `getTPMStatus` joins
        /// these three entries when the state is operational.
        /// </summary>
        public int setTPMOperational(Boolean bActive, Boolean bOwned, Boolean bEnabled)
        {
            m_dataInfo[TPM_ACTIVATION] = bActive ? Resources.TPM_ACTIVE : Resources.TPM_NON_ACTIVE;
            m_dataInfo[TPM_ENABLEMEMNT] = bEnabled ? Resources.TPM_ENABLED : Resources.TPM_NOT_ENABLED;
            m_dataInfo[TPM_OWNERSHIP] = bOwned ? Resources.TPM_OWNED : Resources.TPM_NOT_OWNED;          
            return 0;
        }

        /// <summary>
        /// The stored reason appears in `getTPMStatus` only when the TPM state entry holds the
        /// failure text.
        /// </summary>
        public int setTPMFailure(Definition.ETPMFailReason TPMFailReason)
        {
            switch (TPMFailReason)
            {

                case Definition.ETPMFailReason.TPM_FAIL_FLASH_CORRUPT:
                    m_dataInfo[TPM_FAIL] = Resources.TPM_FLASH_CORRUPED;
                    break;
                case Definition.ETPMFailReason.TPM_FAIL_HW_FAILURE:
                    m_dataInfo[TPM_FAIL] = Resources.TPM_HW_FAIL;
                    break;
                case Definition.ETPMFailReason.TPM_FAIL_ME_RESET:
                    m_dataInfo[TPM_FAIL] = Resources.TPM_ME_RESET;
                    break;
                default:
                    m_dataInfo[TPM_FAIL] = Resources.TPM_UNKNOWN;
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Stores two views of the same state: localized text for display and, below, the raw enum
        /// name for `getAMT_EAMTState`.
        /// </summary>
        public int setAMTState(Definition.EAMTState AMTState)
        {            
            switch (AMTState)
            {
                case Definition.EAMTState.AMT_ENTERPRISE:
                    m_dataInfo[AMT_STATE] = Resources.AMT_STATE_ENTERPRISE;
                    break;
                case Definition.EAMTState.AMT_SMALL_BUSINESS:
                    m_dataInfo[AMT_STATE] = Resources.AMT_STATE_SMALLBUISNESS;
                    break;
                case Definition.EAMTState.AMT_AWAITINGPROVISIONING:
                    m_dataInfo[AMT_STATE] = Resources.AMT_STATE_AWAITING_PROVISIONING;
                    break;
                case Definition.EAMTState.AMT_UNPROVISIONED:
                    m_dataInfo[AMT_STATE] = Resources.AMT_STATE_UNPROVISIONED;
                    break;
                case Definition.EAMTState.AMT_DISABLED:
                    m_dataInfo[AMT_STATE] = Resources.AMT_STATE_DISABLED;
                    break;
                case Definition.EAMTState.AMT_NOT_DETECTED:
                    m_dataInfo[AMT_STATE] = Resources.AMT_NOT_DETECTED;
                    break;
                case Definition.EAMTState.AMT_REMOTE_ASSISTANCE:
                    m_dataInfo[AMT_STATE] = Resources.AMT_REMOTE_ASSISTANCE;
                    break;
                default:
                    m_dataInfo[AMT_STATE] = Resources.INFORMATION_UNAVAILABLE;
                    break;

            }
            // Stores the enum name, even for values that fell to the default branch, so
            // `getAMT_EAMTState` can parse it back.
            m_dataInfo[AMT_EAMTState]=AMTState.ToString();
            return 0;
        }

        /// <summary>
        /// Static pass-through that needs no instance and reads no cached data.
        /// </summary>
        public static Boolean IsApplicationEnable()
        {
            return MEStatusClient.IsApplicationEnable();
            
        }

        /// <summary>
        /// Compares the raw reason code against the two sentinel strings first, then against "0",
        /// "1" and "2". Any other code, such as "5", maps to the unknown-reset text. The reason
        /// must not be null, because `Equals` is called on it.
        /// </summary>
        public int setRebootReason(string reason)
        {
            if(reason.Equals(NotAvailable))
            {
                m_dataInfo[RESET_REASON] = Resources.NOT_AVAILABLE;
            }
            else if (reason.Equals(UNAVAILABLE_INFO))
                m_dataInfo[RESET_REASON] = Resources.INFORMATION_UNAVAILABLE;
            else if(reason.Equals("0"))
                m_dataInfo[RESET_REASON] = Resources.RESET_POWER_UP;
            else if(reason.Equals("1"))
                m_dataInfo[RESET_REASON] = Resources.RESET_FW_RESET;
            else if(reason.Equals("2"))
                m_dataInfo[RESET_REASON] = Resources.RESET_GLOBAL_SYSTEM;
            else
                m_dataInfo[RESET_REASON] = Resources.RESET_UNKNOWN;
            
            return 0;
        }

        /// <summary>
        /// Each argument is "true", "false", a sentinel or something else. `SOL` and `IDER`
        /// together also build a bit string for `set.RedirectionState`, with `SOL` first and `IDER`
        /// second.
        /// </summary>
        public int setSessionReport(string bSOL,string bIDER, string bSystemDefense)
        {
            // Collects one character per known `SOL`/`IDER` value. It stays empty if `SOL` is
            // neither "true" nor "false".
            string bitStore = string.Empty;
            if(bSOL.Equals("false"))
            {
                m_dataInfo[SOL_ACTIVATE] = Resources.SYSTEM_DEFENSE_NOT_ACTIVE;
                // Inserting at 0 into the empty string makes `SOL` the first character.
                bitStore = bitStore.Insert(0, "0");
            }else if(bSOL.Equals("true"))
            {
                m_dataInfo[SOL_ACTIVATE] = Resources.SYSTEM_DEFENSE_ACTIVATED;
                bitStore = bitStore.Insert(0, "1");
            }
            else if(bSOL.Equals(UNAVAILABLE_INFO))
                m_dataInfo[SOL_ACTIVATE] = Resources.INFORMATION_UNAVAILABLE;
            else
                m_dataInfo[SOL_ACTIVATE] = m_dataInfo[SOL_ACTIVATE] = Resources.NOT_AVAILABLE;

            if (bIDER.Equals("false"))
            {
                m_dataInfo[IDER_ACTIVATION] = Resources.SYSTEM_DEFENSE_NOT_ACTIVE;
                // The `IDER` bit is appended at position 1 only when a `SOL` bit exists. For
                // example, `SOL` "true" and `IDER` "false" give "10". If `SOL` is unavailable, no
                // `IDER` bit is recorded at all.
                if (bitStore.Length != 0)
                    bitStore = bitStore.Insert(1, "0");
            }
            else if (bIDER.Equals("true"))
            {
                m_dataInfo[IDER_ACTIVATION] = Resources.SYSTEM_DEFENSE_ACTIVATED;
                if (bitStore.Length != 0)
                    bitStore = bitStore.Insert(1, "1");
            }
            else if (bIDER.Equals(UNAVAILABLE_INFO))
                m_dataInfo[IDER_ACTIVATION] = Resources.INFORMATION_UNAVAILABLE;
            else
                m_dataInfo[IDER_ACTIVATION] = Resources.NOT_AVAILABLE;

            // `RedirectionState` is written only when at least the `SOL` bit is known. That can be
            // "1" or "0" alone when `IDER` is unknown, otherwise two characters. A previous value
            // is left untouched when nothing is known.
            if (bitStore.Length != 0)
            {
                set.RedirectionState = bitStore;
            }

            // `SDState` gets "0" or "1" only for the literal "false"/"true". The sentinel and
            // unrecognized values change only the display text.
            if(bSystemDefense.Equals("false"))
            {
                m_dataInfo[SYSTEM_DEFENSE] = Resources.SYSTEM_DEFENSE_NOT_ACTIVE;
                set.SDState = "0";
            }else if(bSystemDefense.Equals("true"))
            {
                m_dataInfo[SYSTEM_DEFENSE] = Resources.SYSTEM_DEFENSE_ACTIVATED;
                set.SDState = "1";
            }
            else if(bSystemDefense.Equals(UNAVAILABLE_INFO))
                m_dataInfo[SYSTEM_DEFENSE] = Resources.INFORMATION_UNAVAILABLE;
            else
                m_dataInfo[SYSTEM_DEFENSE] = Resources.NOT_AVAILABLE;
            return 0;

        }

        /// <summary>
        /// Any string other than the unavailable sentinel is stored verbatim as the version.
        /// </summary>
        public int setAMTVersion(string AMTVersion)
        {
            if(AMTVersion.Equals(UNAVAILABLE_INFO))
                m_dataInfo[AMT_VERSION] = Resources.INFORMATION_UNAVAILABLE;
            else
                m_dataInfo[AMT_VERSION] = AMTVersion;
            return 0;
        }

        /// <summary>
        /// Both sentinel strings collapse to the same unavailable text; any other policy string is
        /// stored as given.
        /// </summary>
        public int setAMTPowerPolicy(string powerPolicy)
        {
            if (powerPolicy.Equals(UNAVAILABLE_INFO)||powerPolicy.Equals(NotAvailable))
                m_dataInfo[POWER_POLICY] = Resources.INFORMATION_UNAVAILABLE;
            else
                m_dataInfo[POWER_POLICY] = powerPolicy;
            return 0;
        }

        public int setAMTLMSVersion(string NewLMSPath)
        {
            Regex ghosts = new Regex(@"\d\.\d\.\d\.\d");
            // A version that itself contains '-' produces more than two parts and is treated as
            // corrupt below.
            string[] str = NewLMSPath.Split('-');
            string status;
            string version;
            // With one part, only "2" is meaningful. "0", "1" or an empty input alone falls into
            // the data-corrupt text.
            if (str.Length != 2)
            {
                if (str.Length == 1 && str[0] == "2")
                {
                    m_dataInfo[LMS_VERSION] = Resources.LMS_UNINSTALLED;
                    
                }
                else
                {
                    m_dataInfo[LMS_VERSION] = Resources.DATA_CORRUPT;
                    
                }
                return 0;
            }
            // The version part is checked before the status part, so a bad version reports corrupt
            // even if the status digit is valid.
            if (str[1].Equals(UNAVAILABLE_INFO))
            {
                version=Resources.INFORMATION_UNAVAILABLE;
            }
            else if(ghosts.IsMatch(str[1]))
            {
                version =str[1];
            }
            else
            {
                m_dataInfo[LMS_VERSION] = Resources.DATA_CORRUPT;
                return 0;
            }
            // Status digits map as follows: "0" disabled, "1" enabled, "3" unknown. "2" with a
            // version attached, or any other digit, is corrupt.
            if (str[0] == "0")
                status = Resources.LMS_DISABLED;
            else if (str[0] == "1")
                status = Resources.LMS_ENABLED;
            else if (str[0] == "3")
                status = Resources.LMS_STATUS_UNKNOWN;
            else
            {
                m_dataInfo[LMS_VERSION] = Resources.DATA_CORRUPT;
                return 0;
            }
            // Example: "0-Information unavailable" becomes "<disabled text> (<unavailable text>)".
            m_dataInfo[LMS_VERSION] = string.Concat(status, " (", version, ")");
            return 0;
        }

        /// <summary>
        /// Same "status-version" format and checks as `setAMTLMSVersion`. It uses the HECI
        /// enabled/disabled texts but shares the LMS uninstalled and unknown-status texts.
        /// </summary>
        public int setAMTHECIVersion(string NewHECIPath)
        {
            Regex ghosts = new Regex(@"\d\.\d\.\d\.\d");
            string[] str = NewHECIPath.Split('-');
            string status;
            string version;
            if (str.Length != 2)
            {
                if (str.Length == 1 && str[0] == "2")
                {
                    m_dataInfo[HECI_VERSION] = Resources.LMS_UNINSTALLED;
                }
                else
                {
                    m_dataInfo[HECI_VERSION] = Resources.DATA_CORRUPT;
                }
                return 0;
            }
            if (str[1].Equals(UNAVAILABLE_INFO))
            {
                version = Resources.INFORMATION_UNAVAILABLE;
            }
            else if(ghosts.IsMatch(str[1]))
            {
                version = str[1];
            }
            else
            {
                m_dataInfo[HECI_VERSION] = Resources.DATA_CORRUPT;
                return 0;
            }
            if (str[0] == "0")
                status = Resources.HECI_DISABLED;
            else if (str[0] == "1")
                status = Resources.HECI_ENABLED;
            else if(str[0]=="3")
                status = Resources.LMS_STATUS_UNKNOWN;
            else
            {
                m_dataInfo[HECI_VERSION] = Resources.DATA_CORRUPT;
                return 0;
            }
            m_dataInfo[HECI_VERSION] = string.Concat(status, " (", version, ")");                   
            return 0;
        }

        /// <summary>
        /// Both the explicit unavailable enum member and any unlisted value produce text. The
        /// unlisted case uses the not-available text rather than the unavailable one.
        /// </summary>
        public int setAMTWebUIState(Definition.EAMTWebUIState AMTWebUIState)
        {           
            switch (AMTWebUIState)
            {
                case Definition.EAMTWebUIState.AMT_WEB_UI_ENABLED_TLS:
                    m_dataInfo[WEB_UI_STATE] = Resources.WEBUI_ENABLED_TLS;
                    break;
                case Definition.EAMTWebUIState.AMT_WEB_UI_ENABLED_NOT_TLS:
                    m_dataInfo[WEB_UI_STATE] = Resources.WEBUI_ENABLED;
                    break;
                case Definition.EAMTWebUIState.AMT_WEB_UI_DISABLED:
                    m_dataInfo[WEB_UI_STATE] = Resources.WEBUI_DISABLED;
                    break;
                case Definition.EAMTWebUIState.UNAVAILABLE_INFO:
                    m_dataInfo[WEB_UI_STATE] = Resources.INFORMATION_UNAVAILABLE;
                    break;
                default:
                    m_dataInfo[WEB_UI_STATE] = Resources.NOT_AVAILABLE;
                    break;

            }           
            return 0;
        }

        /// <summary>
        /// Writes display text plus `set.AMTConfiguredState`: post-provisioned 0, in-provisioning
        /// 1, pre-provisioned 2, other 3, disabled 4. In- and pre-provisioned share the
        /// unconfigured text but keep distinct codes.
        /// </summary>
        public int setAMTConfiguration(Definition.EAMTConfiguration AMTConfiguration)
        {
            switch (AMTConfiguration)
            {
                case Definition.EAMTConfiguration.POST_PROVISIONED:
                    m_dataInfo[AMT_CONFIGURATION] = Resources.CONFIGURED;
                    set.AMTConfiguredState = 0x00;
                    break;
                case Definition.EAMTConfiguration.AMT_DISABLED:
                    m_dataInfo[AMT_CONFIGURATION] = Resources.DISABLED;
                    set.AMTConfiguredState = 0x04;
                    break;
                case Definition.EAMTConfiguration.IN_PROVISIONED:
                    m_dataInfo[AMT_CONFIGURATION] = Resources.UNCONFIGURED;
                    set.AMTConfiguredState = 0x01;
                    break;
                case Definition.EAMTConfiguration.PRE_PROVISIONED:
                    m_dataInfo[AMT_CONFIGURATION] = Resources.UNCONFIGURED;
                    set.AMTConfiguredState = 0x02;
                    break;
                default:
                    m_dataInfo[AMT_CONFIGURATION] = Resources.NOT_DETECTED;
                    set.AMTConfiguredState = 0x03;
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Translates each raw field of `networkStatus` into display text for either the wired
        /// record or the wireless record. Every field read must be non-null, because `Equals` is
        /// called on it.
        /// </summary>
        public int setAMTNetworkStatus(Definition.EAMTInterfaceIndex AMTInterface, Definition.LAN_SETTINGS networkStatus)
        {
            string str;
            // Any interface value other than wired is treated as wireless.
            if(AMTInterface==Definition.EAMTInterfaceIndex.AMT_WIRED)
            {
                str = networkStatus.DhcpEnabled;

                if (str.Equals(NotAvailable))
                {
                     str = Resources.NOT_AVAILABLE;
                }
                else if (str.Equals(UNAVAILABLE_INFO))
                {
                    str = Resources.INFORMATION_UNAVAILABLE;
                }
                else
                {
                    // Only "0" means static addressing; any other value, such as "1", shows as
                    // DHCP.
                    str = str.Equals("0") ? Resources.STATIC : Resources.DHCP;
                }

                m_wiredSettings.DhcpEnabled = str;
                
                // An address that is not a sentinel is stored unchanged.
                str = networkStatus.Ipv4Address;
                if (str.Equals(NotAvailable))
                {
                    str = Resources.NOT_AVAILABLE;
                }
                else if (str.Equals(UNAVAILABLE_INFO))
                {
                    str = Resources.INFORMATION_UNAVAILABLE;
                }
                m_wiredSettings.Ipv4Address = str;

                str = networkStatus.LinkStatus;
                if (str.Equals(NotAvailable))
                {
                    str = Resources.NOT_AVAILABLE;
                }
                else if (str.Equals(UNAVAILABLE_INFO))
                {
                    str = Resources.INFORMATION_UNAVAILABLE;
                }
                else
                {
                    str = str.Equals("0") ? Resources.LINK_DOWN : Resources.LINK_UP;
                }
                m_wiredSettings.LinkStatus = str;
                str = networkStatus.MacAddress;
                if (str.Equals(NotAvailable))
                {
                    str = Resources.NOT_AVAILABLE;
                }
                else if (str.Equals(UNAVAILABLE_INFO))
                {
                    str = Resources.INFORMATION_UNAVAILABLE;
                }
                else
                {
                    // Example: "00:aa:1b:…" becomes "00:AA:1B:…".
                    str = str.ToUpperInvariant();
                }
                m_wiredSettings.MacAddress = str;
               
            }
            else
            {
                // The wired branch never fills `DhcpIpMode` or `Enabled`; only this wireless
                // branch does.
                str = networkStatus.DhcpEnabled;
                if (str.Equals(NotAvailable))
                {
                    str = Resources.NOT_AVAILABLE;
                }
                else if (str.Equals(UNAVAILABLE_INFO))
                {
                   str = Resources.INFORMATION_UNAVAILABLE;
                }
                else
                {
                    str = str.Equals("0") ? Resources.STATIC : Resources.DHCP;
                }

                m_wirelessSettings.DhcpEnabled = str;
               

                str = networkStatus.Ipv4Address;
                if (str.Equals(NotAvailable))
                {
                    str = Resources.NOT_AVAILABLE;
                }
                else if (str.Equals(UNAVAILABLE_INFO))
                {
                    str = Resources.INFORMATION_UNAVAILABLE;
                }
                m_wirelessSettings.Ipv4Address = str;

                str = networkStatus.LinkStatus;
                if (str.Equals(NotAvailable))
                {
                    str = Resources.NOT_AVAILABLE;
                }
                else if (str.Equals(UNAVAILABLE_INFO))
                {
                    str = Resources.INFORMATION_UNAVAILABLE;
                }
                else
                {
                    str = str.Equals("0") ? Resources.LINK_DOWN : Resources.LINK_UP;
                }
                m_wirelessSettings.LinkStatus = str;
                str = networkStatus.MacAddress;
                if (str.Equals(NotAvailable))
                {
                    str = Resources.NOT_AVAILABLE;
                }
                else if (str.Equals(UNAVAILABLE_INFO))
                {
                    str = Resources.INFORMATION_UNAVAILABLE;
                }
                else
                {
                    str = str.ToUpperInvariant();
                }
                 m_wirelessSettings.MacAddress = str;

                 // Here "1" means active and any other non-sentinel value means passive. This is
                 // the reverse of the DHCP-enabled test, which keys on "0".
                 str = networkStatus.DhcpIpMode;
                if (str.Equals(NotAvailable))
                {
                    str = Resources.NOT_AVAILABLE;
                }
                else if (str.Equals(UNAVAILABLE_INFO))
                {
                    str = Resources.INFORMATION_UNAVAILABLE;
                }
                else
                {
                    str = str.Equals("1") ? Resources.DHCP_ACTIVE : Resources.DHCP_PASSIVE;
                }
                m_wirelessSettings.DhcpIpMode = str;
                // "0" shows as wireless disabled, and any other non-sentinel value as enabled.
                // Sentinels map to their usual texts.
                str = networkStatus.Enabled;
                if (str.Equals(NotAvailable))
                {
                    str = Resources.NOT_AVAILABLE;
                }
                else if (str.Equals(UNAVAILABLE_INFO))
                {
                    str = Resources.INFORMATION_UNAVAILABLE;
                }
                else
                {
                    str = str.Equals("0") ? Resources.WIRELESS_DISABLED : Resources.WIRELESS_ENABLED;
                    m_wirelessSettings.Enabled =str;

                }
                m_wirelessSettings.Enabled = str;
                // Copies the application setting's bool as text, such as "True", so
                // `getShowWirelessInfo` can parse it. It is refreshed only when wireless status is
                // set.
                m_dataInfo[ShowWirelessInfo] = Settings.Default.ShowWirelessInfo.ToString();
                

                
            }

            return 0;
        }
        
        /// <summary>
        /// Keeps the caller's list reference, so later changes to that list are visible through
        /// both history accessors.
        /// </summary>
        public int setEventHistory(List<Definition.HistoryEvent> eventList)
        {
            m_eventHistory = eventList;
            return 0;
        }

        /// <summary>
        /// Raises or lowers the gate that almost every string getter checks through
        /// `checkIfUpdated`.
        /// </summary>
        public int setUpdateValue(Boolean updated)
        {
            m_isUpdated = updated;
            return 0;

        }

        /// <summary>
        /// The connected case also depends on the connection type and on the connection-state slot
        /// stored earlier by `setAMTConnectionStatus`.
        /// </summary>
        public int setRemoteAccess(Definition.ERemoteAccessStatus RemoteAccessStatus, Definition.EAMTConnectionType connectionType)
        {
            switch (RemoteAccessStatus)
            {
                case Definition.ERemoteAccessStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTED:
                     // Local is reported only for a wired connection whose stored state is exactly
                     // "1". Wireless, state "0", the unavailable text, or a slot never set (null)
                     // all give remote.
                     if ((connectionType == Definition.EAMTConnectionType.AMT_NETWORK_CONNECTION_WIRED)&&m_dataInfo[AMT_CONNECTION_STATE]=="1")
                         m_dataInfo[REMOTE_ACCESS] = Resources.REMOTE_ACCESS_LOCAL;
                     else
                         m_dataInfo[REMOTE_ACCESS] = Resources.REMOTE_ACCESS_REMOTE;
                    break;
                case Definition.ERemoteAccessStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTING:
                    m_dataInfo[REMOTE_ACCESS] = Resources.REMOTE_ACCESS_CONNECTING;
                    break;
                case Definition.ERemoteAccessStatus.REMOTE_ACCESS_CONNECTION_STATUS_NOT_CONNECTED:
                    m_dataInfo[REMOTE_ACCESS] = Resources.REMOTE_ACCESS_DISCONNECTED;
                    break;
                case Definition.ERemoteAccessStatus.INFORMATION_UNAVAILABLE:
                    m_dataInfo[REMOTE_ACCESS] = Resources.INFORMATION_UNAVAILABLE;
                    break;
                default:
                    m_dataInfo[REMOTE_ACCESS] = Resources.NOT_AVAILABLE;
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Keeps the raw "0" or "1" so `setRemoteAccess` can compare it. Anything else is replaced
        /// by the unavailable text, which never equals "1".
        /// </summary>
        public int setAMTConnectionStatus(string connectionStatus)
        {
            if((connectionStatus == "0")||connectionStatus == "1")
                m_dataInfo[AMT_CONNECTION_STATE] = connectionStatus;
            else
                m_dataInfo[AMT_CONNECTION_STATE] = Resources.INFORMATION_UNAVAILABLE;
            return 0;
        }

       #endregion
       #region "Getting Methods"

        /// <summary>
        /// The sentinel check looks at the TCG entry rather than the TPM entry, so a "Not
        /// Available" TCG version hides both versions.
        /// </summary>
        public string getTPMVersion()
        {
            if (!checkIfUpdated()||m_dataInfo[TCG_VERSION]==NotAvailable)
            return Resources.INFORMATION_UNAVAILABLE;
            return m_dataInfo[TPM_VERSION];
        }
        public string getTPMState()
        {
            if (!checkIfUpdated())
                return Resources.INFORMATION_UNAVAILABLE;
            return m_dataInfo[TPM_STATE];
        }
        public string getDanburySKU()
        {
            if (!checkIfUpdated())
                return Resources.INFORMATION_UNAVAILABLE;
            return m_dataInfo[DANBURY_SKU];
        }
        /// <summary>
        /// Returns display text and also writes the parsed enum to `DanState`. When the update flag
        /// is down, `DanState` is set to not-available. When parsing throws, `DanState` keeps the
        /// caller's value.
        /// </summary>
        public string getDanburyState(ref Definition.EDanburyState DanState)
        {
            try
            {
                if (!checkIfUpdated())
                {
                    DanState = Definition.EDanburyState.DANBURY_NOT_AVAIL;
                    return Resources.INFORMATION_UNAVAILABLE;
                }
                // `Enum.Parse` accepts either a member name or a number string. A slot that was
                // never set (null) or an unknown name throws and ends in the catch. Enabled,
                // owner-assigned and activated all display as enabled.
                DanState = (Definition.EDanburyState)Enum.Parse(typeof(Definition.EDanburyState), m_dataInfo[DANBURY_STATE].ToString());                
                switch (DanState)
                {
                    case Definition.EDanburyState.DANBURY_DISABLE:
                        return Resources.DISABLED;

                    case Definition.EDanburyState.DANBURY_ENABLE:
                        return Resources.ENABLED;

                    case Definition.EDanburyState.DANBURY_OWNER_ASSIGNED:
                        return Resources.ENABLED;

                    case Definition.EDanburyState.DANBURY_STATE_ACTIVATED:
                        return Resources.ENABLED;

                    case Definition.EDanburyState.DANBURY_NOT_AVAIL:
                        return Resources.INFORMATION_UNAVAILABLE;

                    default:
                        return Resources.INFORMATION_UNAVAILABLE;
                }
            }
            catch(Exception)
            {
                return Resources.INFORMATION_UNAVAILABLE;
            }
        }

        public string getDanburyHDDState()
        {
            if (!checkIfUpdated())
                return Resources.INFORMATION_UNAVAILABLE;
            return m_dataInfo[DANBURY_HDD_STATUS];
        }

        /// <summary>
        /// Not gated by the update flag. Before the first wireless status call the slot is null,
        /// `Boolean.Parse` throws, and the method defaults to true.
        /// </summary>
        public Boolean getShowWirelessInfo()
        {
            try
            {
                return Boolean.Parse(m_dataInfo[ShowWirelessInfo]);
            }
            catch(Exception)
            {
                return true;
            }
        }

        public string getTPMOwnership()
        {
            if (!checkIfUpdated())
                return Resources.INFORMATION_UNAVAILABLE;
            return m_dataInfo[TPM_OWNERSHIP];
        }

        public string getTPMActivation()
        {
            if (!checkIfUpdated())
                return Resources.INFORMATION_UNAVAILABLE;
            return m_dataInfo[TPM_ACTIVATION];
        }

        public string getTPMEnablement()
        {
            if (!checkIfUpdated())
                return Resources.INFORMATION_UNAVAILABLE;
            return m_dataInfo[TPM_ENABLEMEMNT];
        }

        public string getTPMFailure()
        {
            if (!checkIfUpdated())
                return Resources.INFORMATION_UNAVAILABLE;
            return m_dataInfo[TPM_FAIL];
        }

        /// <summary>
        /// Uses the same "Not Available" check on the TCG entry as `getTPMVersion`.
        /// </summary>
        public string getTCPSpecVersion()
        {
            if (!checkIfUpdated()||m_dataInfo[TCG_VERSION]==NotAvailable)
                return Resources.INFORMATION_UNAVAILABLE;
            return m_dataInfo[TCG_VERSION];
        }                    

        /// <summary>
        /// This and the other getters that also test `m_HECIEnables` return unavailable text while
        /// the HECI flag is false, even after an update.
        /// </summary>
        public string getAMTVersion()
        {
            if (!checkIfUpdated() || !m_HECIEnables)
                return Resources.INFORMATION_UNAVAILABLE;
            return m_dataInfo[AMT_VERSION];
        }

        public string getAMTPowerPolicy()
        {
            if (!checkIfUpdated() || m_dataInfo[POWER_POLICY].Equals(NotAvailable) || !m_HECIEnables)
                return Resources.INFORMATION_UNAVAILABLE;
            return m_dataInfo[POWER_POLICY];
        }   

        public string getAMTLMSVersion()
        {
            if (!checkIfUpdated())
                return Resources.INFORMATION_UNAVAILABLE;
            return m_dataInfo[LMS_VERSION];
        }

        public string getAMTHECIVersion()
        {
            if (!checkIfUpdated())
                return Resources.INFORMATION_UNAVAILABLE;
            return m_dataInfo[HECI_VERSION];
        }

        public string getAMTWebUIState()
        {
            if (!checkIfUpdated() || !m_HECIEnables)
                return Resources.INFORMATION_UNAVAILABLE;
            return m_dataInfo[WEB_UI_STATE];

        }

        public string getAMTState()
        {
            if (!checkIfUpdated() || !m_HECIEnables)
                return Resources.INFORMATION_UNAVAILABLE;
            return m_dataInfo[AMT_STATE];
        }

        /// <summary>
        /// Not gated. It falls back to disabled when the enum name was never stored or does not
        /// parse.
        /// </summary>
        public Definition.EAMTState getAMT_EAMTState()
        {
            Definition.EAMTState eamtState = Definition.EAMTState.AMT_DISABLED;
            try
            {
                eamtState = (Definition.EAMTState)Enum.Parse(typeof(Definition.EAMTState), m_dataInfo[AMT_EAMTState]);
            }
            catch(Exception)
            {}
            return eamtState;
        }


        public string getRebootReason()
        {
            if (!checkIfUpdated()||!m_HECIEnables)
                return Resources.INFORMATION_UNAVAILABLE;
            return m_dataInfo[RESET_REASON];
        }

        public string getSOLstate()
        {
            if (!checkIfUpdated() || !m_HECIEnables)
                return Resources.INFORMATION_UNAVAILABLE;
            return m_dataInfo[SOL_ACTIVATE];
        }

        public string getIDERstate()
        {
            if (!checkIfUpdated() || !m_HECIEnables)
                return Resources.INFORMATION_UNAVAILABLE;
            return m_dataInfo[IDER_ACTIVATION];
        }

        public string getSystemDefenseState()
        {
            if (!checkIfUpdated()||!m_HECIEnables)
                return Resources.INFORMATION_UNAVAILABLE;
            return m_dataInfo[SYSTEM_DEFENSE];
        }

        public string getCILARequestSubmitted()
        {
            if (!checkIfUpdated() || !m_HECIEnables)
                return Resources.INFORMATION_UNAVAILABLE;
            return m_dataInfo[CILA_REQUEST_SUBMITTED];
        }

        public string getAMTConfiguration()
        {
            if (!checkIfUpdated() || !m_HECIEnables)
                return Resources.INFORMATION_UNAVAILABLE;
            return m_dataInfo[AMT_CONFIGURATION];
        }

        /// <summary>
        /// Builds a composite string. When operational: "&lt;state&gt; - &lt;activation&gt; ;
        /// &lt;ownership&gt; ; &lt;enablement&gt;". When failed: "&lt;state&gt; - &lt;reason&gt;".
        /// Any other state returns just the state text.
        /// </summary>
        public string getTPMStatus()
        {
            if (!checkIfUpdated())
                return Resources.INFORMATION_UNAVAILABLE;
            string TPMDetails = m_dataInfo[TPM_STATE];
            // The comparison uses the localized text that `setTPMState` stored, not the enum
            // value.
            if (m_dataInfo[TPM_STATE] == Resources.TPM_OPERATE)
            {
                TPMDetails = TPMDetails + " - " + m_dataInfo[TPM_ACTIVATION] + " ; " 
                                                + m_dataInfo[TPM_OWNERSHIP] + " ; " 
                                                + m_dataInfo[TPM_ENABLEMEMNT];
            }
            else if (m_dataInfo[TPM_STATE] == Resources.TPM_FAIL)
            {
                TPMDetails = TPMDetails + " - " + m_dataInfo[TPM_FAIL];
            }
            return TPMDetails;
        }

        /// <summary>
        /// Returns the wired or wireless record filled by `setAMTNetworkStatus`, or a fresh record
        /// with all six fields set to unavailable text when gated.
        /// </summary>
        public Definition.LAN_SETTINGS getAMTNetworkStatus(Definition.EAMTInterfaceIndex AMTInterface)
        {
            if (!checkIfUpdated() || !m_HECIEnables)
            {
                Definition.LAN_SETTINGS noData = new Definition.LAN_SETTINGS();
                noData.DhcpEnabled = Resources.INFORMATION_UNAVAILABLE;
                noData.DhcpIpMode = Resources.INFORMATION_UNAVAILABLE;
                noData.Enabled = Resources.INFORMATION_UNAVAILABLE;
                noData.Ipv4Address = Resources.INFORMATION_UNAVAILABLE;
                noData.LinkStatus = Resources.INFORMATION_UNAVAILABLE;
                noData.MacAddress = Resources.INFORMATION_UNAVAILABLE;
                return noData;
            }
            // Any value other than wired returns the wireless record, mirroring the setter.
            if (AMTInterface == Definition.EAMTInterfaceIndex.AMT_WIRED)            
                return m_wiredSettings;            
            else
                return m_wirelessSettings;
        }

        /// <summary>
        /// Not gated; it returns whatever list `setEventHistory` last stored.
        /// </summary>
        public List<Definition.HistoryEvent> getEventHistory()
        {
           return m_eventHistory;
        }

        /// <summary>
        /// Non-sentinel UUIDs are upper-cased, so "a1b2-…" is stored as "A1B2-…". A null UUID
        /// throws at `Equals`.
        /// </summary>
        public int setSystemUUID(string UUID)
        {
            if(UUID.Equals(UNAVAILABLE_INFO))
                m_dataInfo[SYSTEM_UUID] = Resources.INFORMATION_UNAVAILABLE;
            else 
                m_dataInfo[SYSTEM_UUID] = UUID.ToUpperInvariant();
            return 0;
        }

        public string getSystemUUID()
        {
            if (!checkIfUpdated())
                return Resources.INFORMATION_UNAVAILABLE;
            return m_dataInfo[SYSTEM_UUID];
        }

        /// <summary>
        /// Returns the text chosen by `setRemoteAccess`, and is gated by both flags.
        /// </summary>
        public string getRemoteAccess()
        {
            if (!checkIfUpdated() || !m_HECIEnables)
                return Resources.INFORMATION_UNAVAILABLE;
            return m_dataInfo[REMOTE_ACCESS];
        }

        public string getAMTConnectionStatus()
        {
            if (!checkIfUpdated() || !m_HECIEnables)
                return Resources.INFORMATION_UNAVAILABLE;
            return m_dataInfo[AMT_CONNECTION_STATE];
        }
        #region Gettings SKUs ....

        /// <summary>
        /// The SKU getters skip both gates and return null if the matching setter has not run.
        /// </summary>
        public string getAMTSKUState()
        {
            return m_dataInfo[AMT_SKU_STATE];
        
        }
        public string getTPMSKUState()
        {
            return m_dataInfo[TPM_SKU_STATE];

        }
        #endregion

        /// <summary>
        /// Returns the stored string as given; it is not gated.
        /// </summary>
        public string getAMTBasicSKU()
        {
            return m_dataInfo[AMT_BASIC_SKU];
        }

        public string getAMTB43SKU()
        {
            return m_dataInfo[AMT_B43_SKU];
        }


        /// <summary>
        /// A slot that was never set returns unknown. Otherwise it parses the enum name written by
        /// `setAMTNetworkConnectionType`, which throws if the stored text is not a member name or
        /// number.
        /// </summary>
        public Definition.EAMTConnectionType getAMTNetworkConnectionType()
        {
            // Guards the only case where `Enum.Parse` would get null.
            if (m_dataInfo[AMT_ConnectionType] == null)
                return Definition.EAMTConnectionType.AMT_NETWORK_CONNECTION_UNKNOWN;
            return (Definition.EAMTConnectionType)Enum.Parse(typeof(Definition.EAMTConnectionType), m_dataInfo[AMT_ConnectionType]);

        }

        

#endregion

      
        /// <summary>
        /// Property form of `getEventHistory`; it returns the same stored list reference.
        /// </summary>
        public List<Definition.HistoryEvent> EventHistory
        {
            get
            {
                return m_eventHistory;
            }
        }

        #region Other Methods        
        /// <summary>
        /// Single gate read by the getters; it is changed only through `setUpdateValue`.
        /// </summary>
        public Boolean checkIfUpdated()
        {
            return m_isUpdated;

        }

        #endregion

        #region Class Members

        /// <summary>
        /// Raw sentinel that callers pass in place of data. Setters compare inputs with it and
        /// replace it with the localized unavailable text.
        /// </summary>
        protected const string UNAVAILABLE_INFO = "Information unavailable";
        protected const string HECI_DISABLED_DATA = "Disabled";
        /// <summary>
        /// Second raw sentinel. Most setters map it to the not-available text, but the power-policy
        /// setter maps it to the unavailable text.
        /// </summary>
        private const string NotAvailable = "Not Available";

        /*Attributes*/
        private static int TPM_VERSION = 0;
        /// <summary>
        /// Slot indexes into `m_dataInfo`. Each setter/getter pair must use the same constant, and
        /// every value must stay below the array length set in the constructor.
        /// </summary>
        private static int TCG_VERSION = 1;
        private static int TPM_STATE = 2;
        private static int TPM_ACTIVATION = 3;
        private static int TPM_OWNERSHIP = 4;
        private static int TPM_ENABLEMEMNT = 5;
        private static int TPM_FAIL = 6;
        private static int AMT_STATE = 7;
        private static int RESET_REASON = 8;
        private static int SOL_ACTIVATE = 9;
        private static int IDER_ACTIVATION = 10;
        private static int SYSTEM_DEFENSE = 11;
        private static int AMT_VERSION = 12;
        private static int POWER_POLICY = 13;
        private static int LMS_VERSION = 14;

        private static int HECI_VERSION = 15;
        private static int WEB_UI_STATE = 16;
        private static int AMT_CONFIGURATION = 17;
        private static int SYSTEM_UUID = 18;
        private static int REMOTE_ACCESS = 19;
        private static int AMT_SKU_STATE=20;
        private static int TPM_SKU_STATE=21;
        private static int AMT_CONNECTION_STATE = 22;
        private static int DANBURY_STATE=23;
        private static int AMT_BASIC_SKU=24;
        private static int ShowWirelessInfo=25;
        private static int AMT_EAMTState=26;
        private static int AMT_ConnectionType = 27;
        private static int CILA_REQUEST_SUBMITTED = 28;
        private static int AMT_B43_SKU=29;
        private static int DANBURY_HDD_STATUS=30;
        private static int DANBURY_SKU=31;
         
        /// <summary>
        /// Holds the display text, or raw codes for the SKU, connection-state, enum-name and
        /// wireless-flag slots, indexed by the constants above.
        /// </summary>
        private string[] m_dataInfo;

        /// <summary>
        /// False until `setUpdateValue(true)`; while false, gated getters return unavailable text.
        /// </summary>
        private Boolean m_isUpdated;
        /// <summary>
        /// Second gate for the getters that also test it; it is set only by `setHECIDisabledState`.
        /// </summary>
        private Boolean m_HECIEnables;
        /// <summary>
        /// Replaced wholesale by `setEventHistory`; it starts as an empty list.
        /// </summary>
        private List<Definition.HistoryEvent> m_eventHistory;
        /// <summary>
        /// Filled only by the non-wired branch of `setAMTNetworkStatus`, including the DHCP mode
        /// and enabled fields.
        /// </summary>
        private Definition.LAN_SETTINGS m_wirelessSettings;
        private Definition.LAN_SETTINGS m_wiredSettings;
        /// <summary>
        /// Receives the codes written alongside display text by the TPM-state, session-report and
        /// configuration setters.
        /// </summary>
        private RegistryUserVariable set;
        #endregion

    }

}
