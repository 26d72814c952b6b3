/*
 * Keeps the tray application's per-user settings and status codes as string values in
 * HKEY_CURRENT_USER, split over two keys: a state key for most values and an event key that holds
 * only the open-GUI request. createRegistryKeys creates both keys and writes a default for each
 * value that is missing or fails its pattern, and the constructor runs it. Each property getter
 * reads through getFromRegistry, which repairs a bad value once by rerunning createRegistryKeys,
 * and then turns the string into a bool, number or enum with a fallback. Setters turn their value
 * into a digit string and write it through setRegistryValue. getValueFromRegistry and
 * setRegistryValue send only the ShowApp name to the event key and catch registry exceptions, so a
 * failed read gives null and a failed write does nothing.
 */
using System;
using Microsoft.Win32;
using System.Text.RegularExpressions;

namespace PrivacyIconClientGui
{
    /// <summary>
    /// Class that is used to communicate with PrivacyIconUserService with the Registry.
    /// </summary>
    public class RegistryUserVariable
    {
        /// <summary>
        /// Both paths are relative to HKEY_CURRENT_USER; every value except OPEN_GUI lives under
        /// the first, and the routing in getValueFromRegistry and setRegistryValue depends on that
        /// split.
        /// </summary>
        private const string PICON_USER_VARIABLES = "SOFTWARE\\Intel\\PIcon\\User State";
        private const string PICON_USER_EVENT = "SOFTWARE\\Intel\\PIcon\\Event";
        private const string IS_DATA_OPEN_VALUE = "IsDataOpen";

        /// <summary>
        /// Value names stored under the User State key, each holding a short digit string.
        /// </summary>
        private const string REDIRECTION_STATE = "RedirectionState";
        private const string SD_STATE = "SDState";
        private const string TPM_STATE = "TPMState";
        private const string AMT_CONFIGURATION_STATE = "AMTState";
        private const string START_APPLICATION_NEXT_LOGIN = "Login Start";
        private const string NOTIFICATION_STATE = "Notification State";
        private const string SHOW_NOTIFICATION = "Show Notification";
        private const string OPEN_GUI = "ShowApp";
        private const string DANBURY_STATUS_REG_VALUE = @"DanburyState";
        private const string showDisabledNotification = @"ShowDisabledNotification";

        /// <summary>
        /// Creates all the needed registry keys(if they don’t exist the default values get assinged). Default values are:
        /// isDataOpen = 0;
        /// redirectionState = 00;
        /// SDState = 0;
        /// TPMState = 2;
        /// amt = 3;
        /// danbury= 101 (not available);
        /// Login Start = 1;
        /// Notification = 1;
        /// ShowDisabled = 0;
        /// </summary>
        public static void createRegistryKeys() 
        {
            // One try covers every value, so an exception such as access denied, or an
            // InvalidCastException from a value stored as a non-string type, skips all values
            // after the one that failed.
            try
            {
                RegistryKey currentUser = Registry.CurrentUser;
                // CreateSubKey opens the key if it exists and creates it otherwise, with write
                // access either way, so first run and later runs share this path.
                RegistryKey regKey = currentUser.CreateSubKey(PICON_USER_VARIABLES);

                // isDataopen
                string isDataOpen = (string)regKey.GetValue(IS_DATA_OPEN_VALUE);
                // IsMatch searches the whole string, so any stored string with a 0 or 1 in it is
                // kept; "1" stays, while "7" or an absent value is replaced by "0".
                if (isDataOpen == null || !new Regex("[0-1]").IsMatch(isDataOpen)) 
                {
                    regKey.SetValue(IS_DATA_OPEN_VALUE, "0");
                }

                // redirectionState
                string redirection_state = (string)regKey.GetValue(REDIRECTION_STATE);
                // Needs two adjacent characters that are each 0 or 1: "01" is kept, while "2" or a
                // lone "0" is reset to "00".
                if (redirection_state == null || !new Regex("[0-1][0-1]").IsMatch(redirection_state))
                {
                    regKey.SetValue(REDIRECTION_STATE, "00");
                }

                // SDState
                string sd_state = (string)regKey.GetValue(SD_STATE);
                if (sd_state == null || !new Regex("[0-1]").IsMatch(sd_state))
                {
                    regKey.SetValue(SD_STATE, "0");
                }

                // TPM State
                string tpm_state = (string)regKey.GetValue(TPM_STATE);
                // TPM state accepts a digit 0 to 3; anything else becomes "2".
                if (tpm_state == null || !new Regex("[0-3]").IsMatch(tpm_state))
                {
                    regKey.SetValue(TPM_STATE, "2");
                }

                // AMT State
                string amt_state = (string)regKey.GetValue(AMT_CONFIGURATION_STATE);
                // AMT state accepts a digit 0 to 4; anything else becomes "3".
                if (amt_state == null || !new Regex("[0-4]").IsMatch(amt_state))
                {
                    regKey.SetValue(AMT_CONFIGURATION_STATE, "3");
                }

                // Danbury Value;
                string danbury = (string)regKey.GetValue(DANBURY_STATUS_REG_VALUE);
                if (danbury == null || !new Regex(@"[0-4|101]").IsMatch(danbury))
                {
                    regKey.SetValue(DANBURY_STATUS_REG_VALUE, "101");
                }

                // Show Disabled Value
                string notificaDis = (string)regKey.GetValue(showDisabledNotification);
                // Accepts a digit 0 to 3 and defaults to "0".
                if (notificaDis == null || !new Regex("[0-3]").IsMatch(notificaDis))
                {
                    regKey.SetValue(showDisabledNotification, "0");
                }

                // Start Application Next Login
                string startNextLogin = (string)regKey.GetValue(START_APPLICATION_NEXT_LOGIN);
                // Login start, show-notification and notification-state checks below all default
                // to "1" rather than "0".
                if (startNextLogin == null ||  !new Regex("[0-1]").IsMatch(startNextLogin))
                {
                    regKey.SetValue(START_APPLICATION_NEXT_LOGIN, "1");
                }

                // Show Notifications
                string showNotification = (string)regKey.GetValue(SHOW_NOTIFICATION);
                if (showNotification == null || !new Regex("[0-1]").IsMatch(showNotification))
                {
                    regKey.SetValue(SHOW_NOTIFICATION, "1");
                }

                // Notification State
                string notificationState = (string)regKey.GetValue(NOTIFICATION_STATE);
                if (notificationState == null || !new Regex("[0-1]").IsMatch(notificationState))
                {
                    regKey.SetValue(NOTIFICATION_STATE, "1");
                }

                // The state key is closed before the variable is reused for the event key.
                regKey.Close();

                // Events

                regKey = currentUser.CreateSubKey(PICON_USER_EVENT);

                // Open Gui
                string openGui = (string)regKey.GetValue(OPEN_GUI);
                // The open-GUI flag is the only value under the event key and defaults to "0".
                if (openGui == null || !new Regex("[0-1]").IsMatch(openGui))
                {
                    regKey.SetValue(OPEN_GUI, "0");
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Every new instance creates both keys and fills defaults before any property is read.
        /// </summary>
        public RegistryUserVariable()
        {
            createRegistryKeys();
        }

        /// <summary>
        /// isDateOpen get and set method. This method is used to know if the form is open, open the form, hide the form or 
        /// bring up on focus the Form
        /// </summary>
        public bool IsFormOpen
        {
            // null (unreadable even after repair) and "0" both give false; any other string that
            // passed the pattern gives true.
            get
            {
                Regex regex = new Regex("[0-1]");
                string isDataOpen = getFromRegistry(IS_DATA_OPEN_VALUE,regex);

                if (isDataOpen == null)
                {
                    return false;
                }

                if (isDataOpen.Equals("0"))
                {
                    return false;
                }

                return true;
            }
            set
            {
                String newValue;
                // Stored as "1" or "0" so the getter's pattern accepts it.
                if (value)
                {
                    newValue = "1";
                }
                else
                {
                    newValue = "0";
                }

               setRegistryValue(IS_DATA_OPEN_VALUE, newValue);
            }
        }

        /// <summary>
        /// Redirection state get and set method. This method is used to know if the redirectionIcon should be displayed or not
        /// </summary>
        public string RedirectionState
        {
            get
            {
                // Returned as the raw two-character string; null falls back to "00".
                Regex regex = new Regex("[0-1][0-1]");
                string redirectionState = getFromRegistry(REDIRECTION_STATE,regex);

                if (redirectionState == null)
                {
                    return "00";
                }

                return redirectionState;
            }
            set
            {
                // The value is written unchecked; if it fails the pattern, e.g. "5", the next read
                // sends getFromRegistry into createRegistryKeys, which overwrites it with "00",
                // and the getter returns "00".
                setRegistryValue(REDIRECTION_STATE, value);
            }

        }

        /// <summary>
        /// Secual Digital state get and set method. This method is used to know if the Secure Digital icon should be displayed or not
        /// </summary>
        public string SDState
        {
            get
            {
                Regex regex = new Regex("[0-1]");
                string sdState = getFromRegistry(SD_STATE,regex);

                if (sdState == null)
                {
                    return "0";
                }

                return sdState;
            }
            set
            {
                // Written unchecked like RedirectionState; a failing value is reset to "0" on the
                // next read.
                setRegistryValue(SD_STATE, value);
            }

        }

        /// <summary>
        /// The content of systemTray can be changed based on the ShowDisabled registry value.
        /// </summary>
        public Definition.EShowDisabledNotification ShowDisabledNotification
        {
            get
            {
                // Enum.Parse accepts a member name or a number, so "2" becomes the member whose
                // value is 2; a parse exception falls back to NoNotification.
                try
                {
                    Regex regex = new Regex("[0-3]");
                    string appIndByShowDisabled = getFromRegistry(showDisabledNotification, regex);

                    if (appIndByShowDisabled == null)
                    {
                        return Definition.EShowDisabledNotification.NoNotification;
                    }
                    
                    return (Definition.EShowDisabledNotification)Enum.Parse(typeof(Definition.EShowDisabledNotification), appIndByShowDisabled);
                }
                catch (Exception e)
                {
                    return Definition.EShowDisabledNotification.NoNotification;
                }
            }
            set
            {
                try
                {
                    // Writes the enum's underlying integer as a decimal string, which the getter's
                    // Enum.Parse reads back.
                    String newValue = ((Int32)value).ToString();
                    setRegistryValue(showDisabledNotification, newValue);
                }
                catch (Exception e)
                {
                }
            }
        }

        /// <summary>
        /// TPM state get and set method. This method is used to know if the TPM application is initialized, uninitialized
        /// or the manufactorer do not supports the application
        /// </summary>
        public uint TPMState
        {
            get
            {
                // "0", "1" and "2" map to 0 to 2, any other matching string maps to 3, and null
                // maps to 2.
                Regex regex = new Regex("[0-3]");
                string tpmState = getFromRegistry(TPM_STATE, regex);

                if (tpmState == null)
                {
                    return 2u;
                }

                if (tpmState.Equals("0"))
                {
                    return 0u;
                }
                if (tpmState.Equals("1"))
                {
                    return 1u;
                }

                if (tpmState.Equals("2"))
                {
                    return 2u;
                }

                return 3u;
            }
            set
            {
                // Any value above 2 is stored as "3"; for example 7 is written as "3".
                if (value == 0u)
                {
                    setRegistryValue(TPM_STATE, "0");
                }
                else if (value == 1u)
                {
                    setRegistryValue(TPM_STATE, "1");
                }
                else if (value == 2u)
                {
                    setRegistryValue(TPM_STATE, "2");
                }
                else
                {
                    setRegistryValue(TPM_STATE, "3");
                }
            }
        }

        /// <summary>
        /// The state of AMT can be: AMT is configured, AMT is not configured, AMT is not supported by the manufacturer which means amt is not analised
        /// or AMT is configured by WIMAX
        /// </summary>
        public uint AMTConfiguredState
        {
            get
            {
                // "0", "1", "2" and "4" map straight through; any other matching string, such as
                // "3", gives 3, and null gives 2.
                Regex regex = new Regex("[0-4]");
                string amtConfigurated = getFromRegistry(AMT_CONFIGURATION_STATE, regex);

                if (amtConfigurated == null)
                {
                    return 2u;
                }
                if (amtConfigurated.Equals("0")) 
                {
                    return 0u;
                }
                if (amtConfigurated.Equals("1"))
                {
                    return 1u;
                }
                if (amtConfigurated.Equals("2"))
                {
                    return 2u;
                }
                if (amtConfigurated.Equals("4"))
                {
                    return 4u;
                }
                return 3u;
            }
            set
            {
                // 3 and every value other than 0, 1, 2 and 4 are stored as "3"; for example 9 is
                // written as "3".
                if (value == 0u)
                {
                    setRegistryValue(AMT_CONFIGURATION_STATE, "0");
                }
                else if (value == 1u)
                {
                    setRegistryValue(AMT_CONFIGURATION_STATE, "1");
                }
                else if (value == 2u)
                {
                    setRegistryValue(AMT_CONFIGURATION_STATE, "2");
                }
                else if (value == 4u)
                {
                    setRegistryValue(AMT_CONFIGURATION_STATE, "4");
                }
                else
                {
                    setRegistryValue(AMT_CONFIGURATION_STATE, "3");
                }
            }
        }

        /// <summary>
        /// Danbury state get and set method. Owner assigned and activated states are reported as enabled
        /// </summary>
        public Definition.EDanburyState DanburyState
        {
            get
            {
                try
                {
                    // The stored string is parsed as an enum name or number; owner-assigned and
                    // activated collapse to enabled, unlisted values give not-available, and a
                    // parse exception falls through to the disabled result at the end.
                    Regex regex = new Regex("[0-1]");
                    string danbury = getFromRegistry(DANBURY_STATUS_REG_VALUE, regex);
                    
                    if (danbury == null)
                    {
                        return Definition.EDanburyState.DANBURY_DISABLE;
                    }

                    // ToString on a string returns the same string, so Enum.Parse sees the stored
                    // text unchanged.
                    Definition.EDanburyState danburyValueRead = (Definition.EDanburyState)Enum.Parse(typeof(Definition.EDanburyState), danbury.ToString());
                    switch (danburyValueRead)
                    {
                        case Definition.EDanburyState.DANBURY_DISABLE: return Definition.EDanburyState.DANBURY_DISABLE;
                        case Definition.EDanburyState.DANBURY_ENABLE: return Definition.EDanburyState.DANBURY_ENABLE;
                        case Definition.EDanburyState.DANBURY_OWNER_ASSIGNED: return Definition.EDanburyState.DANBURY_ENABLE;
                        case Definition.EDanburyState.DANBURY_STATE_ACTIVATED: return Definition.EDanburyState.DANBURY_ENABLE;
                        case Definition.EDanburyState.DANBURY_NOT_AVAIL: return Definition.EDanburyState.DANBURY_NOT_AVAIL;
                        default: return Definition.EDanburyState.DANBURY_NOT_AVAIL;
                    }
                }
                catch (Exception e)
                {
                }
                
                return Definition.EDanburyState.DANBURY_DISABLE;
            }
            set
            {
                // Applies the same collapsing as the getter before writing, so only the disabled,
                // enabled or not-available value is ever stored here.
                switch (value)
                {
                    case Definition.EDanburyState.DANBURY_DISABLE: value = Definition.EDanburyState.DANBURY_DISABLE; break;
                    case Definition.EDanburyState.DANBURY_ENABLE: value = Definition.EDanburyState.DANBURY_ENABLE; break;
                    case Definition.EDanburyState.DANBURY_OWNER_ASSIGNED: value = Definition.EDanburyState.DANBURY_ENABLE; break;
                    case Definition.EDanburyState.DANBURY_STATE_ACTIVATED: value = Definition.EDanburyState.DANBURY_ENABLE; break;
                    case Definition.EDanburyState.DANBURY_NOT_AVAIL: value = Definition.EDanburyState.DANBURY_NOT_AVAIL; break;
                    default: value = Definition.EDanburyState.DANBURY_NOT_AVAIL; break;
                }
                // The cast yields the enum's underlying integer, written as a decimal string so
                // the getter can parse it back.
                int danburyValue = (int)value;
                setRegistryValue(DANBURY_STATUS_REG_VALUE, danburyValue.ToString());
            }
        }

        /// <summary>
        /// Method used start the ApplicationNextLogin
        /// </summary>
        public bool StartApplicationNextLogin
        {
            get
            {
                Regex regex = new Regex("[0-1]");
                // Same mapping as IsFormOpen: null or "0" give false, any other matching string
                // gives true.
                string startNextLogin = getFromRegistry(START_APPLICATION_NEXT_LOGIN, regex);

                if (startNextLogin == null)
                {
                    return false;
                }

                if (startNextLogin.Equals("0"))
                {
                    return false;
                }

                return true;
            }
            set
            {
                // Stored as "1" or "0"; ShowNotifications, NotificationState and OpenGui below use
                // the same encoding.
                string newValue;
                if (value)
                {
                    newValue = "1";
                }
                else
                {
                    newValue = "0";
                }

                setRegistryValue(START_APPLICATION_NEXT_LOGIN, newValue);
            }
        }

        /// <summary>
        /// Method used show balloon notifications if registry vale is 1
        /// </summary>
        public bool ShowNotifications
        {
            get
            {
                Regex regex = new Regex("[0-1]");
                string showNotifications = getFromRegistry(SHOW_NOTIFICATION, regex);

                if (showNotifications == null)
                {
                    return false;
                }

                if (showNotifications.Equals("0"))
                {
                    return false;
                }

                return true;
            }
            set
            {
                string newValue;
                if (value)
                {
                    newValue = "1";
                }
                else
                {
                    newValue = "0";
                }

                setRegistryValue(SHOW_NOTIFICATION, newValue);
            }
        }

        /// <summary>
        /// Method used to know if the icons in systemTray were notified(if its true not need to notify)
        /// </summary>
        public bool NotificationState
        {
            get
            {
                Regex regex = new Regex("[0-1]");
                string notificationState = getFromRegistry(NOTIFICATION_STATE, regex);

                if (notificationState == null)
                {
                    return false;
                }

                if (notificationState.Equals("0"))
                {
                    return false;
                }

                return true;
            }
            set
            {
                string newValue;
                if (value)
                {
                    newValue = "1";
                }
                else
                {
                    newValue = "0";
                }

                setRegistryValue(NOTIFICATION_STATE, newValue);
            }
        }

        /// <summary>
        /// Method to open Gui
        /// </summary>
        public bool OpenGui
        {
            get
            {
                // Read from the event key, because getValueFromRegistry routes the ShowApp name
                // there.
                Regex regex = new Regex("[0-1]");
                string openGui = getFromRegistry(OPEN_GUI,regex);

                if (openGui == null)
                {
                    return false;
                }

                if (openGui.Equals("0"))
                {
                    return false;
                }

                return true;
            }
            set
            {
                string newValue;
                if (value)
                {
                    newValue = "1";
                }
                else
                {
                    newValue = "0";
                }

                setRegistryValue(OPEN_GUI, newValue);
            }
        }

        /// <summary>
        /// USed to read values from registry
        /// </summary>
        /// <param name="registryValue"></param>
        /// <param name="regex"></param>
        /// <returns></returns>
        private string getFromRegistry(String registryValue, Regex regex) 
        {
            // Reads once; a missing or non-matching value triggers one repair pass and one
            // re-read, and null is returned only if the value still fails.
            string readFromReg = getValueFromRegistry(registryValue);

            if (readFromReg == null || !regex.IsMatch(readFromReg))
            {
                // createRegistryKeys rewrites only values that are missing or fail their own
                // pattern, so other valid values keep their contents while this one gets its
                // default.
                createRegistryKeys();
                readFromReg = getValueFromRegistry(registryValue);
            }

            // If the repair could not write, e.g. access denied, the re-read still fails; callers
            // turn null into their own fallback.
            if (readFromReg == null || !regex.IsMatch(readFromReg))
            {
                return null;
            }

            return readFromReg;
        }

        /// <summary>
        /// Used to read the actual value of the registry
        /// </summary>
        /// <param name="registryValue"></param>
        /// <returns></returns>
        private string getValueFromRegistry(String registryValue) 
        {
            try
            {
                RegistryKey currentUser = Registry.CurrentUser;
                RegistryKey regKey;

                // String == compares contents, so any string equal to "ShowApp" selects the event
                // key.
                if (registryValue == OPEN_GUI)
                {
                    // CreateSubKey also creates a missing key, so reading an absent value yields
                    // null from GetValue instead of an exception.
                    regKey = currentUser.CreateSubKey(PICON_USER_EVENT);
                }
                else
                {
                    regKey = currentUser.CreateSubKey(PICON_USER_VARIABLES);
                }

                // A value stored as a non-string type makes this cast throw; the catch turns that
                // into null like an absent value.
                string result = (string)regKey.GetValue(registryValue);

                regKey.Close();

                return result;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// Used to set new Values in the registry
        /// </summary>
        /// <param name="registryValue"></param>
        /// <param name="newValue"></param>
        private void setRegistryValue(String registryValue, String newValue) 
        {
            // Any exception is swallowed, so a setter gives no sign of failure and the next read
            // shows the old or repaired value.
            try
            {
                RegistryKey currentUser = Registry.CurrentUser;
                RegistryKey regKey;
                if (registryValue == OPEN_GUI) 
                {
                    regKey = currentUser.CreateSubKey(PICON_USER_EVENT);
                }
                else 
                {
                    regKey = currentUser.CreateSubKey(PICON_USER_VARIABLES);
                }
                // SetValue with a string stores a string value, which the (string) casts in the
                // readers expect.
                regKey.SetValue(registryValue, newValue);
                regKey.Close();
            }
            catch (Exception e)
            {
            }
        }

    }
}
