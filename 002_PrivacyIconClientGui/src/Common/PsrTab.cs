
/*
 * Holds twelve caption strings for one tab of a dialog. They cover an explanation label, two
 * radio-button captions, group-box headings, and view and save buttons with matching help texts.
 * All start as string.Empty and are set by callers.
 */
namespace PrivacyIconClientGui.Common
{
    /// <summary>
    /// PsrTabStrings the UI strings for the PSR dialog's PSR Tab
    /// </summary>
    public class PsrTab
    {
        public string tabPsrName;
        public string lblPsrExplanation;
        public string gbUpid;
        public string rbUpidEnable;
        public string rbUpidDisable;
        public string gbPsr;
        public string btnViewPsr;
        public string btnSavePsr;
        public string gbBrand;
        public string lblBrand;
        public string btnViewPsrHelp;
        public string btnSavePsrHelp;

        /// <summary>
        /// Constructor PsrTabStrings 
        /// </summary>
        public PsrTab()
        {
            tabPsrName = string.Empty;
            lblPsrExplanation = string.Empty;
            gbUpid = string.Empty;
            rbUpidEnable = string.Empty;
            rbUpidDisable = string.Empty;
            gbPsr = string.Empty;
            btnViewPsr = string.Empty;
            btnSavePsr = string.Empty;
            // The help captions are assigned before gbBrand and lblBrand, out of declaration
            // order; this has no effect, since each assignment is independent.
            btnViewPsrHelp = string.Empty;
            btnSavePsrHelp = string.Empty;
            gbBrand = string.Empty;
            lblBrand = string.Empty;
        }
    }
}
