/*
 * Groups wired and wireless network details into the nested WiredInfo and WirelessInfo classes.
 * Both nested objects are created with the outer one, so a fresh instance already has both. String
 * fields start empty, and address arrays start with zero elements rather than null. ShowWiredInfo
 * and ShowWirelessInfo start false.
 */
namespace PrivacyIconClientGui.Common
{
    using System.Xml.Serialization;
    using PrivacyIconClientGui.Common;

    /// <summary>
    /// Storing network information (wired and wireless)
    /// </summary>
    public class NetworkInformation
    {
        public NetworkInformation.WiredInfo wiredInfo = new WiredInfo();
        public NetworkInformation.WirelessInfo wirelessInfo = new WirelessInfo();
        public bool ShowWirelessInfo = false;
        public bool ShowWiredInfo = false;

        /// <summary>
        ///  Wired Information
        /// </summary>
        public class WiredInfo
        {
            public string Ipv4Address = "";
            /// <summary>
            /// An empty array, so looping over a fresh instance yields no addresses instead of
            /// throwing.
            /// </summary>
            public string[] Ipv6Address = new string[] {};
            public string MacAddress = "";
            public Definitions.EAMT_DHCP_ACTIVE DhcpEnabled;
            public Definitions.ELinkStatus LinkStatus;
            public Definitions.EEnabledStatus IPv6Enable;
        }

        public class WirelessInfo
        {
            public string Ipv4Address = "";
            public string[] Ipv6Address = new string[] { };
            public string MacAddress = "";
            /// <summary>
            /// Unlike the wired side, Enabled and DhcpIpMode are kept as text here, starting empty.
            /// </summary>
            public string Enabled = "";
            public string DhcpIpMode = "";
            public Definitions.EAMT_DHCP_ACTIVE DhcpEnabled;
            public Definitions.ELinkStatus LinkStatus;
            public Definitions.EWLANControl Preference;
            public Definitions.EWLANControl Control;
            public Definitions.EWLANProtection Protection;
            public Definitions.EEnabledStatus IPv6Enable;
        }
    }
}
