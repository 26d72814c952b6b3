/*
 * Holds firmware and service details that other code writes into public fields, and derives two
 * views of the firmware version string. FwGeneration fills FWVersion from the LMS provider's PTHI
 * commands when it is empty or holds the unavailable marker, then parses it to a decimal.
 * AmtVersion parses whatever FWVersion holds at that moment and never queries the provider. It
 * therefore reflects a fetched version only after FwGeneration or other code has set the field.
 */
using System;

namespace PrivacyIconClientGui.Common
{
    public class CommonServicesInfo
    {
        public bool Enabled;
        /// <summary>
        /// Enum values equal the leading version number that AmtVersion parses from FWVersion, so a
        /// plain integer comparison picks the member.
        /// </summary>
        public enum AmtVer
        {
            V0 = 0,
            V11 = 11,
        }

        public Definitions.EME_RESET_REASON LastMEResetReason;

        public string FWVersion;

        public string PowerPolicy;

        public string LMSVersion;
        public string HECIVersion;
        public string SystemUUID;
        //name of SysInfo file we retrieved in 'loadSystemInfo' since registry key 'SysInfoPath' wasn't set
        public string SystemInfoFilePath;
        // true if AllowFlashUpdate not found or if found and set to 1
        // false if found and AllowFlashUpdate set to 0.
        public bool IsAllowFlashUpdate;

        /// <summary>
        /// Used only by FwGeneration, to ask the firmware for its version when FWVersion is not yet
        /// known.
        /// </summary>
        private readonly COMCommands.ILmsProvider _lmsProvider;

        //FW version
        public decimal FwGeneration
        {
            get
            {
                try
                {
                    decimal FWGen = 0;
                    int major = 0, minor;

                    // Either sentinel triggers the query, and the fetched string replaces
                    // FWVersion. Later reads, including AmtVersion, then parse the stored text
                    // instead of asking again.
                    if (FWVersion.Equals(string.Empty) || FWVersion.Equals("INFORMATION_UNAVAILABLE"))
                    {
                        _lmsProvider.Get_PTHI_CommandsClass().GetAmtVersion(out string sFWVersion);
                        Log.Verbose("FwGeneration: GetAMTVersion=" + sFWVersion);
                        FWVersion = sFWVersion;
                    }

                    // The text before the first dot is the major number and the text between the
                    // first and second dots is the minor. For "11.8.50" that gives 11 and 8. A
                    // string with fewer than two dots or a non-numeric part throws and ends as 0.
                    var i = FWVersion.IndexOf('.');
                    if (i == -1)
                    {
                        throw new Exception("No '.' in FWVersion.");
                    }
                    if (!int.TryParse(FWVersion.Substring(0, i), out major))
                    {
                        throw new Exception("Failed getting Major version.");
                    }
                    FWGen = major;

                    var j = i + 1;
                    i = FWVersion.IndexOf('.', j);
                    if (i == -1)
                    {
                        throw new Exception("No second '.' in FWVersion.");
                    }
                    if (!int.TryParse(FWVersion.Substring(j, i - j), out minor))
                    {
                        throw new Exception("Failed getting Minor version.");
                    }
                    // The minor number becomes a tenths digit: major 11 with minor 8 gives 11 +
                    // 0.8 = 11.8.
                    FWGen = FWGen + (minor / 10m);

                    Log.Verbose($"FW Generation = {FWGen}");

                    return FWGen;
                }
                catch (Exception ex)
                {
                    // Every query or parse failure, including a null FWVersion hitting Equals, is
                    // logged and reported as generation 0 instead of being thrown to the caller.
                    Log.Exception("Get FwGeneration", ex, " FW Generation = 0");
                    return 0;
                }
            }

        }


        //FW version
        public AmtVer AmtVersion
        {
            get
            {
                // Stays V0 when there is no dot or the leading part is not a number. Any leading
                // number of 11 or more maps to V11. For example, "10.0.1" gives V0 and "16.1.25"
                // gives V11.
                AmtVer ver = AmtVer.V0;

                // split fw version to generation+major
                var i = FWVersion.IndexOf('.');
                if (i == -1)
                {
                    return ver;
                }
                var generation = 0;
                if (!int.TryParse(FWVersion.Substring(0, i), out generation))
                {
                    return ver;
                }
                if (generation == (int)AmtVer.V11)
                {
                    ver = AmtVer.V11;
                }
                else if (generation > (int)AmtVer.V11)
                {
                    ver = AmtVer.V11;
                }

                return ver;
            }
        }

        /// <summary>
        /// Every string starts empty, so the first FwGeneration read queries the provider and
        /// AmtVersion reports V0 until a version is stored; flash updates count as allowed until
        /// code sets the flag otherwise.
        /// </summary>
        public CommonServicesInfo(COMCommands.ILmsProvider lmsProvider)
        {
            FWVersion = "";
            PowerPolicy = "";
            LMSVersion = "";
            HECIVersion = "";
            SystemUUID = "";
            SystemInfoFilePath = "";
            IsAllowFlashUpdate = true;

            _lmsProvider = lmsProvider;
        }
    }
}
