/*
 * Wraps an EventData in a subclass that copies four of its values and adds text fields, and
 * declares a string-keyed sorted list of these wrappers.
 */
using System.Collections.Generic;

namespace PrivacyIconClientGui.Common
{
    /// <summary>
    /// EventData localized
    /// </summary>
    public class EventDataLocalized : EventData
    {
        public string NewEventStr;
        public string Application;
        public string EventDescription;
        public string BalloonTipText;

        /// <summary>
        /// Constructor
        /// </summary>
        public EventDataLocalized(EventData eventData)
        {
            // Both branches set BalloonTipText from Application and EventDescription as they stand
            // when the constructor runs, and later assignments to those fields do not change it.
            // With null input, the inherited fields keep whatever the base constructor set.
            if (eventData != null)
            {
                this.EventDateTime = eventData.EventDateTime;
                this.EventType = eventData.EventType;
                this.IsNew = eventData.IsNew;
                this.Key = eventData.Key;
                BalloonTipText = Application + " " + EventDescription;
            }
            else
            {
                BalloonTipText = Application + " " + EventDescription;
            }
        }
    }

    /// <summary>
    /// EventListLocalized class
    /// </summary>
    public class EventListLocalized : SortedList<string, EventDataLocalized>
    {
    }
}
