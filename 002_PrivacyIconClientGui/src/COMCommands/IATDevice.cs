/*
 * Declares a device contract that reports a numeric state, info text and audit logs, all through
 * out parameters.
 */
namespace PrivacyIconClientGui.COMCommands
{
    public interface IATDevice
    {
        void GetATDeviceInfo(out short deviceState, out string deviceInfo);
        void GetAuditLogs(out string auditLogs);
    }
}
