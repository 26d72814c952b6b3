/*
 * Holds fifteen captions for a dialog that changes a keyboard shortcut. They cover the window
 * title, instructions, the current and selected shortcut text, apply and cancel buttons, key names
 * for Alt, Shift, Ctrl and Escape, and two refusal messages. Each starts empty and is set by
 * callers before display.
 */
namespace PrivacyIconClientGui.Common
{
    /// <summary>
    /// StopSessionsHotkeyModify contains UI strings for the
    /// uncurtain hotkey modification dialog
    /// </summary>
    public class StopSessionsHotkeyModify
    {
        public string HotkeyWinName;
        public string lblKVMModifyInstructions;
        public string lblCurrentShortcutCaption;
        public string lblCurrentShortcutValue;
        public string txtSelecttShortcutValue;
        public string lblSelecttShortcutCaption;
        public string btnApply;
        public string btnCancel;
        public string txtNotAllowed;
        public string gbKVMHotKeyCaption;
        /// <summary>
        /// These key-name strings let a shortcut be displayed using the modifier names held here
        /// instead of fixed text.
        /// </summary>
        public string txtKeyAlt;
        public string txtKeyShift;
        public string txtKeyCtrl;
        public string txtKeyEscape;
        public string txtCantUseHotkey;

        /// <summary>
        /// Constructor StopSessionsHotkeyModify 
        /// </summary>
        public StopSessionsHotkeyModify()
        {
            HotkeyWinName = "";
            lblKVMModifyInstructions = "";
            lblCurrentShortcutCaption = "";
            lblCurrentShortcutValue = "";
            txtSelecttShortcutValue = "";
            lblSelecttShortcutCaption = "";
            btnApply = "";
            btnCancel = "";
            txtNotAllowed = "";
            gbKVMHotKeyCaption = "";
            txtKeyAlt = "";
            txtKeyShift = "";
            txtKeyCtrl = "";
            txtKeyEscape = "";
            txtCantUseHotkey = "";
        }
    }
}
