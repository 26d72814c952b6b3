/*
 * Collects, per window and tab, the texts the user interface displays, plus a few images, a button
 * flag and the culture they were made in. Nested holder classes group the fields and compute
 * nothing. Every string field starts as "", so a text that nothing fills reads as empty rather
 * than null. Each holder exists from construction except lastEventLocalized, which stays null
 * until assigned. Each instance owns its own lock and culture, and DataProvider.AddToEventHistory
 * creates a throwaway instance for every alert it handles.
 */
using System.Drawing;
using System.Globalization;
using System.Threading;

namespace PrivacyIconClientGui.Common
{
    /// <summary>
    /// Every text the windows show, filled by the data layer in the current culture. The
    /// constructor creates every part, since the data layer writes into them directly.
    /// </summary>
    public class GUIStrings
    {
        public SystemInfoStrings systemInfo = new SystemInfoStrings();
        public StopSessionsHotkeyModify stopSessionsHotkeyModify = new StopSessionsHotkeyModify();
        public GeneralTabStrings generalTab = new GeneralTabStrings();
        public NotifyIconStrings notifyIconStrings = new NotifyIconStrings();
        /// <summary>
        /// Created per instance, so two GUIStrings objects never share it. Threads that must
        /// exclude each other around the localized event list have to go through the same
        /// GUIStrings object.
        /// </summary>
        public ReaderWriterLockSlim EventListLock = new ReaderWriterLockSlim();
        public EventListLocalized EventListWithLocalization = new EventListLocalized();
        /// <summary>
        /// The only reference field without an initializer: it reads null until something assigns
        /// an event to it.
        /// </summary>
        public EventDataLocalized lastEventLocalized;
        public HelpFormStrings helpFormStrings = new HelpFormStrings();
        public ExtendedSysDetailsWin extendedSysDetailsWin = new ExtendedSysDetailsWin();
        public NetworkInfoWinStrings networkInfoWin = new NetworkInfoWinStrings();
        public CommonSrvTabStrings commonSrvTab = new CommonSrvTabStrings();
        public PsrTab psrTab = new PsrTab();
        public ConfigInfoWin configInfoWin = new ConfigInfoWin();
        public ApplicationInformation applicationInformation = new ApplicationInformation();
        public AMTTabStrings _AMTTab = new AMTTabStrings();
        /// <summary>
        /// Captured once, from the UI culture of the thread that constructs the object. A later
        /// change to that thread's culture does not update it.
        /// </summary>
        public CultureInfo CultureInfo = CultureInfo.CurrentUICulture;
        /// <summary>
        /// Both start empty and nothing in this class sets them, so joining either onto a text adds
        /// nothing until the data layer fills them.
        /// </summary>
        public string periodPlusSpace = "";
        public string period = "";

        public class SystemInfoStrings
        {
            public HostInfoStrings hostInfo = new HostInfoStrings();
            public MEInfoStrings _MEInfo = new MEInfoStrings();
            public ComponentsInfoStrings componentsInfo = new ComponentsInfoStrings();
            public FWCapabilitiesStrings _FWCapabilities = new FWCapabilitiesStrings();
            public NetworkInfoStrings networkInfo = new NetworkInfoStrings();
            public AMTStrings _AMT = new AMTStrings();
            /// <summary>
            /// LakeHoustonStrings has a state text and a status text, as DataInfo's
            /// _LAKEHOUSTONInfo has a State (EEnabledStatus) and a Status (EActive) value.
            /// </summary>
            public LakeHoustonStrings _LAKEHOUSTON = new LakeHoustonStrings();
        }

        /// <summary>
        /// Texts of the general tab. All of them, captions and shown values alike, start as "", so
        /// a field the data layer skips shows nothing rather than failing on null.
        /// </summary>
        public class GeneralTabStrings
        {
            public string picBoxQuestion = "";
            public string lblAMTStateCaption = "";
            public string lblIntelAMTBold = "";
            public string CommonServicesDisabled = "";
            public string CommonServicesEnabled = "";
            public string lblHeader = "";
            public string btnOK = "";
            public string btnCancel = "";
            public string lblAMTProvisionProgress = "";
            public string lblLakeHoustonStateCaption = "";
            public string lblLakeHoustonStateValue = "";
            public string AMT_SERVICE_STATUS_HELP = "";
            public string LAKEHOUSTON_STATUS_HELP = "";
            public string USER_NOTIFICATION_CB_HELP = "";
            public string EVENT_HISTORY_HELP = "";
            public string SHOW_APPLICATION_CB_HELP = "";
            public string applicationColHeader = "";
            public string commentColHeader = "";
            public string eventColHeader = "";
            public string timeColHeader = "";
            public string lblAMTStateValue = "";
            public string TabGeneralName = "";
            public string IntelServiceExplain = "";
            public string GBEventHistory = "";
            public string lblEventHistoryAction = "";
            public string grpBoxServiceStatus = "";
            public string grpBoxAMTState = "";
            public string lblAMTStateStatus = "";
            public string lblAMTStateMode = "";
            public string groupRemoteAccess = "";
            public string btnClose = "";
            public string btnApply = "";
            public string CBShowApplication = "";
            public string notification_checkbox = "";
            public string llHelp = "";
            public string grpBoxAdvancedInformation = "";
        }

        /// <summary>
        /// The help window's texts, each starting empty; llLinkLearnMoreValue and
        /// llLinkLearnMoreText are separate fields, so the text of the link and its value are
        /// filled independently.
        /// </summary>
        public class HelpFormStrings
        {
            public string llLinkLearnMoreValue = "";
            public string lblHelpString = "";
            public string HelpWindowTitle = "";
            public string lblLegalAcknowledgement = "";
            public string llLinkLearnMoreText = "";
            public string lblCopyright = "";
            public string gbHelpCaption = "";
            public string lblMoreInfo = "";
            public string btnClose = "";
        }

        /// <summary>
        /// The captions here are common to both interfaces, while the two
        /// NetworkInfoWinInterfaceStrings hold the per-interface values. This mirrors the wiredInfo
        /// and wirelessInfo that DataProvider.GetNetworkInfo fills from interfaces 0 and 1.
        /// </summary>
        public class NetworkInfoWinStrings
        {
            /// <summary>
            /// Two separate instances of the same type, so a value written for one interface never
            /// shows in the other.
            /// </summary>
            public NetworkInfoWinInterfaceStrings wiredInfo = new NetworkInfoWinInterfaceStrings();
            public NetworkInfoWinInterfaceStrings wirelessInfo = new NetworkInfoWinInterfaceStrings();
            public string lblConfiguredForWirelessCaption = "";
            public string lblIPv4ModeCaption = "";
            public string lblMacAddressCaption = "";
            public string lblLinkStatusCaption = "";
            public string lblIPInfoHeader = "";
            public string btnClose = "";
            public string lblConnectionTypeHeader = "";
            public string WindowTitle = "";
            public string lblIPv4AddressCaption = "";
            public string lblIPv6AddressCaption = "";
        }

        public class CommonSrvTabStrings
        {
            public string tabCommonSrvName = "";
            public string lblCommonSrvDescription = "";
            public string GBCommonSrvInfo = "";
            public string GBMEExplain = "";
            public string lblCommonSrvStatusCaption = "";
            public string lblExtendedSystemDetails = "";
            public string btnExtendedSystemDetails = "";
            public string lblNetworkDetails = "";
            public string btnNetworkDetails = "";
            public string btnAuditLog = "";
            public string lblAuditLog = "";
            public string GBSecureOutputSetting = "";
            public string GBSecureOutputHelp = "";
            public string GBME = "";
            /// <summary>
            /// The language captions number 28, as UCLanguages has 28 members, but they are listed
            /// in a different order: Chinese_Traditional comes first here, while EN_ENGLISH is 0
            /// there. Matching them to language codes by position would therefore pair the wrong
            /// names.
            /// </summary>
            public string CBChinese_Traditional = "";
            public string CBEnglish = "";
            public string CBFrench = "";
            public string CBJapanese = "";
            public string CBGerman = "";
            public string CBRussian = "";
            public string CBItalian = "";
            public string CBSpanish = "";
            public string CBPortuguese_Brazil = "";
            public string CBKorean = "";
            public string CBChinese_Simplified = "";
            public string CBArabic = "";
            public string CBCzech = "";
            public string CBDanish = "";
            public string CBGreek = "";
            public string CBFinnish = "";
            public string CBHebrew = "";
            public string CBHungarian = "";
            public string CBDutch = "";
            public string CBNorwegian = "";
            public string CBPolish = "";
            public string CBPortuguese_Portugal = "";
            public string CBSlovak = "";
            public string CBSlovenian = "";
            public string CBSwedish = "";
            public string CBThai = "";
            public string CBTurkish = "";
            public string CBWindows_Default = "";
            /// <summary>
            /// Three size captions; UCZooms also has three codes, numbered 1 to 3 rather than 0 to
            /// 2.
            /// </summary>
            public string CBRegular = "";
            public string CBLarge = "";
            public string CBAuto = "";
            public string MSGCannotChangeLanguage = "";
            public string MSGCannotChangeZoom = "";
            public string lblUCLangugesCaption = "";
            public string lblMEMessageSize = "";
            public string lblSecureMessageCaption = "";
            public string ME_STATUS_HELP = "";
            public string ME_VESION_HELP = "";
            public string USER_CONSENT_LANG_HELP = "";
            public string USER_CONSENT_SIZE_HELP = "";
            public string NETWORK_INFO_HELP = "";
            public string EXTENDED_SYSTEM_HELP = "";
            public string AUDITLOGS_BTN_HELP = "";
            public string CTRL_MODE_BTN_HELP = "";
            public string USER_CONSENT_POLICY_HELP = "";
            public string RETURN_CONTROL_HELP = "";
            public string lblCommonSrvStatusValue = "";
        }

        /// <summary>
        /// Besides texts, this holds the stop-sessions button's enabled flag, which is false until
        /// set, and three bitmaps, which are null until assigned.
        /// </summary>
        public class AMTTabStrings
        {
            public bool IsbtnStopSessionsEnabled;
            public Bitmap picFCFHConnected;
            public Bitmap picFCFHDisconnected;
            public Bitmap picFCFHNA;
            public string TabAMTName = "";
            public string lblSOLSessions = "";
            public string lblIDERSession = "";
            public string lblSystemDefenseStateCaption = "";
            public string lblRemoteAccess = "";
            public string GBCira = "";
            public string llSBTdetails = "";
            public string GBAMT = "";
            public string GBSystemDefense = "";
            /// <summary>
            /// The two message texts for a KVM session that cannot be stopped and a connection that
            /// cannot be made start empty, like every other string here.
            /// </summary>
            public string KVM_MSG_CANNOT_STOP_SESSION = "";
            public string CILA_MSG_CANNOT_CONNECT = "";
            public string grpRequestAssistance = "";
            public string lblKVMTitle = "";
            public string lblKVMDescription = "";
            public string lblKVMstopSession = "";
            public string btnStopSessions = "";
            public string STOP_SESS_BTN_HELP = "";
            public string CiraChangeBtnHelp = "";
            public string lblLinkProtectionWarning = "";
            public string lblHotKey = "";
            public string lblCiraCilaHotKey = "";
            public string lblKVMConnStatusCaption = "";
            public string btnChangeHotKey = "";
            public string btnChangeCiraCilaHotKey = "";
            public string lblUserConsentWarning = "";
            public string lblKVMConnStatusValue = "";
            public string CIRA_HELP_GB = "";
            public string CIRA_BTN_HELP = "";
            public string KVM_HELP = "";
            public string STOP_SESS_HOTKEY_HELP = "";
            public string CiraHotkeyHelp = "";
            public string KVM_CHANGE_BTN_HELP = "";
            public string KVM_DISCONNET_HOTKEY_HELP = "";
            public string SOL_HELP = "";
            public string IDER_HELP = "";
            public string SYSTEM_DEFENSE_HELP = "";
            public string btnCILAConMessageSent = "";
            public string btnFCFHRequestSupport = "";
            public string btnFCFHCancel = "";
            public string btnFCFHDisconnect = "";
            public string lblFCFHConnected = "";
            public string lblFCFHConnecting = "";
            public string lblFCFHDisconnected = "";
            public string lblFCFHDisconnecting = "";
            public string lblFCFHCanceling = "";
            public string lblFCFHNA = "";
            public string lblCILAConnectedExplain = "";
            public string lblCIRAConnectedExplain = "";
            public string lblCIRAUnableToConnect = "";
            public string lblCIRADisconnectedExplain = "";
            public string lblSOLSessionsStatus = "";
            public string lblIDERSessionStatus = "";
            public string lblSystemDefenseValue = "";
        }

        /// <summary>
        /// The component versions are held as text and start as "". This differs from DataInfo's
        /// own version fields, which SetInfoUnavailableValues sets to "INFORMATION_UNAVAILABLE".
        /// </summary>
        public class ComponentsInfoStrings
        {
            public string MEBxVersion = "";
            public string FWVersion = "";
            public string LMSVersion = "";
            public string MEIDriverVersion = "";
            public string MEIDeviceID = "";
            public string SOLDriverVersion = "";
            public string SOLDeviceID = "";
            public string PMCVersion = "";
        }

        /// <summary>
        /// One text per firmware capability, starting empty; DataInfo keeps the matching capability
        /// states as EEnabledStatus values, not as text.
        /// </summary>
        public class FWCapabilitiesStrings
        {
            public string CapabilityLicensingService = "";
            public string ProtectAudioVideoPath = "";
            public string DynamicApplicationLoader = "";
            public string ActiveManagementTechnology = "";
            public string LakeHoustonFeature = "";
        }

        public class LakeHoustonStrings
        {
            public string LAKEHOUSTONState = "";
            public string LAKEHOUSTONStatus = "";
        }

        /// <summary>
        /// One instance per interface. Both have a configured-for-wireless value field, though
        /// DataProvider reads the configured flag only for interface 1 and discards it for
        /// interface 0.
        /// </summary>
        public class NetworkInfoWinInterfaceStrings
        {
            public string lblIPv4ModeValue = "";
            public string lblIpv4AddressValue = "";
            public string lblIpv6Value = "";
            public string lblLinkStatusValue = "";
            public string lblMacAddressValue = "";
            public string lblConfiguredforWirelessValue = "";
        }
    }
}
