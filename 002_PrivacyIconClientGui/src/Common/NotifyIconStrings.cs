/*
 * Carries two menu captions for a notification-area icon, both empty until a caller assigns them.
 */
namespace PrivacyIconClientGui.Common
{
    /// <summary>
    /// NotifyIconStrings
    /// </summary>
    public class NotifyIconStrings
    {
        public string tsmiOpen;
        public string tsmiExit;
        /// <summary>
        /// Constructor NotifyIconStrings
        /// </summary>
        public NotifyIconStrings()
        {
            tsmiExit = "";
            tsmiOpen = "";
        }
    }
}
