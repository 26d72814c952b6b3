using System;
using System.Threading;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;
using System.Net.Sockets;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Collections.Generic;
using PrivacyIconClientGui.Properties;

namespace PrivacyIconClientGui
{

    /// <summary>
    /// Tray client that mirrors the state published under HKLM by the UNS process. It compares that
    /// state with per-user copies under HKCU to decide when to show balloons. It also asks the UNS
    /// over a local TCP socket to start or stop a remote-access connection.
    /// </summary>
    internal class MEStatusClient : Component, IMEStatusCommands
    {
        //____________________ APPLICATION CONST _______________________
        private const int PICON_NUM_WORKER_THREADS  = 4;

        //____________________ NOTIFICATION CONST _______________________
        private const int AMT_PROVISIONED_EVENT_NUM = 0;
        private const int AMT_UNPROVISIONED_EVENT_NUM = 1;
        private const int AMT_SOL_STARTED_EVENT_NUM = 2;
        private const int AMT_SOL_FINISHED_EVENT_NUM = 3;
        private const int AMT_IDER_STARTED_EVENT_NUM = 4;
        private const int AMT_IDER_FINISHED_EVENT_NUM = 5;
        private const int AMT_SD_STARTED_EVENT_NUM = 6;
        private const int AMT_SD_FINISHED_EVENT_NUM = 7;
        private const int AMT_REMOTE_REBOOT_EVENT_NUM = 8;
        private const int TPM_OPERATIONAL_EVENT_NUM = 9;
        private const int TPM_NOT_DETECTED_EVENT_NUM = 10;
        private const int TPM_FAIL_EVENT_NUM = 11;
        private const int TPM_ACTIVE_EVENT_NUM = 12;
        private const int TPM_NOT_ACTIVE_EVENT_NUM = 13;
        private const int TPM_OWNED_EVENT_NUM = 14;
        private const int TPM_NOT_OWNED_EVENT_NUM = 15;
        private const int TPM_ENABLE_EVENT_NUM = 16;
        private const int TPM_NOT_ENABLE_EVENT_NUM = 17;
        private const int AMT_ENABLE_EVENT_NUM = 18;
        private const int AMT_DISABLE_EVENT_NUM = 19;
        private const int DANBURY_DISABLE_EVENT_NUM = 20;
        private const int DANBURY_ENABLE_EVENT_NUM = 21;
        /// <summary>
        /// The values from 100 up are kept apart from the feature events 0 to 21. sendEvent handles
        /// both ranges but never shows a balloon for these two.
        /// </summary>
        private const int RENEW_UNS_CONNECTION_EVENT_NUM = 100;
        private const int LOST_UNS_CONNECTION_EVENT_NUM = 101;
        //Determin the time witch the UNS last updated it's data
        private const int UPDATE_TIME_WIDE = 120;
        /// <summary>
        /// Retry budget in checkForDisableState, shared by the wait for the AMT key and the wait
        /// for the UNS process. At 20 seconds per try it waits at most about 180 seconds.
        /// </summary>
        private const int MAX_FAIL_NUM = 9;
        private const string START_UP_STRING = "-startup";
        
        //____________________ WARIKIN3 CONST ___________________________

        private const int INFINITE_TIME = -1;
        /// <summary>
        /// These are the predefined root handle values that RegOpenKeyEx expects. notifier and
        /// waitForOpenEvent pass them narrowed to uint.
        /// </summary>
        private const long HKEY_LOCAL_MACHINE = unchecked((long)0x80000002);
        private const long HKEY_CURRENT_USER = unchecked((long)0x80000001);
        /// <summary>
        /// Notify only on value writes, not on key renames or security changes.
        /// </summary>
        private const long REG_NOTIFY_CHANGE_LAST_SET = (0x00000004L);
        /// <summary>
        /// Read access used when opening keys for change notification.
        /// </summary>
        private const int KEY_READ = 0x20019;
        private const uint ERROR_SUCCESS = 0;

        //// the reg keys path of all kind of values
        private const string PICON_AMT_REG_KEY = @"SOFTWARE\Intel\PIcon\AMTData";
        private const string PICON_TPM_REG_KEY = @"SOFTWARE\Intel\PIcon\TData";
        private const string PICON_WIRED_STATUS_REG_KEY = @"SOFTWARE\Intel\PIcon\Wired Status";
        private const string PICON_WIRELESS_STATUS_REG_KEY = @"SOFTWARE\Intel\PIcon\Wireless Status";
        private const string PICON_HISTORY_EVENTS_REG_KEY = @"SOFTWARE\Intel\PIcon\Event History";
        private const string PICON_SETTING_REG_KEY = @"SOFTWARE\Intel\PIcon\Setting";
        /// <summary>
        /// waitForOpenEvent watches this HKCU subtree, so any value written under it wakes the
        /// open-GUI check.
        /// </summary>
        private const string PICON_OPEN_GUI_REG_KEY = @"SOFTWARE\Intel\PIcon\Event";
        /// <summary>
        /// Per-user copies of the last seen states. Comparing them with HKLM decides which change
        /// events fire, and the same path is hard-coded in RegistryUserVariable.
        /// </summary>
        private const string PICON_USER_STATE_VARIABLES = @"SOFTWARE\Intel\PIcon\User State";

        ////the values of current user status. AMT and TPM
        private const String HECI_VERSION_REG_VALUE = "HECI Version";
        private const String LMS_VERSION_REG_VALUE = "LMS Version";
        private const String FW_VERSION_REG_VALUE = "FW Version";
        private const String POWER_POLICY_REG_VALUE = "Power Policy State";
        private const String SYSTEM_UUID_REG_VALUE = "System UUID";
        private const String LAST_BOOT_REG_VALUE = "Last Boot Reason";
        private const String CONFIG_STATUS_REG_VALUE = "Config Status";
        private const String AMT_STATE_REG_VALUE = "AMT State";
        private const String AMT_ENABLE_STATUS_REG_VALUE = "AMT status";
        private const String WEB_UI_STATE_REG_VALUE = "Web UI";
        /// <summary>
        /// A two-character string: the first character is the SOL flag and the second the IDER
        /// flag. Both are '0' or '1'.
        /// </summary>
        private const String REDIRECTION_REG_VALUE = "Redirection Sessions";
        private const String SYSTEM_DEFENSE_REG_VALUE = "System Defense";
        private const String TPM_FAILURE_REG_VALUE = "Fail reason";
        private const String ENABLEMENT_REG_VALUE = "T Enable";
        private const String OWNERSHIP_REG_VALUE = "T Owner";
        private const String ACTIVATION_REG_VALUE = "T Active";
        private const String TCP_SPEC_REG_VALUE = "T Spec Version";
        private const String TPM_VERSION_REG_VALUE = "T Version";
        private const String TPM_STATE_REG_VALUE = "T State";

        ////the values of current user status. wired networking
        private const String DHCP_ENABLED_REG_VALUE = "Static Or DHCP";
        private const String IP_ADDRESS_REG_VALUE = "IP Address";
        private const String LINK_STATUS_REG_VALUE = "Link Status";
        private const String MAC_ADDRESS_REG_VALUE = "Mac Address";

        ////the values of current user status. wireless networking
        private const String WIRELESS_ENABLED_REG_VALUE = "Wireless Config";
        private const String DHCP_IP_MODE_REG_VALUE = "Wireless Control";

        ////the value of history events.
        private const String EVENT_HISTORY_REG_VALUE = "Event History";
        private const String LAST_TIME_STAMP_REG_VALUE = "Last Time Stamp";
        /// <summary>
        /// Holds the process id of the instance that claimed the startup context.
        /// checkForOtherInstance reads and rewrites it.
        /// </summary>
        private const String RUNNING_PROCESS_REG_VALUE = "assigned proccess id";
        private const String REMOTE_ACCESS_REG_VALUE = "Remote Access";
        /// <summary>
        /// Port on localhost where the UNS accepts remote-access requests. A missing, non-numeric
        /// or zero value means no request can be sent.
        /// </summary>
        private const String REMOTE_ACCESS_PORT_REG_VALUE = "ra port";
        private const String AMT_SKU_STATE_REG_VALUE = "amtSKUstate";
        private const String TPM_SKU_STATE_REG_VALUE = "tSKUstate";
        private const String AMT_CONNECTION_STATE_REG_VALUE = "connection status";
        private const String DANBURY_STATUS_REG_VALUE = "DanburyState";
        private const String DANBURY_HDD_STATUS_REG_VALUE = "HDDStatus";
        private const String AMT_BASIC_SKU_REG_VALUE = "AMTBasicSKU";
        private const String AMT_NETWORK_CONNECTION_TYPE_REGISTRY_NAME = "NetworkConnectionType";
        /// <summary>
        /// Per-user value cycling "1" -&gt; "2" -&gt; "0" across refreshes in setAMTInfo, so the UI
        /// shows the submitted state until the UNS has updated.
        /// </summary>
        private const String CILA_REQUEST_SUBMITTED_REG_VALUE = "CILAReqSubmitted";
        private const String AMT_B43_SKU_REG_VALUE = "AMTB43SKU";
        private const String DANBURY_SKU_REG_VALUE = "DanburySKU";
        private const String RegHelpOEMURL = "HelpURL";
        private const String APP_DISABLE_REG_VALUE = "DisableOnStartup";
       
        private const String NotAvailable = "Not Available";

        /// <summary>
        /// Guards RemoteAccessRequestConnection so that only one request runs at a time. CLOSED is
        /// cleared back to NO on the next setAMTInfo refresh.
        /// </summary>
        private enum ERemoteAccessStatus
        {
            NO_REMOTE_CONNECTION_PROCCESS,
            INITIALIZING_REMOTE_CONNECTION_PROCCESS,
            CLOSED_REMOTE_CONNECTION_PROCCESS
        }

        //////  Wariken3 APIs
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        private static extern IntPtr CreateEvent(IntPtr eventAttributes, bool manualReset, bool initialState, string name);

        [System.Runtime.InteropServices.DllImport("advapi32.dll")]
        static extern uint RegOpenKeyEx(
            UIntPtr hKey,
            string lpSubKey,
            uint ulOptions,
            int samDesired,
            out IntPtr phkResult);

        [System.Runtime.InteropServices.DllImport("advapi32.dll")]
        private static extern long RegNotifyChangeKeyValue(IntPtr key, bool watchSubTree, int notifyFilter, IntPtr regEvent, bool async);

        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        static extern long WaitForSingleObject(IntPtr handle, int timeOut);

        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        static extern IntPtr CloseHandle(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern int PostMessage(IntPtr hWnd, uint Msg, long wParam, long lParam);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, uint Msg, long wParam, long lParam);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern uint RegisterWindowMessage(string str);

        ///// PIcon Status values
        public const int APPL_STARTED = 1964;

        ///// class variables
        private IMEStatusEventsHandler m_eventHandler;

        /////the List to keep the Messages
        private List<Definition.HistoryEvent> m_historyEvents;

        /// <summary>
        /// Per-user event history as it was before the latest copy. setEventList uses it to mark
        /// entries the user has not seen yet.
        /// </summary>
        private string m_oldEventString;

        /////a boolean to set when there is a message in the History registry
        private bool m_dataUpdated;

        /// <summary>
        /// The last history entry already announced. presentLastEvent resumes after it, so each
        /// entry raises at most one balloon.
        /// </summary>
        private string m_lastEventString;

        private ERemoteAccessStatus m_connectionOccured;

        private bool m_remoteAccessConnect;

        public static MainForm mainForm;

        /// <summary>
        /// Registered from the per-user mutex name, so every instance of the same user and
        /// executable gets the same message id.
        /// </summary>
        public static uint WM_MYMSG;

        private static Mutex mutex;

        private static IntPtr HWND_BROADCAST = new IntPtr(0xffff);

        /// <summary>
        /// Returns true only when the HECI version string starts with '1'. A missing key, missing
        /// value or empty string falls into the catch and returns false.
        /// </summary>
        bool checkHECIEnables()
        {
            try
            {
                RegistryKey keyLocalMachine = Registry.LocalMachine;
                RegistryKey AMTKeyLocalMachine = keyLocalMachine.OpenSubKey(PICON_AMT_REG_KEY);

                String HECIvalue = (String)AMTKeyLocalMachine.GetValue(HECI_VERSION_REG_VALUE);
                
                if (HECIvalue[0] != '1')
                {
                    return false;
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Fills the AMT part of extendedInfo from HKLM. Any missing key or value throws and
        /// silently skips all later fields, so field order matters.
        /// </summary>
        void setAMTInfo(ref IExtendedInfo extendedInfo)
        {
            // A finished request (CLOSED) is re-armed here, so a new remote-access request is
            // allowed only after one refresh.
            if (m_connectionOccured == ERemoteAccessStatus.CLOSED_REMOTE_CONNECTION_PROCCESS)
                m_connectionOccured = ERemoteAccessStatus.NO_REMOTE_CONNECTION_PROCCESS;

            try
            {
                RegistryKey keyLocalMachine = Registry.LocalMachine;
                RegistryKey AMTKeyLocalMachine = keyLocalMachine.OpenSubKey(PICON_AMT_REG_KEY);

                String status = (String)AMTKeyLocalMachine.GetValue(CONFIG_STATUS_REG_VALUE);
                Definition.EAMTConfiguration stat = stringTOEAMTConfiguration(status);
                extendedInfo.setAMTConfiguration(stat);

                extendedInfo.setAMTSKUState((String)AMTKeyLocalMachine.GetValue(AMT_SKU_STATE_REG_VALUE));
                extendedInfo.setTPMSKUState((String)AMTKeyLocalMachine.GetValue(TPM_SKU_STATE_REG_VALUE));
                extendedInfo.setAMTHECIVersion((String)AMTKeyLocalMachine.GetValue(HECI_VERSION_REG_VALUE));
                extendedInfo.setAMTLMSVersion((String)AMTKeyLocalMachine.GetValue(LMS_VERSION_REG_VALUE));
                extendedInfo.setAMTVersion((String)AMTKeyLocalMachine.GetValue(FW_VERSION_REG_VALUE));
                extendedInfo.setAMTPowerPolicy((String)AMTKeyLocalMachine.GetValue(POWER_POLICY_REG_VALUE));
                extendedInfo.setSystemUUID((String)AMTKeyLocalMachine.GetValue(SYSTEM_UUID_REG_VALUE));

                String amtstate = (String)AMTKeyLocalMachine.GetValue(AMT_STATE_REG_VALUE);
                Definition.EAMTState AMState = stringTOEAMTState(amtstate);
                extendedInfo.setAMTState(AMState);

                String webuistate = (String)AMTKeyLocalMachine.GetValue(WEB_UI_STATE_REG_VALUE);
                Definition.EAMTWebUIState webState = stringTOEWebUIState(webuistate);
                extendedInfo.setAMTWebUIState(webState);

                extendedInfo.setAMTConnectionStatus((String)AMTKeyLocalMachine.GetValue(AMT_CONNECTION_STATE_REG_VALUE));

                String connectionType = (String)AMTKeyLocalMachine.GetValue(AMT_NETWORK_CONNECTION_TYPE_REGISTRY_NAME);
                // Enum.Parse needs the registry text to name an EAMTConnectionType member.
                // Otherwise it throws and the rest of this method is skipped.
                Definition.EAMTConnectionType amtconnectetype = (Definition.EAMTConnectionType)Enum.Parse(typeof(Definition.EAMTConnectionType), connectionType);
                extendedInfo.setAMTNetworkConnectionType(amtconnectetype);

                String remoteAccess = (String)AMTKeyLocalMachine.GetValue(REMOTE_ACCESS_REG_VALUE);
                Definition.ERemoteAccessStatus ra = stringTOERemoteAccess(remoteAccess);
                // The connection type is passed with the status because setRemoteAccess takes
                // both.
                extendedInfo.setRemoteAccess(ra, amtconnectetype);


                extendedInfo.setRebootReason((String)AMTKeyLocalMachine.GetValue(LAST_BOOT_REG_VALUE));


                /// Sessions Report Values:

                String agent, admin, sys;
                String redierection = (String)AMTKeyLocalMachine.GetValue(REDIRECTION_REG_VALUE);

                //agent string
                if (redierection.StartsWith("0"))
                    agent = "false";
                else if (redierection.StartsWith("1"))
                    agent = "true";
                else if (redierection.Equals("Information unavailable"))
                    agent = Resources.INFORMATION_UNAVAILABLE;
                else
                    agent = Resources.NOT_AVAILABLE;

                // The last character is the admin (IDER) flag. An exact "Information unavailable"
                // never starts or ends with a digit, so it reaches the third branch.
                if (redierection.EndsWith("0"))
                    admin = "false";
                else if (redierection.EndsWith("1"))
                    admin = "true";
                else if (redierection.Equals("Information unavailable"))
                    admin = Resources.INFORMATION_UNAVAILABLE;
                else
                    admin = Resources.NOT_AVAILABLE;

                redierection = (String)AMTKeyLocalMachine.GetValue(SYSTEM_DEFENSE_REG_VALUE);
                // System defense needs an exact "0" or "1", unlike the redirection pair above.
                if (redierection.Equals("0"))
                    sys = "false";
                else if (redierection.Equals("1"))
                    sys = "true";
                else if (redierection.Equals("Information unavailable"))
                    sys = Resources.INFORMATION_UNAVAILABLE;
                else
                    sys = Resources.NOT_AVAILABLE;

                extendedInfo.setSessionReport(agent, admin, sys);

                // Marks the data as current only while the UNS was last seen running.
                if(m_dataUpdated)
                    extendedInfo.setUpdateValue(true);
                else
				    extendedInfo.setUpdateValue(false);

                // Danbury information
                String DanburyStatus = (String)AMTKeyLocalMachine.GetValue(DANBURY_STATUS_REG_VALUE);
                extendedInfo.setDanburyState(DanburyStatus);

                String DanburySKU = (String)AMTKeyLocalMachine.GetValue(DANBURY_SKU_REG_VALUE);
                extendedInfo.setDanburySKU(DanburySKU);

                String DanburyHDDStatus = (String)AMTKeyLocalMachine.GetValue(DANBURY_HDD_STATUS_REG_VALUE);
                extendedInfo.setDanburyHDDStatus(DanburyHDDStatus);

                String basicSKU = (String)AMTKeyLocalMachine.GetValue(AMT_BASIC_SKU_REG_VALUE);
                extendedInfo.setAMTBasicSKU(basicSKU);

                String b43SKU = (String)AMTKeyLocalMachine.GetValue(AMT_B43_SKU_REG_VALUE);
                extendedInfo.setAMTB43SKU(b43SKU);

                // The per-user CILA step below runs only if every HKLM read above succeeded.
                AMTKeyLocalMachine.Close();

                //// In order to change the CILAReqSubmitted when UNS became online,
                //// we let it to be "2" when the UNS is not running.
                RegistryKey keyCurrentUser = Registry.CurrentUser;
                try
                {
                    RegistryKey userVariablesKey = keyCurrentUser.CreateSubKey(PICON_USER_STATE_VARIABLES);
                    String CILAsubmit = (String)userVariablesKey.GetValue(CILA_REQUEST_SUBMITTED_REG_VALUE);
                    // Each refresh advances "1" to "2", then "2" to "0". Any other value,
                    // including a missing one, is left untouched.
                    if (CILAsubmit == "1")
                    {
                        // wait until the UNS to be updated.
                        setCILARequestSubmittedRegValue("2", ref extendedInfo);
                    }
                    else if (CILAsubmit == "2")
                    {
                        // notification has been sent.
                        setCILARequestSubmittedRegValue("0", ref extendedInfo);
                    }
                }
                catch (Exception)
                {
                    Trace.WriteLine("CreateSubKey PICON_USER_STATE_VARIABLES failed");
                }

            }
            catch (Exception )
            {
            }
        }

        /// <summary>
        /// Writes val to the per-user CILA value. For "0" and "2" it also marks the request as
        /// submitted in ei, so the UI keeps showing it while the value is cleared.
        /// </summary>
        public void setCILARequestSubmittedRegValue(String val, ref IExtendedInfo ei)
        {
            try 
            {
                RegistryKey keyCurrentUser = Registry.CurrentUser;
                RegistryKey userVariablesKey = keyCurrentUser.CreateSubKey(PICON_USER_STATE_VARIABLES);
	            if( val == "0" || val =="2")
		        {
		            ei.setCILARequestSubmitted("1");
		        }
                userVariablesKey.SetValue(CILA_REQUEST_SUBMITTED_REG_VALUE, val);
                userVariablesKey.Close();
            }
            catch(Exception ) 
            {
            }
        }

        /// <summary>
        /// True when the Unix-seconds stamp is at most UPDATE_TIME_WIDE old. Example: now 1000,
        /// stamp 900 gives an offset of 100, which is current. A stamp in the future also counts as
        /// current. A non-numeric or null stamp returns false.
        /// </summary>
        bool checkIfTimeUpdate(String updateTimeStamp)
        {
            try
            {
                TimeSpan unixTime = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0);
                int timeOffset = (int)unixTime.TotalSeconds - Int32.Parse(updateTimeStamp);
                if (timeOffset > UPDATE_TIME_WIDE)
                    return false;
                else
                    return true;
            }
            catch (Exception )
            {
                return false;
            }
        }

        bool checkIfUnsRunning()
        {
            bool connected = false;

            try
            {
                // Liveness is judged only by a process named "UNS" existing.
                Process[] unsProcesses = Process.GetProcessesByName("UNS");
                if (unsProcesses != null && unsProcesses.Length > 0)
                    connected = true;
            }
            catch (Exception )
            {
                connected = false;
            }

            return connected;
        }

        /// <summary>
        /// Exact, case-sensitive match. Any other text, including an empty one, maps to
        /// AMT_NOT_DETECTED. A null string throws.
        /// </summary>
        private Definition.EAMTConfiguration stringTOEAMTConfiguration(String configStat)
        {
            if (configStat.Equals("Provisioned"))
                return Definition.EAMTConfiguration.POST_PROVISIONED;
            if (configStat.Equals("Pre Provisioning"))
                return Definition.EAMTConfiguration.PRE_PROVISIONED;
            if (configStat.Equals("Awaiting Provisioning"))
                return Definition.EAMTConfiguration.IN_PROVISIONED;
            if (configStat.Equals("disabled"))
                return Definition.EAMTConfiguration.AMT_DISABLED;

            return Definition.EAMTConfiguration.AMT_NOT_DETECTED;
        }

        /// <summary>
        /// The texts must match the UNS output character for character, including "Small Buiness
        /// Mode". Anything else is INFORMATION_UNAVAILABLE.
        /// </summary>
        private Definition.EAMTState stringTOEAMTState(String AMTState)
        {
            if (AMTState.Equals("Enterprise Mode"))
                return Definition.EAMTState.AMT_ENTERPRISE;
            if (AMTState.Equals("Small Buiness Mode"))
                return Definition.EAMTState.AMT_SMALL_BUSINESS;
            if (AMTState.Equals("AMT Awaiting provisioning"))
                return Definition.EAMTState.AMT_AWAITINGPROVISIONING;
            if (AMTState.Equals("AMT Unprovisioned"))
                return Definition.EAMTState.AMT_UNPROVISIONED;
            if (AMTState.Equals("AMT Disabled"))
                return Definition.EAMTState.AMT_DISABLED;
            if (AMTState.Equals("AMT Not Detected"))
                return Definition.EAMTState.AMT_NOT_DETECTED;
            if (AMTState.Equals("Remote Assistance"))
                return Definition.EAMTState.AMT_REMOTE_ASSISTANCE;

            return Definition.EAMTState.INFORMATION_UNAVAILABLE;
        }

        private Definition.EAMTWebUIState stringTOEWebUIState(String WebUIState)
        {
            if (WebUIState.Equals("Enabled On TLS"))
                return Definition.EAMTWebUIState.AMT_WEB_UI_ENABLED_TLS;
            if (WebUIState.Equals("Enabled"))
                return Definition.EAMTWebUIState.AMT_WEB_UI_ENABLED_NOT_TLS;
            if (WebUIState.Equals("Disabled"))
                return Definition.EAMTWebUIState.AMT_WEB_UI_DISABLED;
            if (WebUIState.Equals("Information unavailable"))
                return Definition.EAMTWebUIState.UNAVAILABLE_INFO;

            return Definition.EAMTWebUIState.NOT_AVAILABLE;
        }

        /// <summary>
        /// The UNS writes the connection status as a single digit 0, 1 or 2.
        /// </summary>
        private Definition.ERemoteAccessStatus stringTOERemoteAccess(String remoteAccess)
        {
            if (remoteAccess.Equals("0"))
                return Definition.ERemoteAccessStatus.REMOTE_ACCESS_CONNECTION_STATUS_NOT_CONNECTED;
            if (remoteAccess.Equals("1"))
                return Definition.ERemoteAccessStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTING;
            if (remoteAccess.Equals("2"))
                return Definition.ERemoteAccessStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTED;

            return Definition.ERemoteAccessStatus.INFORMATION_UNAVAILABLE;
        }

        /// <summary>
        /// A missing TData key means there is no TPM. Any other missing value throws and leaves the
        /// remaining TPM fields unset.
        /// </summary>
        private void setTPMInfo(ref IExtendedInfo extendedInfo)
        {
            try
            {
                RegistryKey keyLocalMachine = Registry.LocalMachine;
                RegistryKey TPMKeyLocalMachine = keyLocalMachine.OpenSubKey(PICON_TPM_REG_KEY);
                if (TPMKeyLocalMachine == null)
                {
                    setTPMNotDetected(ref extendedInfo);
                    return;
                }
                String TPMState = (String)TPMKeyLocalMachine.GetValue(TPM_STATE_REG_VALUE);
                Definition.ETPMState TState = stringtoETPMState(TPMState);
                extendedInfo.setTPMState(TState);

                extendedInfo.setTPMVersion((String)TPMKeyLocalMachine.GetValue(TPM_VERSION_REG_VALUE),
                                            (String)TPMKeyLocalMachine.GetValue(TCP_SPEC_REG_VALUE));

                bool enable, ownership, activation;
                String operational = (String)TPMKeyLocalMachine.GetValue(ACTIVATION_REG_VALUE);
                // Any value other than "0" counts as true, including unexpected text.
                activation = ((operational.Equals("0")) ? false : true);
                operational = (String)TPMKeyLocalMachine.GetValue(OWNERSHIP_REG_VALUE);
                ownership = ((operational.Equals("0")) ? false : true);
                operational = (String)TPMKeyLocalMachine.GetValue(ENABLEMENT_REG_VALUE);
                enable = ((operational.Equals("0")) ? false : true);
                extendedInfo.setTPMOperational(activation, ownership, enable);

                String failure = (String)TPMKeyLocalMachine.GetValue(TPM_FAILURE_REG_VALUE);
                Definition.ETPMFailReason TFail = stringtoETPMFailReason(failure);
                extendedInfo.setTPMFailure(TFail);

                TPMKeyLocalMachine.Close();
                
            }
            catch (Exception )
            {
            }
        }

        /// <summary>
        /// Fills every TPM field with a consistent "not present" set, so the UI shows no stale
        /// values.
        /// </summary>
        private void setTPMNotDetected(ref IExtendedInfo extendedInfo)
        {
            extendedInfo.setTPMState(Definition.ETPMState.TPM_NOT_DETECTED);
            extendedInfo.setTPMVersion(Resources.INFORMATION_UNAVAILABLE, Resources.INFORMATION_UNAVAILABLE);
            extendedInfo.setTPMOperational(false, false, false);
            extendedInfo.setTPMFailure(Definition.ETPMFailReason.TPM_OPERATE);
        }

        /// <summary>
        /// A null value maps to NOT_AVAILABLE. Any text other than "0" or "1" counts as not
        /// detected.
        /// </summary>
        private Definition.ETPMState stringtoETPMState(String TPMState)
        {
            if (TPMState == null)
                return Definition.ETPMState.NOT_AVAILABLE;
            if (TPMState.Equals("0"))
                return Definition.ETPMState.TPM_OPERATIONAL;
            if (TPMState.Equals("1"))
                return Definition.ETPMState.TPM_FAILURE;

            return Definition.ETPMState.TPM_NOT_DETECTED;
        }

        /// <summary>
        /// "4" means operating. Unknown codes map to TPM_FAIL_UNKNOWN, the same as "3".
        /// </summary>
        private Definition.ETPMFailReason stringtoETPMFailReason(String TPMFail)
        {
            if (TPMFail.Equals("0"))
                return Definition.ETPMFailReason.TPM_FAIL_ME_RESET;
            if (TPMFail.Equals("1"))
                return Definition.ETPMFailReason.TPM_FAIL_HW_FAILURE;
            if (TPMFail.Equals("2"))
                return Definition.ETPMFailReason.TPM_FAIL_FLASH_CORRUPT;
            if (TPMFail.Equals("3"))
                return Definition.ETPMFailReason.TPM_FAIL_UNKNOWN;
            if (TPMFail.Equals("4"))
                return Definition.ETPMFailReason.TPM_OPERATE;

            return Definition.ETPMFailReason.TPM_FAIL_UNKNOWN;
        }

        private void setWiredInfo(ref IExtendedInfo extendedInfo)
        {
            try
            {
                RegistryKey keyLocalMachine = Registry.LocalMachine;
                RegistryKey WiredKeyLocalMachine = keyLocalMachine.OpenSubKey(PICON_WIRED_STATUS_REG_KEY);

                Definition.LAN_SETTINGS lanWiredValues = new Definition.LAN_SETTINGS();

                lanWiredValues.DhcpEnabled = (String)WiredKeyLocalMachine.GetValue(DHCP_ENABLED_REG_VALUE);
                lanWiredValues.Ipv4Address = (String)WiredKeyLocalMachine.GetValue(IP_ADDRESS_REG_VALUE);
                lanWiredValues.LinkStatus = (String)WiredKeyLocalMachine.GetValue(LINK_STATUS_REG_VALUE);
                lanWiredValues.MacAddress = (String)WiredKeyLocalMachine.GetValue(MAC_ADDRESS_REG_VALUE);

                extendedInfo.setAMTNetworkStatus(Definition.EAMTInterfaceIndex.INT_WIRED, lanWiredValues);
                WiredKeyLocalMachine.Close();

            }
            catch (Exception )
            {
            }
        }

        private void setWirelessInfo(ref IExtendedInfo extendedInfo)
        {
            try
            {
                RegistryKey keyLocalMachine = Registry.LocalMachine;
                RegistryKey WirelessKeyLocalMachine = keyLocalMachine.OpenSubKey(PICON_WIRELESS_STATUS_REG_KEY);

                Definition.LAN_SETTINGS lanWirelessValues = new Definition.LAN_SETTINGS();

                lanWirelessValues.DhcpEnabled = (String)WirelessKeyLocalMachine.GetValue(DHCP_ENABLED_REG_VALUE);
                lanWirelessValues.Ipv4Address = (String)WirelessKeyLocalMachine.GetValue(IP_ADDRESS_REG_VALUE);
                lanWirelessValues.LinkStatus = (String)WirelessKeyLocalMachine.GetValue(LINK_STATUS_REG_VALUE);
                lanWirelessValues.MacAddress = (String)WirelessKeyLocalMachine.GetValue(MAC_ADDRESS_REG_VALUE);
                lanWirelessValues.DhcpIpMode = (String)WirelessKeyLocalMachine.GetValue(DHCP_IP_MODE_REG_VALUE);
                lanWirelessValues.Enabled = (String)WirelessKeyLocalMachine.GetValue(WIRELESS_ENABLED_REG_VALUE);

                extendedInfo.setAMTNetworkStatus(Definition.EAMTInterfaceIndex.INT_WIRELESS, lanWirelessValues);

                WirelessKeyLocalMachine.Close();
            }
            catch (Exception )
            {
            }
        }

        /// <summary>
        /// Rebuilds the event list from the HKLM history. The SKU arguments must already be set, so
        /// this call runs after setAMTInfo.
        /// </summary>
        private void setHistoryInfo(ref IExtendedInfo extendedInfo)
        {
            try
            {
                RegistryKey keyLocalMachine = Registry.LocalMachine;
                RegistryKey HistoryKeyLocalMachine = keyLocalMachine.OpenSubKey(PICON_HISTORY_EVENTS_REG_KEY);

                String eventString = (String)HistoryKeyLocalMachine.GetValue(EVENT_HISTORY_REG_VALUE);

                setEventList(eventString, extendedInfo.getEventHistory(), extendedInfo.getAMTBasicSKU(), extendedInfo.getAMTB43SKU());
                HistoryKeyLocalMachine.Close();
            }
            catch (Exception )
            {
            }

        }

        /// <summary>
        /// Entries are '|'-separated. The list is rebuilt newest first. An entry is flagged new
        /// when it is absent from the per-user copy taken before this update.
        /// </summary>
        private void setEventList(String newEventsString, List<Definition.HistoryEvent> eventList, String AmtBasicSku, String AmtB43Sku)
        {
            eventList.Clear();

            String es = newEventsString;
            String[] events = es.Split('|');

            try
            {
                RegistryKey keyCurrentUser = Registry.CurrentUser;
                RegistryKey HistoryKeyCurrentUser = keyCurrentUser.CreateSubKey(PICON_HISTORY_EVENTS_REG_KEY);

                // While the form is open, the baseline is kept, so entries stay marked new during
                // a session even though the per-user copy is overwritten on every refresh.
                if (new RegistryUserVariable().IsFormOpen.Equals(false))
                {
                    m_oldEventString = (String)HistoryKeyCurrentUser.GetValue(EVENT_HISTORY_REG_VALUE);
                }
                // The per-user copy becomes the baseline for the next comparison.
                HistoryKeyCurrentUser.SetValue(EVENT_HISTORY_REG_VALUE, newEventsString);
                HistoryKeyCurrentUser.Close();
            }
            catch (Exception )
            {
            }

            // TPM entries are listed only when tSKUstate is "1". If the key is unreadable they
            // stay hidden.
            bool TPMSkuState = false;
            try
            {
                RegistryKey keyLocalMachine = Registry.LocalMachine;
                RegistryKey AMTKeyLocalMachine = keyLocalMachine.OpenSubKey(PICON_AMT_REG_KEY);

                String SkuState = (String)AMTKeyLocalMachine.GetValue(TPM_SKU_STATE_REG_VALUE);
                if (SkuState == "1")
                {
                    TPMSkuState = true;
                }
            }
            catch (Exception )
            {
            }

            try
            {
                foreach (String eventstring in events)
                {
                    // Blank segments, such as the one after a trailing '|', are skipped.
                    if (eventstring.Trim() != "")
                    {
                        Definition.HistoryEvent newEvent = new Definition.HistoryEvent(eventstring, AmtBasicSku,AmtB43Sku);

                        if (!newEvent.Application.Equals(""))
                        {
                            // This is a substring test. An entry that is a prefix of an older one
                            // is not flagged new.
                            if (m_oldEventString == null || !m_oldEventString.Contains(eventstring))
                            {
                                newEvent.setNew(true);
                            }
                            
                            
                            if (!(newEvent.Application == Resources.TPM) || TPMSkuState)
                            {
                                // Inserting at 0 reverses the stored order, so the newest entry
                                // ends up first.
                                eventList.Insert(0, newEvent);
                            }
                        }
                    }
                }
            }
            catch (Exception )
            {
            }
        }

        /// <summary>
        /// Finds the first entry after m_lastEventString and raises its event. The entry format is
        /// "&lt;kind&gt;-...".
        /// </summary>
        private void presentLastEvent()
        {
            try
            {
                RegistryKey keyLocalMachine = Registry.LocalMachine;
                RegistryKey HistoryKeyLocalMachine = keyLocalMachine.OpenSubKey(PICON_HISTORY_EVENTS_REG_KEY);
                String eventHistory = (String)HistoryKeyLocalMachine.GetValue(EVENT_HISTORY_REG_VALUE);

                // A missing value gives null, not "", and then throws in IndexOf and ends in the
                // catch.
                if (eventHistory == "") return;

                int startPosition = -1;
                if (m_lastEventString != "")
                {
                    // Resume just past the last announced entry. For history "a|b|c" with last
                    // "b", the search starts at "|c", so the next entry is "c".
                    startPosition = eventHistory.IndexOf(m_lastEventString);
                    if (startPosition != -1)
                        startPosition += m_lastEventString.Length;
                }
                if (startPosition == -1)
                {
                    // On the first run, or when the last entry has rotated out, only the final
                    // entry is announced.
                    startPosition = eventHistory.LastIndexOf('|');
                }

                string lastEventString = eventHistory.Substring(startPosition + 1);

                String[] allNotifications = lastEventString.Split('|');
                // Only the first pending entry is announced. The others are skipped until the next
                // registry change.
                String[] notificationDetails = allNotifications[0].Split('-');

                m_lastEventString = allNotifications[0];
                int notificationKind = Convert.ToInt32(notificationDetails[0]);

                HistoryKeyLocalMachine.Close();
                sendEvent(notificationKind);
            }
            catch (Exception )
            {
            }
        }

        /// <summary>
        /// Maps an event number to a balloon, and for some events records the new state per user.
        /// Only AMT enable/disable, the two Danbury events, and TPM operational or not detected can
        /// pop up, the last one only when tSKUstate is "1".
        /// </summary>
        private void sendEvent(int eventKind)
        {
            bool TPMSkuState = false;
            bool popUp = true;
            try
            {
                RegistryKey keyLocalMachine = Registry.LocalMachine;
                RegistryKey AMTKeyLocalMachine = keyLocalMachine.OpenSubKey(PICON_AMT_REG_KEY);

                String SkuState = (String)AMTKeyLocalMachine.GetValue(TPM_SKU_STATE_REG_VALUE);
                if (SkuState == "1")
                {
                    TPMSkuState = true;
                }
            }
            catch (Exception )
            {
            }

            RegistryUserVariable userValues = new RegistryUserVariable();
            string redirectionValue = userValues.RedirectionState;

            String title, notification;
            switch (eventKind)
            {
                case AMT_PROVISIONED_EVENT_NUM:
                    notification = Resources.EVENTS_MAIN_STRING;
                    title = Resources.EVENTS_MAIN_TITLE;
                    userValues.AMTConfiguredState = (uint)Definition.EAMTConfiguration.POST_PROVISIONED;                    
                    popUp = false;
                    break;
                case AMT_UNPROVISIONED_EVENT_NUM:
                    notification = Resources.EVENTS_MAIN_STRING;
                    title = Resources.EVENTS_MAIN_TITLE;
                    userValues.AMTConfiguredState = (uint)Definition.EAMTConfiguration.PRE_PROVISIONED;
                    popUp = false;
                    break;
                case AMT_ENABLE_EVENT_NUM:
                    notification = Resources.EVENTS_MAIN_STRING;
                    title = Resources.EVENTS_MAIN_TITLE;
                    popUp = true;
                    break;
                case AMT_DISABLE_EVENT_NUM:
                    notification = Resources.EVENTS_MAIN_STRING;
                    title = Resources.EVENTS_MAIN_TITLE;
                    popUp = true;
                    break;
                case DANBURY_DISABLE_EVENT_NUM:
                    notification = Resources.EVENTS_MAIN_STRING;
                    title = Resources.EVENTS_MAIN_TITLE;
                    popUp = true;
                    break;
                case DANBURY_ENABLE_EVENT_NUM:
                    notification = Resources.EVENTS_MAIN_STRING;
                    title = Resources.EVENTS_MAIN_TITLE;
                    popUp = true;
                    break;
                case AMT_SOL_STARTED_EVENT_NUM:
                    notification = Resources.EVENTS_MAIN_STRING;
                    title = Resources.EVENTS_MAIN_TITLE;
                    // Insert adds a character rather than replacing one, so the stored string
                    // grows. checkForConfigurationChange then writes back the two-character HKLM
                    // value.
                    redirectionValue = redirectionValue.Insert(0, "1");
                    userValues.RedirectionState = redirectionValue;
                    popUp = false;
                    break;
                case AMT_SOL_FINISHED_EVENT_NUM:
                    notification = Resources.EVENTS_MAIN_STRING;
                    title = Resources.EVENTS_MAIN_TITLE;
                    redirectionValue = redirectionValue.Insert(0, "0");
                    userValues.RedirectionState = redirectionValue;
                    popUp = false;
                    break;
                case AMT_IDER_STARTED_EVENT_NUM:
                    notification = Resources.EVENTS_MAIN_STRING;
                    title = Resources.EVENTS_MAIN_TITLE;
                    redirectionValue = redirectionValue.Insert(1, "1");
                    userValues.RedirectionState = redirectionValue;
                    popUp = false;
                    break;
                case AMT_IDER_FINISHED_EVENT_NUM:
                    notification = Resources.EVENTS_MAIN_STRING;
                    title = Resources.EVENTS_MAIN_TITLE;
                    redirectionValue = redirectionValue.Insert(1, "0");
                    userValues.RedirectionState = redirectionValue;
                    popUp = false;
                    break;
                case AMT_SD_STARTED_EVENT_NUM:
                    notification = Resources.EVENTS_MAIN_STRING;
                    title = Resources.EVENTS_MAIN_TITLE;
                    userValues.SDState = "1";
                    popUp = false;
                    break;
                case AMT_SD_FINISHED_EVENT_NUM:
                    notification = Resources.EVENTS_MAIN_STRING;
                    title = Resources.EVENTS_MAIN_TITLE;
                    userValues.SDState = "0";
                    popUp = false;
                    break;
                case AMT_REMOTE_REBOOT_EVENT_NUM:
                    notification = Resources.EVENTS_MAIN_STRING;
                    title = Resources.EVENTS_MAIN_TITLE;
                    popUp = false;
                    break;
                case TPM_OPERATIONAL_EVENT_NUM:
                    notification = Resources.EVENTS_MAIN_STRING;
                    title = Resources.EVENTS_MAIN_TITLE;
                    userValues.TPMState = (uint)Definition.ETPMState.TPM_OPERATIONAL;
                    break;
                case TPM_FAIL_EVENT_NUM:
                    // popUp is reassigned to false below, so this event never shows a balloon.
                    popUp = TPMSkuState;
                    notification = Resources.EVENTS_MAIN_STRING;
                    title = Resources.EVENTS_MAIN_TITLE;
                    userValues.TPMState = (uint)Definition.ETPMState.TPM_FAILURE;
                    popUp = false;
                    break;
                case TPM_NOT_DETECTED_EVENT_NUM:
                    popUp = TPMSkuState;
                    notification = Resources.EVENTS_MAIN_STRING;
                    title = Resources.EVENTS_MAIN_TITLE;
                    userValues.TPMState = (uint)Definition.ETPMState.TPM_NOT_DETECTED;
                    break;
                case TPM_ACTIVE_EVENT_NUM:
                    popUp = TPMSkuState;
                    notification = Resources.EVENTS_MAIN_STRING;
                    title = Resources.EVENTS_MAIN_TITLE;
                    popUp = false;
                    break;
                case TPM_NOT_ACTIVE_EVENT_NUM:
                    popUp = TPMSkuState;
                    notification = Resources.EVENTS_MAIN_STRING;
                    title = Resources.EVENTS_MAIN_TITLE;
                    popUp = false;
                    break;
                case TPM_ENABLE_EVENT_NUM:
                    popUp = TPMSkuState;
                    notification = Resources.EVENTS_MAIN_STRING;
                    title = Resources.EVENTS_MAIN_TITLE;
                    popUp = false;
                    break;
                case TPM_NOT_ENABLE_EVENT_NUM:
                    popUp = TPMSkuState;
                    notification = Resources.EVENTS_MAIN_STRING;
                    title = Resources.EVENTS_MAIN_TITLE;
                    popUp = false;
                    break;
                case TPM_OWNED_EVENT_NUM:
                    popUp = TPMSkuState;
                    notification = Resources.EVENTS_MAIN_STRING;
                    title = Resources.EVENTS_MAIN_TITLE;
                    popUp = false;
                    break;
                case TPM_NOT_OWNED_EVENT_NUM:
                    popUp = TPMSkuState;
                    notification = Resources.EVENTS_MAIN_STRING;
                    title = Resources.EVENTS_MAIN_TITLE;
                    popUp = false;
                    break;
                case LOST_UNS_CONNECTION_EVENT_NUM:
                    notification = Resources.EVENTS_MAIN_STRING;
                    title = Resources.EVENTS_MAIN_TITLE;
                    popUp = false;
                    break;
                case RENEW_UNS_CONNECTION_EVENT_NUM:
                    notification = Resources.EVENTS_MAIN_STRING;
                    title = Resources.EVENTS_MAIN_TITLE;
                    popUp = false;
                    break;
                // Unknown numbers keep popUp true and pass empty strings to the balloon.
                default:
                    notification = "";
                    title = "";
                    break;
            }

            if (popUp)
            {
                m_eventHandler.showNotificationBaloon(title, notification);
            }
        }

        /// <summary>
        /// The function will check if there is already another instance of this application
        /// at the TaskScheduler/Startup context. If there is - the function return true, 
        /// otherwise, it set the Running process id at the app's registry
        /// </summary>
        bool checkForOtherInstance()
        {
            /// we first check if the process saved at the registry is alive
            String fileDescription;
            try
            {
                fileDescription = Process.GetCurrentProcess().MainModule.FileVersionInfo.FileDescription;
                RegistryKey keyCurrentUser = Registry.CurrentUser;
                RegistryKey HistoryKeyCurrentUser = keyCurrentUser.CreateSubKey(PICON_HISTORY_EVENTS_REG_KEY);
                String savedProcessId = (String)HistoryKeyCurrentUser.GetValue(RUNNING_PROCESS_REG_VALUE);

                Process runningProcess = Process.GetProcessById(Convert.ToInt32(savedProcessId));
                // Only a different, live process with the same file description counts. A reused
                // pid belonging to another program is ignored.
                if (runningProcess.MainModule.FileVersionInfo.FileDescription ==
                    Process.GetCurrentProcess().MainModule.FileVersionInfo.FileDescription &&
                    runningProcess.Id != Process.GetCurrentProcess().Id)
                {
                    //// there is already an application in the startup context
                    HistoryKeyCurrentUser.Close();
                    return true;
                }
            }
            catch (Exception )
            {
            }

            // if the saved process id is not alive, we save the current process id
            try
            {
                RegistryKey keyCurrentUser = Registry.CurrentUser;
                RegistryKey HistoryKeyCurrentUser = keyCurrentUser.CreateSubKey(PICON_HISTORY_EVENTS_REG_KEY);
                HistoryKeyCurrentUser.SetValue(RUNNING_PROCESS_REG_VALUE, Process.GetCurrentProcess().Id.ToString());
                HistoryKeyCurrentUser.Close();
                return false;
            }
            catch (Exception )
            {
                return false;

            }
        }

        ///// CTOR
        public MEStatusClient()
        {
            m_eventHandler = null;
            m_historyEvents = new List<Definition.HistoryEvent>();
            m_dataUpdated = true;
            m_lastEventString = "";

        }

        public void initialize(IMEStatusEventsHandler eventHandler)
        {
            m_eventHandler = eventHandler;
        }

        /// <summary>
        /// Worker loop: it first reconciles stored states, then blocks on HKLM history changes and
        /// announces each new entry. It never returns unless an exception ends it.
        /// </summary>
        public void notifier()
        {
            try
            {

                checkForConfigurationChange();

                IntPtr key;
                IntPtr regEvent = CreateEvent(IntPtr.Zero, false, false, null);
                String subKey = PICON_HISTORY_EVENTS_REG_KEY;
                uint registryResult;
                // Retries every 5 seconds until the UNS has created the history key.
                do
                {
                    registryResult = RegOpenKeyEx(new System.UIntPtr((uint)HKEY_LOCAL_MACHINE), subKey, 0, KEY_READ, out key);
                    if (registryResult != ERROR_SUCCESS)
                        Thread.Sleep(new System.TimeSpan(0, 0, 5));
                }
                while (registryResult != ERROR_SUCCESS);

                while (true)
                {
                    // Watches the whole subtree and re-arms before each wait. A change that lands
                    // between the wake and the re-arm is not reported on its own.
                    RegNotifyChangeKeyValue(key, true, (int)REG_NOTIFY_CHANGE_LAST_SET, regEvent, true);

                    WaitForSingleObject(regEvent, INFINITE_TIME);

                    presentLastEvent();
                }
            }
            catch (Exception )
            {
            }
        }

        /// <summary>
        /// Compares HKLM states with the per-user copies and fires the matching change events, then
        /// saves the new state. When nothing has changed, a pending ShowDisabledNotification flag
        /// fires the disabled event once and is then cleared.
        /// </summary>
        public void checkForConfigurationChange()
        {
            RegistryUserVariable uservalues = new RegistryUserVariable();
            RegistryKey keyLM = Registry.LocalMachine;

            // Check AMT Configuration
            try
            {
                RegistryKey AMTKeyLM = keyLM.OpenSubKey(PICON_AMT_REG_KEY);
                String amtNewConfState = (String)AMTKeyLM.GetValue(CONFIG_STATUS_REG_VALUE);
                Definition.EAMTConfiguration newConfiguration = stringTOEAMTConfiguration(amtNewConfState);
                uint newConfValue = (uint)newConfiguration;

                uint currentConfValue = (new RegistryUserVariable()).AMTConfiguredState;
                if (newConfValue != currentConfValue)
                {
                    // The enable event fires only on a transition from disabled or not detected to
                    // any other state.
                    if (currentConfValue == (uint)Definition.EAMTConfiguration.AMT_DISABLED || currentConfValue == (uint)Definition.EAMTConfiguration.AMT_NOT_DETECTED)
                    {
                        if (newConfValue != (uint)Definition.EAMTConfiguration.AMT_DISABLED && newConfValue != (uint)Definition.EAMTConfiguration.AMT_NOT_DETECTED)
                        {
                            sendEvent(AMT_ENABLE_EVENT_NUM);
                        }
                    }

                    // Moving into provisioned raises PROVISIONED. Leaving provisioned for anything
                    // else raises UNPROVISIONED.
                    if (newConfValue == (uint)Definition.EAMTConfiguration.POST_PROVISIONED)
                    {
                        sendEvent(AMT_PROVISIONED_EVENT_NUM);
                    }
                    else if (currentConfValue == (uint)Definition.EAMTConfiguration.POST_PROVISIONED)
                    {
                        sendEvent(AMT_UNPROVISIONED_EVENT_NUM);
                    }

                    if (newConfValue == (uint)Definition.EAMTConfiguration.AMT_DISABLED)
                    {
                        sendEvent(AMT_DISABLE_EVENT_NUM);
                    }
                    uservalues.AMTConfiguredState = newConfValue;
                }
                else
                {
                    if (newConfValue == (uint)Definition.EAMTConfiguration.AMT_DISABLED && uservalues.ShowDisabledNotification == Definition.EShowDisabledNotification.AMTNotification)
                    {
                        sendEvent(AMT_DISABLE_EVENT_NUM);
                        uservalues.ShowDisabledNotification = Definition.EShowDisabledNotification.NoNotification;
                    }
                }
                

                
                ///Check redirection
                System.Text.RegularExpressions.Regex twoBitRegex = new System.Text.RegularExpressions.Regex("[0-1][0-1]");
                String newRedirState = (String)AMTKeyLM.GetValue(REDIRECTION_REG_VALUE);
                if(twoBitRegex.IsMatch(newRedirState))
                {
                    // The stored copy is re-read for each flag. sendEvent can rewrite it between
                    // the two reads.
                    if (newRedirState[0] != (new RegistryUserVariable()).RedirectionState[0])
                    {
                        if (newRedirState[0] == '1')
                            sendEvent(AMT_SOL_STARTED_EVENT_NUM);
                        else
                            sendEvent(AMT_SOL_FINISHED_EVENT_NUM);
                    }
                    if (newRedirState[1] != (new RegistryUserVariable()).RedirectionState[1])
                    {
                        if (newRedirState[1] == '1')
                            sendEvent(AMT_IDER_STARTED_EVENT_NUM);
                        else
                            sendEvent(AMT_IDER_FINISHED_EVENT_NUM);
                    }
                    // Saving the HKLM value also resets any string that sendEvent lengthened with
                    // Insert.
                    uservalues.RedirectionState = newRedirState;
                }

                ///Check System Defence
                System.Text.RegularExpressions.Regex oneBitRegex = new System.Text.RegularExpressions.Regex("[0-1]");
                String newSDState = (String)AMTKeyLM.GetValue(SYSTEM_DEFENSE_REG_VALUE);
                if(oneBitRegex.IsMatch(newSDState))
                {
                    if (newSDState != (new RegistryUserVariable()).SDState)
                    {
                        if (newSDState == "0")
                            sendEvent(AMT_SD_FINISHED_EVENT_NUM);
                        else
                            sendEvent(AMT_SD_STARTED_EVENT_NUM);
                        uservalues.SDState = newSDState;

                     }
                }

                AMTKeyLM.Close();
            }
            catch (Exception )
            {
            }

            // check TPM configuration
            try
            {
                RegistryKey TPMKeyLM = keyLM.OpenSubKey(PICON_TPM_REG_KEY);
                String tpmNewState = (String)TPMKeyLM.GetValue(TPM_STATE_REG_VALUE);
                Definition.ETPMState newState = stringtoETPMState(tpmNewState);
                uint newStateValue = (uint)newState;

                uint currentValue = (new RegistryUserVariable()).TPMState;
                if (newStateValue != currentValue)
                {
                    if (newStateValue == (uint)Definition.ETPMState.TPM_OPERATIONAL)
                        sendEvent(TPM_OPERATIONAL_EVENT_NUM);
                    else if (newStateValue == (uint)Definition.ETPMState.TPM_FAILURE)
                        sendEvent(TPM_FAIL_EVENT_NUM);
                    else if (newStateValue == (uint)Definition.ETPMState.TPM_NOT_DETECTED)
                        sendEvent(TPM_NOT_DETECTED_EVENT_NUM);

                    uservalues.TPMState = newStateValue;
                }
                else
                {
                    if (newStateValue == (uint)Definition.ETPMState.TPM_NOT_DETECTED && uservalues.ShowDisabledNotification == Definition.EShowDisabledNotification.TPMNotification)
                    {
                        sendEvent(TPM_NOT_DETECTED_EVENT_NUM);
                        uservalues.ShowDisabledNotification = Definition.EShowDisabledNotification.NoNotification;
                    }
                }

                TPMKeyLM.Close();
            }
            catch (Exception )
            {
            }

            // Check DANBURY configuration
            try
            {
                RegistryKey AMTKeyLM = keyLM.OpenSubKey(PICON_AMT_REG_KEY);
                String danburyNewState = (String)AMTKeyLM.GetValue(DANBURY_STATUS_REG_VALUE);

                Definition.EDanburyState dState = (new RegistryUserVariable()).DanburyState;
                // The raw value must name an EDanburyState member or be a numeric string.
                // Otherwise the Danbury check is skipped.
                Definition.EDanburyState danburyStateNew = (Definition.EDanburyState)Enum.Parse(typeof(Definition.EDanburyState), danburyNewState.ToString());
                // Folds owner-assigned and activated into ENABLE, so only enable/disable
                // transitions matter below.
                switch (danburyStateNew)
                {
                    case Definition.EDanburyState.DANBURY_ENABLE:
                        danburyStateNew = Definition.EDanburyState.DANBURY_ENABLE;
                        break;
                    case Definition.EDanburyState.DANBURY_DISABLE:
                        danburyStateNew = Definition.EDanburyState.DANBURY_DISABLE;
                        break;
                    case Definition.EDanburyState.DANBURY_OWNER_ASSIGNED:
                        danburyStateNew = Definition.EDanburyState.DANBURY_ENABLE;
                        break;
                    case Definition.EDanburyState.DANBURY_STATE_ACTIVATED:
                        danburyStateNew = Definition.EDanburyState.DANBURY_ENABLE;
                        break;
                    case Definition.EDanburyState.DANBURY_NOT_AVAIL:
                        danburyStateNew = Definition.EDanburyState.DANBURY_NOT_AVAIL;
                        break;
                    default:
                        danburyStateNew = Definition.EDanburyState.DANBURY_NOT_AVAIL;
                        break;
                }
                if (danburyStateNew != dState)
                {
                    // Comparing with 0 relies on the numeric value of the disabled member of
                    // EDanburyState.
                    if (danburyStateNew == Definition.EDanburyState.DANBURY_ENABLE && dState == 0)
                    {
                        sendEvent(DANBURY_ENABLE_EVENT_NUM);
                    }
                    else if (danburyStateNew == 0 && dState == Definition.EDanburyState.DANBURY_ENABLE)
                    {
                        sendEvent(DANBURY_DISABLE_EVENT_NUM);
                    }

                    // NOT_AVAIL is never stored, so the last known enable or disable state
                    // survives while the value is unreadable.
                    if (danburyStateNew != Definition.EDanburyState.DANBURY_NOT_AVAIL)
                    {
                        uservalues.DanburyState = danburyStateNew;
                    }
                }
                else
                {
                    if (danburyStateNew == 0 && uservalues.ShowDisabledNotification == Definition.EShowDisabledNotification.DanburyNotification)
                    {
                            sendEvent(DANBURY_DISABLE_EVENT_NUM);
                            uservalues.ShowDisabledNotification = Definition.EShowDisabledNotification.NoNotification;
                    }
                }

                AMTKeyLM.Close();


            }
            catch (Exception )
            {
            }
        }

        /// <summary>
        /// Worker loop: it wakes on any change under the HKCU Event subtree and opens the GUI when
        /// the OpenGui flag is set.
        /// </summary>
        public void waitForOpenEvent()
        {
            try
            {
                RegistryUserVariable uservalues = new RegistryUserVariable();

                IntPtr key;
                IntPtr regEvent = CreateEvent(IntPtr.Zero, false, false, null);
                String subKey = PICON_OPEN_GUI_REG_KEY;
                uint registryResult;
                do
                {
                    registryResult = RegOpenKeyEx(new System.UIntPtr((uint)HKEY_CURRENT_USER), subKey, 0, KEY_READ, out key);
                    if (registryResult != ERROR_SUCCESS)
                        Thread.Sleep(new System.TimeSpan(0, 0, 5));
                }
                while (registryResult != ERROR_SUCCESS);

                while (true)
                {
                    RegNotifyChangeKeyValue(key, true, (int)REG_NOTIFY_CHANGE_LAST_SET, regEvent, true);

                    WaitForSingleObject(regEvent, INFINITE_TIME);

                    bool openValue = uservalues.OpenGui;
                    if (openValue)
                        m_eventHandler.openGui();
                }
            }
            catch (Exception )
            {
            }
        }

        /// <summary>
        /// Order matters: setHistoryInfo reads the SKU values that setAMTInfo stores in
        /// extendedInfo.
        /// </summary>
        public void GetExtendedInfo(ref IExtendedInfo extendedInfo)
        {
            ////Check for HECI's and LMS's Versions.
            if(checkHECIEnables())
            {
                // Despite the name, this is true when the HECI version starts with '1'.
                extendedInfo.setHECIDisabledState(true);
            }
            else
            {
                extendedInfo.setHECIDisabledState(false);
            }

            setAMTInfo(ref extendedInfo);
            setTPMInfo(ref extendedInfo);
            setWiredInfo(ref extendedInfo);
            setWirelessInfo(ref extendedInfo);
            setHistoryInfo(ref extendedInfo);
        }

        /// <summary>
        /// Runs the socket request synchronously on the caller's thread and then reloads the status
        /// view. m_eventHandler must be the MainForm.
        /// </summary>
        public void RemoteAccessConnectionRequest(bool connect, ref IExtendedInfo extendedInfo)
        {
            MainForm tmpForm = (MainForm)m_eventHandler;
            if (connect)
            {
                m_remoteAccessConnect = true;

                if ((int)extendedInfo.getAMTNetworkConnectionType() == (int)Definition.EAMTConnectionType.WIRED)
                {
                    // Only wired connections start the CILA "1" -> "2" -> "0" cycle.
                    setCILARequestSubmittedRegValue("1", ref extendedInfo);

		            tmpForm.SetNotifySent(true);
                    Application.DoEvents();                    
                }
            }
            else
            {
                m_remoteAccessConnect = false;
            }

            RemoteAccessRequestConnection(this);

            tmpForm.CurrentStatus_Load();
        }

        public static void notify(object o)
        {
            MEStatusClient tmpThread = (MEStatusClient)o;
            tmpThread.notifier();
        }

        public static void checkedForOpenEvents(object o)
        {
            MEStatusClient tmpThread = (MEStatusClient)o;
            tmpThread.waitForOpenEvent();
        }

        public static string HelpOEMURL
        {
            get
            {
                return getValueFromSettingRegistry(RegHelpOEMURL);
            }
        }
        public static string GetOEMDisableOnStartup
        {
            get
            {
                return getValueFromSettingRegistry(APP_DISABLE_REG_VALUE);
            }
        }

        /// <summary>
        /// Polls the UNS every minute while it is running, and every 10 seconds while it is not.
        /// </summary>
        public static void connectionCheck(object o)
        {
            MEStatusClient meClient = (MEStatusClient)o;

            while (true)
            {
                if (meClient.connectionChecker())
                {
                    Thread.Sleep(new System.TimeSpan(0, 1, 0));
                }
                else
                {
                    Thread.Sleep(new System.TimeSpan(0, 0, TPM_NOT_DETECTED_EVENT_NUM));
                }
            }
        }

        /// <summary>
        /// The named mutex covers only the check-and-set of m_connectionOccured. The socket
        /// exchange runs outside it. Failure codes "1", "2" and "5" pick the message in
        /// RemoteConnectionFailed.
        /// </summary>
        public static void RemoteAccessRequestConnection(object o)
        {
            MEStatusClient tmpThread = (MEStatusClient)o;

            Mutex mut = new Mutex(false, "RemoteAccessPIconMutex");
            mut.WaitOne();            
            if (tmpThread.m_connectionOccured != ERemoteAccessStatus.NO_REMOTE_CONNECTION_PROCCESS)
            {
                mut.ReleaseMutex();
                return;
            }
            else
            {
                tmpThread.m_connectionOccured = ERemoteAccessStatus.INITIALIZING_REMOTE_CONNECTION_PROCCESS;
            }
            mut.ReleaseMutex();

            try
            {
                int port = tmpThread.getRemoteAccessPort();
                if (port == 0)
                {                    
                    tmpThread.RemoteConnectionFailed("1");
                    tmpThread.m_connectionOccured = ERemoteAccessStatus.NO_REMOTE_CONNECTION_PROCCESS;
                    return;
                }
                Socket socket;
                try
                {
                    socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("RemoteAccessRequestConnection Exception in new Socket: " + ex.Message);
                    socket = null;
                    tmpThread.RemoteConnectionFailed("2");
                    // On this path the state stays INITIALIZING, so later requests return early
                    // until setAMTInfo sees CLOSED.
                    tmpThread.m_connectionOccured = ERemoteAccessStatus.INITIALIZING_REMOTE_CONNECTION_PROCCESS;                    
                    return;
                }
                try
                {
                    socket.Connect("localhost", port);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("RemoteAccessRequestConnection Exception in Connect: " + ex.Message);
                    tmpThread.RemoteConnectionFailed("5");
                    tmpThread.m_connectionOccured = ERemoteAccessStatus.NO_REMOTE_CONNECTION_PROCCESS;
                    return;
                }                

                byte[] requestBuffer = new byte[4];
                byte[] responseBuffer = new byte[256];
                int rc;

                if (tmpThread.isRequestConnect())
                {
                    // The request is a single ASCII byte: "1" to connect, "0" to disconnect.
                    requestBuffer = Encoding.UTF8.GetBytes("1");
                }
                else
                {
                    requestBuffer = Encoding.UTF8.GetBytes("0");
                }

                socket.Send(requestBuffer);

                // Waits at most 5 seconds. A timeout throws into the outer catch and reports code
                // "5".
                socket.ReceiveTimeout = 5000;
                rc = socket.Receive(responseBuffer);

                socket.Close();

                // Only a one-byte reply is accepted. "0" means success and any other byte is
                // passed as the failure code.
                if (rc == 1)
                {
                    string strReceived = Encoding.UTF8.GetString(responseBuffer);
                    if (!strReceived.StartsWith("0"))
                    {
                        string res = strReceived.Substring(0, 1);
                        tmpThread.RemoteConnectionFailed(res);
                        tmpThread.m_connectionOccured = ERemoteAccessStatus.NO_REMOTE_CONNECTION_PROCCESS;
                    }
                    else
                    {
                        tmpThread.m_connectionOccured = ERemoteAccessStatus.CLOSED_REMOTE_CONNECTION_PROCCESS;
                    }
                }
                else
                {
                    tmpThread.RemoteConnectionFailed("5");
                    tmpThread.m_connectionOccured = ERemoteAccessStatus.NO_REMOTE_CONNECTION_PROCCESS;
                }
            }
            catch (Exception)
            {
                tmpThread.RemoteConnectionFailed("5");
                tmpThread.m_connectionOccured = ERemoteAccessStatus.NO_REMOTE_CONNECTION_PROCCESS;
            }
        }

        /// <summary>
        /// Returns 0 when the value is missing, non-numeric or zero. Callers treat 0 as no service.
        /// </summary>
        public int getRemoteAccessPort()
        {
            try
            {
                System.Text.RegularExpressions.Regex numericRegex = new System.Text.RegularExpressions.Regex("[0-9]+");
                RegistryKey keyLM = Registry.LocalMachine;
                RegistryKey AMTKeyLM = keyLM.OpenSubKey(PICON_AMT_REG_KEY);
                String newPortState = (String)AMTKeyLM.GetValue(REMOTE_ACCESS_PORT_REG_VALUE);
                // Converting before the regex check means non-numeric text throws, and the catch
                // returns 0.
                int port = Convert.ToInt32(newPortState);

                if (numericRegex.IsMatch(newPortState))
                {
                    if (port != 0)
                        return port;
                    else
                        return 0;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception )
            {
                return 0;
            }
        }

        public void RemoteConnectionFailed(String failureReason)
        {
            String failureString;
            if (failureReason.Equals("1"))
            {
                failureString = Resources.REMOTE_ACCESS_GENERAL_ERROR;
            }
            else if (failureReason.Equals("2"))
            {
                failureString = Resources.REMOTE_ACCESS_FAILURE_PERMISSION;
            }
            else if (failureReason.Equals("5"))
            {
                failureString = Resources.REMOTE_ACCESS_FAILURE_UNS;
            }
            else
            {
                failureString = Resources.REMOTE_ACCESS_FAILURE_UNKNOWN;
            }
            
            m_eventHandler.RemoteAccessFailed(failureString);
        }

        public bool isRequestConnect()
        {
            return m_remoteAccessConnect;
        }

        /// <summary>
        /// Records whether the UNS process exists and returns that. setAMTInfo reports it as the
        /// update flag.
        /// </summary>
        public bool connectionChecker()
        {
            try
            {
                if (checkIfUnsRunning())
                {
                    if (!m_dataUpdated)
                        m_dataUpdated = true;
                }
                else
                {
                    if (m_dataUpdated)
                        m_dataUpdated = false;
                }
                return m_dataUpdated;
            }
            catch (Exception )
            {
                if (m_dataUpdated)
                    m_dataUpdated = false;
            }
            return m_dataUpdated;
        }        

        /// <summary>
        /// At startup, true means all features are off and the app should stay hidden. A timeout
        /// waiting for the UNS also returns true. Any read error returns false and shows the app.
        /// </summary>
        public bool checkForDisableState()
        {
            try
            {
                int numTries = 0;
                
                ////We using the HKLM registry path because the HKCU of other user can't represent the right Configuration State.
                RegistryKey registryKey = Registry.LocalMachine;
                RegistryKey unsDataKey = registryKey.OpenSubKey(PICON_AMT_REG_KEY);

                /////if AMT data registry wasn't found we wait several times.
                while (unsDataKey == null && numTries < MAX_FAIL_NUM)
                {
                    numTries++;
                    // This sleeps 20 seconds, the value of DANBURY_DISABLE_EVENT_NUM.
                    Thread.Sleep(new System.TimeSpan(0, 0, DANBURY_DISABLE_EVENT_NUM));
                    unsDataKey = registryKey.OpenSubKey(PICON_AMT_REG_KEY);
                }


                /////We wait several times for the UNS to run.
                while ((unsDataKey != null) && (numTries < MAX_FAIL_NUM) && !checkIfUnsRunning())
                {
                    Thread.Sleep(new System.TimeSpan(0, 0, DANBURY_DISABLE_EVENT_NUM));
                    numTries++;
                }

                if (numTries == MAX_FAIL_NUM)
                {
                    /////The UNS isn't running, so we have the same status for TPM and AMT.
                    return true;
                }
                else
                {

                    String amtState = (String)unsDataKey.GetValue(AMT_ENABLE_STATUS_REG_VALUE);
                    if (amtState.Equals("Enabled"))
                        return false;

                    RegistryKey tpmRegistryKey = registryKey.OpenSubKey(PICON_TPM_REG_KEY);
                    String tpmState = (String)tpmRegistryKey.GetValue(TPM_STATE_REG_VALUE);
                    tpmRegistryKey.Close();
                    if (tpmState.Equals("0"))
                        return false;

                    unsDataKey = registryKey.OpenSubKey(PICON_AMT_REG_KEY);
                    String danburyState = (String)unsDataKey.GetValue(DANBURY_STATUS_REG_VALUE);
                    unsDataKey.Close();

                    // Danbury values 1 to 4 count as enabled, matching the mapping in
                    // checkForConfigurationChange.
                    if (danburyState.Equals("1") || danburyState.Equals("2") || danburyState.Equals("3") || danburyState.Equals("4"))
                        return false;

                    return true;
                }
            }
            catch (Exception )
            {
                return false;
            }
        }

        [STAThread]
        static void Main(string[] args)
        {
            RegistryUserVariable ruv = new RegistryUserVariable();
            // Setting OpenGui before the single-instance check writes to the watched HKCU key,
            // which lets a running instance open its window.
            ruv.OpenGui = true;
            
            bool autostart = false;
            bool showCycle = false;

            if (IsAlreadyRunning())
            {
                return;
            }

            MEStatusClient meClient = new MEStatusClient();

            meClient.UpdateUserStateIfDisabled();
            
            // "-startup" marks a login launch. It is honoured only when the user left the app
            // enabled and the OEM setting is not "1".
            if (args.Length > 0 && 0 == args[0].CompareTo(START_UP_STRING))
            {
                if (!ruv.StartApplicationNextLogin || getValueFromSettingRegistry(APP_DISABLE_REG_VALUE) == "1")
                    return;
                autostart = true;
            }
            else
            {
                showCycle = true;
            }

            try
            {
                // Manual launches always show the form. Startup launches do so only when some
                // feature is enabled.
                if (!autostart || !meClient.checkForDisableState())
                {
                    mainForm = new MainForm(meClient, showCycle);
                    meClient.initialize(mainForm);

                    int minWorker = 0;
                    int minIoc = 0;
                    ThreadPool.GetMinThreads(out minWorker, out minIoc);

                    if (PICON_NUM_WORKER_THREADS + 2 > minWorker)
                        ThreadPool.SetMinThreads(PICON_NUM_WORKER_THREADS + 2, minIoc);

                    // These three workers loop forever, which is why the pool minimum is raised
                    // above.
                    ThreadPool.QueueUserWorkItem(notify, meClient);
                    ThreadPool.QueueUserWorkItem(connectionCheck, meClient);
                    ThreadPool.QueueUserWorkItem(checkedForOpenEvents, meClient);

                    /// add a Messege filter for non-form
                    AppicationMessageFilter appicationMessageFilter = new AppicationMessageFilter(mainForm);
                    Application.AddMessageFilter(appicationMessageFilter);

                    if (showCycle)
                    {
                        mainForm.ShowCycle();
                    }
                    else
                    {
                        mainForm.CurrentStatus_Load();
                        // Cleared after the load so that later writes under the watched key do not
                        // reopen the window.
                        ruv.OpenGui = false;

                        ////Gdi+ is must be running in a single-threaded apartment.
                        Graphics dummyImage = mainForm.CreateGraphics();
                        dummyImage.Dispose();
                    }
                    // Runs with no main form, so closing windows does not end the process.
                    Application.Run();
                }
            }
            catch (Exception )
            {
            }            
        }

        ///This function changes the UserStateVariables, so the client won't alert for the disabled state after the UNS install.
        private void UpdateUserStateIfDisabled()
        {
            try
            {
                RegistryKey keyCU = Registry.CurrentUser;
                RegistryKey userVarsKeyCU = keyCU.OpenSubKey(PICON_USER_STATE_VARIABLES);

                RegistryUserVariable ru = new RegistryUserVariable();

                RegistryKey keyLM = Registry.LocalMachine;

                RegistryKey amtKeyLM = keyLM.OpenSubKey(PICON_AMT_REG_KEY);
                String isAMTEnabled = (String)amtKeyLM.GetValue(AMT_ENABLE_STATUS_REG_VALUE);
                amtKeyLM.Close();

                String amtState = (String)userVarsKeyCU.GetValue("AMTState");
                String tpmState = (String)userVarsKeyCU.GetValue("TPMState");
                String danburyState = (String)userVarsKeyCU.GetValue(DANBURY_STATUS_REG_VALUE);
                userVarsKeyCU.Close();

                // Per-user AMT state "3" or "4" already counts as disabled, so it is not
                // overwritten.
                if (isAMTEnabled.Equals("Disabled") && !amtState.Equals("3") && !amtState.Equals("4"))
                {
                    userVarsKeyCU = keyCU.CreateSubKey(PICON_USER_STATE_VARIABLES);
                    userVarsKeyCU.SetValue("AMTState", "4"); ///DISABLED_STATE
                    userVarsKeyCU.Close();
                    ru.ShowDisabledNotification = Definition.EShowDisabledNotification.AMTNotification;
                }

                RegistryKey TPMKeyLocalMachine = keyLM.OpenSubKey(PICON_TPM_REG_KEY);
                string newTpmState = (String)TPMKeyLocalMachine.GetValue(TPM_STATE_REG_VALUE);
                TPMKeyLocalMachine.Close();


                // Any TPM state other than operational that differs from the stored copy is saved
                // and flagged. The last flag set among AMT, TPM and Danbury wins.
                if (!newTpmState.Equals("0") && !newTpmState.Equals(tpmState))
                {
                    userVarsKeyCU = keyCU.CreateSubKey(PICON_USER_STATE_VARIABLES);
                    userVarsKeyCU.SetValue("TPMState", newTpmState);
                    userVarsKeyCU.Close();
                    ru.ShowDisabledNotification = Definition.EShowDisabledNotification.TPMNotification;
                }
                
                amtKeyLM = keyLM.OpenSubKey(PICON_AMT_REG_KEY);
                string newDanburyState = (String)amtKeyLM.GetValue(DANBURY_STATUS_REG_VALUE);
                amtKeyLM.Close();

                if (newDanburyState.Equals("0") && !newDanburyState.Equals(danburyState))
                {
                    userVarsKeyCU = keyCU.CreateSubKey(PICON_USER_STATE_VARIABLES);
                    userVarsKeyCU.SetValue(DANBURY_STATUS_REG_VALUE, newDanburyState);
                    userVarsKeyCU.Close();
                    ru.ShowDisabledNotification = Definition.EShowDisabledNotification.DanburyNotification;
                }

            }
            catch (Exception e)
            {
                Trace.WriteLine("Exception in UpdateUserStateIfDisabled " + e.Message);
            }
        }

        /*____________________________________________________________
         |                       IS APPLIC ENABLE                      |
         +----------------------------------------------------------- */
        public static bool IsApplicationEnable()
        {
            bool returnValue = false;
            try
            {
                RegistryKey keyLocalMachine = Registry.LocalMachine;
                RegistryKey AMTKeyLocalMachine = keyLocalMachine.OpenSubKey(PICON_AMT_REG_KEY);
                string amtStatus = (String)AMTKeyLocalMachine.GetValue(AMT_ENABLE_STATUS_REG_VALUE);
                if (amtStatus == null) return returnValue;
                if (amtStatus.CompareTo("Enabled") == 0)
                {
                    returnValue = true;
                    return returnValue;
                }

                RegistryKey TPMKeyLocalMachine = keyLocalMachine.OpenSubKey(PICON_TPM_REG_KEY);
                String tpmstat = (String)TPMKeyLocalMachine.GetValue(TPM_STATE_REG_VALUE);

                if (tpmstat.CompareTo("0") == 0 || tpmstat.CompareTo("1") == 0)
                {
                    returnValue = true;
                    return returnValue;
                }

                AMTKeyLocalMachine = keyLocalMachine.OpenSubKey(PICON_AMT_REG_KEY);
                String danburyState = (String)AMTKeyLocalMachine.GetValue(DANBURY_STATUS_REG_VALUE);
                AMTKeyLocalMachine.Close();

                if (danburyState.Equals("1") || danburyState.Equals("2") || danburyState.Equals("3") || danburyState.Equals("4"))
                {
                    returnValue = true;
                }

                return returnValue;
            }
            catch (Exception )
            {
                return false;
            }
        }

        /// <summary>
        /// Reads an OEM setting from HKLM. A missing key returns an empty string and a missing
        /// value returns null.
        /// </summary>
        private static string getValueFromSettingRegistry(String registryValue)
        {
            try
            {
                RegistryKey keyLM = Registry.LocalMachine;
                RegistryKey SettingKeyLM = keyLM.OpenSubKey(PICON_SETTING_REG_KEY);
                if (SettingKeyLM != null)
                {
                    string getValue = (String)SettingKeyLM.GetValue(registryValue);
                    SettingKeyLM.Close();
                    return getValue;
                }
                return string.Empty;
            }
            catch (Exception )
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The mutex is per user and per executable name. A second instance broadcasts WM_MYMSG so
        /// that the first can react, then exits.
        /// </summary>
        private static bool IsAlreadyRunning()
        {
            string strLoc = System.Reflection.Assembly.GetExecutingAssembly().Location;

            FileSystemInfo fileInfo = new FileInfo(strLoc);
            string sExeName = fileInfo.Name;
            bool bCreatedNew;

            string three = ("Global\\" + Environment.UserName + ":" + sExeName);
           
            WM_MYMSG = RegisterWindowMessage(three);
            Trace.WriteLine("RegisterWindowMessage WM_MYMSG=0x" + WM_MYMSG.ToString("X"));
            mutex = new Mutex(true, three, out bCreatedNew);
            
            // The mutex is released at once but kept referenced in a static field, so the name
            // stays held for the life of the process.
            if (bCreatedNew)
                mutex.ReleaseMutex();
            else
            {
                uint uMsg = (uint)(APPL_STARTED);
                Int64 lparm = (Int64)APPL_STARTED;

                // SendMessage to HWND_BROADCAST blocks until every top-level window has handled
                // the message.
                int iRc = SendMessage(HWND_BROADCAST, WM_MYMSG, uMsg, lparm);
                Trace.WriteLine("SendMessage WM_MYMSG rc=" + iRc);
            }

            return !bCreatedNew;
        }
    }
}
