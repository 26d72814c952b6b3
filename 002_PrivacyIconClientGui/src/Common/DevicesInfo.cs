/*
 * Plain holder for device identifiers and driver and controller versions, each starting as an
 * empty string so unset values read as empty rather than null.
 */
namespace PrivacyIconClientGui.Common
{
    public class DevicesInfo
    {
        public string MEIDeviceID;
        public string SOLDeviceID;
        public string SOLDriverVersion;
        public string PMCVersion;


        public DevicesInfo()
        {
            MEIDeviceID = "";
            SOLDeviceID = "";
            SOLDriverVersion = "";
            PMCVersion = "";
        }
    }
}
