// Stand-in for the management service's device coclass: answers from the firmware state file
// (FirmwareState).
namespace AMT_COM_InterfaceLib
{
    public class AT_DeviceClass
    {
        public AT_DeviceClass()
        {
            FirmwareState.CheckInstalled();
        }

        public virtual void GetATDeviceInfo(out short pState, out string bstrInfo)
        {
            FirmwareState.Enter(nameof(GetATDeviceInfo));
            pState = FirmwareState.GetShort("at.state");
            bstrInfo = FirmwareState.Get("at.info");
        }

        public virtual void GetAuditLogs(out string bstrAuditLogs)
        {
            FirmwareState.Enter(nameof(GetAuditLogs));
            bstrAuditLogs = FirmwareState.Get("at.auditLogs");
        }
    }
}
