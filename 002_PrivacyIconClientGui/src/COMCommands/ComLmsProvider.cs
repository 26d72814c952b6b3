/*
 * Adapts the COM types of AMT_COM_InterfaceLib to the application's own interfaces, so callers
 * work with IManageabilityCommands, IPthiCommands, IATDevice and IUnsAlert instead of the interop
 * types. Each public factory method at the end builds a new Retry COM object and wraps it in a
 * private adapter; nothing is cached, so every call yields an independent pair. The adapters
 * forward each call to the matching COM member, converting enums by numeric cast, bridging members
 * whose COM spelling differs, and copying the display structure into its COM counterpart. The
 * alert adapter also maps application delegates to COM delegates so that unsubscribing can reach
 * the COM event.
 */
using System;
using System.Collections.Generic;
using AMT_COM_InterfaceLib;

namespace PrivacyIconClientGui.COMCommands
{
    public partial class ComLmsProvider
        : ILmsProvider
    {
        /// <summary>
        /// Adapter from IManageabilityCommands to Manageability_CommandsClassRetry; it keeps no
        /// state besides the wrapped object and adds no logic beyond enum conversion.
        /// </summary>
        private class Manageability_CommandsClassWrapper
            : IManageabilityCommands
        {
            /// <summary>
            /// Set once by the constructor; every method forwards to this one COM object.
            /// </summary>
            private readonly Manageability_CommandsClassRetry _command;
            public Manageability_CommandsClassWrapper(Manageability_CommandsClassRetry command)
            {
                _command = command;
            }

            public void GetTheFeatureState(LmsFeatures feature, out LmsFeatureState featureState)
            {
                // The cast keeps the numeric value: a LmsFeatures value of 3 becomes the FEATURES
                // value 3, so both enums must use the same numbers for the same feature. Nothing
                // is checked, and a value with no counterpart passes through as an unnamed enum
                // value.
                FEATURES lmsfeature = (FEATURES)feature;
                FEATURE_STATE lmsState;
                _command.GetTheFeatureState(lmsfeature, out lmsState);
                // Converted back by the same numeric rule, so a FEATURE_STATE value arrives as the
                // LmsFeatureState with that number.
                featureState = (LmsFeatureState)lmsState;
            }

            public void GetFeaturesState(out short[] featureStates)
            {
                // The array is handed back as the COM call returns it, with no enum conversion;
                // callers interpret each short themselves.
                _command.GetFeaturesState(out featureStates);
            }

            public void GetCustomerType(out LmsCustomerType customerType)
            {
                CUSTOMER_TYPE type;
                _command.GetCustomerType(out type);
                customerType = (LmsCustomerType)type;
            }

            public void GetPlatformType(out LmsPlatformType platformType)
            {
                PLATFORM_TYPE type;
                _command.GetPlatformType(out type);
                platformType = (LmsPlatformType)type;

            }

            public void GetManageabilityMode(out LmsManageabilityMode manageabilityMode)
            {
                MENAGEABILTY_MODE type;
                // The COM member is spelled GetMenageabiltyMode and its enum MENAGEABILTY_MODE;
                // the result is cast by value to LmsManageabilityMode.
                _command.GetMenageabiltyMode(out type);
                manageabilityMode = (LmsManageabilityMode)type;
            }

            public void GetFWInfo(out string mebxVersion, out uint biosBootState, out bool cryptoFuseEnabled, out bool localFWupdateEnabled)
            {
                // All four firmware values come back from a single COM call.
                _command.GetFWInfo(out mebxVersion, out biosBootState, out cryptoFuseEnabled, out localFWupdateEnabled);
            }

            public void GetPmcVersion(out string pmcVersion)
            {
                _command.GetPMCVersion(out pmcVersion);
            }

            public void GetMeasuredBootState(out bool measuredBootState)
            {
                // The COM counterpart is named IsMeasuredBootState.
                _command.IsMeasuredBootState(out measuredBootState);
            }

            public void GetCpuBrand(out LmsCpuBrand cpuBrand)
            {
                // The COM side reports the brand as a short; a returned 2 becomes the LmsCpuBrand
                // member whose value is 2.
                short brand;
                _command.GetCPUBrand(out brand);
                cpuBrand = (LmsCpuBrand)brand;
            }
        }


        /// <summary>
        /// Adapter from IPthiCommands to PTHI_CommandsClassRetry; most methods pass short codes
        /// through unchanged, leaving their meaning to the caller, and only a few convert enums.
        /// </summary>
        private class PTHI_CommandsClassWrapper
            : IPthiCommands
        {
            private readonly PTHI_CommandsClassRetry _command;

            public PTHI_CommandsClassWrapper(PTHI_CommandsClassRetry command)
            {
                _command = command;
            }
            public void GetAmtVersion(out string amtVersion)
            {
                _command.GetAMTVersion(out amtVersion);
            }

            public void GetLmsVersion(out string lmsVersion)
            {
                _command.GetLMSVersion(out lmsVersion);
            }

            public void GetHeciVersion(out string heciVersion)
            {
                _command.GetHeciVersion(out heciVersion);
            }

            public void GetProvisioningMode(out short provisioningMode)
            {
                _command.GetProvisioningMode(out provisioningMode);
            }

            public void GetProvisioningTlsMode(out short provisioningTlsMode)
            {
                _command.GetProvisioningTlsMode(out provisioningTlsMode);
            }

            public void GetProvisioningState(out short provisioningState)
            {
                _command.GetProvisioningState(out provisioningState);
            }

            public void GetNetworkConnectionStatus(out short connectionStatus, out short connectionType, out short connectionTrigger)
            {
                _command.GetNetworkConnectionStatus(out connectionStatus, out connectionType, out connectionTrigger);
            }

            public void GetUserInitiatedEnabled(out short userInitiatedStatus)
            {
                _command.GetUserInitiatedEnabled(out userInitiatedStatus);
            }

            public void GetWebUIState(out short webUIState)
            {
                // The COM member is spelled getWebUIState, in lower camel case.
                _command.getWebUIState(out webUIState);
            }

            public void GetPowerPolicy(out string powerPolicy)
            {
                _command.GetPowerPolicy(out powerPolicy);
            }

            public void GetLastResetReason(out short lastResetReason)
            {
                _command.GetLastResetReason(out lastResetReason);
            }

            public void GetRedirectionStatus(out short solRedirectionStatus, out short iderRedirectionStatus)
            {
                _command.GetRedirectionStatus(out solRedirectionStatus, out iderRedirectionStatus);
            }

            public void GetSystemDefenseStatus(out short systemDefenceStatus)
            {
                _command.GetSystemDefenseStatus(out systemDefenceStatus);
            }

            /// <summary>
            /// connectionType selects which network interface is reported and is passed to COM
            /// unchanged.
            /// </summary>
            public void GetNetworkSettings(short connectionType, out short isDhcpEnabled, out string ipAddress, out string macAddress,
                out short linkStatus, out short wirelessControl, out short wirelessConfigurationEnabled)
            {
                _command.GetNetworkSettings(connectionType, out isDhcpEnabled, out ipAddress, out macAddress, out linkStatus,
                     out wirelessControl, out wirelessConfigurationEnabled);
            }

            public void GetSystemUUID(out string systemUUID)
            {
                _command.GetSystemUUID(out systemUUID);
            }

            public void OpenUserInitiatedConnection()
            {
                _command.OpenUserInitiatedConnection();
            }

            public void CloseUserInitiatedConnection()
            {
                _command.CloseUserInitiatedConnection();
            }

            /// <summary>
            /// The response value is returned as a plain object, with no conversion or typing
            /// applied here.
            /// </summary>
            public void GetIPv6NetworkSettings(short connectionType, out string ipv6DefaultRouter, out string primaryDns, out string secondaryDns, out object response, out bool ipv6Enabled)
            {
                _command.GetIPv6NetworkSettings(connectionType, out ipv6DefaultRouter, out primaryDns, out secondaryDns, out response, out ipv6Enabled);
            }

            public void TerminateKvmSession()
            {
                _command.TerminateKVMSession();
            }

            public void GetKvmRedirectionState(out bool redirectionEnabled, out bool redirectionConnected)
            {
                _command.GetKVMRedirectionState(out redirectionEnabled, out redirectionConnected);
            }

            /// <summary>
            /// Language and zoom can be read one at a time through these getters or together
            /// through GetSpriteParameters.
            /// </summary>
            public void GetSpriteLanguage(out short spriteLanguage)
            {
                _command.GetSpriteLanguage(out spriteLanguage);
            }

            public void SetSpriteLanguage(short spriteLanguage)
            {
                _command.SetSpriteLanguage(spriteLanguage);
            }

            public void GetSpriteZoom(out short spriteZoom)
            {
                _command.GetSpriteZoom(out spriteZoom);
            }

            public void SetSpriteZoom(short spriteZoom)
            {
                _command.SetSpriteZoom(spriteZoom);
            }

            /// <summary>
            /// Returns language and zoom from one COM call.
            /// </summary>
            public void GetSpriteParameters(out short spriteLanguage, out short spriteZoom)
            {
                _command.GetSpriteParameters(out spriteLanguage, out spriteZoom);
            }

            public void GetConfigurationInfo(out short controlMode, out short provisioningMethod, out string creationTimeStamp, out byte[] certificateHash)
            {
                _command.GetConfigurationInfo(out controlMode, out provisioningMethod, out creationTimeStamp, out certificateHash);
            }

            public void TerminateRemedySessions()
            {
                _command.TerminateRemedySessions();
            }

            /// <summary>
            /// Only the policy is converted; userConsentState is passed through as the raw short.
            /// </summary>
            public void GetUserConsentState(out short userConsentState, out LmsUserConsentPolicy userConsentPolicy)
            {
                // Receives the COM enum, which is then cast by numeric value to
                // LmsUserConsentPolicy.
                USER_CONSENT_POLICY policy;
                _command.GetUserConsentState(out userConsentState, out policy);
                userConsentPolicy = (LmsUserConsentPolicy)policy;
            }

            public void GetWlanLinkInfo(out uint preference, out uint control, out uint protection)
            {
                _command.GetWLANLinkInfo(out preference, out control, out protection);
            }

            public void SetLinkPreferenceToHost()
            {
                _command.SetLinkPreferenceToHost();
            }

            public void InitiateUserConnection(out short userConnectionStatus)
            {
                _command.InitiateUserConnection(out userConnectionStatus);
            }

            public void UserInitiatedPolicyRuleExists(out short policyRuleExists)
            {
                _command.userInitiatedPolicyRuleExists(out policyRuleExists);
            }

            public void SnmpEventSubscriberExists(out short snmpSubscriberExists)
            {
                _command.snmpEventSubscriberExists(out snmpSubscriberExists);
            }

            public void CilaFilterCollectionSubscriptionExists(out short subscriptionExists)
            {
                _command.CILAFilterCollectionSubscriptionExists(out subscriptionExists);
            }

            public void UpdateScreenSettings(LmsExtendedDisplayParameters newExtendedDisplayParameters)
            {
                throw new NotImplementedException();
            }

            /// <summary>
            /// Copies the application display description into the COM EXTENDED_DISPLAY_PARAMETERS_
            /// layout and sends it in one call.
            /// </summary>
            public void UpdateScreenSettings2(LmsExtendedDisplayParameters newExtendedDisplayParameters, short numOfDisplays)
            {
                // If DisplayParameters is null, reading its Length throws NullReferenceException
                // before any COM call is made.
                var displayArray = newExtendedDisplayParameters.DisplayParameters;
                EXTENDED_DISPLAY_PARAMETERS_ edp;
                // The COM array is sized to the input, so an empty input sends an empty array.
                edp.DisplayParameters = new DISPLAY_PARAMETERS_[displayArray.Length];
                // Copies the six fields of each display entry to the same index, keeping the input
                // order.
                for (int i = 0; i < displayArray.Length; i++)
                {
                    edp.DisplayParameters[i].IsActive = displayArray[i].IsActive;
                    edp.DisplayParameters[i].UpperLeftX = displayArray[i].UpperLeftX;
                    edp.DisplayParameters[i].UpperLeftY = displayArray[i].UpperLeftY;
                    edp.DisplayParameters[i].Pipe = displayArray[i].Pipe;
                    edp.DisplayParameters[i].SizeX = displayArray[i].SizeX;
                    edp.DisplayParameters[i].SizeY = displayArray[i].SizeY;
                }
                // numOfDisplays is sent as given and is not compared with the array length; three
                // entries with numOfDisplays 2 are forwarded exactly so.
                _command.UpdateScreenSettings2(edp, numOfDisplays);
            }

            public void GetRedirectionSessionLinkTechnology(LmsRedirectionSessionType sessionType, out short linkTechnology)
            {
                // The session type is cast by numeric value, so both enums must number their
                // session types alike.
                REDIRECTION_SESSION_TYPE lmsSessionType = (REDIRECTION_SESSION_TYPE)sessionType;
                _command.GetRedirectionSessionLinkTechnology(lmsSessionType, out linkTechnology);
            }

            public void IsRebootAfterProvisioningNeeded(out bool rebootNeeded)
            {
                _command.IsRebootAfterProvisioningNeeded(out rebootNeeded);
            }

            public void AddProxyEntry(string proxyFqdn, ushort proxyPort, byte[] gatewayMacAddress, string networkDnsSuffix)
            {
                // The COM member is named ProxyAddProxyEntry; all four arguments, including the
                // gateway MAC bytes, are forwarded unchanged.
                _command.ProxyAddProxyEntry(proxyFqdn, proxyPort, gatewayMacAddress, networkDnsSuffix);
            }

            public void UserInitiatedPolicyRuleForLocalMpsExists(out short ruleStatus)
            {
                // The COM member is spelled userInitiatedPolicyRuleForLocalMpsExists, in lower
                // camel case.
                _command.userInitiatedPolicyRuleForLocalMpsExists(out ruleStatus);
            }

            public void GetPlatformServiceRecord(out string strPSR)
            {
                _command.GetPlatformServiceRecord(out strPSR);
            }

            /// <summary>
            /// Binary form of the record, next to the string form from GetPlatformServiceRecord.
            /// </summary>
            public void GetPlatformServiceRecordRaw(out byte[] binPSR)
            {
                _command.GetPlatformServiceRecordRaw(out binPSR);
            }

            public void GetUPIDFeatureState(out bool upidState)
            {
                _command.GetUPIDFeatureState(out upidState);
            }

            public void SetUPIDFeatureState(bool upidState)
            {
                _command.SetUPIDFeatureState(upidState);
            }

            public void SkuMgrQualifiedBrandEntitlements(out uint data)
            {
                _command.SkuMgrQualifiedBrandEntitlements(out data);
            }
        }

        /// <summary>
        /// Adapter from IATDevice to AT_DeviceClassRetry, forwarding both calls unchanged.
        /// </summary>
        private class IATDevice_ClassWrapper
            : IATDevice
        {
            private readonly AT_DeviceClassRetry _command;

            public IATDevice_ClassWrapper(AT_DeviceClassRetry command)
            {
                _command = command;
            }

            public void GetATDeviceInfo(out short deviceState, out string deviceInfo)
            {
                _command.GetATDeviceInfo(out deviceState, out deviceInfo);
            }

            public void GetAuditLogs(out string auditLogs)
            {
                _command.GetAuditLogs(out auditLogs);
            }
        }

        private partial class IUnsAlert_ClassWraper
            : IUnsAlert
        {
            private readonly UNSAlertClassRetry _command;
            /// <summary>
            /// Maps each subscribed application delegate to the COM delegate attached to
            /// _command.Alert, so removal can detach the exact COM delegate that was added.
            /// </summary>
            private Dictionary<AlertEventHandler, _IUNSAlertEvents_AlertEventHandler> _handlers;

            public IUnsAlert_ClassWraper(UNSAlertClassRetry command)
            {
                _command = command;
                // Starts empty, so no COM handler is attached until a subscriber is added.
                _handlers = new Dictionary<AlertEventHandler, _IUNSAlertEvents_AlertEventHandler>();
            }

            public void GetImssEventHistory(out string eventHistory)
            {
                _command.GetIMSSEventHistory(out eventHistory);
            }

            /// <summary>
            /// Custom accessors with no backing delegate field; subscription state lives in
            /// _handlers and in the COM Alert event.
            /// </summary>
            public event AlertEventHandler OnAlertArrived
            {
                add
                {
                    AddAlertHandler(value);
                }
                remove
                {
                    RemoveAlertHandler(value);
                }
            }

            /// <summary>
            /// Detaches the COM delegate paired with the given handler and drops its map entry.
            /// </summary>
            private void RemoveAlertHandler(AlertEventHandler handler)
            {
                _IUNSAlertEvents_AlertEventHandler oldHandler;
                // A handler without an entry is ignored. Delegates compare by target and method,
                // so a new delegate built from the same method on the same object still finds its
                // entry.
                if (_handlers.TryGetValue(handler, out oldHandler))
                {
                    // Detaches the COM delegate before removing the map entry, since the entry
                    // holds the only reference to it here.
                    _command.Alert -= oldHandler;
                    _handlers.Remove(handler);
                }
            }
        }

        /// <summary>
        /// Each call creates a new COM object and wrapper; callers that want to reuse one
        /// connection must keep the returned instance.
        /// </summary>
        public IManageabilityCommands Get_Manageability_CommandsClass()
        {
            return new Manageability_CommandsClassWrapper(new Manageability_CommandsClassRetry());
        }
        public IPthiCommands Get_PTHI_CommandsClass()
        {
            return new PTHI_CommandsClassWrapper(new PTHI_CommandsClassRetry());
        }
        public IATDevice Get_AT_DeviceClass()
        {
            return new IATDevice_ClassWrapper(new AT_DeviceClassRetry());
        }
        /// <summary>
        /// A new UNSAlertClassRetry is made per call, so handlers subscribed through one returned
        /// instance do not carry over to another.
        /// </summary>
        public IUnsAlert Get_UNSAlertClass()
        {
            return new IUnsAlert_ClassWraper(new UNSAlertClassRetry());
        }
    }
}
