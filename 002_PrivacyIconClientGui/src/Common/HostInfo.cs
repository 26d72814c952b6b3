namespace PrivacyIconClientGui.Common
{
    /// <summary>
    /// The host's own values as read from the system; the data layer copies them into the
    /// report's HostInfoStrings, which holds the same fields.
    /// </summary>
    public class HostInfo : HostInfoStrings
    {
    }
}
