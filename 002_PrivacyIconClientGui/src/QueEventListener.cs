/*
 * Drains a queue of notification texts onto the main form's tray icon, showing one balloon at a
 * time. Some messages switch the icon into or out of its error state. After each item the loop
 * waits on a shared static handle and then pauses two seconds before taking the next one.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace PrivacyIconClientGui
{
    class QueEventListener
    {
        private QueueWithEvent<Definition.NotificationBalloonData> m_queue;
        private MainForm m_mainForm;

        public QueEventListener(QueueWithEvent<Definition.NotificationBalloonData> queue, MainForm mainForm)
        {
            m_queue = queue;
            m_mainForm = mainForm;
        }
        
        public void queUnempty()
        {
            while (m_queue.Count() > 0)
            {
                Definition.NotificationBalloonData notification = m_queue.Dequeue();

                int balloonTimeout = 9000;

                m_mainForm.m_trayIcon.Visible = true;
                m_mainForm.m_trayIcon.BalloonTipIcon = ToolTipIcon.Info;

                // Matched by exact string equality against resource messages; any other text
                // leaves the icon and error state unchanged.
                if (notification.data == Properties.Resources.UNS_CONNECTION_FAILURE_EVENT_MESSAGE)
                {
                    m_mainForm.m_trayIcon.Icon = Properties.Resources.ERROR_NOTIFICATOR;
                    m_mainForm.m_trayIcon.BalloonTipIcon = ToolTipIcon.Error;
                    m_mainForm.setErrorNotificator(true);
                }
                if (notification.data == Properties.Resources.RENEW_UNS_CONNECTION_TO_SERVER_EVENT_MESSAGE)
                {
                    m_mainForm.set.NotificationState = false;
                    m_mainForm.m_trayIcon.Icon = Properties.Resources.AMT; 
                    m_mainForm.setErrorNotificator(false);
                }
                
                m_mainForm.m_trayIcon.BalloonTipText = Properties.Resources.CLICK_FOR_MORE_DETAILS;
                m_mainForm.m_trayIcon.BalloonTipTitle = notification.title;

                if(m_mainForm.set.ShowNotifications)
                {
                    m_mainForm.m_trayIcon.ShowBalloonTip(balloonTimeout);                    
                }

                // This wait runs even when balloons are hidden, so the calling thread blocks until
                // the handle is signaled. As a manual-reset handle, it then stays signaled until
                // Reset is called.
                balloonWasShown.WaitOne();
                System.Threading.Thread.Sleep(new TimeSpan(0, 0, 2));
            }
        }

        public static EventWaitHandle balloonWasShown = new EventWaitHandle(false, EventResetMode.ManualReset);

        /// <summary>
        /// After this call queUnempty would dereference null fields, so it must not run again on
        /// this instance.
        /// </summary>
        public void Detach()
        {
            m_queue = null;
            m_mainForm = null;
        }
    }
}
