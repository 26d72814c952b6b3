/*
 * Holds only public settable string properties and no logic, so every value stays null until a
 * caller assigns it; the property names follow control-style prefixes such as lbl, txt, btn and
 * gb, and callers read or set them by these exact names.
 */
namespace PrivacyIconClientGui.Common
{
    public class KVMHotkeyModify
    {
        public string KVMHotkeyWinName { get; set; }
        public string lblKVMModifyInstructions { get; set; }
        public string lblCurrentShortcutCaption { get; set; }
        public string lblCurrentShortcutValue { get; set; }
        public string txtSelecttShortcutValue { get; set; }
        public string lblSelecttShortcutCaption { get; set; }
        public string btnApply { get; set; }
        public string btnCancel { get; set; }
        public string txtNotAllowed { get; set; }
        public string gbKVMHotKeyCaption { get; set; }
        public string txtKeyAlt { get; set; }
        public string txtKeyShift { get; set; }
        public string txtKeyCtrl { get; set; }
        public string txtCantUseHotkey { get; set; }
    }
}
