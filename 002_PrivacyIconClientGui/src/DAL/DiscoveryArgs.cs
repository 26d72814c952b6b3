/*
 * Event data for a discovery notice: an IP address defaulting to null and a flag defaulting to
 * false.
 */
using System;
using System.Net;

namespace PrivacyIconClientGui.DAL
{
    public class DiscoveryArgs : EventArgs
    {
        public const String FQDN = "";
        public const String SWVersion = "";
        public IPAddress ip = null;
        public bool scure = false;
    }
}
