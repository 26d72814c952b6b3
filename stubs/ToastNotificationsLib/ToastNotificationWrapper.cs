// Stand-in for the maker's toast notification library, which the program loads from its own
// folder: a toast is a small window in the corner of the screen with the title and the message.
// A click on it calls the activated callback, its time running out the dismissed one; both get
// the event type as the sender.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ToastNotificationsLib
{
    public class ToastNotificationWrapper
    {
        private Delegate activated;
        private Delegate dismissed;
        private Delegate failed;

        public void SetCallbacks(Delegate activatedCallback, Delegate dismissedCallback, Delegate failedCallback)
        {
            activated = activatedCallback;
            dismissed = dismissedCallback;
            failed = failedCallback;
        }

        public void ShowNotification(string title, string msg, bool longDuration, int eventType)
        {
            try
            {
                var toast = new ToastWindow(title, msg, longDuration ? 25000 : 7000);
                toast.Clicked += () => activated?.DynamicInvoke(eventType, EventArgs.Empty);
                toast.TimedOut += () => dismissed?.DynamicInvoke(eventType, EventArgs.Empty);
                toast.Show();
            }
            catch (Exception)
            {
                failed?.DynamicInvoke(eventType, EventArgs.Empty);
            }
        }
    }

    public class ToastWindow : Form
    {
        public event Action Clicked;
        public event Action TimedOut;
        private readonly Timer timer = new Timer();

        public ToastWindow(string title, string message, int milliseconds)
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            Text = title;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            var text = new Label { Text = message, AutoSize = true, MaximumSize = new Size(320, 0), Padding = new Padding(10) };
            text.Click += (s, e) => { Clicked?.Invoke(); Close(); };
            Controls.Add(text);
            timer.Interval = milliseconds;
            timer.Tick += (s, e) => { timer.Stop(); TimedOut?.Invoke(); Close(); };
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            Location = new Point(area.Right - Width - 10, area.Bottom - Height - 10);
            timer.Start();
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            Clicked?.Invoke();
            Close();
        }
    }
}
