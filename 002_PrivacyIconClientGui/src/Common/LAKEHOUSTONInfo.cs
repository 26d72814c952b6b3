/*
 * Holds an enabled state and an active status as two separate enum values.
 */
namespace PrivacyIconClientGui.Common
{
    public class LAKEHOUSTONInfo
    {
        public Definitions.EEnabledStatus State;
        public Definitions.EActive Status;
    }
}
