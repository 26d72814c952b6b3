/*
 * Wraps the base device class so that getting audit logs is tried up to three times, with a 100 ms
 * pause after each retryable failure. Asking for device info is not supported and always throws.
 */
using AMT_COM_InterfaceLib;
using System;
using System.Runtime.InteropServices.ComTypes;
using PrivacyIconClientGui.Common;
using System.Threading;

namespace PrivacyIconClientGui.COMCommands
{
    internal class AT_DeviceClassRetry : AT_DeviceClass
    {
        public override void GetATDeviceInfo(out short pState, out string bstrInfo)
        {
            throw new NotImplementedException("GetATDeviceInfo deprecated");
        }

        public override void GetAuditLogs(out string bstrAuditLogs)
        {
            var lastE = new Exception();
            var nTrial = (uint)0;
            for (nTrial = 1; nTrial <= 3; nTrial++)
            {
                try
                {
                    base.GetAuditLogs(out bstrAuditLogs);
                }
                catch (Exception e)
                {
                    Log.Error("Trial #" + nTrial + " failed.");
                    // Errors that DataInfo.isRetryException rejects are rethrown at once, with no
                    // further tries.
                    if (!DataInfo.isRetryException(e)) throw;
                    lastE = e;
                    Thread.Sleep(100);
                    continue;
                }
                return;
            }
            // Reached only after all three tries failed with retryable errors, so the last of
            // those errors is rethrown.
            throw lastE;
        }
    }
}
