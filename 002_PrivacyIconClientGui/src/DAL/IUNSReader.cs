/*
 * Declares the handler signature for events that deliver LMSAlertArgs together with their sender.
 */
namespace PrivacyIconClientGui.DAL
{
    public delegate void LMSAlertDelegate(object sender, LMSAlertArgs e);
}
