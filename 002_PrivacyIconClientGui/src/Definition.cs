/*
 * Defines the data holders and numbered enums for TPM, AMT, Danbury, network and notification
 * state, plus HistoryEvent, which turns one dash-separated history record into display strings.
 * HistoryEvent's constructor reads the leading event code, checks the field count for that code,
 * and converts the trailing seconds value to a local time string. It then chooses the AMT label
 * from two SKU flags and maps the event code to localized resource text. Records with the wrong
 * number of fields are left only partly filled rather than rejected. The enums mix explicit and
 * implicit numbering, so member order matters where values are not written out.
 */
using System;

namespace PrivacyIconClientGui
{
    public class Definition
    {
        /// <summary>
        /// Holds the four parts of a version number as plain integers, with no parsing or
        /// formatting of its own.
        /// </summary>
        public class HECI_VERSION
        {
            public int major;
            public int minor;
            public int hotfix;
            public int build;
        }

        /// <summary>
        /// Every member is a string, including flag-like ones such as Enabled and DhcpEnabled, so
        /// any test on them is a text comparison, not a boolean check.
        /// </summary>
        public class LAN_SETTINGS
        {
            public string Enabled;
            public string Ipv4Address;
            public string DhcpEnabled;
            public string DhcpIpMode;
            public string LinkStatus;
            public string MacAddress;
        }

        /// <summary>
        /// Holds one tray notification. QueEventListener shows title as the balloon title and
        /// compares data against fixed resource messages to decide whether to change the tray icon.
        /// </summary>
        public class NotificationBalloonData
        {
            public string title;
            public string data;
        }

        public enum ETPMState
        {
            TPM_OPERATIONAL = 0,
            TPM_FAILURE = 1,
            TPM_NOT_DETECTED = 2,
            NOT_AVAILABLE = 3
        }

        public enum ETPMFailReason
        {
            TPM_FAIL_ME_RESET = 0,
            TPM_FAIL_HW_FAILURE = 1,
            TPM_FAIL_FLASH_CORRUPT = 2,
            TPM_FAIL_UNKNOWN = 3,
            TPM_OPERATE = 4,
        }

        /// <summary>
        /// The values are not contiguous: 3 is skipped and DANBURY_NOT_AVAIL stands apart at 101,
        /// so code must not treat these as a dense range or use them as array indexes.
        /// </summary>
        public enum EDanburyState
        {
            DANBURY_DISABLE = 0,
            DANBURY_ENABLE = 1,
            DANBURY_OWNER_ASSIGNED = 2,
            DANBURY_STATE_ACTIVATED = 4,
            DANBURY_NOT_AVAIL = 101
        }

        /// <summary>
        /// No explicit values, so the members number 0 through 5 in declaration order; reordering
        /// or inserting a member changes the stored numbers.
        /// </summary>
        public enum DanburyCfgState
        {
            DHCI_CFG_NOT_CONFIGURED,
            DHCI_CFG_INELIGIBLE,
            DHCI_CFG_CONFIGURED,
            DHCI_CFG_PASS_THROUGH,
            DHCI_CFG_READY_FOR_IMPORT,
            DHCI_CFG_PRECONFIGURED
        };

        /// <summary>
        /// The first five members take 0 through 4 implicitly, while NotAvailable is fixed at 9,
        /// leaving a gap between them.
        /// </summary>
        public enum DanburyOpState
        {
            DHCI_OP_DEVICE_BOUND,
            DHCI_OP_ENABLE_IN_PROGRESS,
            DHCI_OP_DEVICE_READY,
            DHCI_OP_DISABLE_IN_PROGRESS,
            DHCI_OP_MIGRATION_IN_PROGRESS,
            NotAvailable = 9
        };

        /// <summary>
        /// Only the first member is given a value and the rest count up from it, so
        /// AMT_REMOTE_ASSISTANCE is 7; inserting a member shifts every later value.
        /// </summary>
        public enum EAMTState
        {
            AMT_ENTERPRISE = 0,
            AMT_SMALL_BUSINESS,
            AMT_AWAITINGPROVISIONING,
            AMT_UNPROVISIONED,
            AMT_DISABLED,
            AMT_NOT_DETECTED,
            INFORMATION_UNAVAILABLE,
            AMT_REMOTE_ASSISTANCE
        }

        public enum EAMTWebUIState
        {
            AMT_WEB_UI_ENABLED_TLS = 0,
            AMT_WEB_UI_ENABLED_NOT_TLS = 1,
            AMT_WEB_UI_DISABLED = 2,
            UNAVAILABLE_INFO = 3,
            NOT_AVAILABLE = 4,
        }
    
        public enum EAMTConnectionType
        {
            AMT_NETWORK_CONNECTION_DIRECT = 0,
            AMT_NETWORK_CONNECTION_VPN = 1,
            AMT_NETWORK_CONNECTION_OUTSIDE_ENTERPRISE = 2,
            AMT_NETWORK_CONNECTION_UNKNOWN = 3
        }
        
        public enum EAMTInterfaceIndex
        {
            INT_WIRED = 0,
            INT_WIRELESS = 1
        }

        public enum EAMTConfiguration
        {
            POST_PROVISIONED = 0,
            IN_PROVISIONED = 1,
            PRE_PROVISIONED = 2,
            AMT_NOT_DETECTED = 3,
            AMT_DISABLED = 4
        }

        public enum ERemoteAccessStatus
        {
            REMOTE_ACCESS_CONNECTION_STATUS_NOT_CONNECTED = 0,
            REMOTE_ACCESS_CONNECTION_STATUS_CONNECTING = 1,
            REMOTE_ACCESS_CONNECTION_STATUS_CONNECTED = 2,
            INFORMATION_UNAVAILABLE = 3
        }

        public enum EPowerPolicy
        {
            P0 = 0, 
            P1 = 1
        }

        public enum EShowDisabledNotification
        {
            NoNotification = 0,
            AMTNotification = 1,
            TPMNotification = 2,
            DanburyNotification = 3
        }

        /// <summary>
        /// Built from one history record of the form "code-seconds", or "code-reason-seconds" when
        /// the code is TPM_FAIL, and exposes the resulting application label, event text and local
        /// time for display.
        /// </summary>
        public class HistoryEvent
        {
            /// <summary>
            /// Event codes as they appear in the first dash-separated field of a record;
            /// HistoryEvent's constructor switches on them.
            /// </summary>
            const int PROVISIONED = 0;					
	        const int UNPROVISIONED = 1;				
	        const int SOL_STARTED = 2;				
	        const int SOL_FINISHED = 3;				
	        const int IDER_STARTED = 4;				
	        const int IDER_FINISHED = 5;				
	        const int SD_STARTED = 6;					
	        const int SD_FINISHED = 7;					
	        const int REMOTE_REBOOT = 8;                

            const int TPM_OPERATIONAL_EVENT = 9;		
            const int TPM_NOT_DETECTED_EVENT = 10;		
            const int TPM_FAIL = 11;					
            const int TPM_ACTIVE = 12;					
            const int TPM_NOT_ACTIVE = 13;				
            const int TPM_OWNED = 14;					
            const int TPM_NOT_OWNED = 15;				
            const int TPM_ENABLE = 16;					
            const int TPM_NOT_ENABLE = 17;              
   
            const int AMT_ENABLE = 18;					
            const int AMT_DISABLE = 19;					
   
            const int DANBURY_DISABLE = 20;		
            const int DANBURY_ENABLE = 21;	

	        /// <summary>
	        /// Reason codes carried in the middle field of a TPM_FAIL record; their values match
	        /// ETPMFailReason 0 through 3.
	        /// </summary>
	        private const int TPM_FAIL_ME_RESET_NUM = 0;		
            private const int TPM_FAIL_HW_FAILURE_NUM = 1;		
            private const int TPM_FAIL_FLASH_CORRUPT_NUM = 2;	
            private const int TPM_FAIL_UNKNOWN_NUM = 3;

            public string Application;
            public string Type;
            public string Reason;
            public string Time;

            /// <summary>
            /// The constructor always leaves this false; only setNew changes it.
            /// </summary>
            public bool IsNew;

            /// <summary>
            /// Despite the name, holds the whole-second count read from the record, not DateTime
            /// ticks; it is multiplied by TicksPerSecond only when Time is built. It stays 0 when
            /// the record is malformed.
            /// </summary>
            long timeTicks;
            public long TimeTicks
            {
                get { return timeTicks; }
                set { timeTicks = value; }
            }

            /// <summary>
            /// The string s must not be null, and every field must be numeric: Convert throws
            /// FormatException on non-numeric text. This happens before any member is set.
            /// </summary>
            public HistoryEvent(string s, string AMTBasicSku, string AMTB43Sku)
            {
                string historyString = s;
                string[] parse;
                parse = historyString.Split('-');
                // parse[0] always exists, because Split returns at least one element even for
                // input with no dash.
                int eventType = Convert.ToInt32(parse[0]);
                // TPM_FAIL records carry an extra reason field, so the expected field count
                // depends on the code: 2 for all others, 3 for TPM_FAIL.
                if (eventType != TPM_FAIL)
                {
                    if (parse.Length != 2)
                    {
                        // On a wrong field count Time becomes empty, while Application and Type
                        // stay null, TimeTicks stays 0 and IsNew keeps its default false.
                        Time = "";
                        return;
                    }
                    timeTicks = Convert.ToInt64(parse[1]);
                }
                else
                {
                    if (parse.Length != 3)
                    {
                        Time = "";
                        return;
                    }
                    // The reason occupies the second field here, so the timestamp is the third.
                    timeTicks = Convert.ToInt64(parse[2]);
                }
                // The base DateTime has Kind Unspecified, which ToLocalTime treats as UTC. For
                // example, "3-60" gives timeTicks 60, which is 60 seconds after that base, shifted
                // to local time and formatted with the current culture.
                System.DateTime eventTime = new System.DateTime(1970, 1, 1);
                eventTime = eventTime.AddTicks(timeTicks * System.TimeSpan.TicksPerSecond);
                eventTime = eventTime.ToLocalTime();
                Time = eventTime.ToString();
                // The Basic flag is tested first, so when both flags are "1" the Basic label wins.
                // Only the exact text "1" counts as set.
                string amtSuffix = Properties.Resources.AMT_NAME;
                if (AMTBasicSku == "1")
                {
                    amtSuffix = Properties.Resources.AMT_SHORTCUT_BASIC;
                }
                else if (AMTB43Sku == "1")
                {
                    amtSuffix = Properties.Resources.AMT_SHORTCUT_B43;
                }

                // A code that matches no case leaves Application and Type null while Time is still
                // filled in.
                switch (eventType)
                {
                    case PROVISIONED:
                        Application = amtSuffix;
                        Type = Properties.Resources.AMT_PROVISIONED_EVENT;
                        break;
                    case UNPROVISIONED:
                        Application = amtSuffix;
                        Type = Properties.Resources.AMT_UNPROVISIONED_EVENT;
                        break;
                    case AMT_ENABLE:
                        Application = amtSuffix;
                        Type = Properties.Resources.AMT_Enable_EVENT;
                        break;
                    case AMT_DISABLE:
                        Application = amtSuffix;
                        Type = Properties.Resources.AMT_Disable_EVENT;
                        break;                
                    case SOL_STARTED:
                        Application = amtSuffix;
                        Type = Properties.Resources.AMT_SOL_START_EVENT;
                        break;
                    case SOL_FINISHED:
                        Application = amtSuffix;
                        Type = Properties.Resources.AMT_SOL_FINISH_EVENT;
                        break;
                    case IDER_STARTED:
                        Application = amtSuffix;
                        Type = Properties.Resources.AMT_IDER_START_EVENT;
                        break;
                    case IDER_FINISHED:
                        Application = amtSuffix;
                        Type = Properties.Resources.AMT_IDER_FINISH_EVENT;
                        break;
                    case SD_STARTED:
                        Application = amtSuffix;
                        Type = Properties.Resources.AMT_SD_START_EVENT;
                        break;
                    case SD_FINISHED:
                        Application = amtSuffix;
                        Type = Properties.Resources.AMT_SD_FINISH_EVENT;
                        break;
                    case REMOTE_REBOOT:
                        Application = amtSuffix;
                        Type = Properties.Resources.AMT_REMOTE_REBOOT;
                        break;
                    case TPM_OPERATIONAL_EVENT:
                        Application = Properties.Resources.TPM;
                        Type = Properties.Resources.TPM_OPERATIONAL_EVENT;
                        break;
                    case TPM_NOT_DETECTED_EVENT:
                        Application = Properties.Resources.TPM;
                        Type = Properties.Resources.TPM_NOT_DETECTED_EVENT;
                        break;
                    case TPM_FAIL:
                        Application = Properties.Resources.TPM;
                        Type = Properties.Resources.TPM_FAIL_EVENT;
                        // The field count was already checked to be 3 for this code, so parse[1]
                        // exists. For example, "11-1-60" gives the fail text followed by the
                        // hardware-failure text. Any reason outside 0 through 2, including 3,
                        // takes the unknown branch.
                        int reasonType = Convert.ToInt32(parse[1]);
                        if(reasonType == TPM_FAIL_ME_RESET_NUM)
                        {
                            Type += Properties.Resources.TPM_FAIL_ME_RESET;
                        }
                        else if(reasonType == TPM_FAIL_HW_FAILURE_NUM)
                        {
                            Type += Properties.Resources.TPM_FAIL_HW_FAILURE;
                        }
                        else if(reasonType == TPM_FAIL_FLASH_CORRUPT_NUM)
                        {
                            Type += Properties.Resources.TPM_FAIL_FLASH_CORRUPT;
                        }
                        else
                        {
                            Type += Properties.Resources.TPM_FAIL_UNKNOWN;
                        }
                        break;
                    case TPM_ACTIVE:
                        Application = Properties.Resources.TPM;
                        Type = Properties.Resources.TPM_ACTIVE_EVENT;
                        break;
                    case TPM_NOT_ACTIVE:
                        Application = Properties.Resources.TPM;
                        Type = Properties.Resources.TPM_NOT_ACTIVE_EVENT;
                        break;
                    case TPM_OWNED:
                        Application = Properties.Resources.TPM;
                        Type = Properties.Resources.TPM_OWNED_EVENT;
                        break;
                    case TPM_NOT_OWNED:
                        Application = Properties.Resources.TPM;
                        Type = Properties.Resources.TPM_NOT_OWNED_EVENT;
                        break;
                    case TPM_ENABLE:
                        Application = Properties.Resources.TPM;
                        Type = Properties.Resources.TPM_ENABLE_EVENT;
                        break;
                    case TPM_NOT_ENABLE:
                        Application = Properties.Resources.TPM;
                        Type = Properties.Resources.TPM_NOT_ENABLED_EVENT;
                        break;
                    case DANBURY_ENABLE:
                        Application = Properties.Resources.DST_SHORTCUT;
                        Type = Properties.Resources.DST_ENABLED_EVENT;
                        break;
                    case DANBURY_DISABLE:
                        Application = Properties.Resources.DST_SHORTCUT;
                        Type = Properties.Resources.DST_DISABLED_EVENT;
                        break;
                }
                IsNew = false;
            }

            /// <summary>
            /// Lets the caller mark the event as new after construction, since the constructor
            /// always clears IsNew.
            /// </summary>
            public void setNew(bool b_new)
            {
                IsNew = b_new;
            }
        }
    }
}
