// Stand-in for WMI: the instances of the WMI classes the program queries, read from this
// machine's own files (/etc/os-release, /proc, /sys). A value the machine does not give is null,
// except the computer's names, which WMI always fills and which are empty here then.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Management
{
    internal static class MachineData
    {
        public static IEnumerable<Dictionary<string, object>> Instances(string wmiClass)
        {
            switch (wmiClass.ToLowerInvariant())
            {
                case "win32_operatingsystem": return new[] { OperatingSystem() };
                case "win32_bios": return new[] { Bios() };
                case "win32_computersystem": return new[] { ComputerSystem() };
                // Win32_Processor in WMI gives one instance per processor socket; this stub always
                // gives a single one, with logical processors counted over the whole machine.
                case "win32_processor": return new[] { Processor() };
                case "win32_networkadapterconfiguration": return NetworkAdapters();
                case "win32_pnpsigneddriver": return PciDevices();
                case "win32_pnpentity": return PciDevices();
                default: throw new ManagementException("Invalid class");
            }
        }

        private static string Read(string path)
        {
            try
            {
                return File.Exists(path) ? File.ReadAllText(path).Trim() : null;
            }
            catch (IOException)
            {
                return null;
            }
            catch (UnauthorizedAccessException)
            {
                return null;
            }
        }

        private static Dictionary<string, object> OperatingSystem()
        {
            var release = new Dictionary<string, string>();
            foreach (string line in (Read("/etc/os-release") ?? "").Split('\n'))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) release[line.Substring(0, eq)] = line.Substring(eq + 1).Trim('"');
            }
            release.TryGetValue("PRETTY_NAME", out string name);
            return new Dictionary<string, object>
            {
                ["Caption"] = name ?? Read("/proc/sys/kernel/ostype"),
                ["Version"] = Read("/proc/sys/kernel/osrelease"),
                ["CSDVersion"] = null,
                ["BuildNumber"] = Read("/proc/sys/kernel/version"),
            };
        }

        private static Dictionary<string, object> Bios()
        {
            return new Dictionary<string, object>
            {
                ["Manufacturer"] = Read("/sys/class/dmi/id/bios_vendor"),
                ["SMBIOSBIOSVersion"] = Read("/sys/class/dmi/id/bios_version"),
            };
        }

        private static Dictionary<string, object> ComputerSystem()
        {
            return new Dictionary<string, object>
            {
                ["Manufacturer"] = Read("/sys/class/dmi/id/sys_vendor") ?? "",
                ["Model"] = Read("/sys/class/dmi/id/product_name") ?? "",
                ["Name"] = Read("/proc/sys/kernel/hostname") ?? Environment.MachineName,
            };
        }

        /// <summary>
        /// The processor's name, highest clock (MHz), cores and logical processors. Where the
        /// system gives no name (on ARM) it is made of the implementer and part codes.
        /// </summary>
        private static Dictionary<string, object> Processor()
        {
            var blocks = (Read("/proc/cpuinfo") ?? "").Split(new[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries)
                .Select(block => block.Split('\n').Where(l => l.Contains(':'))
                    .GroupBy(l => l.Substring(0, l.IndexOf(':')).Trim())
                    .ToDictionary(g => g.Key, g => g.First().Substring(g.First().IndexOf(':') + 1).Trim()))
                .Where(b => b.ContainsKey("processor")).ToList();
            var first = blocks.FirstOrDefault() ?? new Dictionary<string, string>();
            first.TryGetValue("model name", out string name);
            if (name == null && first.TryGetValue("CPU implementer", out string implementer) && first.TryGetValue("CPU part", out string part))
            {
                name = "Processor (implementer " + implementer + ", part " + part + ")";
            }
            string maxKHz = Read("/sys/devices/system/cpu/cpu0/cpufreq/cpuinfo_max_freq");
            object maxMHz = null;
            if (maxKHz != null) maxMHz = (uint)(long.Parse(maxKHz) / 1000);
            else if (first.TryGetValue("cpu MHz", out string mhz)) maxMHz = (uint)double.Parse(mhz, Globalization.CultureInfo.InvariantCulture);
            int logical = blocks.Count;
            object cores = first.TryGetValue("cpu cores", out string perPackage) ? (object)uint.Parse(perPackage) : (uint)logical;
            return new Dictionary<string, object>
            {
                ["Name"] = name,
                ["Caption"] = name,
                ["Manufacturer"] = first.TryGetValue("vendor_id", out string vendor) ? vendor : null,
                ["MaxClockSpeed"] = maxMHz,
                ["NumberOfCores"] = cores,
                ["NumberOfLogicalProcessors"] = (uint)logical,
            };
        }

        private static IEnumerable<Dictionary<string, object>> NetworkAdapters()
        {
            if (!Directory.Exists("/sys/class/net")) yield break;
            foreach (string dir in Directory.GetDirectories("/sys/class/net").OrderBy(d => d))
            {
                string mac = Read(Path.Combine(dir, "address"));
                // WMI's Caption here is an index in brackets followed by the adapter's
                // description. This stub gives the interface's name and also yields interfaces
                // such as loopback, with a null MAC.
                yield return new Dictionary<string, object>
                {
                    ["Caption"] = Path.GetFileName(dir),
                    ["MACAddress"] = string.IsNullOrEmpty(mac) || mac == "00:00:00:00:00:00" ? null : mac.ToUpperInvariant(),
                };
            }
        }

        /// <summary>
        /// The PCI devices with their driver: the device name is the driver's, the id is given
        /// in the PCI\VEN_&amp;DEV_ form, the version is the driver module's where it has one.
        /// </summary>
        private static IEnumerable<Dictionary<string, object>> PciDevices()
        {
            const string pci = "/sys/bus/pci/devices";
            if (!Directory.Exists(pci)) yield break;
            foreach (string dir in Directory.GetDirectories(pci).OrderBy(d => d))
            {
                string vendor = (Read(Path.Combine(dir, "vendor")) ?? "").Replace("0x", "").ToUpperInvariant();
                string device = (Read(Path.Combine(dir, "device")) ?? "").Replace("0x", "").ToUpperInvariant();
                string driverLink = Path.Combine(dir, "driver");
                string driver = Directory.Exists(driverLink) ? Path.GetFileName(new DirectoryInfo(driverLink).FullName) : null;
                // WMI device ids carry further parts after the device code, such as SUBSYS and REV
                // and an instance path; this stub's id stops after the device code.
                yield return new Dictionary<string, object>
                {
                    ["DeviceName"] = driver,
                    ["Caption"] = driver,
                    ["DeviceID"] = "PCI\\VEN_" + vendor + "&DEV_" + device,
                    ["DriverVersion"] = driver == null ? null : Read("/sys/module/" + driver + "/version"),
                    ["Status"] = driver == null ? "Unknown" : "OK",
                };
            }
        }
    }
}
