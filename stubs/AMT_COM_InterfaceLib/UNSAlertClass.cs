// Stand-in for the management service's alert coclass. Alerts queued in the firmware state file
// ("alert=category|id|message|messageArg|messageID|dateTime" lines) are taken out of the file and
// raised on every live instance that has Alert handlers, as the service does for each client.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace AMT_COM_InterfaceLib
{
    public class UNSAlertClass
    {
        static readonly List<UNSAlertClass> Subscribed = new List<UNSAlertClass>();
        static Timer poller;
        _IUNSAlertEvents_AlertEventHandler alert;

        public UNSAlertClass()
        {
            FirmwareState.CheckInstalled();
        }

        public event _IUNSAlertEvents_AlertEventHandler Alert
        {
            add
            {
                lock (Subscribed)
                {
                    alert += value;
                    if (!Subscribed.Contains(this)) Subscribed.Add(this);
                    if (poller == null) poller = new Timer(_ => DeliverQueuedAlerts(), null, 500, 500);
                }
            }
            remove
            {
                lock (Subscribed)
                {
                    alert -= value;
                    if (alert == null) Subscribed.Remove(this);
                }
            }
        }

        /// <summary>Raises the alerts queued in the state file; returns how many there were.</summary>
        public static int DeliverQueuedAlerts()
        {
            var queued = FirmwareState.TakeAlerts();
            foreach (var f in queued)
            {
                Raise(ushort.Parse(f[0], CultureInfo.InvariantCulture), uint.Parse(f[1], CultureInfo.InvariantCulture),
                      Field(f, 2), Field(f, 3), Field(f, 4), f.Length > 5 ? f[5] : DateTime.Now.ToString(CultureInfo.InvariantCulture));
            }
            return queued.Count;
        }

        static string Field(string[] fields, int i)
        {
            return fields.Length > i ? fields[i] : "";
        }

        static void Raise(ushort category, uint id, string message, string messageArg, string messageID, string dateTime)
        {
            List<_IUNSAlertEvents_AlertEventHandler> handlers = new List<_IUNSAlertEvents_AlertEventHandler>();
            lock (Subscribed)
            {
                foreach (var instance in Subscribed) handlers.Add(instance.alert);
            }
            foreach (var handler in handlers)
            {
                // A client whose handler fails does not stop the service or the other clients;
                // over COM the failure comes back to the server as an error code.
                try
                {
                    handler?.Invoke(category, id, message, messageArg, messageID, dateTime);
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine("Alert " + id + " handler failed: " + e.Message);
                }
            }
        }

        public virtual void GetIMSSEventHistory(out string bstrEventHistory)
        {
            FirmwareState.Enter(nameof(GetIMSSEventHistory));
            bstrEventHistory = FirmwareState.Get("uns.eventHistory");
        }

        public virtual void ResetUNSstartedEvent()
        {
            FirmwareState.Enter(nameof(ResetUNSstartedEvent));
        }

        public virtual void RiseAlert(ushort category, uint id, string message, string messageArg, string messageID, string dateTime)
        {
            FirmwareState.Enter(nameof(RiseAlert));
            Raise(category, id, message, messageArg, messageID, dateTime);
        }

        /// <summary>Succeeds while the event service is alive; throws when the state says it died.</summary>
        public void StopUNSEvent()
        {
            FirmwareState.Enter(nameof(StopUNSEvent));
            if (!FirmwareState.GetBool("uns.alive", true))
                throw new System.Runtime.InteropServices.COMException("The event service is not running", unchecked((int)0x800706BA));
        }
    }
}
