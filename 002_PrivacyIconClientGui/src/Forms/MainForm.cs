/*
 * Drives the client's main window. The constructor sets up title-bar forwarding, toast callbacks,
 * an animated KVM icon set, six timers, hot keys, an alert subscription, a sorted language list
 * and any pending balloons. On a provisioned system with KVM enabled, it may also push display
 * geometry and adjust mouse settings. UpdateKVMData turns the current screen bounds and a
 * pipe-mapping byte array, read from one of three registry locations, into display slots; it puts
 * the origin display first, pads slots for displays the registry reports but Windows does not, and
 * hands the result to DataProvider. It runs at startup and again on every DisplaySettingsChanged
 * event. The mouse helpers read and write pointer speed and acceleration through
 * SystemParametersInfo and read saved values from the current user's registry, treating -1 as
 * absent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using AMT_SW_GUI;
using PrivacyIconClientGui.BL;
using PrivacyIconClientGui.Common;
using PrivacyIconClientGui.COMCommands;
using PrivacyIconClientGui.DAL;
using PrivacyIconClientGui.Properties;
using DesktopBridge;
using AMT_COM_InterfaceLib;

namespace PrivacyIconClientGui.Forms
{
    public sealed partial class MainForm : Form
    {
        /// <summary>
        /// Readonly only fixes the list object itself; entries can still be added and removed for
        /// the form's whole lifetime.
        /// </summary>
        private readonly List<ToastResendData> failedToasts = new List<ToastResendData>();

        // "remote access connection" of the last successful connection
        // initialized with "Unknown Trigger" to validate that there was a connection.
        private Definitions.EAMTConnectionTrigger _lastConnectionTrigger = Definitions.EAMTConnectionTrigger.REMOTE_ACCESS_CONNECTION_TRIGGER_UNKNOWN;

        // "FCFHWireless" of the last successful connection
        private bool _isFCFHWirelessSession = true;

        /// <summary>
        /// Keyed by the integer language code, so enumeration and binding follow ascending enum
        /// value, not insertion order. SortedList.Add throws on a duplicate key, so every language
        /// code added in the constructor must be distinct.
        /// </summary>
        private readonly SortedList langSortedList = new SortedList();
        /// <summary>
        /// Binding source over langSortedList; it is attached once the list has been filled in the
        /// constructor.
        /// </summary>
        private readonly BindingSource bsLang = new BindingSource();

        private bool addScrollWidth = true;

        // ---------------------------------------------------------------------

        protected override void OnPaint(PaintEventArgs e)
        {
            // Each of these overrides lets the base Form do its normal work first and then passes
            // the same arguments to the title-bar manager. titleBar is assigned in the constructor
            // right after InitializeComponent, so these forwards rely on that assignment having
            // run.
            base.OnPaint(e);
            titleBar.HandlePaint(e);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            titleBar.HandleShown(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            titleBar.HandleMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            titleBar.HandleMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            titleBar.HandleMouseUp(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            titleBar.HandleMouseLeave(e);
        }

        /// <summary>
        /// The constructor order matters: designer components exist before the title bar and tray
        /// icon are used, and the right-to-left setting is fixed before MessageManager receives it.
        /// Touching Handle creates the window before hot keys and device notifications need it. The
        /// three ref arguments are only read and stored; the caller's variables are never
        /// reassigned here.
        /// </summary>
        [EnvironmentPermission(SecurityAction.LinkDemand, Unrestricted = true)]
        public MainForm(ref DataInfo data, ref GUIStrings guiStrs, ref DataInfoBusLogic dataBL)
        {
            ThemeManager.Initialize();
            StopKVMToolStripItem = null;

            Log.Verbose("MainForm constructor");
            InitializeComponent();

            // Double buffering paints into an off-screen buffer first, which reduces flicker when
            // the custom title bar and themed colours are redrawn.
            DoubleBuffered = true;

            // Created after InitializeComponent so the manager can work with a fully built form.
            titleBar = new AMT_TitleBarManager(this);

            // unfortunately had to use the icon in the resource file.
            Icon = new Icon(Resources.Notification_icon_enabled, new Size(256, 256));

            // Support is checked before the assembly is loaded. The callbacks below depend on a
            // second flag, ToastSupported, which is read after the load attempt.
            if (ToastNotificationManager.IsToastSupported())
            {
                ToastNotificationManager.LoadAssembly();
            }

            // The click, close and failure callbacks are hooked only when ToastSupported is true,
            // so the balloon handlers are not attached to toasts otherwise.
            if (ToastNotificationManager.ToastSupported)
            {
                ToastNotificationManager.SetCallbacks(notifyIcon_BalloonTipClicked, notifyIcon_BalloonTipClosed, notifyIcon_BalloonTipFailed);
            }

            // Sixteen 32 x 32 frames: index 0 holds resource 01 and index 15 holds resource 16.
            // The 100 ms timer below is wired to the KVM icon tick handler.
            IconArrKVMConnected = new Icon[16];
            IconArrKVMConnected[0] = new Icon(Resources.imss_turning_key_01, new Size(32, 32));
            IconArrKVMConnected[1] = new Icon(Resources.imss_turning_key_02, new Size(32, 32));
            IconArrKVMConnected[2] = new Icon(Resources.imss_turning_key_03, new Size(32, 32));
            IconArrKVMConnected[3] = new Icon(Resources.imss_turning_key_04, new Size(32, 32));
            IconArrKVMConnected[4] = new Icon(Resources.imss_turning_key_05, new Size(32, 32));
            IconArrKVMConnected[5] = new Icon(Resources.imss_turning_key_06, new Size(32, 32));
            IconArrKVMConnected[6] = new Icon(Resources.imss_turning_key_07, new Size(32, 32));
            IconArrKVMConnected[7] = new Icon(Resources.imss_turning_key_08, new Size(32, 32));
            IconArrKVMConnected[8] = new Icon(Resources.imss_turning_key_09, new Size(32, 32));
            IconArrKVMConnected[9] = new Icon(Resources.imss_turning_key_10, new Size(32, 32));
            IconArrKVMConnected[10] = new Icon(Resources.imss_turning_key_11, new Size(32, 32));
            IconArrKVMConnected[11] = new Icon(Resources.imss_turning_key_12, new Size(32, 32));
            IconArrKVMConnected[12] = new Icon(Resources.imss_turning_key_13, new Size(32, 32));
            IconArrKVMConnected[13] = new Icon(Resources.imss_turning_key_14, new Size(32, 32));
            IconArrKVMConnected[14] = new Icon(Resources.imss_turning_key_15, new Size(32, 32));
            IconArrKVMConnected[15] = new Icon(Resources.imss_turning_key_16, new Size(32, 32));

            // System.Timers.Timer raises Elapsed on a thread-pool thread, not the UI thread. This
            // one repeats every 1000 ms because AutoReset is true, but it is not enabled here,
            // since Enabled defaults to false.
            timer_CIRA = new System.Timers.Timer();
            timer_CIRA.Elapsed += timer_CIRA_Tick;
            timer_CIRA.Interval = 1000;
            timer_CIRA.AutoReset = true;

            // Repeats every 100 ms once enabled, and starts disabled.
            timer_KVMConnectedIcon = new System.Timers.Timer();
            timer_KVMConnectedIcon.Elapsed += timerKVMIcon_Tick;
            timer_KVMConnectedIcon.Interval = 100;
            timer_KVMConnectedIcon.AutoReset = true;
            timer_KVMConnectedIcon.Enabled = false;

            // One-shot: with AutoReset false it fires once, 30 000 ms (30 s) after being started,
            // and then stays stopped until it is started again.
            timer_CIRA_disconnect = new System.Timers.Timer();
            timer_CIRA_disconnect.Elapsed += timer_CIRA_disconnect_Tick;
            timer_CIRA_disconnect.Interval = 30000;
            timer_CIRA_disconnect.AutoReset = false;
            timer_CIRA_disconnect.Enabled = false;

            // One-shot 10 s timer. Enabled is left at its default of false, so it does not run
            // until it is started.
            timer_LoadFWData = new System.Timers.Timer();
            timer_LoadFWData.Elapsed += timer_LoadFWData_Tick;
            timer_LoadFWData.Interval = 10000;
            timer_LoadFWData.AutoReset = false;

            // One-shot 10 s timer that starts disabled.
            timer_CILAConnectionClicked = new System.Timers.Timer();
            timer_CILAConnectionClicked.Elapsed += timer_CILAConnectionClicked_Tick;
            timer_CILAConnectionClicked.Interval = 10000;
            timer_CILAConnectionClicked.AutoReset = false;
            timer_CILAConnectionClicked.Enabled = false;

            // One-shot 3 s timer that starts disabled.
            timer_ResendToast = new System.Timers.Timer();
            timer_ResendToast.Elapsed += timer_ResendToast_tick;
            timer_ResendToast.Interval = 3000;
            timer_ResendToast.AutoReset = false;
            timer_ResendToast.Enabled = false;

            // ContainerControl lets the form manage focus for its child controls.
            // SupportsTransparentBackColor allows back colours with alpha below 255.
            SetStyle(ControlStyles.ContainerControl | ControlStyles.SupportsTransparentBackColor, true);

            // need to set the tag of our comboboxes to 0, cause we have to know in the drawing function, which combobox should be drawn.
            // there are two comboboxes with colored background, but writing could be in different colors eg. #FF0000 and #00FF00.
            cbUCLanguages.Tag = 0;
            cbMEMessageSize.Tag = 0;

            // For right-to-left UI cultures the form and the tab container are mirrored.
            // RightToLeftLayout only has an effect when RightToLeft is Yes, so both are set
            // together.
            if (Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft)
            {
                RightToLeft = RightToLeft.Yes;
                RightToLeftLayout = tabMainContainer.RightToLeftLayout = true;
            }

            // Reads RightToLeft after the block above has set it, so message boxes follow the same
            // direction as the form. Moving this call earlier would always pass false.
            MessageManager.InitMessageManager(Resources.APPLICATION_NAME, (RightToLeft == RightToLeft.Yes),
                Resources.YES, Resources.NO, Resources.CANCEL, Resources.OK, Resources.CloseButton);

            // Keeps the caller's objects; later updates made through these fields are seen by
            // anyone else holding the same objects.
            dataInfo = data;
            guiStrings = guiStrs;
            dataInfoBL = dataBL;

            // Takes the id of the first process named LMS, if any. When none is running,
            // prevLMS_pid keeps whatever value it already had.
            Process[] lmsPs = Process.GetProcessesByName("LMS");
            if (lmsPs.Length != 0)
            {
                prevLMS_pid = lmsPs[0].Id;
            }

            UpdateContextMenu();

            // Attention: UpdateContextMenu must be called before UpdateNotificationIcon
            UpdateNotificationIcon();

            // The balloon helper receives the tray icon by reference, so notifyIcon must already
            // exist, which InitializeComponent ensures.
            notificationBalloon = new NotificationBalloon(ref notifyIcon);

            // One tick shorter than the system double-click time; with a 500 ms double-click time
            // the interval is 450 ms.
            tmrNotifyIconSingleClick.Interval = SystemInformation.DoubleClickTime - 50;
            notifyIconClickLocation = new Point();

            // Reading Handle forces the window handle to be created if it does not exist yet. The
            // hot-key helper and RegisterDeviceNotification below both need that handle.
            _imssHotKeys = new ImssHotKey(Handle);

            // create IMSS hot keys
            ImssHotKey.RegisterMainFormHotKey(dataInfo.generalInformation.Kvm.KeyInfo, StopSessions);

            // The KVM stop hot key is always registered; the technical-help hot key is registered
            // only when the registry flag enables it.
            if (dataInfo.generalInformation.CiraCila.EnabledInRegistry)
            {
                ImssHotKey.RegisterMainFormHotKey(dataInfo.generalInformation.CiraCila.KeyInfo, GetTechnicalHelp);
            }

            // Alert.LMSAlert is a static event, so the handler keeps this form referenced for as
            // long as it stays subscribed.
            Alert.LMSAlert += LMSAlertEventHandler;

            // Initial UI state: the first tab is treated as selected, and both Apply states start
            // off until a setting changes.
            MainContainerLastSelectedIndex = 0;

            btnApply.Enabled = false;

            enable_UC_Apply = false;

            // Balloons that are already pending are localized and shown one by one during
            // construction. An empty list shows nothing.
            List<EventData> bTShow;
            dataInfoBL.dataInfoDAL.BalloonsToShow(out bTShow);

            foreach (EventData data1 in bTShow)
            {
                string OutballoonStr;
                dataInfoBL.dataInfoDAL.LocalizeBalloonString(data1, out OutballoonStr);
                notificationBalloon.ShowNotification(data1, OutballoonStr);
            }

            // Cleared first, because Add throws if a key is already present.
            langSortedList.Clear();
            langSortedList.Add((int)Definitions.ELanguageCodes.English, guiStrings.commonSrvTab.CBEnglish);
            langSortedList.Add((int)Definitions.ELanguageCodes.French, guiStrings.commonSrvTab.CBFrench);
            langSortedList.Add((int)Definitions.ELanguageCodes.German, guiStrings.commonSrvTab.CBGerman);
            langSortedList.Add((int)Definitions.ELanguageCodes.Chinese_Traditional, guiStrings.commonSrvTab.CBChinese_Traditional);
            langSortedList.Add((int)Definitions.ELanguageCodes.Japanese, guiStrings.commonSrvTab.CBJapanese);
            langSortedList.Add((int)Definitions.ELanguageCodes.Russian, guiStrings.commonSrvTab.CBRussian);
            langSortedList.Add((int)Definitions.ELanguageCodes.Italian, guiStrings.commonSrvTab.CBItalian);
            langSortedList.Add((int)Definitions.ELanguageCodes.Spanish, guiStrings.commonSrvTab.CBSpanish);
            langSortedList.Add((int)Definitions.ELanguageCodes.Portuguese_Brazil, guiStrings.commonSrvTab.CBPortuguese_Brazil);
            langSortedList.Add((int)Definitions.ELanguageCodes.Korean, guiStrings.commonSrvTab.CBKorean);
            langSortedList.Add((int)Definitions.ELanguageCodes.Chinese_Simplified, guiStrings.commonSrvTab.CBChinese_Simplified);
            langSortedList.Add((int)Definitions.ELanguageCodes.Arabic, guiStrings.commonSrvTab.CBArabic);
            langSortedList.Add((int)Definitions.ELanguageCodes.Czech, guiStrings.commonSrvTab.CBCzech);
            langSortedList.Add((int)Definitions.ELanguageCodes.Danish, guiStrings.commonSrvTab.CBDanish);
            langSortedList.Add((int)Definitions.ELanguageCodes.Greek, guiStrings.commonSrvTab.CBGreek);
            langSortedList.Add((int)Definitions.ELanguageCodes.Finnish, guiStrings.commonSrvTab.CBFinnish);
            langSortedList.Add((int)Definitions.ELanguageCodes.Hebrew, guiStrings.commonSrvTab.CBHebrew);
            langSortedList.Add((int)Definitions.ELanguageCodes.Hungarian, guiStrings.commonSrvTab.CBHungarian);
            langSortedList.Add((int)Definitions.ELanguageCodes.Dutch, guiStrings.commonSrvTab.CBDutch);
            langSortedList.Add((int)Definitions.ELanguageCodes.Norwegian, guiStrings.commonSrvTab.CBNorwegian);
            langSortedList.Add((int)Definitions.ELanguageCodes.Polish, guiStrings.commonSrvTab.CBPolish);
            langSortedList.Add((int)Definitions.ELanguageCodes.Portuguese_Portugal, guiStrings.commonSrvTab.CBPortuguese_Portugal);
            langSortedList.Add((int)Definitions.ELanguageCodes.Slovak, guiStrings.commonSrvTab.CBSlovak);
            langSortedList.Add((int)Definitions.ELanguageCodes.Slovenian, guiStrings.commonSrvTab.CBSlovenian);
            langSortedList.Add((int)Definitions.ELanguageCodes.Swedish, guiStrings.commonSrvTab.CBSwedish);
            langSortedList.Add((int)Definitions.ELanguageCodes.Thai, guiStrings.commonSrvTab.CBThai);
            langSortedList.Add((int)Definitions.ELanguageCodes.Turkish, guiStrings.commonSrvTab.CBTurkish);
            langSortedList.Add((int)Definitions.ELanguageCodes.Windows_Def, guiStrings.commonSrvTab.CBWindows_Default);
            // Binding happens only after every language is in the list, so the source sees the
            // full sorted set at once.
            bsLang.DataSource = langSortedList;

            // A forced collection followed by trimming the process working set releases the memory
            // used during startup setup.
            GC.Collect();
            Program.EmptyWorkingSet(Process.GetCurrentProcess().Handle);

            // Display data is pushed only when provisioning has reached the post state and KVM is
            // enabled. The DisplaySettingsChanged subscription then re-runs UpdateKVMData after
            // every resolution or monitor change.
            if ((dataInfo._AMTInfo.AMTProvisionProgress == Definitions.EAMT_PROVISIONING_PROGRESS.PROVISIONING_STATE_POST)
                && (dataInfo._KVM.KVMEnabled == Definitions.EEnabledStatus.Enabled))
            {
                SystemEvents.DisplaySettingsChanged += SystemEventsDisplaySettingsChanged;
                UpdateKVMData();
                // When a KVM session is already connected at startup, pointer settings are
                // adjusted immediately.
                if (dataInfo._KVM.KVMsession == Definitions.EConnectionStatus.CONNECTED)
                {
                    // If both saved values exist, acceleration is turned off and speed is set to
                    // 10, the middle of the 1 to 20 range SPI_SETMOUSESPEED accepts. Otherwise
                    // UpdateMouseSettings(true) handles it.
                    if (MouseRegistryValuesExists())
                    {
                        setMouseBalistics(false);
                        setMouseSpeed(10);
                    }
                    else
                    {
                        UpdateMouseSettings(true);
                    }
                }
            }

            // Driver notifications only occur in a Windows service, therefore:
            RegisterDriverNotification();

            // Subscribed last; Dispose removes this handler when disposing.
            ThemeManager.ThemeChanged += ApplyTheme;
            SetDpiProportion();
        }

        /// <summary>
        /// Copies the current theme colours onto the form, tooltip colours and logo image. It runs
        /// on each ThemeChanged event.
        /// </summary>
        private void ApplyTheme()
        {
            BackColor = ThemeManager.Colors.Form.BackColor;
            ForeColor = ThemeManager.Colors.Form.ForeColor;

            toolTipBackColor = ThemeManager.Colors.ToolTip.BackColor;
            toolTipForeColor = ThemeManager.Colors.ToolTip.ForeColor;
            toolTipBorderColor = ThemeManager.Colors.ToolTip.BorderColor;

            picIntelLogo.Image = ThemeManager.Colors.IntelLogo.IntelLogo;
        }

        /// <summary>
        /// The theme handler is removed only on an explicit dispose, while the designer components
        /// are disposed in both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ThemeManager.ThemeChanged -= ApplyTheme;
            }

            if (components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns true only when both saved values exist. The reader's -1 is treated as absent, so
        /// a stored value of -1 also counts as missing.
        /// </summary>
        private bool MouseRegistryValuesExists()
        {
            if (RegistryManger.GetDWordRegistryValue("MouseSpeed", Definitions.RegistryType.CurrentUser, "Software\\Intel\\PIcon\\Setting") == -1)
            {
                return false;
            }

            if (RegistryManger.GetDWordRegistryValue("MouseBalistics", Definitions.RegistryType.CurrentUser, "Software\\Intel\\PIcon\\Setting") == -1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs on every display configuration change while KVM is set up, and recomputes the
        /// display slots.
        /// </summary>
        private void SystemEventsDisplaySettingsChanged(object sender, EventArgs e)
        {
            Log.Verbose("SystemEventsDisplaySettingsChanged");
            UpdateKVMData();
        }

        /// <summary>
        /// Builds one slot per supported display from the screen bounds and pipe mapping, then
        /// sends them to DataProvider. Nothing is sent in a remote desktop session or when no pipe
        /// mapping can be read.
        /// </summary>
        private void UpdateKVMData()
        {
            Log.Verbose("UpdateKVMData started");
            // if the IMSS run in remote desktop session, don't update the KVM data (mouse / display mapping info cannot be provided).
            if (SystemInformation.TerminalServerSession)
            {
                Log.Verbose("IMSS run in remote desktop session");
                return;
            }

            // Length is the number of screens Windows reports; it bounds which slots get real
            // geometry.
            DpiAware screensInfo = new DpiAware();
            int screensNum = screensInfo.Length;

            // max number of displays supported by KVM
            if (dataInfo.commonServicesInfo.FwGeneration < 13.0M)
            {
                // The firmware generation is compared as a decimal: for example, 12.5 gives 3
                // displays, while 13.0 and above give 4.
                dataInfo._KVM.maxDisplayNumber = 3;
            }
            else
            {
                dataInfo._KVM.maxDisplayNumber = 4;
            }

            Log.Verbose($"Max Display Number = {dataInfo._KVM.maxDisplayNumber}");

            // Built with 4, the larger of the two maximums, so the loops below, bounded by
            // maxDisplayNumber, stay inside the slot array.
            LmsExtendedDisplayParameters extendedDisplayParameters = new LmsExtendedDisplayParameters(4);

            // The pipe mapping comes from the first source that applies. It is read from the first
            // driver key when its EnableStateSeparation is 1, otherwise from the second key when
            // its flag is 1, and otherwise as a binary value. Any flag other than 1, including an
            // absent one (-1), falls through.
            byte[] pipeMapping;
            if (RegistryManger.GetDWordRegistryValue("EnableStateSeparation", Definitions.RegistryType.LocalMachine, "System\\CurrentControlSet\\Services\\igfx\\Parameters") == 1)
            {
                Log.Verbose("gfx StateSeparation is enabled.");
                DeviceRegistry.ReadRegistry("igfx", "DisplayVal\\", "PipeConfig", out pipeMapping);
            }
            else
            {
                Log.Verbose("gfx StateSeparation could not be found. trying again with \"igfxn\" instead of \"igfx\"");
                if (RegistryManger.GetDWordRegistryValue("EnableStateSeparation", Definitions.RegistryType.LocalMachine, "System\\CurrentControlSet\\Services\\igfxn\\Parameters") == 1)
                {
                    Log.Verbose("gfxn StateSeparation is enabled.");
                    DeviceRegistry.ReadRegistry("igfxn", "", "PipeConfig", out pipeMapping);
                }
                else
                {
                    Log.Verbose("gfx StateSeparation is disabled, or old gfx driver.");
                    pipeMapping = RegistryManger.GetBinaryRegistryValue("PipeConfig", Definitions.RegistryType.LocalMachine, "System\\CurrentControlSet\\Services\\iAlm\\Device0");
                }
            }

            // Without a pipe mapping no slot data is sent at all; the method only logs its end.
            if (pipeMapping != null)
            {
                Log.Verbose("UpdateKVMData pipeMapping!=null");

                // Slots below screensNum get that screen's bounds and pipeMapping[i]; the
                // remaining slots are inactive and zeroed. For example, with 2 screens and a
                // maximum of 4, slots 0 and 1 are real and slots 2 and 3 are all zero.
                for (int i = 0; i < dataInfo._KVM.maxDisplayNumber; i++)
                {
                    Log.Verbose($"extendedDisplayParameters.DisplayParameters[{i}]\n");
                    extendedDisplayParameters.DisplayParameters[i].IsActive = (i < screensNum) ? Convert.ToInt32(true) : Convert.ToInt32(false);
                    Log.Verbose($"extendedDisplayParameters.DisplayParameters[{i}].IsActive:{extendedDisplayParameters.DisplayParameters[i].IsActive}\n");
                    extendedDisplayParameters.DisplayParameters[i].SizeX = (i < screensNum) ? Convert.ToUInt32(screensInfo[i].Bounds.Width) : 0;
                    Log.Verbose($"extendedDisplayParameters.DisplayParameters[{i}].SizeX:{extendedDisplayParameters.DisplayParameters[i].SizeX}\n");
                    extendedDisplayParameters.DisplayParameters[i].SizeY = (i < screensNum) ? Convert.ToUInt32(screensInfo[i].Bounds.Height) : 0;
                    Log.Verbose($"extendedDisplayParameters.DisplayParameters[{i}].SizeY:{extendedDisplayParameters.DisplayParameters[i].SizeY}\n");
                    extendedDisplayParameters.DisplayParameters[i].UpperLeftX = (i < screensNum) ? Convert.ToInt32(screensInfo[i].Bounds.X) : 0;
                    Log.Verbose($"extendedDisplayParameters.DisplayParameters[{i}].UpperLeftX:{extendedDisplayParameters.DisplayParameters[i].UpperLeftX}\n");
                    extendedDisplayParameters.DisplayParameters[i].UpperLeftY = (i < screensNum) ? Convert.ToInt32(screensInfo[i].Bounds.Y) : 0;
                    Log.Verbose($"extendedDisplayParameters.DisplayParameters[{i}].UpperLeftY:{extendedDisplayParameters.DisplayParameters[i].UpperLeftY}\n");
                    extendedDisplayParameters.DisplayParameters[i].Pipe = (i < screensNum) ? Convert.ToUInt32(pipeMapping[i]) : 0;
                    Log.Verbose($"extendedDisplayParameters.DisplayParameters[{i}].Pipe:{extendedDisplayParameters.DisplayParameters[i].Pipe}\n");
                }
                // some systems (large desktop monitors?) may not fully support separated displays
                // (i.e. they would declare themselves to be one display)
                // in those cases the registry value of primary display needs to be copied to the standard one
                if (extendedDisplayParameters.DisplayParameters[0].UpperLeftX != 0 || extendedDisplayParameters.DisplayParameters[0].UpperLeftY != 0)
                {
                    // Slot 0 must hold the display whose upper-left corner is the origin. For
                    // example, if slot 0 is at (1920,0) and slot 1 is at (0,0), all six fields of
                    // the two slots are swapped, so slot 0 ends up at (0,0) and slot 1 at
                    // (1920,0). Only the first origin display below screensNum and
                    // maxDisplayNumber is swapped. If no display sits at the origin, the order
                    // stays as reported.
                    bool valModified = false;
                    for (int i = 1; i < screensNum && i < dataInfo._KVM.maxDisplayNumber && !valModified; i++)
                    {
                        if (extendedDisplayParameters.DisplayParameters[i].UpperLeftX == 0 &&
                            extendedDisplayParameters.DisplayParameters[i].UpperLeftY == 0)
                        {
                            // move data from "main" display to the "gfx primary display"
                            int isActive = extendedDisplayParameters.DisplayParameters[0].IsActive;
                            extendedDisplayParameters.DisplayParameters[0].IsActive = extendedDisplayParameters.DisplayParameters[i].IsActive;
                            extendedDisplayParameters.DisplayParameters[i].IsActive = isActive;

                            uint sizeX = extendedDisplayParameters.DisplayParameters[0].SizeX;
                            extendedDisplayParameters.DisplayParameters[0].SizeX = extendedDisplayParameters.DisplayParameters[i].SizeX;
                            extendedDisplayParameters.DisplayParameters[i].SizeX = sizeX;

                            uint sizeY = extendedDisplayParameters.DisplayParameters[0].SizeY;
                            extendedDisplayParameters.DisplayParameters[0].SizeY = extendedDisplayParameters.DisplayParameters[i].SizeY;
                            extendedDisplayParameters.DisplayParameters[i].SizeY = sizeY;

                            int upperLeftX = extendedDisplayParameters.DisplayParameters[0].UpperLeftX;
                            extendedDisplayParameters.DisplayParameters[0].UpperLeftX = extendedDisplayParameters.DisplayParameters[i].UpperLeftX;
                            extendedDisplayParameters.DisplayParameters[i].UpperLeftX = upperLeftX;

                            int upperLeftY = extendedDisplayParameters.DisplayParameters[0].UpperLeftY;
                            extendedDisplayParameters.DisplayParameters[0].UpperLeftY = extendedDisplayParameters.DisplayParameters[i].UpperLeftY;
                            extendedDisplayParameters.DisplayParameters[i].UpperLeftY = upperLeftY;

                            uint pipe = extendedDisplayParameters.DisplayParameters[0].Pipe;
                            extendedDisplayParameters.DisplayParameters[0].Pipe = extendedDisplayParameters.DisplayParameters[i].Pipe;
                            extendedDisplayParameters.DisplayParameters[i].Pipe = pipe;
                            valModified = true;
                        }
                    }
                }
                // KVM doesn't support mouse movement to areas where are no displays
                // when this is the case there's a need to 'fake' display existence to
                // ignore this limitation -> copy the values from main display to fake one.

                // a) first count active displays
                int activeDisplayCount = 0;
                // Counts every non-zero byte across the whole mapping, not just the first
                // maxDisplayNumber. For example, {1,2,0,0} gives 2.
                for (int i = 0; i < pipeMapping.Length; i++)
                {
                    if (pipeMapping[i] != 0)
                    {
                        activeDisplayCount++;
                    }
                }
                // b) if existing display count is higher then gfx reported ones -> fake not existing ones
                if (activeDisplayCount > screensNum)
                {
                    // Fills slots from screensNum up to activeDisplayCount - 1, capped at the
                    // maximum, with copies of slot 0's size and position and their own pipe byte.
                    // For example, 1 screen, mapping {1,2,3,0} and a maximum of 4 give a count of
                    // 3, so slots 1 and 2 copy slot 0 and get pipes 2 and 3.
                    for (int i = screensNum; i < activeDisplayCount && i < dataInfo._KVM.maxDisplayNumber; i++)
                    {
                        extendedDisplayParameters.DisplayParameters[i].IsActive = Convert.ToInt32(true);
                        extendedDisplayParameters.DisplayParameters[i].SizeX = extendedDisplayParameters.DisplayParameters[0].SizeX;
                        extendedDisplayParameters.DisplayParameters[i].SizeY = extendedDisplayParameters.DisplayParameters[0].SizeY;
                        extendedDisplayParameters.DisplayParameters[i].UpperLeftX = extendedDisplayParameters.DisplayParameters[0].UpperLeftX;
                        extendedDisplayParameters.DisplayParameters[i].UpperLeftY = extendedDisplayParameters.DisplayParameters[0].UpperLeftY;
                        extendedDisplayParameters.DisplayParameters[i].Pipe = pipeMapping[i];
                    }
                }

                Log.Verbose("Final Array:");
                // The logged array is exactly what is passed on, after the origin swap and the
                // padding.
                for (int i = 0; i < dataInfo._KVM.maxDisplayNumber; i++)
                {
                    Log.Verbose("extendedDisplayParameters.DisplayParameters[" + i.ToString() + "].IsActive:" + extendedDisplayParameters.DisplayParameters[i].IsActive.ToString() + "\n");
                    Log.Verbose("extendedDisplayParameters.DisplayParameters[" + i.ToString() + "].SizeX:" + extendedDisplayParameters.DisplayParameters[i].SizeX.ToString() + "\n");
                    Log.Verbose("extendedDisplayParameters.DisplayParameters[" + i.ToString() + "].SizeY:" + extendedDisplayParameters.DisplayParameters[i].SizeY.ToString() + "\n");
                    Log.Verbose("extendedDisplayParameters.DisplayParameters[" + i.ToString() + "].UpperLeftX:" + extendedDisplayParameters.DisplayParameters[i].UpperLeftX.ToString() + "\n");
                    Log.Verbose("extendedDisplayParameters.DisplayParameters[" + i.ToString() + "].UpperLeftY:" + extendedDisplayParameters.DisplayParameters[i].UpperLeftY.ToString() + "\n");
                    Log.Verbose("extendedDisplayParameters.DisplayParameters[" + i.ToString() + "].Pipe:" + extendedDisplayParameters.DisplayParameters[i].Pipe.ToString() + "\n");
                }
                // KVM code is known to write these settings to registry when they change.
                DataProvider.UpdateScreenSetting(extendedDisplayParameters, dataInfo._KVM.maxDisplayNumber);
            }
            Log.Verbose("UpdateKVMData ended");
        }

        /// <summary>
        /// Asks Windows to send device-interface change notifications for the network interface
        /// class to this form's window. The structure is marshalled into unmanaged memory because
        /// RegisterDeviceNotification takes a raw pointer.
        /// </summary>
        private void RegisterDriverNotification()
        {
            Native.DEV_BROADCAST_DEVICEINTERFACE devBroadcastDeviceInterface = new Native.DEV_BROADCAST_DEVICEINTERFACE();
            // dbcc_size must equal the marshalled size of the structure;
            // RegisterDeviceNotification uses it to validate the filter.
            int size = Marshal.SizeOf(devBroadcastDeviceInterface);
            devBroadcastDeviceInterface.dbcc_size = size;
            devBroadcastDeviceInterface.dbcc_devicetype = PermissionProvider.DBT_DEVTYP_DEVICEINTERFACE;
            devBroadcastDeviceInterface.dbcc_reserved = 0;
            devBroadcastDeviceInterface.dbcc_name = 0;

            IntPtr devBroadcastDeviceInterfaceBuffer = Marshal.AllocHGlobal(size);

            // Limits notifications to devices in the network interface class.
            devBroadcastDeviceInterface.dbcc_classguid = Native.GUID_NETWORK_INTERFACE;

            Marshal.StructureToPtr(devBroadcastDeviceInterface, devBroadcastDeviceInterfaceBuffer, true);

            // register for device notification.
            IntPtr hDevNotify = Native.RegisterDeviceNotification(Handle, devBroadcastDeviceInterfaceBuffer, Native.DEVICE_NOTIFY_WINDOW_HANDLE);

            // A zero handle means registration failed; the error is only logged and construction
            // carries on.
            if (hDevNotify == IntPtr.Zero)
            {
                Log.Error("error: " + Native.GetLastError());
            }
        }

        /// <summary>
        /// SPI_GETMOUSESPEED writes a single value into the buffer; element 0 holds the current
        /// speed, from 1 to 20.
        /// </summary>
        private int getMouseSpeed()
        {
            uint[] mouseSpeedArray = new uint[3];

            Native.SystemParametersInfo(Native.SPI_GETMOUSESPEED, 0, mouseSpeedArray, 0);

            return Convert.ToInt32(mouseSpeedArray[0]);
        }

        /// <summary>
        /// SPI_GETMOUSE fills three values: two movement thresholds and the acceleration flag.
        /// Index 2 is the acceleration flag that is returned.
        /// </summary>
        private int getMouseBalistics()
        {
            uint[] mouseArray = new uint[3];

            Native.SystemParametersInfo(Native.SPI_GETMOUSE, 0, mouseArray, 0);

            return Convert.ToInt32(mouseArray[2]);
        }

        /// <summary>
        /// The update-INI and send-change flags write the speed to the user profile and broadcast
        /// the change to other windows. The return value is non-zero on success.
        /// </summary>
        private int setMouseSpeed(uint speed)
        {
            Log.Verbose("KVMExtendedDisplay: Mouse speed changed to " + speed);
            return Native.SystemParametersInfo(Native.SPI_SETMOUSESPEED, 0, speed, Native.SPIF_UPDATEINIFILE | Native.SPIF_SENDCHANGE);
        }

        // If balistics=true, it means balistics active
        // If balistics=false, it means balistics are disabled.
        private int setMouseBalistics(bool balistics)
        {
            if (balistics)
            {
                Log.Verbose("KVMExtendedDisplay: Mouse balistics enabled");
            }
            else
            {
                Log.Verbose("KVMExtendedDisplay: Mouse balistics disabled");
            }

            // The current three values are read first, so the two thresholds at indices 0 and 1
            // are kept and only the acceleration flag at index 2 changes.
            uint[] mouseArray = new uint[3];
            Native.SystemParametersInfo(Native.SPI_GETMOUSE, 0, mouseArray, 0);

            if (balistics == true)
            {
                mouseArray[2] = 1;
            }
            else
            {
                mouseArray[2] = 0;
            }
            return Native.SystemParametersInfo(Native.SPI_SETMOUSE, 0, mouseArray, Native.SPIF_UPDATEINIFILE | Native.SPIF_SENDCHANGE);
        }

        /// <summary>
        /// An absent value (-1) or 0 gives false; any other stored value gives true.
        /// </summary>
        private bool getPreviousMouseBalistic()
        {
            int previousMouseBalisticRegistryVal = RegistryManger.GetDWordRegistryValue("MouseBalistics", Definitions.RegistryType.CurrentUser, "Software\\Intel\\PIcon\\Setting");
            return previousMouseBalisticRegistryVal != -1 && Convert.ToBoolean(previousMouseBalisticRegistryVal);
        }

        /// <summary>
        /// A saved value is returned as it is, for example 14 gives 14. Only an absent value (-1)
        /// falls back to 10.
        /// </summary>
        private int getPreviousMouseSpeed()
        {
            int previousMouseSpeedRegistryVal = Convert.ToInt32(RegistryManger.GetDWordRegistryValue("MouseSpeed", Definitions.RegistryType.CurrentUser, "Software\\Intel\\PIcon\\Setting"));
            if (previousMouseSpeedRegistryVal != -1)
            {
                return previousMouseSpeedRegistryVal;
            }
            // fallback - setting of mouse speed to 10 ("most balanced, 
            // without possibly accelerating the mouse to fast as well as slowing it to much down")
            return 10;
        }

        /// <summary>
        /// Reads from the local machine hive, unlike the mouse values. An absent value or 0 gives
        /// false, and any other value gives true.
        /// </summary>
        private bool getSBTDisableDisplayMode()
        {
            int SBTDisableDisplayModeVal = RegistryManger.GetDWordRegistryValue("DisableSBT", Definitions.RegistryType.LocalMachine, "Software\\Intel\\PIcon\\Setting");
            return SBTDisableDisplayModeVal != -1 && Convert.ToBoolean(SBTDisableDisplayModeVal);
        }
    }
}
