/*
 * Watches the UNS alert service on a ten-second timer and tracks its state in public flags. While
 * the service is marked active, each tick probes it through the COM alert object and marks it
 * failed if the call throws. Once failed, each tick looks for a running process named UNS: if
 * found, it resubscribes for events and builds a new alert object; if absent, it raises
 * information alerts through the main form. Ticks do nothing until CheckUNSLiveIsActiveInit is set
 * true, which this constructor never does.
 */
using System;
using System.Timers;
using System.Diagnostics;

using PrivacyIconClientGui.Common;

// for UNS COM dll
using AMT_COM_InterfaceLib;

namespace PrivacyIconClientGui.DAL
{
    public class CheckUNSLive
    {
        /// <summary>
        /// Static, so all instances share one timer; every constructor call that gets past the COM
        /// object creation assigns a new timer here.
        /// </summary>
        public static volatile System.Timers.Timer timer_CheckUNSLive;
        
        // UNS COM dll
        private static UNSAlertClass alertClass;

        /// <summary>
        /// Receives the SubscriptionOk updates made by the tick handler.
        /// </summary>
        private DataInfo _dataInfo;

        public bool UNSIsFailed = false;
        public bool UNSIsStopped = false;
        public bool InformationIsUnavailableIsSended = false;
        
        public bool UNSIsActive
        {
            get;
            set;
        }

        public bool CheckUNSLiveIsActiveInit
        {
            get;
            set;
        }

        public void timer_CheckUNS_Tick(Object sender, EventArgs e)
        {
            Log.Verbose("timer_CheckUNS_Tick");

            // The constructor leaves this false, so ticks return here until the flag is set true
            // elsewhere.
            if (CheckUNSLiveIsActiveInit == false)
                return;
                       
            if (UNSIsActive == true)
            {
                try
                {
                    // Used as a liveness probe: only an exception matters, and a call that returns
                    // keeps the service marked active.
                    alertClass.StopUNSEvent();
                    UNSIsActive = true;
                    UNSIsFailed = false;
                    Log.Verbose("UNS is active ...");
                }
                catch (System.Exception)
                {
                    // The next tick then takes the failed branch and looks for the process.
                    UNSIsFailed = true;
                    UNSIsActive = false;
                }
            }
            else
            {
                if (UNSIsFailed)
                {
                    // An empty array means no process with this name is running.
                    Process[] pn = Process.GetProcessesByName("UNS");

                    if (pn != null && pn.Length > 0)
                    {
                        Log.Verbose("UNS is running ...");

                        _dataInfo.SubscriptionOk = true;

                        // This waits 10 seconds before subscribing again, which blocks this timer
                        // thread for the whole wait. The timer is stopped meanwhile, so that no
                        // other tick finds the service failed and subscribes a second time.
                        timer_CheckUNSLive.Stop();
                        System.Threading.Thread.Sleep(10000);

                        DataProvider.SubscribeForEvents();
                        timer_CheckUNSLive.Start();

                        // A fresh COM object replaces the one whose call threw, so the next probe
                        // reaches the restarted service.
                        alertClass = new UNSAlertClass();

                        UNSIsFailed = false;
                        UNSIsActive = true;
                        UNSIsStopped = false;
                        _dataInfo.SubscriptionOk = true;
                    }
                    else
                    {
                        if (UNSIsStopped == false)
                        {
                            // With the process still missing, successive ticks alternate: one
                            // sends INFORMATION_UNAVAILABLE and sets this flag, the next sends
                            // INFORMATION_AVAILABLE and clears it.
                            if (InformationIsUnavailableIsSended == false)
                            {
                                Log.Verbose("Send INFORMATION_UNAVAILABLE ...");
                                LMSAlertArgs eventArg = new LMSAlertArgs();
                                eventArg.AlertId = (int)Definitions.EEventType.INFORMATION_UNAVAILABLE;
                                eventArg.dateTime = DateTime.Now;

                                Forms.MainForm.Alert.RaiseLMSAlert(eventArg);
                                InformationIsUnavailableIsSended = true;
                            }
                            else
                            {
                                Log.Verbose("Send SUBSCRIPTION_RESTORED ...");
                                LMSAlertArgs eventArg = new LMSAlertArgs();
                                eventArg.AlertId = (int)Definitions.EEventType.INFORMATION_AVAILABLE;
                                eventArg.dateTime = DateTime.Now;

                                Forms.MainForm.Alert.RaiseLMSAlert(eventArg);
                                InformationIsUnavailableIsSended = false;
                            }
                        }
                        else
                        {
                            // While the service is marked stopped, no alert is sent, and clearing
                            // the flag makes the next alert INFORMATION_UNAVAILABLE.
                            InformationIsUnavailableIsSended = false;
                        }
                    }
                }
                else
                {
                    // Neither active nor failed, as right after construction: the first enabled
                    // tick marks the service active without probing, and probing starts on the
                    // tick after.
                    UNSIsActive = true;
                    _dataInfo.SubscriptionOk = true;
                }
            }
        }

        /// <summary>
        /// If creating the COM alert object throws, the timer is never created and only the error
        /// is logged.
        /// </summary>
        public CheckUNSLive(ref DataInfo di)
        {
            _dataInfo = di;
            try
            {
                alertClass = new UNSAlertClass();

                timer_CheckUNSLive = new System.Timers.Timer();
                timer_CheckUNSLive.Elapsed += new ElapsedEventHandler(this.timer_CheckUNS_Tick);
                timer_CheckUNSLive.Interval = 10000;  // 10 seconds
                timer_CheckUNSLive.AutoReset = true;
                // From here on, ticks can arrive on a thread-pool thread, but they stay inert
                // because of the gate flag.
                timer_CheckUNSLive.Enabled = true;

                UNSIsActive = false;
                CheckUNSLiveIsActiveInit = false;
                InformationIsUnavailableIsSended = false;
            }
            catch (System.Exception exception)
            {
                Log.Error("Exception in UNSAlertClass creation " + exception.Message);
                CheckUNSLiveIsActiveInit = false;
            }
        }
    }
}
