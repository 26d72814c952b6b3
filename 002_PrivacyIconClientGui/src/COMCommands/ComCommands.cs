/*
 * Wraps the COM command and alert classes from AMT_COM_InterfaceLib in subclasses whose overrides
 * retry, and adds a COM late-binding probe and two display-parameter holders. Each retrying
 * override calls the matching base COM method up to three times and returns on the first success.
 * An exception that isRetryException rejects is rethrown at once; any other failure is logged with
 * its trial number, followed by a 100 ms sleep before the next try. Overrides that throw
 * NotImplementedException never reach the base class. ComUtils creates a COM object from a GUID
 * and asks its IDispatch for a method name's dispatch ID to report whether that name exists.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using AMT_COM_InterfaceLib;
using PrivacyIconClientGui.Common;


namespace PrivacyIconClientGui.COMCommands
{
    /// <summary>
    /// Every member here is an override, so a call made through a PTHI_CommandsClass reference also
    /// lands in these retry loops. Members the base class has but this class does not override go
    /// straight to COM without retries. Each retrying method holds its own locals and the class has
    /// no fields, so attempts share no state.
    /// </summary>
    class PTHI_CommandsClassRetry : PTHI_CommandsClass
    {
        /// <summary>
        /// The retry loop below is repeated almost unchanged in every retrying method of this
        /// document, so a change to its policy (count, delay, logging) has to be made in each copy.
        /// Worked case: a retryable failure, then success, gives one log line, one 100 ms sleep and
        /// a normal return with pExists set by the second call.
        /// </summary>
        public override void CILAFilterCollectionSubscriptionExists(out short pExists)
        {
            // The initial value is always overwritten before the final throw can run, because
            // reaching that throw needs three caught exceptions that all passed isRetryException.
            Exception lastException = new Exception();

            // trial runs 1, 2, 3, giving exactly three attempts and two retries.
            for (uint trial=1; trial <= 3; trial++)
            {
                try
                {
                    // On success the base call has assigned pExists, which satisfies C#'s out rule
                    // before the return below.
                    base.CILAFilterCollectionSubscriptionExists(out pExists);
                    return;
                }
                catch (Exception e)
                {
                    // Only the trial number is logged, not the exception or the method name, so
                    // the log line alone does not say which call failed or why.
                    Log.Error($"Trial #{trial} failed.");
                    // A bare throw here rethrows the caught exception with its original stack
                    // trace and skips any further attempts.
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    // The sleep also runs after the third failure, just before the loop ends, so
                    // the worst case is three calls plus about 300 ms of sleeping.
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            // Throws the exception from the third attempt; throwing the stored object this way
            // restarts its stack trace at this line, unlike the bare throw above.
            throw lastException;
        }

        /// <summary>
        /// Same three-try loop for a call with no outputs. A retry repeats the whole base call, so
        /// for a state-changing request like this one the base method can be called up to three
        /// times.
        /// </summary>
        public override void CloseUserInitiatedConnection()
        {
            Exception lastException = new Exception();

            for (uint trial = 1; trial <= 3; trial++)
            {
                try
                {
                    base.CloseUserInitiatedConnection();
                    return;
                }
                catch (Exception e)
                {
                    Log.Error($"Trial #{trial} failed.");
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            throw lastException;
        }

        /// <summary>
        /// The version string reaches the caller only from a successful attempt; when all attempts
        /// fail the method exits by exception and the caller's variable must not be relied on.
        /// </summary>
        public override void GetAMTVersion(out string AMTVersion)
        {
            Exception lastException = new Exception();

            for (uint trial = 1; trial <= 3; trial++)
            {
                try
                {
                    base.GetAMTVersion(out AMTVersion);
                    return;
                }
                catch (Exception e)
                {
                    Log.Error($"Trial #{trial} failed.");
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            throw lastException;
        }

        /// <summary>
        /// All four out values come from the single base call that succeeded, so a caller never
        /// receives a mix of values from different attempts.
        /// </summary>
        public override void GetConfigurationInfo(out short pControlMode, out short pProvisioningMethod, out string pCreationTimeStamp, out byte[] pCertHash)
        {
            Exception lastException = new Exception();

            for (uint trial = 1; trial <= 3; trial++)
            {
                try
                {
                    base.GetConfigurationInfo(out pControlMode, out pProvisioningMethod, out pCreationTimeStamp, out pCertHash);
                    return;
                }
                catch (Exception e)
                {
                    Log.Error($"Trial #{trial} failed.");
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            throw lastException;
        }

        /// <summary>
        /// Same retry pattern; sVersion is set only by the attempt that returns normally.
        /// </summary>
        public override void GetHeciVersion(out string sVersion)
        {
            Exception lastException = new Exception();

            for (uint trial = 1; trial <= 3; trial++)
            {
                try
                {
                    base.GetHeciVersion(out sVersion);
                    return;
                }
                catch (Exception e)
                {
                    Log.Error($"Trial #{trial} failed.");
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            throw lastException;
        }

        /// <summary>
        /// ConnectionType is passed unchanged to every attempt. pResponse is typed object, so
        /// callers must cast it to whatever the base method puts there.
        /// </summary>
        public override void GetIPv6NetworkSettings(short ConnectionType, out string IPv6DefaultRouter, out string PrimaryDNS, out string SecondaryDNS, out object pResponse, out bool pIpv6Enable)
        {
            Exception lastException = new Exception();

            for (uint trial = 1; trial <= 3; trial++)
            {
                try
                {
                    base.GetIPv6NetworkSettings(ConnectionType, out IPv6DefaultRouter, out PrimaryDNS, out SecondaryDNS, out pResponse, out pIpv6Enable);
                    return;
                }
                catch (Exception e)
                {
                    Log.Error($"Trial #{trial} failed.");
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            throw lastException;
        }

        /// <summary>
        /// Both flags come from one base call, so pEnabled and pConnected always describe the same
        /// attempt.
        /// </summary>
        public override void GetKVMRedirectionState(out bool pEnabled, out bool pConnected)
        {
            Exception lastException = new Exception();

            for (uint trial = 1; trial <= 3; trial++)
            {
                try
                {
                    base.GetKVMRedirectionState(out pEnabled, out pConnected);
                    return;
                }
                catch (Exception e)
                {
                    Log.Error($"Trial #{trial} failed.");
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            throw lastException;
        }

        /// <summary>
        /// Retries the reset-reason query; the short code is passed through without translation.
        /// </summary>
        public override void GetLastResetReason(out short pReason)
        {
            Exception lastException = new Exception();

            for (uint trial = 1; trial <= 3; trial++)
            {
                try
                {
                    base.GetLastResetReason(out pReason);
                    return;
                }
                catch (Exception e)
                {
                    Log.Error($"Trial #{trial} failed.");
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            throw lastException;
        }

        /// <summary>
        /// Same loop as the other version getters; no caching, so every call queries COM again.
        /// </summary>
        public override void GetLMSVersion(out string sVersion)
        {
            Exception lastException = new Exception();

            for (uint trial = 1; trial <= 3; trial++)
            {
                try
                {
                    base.GetLMSVersion(out sVersion);
                    return;
                }
                catch (Exception e)
                {
                    Log.Error($"Trial #{trial} failed.");
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            throw lastException;
        }

        /// <summary>
        /// The three status shorts are taken together from one successful call.
        /// </summary>
        public override void GetNetworkConnectionStatus(out short pStatus, out short pConnectionType, out short pConnectionTrigger)
        {
            Exception lastException = new Exception();

            for (uint trial = 1; trial <= 3; trial++)
            {
                try
                {
                    base.GetNetworkConnectionStatus(out pStatus, out pConnectionType, out pConnectionTrigger);
                    return;
                }
                catch (Exception e)
                {
                    Log.Error($"Trial #{trial} failed.");
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            throw lastException;
        }

        /// <summary>
        /// ConnectionType is the only input and is reused on each try; all six outputs are filled
        /// by the successful base call.
        /// </summary>
        public override void GetNetworkSettings(short ConnectionType, out short pDhcpEnabled, out string bstrIpAddress, out string bstrMacAddress, out short pLinkStatus, out short pWirelessControl, out short pWirelessConfEnabled)
        {
            Exception lastException = new Exception();

            for (uint trial = 1; trial <= 3; trial++)
            {
                try
                {
                    base.GetNetworkSettings(ConnectionType, out pDhcpEnabled, out bstrIpAddress, out bstrMacAddress, out pLinkStatus, out pWirelessControl, out pWirelessConfEnabled);
                    return;
                }
                catch (Exception e)
                {
                    Log.Error($"Trial #{trial} failed.");
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            throw lastException;
        }

        /// <summary>
        /// Returns the policy string from the first attempt that succeeds.
        /// </summary>
        public override void GetPowerPolicy(out string bstrPolicy)
        {
            Exception lastException = new Exception();

            for (uint trial = 1; trial <= 3; trial++)
            {
                try
                {
                    base.GetPowerPolicy(out bstrPolicy);
                    return;
                }
                catch (Exception e)
                {
                    Log.Error($"Trial #{trial} failed.");
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            throw lastException;
        }

        /// <summary>
        /// Throws NotImplementedException on every call without touching COM, so there is nothing
        /// to retry. The out parameter stays unassigned, which C# allows because the method exits
        /// by throwing.
        /// </summary>
        public override void GetProvisioningMode(out short pProvisioningMode)
        {
            throw new NotImplementedException("GetProvisioningMode deprecated");
        }

        /// <summary>
        /// Same retry pattern for the provisioning state short.
        /// </summary>
        public override void GetProvisioningState(out short pProvisioningState)
        {
            Exception lastException = new Exception();

            for (uint trial = 1; trial <= 3; trial++)
            {
                try
                {
                    base.GetProvisioningState(out pProvisioningState);
                    return;
                }
                catch (Exception e)
                {
                    Log.Error($"Trial #{trial} failed.");
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            throw lastException;
        }

        /// <summary>
        /// Throws NotImplementedException at once; no base call is made.
        /// </summary>
        public override void GetProvisioningTlsMode(out short pProvisioningTlsMode)
        {
            throw new NotImplementedException("GetProvisioningTlsMode deprecated");
        }

        /// <summary>
        /// The sessionType enum value is forwarded unchanged to each attempt.
        /// </summary>
        public override void GetRedirectionSessionLinkTechnology(REDIRECTION_SESSION_TYPE sessionType, out short pLinkTechnology)
        {
            Exception lastException = new Exception();

            for (uint trial = 1; trial <= 3; trial++)
            {
                try
                {
                    base.GetRedirectionSessionLinkTechnology(sessionType, out pLinkTechnology);
                    return;
                }
                catch (Exception e)
                {
                    Log.Error($"Trial #{trial} failed.");
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            throw lastException;
        }

        /// <summary>
        /// pSOL and pIDER are read together in one call, so they are never taken from different
        /// attempts.
        /// </summary>
        public override void GetRedirectionStatus(out short pSOL, out short pIDER)
        {
            Exception lastException = new Exception();

            for (uint trial = 1; trial <= 3; trial++)
            {
                try
                {
                    base.GetRedirectionStatus(out pSOL, out pIDER);
                    return;
                }
                catch (Exception e)
                {
                    Log.Error($"Trial #{trial} failed.");
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            throw lastException;
        }

        /// <summary>
        /// Throws at once; in this class the language value comes back only through
        /// GetSpriteParameters.
        /// </summary>
        public override void GetSpriteLanguage(out short Language)
        {
            throw new NotImplementedException("GetSpriteLanguage deprecated");
        }

        /// <summary>
        /// Returns Language and Zoom from a single successful call; the single-value getters
        /// GetSpriteLanguage and GetSpriteZoom in this class throw instead of calling COM.
        /// </summary>
        public override void GetSpriteParameters(out short Language, out short Zoom)
        {
            Exception lastException = new Exception();

            for (uint trial = 1; trial <= 3; trial++)
            {
                try
                {
                    base.GetSpriteParameters(out Language, out Zoom);
                    return;
                }
                catch (Exception e)
                {
                    Log.Error($"Trial #{trial} failed.");
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            throw lastException;
        }

        /// <summary>
        /// Throws NotImplementedException without a COM call.
        /// </summary>
        public override void GetSpriteZoom(out short Zoom)
        {
            throw new NotImplementedException("GetSpriteZoom deprecated");
        }

        /// <summary>
        /// Same retry pattern for the status short.
        /// </summary>
        public override void GetSystemDefenseStatus(out short pStatus)
        {
            Exception lastException = new Exception();

            for (uint trial = 1; trial <= 3; trial++)
            {
                try
                {
                    base.GetSystemDefenseStatus(out pStatus);
                    return;
                }
                catch (Exception e)
                {
                    Log.Error($"Trial #{trial} failed.");
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            throw lastException;
        }

        /// <summary>
        /// The UUID string comes back exactly as the base method returns it.
        /// </summary>
        public override void GetSystemUUID(out string bstrUUID)
        {
            Exception lastException = new Exception();

            for (uint trial = 1; trial <= 3; trial++)
            {
                try
                {
                    base.GetSystemUUID(out bstrUUID);
                    return;
                }
                catch (Exception e)
                {
                    Log.Error($"Trial #{trial} failed.");
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            throw lastException;
        }

        /// <summary>
        /// pPolicy is the library's USER_CONSENT_POLICY enum; both outputs come from the same
        /// attempt.
        /// </summary>
        public override void GetUserConsentState(out short pState, out USER_CONSENT_POLICY pPolicy)
        {
            Exception lastException = new Exception();

            for (uint trial = 1; trial <= 3; trial++)
            {
                try
                {
                    base.GetUserConsentState(out pState, out pPolicy);
                    return;
                }
                catch (Exception e)
                {
                    Log.Error($"Trial #{trial} failed.");
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            throw lastException;
        }

        /// <summary>
        /// Same three-try loop; pStatus is set only by the successful attempt.
        /// </summary>
        public override void GetUserInitiatedEnabled(out short pStatus)
        {
            Exception lastException = new Exception();

            for (uint trial = 1; trial <= 3; trial++)
            {
                try
                {
                    base.GetUserInitiatedEnabled(out pStatus);
                    return;
                }
                catch (Exception e)
                {
                    Log.Error($"Trial #{trial} failed.");
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            throw lastException;
        }

        /// <summary>
        /// The lower-case name has to match the base member exactly for override to compile. It
        /// throws without calling COM.
        /// </summary>
        public override void getWebUIState(out short pState)
        {
            throw new NotImplementedException("getWebUIState deprecated");
        }

        /// <summary>
        /// The three uint outputs are filled by one base call.
        /// </summary>
        public override void GetWLANLinkInfo(out uint pPreference, out uint pControl, out uint pProtection)
        {
            Exception lastException = new Exception();

            for (uint trial = 1; trial <= 3; trial++)
            {
                try
                {
                    base.GetWLANLinkInfo(out pPreference, out pControl, out pProtection);
                    return;
                }
                catch (Exception e)
                {
                    Log.Error($"Trial #{trial} failed.");
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            throw lastException;
        }

        /// <summary>
        /// A retry re-sends the whole request, so the base method can run up to three times for one
        /// call from the application.
        /// </summary>
        public override void InitiateUserConnection(out short pStatus)
        {
            Exception lastException = new Exception();

            for (uint trial = 1; trial <= 3; trial++)
            {
                try
                {
                    base.InitiateUserConnection(out pStatus);
                    return;
                }
                catch (Exception e)
                {
                    Log.Error($"Trial #{trial} failed.");
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            throw lastException;
        }

        /// <summary>
        /// Same retry pattern for the reboot flag.
        /// </summary>
        public override void IsRebootAfterProvisioningNeeded(out bool pNeeded)
        {
            Exception lastException = new Exception();

            for (uint trial = 1; trial <= 3; trial++)
            {
                try
                {
                    base.IsRebootAfterProvisioningNeeded(out pNeeded);
                    return;
                }
                catch (Exception e)
                {
                    Log.Error($"Trial #{trial} failed.");
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            throw lastException;
        }

        /// <summary>
        /// Throws NotImplementedException at once; the paired close call above does retry.
        /// </summary>
        public override void OpenUserInitiatedConnection()
        {
            throw new NotImplementedException("OpenUserInitiatedConnection deprecated");
        }

        /// <summary>
        /// Throws before any argument is read, so null strings or a null byte array make no
        /// difference.
        /// </summary>
        public override void ProxyAddProxyEntry(string proxy_fqdn, ushort proxy_port, byte[] gateway_mac_address, string network_dns_suffix)
        {
            throw new NotImplementedException("ProxyAddProxyEntry deprecated");
        }

        /// <summary>
        /// A state-setting call with no outputs; each retry repeats the full base call.
        /// </summary>
        public override void SetLinkPreferenceToHost()
        {
            Exception lastException = new Exception();

            for (uint trial = 1; trial <= 3; trial++)
            {
                try
                {
                    base.SetLinkPreferenceToHost();
                    return;
                }
                catch (Exception e)
                {
                    Log.Error($"Trial #{trial} failed.");
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            throw lastException;
        }

        /// <summary>
        /// The same Language value is sent on every attempt.
        /// </summary>
        public override void SetSpriteLanguage(short Language)
        {
            Exception lastException = new Exception();

            for (uint trial = 1; trial <= 3; trial++)
            {
                try
                {
                    base.SetSpriteLanguage(Language);
                    return;
                }
                catch (Exception e)
                {
                    Log.Error($"Trial #{trial} failed.");
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            throw lastException;
        }

        /// <summary>
        /// The same Zoom value is sent on every attempt.
        /// </summary>
        public override void SetSpriteZoom(short Zoom)
        {
            Exception lastException = new Exception();

            for (uint trial = 1; trial <= 3; trial++)
            {
                try
                {
                    base.SetSpriteZoom(Zoom);
                    return;
                }
                catch (Exception e)
                {
                    Log.Error($"Trial #{trial} failed.");
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            throw lastException;
        }

        /// <summary>
        /// Same retry pattern; pExists is set only by a successful attempt.
        /// </summary>
        public override void snmpEventSubscriberExists(out short pExists)
        {
            Exception lastException = new Exception();

            for (uint trial = 1; trial <= 3; trial++)
            {
                try
                {
                    base.snmpEventSubscriberExists(out pExists);
                    return;
                }
                catch (Exception e)
                {
                    Log.Error($"Trial #{trial} failed.");
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            throw lastException;
        }

        /// <summary>
        /// Throws at once; TerminateRemedySessions below is the retrying call that stays available
        /// in this class.
        /// </summary>
        public override void TerminateKVMSession()
        {
            throw new NotImplementedException("TerminateKVMSession deprecated");
        }

        /// <summary>
        /// No inputs or outputs; up to three base calls.
        /// </summary>
        public override void TerminateRemedySessions()
        {
            Exception lastException = new Exception();

            for (uint trial = 1; trial <= 3; trial++)
            {
                try
                {
                    base.TerminateRemedySessions();
                    return;
                }
                catch (Exception e)
                {
                    Log.Error($"Trial #{trial} failed.");
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            throw lastException;
        }

        /// <summary>
        /// Throws without a COM call; UpdateScreenSettings2 below retries and also passes a display
        /// count.
        /// </summary>
        public override void UpdateScreenSettings(EXTENDED_DISPLAY_PARAMETERS_ eExtendedDisplayParameters)
        {
            throw new NotImplementedException("UpdateScreenSettings deprecated");
        }

        /// <summary>
        /// Both the display structure and numOfDisplays are forwarded unchanged to each attempt.
        /// </summary>
        public override void UpdateScreenSettings2(EXTENDED_DISPLAY_PARAMETERS_ eExtendedDisplayParameters, short numOfDisplays)
        {
            Exception lastException = new Exception();

            for (uint trial = 1; trial <= 3; trial++)
            {
                try
                {
                    base.UpdateScreenSettings2(eExtendedDisplayParameters, numOfDisplays);
                    return;
                }
                catch (Exception e)
                {
                    Log.Error($"Trial #{trial} failed.");
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            throw lastException;
        }

        /// <summary>
        /// Same retry pattern for the rule-exists status.
        /// </summary>
        public override void userInitiatedPolicyRuleExists(out short pStatus)
        {
            Exception lastException = new Exception();

            for (uint trial = 1; trial <= 3; trial++)
            {
                try
                {
                    base.userInitiatedPolicyRuleExists(out pStatus);
                    return;
                }
                catch (Exception e)
                {
                    Log.Error($"Trial #{trial} failed.");
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            throw lastException;
        }

        /// <summary>
        /// Identical loop to the method above, calling the local-MPS variant of the query.
        /// </summary>
        public override void userInitiatedPolicyRuleForLocalMpsExists(out short pStatus)
        {
            Exception lastException = new Exception();

            for (uint trial = 1; trial <= 3; trial++)
            {
                try
                {
                    base.userInitiatedPolicyRuleForLocalMpsExists(out pStatus);
                    return;
                }
                catch (Exception e)
                {
                    Log.Error($"Trial #{trial} failed.");
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            throw lastException;
        }

        /// <summary>
        /// Returns the record as a string from the first successful attempt.
        /// </summary>
        public override void GetPlatformServiceRecord(out string strPSR)
        {
            Exception lastException = new Exception();

            for (uint trial = 1; trial <= 3; trial++)
            {
                try
                {
                    base.GetPlatformServiceRecord(out strPSR);
                    return;
                }
                catch (Exception e)
                {
                    Log.Error($"Trial #{trial} failed.");
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            throw lastException;
        }

        /// <summary>
        /// Byte-array form of the record query; the array comes from the successful call.
        /// </summary>
        public override void GetPlatformServiceRecordRaw(out byte[] binPSR)
        {
            Exception lastException = new Exception();

            for (uint trial = 1; trial <= 3; trial++)
            {
                try
                {
                    base.GetPlatformServiceRecordRaw(out binPSR);
                    return;
                }
                catch (Exception e)
                {
                    Log.Error($"Trial #{trial} failed.");
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            throw lastException;
        }

        /// <summary>
        /// Same retry pattern for a bool result.
        /// </summary>
        public override void GetUPIDFeatureState(out bool upidState)
        {
            Exception lastException = new Exception();

            for (uint trial = 1; trial <= 3; trial++)
            {
                try
                {
                    base.GetUPIDFeatureState(out upidState);
                    return;
                }
                catch (Exception e)
                {
                    Log.Error($"Trial #{trial} failed.");
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            throw lastException;
        }

        /// <summary>
        /// The same upidState is sent on each attempt, so repeated sets carry one value.
        /// </summary>
        public override void SetUPIDFeatureState(bool upidState)
        {
            Exception lastException = new Exception();

            for (uint trial = 1; trial <= 3; trial++)
            {
                try
                {
                    base.SetUPIDFeatureState(upidState);
                    return;
                }
                catch (Exception e)
                {
                    Log.Error($"Trial #{trial} failed.");
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            throw lastException;
        }

        /// <summary>
        /// data is the uint result of the successful attempt, passed through unchanged.
        /// </summary>
        public override void SkuMgrQualifiedBrandEntitlements(out uint data)
        {
            Exception lastException = new Exception();

            for (uint trial = 1; trial <= 3; trial++)
            {
                try
                {
                    base.SkuMgrQualifiedBrandEntitlements(out data);
                    return;
                }
                catch (Exception e)
                {
                    Log.Error($"Trial #{trial} failed.");
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            throw lastException;
        }
    }

    /// <summary>
    /// Retry subclass for the alert COM class. Only GetIMSSEventHistory retries; the other two
    /// overrides throw NotImplementedException, and members that are not overridden reach the base
    /// class unchanged.
    /// </summary>
    class UNSAlertClassRetry : UNSAlertClass
    {
        /// <summary>
        /// Same three-try loop as the command class: a rejected exception is rethrown at once, and
        /// a retryable one is logged, followed by a 100 ms sleep.
        /// </summary>
        public override void GetIMSSEventHistory(out string bstrEventHistory)
        {
            Exception lastException = new Exception();

            for (uint trial = 1; trial <= 3; trial++)
            {
                try
                {
                    base.GetIMSSEventHistory(out bstrEventHistory);
                    return;
                }
                catch (Exception e)
                {
                    Log.Error($"Trial #{trial} failed.");
                    if (!e.isRetryException())
                    {
                        throw;
                    }
                    lastException = e;
                    Thread.Sleep(100);      //wait 100msecs
                }
            }
            throw lastException;
        }

        /// <summary>
        /// Throws NotImplementedException on every call; no base call is made.
        /// </summary>
        public override void ResetUNSstartedEvent()
        {
            throw new NotImplementedException("ResetUNSstartedEvent deprecated");
        }

        /// <summary>
        /// Throws before reading any argument, so the alert fields are never checked or forwarded.
        /// </summary>
        public override void RiseAlert(ushort category, uint id, string message, string messageArg, string messageID, string dateTime)
        {
            throw new NotImplementedException("RiseAlert deprecated");
        }
    }
    
    /// <summary>
    /// Static helper that checks by late binding whether a COM object answers to a method name,
    /// without needing that name in a type library.
    /// </summary>
    class ComUtils
    {
        /// <summary>
        /// Unknown is the first member, so default(InterfaceMethodStatus) is Unknown;
        /// InterfaceMethodPresent below returns only Present or Absent.
        /// </summary>
        public enum InterfaceMethodStatus
        {
            Unknown,
            Present,
            Absent
        };

        #region COM Def

        /// <summary>
        /// The declared method order must match the COM vtable slots after IUnknown. Only the
        /// leading slots are declared, so inserting or reordering members would send calls to the
        /// wrong slot. The Guid must be the IDispatch interface ID for the cast in
        /// InterfaceMethodPresent to query the right interface.
        /// </summary>
        [ComImport]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        [Guid("00020400-0000-0000-C000-000000000046")]
        private interface IDispatch
        {
            /// <summary>
            /// Without PreserveSig the interop layer turns a failing HRESULT into an exception and
            /// maps the native out count to this int return value.
            /// </summary>
            int GetTypeInfoCount();

            /// <summary>
            /// Declared to keep its vtable position; not called in this document.
            /// </summary>
            [return: MarshalAs(UnmanagedType.Interface)]
            ITypeInfo GetTypeInfo([In][MarshalAs(UnmanagedType.U4)] int iTInfo, [In][MarshalAs(UnmanagedType.U4)] int lcid);

            /// <summary>
            /// SizeParamIndex 2 points at cNames, so cNames sets how many name pointers are
            /// marshalled in and how many dispatch IDs are copied back into rgDispId.
            /// </summary>
            void GetIDsOfNames([In] ref Guid riid, [In, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr, SizeParamIndex = 2)] string[] rgszNames, [In][MarshalAs(UnmanagedType.U4)] int cNames, [In][MarshalAs(UnmanagedType.U4)] int lcid, [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] int[] rgDispId);
        }
        #endregion

        /// <summary>
        /// Worked case: for a name the object knows, GetIDsOfNames succeeds, writes its dispatch ID
        /// into ids[0] and the method returns Present. For an unknown name the call fails, the
        /// interop layer throws, and the catch returns Absent.
        /// </summary>
        public static InterfaceMethodStatus InterfaceMethodPresent(Guid interfaceGuid, string methodName)
        {
            // The guid is used as a class ID: it has to identify a registered, creatable COM
            // class, whatever the parameter name says.
            Type type = Type.GetTypeFromCLSID(interfaceGuid);
            // Creation runs outside the try, so a failure here propagates to the caller instead of
            // giving Absent.
            object o = Activator.CreateInstance(type);
            // One name and a one-slot ids array, matching the count of 1 passed below.
            string[] names = new[] { methodName };
            int[] ids = new int[1];
            // The cast asks the object for IDispatch; if it is not supported, the
            // InvalidCastException is also outside the try and propagates.
            IDispatch id = (IDispatch)o;
            // Held in a local because the interop signature takes riid by ref.
            Guid empty = Guid.Empty;
            try
            {
                // Only this call is guarded; 0x800 is passed as the locale ID and the count of 1
                // sizes both arrays.
                id.GetIDsOfNames(ref empty, names, 1, 0x800, ids);
                // Writes the dispatch ID to the console; the value is not returned to the caller.
                Console.WriteLine(ids[0]);
                return InterfaceMethodStatus.Present;
            }
            catch (Exception)
            {
                // Every exception from GetIDsOfNames ends here, so any failing HRESULT is reported
                // as Absent, not only an unknown name.
                return InterfaceMethodStatus.Absent;
            }
        }
    }

    /// <summary>
    /// Plain mutable holder for one display. Every field starts at zero, so a fresh instance has
    /// IsActive 0 and zero position and size.
    /// </summary>
    public class LmsDisplayParameters
    {
        public int IsActive;
        public int UpperLeftX;
        public int UpperLeftY;
        /// <summary>
        /// SizeX, SizeY and Pipe are unsigned, so they cannot hold negative values, while the
        /// upper-left coordinates are signed ints.
        /// </summary>
        public UInt32 SizeX;
        public UInt32 SizeY;
        public UInt32 Pipe;
    }

    /// <summary>
    /// Fixed-size set of display slots sized once at construction.
    /// </summary>
    public class LmsExtendedDisplayParameters
    {
        /// <summary>
        /// readonly stops the array reference from being replaced, but callers can still overwrite
        /// or change its elements.
        /// </summary>
        public readonly LmsDisplayParameters[] DisplayParameters;

        /// <summary>
        /// Worked case: maxDisplayCount 3 gives three distinct zeroed LmsDisplayParameters objects;
        /// 0 gives an empty array; a negative count makes the array creation throw
        /// OverflowException.
        /// </summary>
        public LmsExtendedDisplayParameters(int maxDisplayCount)
        {
            DisplayParameters = new LmsDisplayParameters[maxDisplayCount];
            // Filling every slot means callers can index any element up to maxDisplayCount - 1
            // without a null check, and each slot is a separate object, so changing one does not
            // affect the others.
            for (int i = 0; i < maxDisplayCount; i++)
            {
                DisplayParameters[i] = new LmsDisplayParameters();
            }
        }
    }
}
