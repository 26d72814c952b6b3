/*
 * Holds TPM version strings, state and failure-reason enum values, and enabled, owned and active
 * flags, with no logic tying them together.
 */
using System;


namespace PrivacyIconClientGui.Common
{
    public class TPMInforamtion
    {
        public string TPMVersion { get; set; }
        public string TCG_VERSION { get; set; }
        public Definitions.ETPMState TPMState { get; set; }
        public Definitions.ETPMFailReason TPMFailReason { get; set; }
        public Boolean Enabled { get; set; }
        public Boolean TPMOwned { get; set; }
        public Boolean TPMActive { get; set; }
    }
}
