/*
 * Holds display strings for a TPM tab's name, its state group box, and its status, TCG spec and
 * firmware version labels.
 */
namespace PrivacyIconClientGui.Common
{
    public class TPMTab
    {
        public string TabTPMName { get;  set; }
        public string grpBoxTPMState { get; set; }
        public string lblTPMStateStatus { get; set; }
        public string lblTPMStateTCGSpecVersion { get; set; }
        public string lblTPMStateFirmwareVersion { get; set; }

    }
}
