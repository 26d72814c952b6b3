/*
 * Decides how each event is shown to the user. A static table maps every event type to NOSHOW,
 * NORMAL or FOREVER, and ShowNotification turns NORMAL and FOREVER into a toast through
 * ToastNotificationManager, with FOREVER asking for the long duration. Nothing is shown when the
 * toast manager reports no support. A separate repeat path works on the tray NotifyIcon: while the
 * forever flag is set, the timer re-shows the balloon every 20 seconds. BalloonTipClosed tells a
 * close caused by that re-show apart from any other close, which stops the timer. The table, timer
 * and flags are static and shared by all instances.
 */
using PrivacyIconClientGui.Properties;
using System;
using System.Collections.Generic;
using System.Timers;
using System.Windows.Forms;
using Timer = System.Timers.Timer;

namespace PrivacyIconClientGui.Common
{
    class NotificationBalloon
    {
        /// <summary>
        /// Needs an entry for every EEventType. A missing key makes the lookup in
        /// ShowNotificationToast throw KeyNotFoundException, which that method catches and logs, so
        /// the event shows nothing.
        /// </summary>
        private static Dictionary<Definitions.EEventType, BalloonPriority> EventBalloonPriority;
        public static EventData ShowingEventData;
        readonly NotifyIcon notifyIcon;
        /// <summary>
        /// Marked volatile because System.Timers.Timer raises Elapsed on thread-pool threads, while
        /// BalloonTipClosed reads and stops the timer from whichever thread calls it.
        /// </summary>
        private static volatile Timer timer_BalloonForever_;
        /// <summary>
        /// Used both as the timer interval and as the timeout handed to each re-shown balloon.
        /// </summary>
        private const int BalloonForeverTimeout = 20000; //20 seconds
        private const int BalloonNormalTimeout = 10000; //10 seconds
        /// <summary>
        /// timer_BalloonForever_Tick re-shows the balloon only while this is true; BalloonTipClosed
        /// clears it together with stopping the timer.
        /// </summary>
        private static bool bShowBalloonForever = false;
        /// <summary>
        /// Marks that the next BalloonTipClosed follows a timer re-show, so that one close is
        /// skipped instead of ending the repetition.
        /// </summary>
        private static bool bTimerBalloonForeverTicked = false;

        enum BalloonPriority
        {
            NOSHOW,
            NORMAL,
            FOREVER,
        };

        /// <summary>
        /// Creates a new shared timer whose Elapsed handler is bound to this instance, so ticks
        /// re-show this instance's NotifyIcon. A later instance replaces both the timer and the
        /// table for everyone. The timer is configured to repeat but is not started here.
        /// </summary>
        public NotificationBalloon(ref NotifyIcon notify)
        {
            Log.Verbose("NotificationBalloon constructor");
            notifyIcon = notify;

            timer_BalloonForever_ = new Timer();
            timer_BalloonForever_.Elapsed += new ElapsedEventHandler(timer_BalloonForever_Tick);
            timer_BalloonForever_.Interval = BalloonForeverTimeout;
            timer_BalloonForever_.AutoReset = true;

            InitEventBalloonPriority();
        }

        static void InitEventBalloonPriority()
        {
            // Enum.GetValues returns one element per declared member, so the comparison below
            // catches an event type added to the enum without a row here.
            int ActualSize = Enum.GetValues(typeof(Definitions.EEventType)).Length ;
            // The collection initializer calls Add for each row, so a duplicated key would throw
            // ArgumentException out of the constructor.
            EventBalloonPriority = new Dictionary<Definitions.EEventType, BalloonPriority>{
              {Definitions.EEventType.PROVISIONED, BalloonPriority .NORMAL},
              {Definitions.EEventType.UNPROVISIONED, BalloonPriority .NORMAL},
              {Definitions.EEventType.CONTROL_MODE_CHANGED, BalloonPriority .NOSHOW},
              {Definitions.EEventType.SOL_STARTED, BalloonPriority .NORMAL},
              {Definitions.EEventType.SOL_FINISHED, BalloonPriority .NORMAL},
              {Definitions.EEventType.IDER_STARTED, BalloonPriority .NORMAL},
              {Definitions.EEventType.IDER_FINISHED, BalloonPriority .NORMAL},
              {Definitions.EEventType.SD_STARTED, BalloonPriority .NOSHOW},
              {Definitions.EEventType.SD_FINISHED, BalloonPriority .NOSHOW},
              {Definitions.EEventType.REMOTE_REBOOT, BalloonPriority .NOSHOW},
              {Definitions.EEventType.AMT_ENABLE, BalloonPriority .NORMAL},
              {Definitions.EEventType.AMT_DISABLE, BalloonPriority .NORMAL},
              {Definitions.EEventType.KVM_SESSION_STARTED, BalloonPriority .FOREVER},
              {Definitions.EEventType.KVM_SESSION_FINISHED, BalloonPriority .FOREVER},
              {Definitions.EEventType.KVM_CLOSE_CONTENT_MSG, BalloonPriority .NOSHOW},
              {Definitions.EEventType.KVM_ENABLED, BalloonPriority .NOSHOW},
              {Definitions.EEventType.KVM_DISABLED, BalloonPriority .NOSHOW},
              {Definitions.EEventType.KVM_SESSION_INITIATE_REQ, BalloonPriority .FOREVER},
              {Definitions.EEventType.KVM_SCREEN_SETTING_UPDATE, BalloonPriority .NOSHOW},
              {Definitions.EEventType.COMMON_SERVICES_ENABLED, BalloonPriority .NOSHOW},
              {Definitions.EEventType.COMMON_SERVICES_DISABLED, BalloonPriority .NOSHOW},
              {Definitions.EEventType.CIRA_CONNECTED, BalloonPriority .NOSHOW},
              {Definitions.EEventType.CIRA_DISCONNECTED, BalloonPriority .NOSHOW},
              {Definitions.EEventType.NETWORK_CHANGED, BalloonPriority.NOSHOW},
              {Definitions.EEventType.POWER_POLICY_CHANGED, BalloonPriority.NOSHOW},
              {Definitions.EEventType.KVM_FW_TOOK_CONTROL, BalloonPriority.NOSHOW},
              {Definitions.EEventType.KVM_FW_TAKE_CONTROL_TIMEOUT, BalloonPriority.NOSHOW},
              {Definitions.EEventType.KVM_SECURIY_IO_CONFIG_CHANGED, BalloonPriority.NOSHOW},
              {Definitions.EEventType.SUBSCRIPTION_LOST, BalloonPriority.NOSHOW},
              {Definitions.EEventType.LMS_IS_STOPPED, BalloonPriority.NOSHOW},
              {Definitions.EEventType.INFORMATION_UNAVAILABLE, BalloonPriority.NOSHOW},
              {Definitions.EEventType.INFORMATION_AVAILABLE, BalloonPriority.NOSHOW},
              {Definitions.EEventType.LMS_RESUMED, BalloonPriority.NOSHOW},
              {Definitions.EEventType.HECI_ENABLED, BalloonPriority.NOSHOW},
              {Definitions.EEventType.HECI_DISABLED, BalloonPriority.NOSHOW},
              {Definitions.EEventType.USER_CONSENT_GRANTED, BalloonPriority.NORMAL},
              {Definitions.EEventType.USER_CONSENT_TIMEOUT_FINISHED, BalloonPriority.NORMAL},
              {Definitions.EEventType.USER_CONSENT_REQUESTED, BalloonPriority.NORMAL},
              {Definitions.EEventType.USER_CONSENT_TIMEOUT_STARTED, BalloonPriority.NOSHOW},
              {Definitions.EEventType.WLAN_PREFERENCE_HOST, BalloonPriority.NOSHOW},
              {Definitions.EEventType.WLAN_PREFERENCE_ME, BalloonPriority.NORMAL},
              {Definitions.EEventType.WLAN_CONTROL_HOST, BalloonPriority.NOSHOW},
              {Definitions.EEventType.WLAN_CONTROL_ME, BalloonPriority.NOSHOW},
              {Definitions.EEventType.EVENT_PARTIAL_FWU_BEGIN, BalloonPriority.NOSHOW},
              {Definitions.EEventType.EVENT_PARTIAL_FWU_END_SUCCESS_WLAN, BalloonPriority.NOSHOW},
              {Definitions.EEventType.EVENT_PARTIAL_FWU_END_SUCCESS_LANG, BalloonPriority.NOSHOW},
              {Definitions.EEventType.EVENT_PARTIAL_FWU_END_FAILURE_WLAN, BalloonPriority.NORMAL},
              {Definitions.EEventType.EVENT_PARTIAL_FWU_END_FAILURE_LANG, BalloonPriority.NORMAL},
              {Definitions.EEventType.EVENT_PARTIAL_FWU_MISSING_IMAGE_WLAN, BalloonPriority.NORMAL},
              {Definitions.EEventType.EVENT_PARTIAL_FWU_MISSING_IMAGE_LANG, BalloonPriority.NORMAL},
              {Definitions.EEventType.EVENT_PROVISIONED_REBOOT_REQUIRED, BalloonPriority.FOREVER},
              {Definitions.EEventType.EVENT_PARTIAL_FWU_WLAN_MEASURED_BOOT, BalloonPriority.NOSHOW},
            };

            // A mismatch is only logged. Construction still succeeds, and unmapped event types
            // fail later, at lookup time.
            if (EventBalloonPriority.Count != ActualSize)
            {
               Log.Error("Verify correlation between EventBalloonPriority and Definitions.EEventType !!");
            }
        }

        static Queue<BalloonPriority> BalloonPrioritiesToShow = new Queue<BalloonPriority>();

        /// <summary>
        /// Toast is the only delivery path here. When it is unsupported, the event is logged and
        /// dropped with no fallback to the tray balloon.
        /// </summary>
        public void ShowNotification(EventData ev, string BalloonTipText) {
            Log.Verbose("ShowNotification");
            if (ToastNotificationManager.ToastSupported)
            {
                ShowNotificationToast(ev, BalloonTipText);
            }
            else 
            {
                Log.Verbose("ToastNotification is not supported. Failed to show notification.");
                return;
            }

        }

        public void ShowNotificationToast(EventData ev, string BalloonTipText)
        {
            try
            {
                Log.Verbose("ShowNotificationToast");

                BalloonPriority balloonPriority = EventBalloonPriority[ev.EventType];

                if (balloonPriority == BalloonPriority.NOSHOW)
                {
                    return;
                }

                // FOREVER passes true for the long duration and NORMAL passes false; the event
                // type travels as its integer value.
                if (balloonPriority == BalloonPriority.FOREVER)
                {
                    ToastNotificationManager.ShowToastNotification(Resources.EVENTS_MAIN_TITLE, BalloonTipText, true, (int)ev.EventType);
                }
                else
                {
                    ToastNotificationManager.ShowToastNotification(Resources.EVENTS_MAIN_TITLE, BalloonTipText, false, (int)ev.EventType);
                }

                return;
            }
            catch (Exception ex)
            {
                // Every failure is logged and swallowed here, including exceptions from the
                // reflective call in ToastNotificationManager.ShowToastNotification, which has no
                // catch of its own. A notification problem therefore never reaches the caller.
                Log.Exception("ShowNotificationToast", ex);
            }
        }



        /// <summary>
        /// Ticks do nothing unless the forever flag is set. Otherwise the ticked flag is set before
        /// ShowBalloonTip, so the next BalloonTipClosed call is treated as part of this re-show and
        /// skipped.
        /// </summary>
        public void timer_BalloonForever_Tick(object sender, EventArgs e)
        {
            Log.Verbose("timer_BalloonForever_Tick_");
            if (!bShowBalloonForever)
            {
                return;
            }
            bTimerBalloonForeverTicked = true;
            notifyIcon.ShowBalloonTip(BalloonForeverTimeout);
            Log.Verbose("timer_BalloonForever_Tick_  ShowBalloonTip");
        }

        /// <summary>
        /// Order matters here. A pending tick flag is consumed first and returns early, so a single
        /// close after a re-show leaves the timer running. Any other close stops the timer, clears
        /// the forever flag and drops the oldest queued priority if there is one. Example: a tick
        /// at 20 seconds sets the flag and re-shows; the next close only clears the flag; a later
        /// close stops the repetition.
        /// </summary>
        public static void BalloonTipClosed()
        {
            //Called by System.Windows.Forms.NotifyIcon BalloonTipClosed
            Log.Verbose("BalloonTipClosed");
            if (bTimerBalloonForeverTicked)         //The timer was response to this event
            {
                bTimerBalloonForeverTicked = false;
                return;
            }

            if (bShowBalloonForever)
            {
                timer_BalloonForever_.Stop();
                timer_BalloonForever_.Enabled = false;
                bShowBalloonForever = false;
                Log.Verbose("timer_BalloonForever_.Stop()");
            }

            if (BalloonPrioritiesToShow.Count > 0)
            {
                BalloonPrioritiesToShow.Dequeue();
            }
        }

        public static void BalloonTipShown()
        {
            Log.Verbose("BalloonTipShown");
        }
    }
}
