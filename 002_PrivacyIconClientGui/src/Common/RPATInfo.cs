/*
 * Holds the values for the RPAT tab: whether to show it, the enabler's ID and description, and its
 * registration state.
 */
using System;

using PrivacyIconClientGui.Common;
using VPROCreds = AMT_COM_InterfaceLib.VPROCredentials;

namespace PrivacyIconClientGui.Common
{
    /// <summary>
    /// RPAT information.
    /// </summary>
    public class RPATInfo
    {
        public bool showRPATTab { get; set; }

        public String enablerID {get; set;}
        public String enablerDescription { get; set; }

        public Definitions.ERPAT_REGISTRATION registration { get; set; }
    }
}
