/*
 * Declares the handler signature for events that pass DiscoveryArgs together with their sender.
 */
namespace PrivacyIconClientGui.DAL
{
    public delegate void DiscoveryDelegate(object sender, DiscoveryArgs e);
}
