/*
 * Holds platform identity, application startup and notification preferences, hotkey settings and
 * flash update progress; other code fills these fields and reads them. The two nested classes each
 * wrap a hotkey KeyInfo, and the CIRA/CILA one adds a flag taken from the registry. Both field
 * initializers create a fresh KeyInfo, so on a new object Kvm.KeyInfo and CiraCila.KeyInfo are not
 * null. The parameterized constructors replace that instance with the one passed in.
 */
using System.Windows.Forms;

namespace PrivacyIconClientGui.Common
{
    public class GeneralInformation 
    {
        public bool InformationAvailable;
        public Definitions.EAMTSKU AMTSKU;
        public Definitions.EPLATFORM_TYPE PlatformType;
        public Definitions.CPU_BRAND CpuBrand;
        public Definitions.ECUSTOMER_TYPE Customer;

        public bool IsApplicationEnabled;
        public bool AppAutoStartDefaultVal;
        public bool UserAppAutoStart;
        public bool ShowUserNotification;
        public bool AutoStartInDisabled;
        public bool ShowMainForm;

        public class KvmData
        {
            public ImssHotKey.KeyInfo KeyInfo = new ImssHotKey.KeyInfo();

            public KvmData(ImssHotKey.KeyInfo keyInfo)
            {
                KeyInfo = keyInfo;
            }

            public KvmData()
            {
            }
        }

        public KvmData Kvm = new KvmData();

        public class CiraCilaData
        {
            public bool EnabledInRegistry;
            public ImssHotKey.KeyInfo KeyInfo = new ImssHotKey.KeyInfo();

            public CiraCilaData()
            {
                EnabledInRegistry = false;
            }

            public CiraCilaData(ImssHotKey.KeyInfo keyInfo, bool enabledInRegistry)
            {
                KeyInfo = keyInfo;
                EnabledInRegistry = enabledInRegistry;
            }
        }

        public CiraCilaData CiraCila = new CiraCilaData();

        // Platform Flash Update progress state
        public int PFwUprogress;
    }
}
