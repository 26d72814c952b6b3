/*
 * Event data for an LMS alert: a numeric id defaulting to zero, a time and a string parameter.
 */
using System;

namespace PrivacyIconClientGui.DAL
{
    public class LMSAlertArgs : EventArgs
    {
        public int AlertId = 0;
        public DateTime dateTime;
        public String param;
    }
}
