/*
 * Fills a DataInfo from the firmware through the provider the DataInfo itself supplies. Every
 * query runs inside Try, which logs and swallows any exception, so one failure never stops the
 * queries after it. Mapping helpers turn the firmware's raw shorts, uints and Lms enums into the
 * program's states. The expected order is SetInfoUnavailableValues first, then the Get methods or
 * LoadFWData. The commands, GetAuditLogs, checkLanguageUpdate and the alert handler act on
 * whichever DataInfo was recorded last, so one of the DataInfo-taking methods must run before
 * them.
 */
using System;
using System.Globalization;
using PrivacyIconClientGui.COMCommands;
using PrivacyIconClientGui.Common;
using static PrivacyIconClientGui.Common.Definitions;

namespace PrivacyIconClientGui.DAL
{
    /// <summary>
    /// Reads the firmware through the DataInfo's provider and fills the DataInfo fields that the
    /// callers read next, in the program's own states. Each query is tried on its own: a query
    /// that fails is logged and leaves its fields as they were, which after
    /// SetInfoUnavailableValues is the unavailable value. The DataInfo last passed in is kept for
    /// the calls that take none.
    /// </summary>
    public static class DataProvider
    {
        /// <summary>
        /// The text written into string fields whose value is unknown, such as versions, addresses
        /// and the creation time.
        /// </summary>
        private const string UNAVAILABLE = "INFORMATION_UNAVAILABLE";

        /// <summary>
        /// Set by each method that calls Use, and read by Lms and therefore by every query. It is
        /// also read directly by GetAuditLogs, checkLanguageUpdate and the alert path, all of which
        /// need it set first.
        /// </summary>
        private static DataInfo _dataInfo;

        /// <summary>
        /// The current alert source, kept so SubscribeForEvents can detach OnAlertArrived from it
        /// before switching to a new one.
        /// </summary>
        private static IUnsAlert _alerts;

        /// <summary>
        /// Looked up from the current DataInfo on each use and never cached here.
        /// </summary>
        private static ILmsProvider Lms => _dataInfo.GetLmsProvider();

        // A new wrapper for each query: creating one fails while the service is absent, and that
        // failure belongs to the query.
        private static IPthiCommands Pthi => Lms.Get_PTHI_CommandsClass();

        /// <summary>
        /// Fetched on each use, like Pthi, inside the query's lambda, so a failure to obtain it is
        /// caught by that query's Try.
        /// </summary>
        private static IManageabilityCommands Man => Lms.Get_Manageability_CommandsClass();

        /// <summary>
        /// Runs one query and reports whether it finished. An exception of any type is logged under
        /// "DataProvider." plus what, then turned into false. Callers use the result to set
        /// ShowWiredInfo and ShowWirelessInfo, to decide UPID support and to report whether a user
        /// command went through.
        /// </summary>
        private static bool Try(string what, Action query)
        {
            try
            {
                query();
                return true;
            }
            catch (Exception e)
            {
                Log.Exception("DataProvider." + what, e);
                return false;
            }
        }

        private static void Use(DataInfo dataInfo)
        {
            _dataInfo = dataInfo;
        }

        /// <summary>
        /// Resets each field the queries fill to its unknown state, so a query that fails later
        /// leaves that state rather than an old value; it also records d as current. Ipv6Address
        /// becomes null rather than UNAVAILABLE because it holds an array. certHash,
        /// _PSRInfo.Brand, the consent Language and Zoom, and auditLogs are not reset.
        /// </summary>
        public static void SetInfoUnavailableValues(ref DataInfo d)
        {
            Use(d);
            d.generalInformation.AMTSKU = EAMTSKU.INFORMATION_UNAVAILABLE;
            d.generalInformation.PlatformType = EPLATFORM_TYPE.INFORMATION_UNAVAILABLE;
            d.generalInformation.CpuBrand = CPU_BRAND.INFORMATION_UNAVAILABLE;
            d.generalInformation.Customer = ECUSTOMER_TYPE.INFORMATION_UNAVAILABLE;
            // Common services count as off until GetManageabilityInfo's AMT query returns and
            // switches them on.
            d.commonServicesInfo.Enabled = false;
            d.commonServicesInfo.FWVersion = UNAVAILABLE;
            d.commonServicesInfo.LMSVersion = UNAVAILABLE;
            d.commonServicesInfo.HECIVersion = UNAVAILABLE;
            d.commonServicesInfo.SystemUUID = UNAVAILABLE;
            d.commonServicesInfo.PowerPolicy = UNAVAILABLE;
            d.commonServicesInfo.LastMEResetReason = EME_RESET_REASON.INFORMATION_UNAVAILABLE;

            AMTInfo amt = d._AMTInfo;
            amt.Enabled = EAMTState.INFORMATION_UNAVAILABLE;
            amt.AMTProvisionProgress = EAMT_PROVISIONING_PROGRESS.INFORMATION_UNAVAILABLE;
            amt.AMTProvisionState = EAMT_PROVISION_STATE.INFORMATION_UNAVAILABLE;
            amt.AMTProvisionTLSMode = EAMT_PROVISIONING_TLS_MODE.INFORMATION_UNAVAILABLE;
            amt.AMTWEbUIState = EAMTWebUIState.UNAVAILABLE_INFO;
            amt.ISCIRAEnabled = EEnabledStatus.INFORMATION_UNAVAILABLE;
            amt.ISCILAConfigured = ECILASubscriptionExists.INFORMATION_UNAVAILABLE;
            amt.IsCIRAPolicyConfigured = ECIRAUserInitiatedPolicyExists.INFORMATION_UNAVAILABLE;
            amt.IsLocalMpsCIRAPolicyConfigured = ECIRAUserInitiatedPolicyLocalMpsExists.INFORMATION_UNAVAILABLE;
            amt.RemoteAccessConnectionStatus = ERemoteAccessConnectionStatus.INFORMATION_UNAVAILABLE;
            amt.FWRemoteAccessConnectionStatus = ERemoteAccessConnectionStatus.INFORMATION_UNAVAILABLE;
            // These two enums have no unavailable member, so UNKNOWN stands in for the unknown
            // connection type and trigger.
            amt.AMTConnectionType = EAMTConnectionType.AMT_NETWORK_CONNECTION_UNKNOWN;
            amt.RemoteAccessTrigger = EAMTConnectionTrigger.REMOTE_ACCESS_CONNECTION_TRIGGER_UNKNOWN;
            amt.SOLActivatation = EActive.INFORMATION_UNAVAILABLE;
            amt.IDERActivatation = EActive.INFORMATION_UNAVAILABLE;
            amt.SystemDefenseActivatation = EActive.INFORMATION_UNAVAILABLE;

            NetworkInformation net = d.networkInformation;
            // Both interfaces stay hidden until GetNetworkInfo's query for that interface
            // finishes.
            net.ShowWiredInfo = false;
            net.ShowWirelessInfo = false;
            net.wiredInfo.Ipv4Address = UNAVAILABLE;
            net.wiredInfo.MacAddress = UNAVAILABLE;
            net.wiredInfo.Ipv6Address = null;
            net.wiredInfo.DhcpEnabled = EAMT_DHCP_ACTIVE.INFORMATION_UNAVAILABLE;
            net.wiredInfo.LinkStatus = ELinkStatus.INFORMATION_UNAVAILABLE;
            net.wiredInfo.IPv6Enable = EEnabledStatus.INFORMATION_UNAVAILABLE;
            net.wirelessInfo.Ipv4Address = UNAVAILABLE;
            net.wirelessInfo.MacAddress = UNAVAILABLE;
            net.wirelessInfo.Ipv6Address = null;
            net.wirelessInfo.Enabled = UNAVAILABLE;
            net.wirelessInfo.DhcpEnabled = EAMT_DHCP_ACTIVE.INFORMATION_UNAVAILABLE;
            net.wirelessInfo.LinkStatus = ELinkStatus.INFORMATION_UNAVAILABLE;
            net.wirelessInfo.IPv6Enable = EEnabledStatus.INFORMATION_UNAVAILABLE;
            net.wirelessInfo.Preference = EWLANControl.INFORMATION_UNAVAILABLE;
            net.wirelessInfo.Control = EWLANControl.INFORMATION_UNAVAILABLE;
            net.wirelessInfo.Protection = EWLANProtection.INFORMATION_UNAVAILABLE;

            d._KVM.KVMEnabled = EEnabledStatus.INFORMATION_UNAVAILABLE;
            d._KVM.KVMsession = EConnectionStatus.INFORMATION_UNAVAILABLE;
            d.provisioningInfo.controlMode = ControlMode.INFORMATION_UNAVAILABLE;
            d.provisioningInfo.provisioningMethod = ProvisioningMethod.INFORMATION_UNAVAILABLE;
            d.provisioningInfo.creationTimeStamp = UNAVAILABLE;
            d.userConsent.UserConsentPolicy = EUserConsentPolicy.INFORMATION_UNAVAILABLE;
            d.userConsent.UserConsentState = EUserConsentState.INFORMATION_UNAVAILABLE;
            d._MEInfo.BIOSboot = EBIOS_BOOT.INFORMATION_UNAVAILABLE;
            d._MEInfo.LocalFWUpdate = EEnabledStatus.INFORMATION_UNAVAILABLE;
            d._MEInfo.CryptographySupport = EEnabledStatus.INFORMATION_UNAVAILABLE;
            d._MEInfo.MEBxVersion = UNAVAILABLE;
            d._FWCapabilities.PAVP = EEnabledStatus.INFORMATION_UNAVAILABLE;
            d._FWCapabilities.CLS = EEnabledStatus.INFORMATION_UNAVAILABLE;
            d._FWCapabilities.DAL = EEnabledStatus.INFORMATION_UNAVAILABLE;
            d._LAKEHOUSTONInfo.State = EEnabledStatus.INFORMATION_UNAVAILABLE;
            d._LAKEHOUSTONInfo.Status = EActive.INFORMATION_UNAVAILABLE;
            d._PSRInfo.PsrCapabilityStatus = EEnabledStatus.INFORMATION_UNAVAILABLE;
            d._PSRInfo.UpidStatus = EEnabledStatus.INFORMATION_UNAVAILABLE;
        }

        #region Mapping of the firmware's codes

        /// <summary>
        /// A feature that is present but not switched on (AVAILABLE) counts as disabled.
        /// </summary>
        internal static EEnabledStatus ToEnabledStatus(LmsFeatureState state)
        {
            switch (state)
            {
                case LmsFeatureState.ENABLED: return EEnabledStatus.Enabled;
                case LmsFeatureState.DISABLED:
                case LmsFeatureState.AVAILABLE: return EEnabledStatus.Disabled;
                case LmsFeatureState.NOT_PRESENT: return EEnabledStatus.NotSupported;
                // Any state not listed above counts as unavailable.
                default: return EEnabledStatus.INFORMATION_UNAVAILABLE;
            }
        }

        /// <summary>
        /// Maps by name: L3 is shown as B55, and AMT_not_supported is never returned.
        /// </summary>
        internal static EAMTSKU ToSku(LmsManageabilityMode mode)
        {
            switch (mode)
            {
                case LmsManageabilityMode.NONE: return EAMTSKU.None;
                case LmsManageabilityMode.NOT_KNOWN: return EAMTSKU.NOT_KNOWN;
                case LmsManageabilityMode.VPRO: return EAMTSKU.Vpro;
                case LmsManageabilityMode.STANDARD: return EAMTSKU.StdMgt;
                case LmsManageabilityMode.L3: return EAMTSKU.B55;
                case LmsManageabilityMode.SBT: return EAMTSKU.SBT;
                default: return EAMTSKU.INFORMATION_UNAVAILABLE;
            }
        }

        internal static EAMT_PROVISIONING_PROGRESS ToProvisioningProgress(short state)
        {
            switch (state)
            {
                // For example, firmware 2 gives PROVISIONING_STATE_POST, while 5 or -1 gives
                // INFORMATION_UNAVAILABLE.
                case 0: return EAMT_PROVISIONING_PROGRESS.PROVISIONING_STATE_PRE;
                case 1: return EAMT_PROVISIONING_PROGRESS.PROVISIONING_STATE_IN;
                case 2: return EAMT_PROVISIONING_PROGRESS.PROVISIONING_STATE_POST;
                default: return EAMT_PROVISIONING_PROGRESS.INFORMATION_UNAVAILABLE;
            }
        }

        /// <summary>
        /// Unlike the other mappers, unknown numbers give NotSupported rather than
        /// INFORMATION_UNAVAILABLE; a firmware 3 reads NotSupported. The unavailable state
        /// therefore remains only when the configuration query itself fails.
        /// </summary>
        internal static ControlMode ToControlMode(short mode)
        {
            switch (mode)
            {
                case 0: return ControlMode.NotProvisioned;
                case 1: return ControlMode.ClientControl;
                case 2: return ControlMode.AdminControl;
                default: return ControlMode.NotSupported;
            }
        }

        /// <summary>
        /// Firmware 4 or higher, or any negative number, gives INFORMATION_UNAVAILABLE. The
        /// program's own CANCELING member is never produced here.
        /// </summary>
        internal static ERemoteAccessConnectionStatus ToConnectionStatus(short status)
        {
            switch (status)
            {
                case 0: return ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_DISCONNECTED;
                case 1: return ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTING;
                case 2: return ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTED;
                case 3: return ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_DISCONNECTING;
                default: return ERemoteAccessConnectionStatus.INFORMATION_UNAVAILABLE;
            }
        }

        internal static EUserConsentState ToUserConsentState(short state)
        {
            switch (state)
            {
                case 0: return EUserConsentState.NONE;
                case 1: return EUserConsentState.REQUESTED;
                case 2: return EUserConsentState.GRANTED;
                default: return EUserConsentState.INFORMATION_UNAVAILABLE;
            }
        }

        /// <summary>
        /// Maps by name, so it does not depend on either enum's numbering.
        /// </summary>
        internal static EUserConsentPolicy ToUserConsentPolicy(LmsUserConsentPolicy policy)
        {
            switch (policy)
            {
                case LmsUserConsentPolicy.ALL_SESSIONS: return EUserConsentPolicy.ALL_SESSIONS;
                case LmsUserConsentPolicy.KVM_ONLY: return EUserConsentPolicy.KVM_ONLY;
                case LmsUserConsentPolicy.NOT_REQUIRED: return EUserConsentPolicy.NOT_REQUIRED;
                default: return EUserConsentPolicy.INFORMATION_UNAVAILABLE;
            }
        }

        /// <summary>
        /// The firmware names the side that holds the wireless link: 1 the engine, 2 the host.
        /// </summary>
        internal static EWLANControl ToWlanControl(uint value)
        {
            switch (value)
            {
                case 0: return EWLANControl.NONE;
                case 1: return EWLANControl.ME;
                case 2: return EWLANControl.HOST;
                default: return EWLANControl.INFORMATION_UNAVAILABLE;
            }
        }

        /// <summary>
        /// Any non-zero number counts as active: both -1 and 2 give ACTIVE.
        /// </summary>
        private static EActive ToActive(short value)
        {
            return value != 0 ? EActive.ACTIVE : EActive.INACTIVE;
        }

        private static EEnabledStatus ToEnabled(bool value)
        {
            return value ? EEnabledStatus.Enabled : EEnabledStatus.Disabled;
        }

        #endregion

        /// <summary>
        /// Reads the feature states and firmware info, then the SKU through GetSKUInfo. A lambda
        /// cannot capture a ref parameter, so d is copied to di for the queries below.
        /// </summary>
        public static void GetManageabilityInfo(ref DataInfo d)
        {
            Use(d);
            DataInfo di = d;
            Try("GetManageabilityInfo(AMT)", () =>
            {
                Man.GetTheFeatureState(LmsFeatures.AMT, out LmsFeatureState state);
                // Reaching this line means the feature query returned without throwing, which is
                // what turns common services on. Every state other than ENABLED sets DISABLED.
                di._AMTInfo.Enabled = state == LmsFeatureState.ENABLED ? EAMTState.ENABLED : EAMTState.DISABLED;
                di.commonServicesInfo.Enabled = true;
            });
            // Each feature is asked in its own Try, so a feature that cannot be read leaves only
            // its own field unavailable.
            Try("GetManageabilityInfo(PAV)", () => { Man.GetTheFeatureState(LmsFeatures.PAV, out LmsFeatureState s); di._FWCapabilities.PAVP = ToEnabledStatus(s); });
            Try("GetManageabilityInfo(DAL)", () => { Man.GetTheFeatureState(LmsFeatures.DAL, out LmsFeatureState s); di._FWCapabilities.DAL = ToEnabledStatus(s); });
            Try("GetManageabilityInfo(LAKEHOUSTON)", () => { Man.GetTheFeatureState(LmsFeatures.LAKEHOUSTON, out LmsFeatureState s); di._LAKEHOUSTONInfo.State = ToEnabledStatus(s); });
            Try("GetManageabilityInfo(PSR)", () => { Man.GetTheFeatureState(LmsFeatures.PSR, out LmsFeatureState s); di._PSRInfo.PsrCapabilityStatus = ToEnabledStatus(s); });
            Try("GetManageabilityInfo(FWInfo)", () =>
            {
                Man.GetFWInfo(out string mebx, out uint biosBoot, out bool crypto, out bool localUpdate);
                di._MEInfo.MEBxVersion = mebx;
                di._MEInfo.BIOSboot = (EBIOS_BOOT)biosBoot;
                di._MEInfo.CryptographySupport = ToEnabled(crypto);
                di._MEInfo.LocalFWUpdate = ToEnabled(localUpdate);
            });
            // The unique platform ID is supported where its state can be read.
            if (!Try("GetManageabilityInfo(UPID)", () => { Pthi.GetUPIDFeatureState(out bool upid); di._PSRInfo.UpidStatus = ToEnabled(upid); }))
            {
                // A failed query marks UPID NotSupported, replacing the INFORMATION_UNAVAILABLE
                // that SetInfoUnavailableValues wrote.
                di._PSRInfo.UpidStatus = EEnabledStatus.NotSupported;
            }
            // Brand is stored raw and SetInfoUnavailableValues does not reset it, so after a
            // failure it keeps whatever number it held before.
            Try("GetManageabilityInfo(Brand)", () => { Pthi.SkuMgrQualifiedBrandEntitlements(out uint brand); di._PSRInfo.Brand = brand; });
            // Runs after the feature queries and records d as current again.
            GetSKUInfo(ref d);
        }

        public static void GetSKUInfo(ref DataInfo d)
        {
            Use(d);
            GeneralInformation general = d.generalInformation;
            Try("GetSKUInfo(mode)", () => { Man.GetManageabilityMode(out LmsManageabilityMode mode); general.AMTSKU = ToSku(mode); });
            Try("GetSKUInfo(platform)", () =>
            {
                Man.GetPlatformType(out LmsPlatformType type);
                // Enum.IsDefined checks the value against LmsPlatformType, not EPLATFORM_TYPE, so
                // the integer cast relies on both enums numbering their members alike.
                general.PlatformType = Enum.IsDefined(typeof(LmsPlatformType), type) ? (EPLATFORM_TYPE)(int)type : EPLATFORM_TYPE.INFORMATION_UNAVAILABLE;
            });
            Try("GetSKUInfo(customer)", () =>
            {
                Man.GetCustomerType(out LmsCustomerType customer);
                general.Customer = Enum.IsDefined(typeof(LmsCustomerType), customer) ? (ECUSTOMER_TYPE)(int)customer : ECUSTOMER_TYPE.INFORMATION_UNAVAILABLE;
            });
            Try("GetSKUInfo(cpu)", () => { Man.GetCpuBrand(out LmsCpuBrand brand); general.CpuBrand = brand == LmsCpuBrand.XeonVPro ? CPU_BRAND.XEONVPRO : CPU_BRAND.UNKNOWN; });
        }

        /// <summary>
        /// Order: common-service versions and provisioning progress, the configuration query, the
        /// four network methods, and last the saved event history. GetCommonServiceInfo does not
        /// record d itself; it relies on the Use just above.
        /// </summary>
        public static void GetGeneralTabData(ref DataInfo d)
        {
            Use(d);
            GetCommonServiceInfo(ref d.commonServicesInfo);
            GetAMTProvisionStateProgress(ref d);
            DataInfo di = d;
            Try("GetGeneralTabData(configuration)", () =>
            {
                Pthi.GetConfigurationInfo(out short mode, out short method, out string created, out byte[] hash);
                di.provisioningInfo.controlMode = ToControlMode(mode);
                // The method number is cast unchecked; only -1 has a name, so other methods are
                // held as numbers.
                di.provisioningInfo.provisioningMethod = (ProvisioningMethod)method;
                di.provisioningInfo.creationTimeStamp = created;
                // certHash is not reset by SetInfoUnavailableValues, so a failed query keeps the
                // hash read last time.
                di.provisioningInfo.certHash = hash;
            });
            GetNetworkInfo(ref d);
            GetNetworkConnectionInfo(ref d);
            GetNetworkConnectionPolicy(ref d);
            GetWLANLinkInfo(ref d);
            // Called on every general-tab refresh, but it reads the registry only while AllEvents
            // is empty.
            LoadEventHistory(d);
        }

        /// <summary>
        /// Reads the event history that EventList.writeExistListToUserRegistry keeps in the user's
        /// registry, once per DataInfo.
        /// </summary>
        private static void LoadEventHistory(DataInfo d)
        {
            // A non-empty list means events were already loaded or have since arrived, so the
            // registry is not read again over them.
            if (d.AllEvents.Count > 0)
            {
                return;
            }
            string history = RegistryManger.GetRegistryValue(RegistryManger.EventHistory, RegistryType.CurrentUser, RegistryManger.PIcon_EventHistory);
            // Lines are split on the newline that writeExistListToUserRegistry joins them with;
            // empty lines are skipped.
            foreach (string line in history.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] fields = line.Split('|');
                // A line is used only if it has exactly three |-separated fields and all three
                // parse; otherwise it is skipped. For example, "12|638000000000000000|True" loads
                // a KVM_SESSION_STARTED event that is still marked new.
                if (fields.Length == 3 && int.TryParse(fields[0], out int type) && long.TryParse(fields[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out long ticks) && bool.TryParse(fields[2], out bool isNew))
                {
                    // The constructor marks the event new and not from the service. IsNew is then
                    // replaced by the saved flag, while NewFromLMS stays false because it is never
                    // saved.
                    EventData e = new EventData((EEventType)type, new DateTime(ticks)) { IsNew = isNew };
                    // Assigning by Key instead of calling Add lets a repeated line, with the same
                    // ticks and type and so the same key, replace the earlier entry instead of
                    // throwing.
                    d.AllEvents[e.Key] = e;
                }
            }
        }

        public static void GetKVMData(ref DataInfo d)
        {
            Use(d);
            KVM kvm = d._KVM;
            Try("GetKVMData", () =>
            {
                Pthi.GetKvmRedirectionState(out bool enabled, out bool connected);
                kvm.KVMEnabled = ToEnabled(enabled);
                kvm.KVMsession = connected ? EConnectionStatus.CONNECTED : EConnectionStatus.NOT_CONNECTED;
            });
        }

        public static void GetRedirectionData(ref DataInfo d)
        {
            Use(d);
            AMTInfo amt = d._AMTInfo;
            Try("GetRedirectionData(status)", () =>
            {
                // One call gives both session flags; ToActive treats any non-zero value as active.
                Pthi.GetRedirectionStatus(out short sol, out short ider);
                amt.SOLActivatation = ToActive(sol);
                amt.IDERActivatation = ToActive(ider);
            });
            Try("GetRedirectionData(defense)", () => { Pthi.GetSystemDefenseStatus(out short status); amt.SystemDefenseActivatation = ToActive(status); });
        }

        public static void GetUCData(ref DataInfo d)
        {
            Use(d);
            UserConsent consent = d.userConsent;
            Try("GetUCData(state)", () =>
            {
                Pthi.GetUserConsentState(out short state, out LmsUserConsentPolicy policy);
                consent.UserConsentState = ToUserConsentState(state);
                consent.UserConsentPolicy = ToUserConsentPolicy(policy);
            });
            Try("GetUCData(sprite)", () =>
            {
                // Both values are cast unchecked, so a zoom of 0 or 4 becomes an unnamed UCZooms
                // value. Language and Zoom have no reset value, so a failed query keeps the
                // earlier ones.
                Pthi.GetSpriteParameters(out short language, out short zoom);
                consent.Language = (UCLanguages)language;
                consent.Zoom = (UCZooms)zoom;
            });
        }

        /// <summary>
        /// The refresh after the first load: the same queries without resetting the values.
        /// </summary>
        public static void LoadFWData(ref DataInfo d)
        {
            // SetInfoUnavailableValues is not called here, so a query that fails now leaves the
            // value read last time instead of the unavailable state.
            GetManageabilityInfo(ref d);
            GetGeneralTabData(ref d);
            GetKVMData(ref d);
            GetRedirectionData(ref d);
            GetUCData(ref d);
        }

        /// <summary>
        /// Takes only the CommonServicesInfo and does not record a DataInfo, so Pthi works through
        /// whichever DataInfo was recorded before this call.
        /// </summary>
        public static void GetCommonServiceInfo(ref CommonServicesInfo c)
        {
            // Copied because a lambda cannot capture a ref parameter.
            CommonServicesInfo info = c;
            Try("GetCommonServiceInfo(FW)", () => { Pthi.GetAmtVersion(out string v); info.FWVersion = v; });
            Try("GetCommonServiceInfo(LMS)", () => { Pthi.GetLmsVersion(out string v); info.LMSVersion = v; });
            Try("GetCommonServiceInfo(HECI)", () => { Pthi.GetHeciVersion(out string v); info.HECIVersion = v; });
            Try("GetCommonServiceInfo(UUID)", () => { Pthi.GetSystemUUID(out string v); info.SystemUUID = v; });
            // The short is cast straight into EME_RESET_REASON; for example, reason 2 is held and
            // shown as 2.
            Try("GetCommonServiceInfo(reset)", () => { Pthi.GetLastResetReason(out short r); info.LastMEResetReason = (EME_RESET_REASON)r; });
            GetPowerPolicy(ref c);
        }

        public static void GetPowerPolicy(ref CommonServicesInfo c)
        {
            CommonServicesInfo info = c;
            Try("GetPowerPolicy", () => { Pthi.GetPowerPolicy(out string policy); info.PowerPolicy = policy; });
        }

        /// <summary>
        /// Interface 0 is the wired one, 1 the wireless one.
        /// </summary>
        public static void GetNetworkInfo(ref DataInfo d)
        {
            Use(d);
            NetworkInformation net = d.networkInformation;
            net.ShowWiredInfo = Try("GetNetworkInfo(wired)", () =>
            {
                // Interface 0; the last two outputs are discarded. ShowWiredInfo becomes true only
                // when this query finishes, so a failure hides the wired details instead of
                // showing stale or unavailable ones.
                Pthi.GetNetworkSettings(0, out short dhcp, out string ip, out string mac, out short link, out short _, out short _);
                net.wiredInfo.DhcpEnabled = dhcp != 0 ? EAMT_DHCP_ACTIVE.ACTIVE : EAMT_DHCP_ACTIVE.PASSIVE;
                net.wiredInfo.Ipv4Address = ip;
                net.wiredInfo.MacAddress = mac;
                net.wiredInfo.LinkStatus = link != 0 ? ELinkStatus.LINK_UP : ELinkStatus.LINK_DOWN;
            });
            net.ShowWirelessInfo = Try("GetNetworkInfo(wireless)", () =>
            {
                Pthi.GetNetworkSettings(1, out short dhcp, out string ip, out string mac, out short link, out short _, out short configured);
                net.wirelessInfo.DhcpEnabled = dhcp != 0 ? EAMT_DHCP_ACTIVE.ACTIVE : EAMT_DHCP_ACTIVE.PASSIVE;
                net.wirelessInfo.Ipv4Address = ip;
                net.wirelessInfo.MacAddress = mac;
                net.wirelessInfo.LinkStatus = link != 0 ? ELinkStatus.LINK_UP : ELinkStatus.LINK_DOWN;
                // The last output is stored as the text "1" or "0" in Enabled, which otherwise
                // holds UNAVAILABLE from the reset.
                net.wirelessInfo.Enabled = configured != 0 ? "1" : "0";
            });
            Try("GetNetworkInfo(wired IPv6)", () =>
            {
                Pthi.GetIPv6NetworkSettings(0, out string _, out string _, out string _, out object addresses, out bool enabled);
                // An answer that is not a string array, null included, leaves Ipv6Address null,
                // the same as after SetInfoUnavailableValues.
                net.wiredInfo.Ipv6Address = addresses as string[];
                net.wiredInfo.IPv6Enable = ToEnabled(enabled);
            });
            Try("GetNetworkInfo(wireless IPv6)", () =>
            {
                Pthi.GetIPv6NetworkSettings(1, out string _, out string _, out string _, out object addresses, out bool enabled);
                net.wirelessInfo.Ipv6Address = addresses as string[];
                net.wirelessInfo.IPv6Enable = ToEnabled(enabled);
            });
        }

        public static void GetAMTProvisionStateProgress(ref DataInfo d)
        {
            Use(d);
            AMTInfo amt = d._AMTInfo;
            Try("GetAMTProvisionStateProgress", () => { Pthi.GetProvisioningState(out short state); amt.AMTProvisionProgress = ToProvisioningProgress(state); });
        }

        /// <summary>
        /// The firmware's state is kept in FWRemoteAccessConnectionStatus. The shown state follows
        /// it, except that a disconnect or cancel the user started stays shown until the firmware
        /// reports the connection closed.
        /// </summary>
        public static void GetNetworkConnectionInfo(ref DataInfo d)
        {
            Use(d);
            AMTInfo amt = d._AMTInfo;
            Try("GetNetworkConnectionInfo", () =>
            {
                Pthi.GetNetworkConnectionStatus(out short status, out short type, out short trigger);
                amt.FWRemoteAccessConnectionStatus = ToConnectionStatus(status);
                // Worked case: the user started a disconnect, so the shown state is DISCONNECTING.
                // While the firmware still reports 2 (CONNECTED), the shown state stays
                // DISCONNECTING; once the firmware reports 0, both fields become DISCONNECTED.
                bool closing = amt.RemoteAccessConnectionStatus == ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_DISCONNECTING
                    || amt.RemoteAccessConnectionStatus == ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CANCELING;
                if (!closing || amt.FWRemoteAccessConnectionStatus == ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_DISCONNECTED)
                {
                    amt.RemoteAccessConnectionStatus = amt.FWRemoteAccessConnectionStatus;
                }
                // Types outside 0 to 3 and triggers outside 0 to 2 fall back to UNKNOWN. For
                // example, type 7 gives AMT_NETWORK_CONNECTION_UNKNOWN, and trigger 3 gives
                // REMOTE_ACCESS_CONNECTION_TRIGGER_UNKNOWN, which is itself 3.
                amt.AMTConnectionType = type >= 0 && type <= 3 ? (EAMTConnectionType)type : EAMTConnectionType.AMT_NETWORK_CONNECTION_UNKNOWN;
                amt.RemoteAccessTrigger = trigger >= 0 && trigger <= 2 ? (EAMTConnectionTrigger)trigger : EAMTConnectionTrigger.REMOTE_ACCESS_CONNECTION_TRIGGER_UNKNOWN;
            });
        }

        public static void GetNetworkConnectionPolicy(ref DataInfo d)
        {
            Use(d);
            AMTInfo amt = d._AMTInfo;
            // Non-zero means enabled; the result is Enabled or Disabled, never NotSupported.
            Try("GetNetworkConnectionPolicy(enabled)", () => { Pthi.GetUserInitiatedEnabled(out short v); amt.ISCIRAEnabled = ToEnabled(v != 0); });
            Try("GetNetworkConnectionPolicy(rule)", () =>
            {
                Pthi.UserInitiatedPolicyRuleExists(out short v);
                amt.IsCIRAPolicyConfigured = v != 0 ? ECIRAUserInitiatedPolicyExists.EXISTS : ECIRAUserInitiatedPolicyExists.NOT_EXISTS;
            });
            Try("GetNetworkConnectionPolicy(local rule)", () =>
            {
                Pthi.UserInitiatedPolicyRuleForLocalMpsExists(out short v);
                amt.IsLocalMpsCIRAPolicyConfigured = v != 0 ? ECIRAUserInitiatedPolicyLocalMpsExists.EXISTS : ECIRAUserInitiatedPolicyLocalMpsExists.NOT_EXISTS;
            });
            Try("GetNetworkConnectionPolicy(subscription)", () =>
            {
                Pthi.CilaFilterCollectionSubscriptionExists(out short v);
                amt.ISCILAConfigured = v != 0 ? ECILASubscriptionExists.EXISTS : ECILASubscriptionExists.NOT_EXISTS;
            });
        }

        public static void GetWLANLinkInfo(ref DataInfo d)
        {
            Use(d);
            NetworkInformation.WirelessInfo wireless = d.networkInformation.wirelessInfo;
            Try("GetWLANLinkInfo", () =>
            {
                Pthi.GetWlanLinkInfo(out uint preference, out uint control, out uint protection);
                wireless.Preference = ToWlanControl(preference);
                wireless.Control = ToWlanControl(control);
                // Protection 0 to 2 is cast by position to NOT_EXIST, PASSIVE or HIGH; 3 or more
                // gives INFORMATION_UNAVAILABLE.
                wireless.Protection = protection <= 2 ? (EWLANProtection)protection : EWLANProtection.INFORMATION_UNAVAILABLE;
            });
        }

        /// <summary>
        /// Returns INFORMATION_UNAVAILABLE when the query fails. The session converts through int,
        /// so SOL, IDER and KVM are sent as 0, 1 and 2.
        /// </summary>
        public static EAMT_CONNECTION_INTERFACE GetRedirectionSessionLinkTechnology(RedirectionSession session)
        {
            EAMT_CONNECTION_INTERFACE result = EAMT_CONNECTION_INTERFACE.INFORMATION_UNAVAILABLE;
            Try("GetRedirectionSessionLinkTechnology", () =>
            {
                Pthi.GetRedirectionSessionLinkTechnology((LmsRedirectionSessionType)(int)session, out short link);
                // Only 1 means wireless; every other answer, whether 0 or an unexpected number,
                // reads as wired.
                result = link == 1 ? EAMT_CONNECTION_INTERFACE.WIRELESS : EAMT_CONNECTION_INTERFACE.WIRED;
            });
            return result;
        }

        /// <summary>
        /// False when the request could not be made; the firmware's answer is in status.
        /// </summary>
        public static bool InitiatedUserConnection(out short status)
        {
            // Starts at -1, which is what status holds if the request fails without the call
            // writing an answer.
            short answer = -1;
            // An out parameter cannot be captured by a lambda, so the answer goes to a local and
            // is copied into status afterwards.
            bool made = Try("InitiatedUserConnection", () => Pthi.InitiateUserConnection(out answer));
            status = answer;
            return made;
        }

        /// <summary>
        /// Like the commands below it, this returns true only when the call did not throw; any
        /// value the call returns is discarded by the Action lambda.
        /// </summary>
        public static bool CloseUserInitiatedConnection()
        {
            return Try("CloseUserInitiatedConnection", () => Pthi.CloseUserInitiatedConnection());
        }

        public static bool StopSessions()
        {
            return Try("StopSessions", () => Pthi.TerminateRemedySessions());
        }

        public static bool TakeWLANControl()
        {
            return Try("TakeWLANControl", () => Pthi.SetLinkPreferenceToHost());
        }

        public static bool setKVMLanguage(short language)
        {
            return Try("setKVMLanguage", () => Pthi.SetSpriteLanguage(language));
        }

        public static bool setKVMZoom(short zoom)
        {
            return Try("setKVMZoom", () => Pthi.SetSpriteZoom(zoom));
        }

        public static bool UpdateScreenSetting(LmsExtendedDisplayParameters displays, short numOfDisplays)
        {
            return Try("UpdateScreenSetting", () => Pthi.UpdateScreenSettings2(displays, numOfDisplays));
        }

        /// <summary>
        /// Fills dataInfo.auditLogs; an empty text when the log cannot be read.
        /// </summary>
        public static void GetAuditLogs()
        {
            // Starts empty so that a failed read leaves auditLogs empty; a null answer is also
            // turned into an empty string.
            string logs = "";
            Try("GetAuditLogs", () => Lms.Get_AT_DeviceClass().GetAuditLogs(out logs));
            // This line is outside Try, so it needs a DataInfo already recorded by an earlier
            // call.
            _dataInfo.auditLogs = logs ?? "";
        }

        /// <summary>
        /// A new language for the consent message may need a firmware language update, so the
        /// language can be changed only where firmware updates are allowed. Checked once.
        /// </summary>
        public static bool checkLanguageUpdate()
        {
            // Needs a recorded DataInfo. The first call copies IsAllowFlashUpdate; later calls
            // return that copy even if the setting has changed since.
            KVM kvm = _dataInfo._KVM;
            if (!kvm.CheckedLanguageUpdate)
            {
                kvm.EnableLanguageUpdate = _dataInfo.commonServicesInfo.IsAllowFlashUpdate;
                kvm.CheckedLanguageUpdate = true;
            }
            return kvm.EnableLanguageUpdate;
        }

        /// <summary>
        /// Subscribes to the service's alerts, again after the service restarted. Each alert is
        /// kept in the event history and raised on the main window's Alert source.
        /// </summary>
        public static void SubscribeForEvents()
        {
            Try("SubscribeForEvents", () =>
            {
                // Detaching first stops a repeated call from leaving the previous source attached
                // as well, which would record and raise each alert twice.
                if (_alerts != null)
                {
                    _alerts.OnAlertArrived -= OnAlertArrived;
                }
                // If fetching the new source throws, no handler is attached until the next call
                // succeeds.
                _alerts = Lms.Get_UNSAlertClass();
                _alerts.OnAlertArrived += OnAlertArrived;
            });
        }

        private static void OnAlertArrived(ushort category, uint id, string message, string messageArg, string messageID, string dateTime)
        {
            Log.Verbose("Alert " + id + " " + message);
            // A dateTime that the invariant culture cannot parse falls back to the local time now,
            // so the event is still recorded.
            var alert = new LMSAlertArgs
            {
                AlertId = (int)id,
                dateTime = DateTime.TryParse(dateTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime time) ? time : DateTime.Now,
                param = messageArg
            };
            // The event is saved before it is raised, so when it is kept at all, it is already in
            // AllEvents by the time the main window's handlers run.
            AddToEventHistory(alert);
            Forms.MainForm.Alert.RaiseLMSAlert(alert);
        }

        /// <summary>
        /// An event the user is not told of now, because notifications are off, stays marked as
        /// new from the service so that its notification can follow later. An event that the
        /// program gives no text (SetEventDataLocalizedStr leaves its description unset) is not
        /// kept.
        /// </summary>
        private static void AddToEventHistory(LMSAlertArgs alert)
        {
            // Ids without a member, such as 30 to 43 or anything above 68, are ignored.
            if (!Enum.IsDefined(typeof(EEventType), alert.AlertId))
            {
                return;
            }
            // fromLms is the inverse of ShowUserNotification: with notifications on, the event is
            // not marked for a later notification.
            EventData e = new EventData((EEventType)alert.AlertId, alert.dateTime, !_dataInfo.generalInformation.ShowUserNotification);
            EventDataLocalized text = new EventDataLocalized(e);
            // A fresh GUIStrings serves only as the target of the localization call. Its texts are
            // discarded; only EventDescription is checked.
            GUIStrings strings = new GUIStrings();
            DataInfoDataAccessLayer.SetEventDataLocalizedStr(ref text, ref _dataInfo, ref strings);
            if (text.EventDescription == null)
            {
                return;
            }
            // Keyed by time and type, so the same alert with the same time replaces its earlier
            // entry. The whole list is then rewritten to the registry for every alert that is
            // kept.
            _dataInfo.AllEvents[e.Key] = e;
            _dataInfo.AllEvents.writeExistListToUserRegistry();
        }

        /// <summary>
        /// The host side of the data this program keeps: the network settings.
        /// </summary>
        public static void LoadHostInfo(ref DataInfo d)
        {
            // Reads only the network settings, through GetNetworkInfo, which also records d as
            // current.
            GetNetworkInfo(ref d);
        }
    }
}
