/*
 * Holds KVM settings and session state as public fields; maxDisplayNumber starts at 3 and the rest
 * at their defaults.
 */
namespace PrivacyIconClientGui.Common
{
    /// <summary>
    /// Storing KVM information
    /// </summary>
    public class KVM
    {
        public bool CheckedLanguageUpdate;
        public bool EnableLanguageUpdate;
        public Definitions.EEnabledStatus KVMEnabled;
        public Definitions.EConnectionStatus KVMsession;
        public short maxDisplayNumber = 3;
    }
}
