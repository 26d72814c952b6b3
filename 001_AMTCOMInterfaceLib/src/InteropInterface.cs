/*
 * Declares a COM class and its dual automation interface, so managed code can create the COM
 * object and read a short state and a BSTR string back through out parameters.
 */
using System;
using System.Runtime.InteropServices;

namespace AMT_COM_InterfaceLib
{
    /// <summary>
    /// ComImport makes the runtime create the COM object by this GUID; the extern method has no
    /// managed body, so calls go to that object.
    /// </summary>
    [ComImport, Guid("FA1F00CD-4445-401B-ADDF-FA4126EAA7C2"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class Danbury_DeviceClass : IDanbury_Device, Danbury_Device
    {
        [DispId(1)]
        public virtual extern void GetDanburyDeviceInfo(out short pState, [MarshalAs(UnmanagedType.BStr)] out string bstrInfo);
    }

    [ComImport, Guid("795982AA-D73D-4242-AEDD-2C0116B3E5F9"), TypeLibType(TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IDanbury_Device
    {
        /// <summary>
        /// DispId 1 matches the class method.
        /// </summary>
        [DispId(1)]
        void GetDanburyDeviceInfo(out short pState, [MarshalAs(UnmanagedType.BStr)] out string bstrInfo);
    }
}
