/*
 * Sits between the GUI and the data layer. The constructor shares the caller's DataInfo and
 * GUIStrings with a new data access layer and system report. It also records itself in a static
 * field that the static GetWLANLinkInfo reads, so an instance must exist before that call. The
 * connection calls and LoadHostInfo catch exceptions, log them and return a fallback such as false
 * or 0. The class also waits at startup for the UNS process and applies auto-size and
 * right-to-left layout to control trees.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using PrivacyIconClientGui.DAL;
using PrivacyIconClientGui.Common;
using Microsoft.VisualBasic;
using AMT_COM_InterfaceLib;
using System.ServiceProcess;
using static PrivacyIconClientGui.Common.Definitions;

namespace PrivacyIconClientGui.BL
{
    public class DataInfoBusLogic
    {
        public DataInfo dataInfo;
        public GUIStrings guiStrings;
        public DataInfoDataAccessLayer dataInfoDAL;
        internal SystemReport systemReport;
        /// <summary>
        /// Set by each constructor call, so the last instance built is the one that static calls
        /// use.
        /// </summary>
        private static DataInfoBusLogic current;
        public bool StartApplication
        {
            get
            {
                return dataInfo.generalInformation.IsApplicationEnabled;
            }
        }

        public bool ShowMainForm
        {
            get
            {
                return dataInfo.generalInformation.ShowMainForm;
            }
        }

        public DataInfoBusLogic(ref DataInfo _dataInfo, ref GUIStrings _guiStrings)
        {
            dataInfo = _dataInfo;
            guiStrings = _guiStrings;
            dataInfoDAL = new DataInfoDataAccessLayer(ref _dataInfo, ref _guiStrings);
            systemReport = new SystemReport(ref _dataInfo, ref _guiStrings);
            current = this;
        }

        /// <summary>
        /// Reads the wireless link again and tells which side now controls it.
        /// </summary>
        public static EWLANControl GetWLANLinkInfo()
        {
            // Refreshes the wireless data inside the shared DataInfo before Control is read from
            // it.
            DataProvider.GetWLANLinkInfo(ref current.dataInfo);
            return current.dataInfo.networkInformation.wirelessInfo.Control;
        }

        /// <summary>
        /// Gathers the host's system values and the firmware's and puts them in the strings
        /// of the system report. The power policy is read only when the SKU is known.
        /// </summary>
        public static void LoadSystemInfo(ref DataInfo dataInfo, ref DataInfoBusLogic dataInfoBL)
        {
            HostInfo hostInfo = new HostInfo();
            DevicesInfo devicesInfo = new DevicesInfo();
            WMIDataProvider.LoadHostInfo(hostInfo);
            WMIDataProvider.LoadDevicesInfo(devicesInfo, dataInfo.commonServicesInfo.Enabled);
            // Needs the hostInfo filled just above, so host data must load first.
            WMIDataProvider.LoadNICInfo(dataInfo, hostInfo);
            if (dataInfo.generalInformation.AMTSKU != EAMTSKU.INFORMATION_UNAVAILABLE)
            {
                DataProvider.GetPowerPolicy(ref dataInfo.commonServicesInfo);
            }
            // Strings are built last, from the two objects filled above.
            dataInfoBL.dataInfoDAL.LoadSystemInfoStrings(hostInfo, devicesInfo);
        }

        public void GetSKUInfo(ref DataInfo _dataInfo)
        {
            DataProvider.GetSKUInfo(ref _dataInfo);
            return;
        }

        public void LoadHostInfo()
        {
            try
            {
                DataProvider.LoadHostInfo(ref dataInfo);
            }
            catch (Exception e) { Log.Exception("LoadHostInfo", e); }
            return;
        }

        public int LoadData(ref DataInfo _dataInfo, ref GUIStrings _guiStrings)
        {
            // Replaces the held references with the caller's before the data layer reloads from
            // them; the result is always 0.
            dataInfo = _dataInfo;
            guiStrings = _guiStrings;
            dataInfoDAL.LoadDataInfoDAL(ref _dataInfo, ref _guiStrings);
            return 0;
        }
        public bool OpenUserInitiatedConnection()
        {
            try
            {
                // Succeeds only when the call returns true and reports status 0; a nonzero status
                // gives false.
                return DataProvider.InitiatedUserConnection(out short status) && status == 0;
            }
            catch (Exception e) { Log.Exception("OpenUserInitiatedConnection", e); }
            return false;
        }
        public short GetNetworkConnectionStatus()
        {
            try
            {
                dataInfo.GetLmsProvider().Get_PTHI_CommandsClass().GetNetworkConnectionStatus(out short status, out _, out _);
                return status;
            }
            catch (Exception e) { Log.Exception("GetNetworkConnectionStatus", e); }
            // A failure also yields 0, the same value as a reported status of 0.
            return (short)0;
        }
        public bool CloseUserInitiatedConnection()
        {
            try
            {
                return DataProvider.CloseUserInitiatedConnection();
            }
            catch (Exception e) { Log.Exception("CloseUserInitiatedConnection", e); }
            return false;
        }

        #region "Events Stuff"
        internal DataInfo GetDataInfo()
        {
            return dataInfo;
        }

        public event FWDataChanged updateData;

        private void DataChangedEvent(Object sender, DataInfoEventArgs e)
        {
            // Keeps this instance's DataInfo as the event payload and copies only lastEvent from
            // the sender's.
            dataInfo.lastEvent = e.dataInfo.lastEvent;
            DataInfoEventArgs _e = new DataInfoEventArgs(dataInfo);
            updateData(this, _e);
        }        
        #endregion "Events Stuff"

        internal bool WaitUnsStarted()
        {
            // waiting 30+ sec for UNS
            for (int i = 0; i < 3; i++)
            {
                Process[] pr = Process.GetProcessesByName("UNS");
                if (pr != null && pr.Length > 0)
                {
                    Log.Verbose("UNS is running");
                    return true;
                }
                
                Log.Verbose("UNS is not running " + i.ToString());

                try
                {
                    //check AMT_COM_InterfaceLib
                    new AMT_COM_InterfaceLib.PTHI_CommandsClass();
                }
                catch (Exception ex)
                {
                    Log.Exception("WaitUnsStarted", ex, " AMT_COM_Interface is absent");
                    break; //AMT_COM_Interface is absent
                }

                Thread.Sleep(10000);
            }
            Log.Verbose("UNS is not running");
            // Reached only when UNS was not found. It returns false when started with the startup
            // command line, and otherwise true so the GUI still runs.
            if (DataInfoDataAccessLayer.IsStartupInCommandLine())
            {
                return false;
            }
            return true;
        }

        public static void SetLayout(Control c)
        {
            // InnerPane controls are skipped together with their whole child tree.
            if (c != null && c.GetType() != typeof(AMT_SW_GUI.InnerPane))
            {
                if (!c.AutoSize)
                    c.AutoSize = true;
                // Right-to-left is only ever turned on here, never reset to No, and it follows the
                // current thread's UI culture.
                if (System.Threading.Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    c.RightToLeft = RightToLeft.Yes;
                }
                
                // Recurses so every nested control gets the same settings.
                foreach (Control x in c.Controls)
                    SetLayout(x);
            }
        }
    }
}
