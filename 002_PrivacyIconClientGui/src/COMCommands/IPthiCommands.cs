/*
 * Declares enums for redirection sessions and consent policy, and a broad query-and-control
 * contract. Most members report a status through short, string, bool or byte-array out parameters.
 * A few take input to change settings, add entries, or open, close or end connections and
 * sessions. Nothing here holds state or enforces a call order; that rests with the implementation.
 */
namespace PrivacyIconClientGui.COMCommands
{
    public enum LmsRedirectionSessionType
    {
        SOL_S,
        IDER_S,
        KVM_S,
        /// <summary>
        /// Follows the three session kinds, so its implicit value, 3, is their count rather than a
        /// session type.
        /// </summary>
        SESSION_TYPES_NUM
    }

    public enum LmsUserConsentPolicy
    {
        /// <summary>
        /// Values are set explicitly, with -1 apart from the non-negative ones, so a raw integer
        /// cast to this enum maps straight onto these members; other integers remain legal but have
        /// no name.
        /// </summary>
        ALL_SESSIONS = -1,
        NOT_REQUIRED = 0,
        KVM_ONLY = 1,
    }

    public interface IPthiCommands
    {
        void GetAmtVersion(out string amtVersion);
        void GetLmsVersion(out string lmsVersion);
        void GetHeciVersion(out string heciVersion);
        void GetProvisioningMode(out short provisioningMode);
        void GetProvisioningTlsMode(out short provisioningTlsMode);
        void GetProvisioningState(out short provisioningState);
        void GetNetworkConnectionStatus(out short connectionStatus, out short connectionType, out short connectionTrigger);
        void GetUserInitiatedEnabled(out short userInitiatedStatus);
        void GetWebUIState(out short webUIState);
        void GetPowerPolicy(out string powerPolicy);
        void GetLastResetReason(out short lastResetReason);
        void GetRedirectionStatus(out short solRedirectionStatus, out short iderRedirectionStatus);
        void GetSystemDefenseStatus(out short systemDefenceStatus);
        /// <summary>
        /// connectionType is the only input and selects which connection is reported; every other
        /// parameter is an out result.
        /// </summary>
        void GetNetworkSettings(short connectionType, out short isDhcpEnabled, out string ipAddress, out string macAddress, out short linkStatus, out short wirelessControl, out short wirelessConfigurationEnabled);
        void GetSystemUUID(out string systemUUID);
        void OpenUserInitiatedConnection();
        void CloseUserInitiatedConnection();
        /// <summary>
        /// Takes the same connectionType input as GetNetworkSettings; response is typed as object,
        /// so callers must cast it themselves.
        /// </summary>
        void GetIPv6NetworkSettings(short connectionType, out string ipv6DefaultRouter, out string primaryDns, out string secondaryDns, out object response, out bool ipv6Enabled);
        void TerminateKvmSession();
        void GetKvmRedirectionState(out bool redirectionEnabled, out bool redirectionConnected);
        void GetSpriteLanguage(out short spriteLanguage);
        void SetSpriteLanguage(short spriteLanguage);
        void GetSpriteZoom(out short spriteZoom);
        void SetSpriteZoom(short spriteZoom);
        /// <summary>
        /// Returns in one call the two values that GetSpriteLanguage and GetSpriteZoom return
        /// separately.
        /// </summary>
        void GetSpriteParameters(out short spriteLanguage, out short spriteZoom);
        void GetConfigurationInfo(out short controlMode, out short provisioningMethod, out string creationTimeStamp, out byte[] certificateHash);
        void TerminateRemedySessions();
        void GetUserConsentState(out short userConsentState, out LmsUserConsentPolicy userConsentPolicy);
        void GetWlanLinkInfo(out uint preference, out uint control, out uint protection);
        void SetLinkPreferenceToHost();
        void InitiateUserConnection(out short userConnectionStatus);
        void UserInitiatedPolicyRuleExists(out short policyRuleExists);
        void SnmpEventSubscriberExists(out short snmpSubscriberExists);
        void CilaFilterCollectionSubscriptionExists(out short subscriptionExists);
        void UpdateScreenSettings(LmsExtendedDisplayParameters newExtendedDisplayParameters);
        /// <summary>
        /// Variant of UpdateScreenSettings that also passes a display count alongside the same
        /// parameters.
        /// </summary>
        void UpdateScreenSettings2(LmsExtendedDisplayParameters newExtendedDisplayParameters, short numOfDisplays);
        void GetRedirectionSessionLinkTechnology(LmsRedirectionSessionType sessionType, out short linkTechnology);
        void IsRebootAfterProvisioningNeeded(out bool rebootNeeded);
        void AddProxyEntry(string proxyFqdn, ushort proxyPort, byte[] gatewayMacAddress, string networkDnsSuffix);
        void UserInitiatedPolicyRuleForLocalMpsExists(out short ruleStatus);
        void GetPlatformServiceRecord(out string strPSR);
        /// <summary>
        /// Raw form of GetPlatformServiceRecord, returning bytes instead of a string.
        /// </summary>
        void GetPlatformServiceRecordRaw(out byte[] binPSR);
        void GetUPIDFeatureState(out bool upidState);
        void SetUPIDFeatureState(bool upidState);
        void SkuMgrQualifiedBrandEntitlements(out uint data);
    }
}
