// Stand-in for the management service's PTHI command coclass: each query answers from the
// firmware state file (FirmwareState) and each command changes that state and writes it back.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace AMT_COM_InterfaceLib
{
    public class PTHI_CommandsClass
    {
        public PTHI_CommandsClass()
        {
            FirmwareState.CheckInstalled();
        }

        static string Net(short connectionType)
        {
            return connectionType == 0 ? "wired" : connectionType == 1 ? "wireless" : "network" + connectionType;
        }

        public virtual void CILAFilterCollectionSubscriptionExists(out short pExists)
        {
            FirmwareState.Enter(nameof(CILAFilterCollectionSubscriptionExists));
            pExists = FirmwareState.GetShort("remoteAccess.cilaSubscription");
        }

        /// <summary>Closes a connection that is being set up or open; with none, the state stays
        /// disconnected.</summary>
        public virtual void CloseUserInitiatedConnection()
        {
            FirmwareState.Enter(nameof(CloseUserInitiatedConnection));
            var status = FirmwareState.GetShort("remoteAccess.status");
            if (status == 1 || status == 2) FirmwareState.Set("remoteAccess.status", 3);
        }

        public virtual void GetAMTVersion(out string AMTVersion)
        {
            FirmwareState.Enter(nameof(GetAMTVersion));
            AMTVersion = FirmwareState.Get("amt.version");
        }

        public virtual void GetConfigurationInfo(out short pControlMode, out short pProvisioningMethod, out string pCreationTimeStamp, out byte[] pCertHash)
        {
            FirmwareState.Enter(nameof(GetConfigurationInfo));
            pControlMode = FirmwareState.GetShort("provisioning.controlMode");
            pProvisioningMethod = FirmwareState.GetShort("provisioning.method");
            pCreationTimeStamp = FirmwareState.Get("provisioning.created");
            pCertHash = FirmwareState.GetBytes("provisioning.certHash");
        }

        public virtual void GetHeciVersion(out string sVersion)
        {
            FirmwareState.Enter(nameof(GetHeciVersion));
            sVersion = FirmwareState.Get("heci.version");
        }

        public virtual void GetIPv6NetworkSettings(short ConnectionType, out string IPv6DefaultRouter, out string PrimaryDNS, out string SecondaryDNS, out object pResponse, out bool pIpv6Enable)
        {
            FirmwareState.Enter(nameof(GetIPv6NetworkSettings));
            var net = Net(ConnectionType);
            IPv6DefaultRouter = FirmwareState.Get(net + ".ipv6.router");
            PrimaryDNS = FirmwareState.Get(net + ".ipv6.dns1");
            SecondaryDNS = FirmwareState.Get(net + ".ipv6.dns2");
            var addresses = FirmwareState.Get(net + ".ipv6.addresses");
            pResponse = addresses.Length == 0 ? new string[0] : addresses.Split(',');
            pIpv6Enable = FirmwareState.GetBool(net + ".ipv6.enabled");
        }

        public virtual void GetKVMRedirectionState(out bool pEnabled, out bool pConnected)
        {
            FirmwareState.Enter(nameof(GetKVMRedirectionState));
            pEnabled = FirmwareState.GetBool("kvm.enabled");
            pConnected = FirmwareState.GetBool("kvm.connected");
        }

        public virtual void GetLastResetReason(out short pReason)
        {
            FirmwareState.Enter(nameof(GetLastResetReason));
            pReason = FirmwareState.GetShort("fw.lastResetReason");
        }

        public virtual void GetLMSVersion(out string sVersion)
        {
            FirmwareState.Enter(nameof(GetLMSVersion));
            sVersion = FirmwareState.Get("lms.version");
        }

        /// <summary>A connection that was being set up or closed is reported once in that state,
        /// then as done, as the firmware moves on; the clients are told (alerts 21 connected,
        /// 22 disconnected).</summary>
        public virtual void GetNetworkConnectionStatus(out short pStatus, out short pConnectionType, out short pConnectionTrigger)
        {
            FirmwareState.Enter(nameof(GetNetworkConnectionStatus));
            pStatus = FirmwareState.GetShort("remoteAccess.status");
            pConnectionType = FirmwareState.GetShort("remoteAccess.type", 3);
            pConnectionTrigger = FirmwareState.GetShort("remoteAccess.trigger");
            if (pStatus == 1)
            {
                FirmwareState.Set("remoteAccess.status", 2);
                FirmwareState.QueueAlert(21, "Remote connection established");
            }
            if (pStatus == 3)
            {
                FirmwareState.Set("remoteAccess.status", 0);
                FirmwareState.QueueAlert(22, "Remote connection closed");
            }
        }

        public virtual void GetNetworkSettings(short ConnectionType, out short pDhcpEnabled, out string bstrIpAddress, out string bstrMacAddress, out short pLinkStatus, out short pWirelessControl, out short pWirelessConfEnabled)
        {
            FirmwareState.Enter(nameof(GetNetworkSettings));
            var net = Net(ConnectionType);
            pDhcpEnabled = FirmwareState.GetShort(net + ".dhcp");
            bstrIpAddress = FirmwareState.Get(net + ".ip");
            bstrMacAddress = FirmwareState.Get(net + ".mac");
            pLinkStatus = FirmwareState.GetShort(net + ".link");
            pWirelessControl = FirmwareState.GetShort(net + ".wirelessControl");
            pWirelessConfEnabled = FirmwareState.GetShort(net + ".wirelessConfEnabled");
        }

        public virtual void GetPowerPolicy(out string bstrPolicy)
        {
            FirmwareState.Enter(nameof(GetPowerPolicy));
            bstrPolicy = FirmwareState.Get("power.policy");
        }

        public virtual void GetProvisioningMode(out short pProvisioningMode)
        {
            FirmwareState.Enter(nameof(GetProvisioningMode));
            pProvisioningMode = FirmwareState.GetShort("provisioning.mode");
        }

        public virtual void GetProvisioningState(out short pProvisioningState)
        {
            FirmwareState.Enter(nameof(GetProvisioningState));
            pProvisioningState = FirmwareState.GetShort("provisioning.state");
        }

        public virtual void GetProvisioningTlsMode(out short pProvisioningTlsMode)
        {
            FirmwareState.Enter(nameof(GetProvisioningTlsMode));
            pProvisioningTlsMode = FirmwareState.GetShort("provisioning.tlsMode");
        }

        public virtual void GetRedirectionSessionLinkTechnology(REDIRECTION_SESSION_TYPE sessionType, out short pLinkTechnology)
        {
            FirmwareState.Enter(nameof(GetRedirectionSessionLinkTechnology));
            pLinkTechnology = FirmwareState.GetShort("redirection." + sessionType + ".link");
        }

        public virtual void GetRedirectionStatus(out short pSOL, out short pIDER)
        {
            FirmwareState.Enter(nameof(GetRedirectionStatus));
            pSOL = FirmwareState.GetShort("redirection.sol");
            pIDER = FirmwareState.GetShort("redirection.ider");
        }

        public virtual void GetSpriteLanguage(out short Language)
        {
            FirmwareState.Enter(nameof(GetSpriteLanguage));
            Language = FirmwareState.GetShort("userConsent.language");
        }

        public virtual void GetSpriteParameters(out short Language, out short Zoom)
        {
            FirmwareState.Enter(nameof(GetSpriteParameters));
            Language = FirmwareState.GetShort("userConsent.language");
            Zoom = FirmwareState.GetShort("userConsent.zoom", 1);
        }

        public virtual void GetSpriteZoom(out short Zoom)
        {
            FirmwareState.Enter(nameof(GetSpriteZoom));
            Zoom = FirmwareState.GetShort("userConsent.zoom", 1);
        }

        public virtual void GetSystemDefenseStatus(out short pStatus)
        {
            FirmwareState.Enter(nameof(GetSystemDefenseStatus));
            pStatus = FirmwareState.GetShort("redirection.systemDefense");
        }

        public virtual void GetSystemUUID(out string bstrUUID)
        {
            FirmwareState.Enter(nameof(GetSystemUUID));
            bstrUUID = FirmwareState.Get("system.uuid");
        }

        public virtual void GetUserConsentState(out short pState, out USER_CONSENT_POLICY pPolicy)
        {
            FirmwareState.Enter(nameof(GetUserConsentState));
            pState = FirmwareState.GetShort("userConsent.state");
            pPolicy = (USER_CONSENT_POLICY)FirmwareState.GetShort("userConsent.policy");
        }

        public virtual void GetUserInitiatedEnabled(out short pStatus)
        {
            FirmwareState.Enter(nameof(GetUserInitiatedEnabled));
            pStatus = FirmwareState.GetShort("remoteAccess.userInitiatedEnabled");
        }

        public virtual void getWebUIState(out short pState)
        {
            FirmwareState.Enter(nameof(getWebUIState));
            pState = FirmwareState.GetShort("webui.state");
        }

        public virtual void GetWLANLinkInfo(out uint pPreference, out uint pControl, out uint pProtection)
        {
            FirmwareState.Enter(nameof(GetWLANLinkInfo));
            pPreference = FirmwareState.GetUInt("wlan.preference");
            pControl = FirmwareState.GetUInt("wlan.control");
            pProtection = FirmwareState.GetUInt("wlan.protection");
        }

        /// <summary>Answers the next code of remoteAccess.initiateStatus (a comma list, used up
        /// one code a call; 0 when empty). On 0 the connection starts; a connection type that
        /// was unknown becomes the one the engine finds, remoteAccess.connectType.</summary>
        public virtual void InitiateUserConnection(out short pStatus)
        {
            FirmwareState.Enter(nameof(InitiateUserConnection));
            var codes = new List<string>(FirmwareState.Get("remoteAccess.initiateStatus").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            pStatus = 0;
            if (codes.Count > 0)
            {
                pStatus = short.Parse(codes[0].Trim(), CultureInfo.InvariantCulture);
                codes.RemoveAt(0);
            }
            FirmwareState.Set("remoteAccess.initiateStatus", string.Join(",", codes.ToArray()));
            if (pStatus == 0)
            {
                FirmwareState.Set("remoteAccess.status", 1, "remoteAccess.trigger", 0);
                if (FirmwareState.GetShort("remoteAccess.type", 3) == 3)
                    FirmwareState.Set("remoteAccess.type", FirmwareState.GetShort("remoteAccess.connectType", 2));
            }
        }

        public virtual void IsRebootAfterProvisioningNeeded(out bool pNeeded)
        {
            FirmwareState.Enter(nameof(IsRebootAfterProvisioningNeeded));
            pNeeded = FirmwareState.GetBool("provisioning.rebootNeeded");
        }

        public virtual void OpenUserInitiatedConnection()
        {
            FirmwareState.Enter(nameof(OpenUserInitiatedConnection));
            FirmwareState.Set("remoteAccess.status", 1);
        }

        public virtual void ProxyAddProxyEntry(string proxy_fqdn, ushort proxy_port, byte[] gateway_mac_address, string network_dns_suffix)
        {
            FirmwareState.Enter(nameof(ProxyAddProxyEntry));
            FirmwareState.Set("proxy.entry", proxy_fqdn + ":" + proxy_port + " " + BitConverter.ToString(gateway_mac_address ?? new byte[0]) + " " + network_dns_suffix);
        }

        public virtual void SetLinkPreferenceToHost()
        {
            FirmwareState.Enter(nameof(SetLinkPreferenceToHost));
            FirmwareState.Set("wlan.preference", 2, "wlan.control", 2);
        }

        public virtual void SetSpriteLanguage(short Language)
        {
            FirmwareState.Enter(nameof(SetSpriteLanguage));
            FirmwareState.Set("userConsent.language", Language);
        }

        public virtual void SetSpriteZoom(short Zoom)
        {
            FirmwareState.Enter(nameof(SetSpriteZoom));
            FirmwareState.Set("userConsent.zoom", Zoom);
        }

        public virtual void snmpEventSubscriberExists(out short pExists)
        {
            FirmwareState.Enter(nameof(snmpEventSubscriberExists));
            pExists = FirmwareState.GetShort("remoteAccess.snmpSubscriber");
        }

        public virtual void TerminateKVMSession()
        {
            FirmwareState.Enter(nameof(TerminateKVMSession));
            FirmwareState.Set("kvm.connected", false);
        }

        /// <summary>Ends the redirection sessions and tells the clients of each one that ended
        /// (alerts 4 console, 6 storage, 13 remote control).</summary>
        public virtual void TerminateRemedySessions()
        {
            FirmwareState.Enter(nameof(TerminateRemedySessions));
            bool sol = FirmwareState.GetShort("redirection.sol") != 0;
            bool ider = FirmwareState.GetShort("redirection.ider") != 0;
            bool kvm = FirmwareState.GetBool("kvm.connected");
            FirmwareState.Set("redirection.sol", 0, "redirection.ider", 0, "kvm.connected", false, "userConsent.state", 0);
            if (sol) FirmwareState.QueueAlert(4, "SOL session ended");
            if (ider) FirmwareState.QueueAlert(6, "IDER session ended");
            if (kvm) FirmwareState.QueueAlert(13, "KVM session ended");
        }

        public virtual void UpdateScreenSettings(EXTENDED_DISPLAY_PARAMETERS_ eExtendedDisplayParameters)
        {
            FirmwareState.Enter(nameof(UpdateScreenSettings));
            RecordScreens(eExtendedDisplayParameters, (short)eExtendedDisplayParameters.DisplayParameters.Length);
        }

        public virtual void UpdateScreenSettings2(EXTENDED_DISPLAY_PARAMETERS_ eExtendedDisplayParameters, short numOfDisplays)
        {
            FirmwareState.Enter(nameof(UpdateScreenSettings2));
            RecordScreens(eExtendedDisplayParameters, numOfDisplays);
        }

        static void RecordScreens(EXTENDED_DISPLAY_PARAMETERS_ screens, short count)
        {
            var values = new List<object> { "kvm.screens", count };
            for (int i = 0; i < screens.DisplayParameters.Length; i++)
            {
                var d = screens.DisplayParameters[i];
                values.Add("kvm.screen" + i);
                values.Add(string.Join(",", d.IsActive, d.UpperLeftX, d.UpperLeftY, d.SizeX, d.SizeY, d.Pipe));
            }
            FirmwareState.Set(values.ToArray());
        }

        public virtual void userInitiatedPolicyRuleExists(out short pStatus)
        {
            FirmwareState.Enter(nameof(userInitiatedPolicyRuleExists));
            pStatus = FirmwareState.GetShort("remoteAccess.policyRule");
        }

        public virtual void userInitiatedPolicyRuleForLocalMpsExists(out short pStatus)
        {
            FirmwareState.Enter(nameof(userInitiatedPolicyRuleForLocalMpsExists));
            pStatus = FirmwareState.GetShort("remoteAccess.localMpsRule");
        }

        public virtual void GetPlatformServiceRecord(out string strPSR)
        {
            FirmwareState.Enter(nameof(GetPlatformServiceRecord));
            strPSR = FirmwareState.Get("psr.record");
        }

        public virtual void GetPlatformServiceRecordRaw(out byte[] binPSR)
        {
            FirmwareState.Enter(nameof(GetPlatformServiceRecordRaw));
            binPSR = FirmwareState.GetBytes("psr.raw");
        }

        public virtual void GetUPIDFeatureState(out bool upidState)
        {
            FirmwareState.Enter(nameof(GetUPIDFeatureState));
            upidState = FirmwareState.GetBool("psr.upid");
        }

        public virtual void SetUPIDFeatureState(bool upidState)
        {
            FirmwareState.Enter(nameof(SetUPIDFeatureState));
            FirmwareState.Set("psr.upid", upidState);
        }

        public virtual void SkuMgrQualifiedBrandEntitlements(out uint data)
        {
            FirmwareState.Enter(nameof(SkuMgrQualifiedBrandEntitlements));
            data = FirmwareState.GetUInt("platform.brandEntitlements");
        }
    }
}
