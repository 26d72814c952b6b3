using System.Xml.Serialization;

namespace PrivacyIconClientGui.Common
{
    // Class for storing general application settings.
    public class ApplicationSettings
    {
        /// <summary>
        /// URL that is displayed in the help-browser
        /// </summary>
        public string HelpURL = "";
    }
}
