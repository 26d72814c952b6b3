using System;
using PrivacyIconClientGui.Common;

namespace PrivacyIconClientGui.DAL
{
    #region UNS ALERT EVENT ARGS
    /// <summary>
    /// Args of the notification alert
    /// </summary>
    public class UNSAlertArgs : EventArgs
    {
        /// <summary>
        /// The type of the alert
        /// </summary>
        public int AlertId;
        /// <summary>
        /// The alert generation time
        /// </summary>
        public DateTime dateTime;

        /// <summary>
        /// The alert parameter
        /// </summary>
        public string param;
    }
    #endregion

    #region UNS ALERT DELEGATE

    /// <summary>
    /// <param name="sender">the sender of the event</param>
    /// <param name="e">the event details</param>
    /// This event delegate is used per new ME event received
    /// </summary>
    public delegate void UNSAlertDelegate(Object sender, UNSAlertArgs e);

    #endregion
    #region UNS ALERT SOURCE

    /// <summary>
    /// This class invokes a call back method whenever a new ME events is captured
    /// </summary>
    public class UNSAlertSource
    {

        #region EVENT INTERFACING

        /// <summary>
        /// This event dispatches every time a new event is captured
        /// </summary>
        public event UNSAlertDelegate UNSAlert;

        /// <summary>
        /// This method raises new event for any subscriber
        /// </summary>
        /// <param name="e">The event data</param>
        public void RaiseUNSAlert(UNSAlertArgs e)
        {
            // Logged before the subscriber check, so every call is recorded even when nobody is
            // listening.
            PrivacyIconClientGui.Common.Log.Verbose("RaiseUNSAlert");
            // With no subscribers the event is null, so return early; invoking it would throw a
            // NullReferenceException. The entry log line is still written.
            if (UNSAlert == null)
            {
                return;
            }
            // Subscribers are called synchronously, in subscription order, with a null sender
            // rather than this source. An exception thrown by a handler propagates to the caller
            // and skips the later handlers and the closing log line.
            UNSAlert(null, e);
            PrivacyIconClientGui.Common.Log.Verbose("Raised UNSAlert");
        }

        #endregion

    }
    #endregion
}
