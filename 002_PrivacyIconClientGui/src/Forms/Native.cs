/*
 * Gathers the Win32 calls that the main window and the restart after provisioning use, with small
 * wrappers that turn failures into return values and error codes. GetRebootPrivileges must succeed
 * before Reboot, since the system restarts the computer only for a process whose token has the
 * shutdown privilege enabled. DpiAware keeps one snapshot of the desktop screens. DeviceRegistry
 * reads a binary value under the key of the device a driver service runs, and returns false rather
 * than throwing when any step fails.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using PrivacyIconClientGui.Common;
using PrivacyIconClientGui.DAL;

namespace PrivacyIconClientGui.Forms
{
    /// <summary>
    /// The system calls of the main window: device notifications and the mouse settings that a
    /// remote control session changes.
    /// </summary>
    internal static class Native
    {
        /// <summary>
        /// This mirrors the system structure; dbcc_name holds only the first character of the
        /// variable-length name that follows it in memory.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct DEV_BROADCAST_DEVICEINTERFACE
        {
            public int dbcc_size;
            public int dbcc_devicetype;
            public int dbcc_reserved;
            public Guid dbcc_classguid;
            public short dbcc_name;
        }

        public const int DBT_DEVTYP_DEVICEINTERFACE = 5;
        public static readonly Guid GUID_NETWORK_INTERFACE = new Guid("CAC88484-7515-4C03-82E6-71A87ABAC361");

        /// <summary>
        /// The get and set codes come in pairs, so a setting can be read, changed and written back.
        /// The SPIF flags save the change to the user profile and tell other windows about it.
        /// </summary>
        public const uint SPI_GETMOUSE = 0x0003;
        public const uint SPI_SETMOUSE = 0x0004;
        public const uint SPI_GETMOUSESPEED = 0x0070;
        public const uint SPI_SETMOUSESPEED = 0x0071;
        public const uint SPIF_UPDATEINIFILE = 0x01;
        public const uint SPIF_SENDCHANGE = 0x02;

        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr RegisterDeviceNotification(IntPtr hRecipient, IntPtr notificationFilter, int flags);

        /// <summary>
        /// The array overload passes a block of values, such as the three mouse values. The uint
        /// overload passes a single value, such as a speed, directly.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern int SystemParametersInfo(uint action, uint param, uint[] pvParam, uint winIni);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern int SystemParametersInfo(uint action, uint param, uint pvParam, uint winIni);

        public static uint GetLastError()
        {
            return ImssHotKey.GetLastError();
        }
    }

    /// <summary>
    /// Restarting the computer after provisioning: the shutdown privilege, then the restart.
    /// </summary>
    internal static class NativeMethods
    {
        private const uint TOKEN_ADJUST_PRIVILEGES = 0x0020;
        private const uint TOKEN_QUERY = 0x0008;
        private const uint SE_PRIVILEGE_ENABLED = 0x00000002;
        private const uint EWX_REBOOT = 0x00000002;
        private const uint SHTDN_REASON_FLAG_PLANNED = 0x80000000;

        /// <summary>
        /// Pack = 1 keeps the LUID right after the 4-byte count, giving 4 + 8 + 4 = 16 bytes, the
        /// native size for one privilege. Default packing would align the long to 8 and make the
        /// struct 24 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct TOKEN_PRIVILEGES
        {
            public int PrivilegeCount;
            public long Luid;
            public uint Attributes;
        }

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool OpenProcessToken(IntPtr processHandle, uint desiredAccess, out IntPtr tokenHandle);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool LookupPrivilegeValue(string systemName, string name, out long luid);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool AdjustTokenPrivileges(IntPtr tokenHandle, bool disableAll, ref TOKEN_PRIVILEGES newState, int bufferLength, IntPtr previousState, IntPtr returnLength);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool ExitWindowsEx(uint flags, uint reason);

        /// <summary>
        /// Enables the shutdown privilege of this process; false, with the system's error, when
        /// the user may not restart the computer.
        /// </summary>
        public static bool GetRebootPrivileges(out int lastError)
        {
            lastError = 0;
            if (!OpenProcessToken(System.Diagnostics.Process.GetCurrentProcess().Handle, TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY, out IntPtr token)
                || !LookupPrivilegeValue(null, "SeShutdownPrivilege", out long luid))
            {
                lastError = Marshal.GetLastWin32Error();
                return false;
            }
            var privileges = new TOKEN_PRIVILEGES { PrivilegeCount = 1, Luid = luid, Attributes = SE_PRIVILEGE_ENABLED };
            // This call can succeed without granting the privilege and then report
            // ERROR_NOT_ALL_ASSIGNED as the last error. So the last error, not the return value,
            // decides the result, and 0 means the privilege is now enabled.
            AdjustTokenPrivileges(token, false, ref privileges, 0, IntPtr.Zero, IntPtr.Zero);
            lastError = Marshal.GetLastWin32Error();
            return lastError == 0;
        }

        public static bool Reboot(out int lastError)
        {
            // ExitWindowsEx only starts the restart and returns. The flag marks the restart as
            // planned in the shutdown reason.
            bool done = ExitWindowsEx(EWX_REBOOT, SHTDN_REASON_FLAG_PLANNED);
            lastError = done ? 0 : Marshal.GetLastWin32Error();
            return done;
        }
    }

    /// <summary>
    /// The screens of the desktop, in the order and with the bounds the system gives.
    /// </summary>
    internal class DpiAware
    {
        /// <summary>
        /// Read once when the instance is created, so screens added or removed later are not seen.
        /// </summary>
        private readonly Screen[] screens = Screen.AllScreens;

        public int Length => screens.Length;

        public Screen this[int i] => screens[i];
    }

    /// <summary>
    /// Reads a value from the software key of the first device that a driver service runs.
    /// </summary>
    internal static class DeviceRegistry
    {
        public static bool ReadRegistry(string serviceName, string subKey, string valueName, out byte[] data)
        {
            data = null;
            try
            {
                using (var handler = new RegistryHandler())
                {
                    if (!handler.initHandler(serviceName))
                    {
                        return false;
                    }
                    // With ownsHandle false, disposing the key does not close the handle; the
                    // handle stays with the handler.
                    using (RegistryKey deviceKey = RegistryKey.FromHandle(new SafeRegistryHandle(handler.GetHandler(), false)))
                    using (RegistryKey key = subKey.Length == 0 ? deviceKey : deviceKey.OpenSubKey(subKey.TrimEnd('\\')))
                    {
                        // A missing subkey or value, or a value that is not binary, leaves data
                        // null, and the method returns false.
                        data = key?.GetValue(valueName) as byte[];
                    }
                }
                return data != null;
            }
            catch (Exception e)
            {
                Log.Exception("DeviceRegistry.ReadRegistry", e);
                return false;
            }
        }
    }
}
