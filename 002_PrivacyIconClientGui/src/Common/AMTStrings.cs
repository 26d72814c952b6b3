
/*
 * Holds display labels as compile-time constants, in four categories that each have a State and a
 * Status label, plus one CIRA connection label. It also has three mutable instance fields for the
 * values shown against some of those labels. A new instance starts with every value empty, and
 * callers fill the fields in afterwards.
 */
namespace PrivacyIconClientGui.Common
{
    /// <summary>
    /// AMTStrings holds the strings for the AMT tab
    /// </summary>
    public class AMTStrings
    {
        /// <summary>
        /// Because these labels are const, their text is copied into each calling assembly at
        /// compile time, so changing one requires rebuilding the callers.
        /// </summary>
        public const string AMT_INFO_CATEGORY = "Intel(R) Active Management Technology";
        public const string AMT_STATE = "Intel(R) AMT State";
        public const string AMT_STATUS = "Intel(R) AMT Status";
        public const string STDMNG_INFO_CATEGORY = "Intel(R) Standard Manageability Technology";
        public const string STDMNG_STATE = "Intel(R) Std Mgt State";
        public const string STDMNG_STATUS = "Intel(R) Std Mgt Status";
        public const string L3_INFO_CATEGORY = "Level III Manageability Upgrade Technology";
        public const string L3_STATE = "L3 Mgt Upgrade State";
        public const string L3_STATUS = "L3 Mgt Upgrade Status";
        public const string SBT_INFO_CATEGORY = "Intel(R) Small Business Technology";
        public const string SBT_STATE = "Intel(R) SBT State";
        public const string SBT_STATUS = "Intel(R) SBT Status";
        public const string CIRA_CONN_STATUS = "CIRA Connection Status";

        /// <summary>
        /// These are public fields rather than properties, so any holder of the instance can
        /// overwrite them at any time.
        /// </summary>
        public string AMTState;
        public string AMTStatus;
        public string CIRAConnectionStatus;

        /// <summary>
        /// Constructor AMTStrings
        /// </summary>
        public AMTStrings()
        {
            AMTState = "";
            AMTStatus = "";
            CIRAConnectionStatus = "";
        }
    }
}
