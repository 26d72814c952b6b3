/*
 * Builds the main tray form: the constructor sets up theming, the custom title bar, toast
 * callbacks, a 16-frame icon animation, a set of timers, hot keys, the LMS alert handler, pending
 * notification balloons and the language list. When provisioning is in the post state and KVM is
 * enabled, it also subscribes to display changes and calls UpdateKVMData. UpdateKVMData reads the
 * graphics pipe mapping from the registry and builds a per-display layout array, which it hands to
 * DataProvider.UpdateScreenSetting. The mouse helpers read and write the system mouse speed and
 * acceleration through SystemParametersInfo, and compare them with values saved under the current
 * user's PIcon settings key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO.MemoryMappedFiles;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Authentication;
using System.Security.Permissions;
using System.Security.Principal;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using AMT_SW_GUI;
using Microsoft.Win32;
using MessageBox = System.Windows.Forms.MessageBox;
using PrivacyIconClientGui.BL;
using PrivacyIconClientGui.Common;
using PrivacyIconClientGui.COMCommands;
using PrivacyIconClientGui.DAL;
using PrivacyIconClientGui.Properties;
using Timer = System.Timers.Timer;

namespace PrivacyIconClientGui.Forms
{
	public sealed partial class MainForm : Form
	{
        /// <summary>
        /// Starts as the unknown connection trigger and keeps that value until something assigns
        /// it.
        /// </summary>
        private PrivacyIconClientGui.Common.Definitions.EAMTConnectionTrigger _lastConnectionTrigger = PrivacyIconClientGui.Common.Definitions.EAMTConnectionTrigger.REMOTE_ACCESS_CONNECTION_TRIGGER_UNKNOWN;

        private bool _isFCFHWirelessSession = true;

        // use NET permissions because attribute works only in NET security mode
        [EnvironmentPermission(SecurityAction.LinkDemand, Unrestricted = true)]
        public MainForm(ref DataInfo data, ref GUIStrings guiStrs, ref DataInfoBusLogic dataBL)
        {
			// Theme state is initialized before any controls are built, and well before ApplyTheme
			// is subscribed to ThemeChanged at the end of the constructor.
			ThemeManager.Initialize();

            this.StopKVMToolStripItem = null;

            Log.Verbose("MainForm constructor");

            InitializeComponent();
			// Double buffering makes the form paint through an off-screen buffer, which cuts
			// flicker when the title bar manager repaints over it.
			this.DoubleBuffered = true;
            // The OnPaint, OnShown and mouse overrides below forward every event to this manager,
            // so it must exist before the form can paint or receive input.
            titleBar = new AMT_TitleBarManager(this);
            this.Icon = new Icon(Resources.Notification_icon_enabled, new Size(256, 256));

            // Pre-load Toast DLL for faster loading
            if (ToastNotificationManager.IsToastSupported())
            {
                // The toast assembly is loaded on the IsToastSupported() check, while the
                // callbacks below depend on the ToastSupported property. The two checks are
                // separate.
                ToastNotificationManager.LoadAssembly();
            }

            // Set Delegate to ToastNotificationManager only if toast is supported
            if (ToastNotificationManager.ToastSupported)
            {
                // Toast clicks, closes and failures are routed into the same three handlers that
                // the tray balloons use, so both kinds of notification share one handling path.
                ToastNotificationManager.SetCallbacks(notifyIcon_BalloonTipClicked, notifyIcon_BalloonTipClosed, notifyIcon_BalloonTipFailed);
            }

            // create icon array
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

            // These are System.Timers.Timer instances, so Elapsed runs on a thread-pool thread and
            // not on the UI thread. None of them is enabled here, because Enabled defaults to
            // false where it isn't set. This one repeats every second once it is started.
            timer_CIRA = new Timer();
            timer_CIRA.Elapsed += timer_CIRA_Tick;
            timer_CIRA.Interval = 1000;
            timer_CIRA.AutoReset = true;

            // Repeats every 100 ms while enabled, which is the fast rate used for the KVM icon
            // handler.
            timer_KVMConnectedIcon = new Timer();
            timer_KVMConnectedIcon.Elapsed += timerKVMIcon_Tick;
            timer_KVMConnectedIcon.Interval = 100;
            timer_KVMConnectedIcon.AutoReset = true;
            timer_KVMConnectedIcon.Enabled = false;

            // Fires once, 30 seconds after it is enabled, because AutoReset is false.
            timer_CIRA_disconnect = new Timer();
            timer_CIRA_disconnect.Elapsed += timer_CIRA_disconnect_Tick;
            timer_CIRA_disconnect.Interval = 30000;
            timer_CIRA_disconnect.AutoReset = false;
            timer_CIRA_disconnect.Enabled = false;

            // A one-shot 10 second timer. It has to be restarted for each use.
            timer_LoadFWData = new Timer();
            timer_LoadFWData.Elapsed += timer_LoadFWData_Tick;
            timer_LoadFWData.Interval = 10000;
            timer_LoadFWData.AutoReset = false;

            // Another one-shot 10 second timer, disabled until started.
            timer_CILAConnectionClicked = new Timer();
            timer_CILAConnectionClicked.Elapsed += timer_CILAConnectionClicked_Tick;
            timer_CILAConnectionClicked.Interval = 10000;
            timer_CILAConnectionClicked.AutoReset = false;
            timer_CILAConnectionClicked.Enabled = false;

            timer_ResendToast = new Timer();
            timer_ResendToast.Elapsed += timer_ResendToast_tick;
            timer_ResendToast.Interval = 3000; // Every 3 seconds
            timer_ResendToast.AutoReset = false;
            timer_ResendToast.Enabled = false;

            // Lets the form act as a container control and accept transparent background colors.
            SetStyle(ControlStyles.ContainerControl | ControlStyles.SupportsTransparentBackColor, true);

            // Set the tag so that the soft keyboard manager knows to ignore these boxes
            ((Control)this.cbUCLanguages).Tag = (object)0;
            ((Control)this.cbMEMessageSize).Tag = (object)0;

           
            // RTL support set
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft)
            {
                // Right-to-left layout is chosen from the current UI culture. The tab container
                // needs its own RightToLeftLayout flag, so it is set alongside the form's.
                RightToLeft = RightToLeft.Yes;
                RightToLeftLayout = this.tabMainContainer.RightToLeftLayout = true;
            }

            // initiate custom message box
            MessageManager.InitMessageManager(Resources.APPLICATION_NAME, RightToLeft == RightToLeft.Yes, Resources.YES, Resources.NO, Resources.CANCEL, Resources.OK, Resources.CloseButton);

            // init global data info object
            dataInfo = data;

            // init global langauge strings object
            guiStrings = guiStrs;

            // init data info communication object
            dataInfoBL = dataBL;

            // Get LMS Process ID for tracking in Balloon Handling
            Process[] lmsProcs = Process.GetProcessesByName("LMS");
            // Only the first process named LMS is recorded. If none is running, prevLMS_pid keeps
            // its existing value.
            if (lmsProcs.Length > 0) prevLMS_pid = lmsProcs[0].Id;

            // Runs after dataInfo, guiStrings and dataInfoBL have been assigned above.
            UpdateContextMenu();
            UpdateNotificationIcon();

            // create notification balloon service
            notificationBalloon = new NotificationBalloon(ref notifyIcon);

            // set timer interval to be OS dependent
            tmrNotifyIconSingleClick.Interval = SystemInformation.DoubleClickTime - 50;

            // Starts the recorded tray click position at (0,0).
            notifyIconClickLocation = new Point();

            // define imss hot keys
            _imssHotKeys = new ImssHotKey(Handle);

            // register IMSS main form hot key
            ImssHotKey.RegisterMainFormHotKey(dataInfo.generalInformation.Kvm.KeyInfo, StopSessions);

            // if CIRA/CILA is not enabled in registry do not register CIRA hotkey
            if (dataInfo.generalInformation.CiraCila.EnabledInRegistry)
            {
                // The KVM stop hot key is always registered. The technical help hot key is
                // registered only when CIRA/CILA is enabled in the registry.
                ImssHotKey.RegisterMainFormHotKey(dataInfo.generalInformation.CiraCila.KeyInfo, GetTechnicalHelp);
            }

            // register LMS Alert
            Alert.LMSAlert += LMSAlertEventHandler;

            // The main tab container starts with its first tab recorded as the last selected one.
            MainContainerLastSelectedIndex = 0;

            // Apply starts disabled, and the matching flag is cleared too, so that the button and
            // the flag agree.
            this.btnApply.Enabled = false;
            enable_UC_Apply = false;

            // get balloons to show
            List<EventData> notificationsToShow;
            // Fills a list with the events whose balloons are still waiting to be shown.
            dataInfoBL.dataInfoDAL.BalloonsToShow(out notificationsToShow);

            // go over balloon list
            foreach (var data1 in notificationsToShow)
            {
                // localize balloon string
                string localizedBalloonString;

                // A foreach iteration variable can't be passed by ref, so each event is copied to
                // a local that modifyEventIfNeeded may change.
                EventData local_data1 = data1;

                // Any change made here happens before localization, so the shown text matches the
                // modified event.
                modifyEventIfNeeded(ref local_data1);

                // Produces the display text for the possibly modified event.
                dataInfoBL.dataInfoDAL.LocalizeBalloonString(local_data1, out localizedBalloonString);

                notificationBalloon.ShowNotification(local_data1, localizedBalloonString);

                // A pending reboot-required event only sets a flag here. The dialog is shown after
                // loading, not while the constructor runs.
                if (local_data1.EventType == Definitions.EEventType.EVENT_PROVISIONED_REBOOT_REQUIRED)
                    this.showProvisionRebootDialogAfterLoad = true;
            }

            // build language combo dictionary sorted list

            //sorted by keys
            langSortedList.Clear();

            // SortedList orders entries by key, so the combo lists languages by their numeric
            // ELanguageName value and not in this insertion order. Add throws on a duplicate key,
            // which is why the list is cleared first.
            langSortedList.Add((int)(Definitions.ELanguageName.EN_ENGLISH), guiStrings.commonSrvTab.CBEnglish);
            langSortedList.Add((int)(Definitions.ELanguageName.FR_FRENCH), guiStrings.commonSrvTab.CBFrench);
            langSortedList.Add((int)(Definitions.ELanguageName.DE_GERMAN), guiStrings.commonSrvTab.CBGerman);
            langSortedList.Add((int)Definitions.ELanguageName.ZH_CHINESE_TRADITIONAL, guiStrings.commonSrvTab.CBChinese_Traditional);
            langSortedList.Add((int)Definitions.ELanguageName.JP_JAPANESE, guiStrings.commonSrvTab.CBJapanese);
            langSortedList.Add((int)Definitions.ELanguageName.RU_RUSSIAN, guiStrings.commonSrvTab.CBRussian);
            langSortedList.Add((int)Definitions.ELanguageName.IT_ITALIAN, guiStrings.commonSrvTab.CBItalian);
            langSortedList.Add((int)Definitions.ELanguageName.ES_SPANISH, guiStrings.commonSrvTab.CBSpanish);
            langSortedList.Add((int)Definitions.ELanguageName.PT_PORTUGUESE_BRAZIL, guiStrings.commonSrvTab.CBPortuguese_Brazil);
            langSortedList.Add((int)Definitions.ELanguageName.KO_KOREAN, guiStrings.commonSrvTab.CBKorean);
            langSortedList.Add((int)Definitions.ELanguageName.ZH_CHINESE_SIMPLIFIED, guiStrings.commonSrvTab.CBChinese_Simplified);
            langSortedList.Add((int)Definitions.ELanguageName.AR_ARABIC, guiStrings.commonSrvTab.CBArabic);
            langSortedList.Add((int)Definitions.ELanguageName.CS_CZECH, guiStrings.commonSrvTab.CBCzech);
            langSortedList.Add((int)Definitions.ELanguageName.DA_DANISH, guiStrings.commonSrvTab.CBDanish);
            langSortedList.Add((int)Definitions.ELanguageName.EL_GREEK, guiStrings.commonSrvTab.CBGreek);
            langSortedList.Add((int)Definitions.ELanguageName.FI_FINNISH, guiStrings.commonSrvTab.CBFinnish);
            langSortedList.Add((int)Definitions.ELanguageName.HE_HEBREW, guiStrings.commonSrvTab.CBHebrew);
            langSortedList.Add((int)Definitions.ELanguageName.HU_HUNGARIAN, guiStrings.commonSrvTab.CBHungarian);
            langSortedList.Add((int)Definitions.ELanguageName.NL_DUTCH, guiStrings.commonSrvTab.CBDutch);
            langSortedList.Add((int)Definitions.ELanguageName.NO_NORWEGIAN, guiStrings.commonSrvTab.CBNorwegian);
            langSortedList.Add((int)Definitions.ELanguageName.PL_POLISH, guiStrings.commonSrvTab.CBPolish);
            langSortedList.Add((int)Definitions.ELanguageName.PT_PORTUGUESE_PORTUGAL, guiStrings.commonSrvTab.CBPortuguese_Portugal);
            langSortedList.Add((int)Definitions.ELanguageName.SK_SLOVAK, guiStrings.commonSrvTab.CBSlovak);
            langSortedList.Add((int)Definitions.ELanguageName.SL_SLOVENIAN, guiStrings.commonSrvTab.CBSlovenian);
            langSortedList.Add((int)Definitions.ELanguageName.SV_SWEDISH, guiStrings.commonSrvTab.CBSwedish);
            langSortedList.Add((int)Definitions.ELanguageName.TH_THAI, guiStrings.commonSrvTab.CBThai);
            langSortedList.Add((int)Definitions.ELanguageName.TR_TURKISH, guiStrings.commonSrvTab.CBTurkish);

            //windows default language
            langSortedList.Add((int)Definitions.ELanguageName.WINDOWS_DEFAULT, guiStrings.commonSrvTab.CBWindows_Default);

            //set the bind source to datasource of the sorted list
            bsLang.DataSource = langSortedList;

            // free all unused memory.
            GC.Collect();
            // empty the working set.
            Program.EmptyWorkingSet(Process.GetCurrentProcess().Handle);

            // The KVM display setup runs only when provisioning is in the post state and KVM is
            // enabled. Otherwise there is no display-change subscription and no layout is sent.
            if (dataInfo._AMTInfo.AMTProvisionProgress == Definitions.EAMT_PROVISIONING_PROGRESS.PROVISIONING_STATE_POST
                && dataInfo._KVM.KVMEnabled == Definitions.EEnabledStatus.Enabled)
            {
                // SystemEvents is static, so the handler fires on every display change for as long
                // as the subscription exists.
                SystemEvents.DisplaySettingsChanged += SystemEventsDisplaySettingsChanged;

                // Sends the current layout once at start-up, so that it is in place before any
                // display change happens.
                UpdateKVMData();

                if (dataInfo._KVM.KVMsession == Definitions.EConnectionStatus.CONNECTED)
                {
                    // During a connected KVM session, if earlier mouse values were saved,
                    // acceleration is turned off and speed is set to 10. If nothing was saved,
                    // UpdateMouseSettings(true) handles it.
                    if (MouseRegistryValuesExists())
                    {
                        setMouseBalistics(false);
                        setMouseSpeed(10);
                    }
                    else
                        UpdateMouseSettings(true);
                }
            }

            // Registers for device-interface notifications, so the form receives device arrival
            // and removal messages.
            RegisterDriverNotification();
            // Removed again in Dispose, because a static event would otherwise keep this form
            // reachable.
            ThemeManager.ThemeChanged += this.ApplyTheme;
 


            // Set the proportions on the scale before the window gets shown
            SetDpiProportion();
        }

        private bool addScrollWidth = true;

        /// <summary>
        /// The base paint runs first, so the title bar is drawn over the form's normal content.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            this.titleBar.HandlePaint(e);
        }

        /// <summary>
        /// Calls the base first, then lets the title bar manager react to the form being shown.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            this.titleBar.HandleShown(e);
        }
        /// <summary>
        /// Each mouse override runs the base handler before the title bar manager, so normal mouse
        /// events still fire.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            this.titleBar.HandleMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            this.titleBar.HandleMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            this.titleBar.HandleMouseUp(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.titleBar.HandleMouseLeave(e);
        }

        /// <summary>
        /// The ThemeChanged subscription is removed only on an explicit dispose. The designer
        /// components are disposed either way.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ThemeManager.ThemeChanged -= this.ApplyTheme; // Unsubscribe
            }
            if (components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Copies the current theme's form, tooltip and logo settings. Tooltip colors go into
        /// fields rather than controls, so they take effect wherever those fields are read.
        /// </summary>
        private void ApplyTheme()
        {
            this.BackColor = ThemeManager.Colors.Form.BackColor;
            this.ForeColor = ThemeManager.Colors.Form.ForeColor;
            this.toolTipBackColor = ThemeManager.Colors.ToolTip.BackColor;
            this.toolTipForeColor = ThemeManager.Colors.ToolTip.ForeColor;
            this.toolTipBorderColor = ThemeManager.Colors.ToolTip.BorderColor;
            this.picIntelLogo.Image = ThemeManager.Colors.IntelLogo.IntelLogo;
        }

        /// <summary>
        /// Returns true only when both saved values exist. GetDWordRegistryValue gives -1 for a
        /// missing value, and speed is checked first, so a missing speed skips the second read.
        /// </summary>
        private bool MouseRegistryValuesExists()
        {
            int mouseSpeed = RegistryManger.GetDWordRegistryValue("MouseSpeed", Definitions.RegistryType.CurrentUser, "Software\\Intel\\PIcon\\Setting");
            if (mouseSpeed == -1)
            {
                return false;
            }
            int mouseBalistics = RegistryManger.GetDWordRegistryValue("MouseBalistics", Definitions.RegistryType.CurrentUser, "Software\\Intel\\PIcon\\Setting");
            if (mouseBalistics == -1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rebuilds and resends the whole display layout on every display settings change, such as
        /// resolution changes or monitors being attached or removed.
        /// </summary>
        private void SystemEventsDisplaySettingsChanged(object sender, EventArgs e)
        {
            Log.Verbose("SystemEventsDisplaySettingsChanged");
            UpdateKVMData();
        }

        /// <summary>
        /// Builds a four-slot display array from the current screens and the graphics pipe mapping,
        /// puts the display at origin (0,0) in slot 0, fills extra pipes, and sends the result.
        /// Nothing is sent in a remote desktop session or when no pipe mapping is found.
        /// </summary>
        private void UpdateKVMData()
        {
            Log.Verbose("UpdateKVMData started");
            // In a remote desktop session the screens seen are not the local displays, so the
            // method returns before reading anything.
            if (SystemInformation.TerminalServerSession)
            {
                Log.Verbose("IMSS run in remote desktop session");
                return;
            }
            int indexCount;
            // DpiAware is indexed like a screen list. Its Length is the number of screens used
            // below.
            var screen = new DpiAware();
            var screenLength = screen.Length;
            // Firmware generation below 13 allows 3 displays, and anything else allows 4. For
            // example, 12.5 gives 3 and 13.0 gives 4.
            if (dataInfo.commonServicesInfo.FwGeneration < 13.0M)
            {
                dataInfo._KVM.maxDisplayNumber = 3;
            }
            else
            {
                dataInfo._KVM.maxDisplayNumber = 4;
            }
            Log.Verbose($"Max Display Number = {dataInfo._KVM.maxDisplayNumber}");

            // Always holds 4 slots, which is the largest maxDisplayNumber, so loops bounded by
            // maxDisplayNumber stay in range.
            var extendedDisplayParameters = new LmsExtendedDisplayParameters(4);

            // The mapping is looked up in three places in turn: igfx DisplayVal when state
            // separation is on, then igfxn, then the iAlm Device0 key.
            byte[] pipeMapping;

            // check registry key
            if (RegistryManger.GetDWordRegistryValue("EnableStateSeparation", Definitions.RegistryType.LocalMachine, "System\\CurrentControlSet\\Services\\igfx\\Parameters") == 1)
            {
                // gfx driver contains "igfx" registry directories
                Log.Verbose("gfx StateSeparation is enabled.");

                // read "PipeConfig" from "DisplayVal\"
                DeviceRegistry.ReadRegistry("igfx", "DisplayVal\\", "PipeConfig", out pipeMapping);
            }
            else
            {
                // check if gfxn driver
                Log.Verbose("gfx StateSeparation could not be found. trying again with \"igfxn\" instead of \"igfx\"");
                if (RegistryManger.GetDWordRegistryValue("EnableStateSeparation", Definitions.RegistryType.LocalMachine, "System\\CurrentControlSet\\Services\\igfxn\\Parameters") == 1)
                {
                    // gfx driver contains "igfxn" registry directories
                    Log.Verbose("gfxn StateSeparation is enabled.");

                    // read "PipeConfig"
                    DeviceRegistry.ReadRegistry("igfxn", @"", "PipeConfig", out pipeMapping);
                }
                else
                {
                    // EnableStateSeparation key is 0 or driver is old gfx version with no "igfx" directory
                    Log.Verbose("gfx StateSeparation is disabled, or old gfx driver.");

                    // read from "iAlm\Device0" registry directory without "DisplayVal\" dir
                    pipeMapping = RegistryManger.GetBinaryRegistryValue("PipeConfig", Definitions.RegistryType.LocalMachine, "System\\CurrentControlSet\\Services\\iAlm\\Device0");
                }
            }

            // When no mapping was found, the array is never sent and the method only logs its end.
            if (pipeMapping != null)
            {
                Log.Verbose("UpdateKVMData pipeMapping!=null");

                // Slots below the screen count take that screen's bounds and the pipe byte at the
                // same index. Later slots up to the maximum are zeroed. With 2 screens and a
                // maximum of 4, slots 0 and 1 are filled and slots 2 and 3 are zero. The mapping
                // must have at least as many bytes as the screens read here.
                for (indexCount = 0; indexCount < dataInfo._KVM.maxDisplayNumber; indexCount++)
                {
                    Log.Verbose("extendedDisplayParameters.DisplayParameters[" + indexCount + "]\n");

                    extendedDisplayParameters.DisplayParameters[indexCount].IsActive = indexCount < screenLength ? 1 : 0;
                    Log.Verbose("extendedDisplayParameters.DisplayParameters[" + indexCount + "].IsActive:" + extendedDisplayParameters.DisplayParameters[indexCount].IsActive + "\n");

                    extendedDisplayParameters.DisplayParameters[indexCount].SizeX = indexCount < screenLength ? Convert.ToUInt32(screen[indexCount].Bounds.Width) : 0;
                    Log.Verbose("extendedDisplayParameters.DisplayParameters[" + indexCount + "].SizeX:" + extendedDisplayParameters.DisplayParameters[indexCount].SizeX + "\n");

                    extendedDisplayParameters.DisplayParameters[indexCount].SizeY = indexCount < screenLength ? Convert.ToUInt32(screen[indexCount].Bounds.Height) : 0;
                    Log.Verbose("extendedDisplayParameters.DisplayParameters[" + indexCount + "].SizeY:" + extendedDisplayParameters.DisplayParameters[indexCount].SizeY + "\n");

                    extendedDisplayParameters.DisplayParameters[indexCount].UpperLeftX = indexCount < screenLength ? Convert.ToInt32(screen[indexCount].Bounds.X) : 0;
                    Log.Verbose("extendedDisplayParameters.DisplayParameters[" + indexCount + "].UpperLeftX:" + extendedDisplayParameters.DisplayParameters[indexCount].UpperLeftX + "\n");

                    extendedDisplayParameters.DisplayParameters[indexCount].UpperLeftY = indexCount < screenLength ? Convert.ToInt32(screen[indexCount].Bounds.Y) : 0;
                    Log.Verbose("extendedDisplayParameters.DisplayParameters[" + indexCount + "].UpperLeftY:" + extendedDisplayParameters.DisplayParameters[indexCount].UpperLeftY + "\n");

                    // The pipe byte is matched to the screen by position only. Screen i uses
                    // pipeMapping[i].
                    extendedDisplayParameters.DisplayParameters[indexCount].Pipe = indexCount < screenLength ? Convert.ToUInt32(pipeMapping[indexCount]) : 0;

                    Log.Verbose("extendedDisplayParameters.DisplayParameters[" + indexCount + "].Pipe:" + extendedDisplayParameters.DisplayParameters[indexCount].Pipe + "\n");
                }

                // When slot 0 isn't at origin (0,0), the first other filled slot at the origin
                // swaps all six fields with slot 0. For example, screens at (1920,0) and (0,0) end
                // up with the origin screen in slot 0. If no slot is at the origin, the order is
                // left unchanged.
                if (extendedDisplayParameters.DisplayParameters[0].UpperLeftX != 0 || extendedDisplayParameters.DisplayParameters[0].UpperLeftY != 0)
                {
                    var isSwitched = false;
                    // isSwitched stops the loop after the first swap, so at most one exchange
                    // happens.
                    for (var i = 1; i < screenLength && i < dataInfo._KVM.maxDisplayNumber && !isSwitched; i++)
                    {
                        if (extendedDisplayParameters.DisplayParameters[i].UpperLeftX == 0 && extendedDisplayParameters.DisplayParameters[i].UpperLeftY == 0)
                        {
                            var isActive = extendedDisplayParameters.DisplayParameters[0].IsActive;
                            extendedDisplayParameters.DisplayParameters[0].IsActive = extendedDisplayParameters.DisplayParameters[i].IsActive;
                            extendedDisplayParameters.DisplayParameters[i].IsActive = isActive;

                            var sizeX = extendedDisplayParameters.DisplayParameters[0].SizeX;
                            extendedDisplayParameters.DisplayParameters[0].SizeX = extendedDisplayParameters.DisplayParameters[i].SizeX;
                            extendedDisplayParameters.DisplayParameters[i].SizeX = sizeX;

                            var sizeY = extendedDisplayParameters.DisplayParameters[0].SizeY;
                            extendedDisplayParameters.DisplayParameters[0].SizeY = extendedDisplayParameters.DisplayParameters[i].SizeY;
                            extendedDisplayParameters.DisplayParameters[i].SizeY = sizeY;

                            var upperLeftX = extendedDisplayParameters.DisplayParameters[0].UpperLeftX;
                            extendedDisplayParameters.DisplayParameters[0].UpperLeftX = extendedDisplayParameters.DisplayParameters[i].UpperLeftX;
                            extendedDisplayParameters.DisplayParameters[i].UpperLeftX = upperLeftX;

                            var upperLeftY = extendedDisplayParameters.DisplayParameters[0].UpperLeftY;
                            extendedDisplayParameters.DisplayParameters[0].UpperLeftY = extendedDisplayParameters.DisplayParameters[i].UpperLeftY;
                            extendedDisplayParameters.DisplayParameters[i].UpperLeftY = upperLeftY;

                            var pipe = extendedDisplayParameters.DisplayParameters[0].Pipe;
                            extendedDisplayParameters.DisplayParameters[0].Pipe = extendedDisplayParameters.DisplayParameters[i].Pipe;
                            extendedDisplayParameters.DisplayParameters[i].Pipe = pipe;

                            isSwitched = true;
                        }
                    }
                }
                // Counts the nonzero bytes across the whole mapping, not only the first
                // maxDisplayNumber entries.
                var activeDisplays = 0;
                for (indexCount = 0; indexCount < pipeMapping.Length; indexCount++)
                {
                    if (pipeMapping[indexCount] != 0)
                        activeDisplays++;
                }
                // Extra pipes beyond the reported screens get slots that copy slot 0's size and
                // origin but keep their own pipe byte. With 1 screen and 3 active pipes the loop
                // runs for index 1 and 2, since the bound is activeDisplays. No slot past the
                // maximum display number is filled.
                if (activeDisplays > screenLength)
                {
                    // The pipe value comes from the byte at the slot's own index, not from the
                    // position of the n-th nonzero byte.
                    for (indexCount = screenLength; indexCount < activeDisplays && indexCount < dataInfo._KVM.maxDisplayNumber; indexCount++)
                    {
                        extendedDisplayParameters.DisplayParameters[indexCount].IsActive = 1;
                        extendedDisplayParameters.DisplayParameters[indexCount].SizeX = extendedDisplayParameters.DisplayParameters[0].SizeX;
                        extendedDisplayParameters.DisplayParameters[indexCount].SizeY = extendedDisplayParameters.DisplayParameters[0].SizeY;
                        extendedDisplayParameters.DisplayParameters[indexCount].UpperLeftX = extendedDisplayParameters.DisplayParameters[0].UpperLeftX;
                        extendedDisplayParameters.DisplayParameters[indexCount].UpperLeftY = extendedDisplayParameters.DisplayParameters[0].UpperLeftY;
                        extendedDisplayParameters.DisplayParameters[indexCount].Pipe = pipeMapping[indexCount];
                    }
                }

                Log.Verbose("Final Array:");
                // Logs every slot up to the maximum, including the zeroed ones, just before
                // sending.
                for (indexCount = 0; indexCount < dataInfo._KVM.maxDisplayNumber; indexCount++)
                {
                    Log.Verbose("extendedDisplayParameters.DisplayParameters[" + indexCount + "].IsActive:" + extendedDisplayParameters.DisplayParameters[indexCount].IsActive + "\n");
                    Log.Verbose("extendedDisplayParameters.DisplayParameters[" + indexCount + "].SizeX:" + extendedDisplayParameters.DisplayParameters[indexCount].SizeX + "\n");
                    Log.Verbose("extendedDisplayParameters.DisplayParameters[" + indexCount + "].SizeY:" + extendedDisplayParameters.DisplayParameters[indexCount].SizeY + "\n");
                    Log.Verbose("extendedDisplayParameters.DisplayParameters[" + indexCount + "].UpperLeftX:" + extendedDisplayParameters.DisplayParameters[indexCount].UpperLeftX + "\n");
                    Log.Verbose("extendedDisplayParameters.DisplayParameters[" + indexCount + "].UpperLeftY:" + extendedDisplayParameters.DisplayParameters[indexCount].UpperLeftY + "\n");
                    Log.Verbose("extendedDisplayParameters.DisplayParameters[" + indexCount + "].Pipe:" + extendedDisplayParameters.DisplayParameters[indexCount].Pipe + "\n");
                }
                // Sends the array together with the slot count, so the receiver reads only the
                // first maxDisplayNumber slots.
                DataProvider.UpdateScreenSetting(extendedDisplayParameters, dataInfo._KVM.maxDisplayNumber);
            }
            Log.Verbose("UpdateKVMData ended");
        }

        /// <summary>
        /// Holds toasts kept for a later resend attempt.
        /// </summary>
        private List<ToastResendData> failedToasts = new List<ToastResendData>();
        #region driver notification

        /// <summary>
        /// Registers for driver notification.
        /// </summary>
        private void RegisterDriverNotification()
        {
            // Describes a device-interface filter. dbcc_size must equal the marshalled struct size
            // so the system reads the structure correctly.
            Native.DEV_BROADCAST_DEVICEINTERFACE devBrohd = new Native.DEV_BROADCAST_DEVICEINTERFACE();
            int size = Marshal.SizeOf(devBrohd);
            devBrohd.dbcc_size = size;
            devBrohd.dbcc_devicetype = Native.DBT_DEVTYP_DEVICEINTERFACE;
            devBrohd.dbcc_reserved = 0;
            devBrohd.dbcc_name = 0;

            // The structure is copied to unmanaged memory because RegisterDeviceNotification takes
            // a pointer.
            IntPtr buffer = Marshal.AllocHGlobal(size);

            // Restricts notifications to the device interface class Native.GUID_NETWORK_INTERFACE.
            devBrohd.dbcc_classguid = Native.GUID_NETWORK_INTERFACE;

            Marshal.StructureToPtr(devBrohd, buffer, true);

            // A flags value of 0 means the handle is a window handle, so notifications arrive as
            // WM_DEVICECHANGE messages to this form. A zero return means registration failed, and
            // the error code is only logged.
            if (IntPtr.Zero == Native.RegisterDeviceNotification(this.Handle, buffer, 0))
            {
                Log.Error("error: " + Native.GetLastError().ToString());
            }
        }

        #endregion

        /// <summary>
        /// Keyed by ELanguageName value and bound to the language combo through bsLang.
        /// </summary>
        private readonly SortedList langSortedList = new SortedList();

        private readonly BindingSource bsLang = new BindingSource();

        #region prev mouse settings

        /// <summary>
        /// Gets the mouse speed.
        /// </summary>
        /// <returns>
        /// mouse speed
        /// </returns>
        private int getMouseSpeed()
        {
            // SPI_GETMOUSESPEED writes one value, the system speed from 1 to 20, where 10 is the
            // Windows default. Only the first element is read.
            uint[] speed = new uint[3];
            Native.SystemParametersInfo(Native.SPI_GETMOUSESPEED, 0, speed, 0);
            return Convert.ToInt32(speed[0]);
        }

        /// <summary>
        /// Gets the mouse balistics.
        /// </summary>
        /// <returns>
        /// mouse balistics
        /// </returns>
        private int getMouseBalistics()
        {
            // SPI_GETMOUSE fills three values: two thresholds and the acceleration flag. Index 2
            // is the acceleration flag that this method returns.
            uint[] balistics = new uint[3];
            Native.SystemParametersInfo(Native.SPI_GETMOUSE, 0, balistics, 0);
            return Convert.ToInt32(balistics[2]);
        }

        /// <summary>
        /// Sets the mouse speed.
        /// </summary>
        /// <param name="speed">new speed</param>
        /// <returns>
        /// return 0 on success
        /// </returns>
        private int setMouseSpeed(uint speed)
        {
            Log.Verbose("KVMExtendedDisplay: Mouse speed changed to " + speed);
            // The speed is passed directly as the parameter value. The flags write the change to
            // the user profile and broadcast it to other windows.
            return Native.SystemParametersInfo(Native.SPI_SETMOUSESPEED, 0, speed, Native.SPIF_SENDCHANGE | Native.SPIF_UPDATEINIFILE);
        }

        /// <summary>
        /// Sets the mouse balistics.
        /// </summary>
        /// <param name="balistics">mouse balistics</param>
        /// <returns>
        /// return 0 on success
        /// </returns>
        private int setMouseBalistics(bool balistics)
        {
            if (balistics)
                Log.Verbose("KVMExtendedDisplay: Mouse balistics enabled");
            else
                Log.Verbose("KVMExtendedDisplay: Mouse balistics disabled");

            // Reads the current three values first, so the two thresholds are written back
            // unchanged and only the acceleration flag at index 2 changes.
            uint[] rgiNewMouseParameters = new uint[3];
            Native.SystemParametersInfo(Native.SPI_GETMOUSE, 0, rgiNewMouseParameters, 0);

            if (balistics)
                rgiNewMouseParameters[2] = 1;
            else
                rgiNewMouseParameters[2] = 0;

            return Native.SystemParametersInfo(Native.SPI_SETMOUSE, 0, rgiNewMouseParameters, Native.SPIF_SENDCHANGE | Native.SPIF_UPDATEINIFILE);
        }

        /// <summary>
        /// Gets the previous mouse balistic.
        /// </summary>
        /// <returns>previous mouse balistic</returns>
        private bool getPreviousMouseBalistic()
        {
            // get previous mouse balistic value from registry
            int mouseBalistics = RegistryManger.GetDWordRegistryValue("MouseBalistics", Definitions.RegistryType.CurrentUser, "Software\\Intel\\PIcon\\Setting");

            // A missing value counts as false, and any nonzero stored value counts as true.
            return (mouseBalistics != -1 && Convert.ToBoolean(mouseBalistics));
        }

        /// <summary>
        /// Gets the previous mouse speed.
        /// </summary>
        /// <returns>previous mouse speed</returns>
        private int getPreviousMouseSpeed()
        {
            // get previous mouse speed value from registry
            int mouseSpeed = Convert.ToInt32(RegistryManger.GetDWordRegistryValue("MouseSpeed", Definitions.RegistryType.CurrentUser, "Software\\Intel\\PIcon\\Setting"));

            // A missing saved speed falls back to 10, which is the same value the constructor sets
            // during a connected session.
            return (mouseSpeed == -1 ? 10 : mouseSpeed);
        }

        /// <summary>
        /// Gets the SBT disable display mode.
        /// </summary>
        /// <returns>
        /// if enabled returns true, otherwise returns false
        /// </returns>
        private bool getSBTDisableDisplayMode()
        {
            // get reg key value
            int sbtDisableDisplayMode = RegistryManger.GetDWordRegistryValue("DisableSBT", Definitions.RegistryType.LocalMachine, "Software\\Intel\\PIcon\\Setting");

            // Read from the machine-wide settings key rather than the user key. A missing or zero
            // value gives false.
            return (sbtDisableDisplayMode != -1 && Convert.ToBoolean(sbtDisableDisplayMode));
        }
        #endregion
    }
}
