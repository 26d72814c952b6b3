/*
 * Holds BIOS boot, firmware update and cryptography settings plus two strings. PowerPolicy is
 * readonly and set only in the constructor, so it stays an empty string.
 */
namespace PrivacyIconClientGui.Common
{
    public class MEInfo
    {
        public Definitions.EBIOS_BOOT BIOSboot;
        public Definitions.EEnabledStatus LocalFWUpdate;
        public Definitions.EEnabledStatus CryptographySupport;
        public readonly string PowerPolicy;
        public string MEBxVersion;

        public MEInfo()
        {
            PowerPolicy = "";
            MEBxVersion = "";
        }
    }
}
