using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PrivacyIconClientGui.Common
{
    /**
     * Class   : ImssHotKey
     * Summary : Class to manage HotKey for sending to PrivacyIconClientGui NEW etc in the MainForm
     **/
    public class ImssHotKey
    {
        /***********************
         *  typedefs
         * ***/

        public delegate void MessageHandler();

        /// <summary>
        /// Values are the Win32 RegisterHotKey MOD_ flags, passed straight through the P/Invoke, so
        /// they must not be renumbered.
        /// </summary>
        [Flags]
        public enum KeyModifiers
        {
            None = 0,
            ModAlt = 0x0001,
            ModControl = 0x0002,
            ModShift = 0x0004,
            ModWin = 0x0008,
        }

        public class KeyInfo
        {
            public KeyModifiers KeyModifiers;
            public Keys HotKey;

            public KeyInfo()
            {
                HotKey = Keys.None;
                KeyModifiers = KeyModifiers.None;
            }

            public KeyInfo(Keys key, KeyModifiers mod)
            {
                HotKey = key;
                KeyModifiers = mod;
            }

            public KeyInfo(KeyInfo other)
            {
                HotKey = other.HotKey;
                KeyModifiers = other.KeyModifiers;
            }


            /// <summary>
            /// This hides object.ToString rather than overriding it, so only calls through a
            /// KeyInfo-typed reference use this text.
            /// </summary>
            public string ToString()
            {
                return string.Format("keyModifiers=0x {0} hotKey={1}", KeyModifiers.ToString("X"), HotKey);
            }
        }


        /***********************
         *  constants
         * ***/

        /// <summary>
        /// 	The HotKey value for Stop sessions
        /// </summary>
        public const KeyModifiers CiraCilaDefaultHotKeyModifiers = KeyModifiers.ModAlt | KeyModifiers.ModControl;
        public const Keys CiraCilaDefaultHotkey = Keys.F12;

        /// <summary>
        /// 	Max power of Modifiers
        /// </summary>
        public const KeyModifiers MaxHotKeyModifiers = KeyModifiers.ModAlt | KeyModifiers.ModControl | KeyModifiers.ModShift | KeyModifiers.ModWin;
        public const Keys MaxHotKey = Keys.OemClear;

        // default KVM stop hotkey
        public const KeyModifiers KvmDefaultHotKeyModifiers = KeyModifiers.ModShift;
        public const Keys KvmDefaultHotKey = Keys.Escape;

        /// <summary>
        /// 	Hot Key Windows Message
        /// </summary>
        public const int WmHotkey = 0x0312;

        /// <summary>
        /// 	Win32 API function used here
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool RegisterHotKey(IntPtr hWnd, int id, KeyModifiers modifiers, Keys vk);

        /// <summary>
        /// 	Win32 API function used here
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        /// <summary>
        /// 	Win32 API function used here
        /// </summary>
        [DllImport("Kernel32.dll", SetLastError = true)]
        public static extern uint GetLastError();

        /***********************/

        // Dictionary per tutte le sessioni gestite
        //              Key = HotKeyId
        //              value = MessageHandler to be called

        private static Dictionary<int, MessageHandler> _hotKeyHandlers = new Dictionary<int, MessageHandler>();


        static private IntPtr _mainFormHandle;


        /// <summary>
        /// The handle and the handler table are static, so a second instance overwrites the handle
        /// and its Add calls throw on the duplicate ids.
        /// </summary>
        public ImssHotKey(IntPtr handle)
        {

            _mainFormHandle = handle;

            //  identifica le HotKey fisse con un handle nullo per sapere se sono gia impegnate oppure no
            //  le due HotKey fisse sono a 280164 e a 280165
            _hotKeyHandlers.Add(280164, null);  // Show MainForm
            _hotKeyHandlers.Add(280165, null);  // Stop Sessions
        }


        /// <summary>
        /// 	Registers a system hot key on the main form and assigns it to the first free hot key id
        /// </summary>
        /// <param name="keyInfo">The key and modifiers to register.</param>
        /// <param name="msgHandler">The handler called when the hot key is pressed.</param>
        public static bool RegisterMainFormHotKey(KeyInfo keyInfo, MessageHandler msgHandler)
        {

            // Only the name of the handler is used, for logging; a null handler would throw here.
            string methodName = msgHandler.ToString();
            if (msgHandler.Method != null)
            {
                methodName = msgHandler.Method.Name;
            }
            Log.Verbose(String.Format("Register MessageHandler = {0}", methodName));

            // cerca nel dictionary un elemento con un MessageHandler a null e poi ci associa lo handler
            foreach (int hotKeyId in _hotKeyHandlers.Keys) {
                if (_hotKeyHandlers[hotKeyId] == null) {
                    // The handler is stored before the system call so the slot is claimed, and
                    // reset to null if the call fails.
                    _hotKeyHandlers[hotKeyId] = msgHandler;
                    // Fails when another application, or this one, already owns the same key
                    // combination; the id is then left free.
                    if (!RegisterHotKey(_mainFormHandle, hotKeyId, keyInfo.KeyModifiers, keyInfo.HotKey))
                    {
                        //la registrazione nel sistema ha errore e mette il MessageHandler a null
                        _hotKeyHandlers[hotKeyId] = null;
                        // GetLastError is read after Log.Warning builds its string, so other calls
                        // may run in between; the code logged may not be the one RegisterHotKey
                        // set.
                        Log.Warning("MainForm::RegisterHotKey failed err=" + GetLastError() + " <" + keyInfo.ToString() + ">");
                        return false;
                    }
                    Log.Verbose(String.Format("Registered Id= {0} MessageHandler = {1}", hotKeyId, methodName));
                    return true;
                }
            }
            // Reached when both ids are already in use.
            return false;
        }

        /// <summary>
        /// 	Unregisters the hot key assigned to the given handler.
        /// </summary>
        public static bool UnregisterMainFormHotKey(MessageHandler msgHandler)
        {

            string methodName = msgHandler.ToString();
            if (msgHandler.Method != null)
            {
                methodName = msgHandler.Method.Name;
            }
            Log.Verbose(String.Format("Unregister MessageHandler = {0}", methodName));

            // cerca nel dictionary l'elemento con questo msgHandler
            foreach (int hotKeyId in _hotKeyHandlers.Keys)
            {
                // Delegate equality compares target and method, so a newly created delegate for
                // the same method on the same object matches.
                if (msgHandler == _hotKeyHandlers[hotKeyId])
                {
                    // If the system call fails the handler stays in the table, so the id remains
                    // taken and a later register cannot reuse it.
                    if (!UnregisterHotKey(_mainFormHandle, hotKeyId))
                    {
                        Log.Warning("MainForm::UnregisterHotKey failed err=" + GetLastError());
                        return false;
                    }
                    _hotKeyHandlers[hotKeyId] = null;
                    Log.Verbose(String.Format("Unregistered Id= {0} MessageHandler = {1}", hotKeyId, methodName));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// ModWin is never shown. Example: Ctrl+Alt with F12 gives the localized Alt text, "+", the
        /// Ctrl text, "+", "F12"; Alt always comes first whatever the bit order.
        /// </summary>
        public static string HotKeyToString(KeyInfo keyInfo, ref GUIStrings guiStrings)
        {
            string hotKeyText = "";
            // Without the localized strings the modifiers are dropped and only the key name is
            // returned.
            if (guiStrings != null && guiStrings.stopSessionsHotkeyModify != null)
            {
                if ((keyInfo.KeyModifiers & KeyModifiers.ModAlt) != 0)
                {
                    hotKeyText = guiStrings.stopSessionsHotkeyModify.txtKeyAlt;
                }
                if ((keyInfo.KeyModifiers & KeyModifiers.ModControl) != 0)
                {
                    if (hotKeyText != "")
                        hotKeyText += "+";
                    hotKeyText += guiStrings.stopSessionsHotkeyModify.txtKeyCtrl;
                }
                if ((keyInfo.KeyModifiers & KeyModifiers.ModShift) != 0)
                {
                    if (hotKeyText != "")
                        hotKeyText += "+";
                    hotKeyText += guiStrings.stopSessionsHotkeyModify.txtKeyShift;
                }
            }

            string hotKeyLabelString = hotKeyText;
            if (keyInfo.HotKey != Keys.None)
            {
                if (hotKeyLabelString != "")
                {
                    hotKeyLabelString += "+";
                }
                // Digit keys are named D0 to D9 in the Keys enum, so they are mapped to the bare
                // digit; Escape uses a localized resource and all other keys use the enum name.
                switch (keyInfo.HotKey)
                {
                    case Keys.D0: hotKeyText = "0"; break;
                    case Keys.D1: hotKeyText = "1"; break;
                    case Keys.D2: hotKeyText = "2"; break;
                    case Keys.D3: hotKeyText = "3"; break;
                    case Keys.D4: hotKeyText = "4"; break;
                    case Keys.D5: hotKeyText = "5"; break;
                    case Keys.D6: hotKeyText = "6"; break;
                    case Keys.D7: hotKeyText = "7"; break;
                    case Keys.D8: hotKeyText = "8"; break;
                    case Keys.D9: hotKeyText = "9"; break;
                    case Keys.Escape: hotKeyText = PrivacyIconClientGui.Properties.Resources.KEY_ESCAPE; break;
                    default: hotKeyText = keyInfo.HotKey.ToString(); break;
                }
                hotKeyLabelString = hotKeyLabelString + hotKeyText;
            }
            return hotKeyLabelString;
        }


        /// <summary>
        /// Called with the wParam and lParam of a WmHotkey message; mods is not used.
        /// </summary>
        public static void HandleMessage(IntPtr hotKeyId, IntPtr mods)
        {

            // Ids not in the table come from other hot keys on the window and are ignored.
            if (!_hotKeyHandlers.TryGetValue((int)hotKeyId, out MessageHandler hotKeyHandler))
            {
                return;
            }
            if (hotKeyHandler == null)
            {
                // Handler not yet assigned, ignoring.
                return;
            }
            Log.Verbose(String.Format("HotKeyId {0} handler found", hotKeyId));
            // Runs on the thread that dispatched the window message.
            hotKeyHandler();  // call the registered handler
        }

    }
}
