/*
 * Holds eight settable strings for the RPAT tab: the tab name and texts for the what-is section,
 * the client agent section, the more-info entries and the launch button.
 */
using System;

namespace PrivacyIconClientGui.Common
{
    /// <summary>
    /// RPAT Tab content.
    /// </summary>
    public class RPATTab
    {
        public String RPATTabName { get; set; }
        public String gbWhatIsRPAT { get; set; }
        public String lblWhatIsRPAT { get; set; }
        public String gbRPATClientAgent { get; set; }
        public String lblRPATLaunchClientAgent { get; set; }
        public String lblRPATMoreInfo { get; set; }
        public String llRPATMoreInfo { get; set; }
        public String btnRPATLaunchClientAgent { get; set; }
    }
}
