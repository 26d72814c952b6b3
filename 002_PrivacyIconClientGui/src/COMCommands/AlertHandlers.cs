using System.Collections.Generic;
using AMT_COM_InterfaceLib;

namespace PrivacyIconClientGui.COMCommands
{
    public partial class ComLmsProvider
    {
        private partial class IUnsAlert_ClassWraper
        {
            private void AddAlertHandler(AlertEventHandler handler)
            {
                AlertSubscription.Add(_command, _handlers, handler);
            }
        }
    }

    public partial class SequentialComLmsProvider
    {
        private partial class IUnsAlert_ClassWraper
        {
            private void AddAlertHandler(AlertEventHandler handler)
            {
                AlertSubscription.Add(_command, _handlers, handler);
            }
        }
    }

    static class AlertSubscription
    {
        /// <summary>
        /// Wraps the handler in a COM callback, attaches it, and keeps the pair so that
        /// RemoveAlertHandler can detach the same callback. A handler already added is not
        /// attached twice.
        /// </summary>
        internal static void Add(UNSAlertClass command, Dictionary<AlertEventHandler, _IUNSAlertEvents_AlertEventHandler> handlers, AlertEventHandler handler)
        {
            if (handler == null || handlers.ContainsKey(handler))
            {
                return;
            }
            var callback = new _IUNSAlertEvents_AlertEventHandler(handler);
            command.Alert += callback;
            handlers.Add(handler, callback);
        }
    }
}
