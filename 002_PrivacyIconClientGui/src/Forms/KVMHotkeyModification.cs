/*
 * Runs a modal dialog that captures a key combination from a read-only text box and swaps the
 * app's registered global shortcut for it. ShowDialog stores the caller's current shortcut, its
 * handler and a save callback, then clears any earlier choice so one instance can be shown again.
 * Each key press goes through SelectShortcut, which either keeps a valid combination and enables
 * Apply or clears it. Apply unregisters the handler, registers the new combination and, if that
 * succeeds, updates the caller's current shortcut in place and passes a new one to the save
 * callback.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PrivacyIconClientGui.Common;

namespace PrivacyIconClientGui.Forms
{
    /// <summary>
    /// Lets the user press a new keyboard shortcut. A shortcut needs Ctrl, Alt or Shift with one
    /// other key. Apply registers it in place of the current one; when the system refuses it the
    /// current shortcut is registered again and the dialog says so.
    /// </summary>
    public class KVMHotkeyModification : Form
    {
        public Label lblCurrentShortcutValue;
        private readonly TextBox txtSelecttShortcutValue;
        private readonly Button btnApply;
        private readonly GUIStrings guiStrings;
        /// <summary>
        /// The caller's own object, changed in place by a successful apply, so the caller sees the
        /// new keys without reading them back.
        /// </summary>
        private ImssHotKey.KeyInfo current;
        private ImssHotKey.KeyInfo selected;
        private ImssHotKey.MessageHandler onPressed;
        private Action<ImssHotKey.KeyInfo> onSave;

        public KVMHotkeyModification(ref DataInfo dataInfo, ref GUIStrings guiStrings)
        {
            this.guiStrings = guiStrings;
            StopSessionsHotkeyModify texts = guiStrings.stopSessionsHotkeyModify;
            Text = texts.HotkeyWinName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            var layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Padding = new Padding(12) };
            var instructions = new Label { Text = texts.lblKVMModifyInstructions, AutoSize = true, MaximumSize = new Size(360, 0), Margin = new Padding(0, 0, 0, 12) };
            layout.Controls.Add(instructions, 0, 0);
            layout.SetColumnSpan(instructions, 2);
            layout.Controls.Add(new Label { Text = texts.lblCurrentShortcutCaption, AutoSize = true }, 0, 1);
            lblCurrentShortcutValue = new Label { Name = "lblCurrentShortcutValue", AutoSize = true };
            layout.Controls.Add(lblCurrentShortcutValue, 1, 1);
            layout.Controls.Add(new Label { Text = texts.lblSelecttShortcutCaption, AutoSize = true }, 0, 2);
            // Read-only with shortcuts off, so the box never edits its text or runs its own Ctrl
            // shortcuts; pressed keys only reach the KeyDown handler.
            txtSelecttShortcutValue = new TextBox { Name = "txtSelecttShortcutValue", ReadOnly = true, Width = 200, ShortcutsEnabled = false };
            txtSelecttShortcutValue.KeyDown += txtSelecttShortcutValue_KeyDown;
            layout.Controls.Add(txtSelecttShortcutValue, 1, 2);
            // Right-to-left flow puts the first added button, Cancel, at the far right, with Apply
            // to its left.
            var buttons = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill, Margin = new Padding(0, 12, 0, 0) };
            var btnCancel = new Button { Text = texts.btnCancel, DialogResult = DialogResult.Cancel, AutoSize = true };
            // Stays disabled until SelectShortcut accepts a combination.
            btnApply = new Button { Name = "btnApply", Text = texts.btnApply, AutoSize = true, Enabled = false };
            btnApply.Click += btnApply_Click;
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnApply);
            layout.Controls.Add(buttons, 0, 3);
            layout.SetColumnSpan(buttons, 2);
            Controls.Add(layout);
            CancelButton = btnCancel;
        }

        /// <summary>
        /// Shows the dialog for the current shortcut; onPressed is what the shortcut runs and
        /// onSave keeps a shortcut that was registered.
        /// </summary>
        public DialogResult ShowDialog(ImssHotKey.KeyInfo current, ImssHotKey.MessageHandler onPressed, Action<ImssHotKey.KeyInfo> onSave)
        {
            this.current = current;
            this.onPressed = onPressed;
            this.onSave = onSave;
            // Clearing these on each show keeps a choice from an earlier showing of the same
            // instance from being applied.
            selected = null;
            txtSelecttShortcutValue.Text = "";
            btnApply.Enabled = false;
            ActiveControl = txtSelecttShortcutValue;
            return ShowDialog();
        }

        /// <summary>
        /// Takes the pressed keys as the new shortcut, or shows that they are not allowed.
        /// </summary>
        public void SelectShortcut(Keys keyData)
        {
            // The KeyCode mask drops the modifier bits: Ctrl+Shift+K gives key K, and the checks
            // below turn the removed bits into ModControl and ModShift.
            Keys key = keyData & Keys.KeyCode;
            var modifiers = ImssHotKey.KeyModifiers.None;
            if ((keyData & Keys.Alt) != 0) modifiers |= ImssHotKey.KeyModifiers.ModAlt;
            if ((keyData & Keys.Control) != 0) modifiers |= ImssHotKey.KeyModifiers.ModControl;
            if ((keyData & Keys.Shift) != 0) modifiers |= ImssHotKey.KeyModifiers.ModShift;
            // Holding only a modifier still raises KeyDown, e.g. Ctrl alone arrives as ControlKey
            // with the Control bit, so it is rejected here; Menu is the Alt key.
            bool modifierOnly = key == Keys.ShiftKey || key == Keys.ControlKey || key == Keys.Menu || key == Keys.None;
            if (modifiers == ImssHotKey.KeyModifiers.None || modifierOnly)
            {
                selected = null;
                txtSelecttShortcutValue.Text = guiStrings.stopSessionsHotkeyModify.txtNotAllowed;
            }
            else
            {
                selected = new ImssHotKey.KeyInfo(key, modifiers);
                GUIStrings strings = guiStrings;
                txtSelecttShortcutValue.Text = ImssHotKey.HotKeyToString(selected, ref strings);
            }
            btnApply.Enabled = selected != null;
        }

        private void txtSelecttShortcutValue_KeyDown(object sender, KeyEventArgs e)
        {
            // A rejected press clears the selection and disables Apply.
            SelectShortcut(e.KeyData);
            // Keeps the key's character from reaching the text box.
            e.SuppressKeyPress = true;
        }

        /// <summary>
        /// Registers the selected shortcut; true when the system took it.
        /// </summary>
        public bool ApplySelectedShortcut()
        {
            if (selected == null)
            {
                return false;
            }
            // The old combination is released before the new one is registered.
            ImssHotKey.UnregisterMainFormHotKey(onPressed);
            if (!ImssHotKey.RegisterMainFormHotKey(selected, onPressed))
            {
                // Registers the previous shortcut again, so the handler is not left without any
                // shortcut when the new combination is refused.
                ImssHotKey.RegisterMainFormHotKey(current, onPressed);
                MessageManager.ShowErrorMessage(this, guiStrings.stopSessionsHotkeyModify.txtCantUseHotkey);
                return false;
            }
            current.KeyModifiers = selected.KeyModifiers;
            current.HotKey = selected.HotKey;
            // The callback gets a new KeyInfo built from the selection rather than the selection
            // itself.
            onSave(new ImssHotKey.KeyInfo(selected));
            GUIStrings strings = guiStrings;
            lblCurrentShortcutValue.Text = ImssHotKey.HotKeyToString(current, ref strings);
            return true;
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            if (ApplySelectedShortcut())
            {
                // Setting DialogResult closes the modal dialog with OK; on failure it stays open
                // so another combination can be tried.
                DialogResult = DialogResult.OK;
            }
        }
    }
}
