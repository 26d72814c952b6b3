/*
 * Holds the RPAT values as display strings in four settable properties, plus read-only fields for
 * the category label and one label for each of the four values.
 */
using System;
using PrivacyIconClientGui.Common;

namespace PrivacyIconClientGui.Common
{
    /// <summary>
    /// Intel(R) RPAT properties to be displayed.
    /// </summary>
    public class RPATStrings
    {
        public String RPATState { get; set; }
        public String RPATStatus { get; set; }
        public String RPATEnablerID { get; set; }
        public String RPATEnablerDescription { get; set; }

        #region Windows Registration Entries

        /// <summary>
        /// These labels can't be changed after construction, because readonly blocks reassignment.
        /// </summary>
        public readonly String RPAT_INFO_CATEGORY = "Intel(R) Remote PC Assist Technology";
        public readonly String RPAT_STATE = "Intel(R) RPAT State";
        public readonly String RPAT_STATUS = "Intel(R) RPAT Status";
        public readonly String RPAT_ENABLER_ID = "Intel(R) RPAT Enabler ID";
        public readonly String RPAT_ENABLER_DESCRIPTION = "Intel(R) RPAT Enabler Description";

        #endregion Windows Registration Entries
    }
}
