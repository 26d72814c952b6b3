
/*
 * Pairs constant display labels for host details with instance fields that hold the matching
 * values. Labels are fixed strings, while values are filled in by callers later. The constructor
 * sets every value to empty, so a fresh instance can be shown before any data arrives.
 */
namespace PrivacyIconClientGui.Common
{
    /// <summary>
    /// HostInfoStrings holds the strings for the Host Info tab
    /// </summary>
    public class HostInfoStrings
    {
        public const string HOST_INFO_CATEGORY = "Host Information";
        public const string OS_NAME = "Operating System Name";
        public const string OS_VERSION = "Operating System Version";
        public const string SYSTEM_MANUFACTURER = "System Manufacturer";
        public const string SYSTEM_NAME = "System Name";
        public const string SYSTEM_MODEL = "System Model";
        public const string PROCESSOR = "Processor";
        public const string BIOS_VERSION = "BIOS Version";
        public const string LAN_DEVICE_ID = "LAN DeviceID";
        public const string LAN_DRIVER = "LAN Driver";
        public const string WLAN_DEVICE_ID = "WLAN DeviceID";
        public const string WLAN_DRIVER = "WLAN Driver";

        public string OSName;
        public string OSVersion;
        public string SystemName;
        public string SystemManufacturer;
        public string SystemModel;
        /// <summary>
        /// Holds one entry per processor rather than a single combined string.
        /// </summary>
        public string[] Processors;
        public string BIOSVersion;
        public string LANDeviceID;
        public string LANDriver;
        public string WirelessDeviceID;
        public string WirelessDeriverVersion;

        /// <summary>
        /// Constructor HostInfoStrings
        /// </summary>
        public HostInfoStrings()
        {
            OSName = "";
            OSVersion = "";
            SystemName = "";
            SystemManufacturer = "";
            SystemModel = "";
            // Starts with a single empty entry rather than an empty array, so code that reads the
            // first element or shows one row gets "" instead of failing on a zero-length array.
            Processors = new string[] { "" };
            BIOSVersion = "";
            LANDeviceID = "";
            LANDriver = "";
            WirelessDeviceID = "";
            WirelessDeriverVersion = "";
        }
    }
}
