/*
 * Builds the main tray form and ties it to KVM display and pointer state. The constructor loads
 * toast support, the sixteen animation icons and seven System.Timers timers, none of them started
 * here. It then stores the shared data objects, registers the stop-session hot key and the alert
 * handler, shows pending balloons and fills the language list. When provisioning has reached its
 * post state and KVM is enabled, UpdateKVMData sends the current screen layout once and again
 * after every display change. The mouse helpers read and write pointer speed and acceleration
 * through SystemParametersInfo, and they fall back on values saved under the application's
 * per-user Setting registry key.
 */
using System;
using System.Security;
using System.Drawing;
using System.Windows.Forms;
using System.Management;
using System.Threading;
using System.Globalization;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms.VisualStyles;

using PrivacyIconClientGui.Common;
using PrivacyIconClientGui.DAL;
using PrivacyIconClientGui.BL;
using PrivacyIconClientGui.Properties;
using System.Security.Permissions;
using Microsoft.Win32;
using System.Drawing.Text;

namespace PrivacyIconClientGui
{
    public sealed partial class MainForm : Form
    {
        /// <summary>
        /// Initialised to 1 here, before SetDpiProportion is called as the last step of the
        /// constructor.
        /// </summary>
        private float dpiProportion = 1;
        private List<PrivacyIconClientGui.Common.ToastResendData> failedToasts = new List<ToastResendData>();
        private PrivacyIconClientGui.Common.Definitions.EAMTConnectionTrigger _lastConnectionTrigger = Definitions.EAMTConnectionTrigger.REMOTE_ACCESS_CONNECTION_TRIGGER_UNKNOWN;
        private bool _isFCFHWirelessSession = true;

        // used as the language combobox data source
        private readonly SortedList langSortedList = new SortedList();
        /// <summary>
        /// Its DataSource is set to langSortedList only after the list has been filled in the
        /// constructor.
        /// </summary>
        private readonly BindingSource bsLang = new BindingSource();

        /// <summary>
        /// Under code access security, the link demand requires the immediate caller to hold
        /// unrestricted EnvironmentPermission.
        /// </summary>
        [EnvironmentPermissionAttribute(SecurityAction.LinkDemand, Unrestricted = true)]
        public MainForm(ref PrivacyIconClientGui.Common.DataInfo data, ref PrivacyIconClientGui.Common.GUIStrings guiStrs, ref PrivacyIconClientGui.BL.DataInfoBusLogic dataBL)
        {
            StopKVMToolStripItem = null;
            Log.Verbose("MainForm constructor");
            InitializeComponent();

			// There are two separate checks: IsToastSupported() decides whether the toast assembly
			// is loaded, and the ToastSupported property then decides whether the balloon-tip
			// handlers are also registered as the toast click, close and failure callbacks.
			if( ToastNotificationManager.IsToastSupported())
			{
				ToastNotificationManager.LoadAssembly();
			}
            if (ToastNotificationManager.ToastSupported)
            {
                ToastNotificationManager.SetCallbacks(notifyIcon_BalloonTipClicked, notifyIcon_BalloonTipClosed, notifyIcon_BalloonTipFailed);
            }
            // The array size and the sixteen assignments below must match. Adding a frame means
            // growing the array as well.
            IconArrKVMConnected = new Icon[16];
            IconArrKVMConnected[0] = Resources.imss_turning_key_01;
            IconArrKVMConnected[1] = Resources.imss_turning_key_02;
            IconArrKVMConnected[2] = Resources.imss_turning_key_03;
            IconArrKVMConnected[3] = Resources.imss_turning_key_04;
            IconArrKVMConnected[4] = Resources.imss_turning_key_05;
            IconArrKVMConnected[5] = Resources.imss_turning_key_06;
            IconArrKVMConnected[6] = Resources.imss_turning_key_07;
            IconArrKVMConnected[7] = Resources.imss_turning_key_08;
            IconArrKVMConnected[8] = Resources.imss_turning_key_09;
            IconArrKVMConnected[9] = Resources.imss_turning_key_10;
            IconArrKVMConnected[10] = Resources.imss_turning_key_11;
            IconArrKVMConnected[11] = Resources.imss_turning_key_12;
            IconArrKVMConnected[12] = Resources.imss_turning_key_13;
            IconArrKVMConnected[13] = Resources.imss_turning_key_14;
            IconArrKVMConnected[14] = Resources.imss_turning_key_15;
            IconArrKVMConnected[15] = Resources.imss_turning_key_16;

            // The timer repeats every second. Enabled is never set, and a System.Timers.Timer
            // starts disabled. No SynchronizingObject is set, so Elapsed fires on a thread-pool
            // thread and any UI work in the handler must be marshalled.
            timer_CIRA_ = new System.Timers.Timer();
            timer_CIRA_.Elapsed += new System.Timers.ElapsedEventHandler(this.timer_CIRA_Tick);
            timer_CIRA_.Interval = 1000;
            timer_CIRA_.AutoReset = true;
            
            // This one repeats every 100 ms once enabled. It is explicitly left off until a
            // session needs the animation.
            timer_KVMConnectedIcon_ = new System.Timers.Timer();
            timer_KVMConnectedIcon_.Elapsed += new System.Timers.ElapsedEventHandler(this.timerKVMIcon_Tick);
            timer_KVMConnectedIcon_.Interval = 100;
            timer_KVMConnectedIcon_.AutoReset = true;
            timer_KVMConnectedIcon_.Enabled = false;

            // It fires once, 30 seconds after being enabled, because AutoReset is false.
            timer_CIRA_disconnect_ = new System.Timers.Timer();
            timer_CIRA_disconnect_.Elapsed += new System.Timers.ElapsedEventHandler(this.timer_CIRA_disconnect_Tick);
            timer_CIRA_disconnect_.Interval = 30000;
            timer_CIRA_disconnect_.AutoReset = false;
            timer_CIRA_disconnect_.Enabled = false;

            // It repeats every 3 seconds while enabled.
            timer_UNPROVISIONED_ReloadData_ = new System.Timers.Timer();
            timer_UNPROVISIONED_ReloadData_.Elapsed += new System.Timers.ElapsedEventHandler(this.timer_UNPROVISIONED_ReloadData_Tick);
            timer_UNPROVISIONED_ReloadData_.Interval = 3000;
            timer_UNPROVISIONED_ReloadData_.AutoReset = true;
            timer_UNPROVISIONED_ReloadData_.Enabled = false;

            // It fires once after 10 seconds. Like timer_CIRA_, it stays off because Enabled
            // defaults to false.
            timer_LoadFWData_ = new System.Timers.Timer();
            timer_LoadFWData_.Elapsed += new System.Timers.ElapsedEventHandler(this.timer_LoadFWData_Tick);
            timer_LoadFWData_.Interval = 10000;
            timer_LoadFWData_.AutoReset = false;

            // It fires once, 10 seconds after being enabled.
            timer_CILAConnectionClicked_ = new System.Timers.Timer();
            timer_CILAConnectionClicked_.Elapsed += new System.Timers.ElapsedEventHandler(this.timer_CILAConnectionClicked_Tick);
            timer_CILAConnectionClicked_.Interval = 10000;
            timer_CILAConnectionClicked_.AutoReset = false;
            timer_CILAConnectionClicked_.Enabled = false;

            // It fires once, 3 seconds after being enabled.
            timer_ResendToast_ = new System.Timers.Timer();
            timer_ResendToast_.Elapsed += new System.Timers.ElapsedEventHandler(timer_ResendToast_tick);
            timer_ResendToast_.Interval = 3000;
            timer_ResendToast_.AutoReset = false;
            timer_ResendToast_.Enabled = false;

            SetStyle(ControlStyles.ContainerControl | ControlStyles.SupportsTransparentBackColor, true);

            cbUCLanguages.Tag = 0;
            cbMEMessageSize.Tag = 0;

            // Each branch hides only one of the two green identifier pictures: the left one under
            // a right-to-left UI culture, the right one otherwise. The form and the tab container
            // also mirror their layout in the right-to-left case.
            if (Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft)
            {
                RightToLeft = RightToLeft.Yes;
                this.RightToLeftLayout = true;
                this.pictureBoxGreenIdentifierLeft.Visible = false;
                this.tabMainContainer.RightToLeftLayout = true;

            }
            else
            {
                this.pictureBoxGreenIdentifierRight.Visible = false;
            }

            // The ref parameters are only read. Each field takes the value the caller's variable
            // holds now, so reassigning that variable later does not change these fields.
            this.dataInfo = data;
            this.guiStrings = guiStrs;
            this.dataInfoBL = dataBL;

			// When several processes match, only the first one in the returned array is recorded.
			// When none match, prevLMS_pid keeps its earlier value.
			var processes = System.Diagnostics.Process.GetProcessesByName("LMS");
            if (processes != null && processes.Length > 0)
            {
                prevLMS_pid = processes[0].Id;
            }

            UpdateContextMenu();
            UpdateNotificationIcon();

            notificationBalloon = new NotificationBalloon(ref notifyIcon);
            MouseClickLocation = new Point();

            // Start kvm hot key
            kvmHotKey = new KVMHotKey(this.Handle);
            KVMHotKey.KeyModifiers hotKeyModifier = (KVMHotKey.KeyModifiers)dataInfo.generalInformation.StopSessionHotkeyModifiers;
            Keys hotKeyMainForm = (Keys)dataInfo.generalInformation.StopSessionsHotkey;
            if(!KVMHotKey.RegisterMainFormHotKey(hotKeyModifier, hotKeyMainForm))
            {
                Log.Warning("MainForm::RegisterMainFormHotKey failed <"+ hotKeyModifier + "+" + hotKeyMainForm + ">");
            }

            Alert.LMSAlert += new LMSAlertDelegate(LMSAlertEventHandler);

            MainContainerLastSelectedIndex = 0;

            btnApply.Enabled = false;
            enable_UC_Apply = false;


            // Balloon popup
            List<EventData> eventsToShow;
            // Each pending event is localised and shown in the order the data layer returns it. An
            // empty list shows nothing.
            dataInfoBL.dataInfoDAL.BalloonsToShow(out eventsToShow);
            foreach (EventData eventData in eventsToShow)
            {
                string eventMessage;
                dataInfoBL.dataInfoDAL.LocalizeBalloonString(eventData, out eventMessage);
                notificationBalloon.ShowNotification( eventData,  eventMessage); 
            }

            // SortedList orders its entries by key, so 100 (Windows default) always sorts after
            // the 0 to 26 languages. Add throws on a duplicate key, so every number must be
            // unique.
            langSortedList.Clear();
            langSortedList.Add(0, guiStrings.commonSrvTab.CBEnglish);
            langSortedList.Add(1, guiStrings.commonSrvTab.CBFrench);
            langSortedList.Add(2, guiStrings.commonSrvTab.CBGerman);
            langSortedList.Add(3, guiStrings.commonSrvTab.CBChinese_Traditional);
            langSortedList.Add(4, guiStrings.commonSrvTab.CBJapanese);
            langSortedList.Add(5, guiStrings.commonSrvTab.CBRussian);
            langSortedList.Add(6, guiStrings.commonSrvTab.CBItalian);
            langSortedList.Add(7, guiStrings.commonSrvTab.CBSpanish);
            langSortedList.Add(8, guiStrings.commonSrvTab.CBPortuguese_Brazil);
            langSortedList.Add(9, guiStrings.commonSrvTab.CBKorean);
            langSortedList.Add(10, guiStrings.commonSrvTab.CBChinese_Simplified);
            langSortedList.Add(11, guiStrings.commonSrvTab.CBArabic);
            langSortedList.Add(12, guiStrings.commonSrvTab.CBCzech);
            langSortedList.Add(13, guiStrings.commonSrvTab.CBDanish);
            langSortedList.Add(14, guiStrings.commonSrvTab.CBGreek);
            langSortedList.Add(15, guiStrings.commonSrvTab.CBFinnish);
            langSortedList.Add(16, guiStrings.commonSrvTab.CBHebrew);
            langSortedList.Add(17, guiStrings.commonSrvTab.CBHungarian);
            langSortedList.Add(18, guiStrings.commonSrvTab.CBDutch);
            langSortedList.Add(19, guiStrings.commonSrvTab.CBNorwegian);
            langSortedList.Add(20, guiStrings.commonSrvTab.CBPolish);
            langSortedList.Add(21, guiStrings.commonSrvTab.CBPortuguese_Portugal);
            langSortedList.Add(22, guiStrings.commonSrvTab.CBSlovak);
            langSortedList.Add(23, guiStrings.commonSrvTab.CBSlovenian);
            langSortedList.Add(24, guiStrings.commonSrvTab.CBSwedish);
            langSortedList.Add(25, guiStrings.commonSrvTab.CBThai);
            langSortedList.Add(26, guiStrings.commonSrvTab.CBTurkish);
            langSortedList.Add(100, guiStrings.commonSrvTab.CBWindows_Default);
            bsLang.DataSource = langSortedList;

            GC.Collect();

            IntPtr pHandle = Process.GetCurrentProcess().Handle;
            Program.EmptyWorkingSet(pHandle);

            // Both conditions must hold. Only then is the form subscribed to the static
            // DisplaySettingsChanged event, which keeps a reference to it, and only then is the
            // layout pushed and the mouse state adjusted.
            if ((dataInfo._AMTInfo.AMTProvisionProgress == Definitions.EAMT_PROVISIONING_PROGRESS.PROVISIONING_STATE_POST) && 
                (dataInfo._KVM.KVMEnabled == Definitions.EEnabledStatus.Enabled))
            {
                SystemEvents.DisplaySettingsChanged += new EventHandler(this.SystemEventsDisplaySettingsChanged);
                this.UpdateKVMData();
				// For a connected session there are two paths. If both saved mouse values exist,
				// acceleration is turned off and speed is set to 10. Otherwise
				// UpdateMouseSettings(true) decides.
				if (dataInfo._KVM.KVMsession == Definitions.EConnectionStatus.CONNECTED)
				{
					if (this.MouseRegistryValuesExists())
					{
						this.setMouseBalistics(false);
						// 10 is also the speed that getPreviousMouseSpeed returns when no speed
						// has been saved.
						this.setMouseSpeed(10);
					}
					else
					{
						this.UpdateMouseSettings(true);
					}
				}
            }

            // This must run after a window handle exists, because the registration targets
            // this.Handle.
            RegisterDriverNotification();

            SystemEvents.UserPreferenceChanged += new UserPreferenceChangedEventHandler(SystemEvents_UserPreferenceChanged);

            // High contrast is checked only once here. In that mode, buttons get a hand cursor and
            // history rows get a fixed white background with black text.
            if (SystemInformation.HighContrast)
            {
                this.btn_ReturnControl.Cursor = Cursors.Hand;
                this.btnApply.Cursor = Cursors.Hand;
                this.btnAuditLogs.Cursor = Cursors.Hand;
                this.btnChangeHotkey.Cursor = Cursors.Hand;
                this.btnFCFHRequest.Cursor = Cursors.Hand;
                this.btnClose.Cursor = Cursors.Hand;
                this.btnExtendedSystemDetails.Cursor = Cursors.Hand;
                this.btnNetworkDetails.Cursor = Cursors.Hand;
                this.btnOK.Cursor = Cursors.Hand;
                this.btnStopSessions.Cursor = Cursors.Hand;
                this.btnWebUI.Cursor = Cursors.Hand;

                this.DGhistoryEventDataGrid.RowTemplate.DefaultCellStyle.BackColor = Color.White;
                this.DGhistoryEventDataGrid.RowTemplate.DefaultCellStyle.ForeColor = Color.Black;
            }

            // Set DPI proportion for high DPI screens
            SetDpiProportion();
        }

        /// <summary>
        /// Returns true only if both MouseSpeed and MouseBalistics are present.
        /// GetDWordRegistryValue returns -1 for a missing value, so a value that was actually
        /// stored as -1 also counts as missing.
        /// </summary>
        private bool MouseRegistryValuesExists()
        {
            int speed = PrivacyIconClientGui.Common.RegistryManger.GetDWordRegistryValue("MouseSpeed", Definitions.RegistryType.CurrentUser, @"Software\Intel\PIcon\Setting");
            if (speed == -1)
            {
                return false;
            }

            int balistic = PrivacyIconClientGui.Common.RegistryManger.GetDWordRegistryValue("MouseBalistics", Definitions.RegistryType.CurrentUser, @"Software\Intel\PIcon\Setting");
            if (balistic == -1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Re-sends the whole layout on every display change. The subscription exists only when the
        /// constructor's provisioning and KVM condition held.
        /// </summary>
        private void SystemEventsDisplaySettingsChanged(object sender, EventArgs e)
        {
            Log.Verbose("SystemEventsDisplaySettingsChanged");
            this.UpdateKVMData();
        }

        /// <summary>
        /// Does nothing in a Terminal Services session. It also does nothing when the PipeConfig
        /// value is absent, in which case DataProvider is never called.
        /// </summary>
        private void UpdateKVMData()
        {
            Log.Verbose("UpdateKVMData started");
            if (SystemInformation.TerminalServerSession)
            {
                Log.Verbose("IMSS run in remote desktop session");
                return;
            }
            
			// Screens beyond maxDisplayNumber are ignored, because every loop below stops at the
			// array size.
			int displayParametersCount = Screen.AllScreens.Length;
            AMT_COM_InterfaceLib.EXTENDED_DISPLAY_PARAMETERS_ extendedDisplayParameters = new AMT_COM_InterfaceLib.EXTENDED_DISPLAY_PARAMETERS_();
            extendedDisplayParameters.DisplayParameters = new AMT_COM_InterfaceLib.DISPLAY_PARAMETERS_[dataInfo._KVM.maxDisplayNumber];

            // Map displays to KVM pipes via registry
            byte[] pipeMapping = PrivacyIconClientGui.Common.RegistryManger.GetBinaryRegistryValue("PipeConfig", Definitions.RegistryType.LocalMachine, @"System\CurrentControlSet\Services\iAlm\Device0");
            // The per-slot loop reads pipeMapping[i] for each active slot. The registry value must
            // therefore have at least min(screens, maxDisplayNumber) bytes, or the loop throws.
            if (pipeMapping != null)
            {
                Log.Verbose("UpdateKVMData pipeMapping!=null");
                for (int i = 0; i < dataInfo._KVM.maxDisplayNumber; i++)
                {
                    Log.Verbose("extendedDisplayParameters.DisplayParameters[" + i + "]\n");
                    // Slots past the number of screens keep all fields at zero and are marked
                    // inactive, with 0 meaning false.
                    extendedDisplayParameters.DisplayParameters[i].IsActive = (i < displayParametersCount) ? 1 : 0; //1 is true
                    Log.Verbose("extendedDisplayParameters.DisplayParameters[" + i + "].IsActive:" + extendedDisplayParameters.DisplayParameters[i].IsActive + "\n");
                    extendedDisplayParameters.DisplayParameters[i].SizeX = (i < displayParametersCount) ? Convert.ToUInt32(Screen.AllScreens[i].Bounds.Width) : 0;
                    Log.Verbose("extendedDisplayParameters.DisplayParameters[" + i + "].SizeX:" + extendedDisplayParameters.DisplayParameters[i].SizeX + "\n");
                    extendedDisplayParameters.DisplayParameters[i].SizeY = (i < displayParametersCount) ? Convert.ToUInt32(Screen.AllScreens[i].Bounds.Height) : 0;
                    Log.Verbose("extendedDisplayParameters.DisplayParameters[" + i + "].SizeY:" + extendedDisplayParameters.DisplayParameters[i].SizeY + "\n");
                    extendedDisplayParameters.DisplayParameters[i].UpperLeftX = (i < displayParametersCount) ? Convert.ToInt32(Screen.AllScreens[i].Bounds.X) : 0;
                    Log.Verbose("extendedDisplayParameters.DisplayParameters[" + i + "].UpperLeftX:" + extendedDisplayParameters.DisplayParameters[i].UpperLeftX + "\n");
                    extendedDisplayParameters.DisplayParameters[i].UpperLeftY = (i < displayParametersCount) ? Convert.ToInt32(Screen.AllScreens[i].Bounds.Y) : 0;
                    Log.Verbose("extendedDisplayParameters.DisplayParameters[" + i + "].UpperLeftY:" + extendedDisplayParameters.DisplayParameters[i].UpperLeftY + "\n");
                    // Pipes are matched by position: slot i gets the i-th byte of PipeConfig, in
                    // Screen.AllScreens order.
                    extendedDisplayParameters.DisplayParameters[i].Pipe= (i < displayParametersCount) ? Convert.ToUInt32(pipeMapping[i]) : 0;
                    Log.Verbose("extendedDisplayParameters.DisplayParameters[" + i + "].Pipe:" + extendedDisplayParameters.DisplayParameters[i].Pipe + "\n");
                }

				/************************************
				 * Move first display in place:
				 * i.e if LMS thinks display 2 as 1st, get it back as 1st
				 ***********************************/
				if (extendedDisplayParameters.DisplayParameters[0].UpperLeftX != 0 || extendedDisplayParameters.DisplayParameters[0].UpperLeftY != 0)
				{
					// Searches only active slots for the first screen whose origin is (0,0) and
					// swaps every field with slot 0, including the pipe. Example: AllScreens[0] at
					// (1920,0) and AllScreens[1] at (0,0) leave slot 0 holding the (0,0) screen
					// with pipe byte 1. If no screen sits at the origin, the order is left as is.
					bool offsetDisplayFound = false;
					for (int used = 1; used < displayParametersCount && used < dataInfo._KVM.maxDisplayNumber && !offsetDisplayFound; used++)
					{
						if (extendedDisplayParameters.DisplayParameters[used].UpperLeftX == 0 && extendedDisplayParameters.DisplayParameters[used].UpperLeftY == 0)
						{
							int tempInt = extendedDisplayParameters.DisplayParameters[0].IsActive;
							extendedDisplayParameters.DisplayParameters[0].IsActive = extendedDisplayParameters.DisplayParameters[used].IsActive;
							extendedDisplayParameters.DisplayParameters[used].IsActive = tempInt;
							uint tempUint = extendedDisplayParameters.DisplayParameters[0].SizeX;
							extendedDisplayParameters.DisplayParameters[0].SizeX = extendedDisplayParameters.DisplayParameters[used].SizeX;
							extendedDisplayParameters.DisplayParameters[used].SizeX = tempUint;
							tempUint = extendedDisplayParameters.DisplayParameters[0].SizeY;
							extendedDisplayParameters.DisplayParameters[0].SizeY = extendedDisplayParameters.DisplayParameters[used].SizeY;
							extendedDisplayParameters.DisplayParameters[used].SizeY = tempUint;
							tempInt = extendedDisplayParameters.DisplayParameters[0].UpperLeftX;							
							extendedDisplayParameters.DisplayParameters[0].UpperLeftX = extendedDisplayParameters.DisplayParameters[used].UpperLeftX;
							extendedDisplayParameters.DisplayParameters[used].UpperLeftX = tempInt;							
							tempInt = extendedDisplayParameters.DisplayParameters[0].UpperLeftY;
							extendedDisplayParameters.DisplayParameters[0].UpperLeftY = extendedDisplayParameters.DisplayParameters[used].UpperLeftY;
							extendedDisplayParameters.DisplayParameters[used].UpperLeftY = tempInt;
							tempUint = extendedDisplayParameters.DisplayParameters[0].Pipe;
							extendedDisplayParameters.DisplayParameters[0].Pipe = extendedDisplayParameters.DisplayParameters[used].Pipe;
							extendedDisplayParameters.DisplayParameters[used].Pipe = tempUint;
							offsetDisplayFound = true;
						}
					}
				}

				/************************************
				 * Check if there are more in use pipes than registered screens.
				 * if there are, fill all not-registered pipes as a clone of the first
				 ***********************************/
				int workingPipes = 0;
				// Counts non-zero bytes across the whole PipeConfig value, not just the first
				// maxDisplayNumber bytes. For example, {1,2,0,3} gives 3.
				for (int i = 0; i < pipeMapping.Length; i++)
				{
					if (pipeMapping[i] != 0)
					{
						workingPipes++;
					}
				}
				if (workingPipes > displayParametersCount)
				{
					// This loop covers slots from displayParametersCount up to, but not including,
					// workingPipes, within the array size. Example: with 1 screen and 3 non-zero
					// pipes it fills slots 1 and 2. With 2 screens and 3 pipes it fills slot 2.
					for(int i = displayParametersCount; i < workingPipes && i < dataInfo._KVM.maxDisplayNumber; i++)
					{
						// The clones copy slot 0 after the swap, so they take the geometry of the
						// screen at the origin. Each clone's pipe still comes from PipeConfig at
						// its own index: with one screen and {1,2,3}, slot 2 gets pipe 3.
						extendedDisplayParameters.DisplayParameters[i].IsActive = 1;
						extendedDisplayParameters.DisplayParameters[i].SizeX = extendedDisplayParameters.DisplayParameters[0].SizeX;
						extendedDisplayParameters.DisplayParameters[i].SizeY = extendedDisplayParameters.DisplayParameters[0].SizeY;
						extendedDisplayParameters.DisplayParameters[i].UpperLeftX = extendedDisplayParameters.DisplayParameters[0].UpperLeftX;
						extendedDisplayParameters.DisplayParameters[i].UpperLeftY = extendedDisplayParameters.DisplayParameters[0].UpperLeftY;
						extendedDisplayParameters.DisplayParameters[i].Pipe = pipeMapping[i];
					}
				}

                // Logs the array as it will be sent, after the swap and cloning steps.
                Log.Verbose("Final Array:");
                for (int i = 0; i < dataInfo._KVM.maxDisplayNumber; i++)
                {
                    Log.Verbose("extendedDisplayParameters.DisplayParameters[" + i + "].IsActive:" + extendedDisplayParameters.DisplayParameters[i].IsActive + "\n");
                    Log.Verbose("extendedDisplayParameters.DisplayParameters[" + i + "].SizeX:" + extendedDisplayParameters.DisplayParameters[i].SizeX + "\n");
                    Log.Verbose("extendedDisplayParameters.DisplayParameters[" + i + "].SizeY:" + extendedDisplayParameters.DisplayParameters[i].SizeY + "\n");
                    Log.Verbose("extendedDisplayParameters.DisplayParameters[" + i + "].UpperLeftX:" + extendedDisplayParameters.DisplayParameters[i].UpperLeftX + "\n");
                    Log.Verbose("extendedDisplayParameters.DisplayParameters[" + i + "].UpperLeftY:" + extendedDisplayParameters.DisplayParameters[i].UpperLeftY + "\n");
                    Log.Verbose("extendedDisplayParameters.DisplayParameters[" + i + "].Pipe:" + extendedDisplayParameters.DisplayParameters[i].Pipe + "\n");
                }

                // The whole array goes out in a single call, including inactive zeroed slots.
                PrivacyIconClientGui.DAL.DataProvider.UpdateScreenSetting(extendedDisplayParameters);
            }
            Log.Verbose("UpdateKVMData ended");
        }

		/// <summary>
		/// Registers this window for device-interface notifications filtered to the
		/// network-interface class GUID. Matching arrivals and removals are then delivered to the
		/// window as WM_DEVICECHANGE messages.
		/// </summary>
		private void RegisterDriverNotification()
		{
			Native.DEV_BROADCAST_DEVICEINTERFACE devBroadcastDeviceInterface = new Native.DEV_BROADCAST_DEVICEINTERFACE();
			int devBroadcastDeviceInterfaceSize = Marshal.SizeOf(devBroadcastDeviceInterface);
			// The Win32 call requires dbcc_size to match the marshalled structure size.
			devBroadcastDeviceInterface.dbcc_size = devBroadcastDeviceInterfaceSize; 
			devBroadcastDeviceInterface.dbcc_devicetype = Native.DBT_DEVTYP_DEVICEINTERFACE;
			devBroadcastDeviceInterface.dbcc_reserved = 0;
			devBroadcastDeviceInterface.dbcc_name = 0;

			IntPtr devBroadcastDeviceInterfaceBuffer = Marshal.AllocHGlobal(devBroadcastDeviceInterfaceSize);                                            
			devBroadcastDeviceInterface.dbcc_classguid = Native.GUID_NETWORK_INTERFACE;
			// The structure is copied to unmanaged memory because RegisterDeviceNotification takes
			// a pointer to the filter.
			Marshal.StructureToPtr(devBroadcastDeviceInterface, devBroadcastDeviceInterfaceBuffer, true);                                        
			Native.RegisterDeviceNotification(this.Handle, devBroadcastDeviceInterfaceBuffer, Native.DEVICE_NOTIFY_WINDOW_HANDLE);  
		}

		/// <summary>
		/// SPI_GETMOUSESPEED writes one integer, normally 1 to 20, into data[0]. The other two
		/// elements are unused.
		/// </summary>
		private int getMouseSpeed()
		{
			uint[] data = new uint[3];
                                     
			Native.SystemParametersInfo(Native.SPI_GETMOUSESPEED, 0, data, 0);
			return Convert.ToInt32(data[0]);
		}
		/// <summary>
		/// SPI_GETMOUSE fills three integers. Index 2 is the acceleration flag, where 0 means
		/// acceleration is off.
		/// </summary>
		private int getMouseBalistics()
		{
			uint[] data = new uint[3]; /* x threshold, y threshold, acceleration */
            
			Native.SystemParametersInfo(Native.SPI_GETMOUSE, 0, data, 0);
			return Convert.ToInt32(data[2]);
		}

		/// <summary>
		/// For SPI_SETMOUSESPEED, the speed is passed as the parameter value itself rather than as
		/// a pointer. The flags save the change to the user profile and broadcast it. A non-zero
		/// result means success.
		/// </summary>
		private int setMouseSpeed(uint speed)
		{
			Log.Verbose("KVMExtendedDisplay: Mouse speed changed to " + speed);
			int result = Native.SystemParametersInfo(Native.SPI_SETMOUSESPEED, 0, speed, (Native.SPIF_UPDATEINIFILE | Native.SPIF_SENDCHANGE));
			return result;
		}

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

			// The current triple is read first so that only the acceleration entry changes.
			// Without this read, both thresholds would be written back as 0.
			uint[] data = new uint[3]; /* x threshold, y threshold, acceleration */
			Native.SystemParametersInfo(Native.SPI_GETMOUSE, 0, data, 0);

			if (balistics)
			{
				data[2] = (uint)1;
			}
			else
			{
				data[2] = (uint)0;
			}

			int result = Native.SystemParametersInfo(Native.SPI_SETMOUSE, 0, data, (Native.SPIF_UPDATEINIFILE | Native.SPIF_SENDCHANGE));

			return result;
		}

		/// <summary>
		/// A missing value gives false. Any non-zero stored value, for example 2, gives true.
		/// </summary>
		private bool getPreviousMouseBalistic()
		{
			int balistic = PrivacyIconClientGui.Common.RegistryManger.GetDWordRegistryValue("MouseBalistics", Definitions.RegistryType.CurrentUser, @"Software\Intel\PIcon\Setting");
			if (balistic == -1)
			{
				return false;
			}
            return Convert.ToBoolean(balistic);
		}

		/// <summary>
		/// A missing value gives 10, which matches the speed the constructor applies. Otherwise the
		/// stored number is returned unchanged.
		/// </summary>
		private int getPreviousMouseSpeed()
		{
			int speed = PrivacyIconClientGui.Common.RegistryManger.GetDWordRegistryValue("MouseSpeed", Definitions.RegistryType.CurrentUser, @"Software\Intel\PIcon\Setting");
                if (speed == -1)
                {
                    return 10;
                }

                return Convert.ToInt32(speed);
		}

		/// <summary>
		/// This reads the machine-wide key, not the per-user one. A missing value gives false, and
		/// any non-zero value gives true.
		/// </summary>
		private bool getSBTDisableDisplayMode()
		{
			// Should we show the SBT disable option?
			int value = PrivacyIconClientGui.Common.RegistryManger.GetDWordRegistryValue("DisableSBT", Definitions.RegistryType.LocalMachine, @"Software\Intel\PIcon\Setting");
                if (value == -1)
                {
                    return false;
                }

                return Convert.ToBoolean(value);
            
		}
	}
}
