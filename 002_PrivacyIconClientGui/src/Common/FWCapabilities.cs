/*
 * Records the enabled status of three firmware capabilities, each as an EEnabledStatus value.
 */
namespace PrivacyIconClientGui.Common
{
    public class FWCapabilities
    {
        public Definitions.EEnabledStatus PAVP;
        public Definitions.EEnabledStatus CLS;
        public Definitions.EEnabledStatus DAL;
    }
}
