namespace PrivacyIconClientGui.Common
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Storing application information
    /// </summary>
    public class ApplicationInformation
    {
        /// <summary>
        /// Starts empty rather than null, so it can be shown before it is set.
        /// </summary>
        public String ApplicationName = "";
    }
}
