namespace PrivacyIconClientGui.Common
{
    /// <summary>
        /// ExtendedSysDetailsWinStrings holds the UI localized strings for the
        /// Information about Intel ME Version and Network Routes dialog
        /// </summary>
        public class ExtendedSysDetailsWin
        {
            /// <summary>
            /// The caption and value pair form one label row and both start empty.
            /// </summary>
            public string lblUserConsentPolicyCaption;
            public string lblUserConsentPolicyValue;

            /// <summary>
            /// Constructor ExtendedSysDetailsWinStrings 
            /// </summary>
            public ExtendedSysDetailsWin()
            {
                // Empty rather than null so binding before the policy is read shows nothing.
                lblUserConsentPolicyCaption = "";
                lblUserConsentPolicyValue = "";
            }
        }
}
