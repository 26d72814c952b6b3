/*
 * Holds the state of the main settings window: its controls for the tabs, header, tray icon and
 * buttons, the helper objects and background workers it keeps, its flags and counters, timers of
 * two kinds, and P/Invoke entry points into user32 and gdi32. Only fields, constants and extern
 * methods are declared, so no logic runs here. Instance fields start at their type defaults (null,
 * false, 0) until something assigns them. The static timers and flags belong to the type, so every
 * MainForm instance in the process shares them.
 */
using AMT_SW_GUI;
using PrivacyIconClientGui.BL;
using PrivacyIconClientGui.Common;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Drawing;
using System.IO.Pipes;
using System.Management;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using static PrivacyIconClientGui.Common.Definitions;
using Timer = System.Windows.Forms.Timer;

namespace PrivacyIconClientGui.Forms
{
    public sealed partial class MainForm : Form
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// With both System.Threading and System.Timers imported, a bare Timer would be ambiguous,
        /// so the alias resolves it to System.Windows.Forms.Timer. That timer raises Tick on the UI
        /// thread. The System.Timers.Timer fields further down are written out in full and by
        /// default raise Elapsed on a thread-pool thread instead.
        /// </summary>
        private Timer tmrNotifyIconSingleClick;
        private AMT_TableLayoutPanel tblSOL;
        private AMT_Panel mainPanel;
        private TabPage tabAMT;
        private AMT_Label lblFCFHConnectionStatusCaption;
        private AMT_Button btnFCFHRequest;
        private AMT_Label lblFCFHConnectionStatusValue;
        private AMT_GroupBox GBRequestAssistance;
        private AMT_TableLayoutPanel tblRequestAssistance;
        private AMT_Label lblIDERSessionStatusCaption;
        private AMT_Label lblIDERsessionStatusValue;
        private AMT_Label lblSOLSessionsStatusValue;
        private AMT_TableLayoutPanel tblAMTTabExplain;
        private TabPage tabGeneral;
        private AMT_TabControl tabMainContainer;
        /// <summary>
        /// This field and the two check boxes are public, unlike most controls here, so code
        /// outside the form can reach the tray icon and those options directly.
        /// </summary>
        public NotifyIcon notifyIcon;
        private ContextMenuStrip contextMenuStrip;
        public AMT_CheckBox CBShowUserNotification;
        public AMT_CheckBox CBShowApplication;
        private AMT_GroupBox GBServiceStatus;
        private AMT_TableLayoutPanel tblServicesStatus;
        private AMT_Label lblAMTStateCaption;
        private AMT_Label lblAMTStateValue;
        private AMT_Label lblLakeHoustonStateCaption;
        private AMT_Label lblLakeHoustonStateValue;
        private AMT_TableLayoutPanel tblGeneralExplain;
        private TabPage tabCommonSrv;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private PrivacyIconClientGui.Common.DataInfo dataInfo;
        private PrivacyIconClientGui.Common.GUIStrings guiStrings;
        private PrivacyIconClientGui.BL.DataInfoBusLogic dataInfoBL;
        private HelpForm helpForm;
        private AMTNetworkInformation _AMTNetworkInformation;
        private KVMHotkeyModification _KVMHotkeyModification;
        private AMT_Button btnNetworkDetails;
        private ToolStripMenuItem toolStripMenuItem_Open;
        private ToolStripMenuItem toolStripMenuItem_Exit;
        /// <summary>
        /// Being readonly, this reference can be set only in a field initializer or a constructor,
        /// and it cannot be replaced after construction.
        /// </summary>
        private readonly NotificationBalloon notificationBalloon;
        /// <summary>
        /// As a const, the value 25 is copied into each place that reads it at compile time, so
        /// changing it means rebuilding that code.
        /// </summary>
        private const int MaxEventDataGridRows = 25;
        private PrivacyIconClientGui.Common.ImssHotKey _imssHotKeys;
        private AMT_TableLayoutPanel tblRemoteConstatus;
        private AMT_Label lblKVMSessionStatusValue;
        private AMT_Label lblKVMSessionStatusCaption;
        /// <summary>
        /// Readonly fixes only the array reference. The Icon elements inside it can still be
        /// replaced or disposed.
        /// </summary>
        private readonly System.Drawing.Icon[] IconArrKVMConnected;
        private int KVMIconCurrIndex;
        private int KVMIconCycle;
        private AMT_GroupBox GBSecureOutputSettings;
        private AMT_TableLayoutPanel tblSecureMessageSetting;
        private AMT_Label lblUCLangugesCaption;
        private AMT_Label lblMEMessageSize;
        private AMT_ComboBox cbMEMessageSize;
        private AMT_ComboBox cbUCLanguages;
        private AMT_GroupBox GBFastCallForHelp;
        private TableLayoutPanel tblFastCallForHelp;
        private AMT_Label lblFCFHConnectionStatusDescription;
        private AMT_GroupBox GBCommonSrvExplain;
        private AMT_GroupBox GBAMTTabExplain;
        private AMT_Label lblSOLSessionsStatusCaption;
        private AMT_TableLayoutPanel tblGeneralTabContainer;
        private AMT_Label lblEventHistoryCaption;
        private AMT_TableLayoutPanel tblAMTTab;
        private AMT_TableLayoutPanel tblCommonSrvTab;
        /// <summary>
        /// Public, unlike backgroundWorkerAction and the other workers, so callers outside the form
        /// can reach this worker.
        /// </summary>
        public BackgroundWorker backgroundWorker_LoadFWData;
        private bool updateExtendedDisplayData;
        private bool enable_UC_Apply;
        private bool _isFCFHEnabled;
        private bool _isBtnFCFHEnabled;
        private bool _isFCFHHotKeyEnabled;
        private bool _isCILAMessageSent;
        private BackgroundWorker backgroundWorkerAction;
        private AMT_Button btnExtendedSystemDetails;
        private PictureBox picFCFHConnectionStatusIcon;
        private PictureBox picIDERSessionStatusIcon;
        private PictureBox picSOLSessionStatusIcon;
        private PictureBox picKVMSessionStatusIcon;
        private AMT_Label lblSecureMessageCaption;
        private BackgroundWorker backgroundWorker_CloseRemoteCon;
        private Timer timer_CheckLMS;
        private AMT_GroupBox GBSystemDefense;
        private TableLayoutPanel tblSystemDefense;
        private AMT_Label lblSystemDefenseStateCaption;
        private AMT_Label lblSystemDefenseValue;
        private PictureBox picSystemDefense;
        private AMT_Label txtInfoUnavailable;
        private AMT_GroupBox GBCommonSrvInfo;
        private AMT_TableLayoutPanel tblLayoutCommonsrvStatus;
        private AMT_Label lblCommonSrvStatusValue;
        private AMT_Label lblCommonSrvStatusCaption;
        private AMT_Label lbl_ControlModeCaption;
        private AMT_Label lbl_ControlModeValue;
        private AMT_Label lbl_CreationTimeValue;
        private AMT_TableLayoutPanel tblCommonSrvExplain;
        private ToolTip toolTipIMSS;
        private AMT_Label lblExtendedSystemDetails;
        private AMT_Label lblNetworkDetails;
        private AMT_Panel panelMainContainer;
        private AMT_TableLayoutPanel tblHeader;
        private AMT_Label lblHeaderCaption;
        private PictureBox picIntelLogo;
        private AMT_TableLayoutPanel tblFormButtons;
        private TableLayoutPanel tblHelpLink;
        private AMT_LinkLabel llHelp;
        private AMT_LinkLabel m_picBoxQuestion;
        private AMT_Button btnApply;
        private AMT_Button btnClose;
        private AMT_Button btnOK;
        private AMT_Label txtIntelServiceExplain;
        private AMT_Label lblAMTExplain;
        private AMT_Label lblCommonSrvExplain;
        private AMT_Button btnStopSessions;
        private TableLayoutPanel tblUCWarning;
        private PictureBox picUCWarning;
        private AMT_Label lblHotKey;
        private AMT_GroupBox gb_WLANControl;
        private AMT_TableLayoutPanel tblWLANControl;
        private AMT_Label lbl_WLANControl;
        private AMT_Button btn_ReturnControl;
        /// <summary>
        /// Its name and value match the Win32 GetDeviceCaps index DESKTOPHORZRES. That index
        /// returns the full desktop width in physical pixels, which differs from the reported width
        /// when display scaling is active.
        /// </summary>
        private const int DESKTOPHORZRES = 118;
        private AMT_Label lbl_UserConsentPolicyCaption;
        private AMT_Label lbl_UserConsentPolicyValue;

        private BackgroundWorker backgroundWorker_btnCIRA;
        /// <summary>
        /// An enum field starts at the member whose value is 0 until it is assigned.
        /// </summary>
        private Definitions.EConnectionStatus _picFCFHConnectionValue;
        private bool InitiateConnectionStarted;
        /// <summary>
        /// Static, so these six timers are shared by all instances of the form rather than owned by
        /// one. Volatile makes each read of the field see the latest written reference across
        /// threads. It does not synchronize the timer's own methods.
        /// </summary>
        private static volatile System.Timers.Timer timer_CIRA;
        private static volatile System.Timers.Timer timer_KVMConnectedIcon;
        private static volatile System.Timers.Timer timer_CIRA_disconnect;
        private static volatile System.Timers.Timer timer_CILAConnectionClicked;
        private static volatile System.Timers.Timer timer_ResendToast;
        private static volatile System.Timers.Timer timer_LoadFWData;
        /// <summary>
        /// The retry count starts at 0 for each new form instance, unlike the static
        /// timer_LoadFWData it sits beside.
        /// </summary>
        private int _loadFWDataRetries;
        private AMT_Button btnAuditLogs;
        private AMT_Label lblAuditLogs;
        private bool showProvisionRebootDialogAfterLoad;
        /// <summary>
        /// An Icon created with Icon.FromHandle does not own its HICON, so disposing that Icon
        /// leaves the native handle alive; DestroyIcon is the Win32 call that frees it. The Win32
        /// BOOL result is four bytes, which MarshalAs(UnmanagedType.Bool) maps to a .NET bool.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DestroyIcon(IntPtr handle);
        /// <summary>
        /// Passing IntPtr.Zero returns a device context for the whole screen. Each DC obtained here
        /// must be handed back through ReleaseDC with the same hWnd, or the DC leaks.
        /// </summary>
        [DllImport("user32.dll")]
        private extern static IntPtr GetDC(IntPtr hWnd);

        /// <summary>
        /// Returns true when the DC was released. The hWnd must match the one given to GetDC.
        /// </summary>
        [DllImport("user32.dll")]
        private extern static bool ReleaseDC(IntPtr hWnd, IntPtr hDC);

        /// <summary>
        /// Without an access modifier this extern is private. It reads a device capability chosen
        /// by nIndex from the given DC.
        /// </summary>
        [DllImport("gdi32.dll")]
        static extern int GetDeviceCaps(IntPtr hdc, int nIndex);
        private bool rbOnLoad;
        private System.Windows.Forms.TabPage tabPsr;
        private AMT_TableLayoutPanel tblPsrTabContainer;
        private AMT_Label lblPsrExplanation;
        private AMT_GroupBox gbUpid;
        private PictureBox picUpidUacShield;
        private AMT_TableLayoutPanel tblUpid;
        private RadioButton rbUpidEnable;
        private RadioButton rbUpidDisable;
        private AMT_GroupBox gbPsr;
        private PictureBox picPsrUacShield;
        private AMT_TableLayoutPanel tblPsr;
        private AMT_Button btnViewPsrLog;
        private AMT_Button btnSavePsrLog;
        private AMT_Label lblEventHistoryAction;
        private AMT_GroupBox gbBrand;
        private AMT_TableLayoutPanel tblBrand;
        private AMT_Label lblBrand;
        private AMT_LinkLabel llSBTInfo;
        private PictureBox picLinkProtectionWarning;
        private AMT_Label lblLinkProtectionWarning;
        private AMT_TableLayoutPanel tblLinkProtectionWarning;
        private Color toolTipBackColor;
        private Color toolTipForeColor;
        private Color toolTipBorderColor;
        private AMT_TitleBarManager titleBar;
        private ToolStripItem StopKVMToolStripItem;
        private int MainContainerLastSelectedIndex;
        private TabPage TabToSelect;
        private string notifyIconToolTip;
        /// <summary>
        /// A Point field defaults to (0, 0) until it is assigned.
        /// </summary>
        private Point notifyIconClickLocation;
        /// <summary>
        /// These two static flags are shared across instances and are not volatile, unlike
        /// showMessageBox_. A write from one thread is therefore not guaranteed to be seen promptly
        /// by a read on another.
        /// </summary>
        private static bool CannotStopSessionsOpened;
        private static bool CannotTakeWLANControlOpened;
        private static volatile bool showMessageBox_;
        private int prevLMS_pid;
        /// <summary>
        /// The explicit false matches the default a bool field would already have.
        /// </summary>
        private bool InformationUnavailableSent = false;
        private AMT_GroupBox GBEventHistory;
        private TableLayoutPanel tblEventHistory;
        private AMT_DataGridView DGHistoryEvent;
        private DataGridViewTextBoxColumn CommentColumn;
        private DataGridViewTextBoxColumn ApplicationColumn;
        private DataGridViewTextBoxColumn EventColumn;
        private DataGridViewTextBoxColumn TimeColumn;
        private AMT_Button btnChangeHotkey;
        private AMT_Label lblUserConsentWarning;
        private AMT_Label lblCiraCilaHotKey;
        private AMT_Button btnChangeCiraCilaHotkey;
    }
}
