/*
 * Wraps the Windows registry in static helpers that read, write or delete one named value under a
 * sub key of the local machine, current user or classes root hive. The hive is chosen by a
 * Definitions.RegistryType argument. Each helper opens the sub key, does one operation and closes
 * it. Failures become a logged error plus a neutral result (empty string, -1, null or false)
 * instead of an exception. The readers open keys read-only, while the writers use CreateSubKey,
 * which creates any missing keys along the path. The constants name the sub key paths and value
 * names that callers pass in.
 */
using Microsoft.Win32;
using System;

namespace PrivacyIconClientGui.Common
{
    public static class RegistryManger
    {
        /// <summary>
        /// Predefined root keys taken once for the process. Only sub keys opened from them are
        /// closed here; these roots are not.
        /// </summary>
        static readonly RegistryKey regKeyLocalMachine = Registry.LocalMachine;
        static readonly RegistryKey regKeyCurrentUser = Registry.CurrentUser;
        static readonly RegistryKey regKeyClassesRoot = Registry.ClassesRoot;

        /// <summary>
        /// Paths are relative to a hive; the hive comes from the RegistryType each caller passes,
        /// so the same path can be used under the local machine or the current user.
        /// </summary>
        internal const string PIcon_Settings = @"Software\Intel\PIcon\Setting";
        internal const string AppAutoStartDefaultVal = "AppAutoStartDefaultVal";
        internal const string AutoStartInDisabled = "AutoStartInDisabled";
        internal const string UserAppAutoStart = "UserAppAutoStart";
        internal const string ShowUserNotification = "ShowUserNotification";
        internal const string KvmHotkeyModifiers = "KVMHotkeyModifiers";
        internal const string KvmHotkey = "KVMHotkey";
        internal const string CiraCilaHotkeyModifiers = "CILACIRAHotKeyModifiers";
        internal const string CiraCilaHotkey = "CILACIRAHotKey";

        internal const string PIcon_EventHistory = @"Software\Intel\PIcon\EventHistory";
        internal const string EventHistory = "EventHistory";

        internal const string DefaultBrowser = @"HTTP\shell\open\command";

        internal const string RegHelpOEMURL = ("HelpURL");

        internal const string MouseBalistics = "MouseBalistics";
        internal const string MouseSpeed = "MouseSpeed";
        //SideBand settings
        internal const string GFXDriver = @"System\CurrentControlSet\Services\igfx\Parameters";
        internal const string GFXnDriver = @"System\CurrentControlSet\Services\igfxn\Parameters";
        internal const string GFXStateSeparation = "EnableStateSeparation";
        internal const string PipeConfig_KVMDriver = @"System\CurrentControlSet\Services\iAlm\Device0";
        internal const string PipesMapping = "PipeConfig";
        internal const string GfxRegistryAccessProvider = "igfx";
        internal const string GfxnRegistryAccessProvider = "igfxn";
        internal const string GfxPipeConfigSubKey = "DisplayVal";
        internal const string GfxnPipeConfigSubKey = "";

        //MEBx setting
        internal const string DisableSBT = "DisableSBT"; // DWORD

        internal const string AllowFlashUpdate = "AllowFlashUpdate"; // DWORD
        internal const string LastLanguageUpdate = "LastLanguageUpdate";

        internal const string IntelAMTUNS_Settings = @"SYSTEM\CurrentControlSet\Services\LMS\IntelAMTUNS";
        internal const string IntelAMTUNS_Settings_backup = @"Software\Intel\IntelAMTUNS";

        /// <summary>
        /// Returns the value converted with ToString, so a DWORD of 1 comes back as "1". A missing
        /// key, a missing value, an unsupported hive or an exception each yield an empty string,
        /// the same result as a stored empty string.
        /// </summary>
        public static string GetRegistryValue(string ValueName, Definitions.RegistryType registryType, string RegistryPath)
        {
            object res = null;
            try
            {
                RegistryKey regKey;
                // Accepts the classes root hive, as DeleteRegistryValue does. The DWORD, binary
                // and string write helpers reject it through their default case.
                switch (registryType)
                {
                    case Definitions.RegistryType.LocalMachine:
                        // OpenSubKey without the writable flag opens read-only and returns null
                        // when the path does not exist, which the null check below handles.
                        regKey = regKeyLocalMachine.OpenSubKey(RegistryPath);
                        break;
                    case Definitions.RegistryType.CurrentUser:
                        regKey = regKeyCurrentUser.OpenSubKey(RegistryPath);
                        break;
                    case Definitions.RegistryType.ClassesRoot:
                        regKey = regKeyClassesRoot.OpenSubKey(RegistryPath);
                        break;
                    default:
                        {
                            Log.Error("GetRegistryValue wrong registryType: " + registryType.ToString());
                            return "";
                        }
                }

                // With a null key the result stays null and is turned into an empty string at the
                // end, after the error is logged.
                if (regKey != null)
                {
                    res = regKey.GetValue(ValueName);
                    regKey.Close();
                }
                else
                {
                    Log.Error("GetRegistryValue: OpenSubKey failed SubKey=" + RegistryPath + " registryType=" + registryType.ToString());
                }
            }
            catch (Exception ex)
            {
                Log.Exception("GetRegistryValue", ex);
            }

            if (res == null) return ""; // This is important as we return null from time to time.
            return res.ToString();
        }

        /// <summary>
        /// Opens or creates the sub key and stores the string as a REG_SZ value, replacing any
        /// existing value of that name. The result is true only after SetValue succeeds. The
        /// classes root hive, a null key or any exception gives false.
        /// </summary>
        public static bool SetRegistryValue(string regName, string regvalue, Definitions.RegistryType registryType, string RegistryPath)
        {
            try
            {
                RegistryKey regKey;
                switch (registryType)
                {
                    case Definitions.RegistryType.LocalMachine:
                        // CreateSubKey needs write access to the hive. Without it, it throws
                        // rather than returning null, and the catch turns that into false.
                        regKey = regKeyLocalMachine.CreateSubKey(RegistryPath);
                        break;
                    case Definitions.RegistryType.CurrentUser:
                        regKey = regKeyCurrentUser.CreateSubKey(RegistryPath);
                        break;
                    default:
                        {
                            Log.Error("SetRegistryValue wrong registryType: " + registryType.ToString());
                            return false;
                        }
                }

                if (regKey != null)
                {
                    regKey.SetValue(regName, regvalue);
                    regKey.Close();
                    return true;
                }

                Log.Error("CreateSubKey failed SubKey=" + RegistryPath);
            }
            catch (Exception ex)
            {
                Log.Exception("SetRegistryValue", ex);
            }

            return false;
        }

        /// <summary>
        /// Returns the stored DWORD as an int, or -1 when the key or value is missing, the hive is
        /// not local machine or current user, or the stored type is not a DWORD. In the last case
        /// the unboxing cast throws and is caught. GetValue returns DWORDs as int, so a stored
        /// 0xFFFFFFFF also reads back as -1.
        /// </summary>
        public static int GetDWordRegistryValue(string ValueName, Definitions.RegistryType registryType, string RegistryPath)
        {
            object res = null;

            try
            {
                RegistryKey regKey;
                switch (registryType)
                {
                    case Definitions.RegistryType.LocalMachine:
                        regKey = regKeyLocalMachine.OpenSubKey(RegistryPath);
                        break;
                    case Definitions.RegistryType.CurrentUser:
                        regKey = regKeyCurrentUser.OpenSubKey(RegistryPath);
                        break;
                    default:
                        {
                            Log.Error("GetRegistryValue wrong registryType: " + registryType.ToString());
                            return -1;
                        }
                }

                if (regKey != null)
                {
                    res = regKey.GetValue(ValueName);
                    regKey.Close();
                }
                else
                {
                    Log.Error("GetDWordRegistryValue: OpenSubKey failed SubKey=" + RegistryPath + " registryType=" + registryType.ToString());
                }

                if (res == null)
                {
                    return -1;
                }

                // The unboxing cast works only for an int; a QWORD comes back as long and a string
                // as string, and both throw InvalidCastException here.
                return ((int)res);
            }
            catch (Exception ex)
            {
                Log.Exception("GetRegistryValue", ex);
                return -1;
            }
        }

        /// <summary>
        /// Writes a DWORD value to registry.
        /// <param name="regName">Name of the register.</param>
        /// <param name="regvalue">Value to be written.</param>
        /// <param name="registryType">Registry Key Local Machine or Current User.</param>
        /// <param name="RegistryPath">Path to Registry Key.</param>
        /// </summary>
        public static bool SetDWordRegistryValue(string regName, uint regvalue, Definitions.RegistryType registryType, string RegistryPath)
        {
            try
            {
                RegistryKey regKey;
                switch (registryType)
                {
                    case Definitions.RegistryType.LocalMachine:
                        regKey = regKeyLocalMachine.CreateSubKey(RegistryPath);
                        break;
                    case Definitions.RegistryType.CurrentUser:
                        regKey = regKeyCurrentUser.CreateSubKey(RegistryPath);
                        break;
                    default:
                        {
                            Log.Error("SetRegistryValue wrong registryType: " + registryType.ToString());
                            return false;
                        }
                }

                if (regKey != null)
                {
                    // The explicit DWord kind is required. Without it SetValue maps only Int32 to
                    // a DWORD and would store this uint as a string value.
                    regKey.SetValue(regName, regvalue, RegistryValueKind.DWord);
                    regKey.Close();
                    return true;
                }

                // Reached only when CreateSubKey returned null; errors thrown by CreateSubKey go
                // to the catch instead and also give false.
                Log.Error("CreateSubKey failed SubKey=" + RegistryPath);
                return false;
            }
            catch (Exception ex)
            {
                Log.Exception("SetRegistryValue", ex);
                return false;
            }
        }

        /// <summary>
        /// Binary version of GetDWordRegistryValue(). Performs same operation as GetDWordRegistryValue()
        /// but for a binary type registry value. 
        /// </summary>
        /// <param name="ValueName"> Name of the requested registry value field. </param>
        /// <param name="registryType">Registry Key Local Machine or Current User. </param>
        /// <param name="RegistryPath">Path to Registry Key. </param>
        /// <returns> Binary registry value. </returns>
        public static byte[] GetBinaryRegistryValue(string ValueName, Definitions.RegistryType registryType, string RegistryPath)
        {
            object res = null;

            try
            {
                RegistryKey regKey;
                switch (registryType)
                {
                    case Definitions.RegistryType.LocalMachine:
                        regKey = regKeyLocalMachine.OpenSubKey(RegistryPath);
                        break;
                    case Definitions.RegistryType.CurrentUser:
                        regKey = regKeyCurrentUser.OpenSubKey(RegistryPath);
                        break;
                    default:
                        {
                            Log.Error("GetRegistryValue wrong registryType: " + registryType.ToString());
                            return null;
                        }
                }

                if (regKey != null)
                {
                    res = regKey.GetValue(ValueName);
                    regKey.Close();
                }
                else
                {
                    Log.Error("GetDWordRegistryValue: OpenSubKey failed SubKey=" + RegistryPath + " registryType=" + registryType.ToString());
                }

                if (res == null)
                {
                    return null;
                }

                // The cast succeeds only for REG_BINARY data, which GetValue returns as byte[].
                // Any other stored type throws InvalidCastException and is reported as null, the
                // same result as a missing value.
                return ((byte[])res);
            }
            catch (Exception ex)
            {
                Log.Exception("GetRegistryValue", ex);
                return null;
            }
        }



        /// <summary>
        /// Deletes Registry Values
        /// </summary>
        /// <param name="ValueName">Value Name</param>
        /// <param name="registryType">Local Machine/ Current User or Class Root</param>
        /// <param name="RegistryPath">Path</param>
        public static void DeleteRegistryValue(string ValueName, Definitions.RegistryType registryType, string RegistryPath)
        {
            try
            {
                RegistryKey regKey;
                switch (registryType)
                {
                    case Definitions.RegistryType.LocalMachine:
                        // Opened writable because DeleteValue on a read-only key throws
                        // UnauthorizedAccessException.
                        regKey = regKeyLocalMachine.OpenSubKey(RegistryPath, true);
                        break;
                    case Definitions.RegistryType.CurrentUser:
                        regKey = regKeyCurrentUser.OpenSubKey(RegistryPath, true);
                        break;
                    case Definitions.RegistryType.ClassesRoot:
                        regKey = regKeyClassesRoot.OpenSubKey(RegistryPath, true);
                        break;
                    default:
                        {
                            Log.Error("DeleteRegistryValue wrong registryType: " + registryType.ToString());
                            return;
                        }
                }

                if (regKey != null)
                {
                    // DeleteValue with only a name throws ArgumentException when the value does
                    // not exist. That lands in the catch and is only logged, so callers see no
                    // difference from a successful delete.
                    regKey.DeleteValue(ValueName);
                    regKey.Close();
                }
                else
                {
                    Log.Error("DeleteRegistryValue: DeleteSubKey failed SubKey=" + RegistryPath + " registryType=" + registryType.ToString());
                }
            }
            catch (Exception e)
            {
                Log.Exception("DeleteRegistryValue", e);
            }
        }
    }//class

}//namespace
