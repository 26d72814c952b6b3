using System;
using Microsoft.Win32;
using System.Diagnostics;
using PrivacyIconClientGui.Properties;

namespace PrivacyIconClientGui
{
    /// <summary>
    /// This Class is for the client's registry use. 
    /// In order to persist the User experience, we save registry for the PIcon GUI use.
    /// </summary>
    /// 
    class RegistryUserVariable
    {
        private const String PICON_USER_STATE_VARIABLES = @"SOFTWARE\Intel\PIcon\User State";
        private const String PICON_TPM_REG_KEY = @"SOFTWARE\Intel\PIcon\TData";

        private RegistryKey keyCurrentUser;
        private RegistryKey userVariablesKey;
        
        private Definition.EDanburyState m_danburyState;
        private uint isTPMOperational;

        #region Getters Setters

        public string RedirectionState
        {
            get 
            {
                try
                {
                    userVariablesKey = keyCurrentUser.OpenSubKey(PICON_USER_STATE_VARIABLES);
                    String returnValue = (String)userVariablesKey.GetValue("RedirectionState", "00");
                    userVariablesKey.Close();
                    return returnValue;
                }
                catch (Exception )
                {
                    Trace.WriteLine("getter RedirectionState == null");
                    // The default "00" means no SOL and no IDER session. The two-character layout
                    // matches the HKLM Redirection Sessions value.
                    return "00";
                }
            }
            set
            {
                try
                {
                    userVariablesKey = keyCurrentUser.CreateSubKey(PICON_USER_STATE_VARIABLES);
                    userVariablesKey.SetValue("RedirectionState", value);
                    userVariablesKey.Close();
                }
                catch (Exception )
                {
                    Trace.WriteLine("setter RedirectionState == null");
                }
            }
        }

        public string SDState
        {
            get 
            {
                try
                {
                    userVariablesKey = keyCurrentUser.OpenSubKey(PICON_USER_STATE_VARIABLES);
                    String returnValue = (String)userVariablesKey.GetValue("SDState");
                    userVariablesKey.Close();
                    return returnValue;
                }
                catch (Exception )
                {
                    Trace.WriteLine("getter SDState == null");
                    return "0";
                }
            }
            set
            {
                try
                {
                    userVariablesKey = keyCurrentUser.CreateSubKey(PICON_USER_STATE_VARIABLES);
                    userVariablesKey.SetValue("SDState", value);
                    userVariablesKey.Close();
                }
                catch (Exception )
                {
                    Trace.WriteLine("setter SDState == null");
                }
                
            }
        }

        public Definition.EShowDisabledNotification ShowDisabledNotification
        {
            get
            {
                try
                {
                    userVariablesKey = keyCurrentUser.OpenSubKey(PICON_USER_STATE_VARIABLES);
                    String returnValue = (String)userVariablesKey.GetValue("ShowDisabledNotification");
                    userVariablesKey.Close();

                    // The value is stored as the member name. Missing or unknown text yields
                    // NoNotification, which means nothing is pending.
                    Definition.EShowDisabledNotification retvalue = (Definition.EShowDisabledNotification)Enum.Parse(typeof(Definition.EShowDisabledNotification), returnValue.ToString());
                    return retvalue;
                }
                catch (Exception)
                {
                    Trace.WriteLine("getter ShowDisabledNotification == null");
                    return Definition.EShowDisabledNotification.NoNotification;
                }
            }
            set
            {
                try
                {
                    userVariablesKey = keyCurrentUser.CreateSubKey(PICON_USER_STATE_VARIABLES);
                    userVariablesKey.SetValue("ShowDisabledNotification", value.ToString());
                    userVariablesKey.Close();
                }
                catch (Exception )
                {
                    Trace.WriteLine("setter ShowDisabledNotification == null");
                }

            }
        }

        public uint isSKStateDisabled
        {
            get {

                try
                {
                    userVariablesKey = keyCurrentUser.OpenSubKey(PICON_USER_STATE_VARIABLES);
                    uint returnValue = Convert.ToUInt32(userVariablesKey.GetValue("skstate"));
                    userVariablesKey.Close();

                    return returnValue;
                }
                catch (Exception )
                {
                    Trace.WriteLine("getter OpenGui == null");
                    // When the value cannot be read, the default is 1.
                    return 1;
                }
            }
        }

        public bool OpenGui
        {
            get
            {
                try
                {
                    userVariablesKey = keyCurrentUser.OpenSubKey(PICON_USER_STATE_VARIABLES);
                    // The setter stores "True"/"False"; a positive numeric value reads as true too.
                    bool returnValue = ReadFlag(userVariablesKey.GetValue("OpenGui"));
                    userVariablesKey.Close();

                    return returnValue;
                }
                catch (Exception )
                {
                    Trace.WriteLine("getter OpenGui == null");
                    return false;
                }
            }
            set
            {
                try
                {
                    userVariablesKey = keyCurrentUser.CreateSubKey(PICON_USER_STATE_VARIABLES);
                    userVariablesKey.SetValue("OpenGui", value.ToString());
                    userVariablesKey.Close();
                }
                catch (Exception )
                {
                    Trace.WriteLine("setter OpenGui == null");
                }

            }
        }

        public uint AMTConfiguredState
        {
            get
            {
                try
                {
                    userVariablesKey = keyCurrentUser.OpenSubKey(PICON_USER_STATE_VARIABLES);
                    uint returnValue = Convert.ToUInt32(userVariablesKey.GetValue("AMTState"));
                    userVariablesKey.Close();

                    return returnValue;
                }
                catch (Exception )
                {
                    Trace.WriteLine("getter AMTConfiguredState == null");
                    // With no stored value, the state counts as not detected, so the first
                    // provisioned or enabled state raises a change event.
                    return (uint)Definition.EAMTConfiguration.AMT_NOT_DETECTED;
                }
            }
            set
            {
                try
                {
                    userVariablesKey = keyCurrentUser.CreateSubKey(PICON_USER_STATE_VARIABLES);
                    userVariablesKey.SetValue("AMTState", value.ToString());
                    userVariablesKey.Close();
                }
                catch (Exception )
                {
                    Trace.WriteLine("setter OpenGui == null");
                }
            }
        }

        public uint TPMState
        {
            get
            {
                try
                {
                    userVariablesKey = keyCurrentUser.OpenSubKey(PICON_USER_STATE_VARIABLES);
                    uint returnValue = Convert.ToUInt32(userVariablesKey.GetValue("TPMState"));
                    userVariablesKey.Close();
                    return returnValue;
                }
                catch (Exception )
                {
                    Trace.WriteLine("getter TPMState == null");
                    // Returned when the value cannot be read.
                    return 2;
                }
            }
            set
            {
                try
                {
                    userVariablesKey = keyCurrentUser.CreateSubKey(PICON_USER_STATE_VARIABLES);
                    userVariablesKey.SetValue("TPMState", value.ToString());
                    userVariablesKey.Close();

                    // isTPMOperational is kept in memory only. Nothing shown reads it back.
                    if (value == (uint)Definition.ETPMState.TPM_OPERATIONAL)
                        isTPMOperational =(uint)Definition.ETPMOperationalState.TPM_OPERATIONAL;
                    else
                        isTPMOperational = (uint)Definition.ETPMOperationalState.TPM_UNDETECTED;

                }
                catch (Exception )
                {
                    Trace.WriteLine("setter TPMState == null");
                }
            }
        }

        public string IsTPMOperationalRegValue
        {
            set
            {
                try
                {
                    userVariablesKey = keyCurrentUser.CreateSubKey(PICON_USER_STATE_VARIABLES);
                    string onlyOnce = (String)userVariablesKey.GetValue("IsTPMOperationalRegValue");
                    // Written only the first time. Later calls change only the in-memory field.
                    if (onlyOnce == null)
                    {
                        userVariablesKey.SetValue("IsTPMOperationalRegValue", value);
                    }
                    userVariablesKey.Close();
                    isTPMOperational = Convert.ToUInt32(value);
                }
                catch (Exception )
                {
                    Trace.WriteLine("setter IsTPMOperationalRegValue == null");
                }

            }
        }

        public Definition.EDanburyState DanburyState
        {
            get
            {
                try
                {
                    userVariablesKey = keyCurrentUser.OpenSubKey(PICON_USER_STATE_VARIABLES);
                    String returnValue = (String)userVariablesKey.GetValue("DanburyState");
                    userVariablesKey.Close();
                    Definition.EDanburyState retvalue = (Definition.EDanburyState)Enum.Parse(typeof(Definition.EDanburyState), returnValue.ToString());
                    return retvalue;
                }
                catch (Exception )
                {
                    Trace.WriteLine("getter DanburyState == null");
                }
                // With no valid stored value, the state counts as not available. The Danbury check
                // then fires no enable or disable event for the first known state.
                return Definition.EDanburyState.DANBURY_NOT_AVAIL;
            }
            set
            {
                try
                {
                    userVariablesKey = keyCurrentUser.CreateSubKey(PICON_USER_STATE_VARIABLES);
                    userVariablesKey.SetValue("DanburyState", value.ToString());
                    userVariablesKey.Close();
                    m_danburyState = value;
                }
                catch (Exception )
                {
                    Trace.WriteLine("setter DanburyState == null");
                }
            }
        }

        public bool IsFormOpen
        {
            get
            {
                try
                {
                    userVariablesKey = keyCurrentUser.OpenSubKey(PICON_USER_STATE_VARIABLES);
                    bool returnValue = ReadFlag(userVariablesKey.GetValue("IsFormOpen"));
                    userVariablesKey.Close();

                    return returnValue;
                }
                catch (Exception )
                {
                    Trace.WriteLine("getter IsFormOpen == null");
                    return false;
                }
            }
            set
            {
                try
                {
                    userVariablesKey = keyCurrentUser.CreateSubKey(PICON_USER_STATE_VARIABLES);
                    // Stored as "True"/"False". The getter reads that form as well as numeric values.
                    userVariablesKey.SetValue("IsFormOpen", value.ToString());
                    userVariablesKey.Close();
                }
                catch (Exception )
                {
                    Trace.WriteLine("setter IsFormOpen == null");
                }
            }
        }

        public bool StartApplicationNextLogin
        {
            get
            {
                try
                {
                    userVariablesKey = keyCurrentUser.OpenSubKey(PICON_USER_STATE_VARIABLES);
                    bool returnValue = ReadFlag(userVariablesKey.GetValue("StartApplicationNextLogin"));
                    userVariablesKey.Close();

                    return returnValue;
                }
                catch (Exception )
                {
                    Trace.WriteLine("getter StartApplicationNextLogin == null");
                    return false;
                }
            }
            set
            {
                try
                {
                    userVariablesKey = keyCurrentUser.CreateSubKey(PICON_USER_STATE_VARIABLES);
                    userVariablesKey.SetValue("StartApplicationNextLogin", value.ToString());
                    userVariablesKey.Close();
                }
                catch (Exception )
                {
                    Trace.WriteLine("setter StartApplicationNextLogin == null");
                }
            }
        }
        
        #endregion

        private static bool ReadFlag(object value)
        {
            bool flag;
            if (Boolean.TryParse(Convert.ToString(value), out flag))
                return flag;
            return Convert.ToInt32(value) > 0;
        }

        #region CTOR/DTOR
        // CTOR & DTOR
        public RegistryUserVariable()
        {
            keyCurrentUser = Registry.CurrentUser;
            userVariablesKey = keyCurrentUser.CreateSubKey(PICON_USER_STATE_VARIABLES);
        }

        /// <summary>
        /// The finalizer closes the shared HKCU root and the cached subkey. Exceptions are
        /// swallowed because none may escape a finalizer.
        /// </summary>
        ~RegistryUserVariable()
        {
            try
            {
                if (keyCurrentUser != null && userVariablesKey != null && 
                    m_danburyState == Definition.EDanburyState.DANBURY_ENABLE &&
                    Convert.ToInt32(Resources.IDS_SHOW_SK_ALERT_ON_SK_DISABLED) == 1)
                {
                    keyCurrentUser.Close();
                    userVariablesKey.Close();
                }

                if (keyCurrentUser != null)
                {
                    keyCurrentUser.Close();
                }
                if (userVariablesKey != null)
                {
                    userVariablesKey.Close();
                }
            }
            catch (Exception )
            {
            }
        }
        #endregion
    }
}
