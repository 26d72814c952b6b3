
/*
 * Supplies constant labels for a category of engine settings and one instance field per item label
 * to carry the value shown beside it. The eight item labels line up one to one with the eight
 * value fields. New instances start with every value empty.
 */
namespace PrivacyIconClientGui.Common
{
    /// <summary>
    /// MEInfoStrings holds the ME strings for the Extended system info window
    /// </summary>
    public class MEInfoStrings
    {
        /// <summary>
        /// The category constant has no matching value field, because it heads the group rather
        /// than naming a value.
        /// </summary>
        public const string ME_INFO_CATEGORY = "Intel(R) ME Information";
        public const string ME_CONTROL_MODE = "ME Control Mode";
        public const string PROVISIONING_MODE = "Provisioning Mode";
        public const string BIOS_BOOT = "BIOS boot";
        public const string LAST_ME_RESET_REASON = "Last ME reset reason";
        public const string SYSTEM_UUID = "System UUID";
        public const string LOCAL_FW_UPDATE = "Local FWUpdate";
        public const string POWER_POLICY = "Power Policy";
        public const string CRYPTOGRAPHY_SUPPORT = "Cryptography Support";

        public string MEControlMode;
        public string ProvisioningMode;
        public string BIOSboot;
        public string LastMEResetReason;
        public string SystemUUID;
        public string LocalFWUpdate;
        public string PowerPolicy;
        public string CryptographySupport;

        /// <summary>
        /// Constructor MEInfoStrings
        /// </summary>
        public MEInfoStrings()
        {
            // Values start as empty rather than null, so display code can use them without null
            // checks before data arrives.
            MEControlMode = "";
            ProvisioningMode = "";
            BIOSboot = "";
            LastMEResetReason = "";
            SystemUUID = "";
            LocalFWUpdate = "";
            PowerPolicy = "";
            CryptographySupport = "";
        }
    }
}
