/*
 * Lets subscribers receive LMS alerts. RaiseLMSAlert invokes the LMSAlert event with a null
 * sender, or returns quietly when nobody has subscribed.
 */
using PrivacyIconClientGui.Common;

namespace PrivacyIconClientGui.DAL
{
    public class LMSAlertSource
    {
        public event LMSAlertDelegate LMSAlert;

        public void RaiseLMSAlert(LMSAlertArgs e)
        {
            Log.Verbose("RaiseLMSAlert");
            if (LMSAlert == null) return;
            LMSAlert(null, e);
            Log.Verbose("Raised LMSAlert");
        }
    }
}
