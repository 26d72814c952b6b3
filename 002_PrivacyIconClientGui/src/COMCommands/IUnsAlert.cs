/*
 * Declares an alert source that raises OnAlertArrived with six alert fields and can return its
 * event history as one string.
 */
using AMT_COM_InterfaceLib;

namespace PrivacyIconClientGui.COMCommands
{
    public delegate void AlertEventHandler(ushort category, uint id, string message, string messageArg, string messageID, string dateTime);
    public interface IUnsAlert
    {
        void GetImssEventHistory(out string eventHistory);
        event AlertEventHandler OnAlertArrived;
    }
}
