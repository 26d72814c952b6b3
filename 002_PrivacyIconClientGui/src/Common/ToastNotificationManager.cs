/*
 * Provides toast notifications through a library loaded at run time by reflection. The code
 * expects IsToastSupported first, which sets the shared support flag from the OS version.
 * LoadAssembly comes next: it loads the library from the executable's folder, creates one wrapper
 * object and clears the flag on failure. SetCallbacks and ShowToastNotification then call wrapper
 * methods looked up by name. Both do nothing while any of the three reflection fields is null.
 */
using System;
using System.IO;
using System.Reflection;

namespace PrivacyIconClientGui.Common
{
    static class ToastNotificationManager
    {
        private const string ASSEMBLY_NAME = "ToastNotificationsLib.dll";
        private const string IMSS_SHORTCUT_PATH = "\\Microsoft\\Windows\\Start Menu\\Programs\\Intel\\Intel(R) Management Engine Components\\Intel(R) Management and Security Status.lnk";

        private static Assembly _toastAssembly;
        private static object _toastObj;
        private static Type _toastClassType;

        /// <summary>
        /// Only IsToastSupported sets this to true; LoadAssembly can only clear it, and
        /// NotificationBalloon reads it through ToastSupported before every toast.
        /// </summary>
        private static bool _toastSupported;

        public static bool ToastSupported { get { return _toastSupported; } }

        /// <summary>
        /// Checks if the OS supports the use of toast notifications
        /// </summary>
        public static bool IsToastSupported()
        {
            try
            {
                // The flag is reset on every call, so calling this after a failed LoadAssembly
                // would turn support back on from the OS check alone.
                _toastSupported = false;
                OperatingSystem osInfo = Environment.OSVersion;
                // Version 6.2 or later counts as supported: 6.1 gives false, while 6.2 and 10.0
                // give true.
                if (osInfo.Version.Major > 6 ||
                    (osInfo.Version.Major == 6 && osInfo.Version.Minor >= 2))
                {
                    _toastSupported = true;
                }

                return _toastSupported;
            }
            catch (Exception ex)
            {
                Log.Exception("Exception in IsToastSupported", ex);
                _toastSupported = false;
                return _toastSupported;
            }            
        }

        public static void LoadAssembly()
        {
            try
            {
                // The DLL must sit in the entry assembly's folder. A missing file, an unknown type
                // name (GetType returns null, so CreateInstance throws) or a failing constructor
                // all land in the catch.
                _toastAssembly = Assembly.LoadFile(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\" + ASSEMBLY_NAME);

                _toastClassType = _toastAssembly.GetType("ToastNotificationsLib.ToastNotificationWrapper");

                _toastObj = Activator.CreateInstance(_toastClassType);                
            }
            catch(Exception ex)
            {
                Log.Exception("ToastNotificationManager.LoadAssembly", ex);
                _toastSupported = false;
            }
        }

        public static void SetCallbacks(Delegate activatedCallback, Delegate dismissedCallback, Delegate failedCallback)
        {
            try
            {
                if ((_toastAssembly != null) && (_toastClassType != null) && (_toastObj != null))
                {
                    // If the library has no SetCallbacks method, GetMethod returns null and the
                    // Invoke call throws, which is caught and logged.
                    MethodInfo method = _toastClassType.GetMethod("SetCallbacks");
                    object[] parameters = new object[] { activatedCallback, dismissedCallback, failedCallback };
                    method.Invoke(_toastObj, parameters);
                }
            }
            catch(Exception ex)
            {
                Log.Exception("Exception on setting callbacks in ToastNotificationsLib", ex);
            }            
        }

        public static void ShowToastNotification(string title, string msg, bool longDuration, int eventType)
        {
            // This method has no catch. Exceptions from the invoked method arrive wrapped in
            // TargetInvocationException and propagate to the caller, where
            // NotificationBalloon.ShowNotificationToast catches them.
            if ((_toastAssembly != null) && (_toastClassType != null) && (_toastObj != null))
            {
                MethodInfo method = _toastClassType.GetMethod("ShowNotification");
                if (method != null)
                {
                    object[] parameters = new object[] { title, msg, longDuration, eventType };
                    method.Invoke(_toastObj, parameters);
                }
            }
        }

        public delegate void ToastCallback(object o, EventArgs e);
    }

    /// <summary>
    /// Class for resending Toast notifications up to 5 times in case the user clicked the dismiss button
    /// </summary>
    public class ToastResendData
    {
        // parameters needed when wishing to resend the notification
        public EventData _eventData;
        public string _balloonTipText;
        public int _retriesLeft;

        /// <summary>
        /// Keeps the same event and text that NotificationBalloon.ShowNotificationToast receives,
        /// so a resend can repeat that call unchanged, and starts with five retries.
        /// </summary>
        public ToastResendData(EventData eventData, string balloonTipText)
        {
            _eventData = eventData;
            _balloonTipText = balloonTipText;
            _retriesLeft = 5;
        }
    }

}
