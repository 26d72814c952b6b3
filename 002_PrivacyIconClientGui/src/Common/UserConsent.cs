/*
 * Holds the user consent policy, its current state, and language and zoom settings, each as an
 * enum value.
 */
namespace PrivacyIconClientGui.Common
{
    public class UserConsent
    {
        public Definitions.EUserConsentPolicy UserConsentPolicy;
        public Definitions.EUserConsentState UserConsentState;
        public Definitions.UCLanguages Language;
        public Definitions.UCZooms Zoom;
    }
}
