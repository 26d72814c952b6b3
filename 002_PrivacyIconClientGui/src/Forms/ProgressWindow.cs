using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PrivacyIconClientGui.Common;

namespace PrivacyIconClientGui.Forms
{
    /// <summary>
    /// A small modal window with a message and a moving bar, shown while its work runs on a
    /// background worker; it closes itself when the work ends. The work's exception, if any, is
    /// logged.
    /// </summary>
    public class ProgressWindow : Form
    {
        public delegate void WorkDelegate(BackgroundWorker worker, DoWorkEventArgs e, object[] args);

        private readonly BackgroundWorker worker = new BackgroundWorker();

        /// <param name="speed">the bar's animation speed, in milliseconds</param>
        public ProgressWindow(WorkDelegate work, object[] args, string title, string message, int speed, bool rightToLeftLayout)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            RightToLeftLayout = rightToLeftLayout;
            RightToLeft = rightToLeftLayout ? RightToLeft.Yes : RightToLeft.No;

            var layout = new TableLayoutPanel { ColumnCount = 1, RowCount = 2, AutoSize = true, Padding = new Padding(16) };
            layout.Controls.Add(new Label { Text = message, AutoSize = true, Margin = new Padding(0, 0, 0, 12) }, 0, 0);
            layout.Controls.Add(new ProgressBar { Style = ProgressBarStyle.Marquee, MarqueeAnimationSpeed = speed, Width = 320 }, 0, 1);
            Controls.Add(layout);

            worker.DoWork += (sender, e) => work(worker, e, args);
            worker.RunWorkerCompleted += (sender, e) =>
            {
                if (e.Error != null)
                {
                    Log.Exception("ProgressWindow " + message, e.Error);
                }
                Close();
            };
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            worker.RunWorkerAsync();
        }
    }
}
