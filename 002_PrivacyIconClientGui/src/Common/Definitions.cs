/*
 * Defines the program's state enums, whose numbers double as codes. DataProvider casts firmware
 * shorts and alert ids straight into several of them, and the event history stores EEventType
 * numbers in the user's registry, so a member's position is part of its meaning and reordering one
 * changes what stored or incoming numbers mean. Most enums end in an INFORMATION_UNAVAILABLE
 * member, which SetInfoUnavailableValues writes before the queries and which stays when a query
 * fails. GetEnumValueDescription turns any of these values into display text: the [Description]
 * text, else the member's name, else the bare number.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace PrivacyIconClientGui.Common
{
    /// <summary>
    /// The states the program shows, as its forms, data layer and report name them.
    /// </summary>
    public static class Definitions
    {
        /// <summary>
        /// The [Description] text of an enum value, else its name.
        /// </summary>
        public static string GetEnumValueDescription(this Enum value)
        {
            // GetField looks up the public static field named by ToString. A value with no member,
            // such as (EME_RESET_REASON)7 produced by a cast, prints as "7", so no field matches
            // and the method falls through to return "7".
            FieldInfo field = value.GetType().GetField(value.ToString());
            // GetCustomAttribute gives null for a member without [Description]; the pattern match
            // then fails and the name is used instead.
            if (field != null && Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) is DescriptionAttribute description)
            {
                return description.Description;
            }
            return value.ToString();
        }

        /// <summary>
        /// GetManageabilityInfo sets only ENABLED or DISABLED: every firmware state other than
        /// ENABLED, NOT_PRESENT included, reads DISABLED, unlike the other features, which go
        /// through ToEnabledStatus.
        /// </summary>
        public enum EAMTState { ENABLED, DISABLED, INFORMATION_UNAVAILABLE }

        /// <summary>
        /// ToProvisioningProgress maps firmware 0, 1 and 2 to PRE, IN and POST by position; any
        /// other number gives INFORMATION_UNAVAILABLE.
        /// </summary>
        public enum EAMT_PROVISIONING_PROGRESS { PROVISIONING_STATE_PRE, PROVISIONING_STATE_IN, PROVISIONING_STATE_POST, INFORMATION_UNAVAILABLE }

        /// <summary>
        /// A single member, 0, so the only value the code here assigns is the one
        /// SetInfoUnavailableValues writes; the TLS-mode enum below is the same.
        /// </summary>
        public enum EAMT_PROVISION_STATE { INFORMATION_UNAVAILABLE }

        public enum EAMT_PROVISIONING_TLS_MODE { INFORMATION_UNAVAILABLE }

        /// <summary>
        /// The numbers are explicit; SetInfoUnavailableValues resets to UNAVAILABLE_INFO, not to
        /// NOT_AVAILABLE.
        /// </summary>
        public enum EAMTWebUIState
        {
            AMT_WEB_UI_ENABLED_TLS = 0,
            AMT_WEB_UI_ENABLED_NOT_TLS = 1,
            AMT_WEB_UI_DISABLED = 2,
            UNAVAILABLE_INFO = 3,
            NOT_AVAILABLE = 4,
        }

        /// <summary>
        /// NotSupported is 0, so a field of this type that is never assigned reads NotSupported.
        /// ToEnabled yields only Enabled or Disabled, ToEnabledStatus all four, and a failed UPID
        /// query is set to NotSupported rather than left unavailable.
        /// </summary>
        public enum EEnabledStatus { NotSupported, Disabled, Enabled, INFORMATION_UNAVAILABLE }

        /// <summary>
        /// GetNetworkConnectionPolicy sets EXISTS for any non-zero firmware answer and NOT_EXISTS
        /// for zero; the two policy enums below are filled the same way.
        /// </summary>
        public enum ECILASubscriptionExists { NOT_EXISTS, EXISTS, INFORMATION_UNAVAILABLE }

        public enum ECIRAUserInitiatedPolicyExists { NOT_EXISTS, EXISTS, INFORMATION_UNAVAILABLE }

        public enum ECIRAUserInitiatedPolicyLocalMpsExists { NOT_EXISTS, EXISTS, INFORMATION_UNAVAILABLE }

        /// <summary>
        /// ToConnectionStatus maps firmware 0 to 3 onto the first four members by position.
        /// CANCELING (4) never comes from the firmware, and GetNetworkConnectionInfo keeps a shown
        /// DISCONNECTING or CANCELING until the firmware reports DISCONNECTED.
        /// </summary>
        public enum ERemoteAccessConnectionStatus
        {
            REMOTE_ACCESS_CONNECTION_STATUS_DISCONNECTED,
            REMOTE_ACCESS_CONNECTION_STATUS_CONNECTING,
            REMOTE_ACCESS_CONNECTION_STATUS_CONNECTED,
            REMOTE_ACCESS_CONNECTION_STATUS_DISCONNECTING,
            REMOTE_ACCESS_CONNECTION_STATUS_CANCELING,
            INFORMATION_UNAVAILABLE,
        }

        /// <summary>
        /// GetNetworkConnectionInfo casts only firmware types 0 to 3. CILA, which is 4 because it
        /// follows UNKNOWN, is never produced by that cast.
        /// </summary>
        public enum EAMTConnectionType
        {
            AMT_NETWORK_CONNECTION_DIRECT = 0,
            AMT_NETWORK_CONNECTION_VPN = 1,
            AMT_NETWORK_CONNECTION_OUTSIDE_ENTERPRISE = 2,
            AMT_NETWORK_CONNECTION_UNKNOWN = 3,
            CILA,
        }

        /// <summary>
        /// Implicit numbers 0 to 3. GetNetworkConnectionInfo casts triggers 0 to 2 and sends
        /// anything else, for example 3 or -1, to UNKNOWN.
        /// </summary>
        public enum EAMTConnectionTrigger
        {
            REMOTE_ACCESS_CONNECTION_TRIGGER_USER_INITIATED,
            REMOTE_ACCESS_CONNECTION_TRIGGER_ALERT,
            REMOTE_ACCESS_CONNECTION_TRIGGER_PERIODIC,
            REMOTE_ACCESS_CONNECTION_TRIGGER_UNKNOWN,
        }

        /// <summary>
        /// NOT_Active and NOT_ACTIVE are aliases of INACTIVE, all three being 0, so they compare
        /// equal. Enum.ToString on 0 may return any of the three names, which leaves
        /// GetEnumValueDescription's fallback text for it unfixed. ToActive gives ACTIVE for any
        /// non-zero firmware value.
        /// </summary>
        public enum EActive
        {
            INACTIVE,
            ACTIVE,
            INFORMATION_UNAVAILABLE,
            NOT_Active = INACTIVE,
            NOT_ACTIVE = INACTIVE,
        }

        /// <summary>
        /// Here INFORMATION_UNAVAILABLE is 0, the default of an unassigned field, unlike most enums
        /// in this class.
        /// </summary>
        public enum ECCKStatus { INFORMATION_UNAVAILABLE, NotDetected, Enabled, Disabled }

        /// <summary>
        /// GetCommonServiceInfo casts the firmware's reset reason into this enum directly. Only -1
        /// has a name, so every real reason is held and printed as its number.
        /// </summary>
        public enum EME_RESET_REASON { INFORMATION_UNAVAILABLE = -1 }

        /// <summary>
        /// The numbers are explicit and not consecutive (3 has no member), so members must keep
        /// their values when edited.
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
        /// None is 0: the forms read a zero SKU as "no management engine features".
        /// </summary>
        public enum EAMTSKU { None = 0, NOT_KNOWN, Vpro, StdMgt, B55, SBT, AMT_not_supported, INFORMATION_UNAVAILABLE }

        /// <summary>
        /// GetSKUInfo casts an LmsPlatformType through int whenever that value is defined, so this
        /// order must keep matching that type's numbering. Undefined values become
        /// INFORMATION_UNAVAILABLE.
        /// </summary>
        public enum EPLATFORM_TYPE { Mobile, Desktop, Server, Workstation, INFORMATION_UNAVAILABLE }

        /// <summary>
        /// GetSKUInfo sets only XEONVPRO or UNKNOWN; every brand other than XeonVPro counts as
        /// UNKNOWN.
        /// </summary>
        public enum CPU_BRAND { UNKNOWN, XEONVPRO, INFORMATION_UNAVAILABLE }

        /// <summary>
        /// Filled like EPLATFORM_TYPE, by an integer cast from LmsCustomerType when that value is
        /// defined.
        /// </summary>
        public enum ECUSTOMER_TYPE { Corporate, Consumer, WrongCustomerType, INFORMATION_UNAVAILABLE }

        public enum EConnectionStatus { NOT_CONNECTED, CONNECTED, INFORMATION_UNAVAILABLE }

        /// <summary>
        /// GetManageabilityInfo casts the firmware's unsigned boot value into this enum. Only -1 is
        /// named, so other values print as numbers.
        /// </summary>
        public enum EBIOS_BOOT { INFORMATION_UNAVAILABLE = -1 }

        /// <summary>
        /// Filled from the firmware's DHCP flag: ACTIVE for non-zero, PASSIVE for zero.
        /// </summary>
        public enum EAMT_DHCP_ACTIVE { ACTIVE, PASSIVE, INFORMATION_UNAVAILABLE }

        /// <summary>
        /// LINK_UP for any non-zero firmware link value, LINK_DOWN for zero.
        /// </summary>
        public enum ELinkStatus { LINK_DOWN, LINK_UP, INFORMATION_UNAVAILABLE }

        /// <summary>
        /// ToWlanControl maps 0, 1 and 2 to NONE, ME and HOST; other numbers give
        /// INFORMATION_UNAVAILABLE.
        /// </summary>
        public enum EWLANControl { NONE, ME, HOST, INFORMATION_UNAVAILABLE }

        /// <summary>
        /// GetWLANLinkInfo casts firmware 0 to 2 by position; 3 or more gives
        /// INFORMATION_UNAVAILABLE.
        /// </summary>
        public enum EWLANProtection { NOT_EXIST, PASSIVE, HIGH, INFORMATION_UNAVAILABLE }

        /// <summary>
        /// The values are the alert ids of the management service; 44 and 45 are the ids that the
        /// program raises itself when the service goes away and comes back.
        /// </summary>
        public enum EEventType
        {
            /// <summary>
            /// Members count up from 0 through LMS_IS_STOPPED (29), then resume at 46 after the two
            /// fixed ids. Because 30 to 43 have no member, AddToEventHistory drops alerts with
            /// those ids. Inserting or removing a member shifts every later number, which then no
            /// longer matches the service's ids or the type numbers already saved in the history.
            /// </summary>
            PROVISIONED = 0,
            UNPROVISIONED,
            CONTROL_MODE_CHANGED,
            SOL_STARTED,
            SOL_FINISHED,
            IDER_STARTED,
            IDER_FINISHED,
            SD_STARTED,
            SD_FINISHED,
            REMOTE_REBOOT,
            AMT_ENABLE,
            AMT_DISABLE,
            KVM_SESSION_STARTED,
            KVM_SESSION_FINISHED,
            KVM_CLOSE_CONTENT_MSG,
            KVM_ENABLED,
            KVM_DISABLED,
            KVM_SESSION_INITIATE_REQ,
            KVM_SCREEN_SETTING_UPDATE,
            COMMON_SERVICES_ENABLED,
            COMMON_SERVICES_DISABLED,
            CIRA_CONNECTED,
            CIRA_DISCONNECTED,
            NETWORK_CHANGED,
            POWER_POLICY_CHANGED,
            KVM_FW_TOOK_CONTROL,
            KVM_FW_TAKE_CONTROL_TIMEOUT,
            KVM_SECURIY_IO_CONFIG_CHANGED,
            SUBSCRIPTION_LOST,
            LMS_IS_STOPPED,
            INFORMATION_UNAVAILABLE = 44,
            INFORMATION_AVAILABLE = 45,
            /// <summary>
            /// Counts on from 45, so LMS_RESUMED is 46 and WLAN_CONTROL_OFF, the last member, is
            /// 68.
            /// </summary>
            LMS_RESUMED,
            HECI_ENABLED,
            HECI_DISABLED,
            USER_CONSENT_GRANTED,
            USER_CONSENT_TIMEOUT_FINISHED,
            USER_CONSENT_REQUESTED,
            USER_CONSENT_TIMEOUT_STARTED,
            WLAN_PREFERENCE_HOST,
            WLAN_PREFERENCE_ME,
            WLAN_CONTROL_HOST,
            WLAN_CONTROL_ME,
            EVENT_PARTIAL_FWU_BEGIN,
            EVENT_PARTIAL_FWU_END_SUCCESS_WLAN,
            EVENT_PARTIAL_FWU_END_SUCCESS_LANG,
            EVENT_PARTIAL_FWU_END_FAILURE_WLAN,
            EVENT_PARTIAL_FWU_END_FAILURE_LANG,
            EVENT_PARTIAL_FWU_MISSING_IMAGE_WLAN,
            EVENT_PARTIAL_FWU_MISSING_IMAGE_LANG,
            EVENT_PROVISIONED_REBOOT_REQUIRED,
            EVENT_PARTIAL_FWU_WLAN_MEASURED_BOOT,
            MEBX_CHANGED,
            WLAN_CONTROL_ON_PASSIVE,
            WLAN_CONTROL_OFF,
        }

        /// <summary>
        /// ToControlMode maps 0, 1 and 2 by position and every other firmware number to
        /// NotSupported. INFORMATION_UNAVAILABLE comes only from SetInfoUnavailableValues.
        /// </summary>
        public enum ControlMode { NotProvisioned, ClientControl, AdminControl, NotSupported, INFORMATION_UNAVAILABLE }

        /// <summary>
        /// GetGeneralTabData casts the firmware's method number into this enum directly. Only -1 is
        /// named.
        /// </summary>
        public enum ProvisioningMethod { INFORMATION_UNAVAILABLE = -1 }

        public enum ERPAT_REGISTRATION { INFORMATION_UNAVAILABLE }

        /// <summary>
        /// Selects the registry hive; the event history is read and written under CurrentUser.
        /// </summary>
        public enum RegistryType { LocalMachine, CurrentUser, ClassesRoot }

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
        /// The firmware's language codes; the same numbering as ELanguageName.
        /// </summary>
        public enum UCLanguages
        {
            /// <summary>
            /// Positions 0 (EN_ENGLISH) to 27 (WINDOWS_DEFAULT). GetUCData casts the firmware's
            /// short straight into this enum, so a member added or moved here, or in ELanguageName
            /// but not here, pairs codes with the wrong language.
            /// </summary>
            EN_ENGLISH, FR_FRENCH, DE_GERMAN, ZH_CHINESE_TRADITIONAL, JP_JAPANESE, RU_RUSSIAN, IT_ITALIAN,
            ES_SPANISH, PT_PORTUGUESE_BRAZIL, KO_KOREAN, ZH_CHINESE_SIMPLIFIED, AR_ARABIC, CS_CZECH, DA_DANISH,
            EL_GREEK, FI_FINNISH, HE_HEBREW, HU_HUNGARIAN, NL_DUTCH, NO_NORWEGIAN, PL_POLISH,
            PT_PORTUGUESE_PORTUGAL, SK_SLOVAK, SL_SLOVENIAN, SV_SWEDISH, TH_THAI, TR_TURKISH, WINDOWS_DEFAULT
        }

        public enum ELanguageName
        {
            EN_ENGLISH, FR_FRENCH, DE_GERMAN, ZH_CHINESE_TRADITIONAL, JP_JAPANESE, RU_RUSSIAN, IT_ITALIAN,
            ES_SPANISH, PT_PORTUGUESE_BRAZIL, KO_KOREAN, ZH_CHINESE_SIMPLIFIED, AR_ARABIC, CS_CZECH, DA_DANISH,
            EL_GREEK, FI_FINNISH, HE_HEBREW, HU_HUNGARIAN, NL_DUTCH, NO_NORWEGIAN, PL_POLISH,
            PT_PORTUGUESE_PORTUGAL, SK_SLOVAK, SL_SLOVENIAN, SV_SWEDISH, TH_THAI, TR_TURKISH, WINDOWS_DEFAULT
        }

        /// <summary>
        /// The firmware's zoom codes start at 1.
        /// </summary>
        public enum UCZooms { NoZoom = 1, Zoom_x2 = 2, AutoZoom = 3 }

        /// <summary>
        /// ToUserConsentPolicy maps by name, so this order is independent of LmsUserConsentPolicy's
        /// numbering.
        /// </summary>
        public enum EUserConsentPolicy { NOT_REQUIRED, KVM_ONLY, ALL_SESSIONS, INFORMATION_UNAVAILABLE }

        /// <summary>
        /// ToUserConsentState maps firmware 0, 1 and 2 by position; anything else gives
        /// INFORMATION_UNAVAILABLE.
        /// </summary>
        public enum EUserConsentState { NONE, REQUESTED, GRANTED, INFORMATION_UNAVAILABLE }

        public enum EAMT_STATUS { NOT_CONFIGURED, CONFIGURED, INFORMATION_UNAVAILABLE }

        public enum EAMT_CONNECTION_INTERFACE { WIRED, WIRELESS, INFORMATION_UNAVAILABLE }

        /// <summary>
        /// GetRedirectionSessionLinkTechnology converts these through int into
        /// LmsRedirectionSessionType, so SOL 0, IDER 1 and KVM 2 must keep matching that type's
        /// numbers.
        /// </summary>
        public enum RedirectionSession { SOL, IDER, KVM }
    }
}
