/*
 * Gathers host, driver and network adapter details through WMI queries and writes them into the
 * passed HostInfo and DevicesInfo objects. Every query goes through CalcWMIQuery, which builds a
 * WQL SELECT from a class name, a column list and an optional WHERE clause, and returns null on
 * failure. GetDeviceInfo uses it to look up a signed driver's device ID and version by device
 * name. The Load methods report success as a bool and log exceptions instead of throwing.
 * LoadHostInfo chains the OS, BIOS, system and processor loaders. LoadNICInfo matches adapters
 * against MAC addresses taken from DataProvider.GetNetworkInfo.
 */
using System;
using System.Management;
using System.Text;
using System.Windows;
using AMT_COM_InterfaceLib;
using PrivacyIconClientGui.COMCommands;
using PrivacyIconClientGui.Common;
using Log = PrivacyIconClientGui.Common.Log;

namespace PrivacyIconClientGui.DAL
{
    /// <summary>
    /// WMIDataProvider
    /// </summary>
    class WMIDataProvider
    {

        public  static int numNicUpdates = 0; 
        #region WMI Helpers

        /// <summary>
        /// Calculate WMI Query with the retrieved properties and filters; Note: you have to create a search query
        /// manually, get the object and extract the values wanted from the object
        /// </summary>
        /// <param name="objectName">Name of the WMI object</param>
        /// <param name="retCols">properties to be retrieved from object</param>
        /// <param name="condition">filters</param>
        /// <returns></returns>
        internal static ManagementObjectCollection CalcWMIQuery(String objectName, string[] retCols, String condition)
        {
            // An empty retCols selects every property. Otherwise each column is appended as "
            // col," and the last comma is cut, so {"Caption","Version"} on Win32_OperatingSystem
            // gives "SELECT  Caption, Version FROM Win32_OperatingSystem". A non-empty condition
            // is added verbatim after WHERE, so callers must escape any values they embed. Any
            // exception, including one from a null retCols, is logged and yields null, which the
            // callers here test for before enumerating.
            try
            {
                String searchString;

                //Create the search string
                if (retCols.Length == 0) //retrieve all
                    searchString = "SELECT * FROM " + objectName;
                else
                {
                    var query = new StringBuilder();
                    foreach (String col in retCols)
                        query.Append(" " + col + ",");

                    //Remove the trailing ","
                    if (query.Length != 0)
                        query.Length--;

                    searchString = "SELECT " + query + " FROM " + objectName;
                }

                if(!String.IsNullOrEmpty(condition)) {
                    searchString += " WHERE " + condition;
                }

                // Get runs the query, and any exception it raises is caught below. The resulting
                // collection is handed back for the caller to enumerate.
                using (var mosSearcher = new ManagementObjectSearcher(searchString))
                {
                    //execute WMI Query
                    ManagementObjectCollection moc = mosSearcher.Get();
                    return moc;
                }
            }
            catch (Exception e)
            {
                PrivacyIconClientGui.Common.Log.Exception("CalcWMIQuery", e);
                return null;
            }
        }

        /// <summary>
        /// Escape a value for use inside a double-quoted WQL string literal
        /// </summary>
        private static string EscapeWqlString(string value)
        {
            // A null input becomes an empty literal. Backslashes are doubled before quotes are
            // escaped, so the backslashes added for quotes are not doubled again: ab"c\d becomes
            // ab\"c\\d.
            if (value == null)
                return "";
            return value.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }

        /// <summary>
        /// For a device name get the device ID and driver version
        /// </summary>
        /// <param name="deviceName"></param>
        /// <returns></returns>
        internal static bool GetDeviceInfo(string deviceName, out string deviceID , out string driverVersion)
        {
            // Both outputs start as empty strings, so callers get "" rather than null when nothing
            // matches. If several signed drivers share the name, each match overwrites the
            // previous values, and the last one enumerated wins. The method returns true when at
            // least one row matches, even if both properties are null. It returns false on no
            // match, a failed query or an exception.
            string[] retCols = { "DeviceID", "DriverVersion" };
            deviceID = "";
            driverVersion = "";

            try
            {
                // The device name is escaped and wrapped in double quotes, so a name containing a
                // quote or backslash still forms a valid WQL string literal.
                ManagementObjectCollection wmiDevices = CalcWMIQuery("Win32_PnPSignedDriver", retCols, "DeviceName=\"" + EscapeWqlString(deviceName) + "\"");

                if (wmiDevices != null && wmiDevices.Count > 0)
                {
                    foreach (ManagementObject obj in wmiDevices)
                    {
                        //make sure path exists before Parse
                        if (obj["DeviceID"] != null)
                        {
                            deviceID = obj["DeviceID"].ToString();
                            Log.Verbose("DeviceName: " + deviceName + " DeviceID: " + deviceID);
                        }
                        //make sure path exists before Parse
                        if (obj["DriverVersion"] != null)
                        {
                            driverVersion = obj["DriverVersion"].ToString();
                            Log.Verbose("DeviceName: " + deviceName + " DriverVersion: " + driverVersion);
                        }
                    }
                    return true;
                }
                Log.Error("Error in GetDeviceInfo");
                return false;
            }
            catch (Exception e)
            {
                Log.Exception( "GetDeviceInfo", e);
                return false;
            }
        }
        
        #endregion


        #region Public methods

        /// <summary>
        /// Load host information using WMI Query
        /// </summary>
        /// <returns></returns>
        internal static bool LoadHostInfo(HostInfo hostInfo)
        {
            try
            {
                // The && chain stops at the first loader that returns false, and the later loaders
                // never run. For example, a BIOS failure leaves the system and processor fields of
                // hostInfo as they were.
                return
                    LoadOSInfo(hostInfo) &&
                    LoadBIOSInfo(hostInfo) &&
                    LoadSystemInfo(hostInfo) &&
                    LoadProcessorInfo(hostInfo);
            }
            catch (Exception e)
            {
                PrivacyIconClientGui.Common.Log.Exception("LoadHostInfo", e);
                return false;
            }
        }

        /// <summary>
        /// Load OS Name and OS Version
        /// </summary>
        internal static bool LoadOSInfo(HostInfo hostInfo)
        {
            try
            {
                String[] retCols = { "Caption", "Version", "CSDVersion", "BuildNumber" };
                
                // An empty condition means no WHERE clause is added.
                ManagementObjectCollection wmiOSs = CalcWMIQuery("Win32_OperatingSystem", retCols, "");

                if (wmiOSs != null)
                {

                    // Each returned instance overwrites hostInfo, so with several rows the last
                    // one wins. A null Caption makes ToString throw, and the catch turns that into
                    // false. OSVersion joins the non-null parts with spaces: Version 6.1.7601,
                    // CSDVersion "Service Pack 1" and BuildNumber 7601 give "6.1.7601 Service Pack
                    // 1 Build 7601".
                    foreach (ManagementObject obj in wmiOSs)
                    {
                        String OSName = obj["Caption"].ToString();
                        var OSVersion = new StringBuilder();
                        object verValue = obj["Version"];
                        object svcPackValue = obj["CSDVersion"];
                        object buildValue = obj["BuildNumber"];

                        if (verValue != null)
                            OSVersion.Append(verValue + " ");
                        if (svcPackValue != null)
                            OSVersion.Append(svcPackValue + " ");
                        if (buildValue != null)
                            OSVersion.Append("Build " + buildValue); //Last one, no "space" necessary

                        hostInfo.OSName = OSName;
                        hostInfo.OSVersion = OSVersion.ToString();

                        Log.Verbose("OS Name: " + OSName + " OS Version: " + OSVersion);
                    }
                    return true;
                }
                Log.Error("Error in LoadOSInfo");
                return true;
            }
            catch (Exception e)
            {
                Log.Exception( "LoadOSInfo", e);
                return false;
            }
        }

        /// <summary>
        /// Load BIOS Version
        /// </summary>
        internal static bool LoadBIOSInfo(HostInfo hostInfo)
        {
            try
            {
                String[] retCols = { "Manufacturer", "SMBIOSBIOSVersion" };
                ManagementObjectCollection wmiBIOSs = CalcWMIQuery("Win32_BIOS", retCols, "");

                if (wmiBIOSs != null)
                {
                    foreach (ManagementObject obj in wmiBIOSs)
                    {
                        object manufacturer = obj["Manufacturer"];
                        object smbiosVersion = obj["SMBIOSBIOSVersion"];
                        // The result is "<Manufacturer> <SMBIOSBIOSVersion>", and either part is
                        // left out when its property is null.
                        var BIOSVersion = new StringBuilder();
                        if (obj["Manufacturer"] != null)
                            BIOSVersion.Append(manufacturer + " ");
                        if (obj["SMBIOSBIOSVersion"] != null)
                            BIOSVersion.Append(smbiosVersion);

                        hostInfo.BIOSVersion = BIOSVersion.ToString();
                        Log.Verbose("BIOS Version: " + BIOSVersion);
                    }
                    // True even when no row came back, since only a null collection counts as
                    // failure.
                    return true;
                }
                Log.Error("Error in LoadBIOSInfo");
                return false;
            }
            catch (Exception e)
            {
                Log.Exception( "LoadBIOSInfo", e);
                return false;
            }
        }

        /// <summary>
        /// Load system info 
        /// </summary>
        internal static bool LoadSystemInfo(HostInfo hostInfo)
        {
            try
            {
                String[] retCols = { "Manufacturer", "Model", "Name" };
                ManagementObjectCollection wmiSystems = CalcWMIQuery("Win32_ComputerSystem", retCols, "");

                if (wmiSystems != null)
                {
                    foreach (ManagementObject obj in wmiSystems)
                    {
                        // ToString on a null property throws, and the catch turns that into a
                        // false result. Each row overwrites the previous values in hostInfo.
                        string systemManufacturer = obj["Manufacturer"].ToString();
                        string systemModel = obj["Model"].ToString();
                        string systemName = obj["Name"].ToString();

                        hostInfo.SystemManufacturer = systemManufacturer;
                        hostInfo.SystemModel = systemModel;
                        hostInfo.SystemName = systemName;

                        Log.Verbose("System Manufacturer: " + systemManufacturer + 
                            " System Model: " + systemModel + 
                            " System Name " + systemName);
                    }
                    // As with the BIOS query, an empty result still counts as success.
                    return true;
                }
                Log.Error("Error in LoadSystemInfo");
                return false;
            }
            catch (Exception e)
            {
                Log.Exception( "LoadSystemInfo", e);
                return false;
            }
        }

        /// <summary>
        /// LoadDevicesInfo - retrieve driver information from WMI for selected devices
        /// </summary>
        /// <returns></returns>
        internal static bool LoadDevicesInfo(DevicesInfo devicesInfo, bool infoEnabled)
        {
            try
            {
                // When device info is disabled, nothing is queried and devicesInfo is left
                // untouched, yet the call reports success.
                if (!infoEnabled)
                {
                    return true;
                }

                string deviceID;
                string driverVersion;

                // The interface name is first tried with a trailing space, then as "#1". The
                // fallback's outputs are kept whether or not it matches, so empty strings are
                // stored when neither name is found. For this device only the ID is stored, and
                // its driver version is just logged.
                if( WMIDataProvider.GetDeviceInfo("Intel(R) Management Engine Interface ", out deviceID, out driverVersion) == false) {
                   WMIDataProvider.GetDeviceInfo("Intel(R) Management Engine Interface #1", out deviceID, out driverVersion);
                }

                devicesInfo.MEIDeviceID = deviceID;
                Log.Verbose("MEI Device ID: " + deviceID + " Driver version: " + driverVersion);

                // The result of the SOL lookup is not tested, so a missing device stores empty
                // strings for both its fields.
                GetDeviceInfo("Intel(R) Active Management Technology - SOL", out deviceID, out driverVersion);                
                devicesInfo.SOLDeviceID = deviceID;
                devicesInfo.SOLDriverVersion = driverVersion;
                Log.Verbose("SOL Device ID: " + deviceID + " Driver version: " + driverVersion);

                string PMCVersion;

                // The PMC version comes from the manageability command interface rather than from
                // WMI, and whatever it writes to PMCVersion is stored as is.
                IManageability_Commands amtManageabilityCommands = new Manageability_CommandsClassRetry();
                amtManageabilityCommands.GetPMCVersion(out PMCVersion);
                devicesInfo.PMCVersion = PMCVersion;
                Log.Verbose("PMC Version: " + PMCVersion);

                return true;
            }
            catch (Exception e)
            {
                Log.Exception("LoadDevicesInfo", e);
                return false;
            }
        }

        /// <summary>
        /// Compares network adapter configurations with the wired and wireless MAC addresses in
        /// dataInfo, which GetNetworkInfo fills first. An adapter counts only if its caption starts
        /// with "Intel" and its signed-driver device ID starts with "PCI". Results are written to
        /// hostInfo as soon as both kinds are found, or else after the loop, where a kind that was
        /// not found stores empty strings. Both paths return true.
        /// </summary>
        internal static bool LoadNICInfo(DataInfo dataInfo, HostInfo hostInfo)
        {
            bool isConnfoundLAN = false;
            bool isConnectedWireless = false;

            try
            {
                DataProvider.GetNetworkInfo(ref dataInfo);
                string wirelessDevID = ""; 
                string lanDevID = "";
                string wirelessDriverVersion = "";
                string lanDriverVersion = "";
                String[] retCols = { "Caption", "MACAddress" };
                // The WHERE clause drops configurations that lack a caption or a MAC address.
                ManagementObjectCollection nics = CalcWMIQuery("Win32_NetworkAdapterConfiguration", retCols, "Caption!=null and MACAddress!=null");

                if (nics != null)
                {
                    foreach (ManagementObject obj in nics)
                    {
                        String caption = obj["Caption"].ToString();
                        // A caption that starts with "[" has its first 11 characters removed
                        // before it is compared and used as the signed-driver device name.
                        if(caption.StartsWith("[")) {
                            caption = caption.Remove(0, 11);
                        }
                        string macAddress = obj["MACAddress"].ToString();
                        string deviceID;
                        string driverVersion;

                        // The wired MAC is checked first, so an adapter matching both addresses is
                        // treated as the LAN adapter.
                        if ((macAddress == dataInfo.networkInformation.wiredInfo.MacAddress) && caption.StartsWith("Intel"))
                        {
                            GetDeviceInfo(caption, out deviceID, out driverVersion);
                            // A device ID that does not start with "PCI" is ignored, leaving the
                            // LAN fields and found flag unchanged.
                            if (deviceID.StartsWith("PCI"))
                            {
                                lanDevID = deviceID;
                                lanDriverVersion = driverVersion;
                                Log.Verbose("Load NIC Info:(LAN) Device Name: " + caption + " DeviceID: " + deviceID + " DriverVersion: " + driverVersion);
                                isConnfoundLAN = true;
                            }
                        }
                        else if ((macAddress == dataInfo.networkInformation.wirelessInfo.MacAddress) && caption.StartsWith("Intel"))
                        {
                            GetDeviceInfo(caption, out deviceID, out driverVersion);
                            if (deviceID.StartsWith("PCI"))
                            {
                                wirelessDevID = deviceID;
                                wirelessDriverVersion = driverVersion;
                                Log.Verbose("Load NIC Info:(WLAN) Device Name: " + caption + " DeviceID: " + deviceID + " DriverVersion: " + driverVersion);
                                isConnectedWireless = true;
                            }
                        }

                        // Once both a LAN and a wireless adapter are found, the remaining adapters
                        // are skipped.
                        if (isConnfoundLAN & isConnectedWireless)
                        {
                            hostInfo.LANDeviceID = lanDevID;
                            hostInfo.LANDriver = lanDriverVersion;
                            hostInfo.WirelessDeviceID = wirelessDevID;
                            hostInfo.WirelessDeriverVersion = wirelessDriverVersion;
                            return true;
                        }

                    }
                    // to cover the case of unplugged LAN
                    hostInfo.LANDeviceID = lanDevID;
                    hostInfo.LANDriver = lanDriverVersion;
                    hostInfo.WirelessDeviceID = wirelessDevID;
                    hostInfo.WirelessDeriverVersion = wirelessDriverVersion;
                    return true;
                }
                Log.Error("Error in LoadNICInfo");
                return false;
            }
            catch (Exception e)
            {
                PrivacyIconClientGui.Common.Log.Exception("LoadNICInfo", e);
                return false;
            }
        }

        /// <summary>
        /// Load processor information 
        /// </summary>
        /// <returns></returns>
        internal static bool LoadProcessorInfo(HostInfo hostInfo)
        {
            try
            {
                //if Windows version is later than XP then supporing old architecture
                String[] retCols;
                ManagementObjectCollection wmiProcessors;
                // A major version above 5 (Vista and later) reports core and logical processor
                // counts. Older systems fall back to caption, manufacturer and clock speed.
                if (Environment.OSVersion.Version.Major > 5)
                {
                    //Processor, core count, max frequency
                    retCols = new string[] {"Name", "MaxClockSpeed", "NumberOfCores", "NumberOfLogicalProcessors"};
                    wmiProcessors = CalcWMIQuery("Win32_Processor", retCols, "");

                    if (wmiProcessors != null)
                    {
                        //Initialize the Processors array
                        hostInfo.Processors = new string[wmiProcessors.Count];
                        //loop on the processors
                        int i = 0;
                        foreach (ManagementObject obj in wmiProcessors)
                        {
                            //variables used to save data
                            var processor = new StringBuilder();
                            object procNameVar = obj["Name"];
                            object maxFreqValue = obj["MaxClockSpeed"];
                            // MaxClockSpeed is in MHz, so dividing by 1000 gives GHz: 2601 becomes
                            // 2.601 and prints as "2.60 GHz". Convert.ToDecimal turns a null into
                            // 0, but the text is only appended when the value is present.
                            decimal convertedFreq = Convert.ToDecimal(maxFreqValue)/1000;
                            object numOfCoresValue = obj["NumberOfCores"];
                            object numOfLPValue = obj["NumberOfLogicalProcessors"];

                            //append name and commas
                            if (procNameVar != null)
                                processor.Append(procNameVar + ", ");
                            if (maxFreqValue != null)
                                // round to 0.00
                                processor.Append(convertedFreq.ToString("0.00") + " GHz, ");
                            if (numOfCoresValue != null)
                                processor.Append(numOfCoresValue + " Core(s), ");
                            if (numOfLPValue != null)
                                processor.Append(numOfLPValue + " Logical Processor(s)");

                            // A full entry reads like "<Name>, 2.60 GHz, 4 Core(s), 8 Logical
                            // Processor(s)", with each missing part left out.
                            hostInfo.Processors[i] = processor.ToString();
                            i++;
                            Log.Verbose("Processor: " + processor);
                        }
                        return true;
                    }
                }
                else
                {
                    retCols = new string[] { "Caption", "Manufacturer", "MaxClockSpeed" };
                    wmiProcessors = CalcWMIQuery("Win32_Processor", retCols, "");

                    if (wmiProcessors != null)
                    {
                        //Initialize the Processors array
                        hostInfo.Processors = new string[wmiProcessors.Count];
                        //loop on the processors
                        int i = 0;

                        foreach (ManagementObject obj in wmiProcessors)
                        {
                            //variables used to save data
                            var processor = new StringBuilder();
                            object procNameVar = obj["Caption"];
                            object procManVar = obj["Manufacturer"];
                            object maxClockValue = obj["MaxClockSpeed"];

                            //append name manufacturer and speed
                            if (procNameVar != null)
                                processor.Append(procNameVar + " ");
                            if (procManVar != null)
                                processor.Append(procManVar + " ");
                            if (maxClockValue != null)
                                processor.Append("~" + maxClockValue + " Mhz");

                            hostInfo.Processors[i] = processor.ToString();
                            i++;
                            Log.Verbose("Processor: " + processor);
                        }
                        return true;
                    }
                }
                // Reached only when the processor query returned null on either branch.
                Log.Error("Error in LoadProcessorInfo");
                return false;
            }
            catch (Exception e)
            {
                Log.Exception( "LoadProcessorInfo", e);
                return false;
            }
        }

        /// <summary>
        /// Get the state of the management engine interface device
        /// </summary>
        /// <returns></returns>
        internal static bool GetMEIState(out bool state)
        {
            // The return value tells whether the lookup finished without an exception, and state
            // carries the result. state is true only when the first matching PnP entity reports
            // Status "OK", and later matches are not examined. No match, or a null query result,
            // gives state false with a true return. An exception gives false for both.
            String[] retCols = { "Status" };

            try
            {
                // The caption is matched exactly, trailing space included.
                ManagementObjectCollection wmiMEIs = CalcWMIQuery("Win32_PnPEntity", retCols, "Caption =\"Intel(R) Management Engine Interface \"");

                if (wmiMEIs != null)
                {
                    if (wmiMEIs.Count == 0)
                    {
                        Log.Error("Error in GetMEIState");
                        state = false;
                        return true;
                    }
                    foreach (ManagementObject obj in wmiMEIs)
                    {
                        if (obj["Status"].ToString() == "OK")
                        {
                            state = true;
                            return true;
                        }
                        state = false;
                        return true;
                    }
                }
                Log.Error("Error in GetMEIState");
                state = false;
                return true;
            }
            catch (Exception e)
            {
                Log.Exception( "GetMEIState", e);
                state = false;
            }
            return false;
        }
        #endregion
    }
}
