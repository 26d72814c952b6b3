/*
 * Reads host hardware, OS and driver details through WMI queries and copies them as display
 * strings into HostInfo and DevicesInfo objects. CalcWMIQuery builds a WQL SELECT from a class
 * name, a column list and an optional condition, and returns the result collection, or null on
 * failure. The loaders treat that null as an error. GetDeviceInfo looks up a signed PnP driver by
 * device name and is reused by the device and NIC loaders. LoadHostInfo chains four loaders, and
 * most failures are logged and turned into a false return rather than thrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Text;
using PrivacyIconClientGui.Common;
using PrivacyIconClientGui.API;
using AMT_COM_InterfaceLib;
using PrivacyIconClientGui.COMCommands;

namespace PrivacyIconClientGui.DAL
{
    class WMIDataProvider
    {
        public static int numNicUpdates = 0;

        /// <summary>
        /// Builds the query text by concatenation. For example, "Win32_BIOS" with
        /// {"Manufacturer","SMBIOSBIOSVersion"} and an empty condition gives "SELECT  Manufacturer,
        /// SMBIOSBIOSVersion FROM Win32_BIOS". An empty column array gives SELECT *. The condition
        /// is appended verbatim after WHERE, so callers must supply valid WQL, including any
        /// quoting. A null column array throws inside the try and so yields null.
        /// </summary>
        internal static ManagementObjectCollection CalcWMIQuery(string objectName, string[] retCols, string condition)
        {
            try
            {
                string query;

                if (retCols.Length == 0)
                {
                   query = "SELECT * FROM " + objectName;
                }
                else
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (string str in retCols)
                    {
                        sb.Append(" " + str + ",");
                    }

                    //remove last comma
                    if (sb.Length > 0)
                    {
                        // Only the trailing comma is dropped; the leading space before each column
                        // stays and is harmless in WQL.
                        sb.Length--;
                    }

                    query = "SELECT " + sb.ToString() + " FROM " + objectName;
                }

                if (!string.IsNullOrEmpty(condition))
                {
                    query += " WHERE " + condition;
                }

                // The searcher is disposed on leaving the block; callers receive and enumerate the
                // collection returned by Get.
                using (ManagementObjectSearcher mos = new ManagementObjectSearcher(query))
                {
                    return mos.Get();
                }

            }
            catch (Exception ex)
            {
                // Any failure while building or running the query becomes a null result, which
                // each caller checks before enumerating.
                Log.Exception("CalcWMIQuery", ex);
                return null;
            }

        }

        /// <summary>
        /// Looks up Win32_PnPSignedDriver rows whose DeviceName exactly equals deviceName, so
        /// trailing spaces and suffixes such as "#1" matter. It returns true when at least one row
        /// matches and false on an empty or null result or an exception.
        /// </summary>
        internal static bool GetDeviceInfo(string deviceName, out string deviceID, out string driverVersion)
        {
            string[] Col = { "DeviceID", "DriverVersion" };
            // The outputs are reset before the try, so callers that ignore the return value still
            // get empty strings rather than null or stale values.
            deviceID = "";
            driverVersion = "";

            try
            {
                ManagementObjectCollection queryCollection = CalcWMIQuery("Win32_PnPSignedDriver", Col, "DeviceName=\"" + deviceName + "\"");

                if (queryCollection != null && queryCollection.Count > 0)
                {

                    // When several rows match, each one overwrites the outputs, so the last
                    // non-null value of each property wins.
                    foreach (ManagementObject mo in queryCollection)
                    {
                        if (mo["DeviceID"] != null)
                        {
                            deviceID = mo["DeviceID"].ToString();
                            Log.Verbose("DeviceName: " + deviceName + " DeviceID: " + deviceID);
                        }

                        if (mo["DriverVersion"] != null)
                        {
                            driverVersion = mo["DriverVersion"].ToString();
                            Log.Verbose("DeviceName: " + deviceName + " DriverVersion: " + driverVersion);
                        }
                    }

                    // True even if both properties were null on every row, in which case both
                    // outputs stay empty.
                    return true;

                }

                else
                {
                    Log.Error("Error in GetDeviceInfo");
                    return false;
                }

            }

            catch (Exception ex)
            {
                Log.Exception("GetDeviceInfo", ex);
                return false;
            }
        }


        #region Get Info from WMI

        /// <summary>
        /// Loads all of the Host and System computer Info 
        /// </summary>
        /// <param name="hostInfo">HostInfo to update</param>
        internal static bool LoadHostInfo(HostInfo hostInfo)
        {
            try
            {
                // The && chain runs the loaders in this order and stops at the first false. Fields
                // already written by earlier loaders are kept. LoadOSInfo returns true even when
                // its query fails, so only an exception there stops the chain.
                if ( LoadOSInfo(hostInfo)
                    && LoadBIOSInfo(hostInfo)
                    && LoadSystemInfo(hostInfo)
                    && LoadProcessorInfo(hostInfo) )
                {

                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log.Exception("LoadHostInfo", ex);
                return false;
            }

        }

        internal static bool LoadOSInfo(HostInfo hostInfo)
        {
            string[] Col = { "Caption", "Version", "CSDVersion", "BuildNumber" };
            try
            {
                // An empty condition string adds no WHERE clause.
                ManagementObjectCollection queryCollection = CalcWMIQuery("Win32_OperatingSystem", Col, "");

                if (queryCollection != null)
                {

                    foreach (ManagementObject mo in queryCollection)
                    {
                        // A null Caption throws here, and the catch turns that into a false
                        // return.
                        string osEdition = mo["Caption"].ToString();

                        StringBuilder sb = new StringBuilder();
                        object version = mo["Version"];
                        object csdVersion = mo["CSDVersion"];
                        object osBuildNumber = mo["BuildNumber"];

                        // Joins the optional parts with spaces. Version "6.1.7601", CSDVersion
                        // "Service Pack 1" and BuildNumber "7601" give "6.1.7601 Service Pack 1
                        // Build 7601". Without a service pack the result is "6.1.7601 Build 7601".
                        if (version != null)
                        {
                            sb.Append(version + " ");
                        }

                        if (csdVersion != null)
                        {
                            sb.Append(csdVersion + " ");
                        }

                        if (osBuildNumber != null)
                        {
                            sb.Append("Build " + osBuildNumber);
                        }

                        hostInfo.OSName = osEdition;
                        hostInfo.OSVersion = sb.ToString();

                        Log.Verbose("OS Name: " + osEdition + " OS Version: " + sb.ToString());

                    }

                    return true;

                }
                else
                {
                    Log.Error("Error in LoadOSInfo");
                    // Unlike the other loaders, a failed query here still reports success, so
                    // LoadHostInfo goes on to the BIOS, system and processor loaders.
                    return true;
                }

            }

            catch (Exception ex)
            {
                Log.Exception("LoadOSInfo", ex);
                return false;
            }
        }

        /// <summary>
        /// Writes BIOSVersion as "Manufacturer SMBIOSBIOSVersion". If only the manufacturer is
        /// present, the text keeps a trailing space. With several Win32_BIOS instances, the last
        /// one wins.
        /// </summary>
        internal static bool LoadBIOSInfo(HostInfo hostInfo)
        {
            string[] Col = { "Manufacturer", "SMBIOSBIOSVersion" };
            try
            {
                ManagementObjectCollection queryCollection = CalcWMIQuery("Win32_BIOS", Col, "");

                if (queryCollection != null)
                {

                    foreach (ManagementObject mo in queryCollection)
                    {
                        object biosManufacturer = mo["Manufacturer"];
                        object biosVersion = mo["SMBIOSBIOSVersion"];
                        StringBuilder sb = new StringBuilder();

                        if (mo["Manufacturer"] != null)
                        {
                            sb.Append(biosManufacturer + " ");
                        }

                        if (mo["SMBIOSBIOSVersion"] != null)
                        {
                            sb.Append(biosVersion);
                        }

                        hostInfo.BIOSVersion = sb.ToString();

                        Log.Verbose("BIOS Version: " + sb);
                    }

                    return true;

                }
                else
                {
                    Log.Error("Error in LoadBIOSInfo");
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log.Exception("LoadBIOSInfo", ex);
                return false;
            }

        }

        /// <summary>
        /// Copies manufacturer, model and name from each Win32_ComputerSystem instance, so the last
        /// instance wins. Any of the three being null throws on ToString before that instance is
        /// assigned, and the catch returns false.
        /// </summary>
        internal static bool LoadSystemInfo(HostInfo hostInfo)
        {
            string[] Col = { "Manufacturer", "Model", "Name" };
            try
            {
                ManagementObjectCollection queryCollection = CalcWMIQuery("Win32_ComputerSystem", Col, "");

                if (queryCollection != null)
                {

                    foreach (ManagementObject mo in queryCollection)
                    {
                        string systemManufacturer = mo["Manufacturer"].ToString();
                        string systemModel = mo["Model"].ToString();
                        string systemName = mo["Name"].ToString();

                        hostInfo.SystemManufacturer = systemManufacturer;
                        hostInfo.SystemModel = systemModel;
                        hostInfo.SystemName = systemName;

                        Log.Verbose("System Manufacturer: " + systemManufacturer +
                            " System Model: " + systemModel + " System Name " + systemName);
                    }

                    return true;

                }

                else
                {
                    Log.Error("Error in LoadSystemInfo");
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log.Exception("LoadSystemInfo", ex);
                return false;
            }

        }

        internal static bool LoadDevicesInfo(DevicesInfo devicesInfo, bool infoEnabled)
        {

            try
            {
                // When the feature is off, devicesInfo is left untouched and the call still counts
                // as success.
                if (!infoEnabled)
                {
                    return true;
                }

                string deviceID;
                string driverVersion;

                // The first name ends in a space because the WQL match is an exact equality. If no
                // driver matches it, the "#1" variant is tried instead. The result of the retry is
                // ignored, so a double miss leaves the MEI device ID empty.
                if (!GetDeviceInfo("Intel(R) Management Engine Interface ", out deviceID, out driverVersion))
                {
                    GetDeviceInfo("Intel(R) Management Engine Interface #1", out deviceID, out driverVersion);
                }

                // Only the MEI device ID is stored; its driver version is logged but not kept.
                devicesInfo.MEIDeviceID = deviceID;
                Log.Verbose("MEI Device ID: " + deviceID + " Driver version: " + driverVersion);


                // Runs whatever the MEI outcome was. A miss stores empty strings because
                // GetDeviceInfo resets its outputs first.
                GetDeviceInfo("Intel(R) Active Management Technology - SOL", out deviceID, out driverVersion);
                devicesInfo.SOLDeviceID = deviceID;
                devicesInfo.SOLDriverVersion = driverVersion;
                Log.Verbose("SOL Device ID: " + deviceID + " Driver version: " + driverVersion);

                string pmcVersion;
                // A new command object is created for each call. Its GetPMCVersion return value is
                // not checked, so PMCVersion gets whatever the out parameter holds.
                IManageability_Commands AMTCommand = (IManageability_Commands)new Manageability_CommandsClassRetry();
                AMTCommand.GetPMCVersion(out pmcVersion);

                devicesInfo.PMCVersion = pmcVersion;
                Log.Verbose("PMC Version: " + pmcVersion);

                return true;
            }
            catch (Exception ex)
            {
                Log.Exception("LoadDevicesInfo", ex);
                return false;
            }
        }

        /// <summary>
        /// First fills dataInfo's wired and wireless MAC addresses through
        /// DataProvider.GetNetworkInfo. Then it walks the adapter configurations and matches each
        /// adapter's MAC against those two. For matching Intel adapters it looks up the driver and
        /// keeps it only if the device ID starts with "PCI". It returns early once both LAN and
        /// wireless are found; otherwise it writes whatever was found after the loop.
        /// </summary>
        internal static bool LoadNICInfo(DataInfo dataInfo, HostInfo hostInfo)
        {
            try
            {
                bool addLAN = false;
                bool addWireless = false;

                DataProvider.GetNetworkInfo(ref dataInfo);

                string driverNameLAN = "";
                string deviceIDLAN = "";
                string driverNameWireless = "";
                string deviceIDWireless = "";

                string[] Col = { "Caption", "MACAddress" };

                // Filtering out null Caption and MACAddress in WQL is what makes the unguarded
                // ToString calls below safe from null values.
                ManagementObjectCollection queryCollection = CalcWMIQuery("Win32_NetworkAdapterConfiguration", Col, "Caption!=null and MACAddress!=null");

                if (queryCollection != null)
                {

                    foreach (ManagementObject mo in queryCollection)
                    {
                        string deviceName = mo["Caption"].ToString();

                        if (deviceName.StartsWith("["))
                        {
                            // Captions starting with "[" lose their first 11 characters, so the
                            // remainder can be compared by exact match against the driver
                            // DeviceName in GetDeviceInfo. A bracketed caption shorter than 11
                            // characters throws here, and the method returns false.
                            deviceName = deviceName.Remove(0, 11);
                        }

                        string macAddress = mo["MACAddress"].ToString();


                        string _deviceID;
                        string _driverVersion;

                        // MACs are compared as exact strings, so their format must match what
                        // GetNetworkInfo stored. Because of the else-if, an adapter that matches
                        // the wired MAC is never also tested as wireless.
                        if (macAddress == dataInfo.networkInformation.wiredInfo.MacAddress && deviceName.StartsWith("Intel"))
                        {
                            GetDeviceInfo(deviceName, out _deviceID, out _driverVersion);

                            // An unmatched lookup leaves _deviceID as "", and StartsWith("PCI")
                            // then fails, so the adapter is skipped.
                            if (_deviceID.StartsWith("PCI"))
                            {
                                deviceIDLAN = _deviceID;
                                driverNameLAN = _driverVersion;

                                Log.Verbose("Load NIC Info:(LAN) Device Name: " + deviceName + " DeviceID: " + deviceIDLAN + " DriverVersion: " + driverNameLAN);
                                addLAN = true;
                            }
                        }

                        else if (macAddress == dataInfo.networkInformation.wirelessInfo.MacAddress && deviceName.StartsWith("Intel"))
                        {
                            GetDeviceInfo(deviceName, out _deviceID, out _driverVersion);

                            if (_deviceID.StartsWith("PCI"))
                            {
                                deviceIDWireless = _deviceID;
                                driverNameWireless = _driverVersion;

                                Log.Verbose("Load NIC Info:(WLAN) Device Name: " + deviceName + " DeviceID: " + deviceIDWireless + " DriverVersion: " + driverNameWireless);
                                addWireless = true;
                            }

                        }


                        // Checked after every adapter. Once both kinds are found, later adapters
                        // are not examined. Before that point, a later adapter of the same kind
                        // overwrites the earlier values.
                        if (addLAN == true && addWireless == true)
                        {
                            hostInfo.LANDeviceID = deviceIDLAN;
                            hostInfo.LANDriver = driverNameLAN;
                            hostInfo.WirelessDeviceID = deviceIDWireless;
                            hostInfo.WirelessDeriverVersion = driverNameWireless;

                            return true;
                        }

                    }

                    // Reached when the loop ends without finding both kinds. Any kind not found is
                    // written as an empty string, replacing earlier values in hostInfo.
                    hostInfo.LANDeviceID = deviceIDLAN;
                    hostInfo.LANDriver = driverNameLAN;
                    hostInfo.WirelessDeviceID = deviceIDWireless;
                    hostInfo.WirelessDeriverVersion = driverNameWireless;

                    return true;
                }

                else
                {
                    Log.Error("Error in LoadNICInfo");
                    return false;
                }

            }
            catch (Exception ex)
            {
                Log.Exception("LoadNICInfo", ex);
                return false;
            }
        }

        internal static bool LoadProcessorInfo(HostInfo hostInfo)
        {

            try
            {
                // windows vista / server 2008 and above
                if (Environment.OSVersion.Version.Major > 5)
                {
                    string[] Col = { "Name", "MaxClockSpeed", "NumberOfCores", "NumberOfLogicalProcessors" };
                    ManagementObjectCollection queryCollection = CalcWMIQuery("Win32_Processor", Col, "");

                    if (queryCollection != null)
                    {
                        // One entry per Win32_Processor instance. The array is sized from Count
                        // before enumerating and is filled by the running index.
                        hostInfo.Processors = new string[queryCollection.Count];
                        int count = 0;

                        foreach (ManagementObject mo in queryCollection)
                        {
                            StringBuilder sb = new StringBuilder();
                            object name = mo["Name"];
                            object maxClockSpeed = mo["MaxClockSpeed"];
                            // this wmi property returns the speed in MHz e.g. 2400. We need to convert it to GHz
                            decimal clockSpeed = Convert.ToDecimal(maxClockSpeed) / 1000;
                            object numberOfCores = mo["NumberOfCores"];
                            object logicalProcessors = mo["NumberOfLogicalProcessors"];

                            if (name != null)
                            {
                                // The parts are joined with ", ". A full entry reads like "Name,
                                // 2.40 GHz, 4 Core(s), 8 Logical Processor(s)". When later parts
                                // are missing, the text ends with ", ".
                                sb.Append(name + ", ");
                            }

                            if (maxClockSpeed != null)
                            {
                                sb.Append(clockSpeed.ToString("0.00") + " GHz, ");
                            }

                            if (numberOfCores != null)
                            {
                                sb.Append(numberOfCores + " Core(s), ");
                            }

                            if (logicalProcessors != null)
                            {
                                sb.Append(logicalProcessors + " Logical Processor(s)");
                            }

                            hostInfo.Processors[count] = sb.ToString();
                            ++count;

                            Log.Verbose("Processor: " + sb);
                        }

                        return true;
                    }

                    else
                    {
                        Log.Error("Error in LoadProcessorInfo");
                        return false;
                    }

                }
                else
                {
                    // fallback for older windows versions
                    string[] Col = { "Caption", "Manufacturer", "MaxClockSpeed" };
                    // The fallback entry reads "Caption Manufacturer ~2400 Mhz": the raw MHz value
                    // is shown without conversion.
                    ManagementObjectCollection queryCollection = CalcWMIQuery("Win32_Processor", Col, "");

                    if (queryCollection != null)
                    {
                        hostInfo.Processors = new string[queryCollection.Count];
                        int count = 0;

                        foreach (ManagementObject mo in queryCollection)
                        {
                            StringBuilder sb = new StringBuilder();
                            object caption = mo["Caption"];
                            object processorManufacturer = mo["Manufacturer"];
                            object clockSpeed = mo["MaxClockSpeed"];

                            if (caption != null)
                            {
                                sb.Append(caption + " ");
                            }

                            if (processorManufacturer != null)
                            {
                                sb.Append(processorManufacturer + " ");
                            }

                            if (clockSpeed != null)
                            {
                                sb.Append("~" + clockSpeed + " Mhz");
                            }

                            hostInfo.Processors[count] = sb.ToString();
                            ++count;

                            Log.Verbose("Processor: " + sb);
                        }

                        return true;
                    }

                    else
                    {
                        Log.Error("Error in LoadProcessorInfo");
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Exception("LoadProcessorInfo", ex);
                return false;
            }
        }

        /// <summary>
        /// Queries Win32_PnPEntity for the MEI by exact caption, including the trailing space. The
        /// return value tells whether the query completed without an exception, and state tells
        /// whether the device reports Status "OK". Zero matches or a null collection give state
        /// false while still returning true.
        /// </summary>
        internal static bool GetMEIState(out bool state)
        {
            string[] retCol = { "Status" };

            try
            {
                ManagementObjectCollection queryCollectionColl = CalcWMIQuery("Win32_PnPEntity", retCol, "Caption =\"Intel(R) Management Engine Interface \"");

                if (queryCollectionColl != null)
                {
                    if (queryCollectionColl.Count == 0)
                    {
                        Log.Error("Error in GetMEIState");
                        state = false;
                        return true;
                    }


                    // The return inside the loop means only the first matching entity is read. A
                    // null Status throws on ToString and ends up in the catch.
                    foreach (ManagementObject mgmtobj in queryCollectionColl)//This will be one object
                    {
                        if (mgmtobj["Status"].ToString() == "OK")
                        {
                            state = true;
                        }

                        else
                        {
                            state = false;
                        }

                        return true;
                    }
                }

                // Reached only when the query itself failed and returned null.
                Log.Error("Error in GetMEIState");
                state = false;
                return true;

            }
            catch (Exception ex)
            {
                Log.Exception("GetMEIState", ex);
                state = false;
            }
            // Reached only after an exception, and the only path that returns false.
            return false;
            #endregion
        }

    }
}
