using System;
using System.Collections.Generic;
using System.Globalization;

namespace PrivacyIconClientGui.Common
{
    /// <summary>
    /// One entry of the event history. Key orders the history by time; NewFromLMS marks an event
    /// that arrived from the service and has not had its notification yet.
    /// </summary>
    public class EventData
    {
        public Definitions.EEventType EventType;
        public DateTime EventDateTime;
        public bool IsNew;
        public string Key;
        public bool NewFromLMS;

        public EventData()
        {
        }

        public EventData(Definitions.EEventType type, DateTime when, bool fromLms = false)
        {
            EventType = type;
            EventDateTime = when;
            IsNew = true;
            NewFromLMS = fromLms;
            Key = when.Ticks.ToString("D20", CultureInfo.InvariantCulture) + "_" + ((int)type).ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// The event history, ordered by key, kept in the user's registry as "type|ticks|isNew" lines.
    /// </summary>
    public class EventList : SortedList<string, EventData>
    {
        public void writeExistListToUserRegistry()
        {
            var lines = new List<string>();
            foreach (EventData e in Values)
            {
                lines.Add(string.Join("|", (int)e.EventType, e.EventDateTime.Ticks, e.IsNew));
            }
            RegistryManger.SetRegistryValue(RegistryManger.EventHistory, string.Join("\n", lines.ToArray()), Definitions.RegistryType.CurrentUser, RegistryManger.PIcon_EventHistory);
        }
    }
}
