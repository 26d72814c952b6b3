/*
 * Holds the fields of the main tray-client form: the designer-built controls for each tab, the
 * tray icon and its menu, the data, string and business-logic objects, and flags and counters for
 * connection and notification state. Two kinds of timer sit side by side.
 * System.Windows.Forms.Timer fields raise Tick on the UI thread through the message loop. Static
 * volatile System.Timers.Timer fields raise Elapsed on a thread-pool thread, so handlers must
 * marshal back to the form before touching controls. BackgroundWorker fields run work off the UI
 * thread, and the P/Invoke declarations reach the screen device context to read device
 * capabilities.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

using PrivacyIconClientGui.BL;
using PrivacyIconClientGui.Common;
using PrivacyIconClientGui.PresentationLayer;
using PrivacyIconClientGui.PresentationProxy;
using PrivacyIconClientGui.PresentationLayer.Common;
using PrivacyIconClientGui.Common.CommonUtils;

using System.Management;


using AMT_SW_GUI;

namespace PrivacyIconClientGui
{
    /// <summary>
    /// This class represent the service user interface form
    /// </summary>
    public sealed partial class MainForm : Form
    {
        #region Components Designer

        /// <summary>
        /// Compile-time constant 25, named for the event history grid's row limit; as a const it is
        /// inlined wherever it is used.
        /// </summary>
        const int MaxEventDataGridRows = 25;
        /// <summary>
        /// GetDeviceCaps index for the desktop's horizontal resolution in pixels. Unlike HORZRES,
        /// this value is not reduced by DPI virtualization. It is typed Int32 to match the nIndex
        /// parameter of the GetDeviceCaps import below.
        /// </summary>
        const Int32 DESKTOPHORZRES = 118;

        /// <summary>
        /// Required by Designer
        /// </summary>
        private System.ComponentModel.IContainer components;
       
        /// <summary>
        /// Fully qualified because both System.Timers and System.Windows.Forms are imported and
        /// both define Timer, so a bare Timer would not compile. This one ticks on the UI thread.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.TableLayoutPanel tblSOL;
        private System.Windows.Forms.Panel mainPanel;
                
        private System.Windows.Forms.TabPage tabAMT;
        
        private AMT_SW_GUI.AMT_Lable lblFCFHConCaption;
        private AMT_SW_GUI.AMT_InnerButton btnFCFHRequest;
        private AMT_SW_GUI.AMT_Lable lblFCFHConValue;
        private AMT_SW_GUI.AMT_GroupBox grpRequestAssistance;

        private System.Windows.Forms.TableLayoutPanel tblRequestAssistance;
        
        private AMT_SW_GUI.AMT_Lable lblIDERSessionCaption;
        private AMT_SW_GUI.AMT_Lable lblIDERsessionStatus;
        private AMT_SW_GUI.AMT_Lable lblSOLSessionsStatus;
        private System.Windows.Forms.TableLayoutPanel tblAMTTabExplain;

        private System.Windows.Forms.TabPage tabGeneral;
        /// <summary>
        /// Custom tab control that hosts the General, AMT, AT, common-service and other tab pages
        /// declared here; MainContainerLastSelectedIndex and TabToSelect below track selection
        /// state for it.
        /// </summary>
        private AMT_SW_GUI.AMTFlatTabControl tabMainContainer;

        private System.Windows.Forms.TabPage tabAT;
        private System.Windows.Forms.TabPage tabPage2;
        /// <summary>
        /// Public, so classes outside the form can read or set this check box directly, bypassing
        /// any form logic.
        /// </summary>
        public System.Windows.Forms.CheckBox checkBox1;

        /// <summary>
        /// Public tray icon, reachable from outside the form; the tray context menu and the KVM
        /// icon animation fields below relate to it.
        /// </summary>
        public System.Windows.Forms.NotifyIcon notifyIcon;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        public System.Windows.Forms.CheckBox CBShowUserNotification;
        public System.Windows.Forms.CheckBox CBShowApplication;
                
        private AMT_SW_GUI.AMT_Lable lblEventHistory;
        private AMT_SW_GUI.AMT_GroupBox GBServiceStatus;
        private System.Windows.Forms.TableLayoutPanel tblServicesStatus;

        private AMT_SW_GUI.AMT_Lable txtAMTExplain;
        private AMT_SW_GUI.AMT_Lable lblAMTStatusValueGeneralTab;
        private AMT_SW_GUI.AMT_Lable txtATExplain;

        private System.Windows.Forms.TableLayoutPanel tblPanelGeneralTabHeader;
        private System.Windows.Forms.PictureBox picBoxIntel;
        private System.Windows.Forms.TabPage tabCommonSrv;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private AMT_SW_GUI.AMT_InnerButton btnNetworkDetails;


        /// <summary>
        /// Open and Exit entries of the tray context menu strip declared above.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Open;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Exit;

        private System.Windows.Forms.TableLayoutPanel tblRemoteConstatus;
        private AMT_SW_GUI.AMT_Lable lblKVMConnStatusValue;
        private AMT_SW_GUI.AMT_Lable lblKVMConnectionStatus;
        private AMT_SW_GUI.AMT_InnerButton btnChangeHotkey;

        private AMT_SW_GUI.AMT_GroupBox GBSecureOutputSettings;

        private System.Windows.Forms.TableLayoutPanel tblSecureMessageSetting;
        private AMT_SW_GUI.AMT_Lable lblUCLangugesCaption;
        private AMT_SW_GUI.AMT_Lable txtMETextSize;
        private System.Windows.Forms.ComboBox cbMEMessageSize;
        private System.Windows.Forms.ComboBox cbUCLanguages;

        private AMT_SW_GUI.AMT_GroupBox GBFastCallForHelp;
        private System.Windows.Forms.TableLayoutPanel tblFastCallForHelp;
        private AMT_SW_GUI.AMT_Lable lblFCFHConStatusDescription;
        private AMT_SW_GUI.AMT_Lable lblCCKStatusValue;
        private AMT_SW_GUI.AMT_Lable txtCCKStatusCaption;
        private AMT_SW_GUI.AMT_GroupBox GBMEExplain;

        private AMT_SW_GUI.AMT_GroupBox GBAMTTabExplain;
        private AMT_SW_GUI.AMT_Lable lblSOLSessionsCaption;

        /// <summary>
        /// History grid whose four text columns follow: comment, application, event and time.
        /// </summary>
        private AMT_SW_GUI.AMT_DataGridView DGhistoryEventDataGrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn CommentColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ApplicationColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn EventColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn TimeColumn;

        private System.Windows.Forms.TableLayoutPanel tblGeneralTabContainer;
        private AMT_SW_GUI.AMT_Lable lblEventHistoryCaption;
        private System.Windows.Forms.TableLayoutPanel tblAMTTab;
        private System.Windows.Forms.TableLayoutPanel tblMEtab;
        private AMT_SW_GUI.AMT_Lable lblAMTStatusCaption;
        private AMT_SW_GUI.AMT_Lable lblAMTStatusValue;
        /// <summary>
        /// Public, unlike the other workers, so outside code can start it. BackgroundWorker throws
        /// InvalidOperationException if RunWorkerAsync is called while it is still busy.
        /// </summary>
        public System.ComponentModel.BackgroundWorker backgroundWorker_LoadFWData;
        /// <summary>
        /// Separate worker, so an action can run while firmware data loads on the other worker
        /// without hitting the busy check.
        /// </summary>
        private System.ComponentModel.BackgroundWorker backgroundWorkerAction;
        /// <summary>
        /// UI-thread timer; distinct from the static System.Timers.Timer named
        /// timer_KVMConnectedIcon_ below, which fires on a pool thread. The two names differ only
        /// by the trailing underscore.
        /// </summary>
        private System.Windows.Forms.Timer timer_KVMConnectedIcon;
        private AMT_SW_GUI.AMT_InnerButton btnExtendedSystemDetails;
        private System.Windows.Forms.PictureBox picFCFHConnection;
        private System.Windows.Forms.PictureBox picIDERConnectionIcon;
        private System.Windows.Forms.PictureBox picSOLConnectionIcon;
        private System.Windows.Forms.PictureBox picKVMConnectionIcon;

        private AMT_SW_GUI.AMT_Lable lbl_ATStatusValue;
        private System.Windows.Forms.Label lblSecureMessageCaption;
        private System.ComponentModel.BackgroundWorker backgroundWorker_CloseRemoteCon;
        /// <summary>
        /// UI-thread timer, so its Tick handler may update controls without Invoke.
        /// </summary>
        private System.Windows.Forms.Timer timer_CheckLMS;
        private System.Windows.Forms.TableLayoutPanel tblAT;
        private AMT_SW_GUI.AMT_GroupBox GBATStatus;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private AMT_SW_GUI.AMT_GroupBox GBATRegistration;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private AMT_SW_GUI.AMT_Lable rtbATRegistrationExplain;
        private AMT_SW_GUI.AMT_GroupBox GBATExplain;
        private AMT_SW_GUI.AMT_GroupBox amT_GroupBox3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private AMT_SW_GUI.AMT_RichTextbox amT_RichTextbox3;
        private AMT_SW_GUI.AMT_Lable amT_Lable5;
        private AMT_SW_GUI.AMT_Lable amT_Lable6;
        private System.Windows.Forms.PictureBox picWarning;
        private AMT_SW_GUI.AMT_Lable lblATStatus;
        private AMT_SW_GUI.AMT_Lable lblATStatusValue;
        private System.Windows.Forms.ComboBox cbLocation;
        private AMT_SW_GUI.AMT_Lable lblChooseLocation;

        public System.Windows.Forms.CheckBox cbATUserNotification;
        private AMT_SW_GUI.AMT_LinkLable llDetails;
        private AMT_SW_GUI.AMT_Lable rtbWarningString;
        private System.Windows.Forms.TableLayoutPanel tblATExplain;
        private AMT_SW_GUI.AMT_GroupBox GBSystemDefense;
        private System.Windows.Forms.TableLayoutPanel tblAMTInformation;
        private AMT_SW_GUI.AMT_Lable lblSystemDefenseStateCaption;
        private AMT_SW_GUI.AMT_Lable lblSystemDefenseValue;
        private System.Windows.Forms.PictureBox picSystemDefense;
        private AMT_SW_GUI.AMT_GroupBox GBBrowser;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private AMT_SW_GUI.AMT_Lable lblBrowser;
        private AMT_SW_GUI.AMT_InnerButton btnWebUI;
        private System.Windows.Forms.PictureBox picATState;
        private AMT_SW_GUI.AMT_Lable txtInfoUnavailable;
        private System.Windows.Forms.PictureBox pictureBoxGreenIdentifierLeft;
        private System.Windows.Forms.PictureBox pictureBoxGreenIdentifierRight;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6;
		private AMT_SW_GUI.AMT_InnerButton amT_InnerButton1;
		private AMT_SW_GUI.AMT_Lable amT_Lable1;
		private AMT_SW_GUI.AMT_Lable amT_Lable2;
		private AMT_SW_GUI.AMT_Lable amT_Lable3;
		private AMT_SW_GUI.AMT_Lable amT_Lable4;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel7;
		private AMT_SW_GUI.AMT_InnerButton amT_InnerButton2;
		private AMT_SW_GUI.AMT_Lable amT_Lable7;
		private AMT_SW_GUI.AMT_Lable amT_Lable8;
		private AMT_SW_GUI.AMT_Lable amT_Lable9;
		private AMT_SW_GUI.AMT_Lable amT_Lable10;
		private AMT_SW_GUI.AMT_GroupBox GBCommonSrvInfo;
		private System.Windows.Forms.TableLayoutPanel tblLayoutCommonsrvStatus;
		private AMT_SW_GUI.AMT_Lable lblCommonSrvFwVerValue;
		private AMT_SW_GUI.AMT_Lable lblCommonSrvStatusValue;
		private AMT_SW_GUI.AMT_Lable lblCommonSrvFwVerCaption;
		private AMT_SW_GUI.AMT_Lable lblCommonSrvStatusCaption;
		private AMT_SW_GUI.AMT_Lable lbl_ControlModeCaption;
		private AMT_SW_GUI.AMT_Lable lbl_ControlModeValue;
		private AMT_SW_GUI.AMT_Lable lbl_CreationTimeValue;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel8;
		/// <summary>
		/// A single ToolTip component can serve many controls, each with its own text set through
		/// SetToolTip.
		/// </summary>
		private System.Windows.Forms.ToolTip toolTipIMSS;
		private AMT_SW_GUI.AMT_Lable lblExtendedSystemDetails;
		private AMT_SW_GUI.AMT_Lable lblNetworkDetails;
        private System.Windows.Forms.Panel panelMainContainer;
        private System.Windows.Forms.TableLayoutPanel tblLayoutPaneMainBtn;
		private System.Windows.Forms.TableLayoutPanel tblFormsButtons;
		private AMT_SW_GUI.AMT_LinkLable lnkHelp;
		private System.Windows.Forms.PictureBox m_picBoxQuestion;
		private AMT_SW_GUI.AMT_InnerButton btnApply;
		private AMT_SW_GUI.AMT_InnerButton btnClose;
		private AMT_SW_GUI.AMT_OuterButton btnOK;
		private AMT_SW_GUI.AMT_Lable rtbATExplain;
		private System.Windows.Forms.Label txtIntelServiceExplain;
		private AMT_SW_GUI.AMT_Lable lblIntelAMTDescription;
		private AMT_SW_GUI.AMT_Lable lblCommonSrvDescription;
		private AMT_SW_GUI.AMT_InnerButton btnStopSessions;
		private System.Windows.Forms.TableLayoutPanel tblUCWarning;
		private System.Windows.Forms.PictureBox picUCWarning;
		private System.Windows.Forms.Label lblUserConsentWarning;
        private AMT_SW_GUI.AMT_Lable lblHotKey;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel9;
        private AMT_SW_GUI.AMT_GroupBox amT_GroupBox4;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel12;
        private AMT_SW_GUI.AMT_Lable amT_Lable16;
        private AMT_SW_GUI.AMT_Lable amT_Lable17;
        private AMT_SW_GUI.AMT_Lable amT_Lable18;
        private AMT_SW_GUI.AMT_GroupBox amT_GroupBox6;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel15;
		private AMT_SW_GUI.AMT_InnerButton amT_InnerButton6;
        private AMT_SW_GUI.AMT_Lable amT_Lable26;
		private AMT_SW_GUI.AMT_GroupBox amT_GroupBox1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel10;
        private AMT_SW_GUI.AMT_Lable amT_Lable11;
        private AMT_SW_GUI.AMT_Lable amT_Lable12;
        private System.Windows.Forms.PictureBox pictureBox1;
        private AMT_SW_GUI.AMT_GroupBox amT_GroupBox2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel11;
        private System.Windows.Forms.PictureBox pictureBox2;
        private AMT_SW_GUI.AMT_Lable amT_Lable13;
        private AMT_SW_GUI.AMT_Lable amT_Lable14;
        private AMT_SW_GUI.AMT_InnerButton amT_InnerButton3;
        private AMT_SW_GUI.AMT_Lable amT_Lable15;
        private AMT_SW_GUI.AMT_GroupBox amT_GroupBox5;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel13;
        private AMT_SW_GUI.AMT_Lable amT_Lable19;
		private AMT_SW_GUI.AMT_InnerButton amT_InnerButton4;
        private AMT_SW_GUI.AMT_Lable amT_Lable20;
        private AMT_SW_GUI.AMT_Lable amT_Lable21;
        private AMT_SW_GUI.AMT_Lable amT_Lable22;
        private AMT_SW_GUI.AMT_InnerButton amT_InnerButton5;
        private AMT_SW_GUI.AMT_Lable amT_Lable23;
        private AMT_SW_GUI.AMT_Lable amT_Lable24;
        private AMT_SW_GUI.AMT_Lable amT_Lable25;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel14;
		private System.Windows.Forms.PictureBox pictureBox6;
		private System.Windows.Forms.Label label1;
		private AMT_SW_GUI.AMT_GroupBox gb_WLANControl;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private AMT_SW_GUI.AMT_Lable lbl_WLANControl;
		private AMT_SW_GUI.AMT_InnerButton btn_ReturnControl;
		private AMT_SW_GUI.AMT_Lable lbl_UserConsentPolicyCaption;
		private AMT_SW_GUI.AMT_Lable lbl_UserConsentPolicyValue;
		private System.ComponentModel.BackgroundWorker backgroundWorker_btnCIRA;
		private AMT_SW_GUI.AMT_LinkLable llATInfo;
		private AMT_SW_GUI.AMT_InnerButton btnAuditLogs;
        private AMT_SW_GUI.AMT_Lable lblAuditLogs;
        private AMT_SW_GUI.AMT_LinkLable llSBTInfo;
        private System.Windows.Forms.TableLayoutPanel tblLinkProtectionWarning;
        private System.Windows.Forms.PictureBox picLinkProtectionWarning;
        private System.Windows.Forms.Label lblLinkProtectionWarning;


        #endregion Components Designer

        #region global parameters
        /// <summary>
        /// Shared data object alongside the GUI strings and the business-logic object; all three
        /// are instance fields and start as null.
        /// </summary>
        private PrivacyIconClientGui.Common.DataInfo dataInfo;
        private PrivacyIconClientGui.Common.GUIStrings guiStrings;
        private PrivacyIconClientGui.BL.DataInfoBusLogic dataInfoBL;

        /// <summary>
        /// Defaults to null until a help form instance is assigned.
        /// </summary>
        private HelpForm helpForm;
        
        
        /// <summary>
        /// Secondary windows for network details and hotkey changes; both default to null.
        /// </summary>
        private AMTNetworkInformation _AMTNetworkInformation;
        private KVMHotkeyModification _KVMHotkeyModification;


        /// <summary>
        /// Modal instance of NotificationBalloon, used to show balloon popup notification
        /// </summary>
        private readonly NotificationBalloon notificationBalloon;
        
        /// <summary>
        /// Class for handling the KVM hotkey
        /// </summary>
        private KVMHotKey kvmHotKey;
        /// <summary>
        /// KVM Icon array
        /// </summary>
        private readonly Icon[] IconArrKVMConnected;

        /// <summary>
        /// according to KVMConnectionStatus set, it indicates what to draw on notifyIcon
        /// </summary>
        private int KVMIconCurrIndex;

        /// <summary>
        /// Indicates in which direction the KVM icon animation should pass
        /// </summary>
        private int KVMIconCycle;

        /// <summary>
        /// OEM Logo
        /// </summary>
        private Bitmap oemLogo = null;
        private bool updateExtendedDisplayData= false; //if one SOl_IDER session was open without display extended data window - need to read again extended data and print into window when display buton is pressed.

        /// <summary>
        /// Starts true, unlike the other flags in this region, which all start false.
        /// </summary>
        private bool enable_UC_Apply = true;

        /// <summary>
        /// The explicit false matches the default value for bool; _isBtnFCFHEnabled below is kept
        /// separate from it, so the two values can differ.
        /// </summary>
        private bool _isFCFHEnabled = false;
        private bool _isBtnFCFHEnabled = false;

        //True if a CIRA message is send:
        private bool _isCILAMessageSent = false;

        /// <summary>
        /// Starts as NOT_AVAILABLE, so before any status is recorded the connection is reported as
        /// unavailable rather than connected or disconnected.
        /// </summary>
        PrivacyIconClientGui.Common.Definitions.EConnectionStatus _picFCFHConnectionValue = PrivacyIconClientGui.Common.Definitions.EConnectionStatus.NOT_AVAILABLE;

        /// <summary>
        /// Defaults to false; it has no access modifier, so it is private like the fields around
        /// it.
        /// </summary>
        bool InitiateConnectionStarted = false;

        #endregion global parameters

        #region CIRA global parameters

        /// <summary>
        /// Static, so one timer reference is shared by every MainForm instance. Volatile makes each
        /// read of the reference see the latest write across threads, but it does not make the
        /// timer itself or any compound check-then-create sequence atomic.
        /// </summary>
        static volatile private System.Timers.Timer timer_CIRA_ = null;
        /// <summary>
        /// Pool-thread counterpart of the UI-thread timer_KVMConnectedIcon; its Elapsed handler
        /// must not touch controls directly.
        /// </summary>
        static volatile private System.Timers.Timer timer_KVMConnectedIcon_ = null;
        static volatile private System.Timers.Timer timer_CIRA_disconnect_ = null;

        static volatile private System.Timers.Timer timer_UNPROVISIONED_ReloadData_ = null;

        static volatile private System.Timers.Timer timer_CILAConnectionClicked_ = null;

        /// <summary>
        /// Like the other static timers, it stays null until one is created and assigned.
        /// </summary>
        static volatile private System.Timers.Timer timer_ResendToast_ = null;

        /// <summary>
        /// Paired with _loadFWDataRetries below: the timer reference is shared and volatile, but
        /// the retry counter is an ordinary instance int, so increments from several threads are
        /// not atomic.
        /// </summary>
        static volatile private System.Timers.Timer timer_LoadFWData_ = null;

        /// <summary>
        /// Starts at zero, the default value for int.
        /// </summary>
        int _loadFWDataRetries;
        
        #endregion CIRA global parameters


        /// <summary>
        /// ToolStripItem reference kept outside the designer region, so it is not created by
        /// InitializeComponent.
        /// </summary>
        System.Windows.Forms.ToolStripItem StopKVMToolStripItem;


        /// <summary>
        /// Index 0 is the first tab page of the main container.
        /// </summary>
        int MainContainerLastSelectedIndex = 0;
        /// <summary>
        /// Starts null, so there is no tab to switch to until a page is assigned.
        /// </summary>
        System.Windows.Forms.TabPage TabToSelect = null;

        private string notifyIconToolTip = "";

        /// <summary>
        /// Starts at the origin (0,0) until a click location is stored.
        /// </summary>
        private Point MouseClickLocation = new Point(0, 0);


        /// <summary>
        /// Static bools shared across instances. Unlike showMessageBox_, they are not volatile, so
        /// a write made on one thread is not guaranteed to be visible at once to reads on another.
        /// </summary>
        static bool CannotStopSessionsOpened = false;
        static bool CannotTakeWLANControlOpened = false;

        /// <summary>
        /// Passing IntPtr.Zero returns the device context for the whole screen. Each handle
        /// obtained here must be released with ReleaseDC using the same window handle, or the
        /// device context leaks.
        /// </summary>
        [DllImport("user32.dll")]
        static extern IntPtr GetDC(IntPtr hWnd);

        /// <summary>
        /// Returns true when the device context was released; it must be called once for each
        /// successful GetDC.
        /// </summary>
        [DllImport("user32.dll")]
        static extern bool ReleaseDC(IntPtr hWnd, IntPtr hDC);

        /// <summary>
        /// Takes a device context from GetDC and a capability index such as DESKTOPHORZRES, and
        /// returns that capability as an int.
        /// </summary>
        [DllImport("gdi32.dll")]
        static extern int GetDeviceCaps(IntPtr hdc, int nIndex);


        /// <summary>
        /// Static and volatile, so a value written on a timer or worker thread is seen by reads on
        /// the UI thread.
        /// </summary>
        static volatile private bool showMessageBox_ = false;

        /// <summary>
        /// Process id field that starts at zero; it is an instance int, not volatile, unlike the
        /// static timer fields.
        /// </summary>
        int prevLMS_pid = 0;
        /// <summary>
        /// Starts false; like the other notification flags, it is an instance field, so each
        /// MainForm keeps its own value.
        /// </summary>
        bool InformationUnavailableSent = false;
    }
}
