// Stand-in for the local management service's COM type library: the enums, structs, delegate
// and interfaces that the tray program's interop callers use, as plain managed declarations.
// There is no COM on this machine; the coclasses beside this file answer from FirmwareState.
namespace AMT_COM_InterfaceLib
{
    public enum FEATURES
    {
        AMT = 0, IRWT = 1, QST = 2, TDT = 3, SOFTCREEK = 4, VE = 5, DT = 6, NAND = 7, MPC = 8,
        ICC_OVER_CLOCK_IN = 9, PAV = 10, SPK = 11, RCA = 12, RPAT = 13, IPV6 = 14, KVM = 15,
        OCH = 16, DAL = 17, TLS = 18, CILA = 19, LAKEHOUSTON = 20, PSR = 21
    }

    public enum FEATURE_STATE { NOT_PRESENT = 0, DISABLED = 1, ENABLED = 2, AVAILABLE = 3, FEATURE_UNKNOWN = 4 }

    public enum CUSTOMER_TYPE { CORPORATE = 0, CONSUMER = 1, CUSTOMER_TYPE_OTHER = 2 }

    public enum PLATFORM_TYPE { MOBILE = 0, DESKTOP = 1, SERVER = 2, WORKSTATION = 3, PLATFORM_TYPE_NONE = 4 }

    public enum MENAGEABILTY_MODE { NONE = 0, NOT_KNOWN = 1, VPRO = 2, STANDARD = 3, L3 = 4, SBT = 5, MANAGEABILITY_MODE_NETWORK = 6 }

    public enum REDIRECTION_SESSION_TYPE { SOL = 0, IDER = 1, KVM = 2 }

    public enum USER_CONSENT_POLICY { ALL = -1, NONE = 0, KVM = 1 }

    public struct DISPLAY_PARAMETERS_
    {
        public int IsActive;
        public int UpperLeftX;
        public int UpperLeftY;
        public uint SizeX;
        public uint SizeY;
        public uint Pipe;
    }

    public struct EXTENDED_DISPLAY_PARAMETERS_
    {
        public DISPLAY_PARAMETERS_[] DisplayParameters;
    }

    public struct VPROCredentials { }

    public delegate void _IUNSAlertEvents_AlertEventHandler(ushort category, uint id, string message, string messageArg, string messageID, string dateTime);

    public interface IManageability_Commands
    {
        void GetPMCVersion(out string pFwVer);
    }

    public interface Danbury_Device : IDanbury_Device { }
}
