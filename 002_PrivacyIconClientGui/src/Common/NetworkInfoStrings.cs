
/*
 * Provides constant labels for wired and wireless network details, with one category heading plus
 * ten item labels, alongside ten instance fields for the values. Wired and wireless fields mirror
 * each other, five apiece. Each instance starts with all values empty, and callers set them after
 * reading network state.
 */
namespace PrivacyIconClientGui.Common
{
    /// <summary>
    /// NetworkInfoStrings holds the strings for the Network Info tab
    /// </summary>
    public class NetworkInfoStrings
    {
        public const string NETWORK_INFO_CATEGORY = "Network information";
        /// <summary>
        /// The wired labels list the MAC address third, while the value fields put it first, so
        /// pair labels with fields by name rather than by position.
        /// </summary>
        public const string LAN_CONFIG_STATE = "LAN Configuration state";
        public const string LAN_LINK_STATUS = "LAN Link Status";
        public const string LAN_MAC_ADDRESS = "LAN MAC Address";
        public const string LAN_IPv4_ADDRESS = "LAN IPv4 Address";
        public const string LAN_IPv6_ENABLEMENT = "LAN IPv6 Enablement";
        public const string WLAN_MAC_ADDRESS = "WLAN MAC Address";
        public const string WLAN_CONFIG_STATE = "WLAN Configuration state";
        public const string WLAN_LINK_STATUS = "WLAN Link Status";
        public const string WLAN_IPv4_ADDRESS = "WLAN IPv4 Address";
        public const string WLAN_IPv6_ENABLEMENT = "WLAN IPv6 Enablement";

        public string LanMACAddress;
        public string LanConfigurationState;
        public string LanLinkStatus;
        /// <summary>
        /// The wired address fields drop the Lan prefix used by their wireless counterparts, so
        /// LAN_IPv4_ADDRESS pairs with IPv4Address and LAN_IPv6_ENABLEMENT pairs with
        /// IPv6Enablement.
        /// </summary>
        public string IPv4Address;
        public string IPv6Enablement;
        public string WLanMACAddress;
        public string WLanConfigurationState;
        public string WLanLinkStatus;
        public string WLanIPv4Address;
        public string WLanIPv6Enablement;

        /// <summary>
        /// Constructor NetworkInfoStrings
        /// </summary>
        public NetworkInfoStrings()
        {
            LanMACAddress = "";
            LanConfigurationState = "";
            LanLinkStatus = "";
            IPv4Address = "";
            IPv6Enablement = "";
            WLanMACAddress = "";
            WLanConfigurationState = "";
            WLanLinkStatus = "";
            WLanIPv4Address = "";
            WLanIPv6Enablement = "";
        }
    }
}
