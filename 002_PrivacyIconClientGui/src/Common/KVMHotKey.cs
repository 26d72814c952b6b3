/*
 * Registers and unregisters one system-wide hot key for a window handle through user32, and builds
 * a readable label for a modifier and key pair. The constructor stores the handle in a static
 * field, so it must run before the static register and unregister calls use it. Both calls share
 * one fixed id, so unregistering targets the key that was registered. A failed call is logged with
 * the Win32 error code and returned as false.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using PrivacyIconClientGui.Properties;

namespace PrivacyIconClientGui.Common
{
    public class KVMHotKey
    {
        /// <summary>
        /// Message value a window receives when the registered hot key is pressed.
        /// </summary>
        public const int WM_HOTKEY = 0x0312;

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool RegisterHotKey(IntPtr hWnd, int id, KeyModifiers Modifiers, Keys vk);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        [DllImport("Kernel32.dll", SetLastError = true)]
        public static extern uint GetLastError();

        [Flags]
        public enum KeyModifiers
        {
            None = 0,
            MOD_ALT = 0x0001,
            MOD_CONTROL = 0x0002,
            MOD_SHIFT = 0x0004,
            MOD_WIN = 0x0008
        }

        /// <summary>
        /// One fixed id, used by both register and unregister.
        /// </summary>
        const int HOTKEY_ID = 280164;

        public const KeyModifiers DefaultHotKeyModifiers = KeyModifiers.MOD_SHIFT;
        public const Keys DefaultHotKey = Keys.Escape;
        /// <summary>
        /// The union of the four flags: 0x1|0x2|0x4|0x8 = 15.
        /// </summary>
        public const int MaxHotKeyModifiers = (int)(KeyModifiers.MOD_ALT | KeyModifiers.MOD_CONTROL | KeyModifiers.MOD_SHIFT | KeyModifiers.MOD_WIN);
        public const int MaxHotKey = 254;

        /// <summary>
        /// Static, so the handle from the most recently constructed instance is the one every
        /// static call uses.
        /// </summary>
        static IntPtr MainFormHandle;
        public KVMHotKey(IntPtr Handle)
        {
            MainFormHandle = Handle;
        }

        public static bool RegisterMainFormHotKey(KeyModifiers Modifiers, Keys vk)
        {
                bool sts = RegisterHotKey(MainFormHandle, HOTKEY_ID, Modifiers, vk);
                if (!sts)
                {
                    // The log line names the error code and the combination that was tried.
                    Log.Warning("MainForm::RegisterHotKey failed err=" + GetLastError() + " <" + Modifiers + "+" + vk + ">");
                }
                return sts;
        }

        public static bool UnregisterMainFormHotKey()
        {
                bool sts = UnregisterHotKey(MainFormHandle, HOTKEY_ID);
                if (!sts)
                {
                    Log.Warning("MainForm::UnregisterHotKey failed err=" + GetLastError());
                }
                return sts;
        }

        /// <summary>
        /// Modifier names come only from _guiStrings; if it or stopSessionsHotkeyModify is null,
        /// the modifiers are dropped and only the key name is returned. MOD_WIN never appears in
        /// the label. For example, MOD_CONTROL|MOD_SHIFT with D5 gives txtKeyCtrl, "+",
        /// txtKeyShift, "+5".
        /// </summary>
        public static string HotKeyToString(KeyModifiers Modifiers, Keys hotKey, ref GUIStrings _guiStrings)
        {
            string temp = "";
            if (_guiStrings != null && _guiStrings.stopSessionsHotkeyModify != null)
            {
                if ((Modifiers & KeyModifiers.MOD_ALT) != 0)
                {
                    temp = (string)_guiStrings.stopSessionsHotkeyModify.txtKeyAlt;
                }
                if ((Modifiers & KeyModifiers.MOD_CONTROL) != 0)
                {
                    // "+" is added only between parts, so the label never starts with a separator.
                    if (temp != "")
                    {
                        temp += "+";
                    }
                    temp += (string)_guiStrings.stopSessionsHotkeyModify.txtKeyCtrl;
                }
                if ((Modifiers & KeyModifiers.MOD_SHIFT) != 0)
                {
                    if (temp != "")
                    {
                        temp += "+";
                    }
                    temp += (string)_guiStrings.stopSessionsHotkeyModify.txtKeyShift;
                }
            }
            string ret = temp;

            // A zero key leaves only the modifier text, so MOD_ALT alone gives just the Alt name.
            if (hotKey != 0)
            {
                if (ret != "")
                {
                    ret += "+";
                }
                string hotKeyStr;
                switch (hotKey)
                {
                    // Digit keys are shown as bare digits.
                    case Keys.D0: hotKeyStr = "0"; break;
                    case Keys.D1: hotKeyStr = "1"; break;
                    case Keys.D2: hotKeyStr = "2"; break;
                    case Keys.D3: hotKeyStr = "3"; break;
                    case Keys.D4: hotKeyStr = "4"; break;
                    case Keys.D5: hotKeyStr = "5"; break;
                    case Keys.D6: hotKeyStr = "6"; break;
                    case Keys.D7: hotKeyStr = "7"; break;
                    case Keys.D8: hotKeyStr = "8"; break;
                    case Keys.D9: hotKeyStr = "9"; break;
                    case Keys.Escape: hotKeyStr = Resources.KEY_ESCAPE; break;
                    // Any other key uses its enum name, so Keys.F5 shows as "F5".
                    default: hotKeyStr = hotKey.ToString(); break;
                }
                ret += hotKeyStr;
            }

            return ret;
        }
    }
}
