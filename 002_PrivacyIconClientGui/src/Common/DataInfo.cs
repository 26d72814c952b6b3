/*
 * Gathers the application's state into one object: flags that describe the session and service
 * state, plus one instance of each information class. All of them are created in the constructor,
 * so callers can read nested fields without null checks. The same LMS provider is kept here and
 * handed to CommonServicesInfo, which uses it to fetch the firmware version on demand. A static
 * helper tells callers whether a thrown exception carries one particular COM error code.
 */
using System;

namespace PrivacyIconClientGui.Common
{
    public class DataInfo
    {
        readonly COMCommands.ILmsProvider _lmsProvider;

        public bool firstTime;
        public bool SubscriptionOk;
        public bool MEexists;
        public bool RetryLoadData;
        public GeneralInformation generalInformation;
        public AMTInfo _AMTInfo;
        public NetworkInformation networkInformation;
        public KVM _KVM;
        public ApplicationSettings applicationSettings;
        public CommonServicesInfo commonServicesInfo;
        public EventList AllEvents;
        /// <summary>
        /// The only reference field the constructor leaves null, so readers must check it before
        /// use.
        /// </summary>
        public EventData lastEvent;
        public ProvisioningInfo provisioningInfo;
        public UserConsent userConsent;
        public MEInfo _MEInfo;
        public FWCapabilities _FWCapabilities;
        public LAKEHOUSTONInfo _LAKEHOUSTONInfo;
        public PSRInfo _PSRInfo;
        public string auditLogs;

        public DataInfo(COMCommands.ILmsProvider lmsProvider)
        {
            firstTime = true;
            SubscriptionOk = true;
            MEexists = true;
            RetryLoadData = false;
            generalInformation = new GeneralInformation();
            _AMTInfo = new AMTInfo();
            networkInformation = new NetworkInformation();
            _KVM = new KVM();
            applicationSettings = new ApplicationSettings();
            commonServicesInfo = new CommonServicesInfo(lmsProvider);

            AllEvents = new EventList();
            provisioningInfo = new ProvisioningInfo();
            userConsent = new UserConsent();
            // The SKU is set explicitly to INFORMATION_UNAVAILABLE, so it reads as unknown until
            // real data is loaded rather than as whatever the enum's default value means.
            generalInformation.AMTSKU = Definitions.EAMTSKU.INFORMATION_UNAVAILABLE;
            _MEInfo = new MEInfo();
            _FWCapabilities = new FWCapabilities();
            _LAKEHOUSTONInfo = new LAKEHOUSTONInfo();
            _PSRInfo = new PSRInfo();
            auditLogs = "";
            // The same provider instance passed to CommonServicesInfo above, so both objects talk
            // to the same LMS connection.
            _lmsProvider = lmsProvider;
        }

        public COMCommands.ILmsProvider GetLmsProvider()
        {
            return _lmsProvider;
        }

        /// <summary>
        /// Returns true only for a COMException whose ErrorCode equals the single value tested
        /// below. Any other exception type gives false, and so does null, because the as-cast then
        /// yields null.
        /// </summary>
        public static bool isRetryException(Exception ex)
        {
            if ((ex as System.Runtime.InteropServices.COMException) != null)
            {
                if (((System.Runtime.InteropServices.COMException)ex).ErrorCode == -2147019873)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
