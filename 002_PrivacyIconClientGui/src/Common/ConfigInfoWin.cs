
namespace PrivacyIconClientGui.Common
{
    /// <summary>
    /// ConfigInfoWinStrings is the UI strings for the ConfigInfoWin dialog
    /// </summary>
    public class ConfigInfoWin
    {
        public string lblConfigModeCaption;
        public string lblConfigModeValue;
        public string lblConfigTimeValue;
        /// <summary>
        /// Not set in the constructor, so it starts false and the config info stays hidden until it
        /// is set.
        /// </summary>
        public bool configInfoVisible;


        /// <summary>
        /// Constructor ConfigInfoWinStrings 
        /// </summary>
        public ConfigInfoWin()
        {
            // Strings start empty so labels render blank rather than null.
            lblConfigModeCaption = "";
            lblConfigModeValue = "";
            lblConfigTimeValue = "";
        }
    }
}
