/*
 * Holds two enabled statuses and an unsigned Brand value as plain fields.
 */
namespace PrivacyIconClientGui.Common
{
    public class PSRInfo
    {
        public Definitions.EEnabledStatus PsrCapabilityStatus;
        public Definitions.EEnabledStatus UpidStatus;
        public uint Brand;
    }
}
