/*
 * Declares the handler signature for events that pass DataInfoEventArgs together with their
 * sender.
 */
namespace PrivacyIconClientGui.Common
{
    public delegate void FWDataChanged(object sender, DataInfoEventArgs e);
}
