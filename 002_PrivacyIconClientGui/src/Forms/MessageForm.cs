/*
 * Builds a modal message dialog in code: the system icon for the message kind and the text on top,
 * and a row of buttons spanning both columns below. The MessageBoxButtons value picks which of the
 * four given button texts appear. Each button carries its DialogResult, so ShowDialog returns the
 * one pressed. AddButtons also sets the Enter and Escape buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrivacyIconClientGui.Forms
{
    /// <summary>
    /// The program's message box: an icon for the kind of message, the text, and the buttons of
    /// the MessageBoxButtons value with the texts given.
    /// </summary>
    public class MessageForm : Form
    {
        public enum MessageType
        {
            INFO,
            WARNING,
            ERROR,
            QUESTION
        }

        public MessageForm(string message, string caption, MessageType msgtype, MessageBoxButtons buttons, bool rightToLeft,
                           string strYes, string strNo, string strCancel, string strOK)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            // AutoSize with GrowAndShrink fits the window to its table, so no size is set
            // anywhere.
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            RightToLeft = rightToLeft ? RightToLeft.Yes : RightToLeft.No;
            RightToLeftLayout = rightToLeft;

            var layout = new TableLayoutPanel { ColumnCount = 2, RowCount = 2, AutoSize = true, Padding = new Padding(12) };
            var icon = new PictureBox { Image = IconOf(msgtype).ToBitmap(), SizeMode = PictureBoxSizeMode.AutoSize, Margin = new Padding(0, 0, 12, 0) };
            // A maximum of 420 by 0 caps only the width, so long text wraps and the label grows
            // downward.
            var text = new Label { Text = message, AutoSize = true, MaximumSize = new Size(420, 0), Margin = new Padding(0, 8, 0, 12) };
            // The row fills from its right edge, so in a left-to-right window the buttons added
            // Cancel, No, Yes read Yes, No, Cancel.
            var buttonRow = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
            layout.Controls.Add(icon, 0, 0);
            layout.Controls.Add(text, 1, 0);
            layout.Controls.Add(buttonRow, 0, 1);
            layout.SetColumnSpan(buttonRow, 2);
            Controls.Add(layout);

            switch (buttons)
            {
                case MessageBoxButtons.YesNoCancel:
                    AddButtons(buttonRow, Tuple.Create(strCancel, DialogResult.Cancel), Tuple.Create(strNo, DialogResult.No), Tuple.Create(strYes, DialogResult.Yes));
                    break;
                case MessageBoxButtons.YesNo:
                    AddButtons(buttonRow, Tuple.Create(strNo, DialogResult.No), Tuple.Create(strYes, DialogResult.Yes));
                    break;
                case MessageBoxButtons.OKCancel:
                    AddButtons(buttonRow, Tuple.Create(strCancel, DialogResult.Cancel), Tuple.Create(strOK, DialogResult.OK));
                    break;
                // Any other value, such as AbortRetryIgnore, gets the single OK button.
                default:
                    AddButtons(buttonRow, Tuple.Create(strOK, DialogResult.OK));
                    break;
            }
        }

        private void AddButtons(FlowLayoutPanel row, params Tuple<string, DialogResult>[] buttons)
        {
            foreach (var b in buttons)
            {
                var button = new Button { Name = b.Item2.ToString(), Text = b.Item1, DialogResult = b.Item2, AutoSize = true, MinimumSize = new Size(80, 0) };
                row.Controls.Add(button);
                // Each Cancel or No button replaces the last one as the Escape button, so with
                // YesNoCancel, No ends up there. A lone button is both the Escape and the Enter
                // button.
                if (b.Item2 == DialogResult.Cancel || b.Item2 == DialogResult.No || buttons.Length == 1)
                {
                    CancelButton = button;
                }
                // This is set on every pass, so the last button added, Yes or OK, becomes the
                // Enter button.
                AcceptButton = button;
            }
        }

        private static Icon IconOf(MessageType type)
        {
            switch (type)
            {
                case MessageType.WARNING: return SystemIcons.Warning;
                case MessageType.ERROR: return SystemIcons.Error;
                case MessageType.QUESTION: return SystemIcons.Question;
                // INFO, and any value outside the enum, shows the information icon.
                default: return SystemIcons.Information;
            }
        }
    }
}
