/*
 * Finds the devices bound to a named driver service through the Configuration Manager API and
 * opens the software registry key of the first one that succeeds, keeping that key handle for the
 * life of the object. A caller creates the object, calls initHandler with the service name, reads
 * the key through GetHandler, and then disposes the object so RegCloseKey closes the key.
 */
using System;
using System.Runtime.InteropServices;
using PrivacyIconClientGui.Common;

namespace PrivacyIconClientGui.DAL
{
    internal class RegistryHandler : IDisposable
    {
        #region Const

        private static int ERROR_SUCCESS = 0;
        private static int CR_SUCCESS = 0;
        /// <summary>
        /// Makes the device ID list calls filter by driver service name.
        /// </summary>
        private static UInt64 CM_GETIDLIST_FILTER_SERVICE = 0x00000002;
        private static int KEY_READ = 0x20019;
        /// <summary>
        /// Selects the software (driver) key of the device node rather than its hardware key when
        /// passed to CM_Open_DevNode_Key.
        /// </summary>
        private static int CM_REGISTRY_SOFTWARE = 1;
        private static UInt64 CM_LOCATE_DEVNODE_NORMAL = 0x00000000;

        // https://msdn.microsoft.com/en-us/library/windows/hardware/ff543639(v=vs.85).aspx
        private static int RegDisposition_OpenExisting = 0x00000001;

        #endregion Const

        [DllImport("CfgMgr32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern Int32 CM_Get_Device_ID_List_SizeW
        (
            ref UInt64 pulLen,
            string pszFilter,
            UInt64 ulFlags
        );

        [DllImport("CfgMgr32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern Int32 CM_Get_Device_ID_ListW
        (
             string pszFilter,
             string buffer,
             UInt64 BufferLen,
             UInt64 ulFlags
         );

        [DllImport("cfgmgr32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int CM_Locate_DevNodeW(ref int pdnDevInst, string pDeviceID, UInt64 ulFlags);

        [DllImport("cfgmgr32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int CM_Open_DevNode_Key(int dnDevNode, int samDesired, int ulHardwareProfile, int Disposition, out IntPtr phkDevice, int ulFlags);

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern int RegCloseKey(IntPtr hKey);

        /// <summary>
        /// Registry key opened by initHandler and closed by Dispose, so callers that read it
        /// through GetHandler must not close it themselves.
        /// </summary>
        IntPtr handle;
        /// <summary>
        /// Guards Dispose so RegCloseKey runs at most once, whether Dispose or the finalizer gets
        /// there first.
        /// </summary>
        bool disposed = false;

        public RegistryHandler()
        { }

        /// <summary>
        /// Returns true for the first device of the service whose node is located and whose
        /// software key opens, with the key stored in handle. The size call reports the list length
        /// in characters, a string of that many spaces receives the list, and the list is split on
        /// the NUL character (new char[1] holds one NUL char), with empty entries from the
        /// terminators dropped. On any failure the last cmStatus is logged and false is returned.
        /// </summary>
        public bool initHandler(string registryAccessProvider)
        {

            UInt64 bufferLen = 0x0;
            int dnDevInst = 0;

            int cmStatus = CM_Get_Device_ID_List_SizeW(ref bufferLen, registryAccessProvider, CM_GETIDLIST_FILTER_SERVICE);

            if (cmStatus == CR_SUCCESS)
            {
                // checked makes a length above int.MaxValue throw OverflowException instead of
                // wrapping to a negative size.
                string buffer = new string(' ', checked((int)bufferLen));
               cmStatus = CM_Get_Device_ID_ListW(registryAccessProvider, buffer, bufferLen, CM_GETIDLIST_FILTER_SERVICE);

                if (cmStatus == CR_SUCCESS)
                {
                    foreach (string deviceID in buffer.Split(new char[1], StringSplitOptions.RemoveEmptyEntries))
                    {
                        cmStatus = CM_Locate_DevNodeW(ref dnDevInst, deviceID, CM_LOCATE_DEVNODE_NORMAL);

                        // A device that cannot be located or opened is skipped and the next ID is
                        // tried, so only the last failing status reaches the log.
                        if (cmStatus == CR_SUCCESS) {
                            cmStatus = CM_Open_DevNode_Key(dnDevInst, KEY_READ, 0, RegDisposition_OpenExisting, out handle, CM_REGISTRY_SOFTWARE);
                            if (cmStatus == CR_SUCCESS)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            Log.Error("DeviceRegistry: GetRegistryKey failed. cmStatus = " + cmStatus);
            return false;
        }

        /// <summary>
        /// Before a successful initHandler this is IntPtr.Zero.
        /// </summary>
        public IntPtr GetHandler()
        {
            return handle;
        }

       
        public void Dispose()
        {
            Dispose(true);
            // Stops the finalizer from running later and closing the key a second time.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if( ERROR_SUCCESS != RegCloseKey(handle)) {
                    Log.Error("DeviceRegistry: RegCloseKey failed.");
                }
                disposed = true;
            }
        }

        ~RegistryHandler()
        {
            Dispose(false);
        }
    }
}
