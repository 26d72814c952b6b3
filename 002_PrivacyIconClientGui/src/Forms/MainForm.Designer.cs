namespace PrivacyIconClientGui.Forms
{
    using AMT_SW_GUI;
    using PrivacyIconClientGui.Properties;

    public sealed partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer tmrNotifyIconSingleClick;
        private AMT_TableLayoutPanel tblSOL;
        private AMT_Panel mainPanel;
        private System.Windows.Forms.TabPage tabAMT;
        private AMT_Label lblFCFHConnectionStatusCaption;
        private AMT_Button btnFCFHRequest;
        private AMT_Label lblFCFHConnectionStatusValue;
        private AMT_GroupBox GBRequestAssistance;
        private AMT_TableLayoutPanel tblRequestAssistance;
        private AMT_Label lblIDERSessionStatusCaption;
        private AMT_Label lblIDERsessionStatusValue;
        private AMT_Label lblSOLSessionsStatusValue;
        private AMT_TableLayoutPanel tblAMTTabExplain;
        private System.Windows.Forms.TabPage tabGeneral;
        private AMT_TabControl tabMainContainer;
        public System.Windows.Forms.NotifyIcon notifyIcon;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        public AMT_CheckBox CBShowUserNotification;
        public AMT_CheckBox CBShowApplication;
        private AMT_GroupBox GBServiceStatus;
        private AMT_TableLayoutPanel tblServicesStatus;
        private AMT_Label lblAMTStateCaption;
        private AMT_Label lblAMTStateValue;
        private AMT_Label lblLakeHoustonStateCaption;
        private AMT_Label lblLakeHoustonStateValue;
        private AMT_TableLayoutPanel tblGeneralExplain;
        private System.Windows.Forms.TabPage tabCommonSrv;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private AMT_Button btnNetworkDetails;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Open;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Exit;
        private AMT_TableLayoutPanel tblRemoteConstatus;
        private AMT_Label lblKVMSessionStatusValue;
        private AMT_Label lblKVMSessionStatusCaption;
        private AMT_GroupBox GBSecureOutputSettings;
        private AMT_TableLayoutPanel tblSecureMessageSetting;
        private AMT_Label lblUCLangugesCaption;
        private AMT_Label lblMEMessageSize;
        private AMT_ComboBox cbMEMessageSize;
        private AMT_ComboBox cbUCLanguages;
        private AMT_GroupBox GBFastCallForHelp;
        private System.Windows.Forms.TableLayoutPanel tblFastCallForHelp;
        private AMT_Label lblFCFHConnectionStatusDescription;
        private AMT_GroupBox GBCommonSrvExplain;
        private AMT_GroupBox GBAMTTabExplain;
        private AMT_Label lblSOLSessionsStatusCaption;
        private AMT_TableLayoutPanel tblGeneralTabContainer;
        private AMT_Label lblEventHistoryCaption;
        private AMT_TableLayoutPanel tblAMTTab;
        private AMT_TableLayoutPanel tblCommonSrvTab;
        public System.ComponentModel.BackgroundWorker backgroundWorker_LoadFWData;
        private System.ComponentModel.BackgroundWorker backgroundWorkerAction;
        private AMT_Button btnExtendedSystemDetails;
        private System.Windows.Forms.PictureBox picFCFHConnectionStatusIcon;
        private System.Windows.Forms.PictureBox picIDERSessionStatusIcon;
        private System.Windows.Forms.PictureBox picSOLSessionStatusIcon;
        private System.Windows.Forms.PictureBox picKVMSessionStatusIcon;
        private AMT_Label lblSecureMessageCaption;
        private System.ComponentModel.BackgroundWorker backgroundWorker_CloseRemoteCon;
        private System.Windows.Forms.Timer timer_CheckLMS;
        private AMT_GroupBox GBSystemDefense;
        private System.Windows.Forms.TableLayoutPanel tblSystemDefense;
        private AMT_Label lblSystemDefenseStateCaption;
        private AMT_Label lblSystemDefenseValue;
        private System.Windows.Forms.PictureBox picSystemDefense;
        private AMT_Label txtInfoUnavailable;
        private AMT_GroupBox GBCommonSrvInfo;
        private AMT_TableLayoutPanel tblLayoutCommonsrvStatus;
        private AMT_Label lblCommonSrvStatusValue;
        private AMT_Label lblCommonSrvStatusCaption;
        private AMT_Label lbl_ControlModeCaption;
        private AMT_Label lbl_ControlModeValue;
        private AMT_Label lbl_CreationTimeValue;
        private AMT_TableLayoutPanel tblCommonSrvExplain;
        private System.Windows.Forms.ToolTip toolTipIMSS;
        private AMT_Label lblExtendedSystemDetails;
        private AMT_Label lblNetworkDetails;
        private AMT_Panel panelMainContainer;
        private AMT_TableLayoutPanel tblHeader;
        private AMT_Label lblHeaderCaption;
        private System.Windows.Forms.PictureBox picIntelLogo;
        private AMT_TableLayoutPanel tblFormButtons;
        private System.Windows.Forms.TableLayoutPanel tblHelpLink;
        private AMT_LinkLabel llHelp;
        private AMT_LinkLabel m_picBoxQuestion;
        private AMT_Button btnApply;
        private AMT_Button btnClose;
        private AMT_Button btnOK;
        private AMT_Label txtIntelServiceExplain;
        private AMT_Label lblAMTExplain;
        private AMT_Label lblCommonSrvExplain;
        private AMT_Button btnStopSessions;
        private System.Windows.Forms.TableLayoutPanel tblUCWarning;
        private System.Windows.Forms.PictureBox picUCWarning;
        private AMT_Label lblHotKey;

        private AMT_GroupBox gb_WLANControl;
        private AMT_TableLayoutPanel tblWLANControl;
        private AMT_Label lbl_WLANControl;
        private AMT_Button btn_ReturnControl;
        private AMT_Label lbl_UserConsentPolicyCaption;
        private AMT_Label lbl_UserConsentPolicyValue;
        private System.ComponentModel.BackgroundWorker backgroundWorker_btnCIRA;
        private AMT_Button btnAuditLogs;
        private AMT_Label lblAuditLogs;
        private System.Windows.Forms.TabPage tabPsr;
        private AMT_TableLayoutPanel tblPsrTabContainer;
        private AMT_Label lblPsrExplanation;
        private AMT_GroupBox gbUpid;
        private System.Windows.Forms.PictureBox picUpidUacShield;
        private AMT_TableLayoutPanel tblUpid;
        private System.Windows.Forms.RadioButton rbUpidEnable;
        private System.Windows.Forms.RadioButton rbUpidDisable;
        private AMT_GroupBox gbPsr;
        private System.Windows.Forms.PictureBox picPsrUacShield;
        private AMT_TableLayoutPanel tblPsr;
        private AMT_Button btnViewPsrLog;
        private AMT_Button btnSavePsrLog;
        private AMT_GroupBox gbBrand;
        private AMT_TableLayoutPanel tblBrand;
        private AMT_Label lblBrand;
        private AMT_LinkLabel llSBTInfo;
        private AMT_TableLayoutPanel tblLinkProtectionWarning;
        private System.Windows.Forms.PictureBox picLinkProtectionWarning;
        private AMT_Label lblLinkProtectionWarning;
        private AMT_GroupBox GBEventHistory;
        private System.Windows.Forms.TableLayoutPanel tblEventHistory;
        private AMT_Label lblEventHistoryAction;
        private AMT_DataGridView DGHistoryEvent;
        private System.Windows.Forms.DataGridViewTextBoxColumn CommentColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ApplicationColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn EventColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn TimeColumn;
        private AMT_Button btnChangeHotkey;
        private AMT_Label lblUserConsentWarning;
        private AMT_Label lblCiraCilaHotKey;
        private AMT_Button btnChangeCiraCilaHotkey;
        private PrivacyIconClientGui.Common.DataInfo dataInfo;
        private PrivacyIconClientGui.Common.GUIStrings guiStrings;
        private PrivacyIconClientGui.BL.DataInfoBusLogic dataInfoBL;
        private HelpForm helpForm;
        private AMTNetworkInformation _AMTNetworkInformation;
        private KVMHotkeyModification _KVMHotkeyModification;
        private readonly PrivacyIconClientGui.Common.NotificationBalloon notificationBalloon;

        PrivacyIconClientGui.Common.ImssHotKey _imssHotKeys = new PrivacyIconClientGui.Common.ImssHotKey();
        private const int MaxEventDataGridRows = 25;
        private readonly System.Drawing.Icon[] IconArrKVMConnected;
        private int KVMIconCurrIndex = 0;
        private int KVMIconCycle = 0;
        private bool updateExtendedDisplayData;
        private bool enable_UC_Apply;
        private bool _isFCFHEnabled;
        private bool _isBtnFCFHEnabled;
        private bool _isFCFHHotKeyEnabled;

        private bool _isCILAMessageSent;

        private PrivacyIconClientGui.Common.Definitions.EConnectionStatus _picFCFHConnectionValue;
        private bool InitiateConnectionStarted = false;

        private static volatile System.Timers.Timer timer_CIRA;
        private static volatile System.Timers.Timer timer_KVMConnectedIcon;
        private static volatile System.Timers.Timer timer_CIRA_disconnect;
        private static volatile System.Timers.Timer timer_CILAConnectionClicked;
        private static volatile System.Timers.Timer timer_ResendToast;
        private static volatile System.Timers.Timer timer_LoadFWData;
        private int _loadFWDataRetries = 0;
        private bool rbOnLoad;
        private System.Drawing.Color toolTipBackColor;
        private System.Drawing.Color toolTipForeColor;
        private System.Drawing.Color toolTipBorderColor;
        private AMT_TitleBarManager titleBar;

        private System.Windows.Forms.ToolStripItem StopKVMToolStripItem;

        #region Windows Form Designer generated code

        private int MainContainerLastSelectedIndex = 0;

        private System.Windows.Forms.TabPage TabToSelect;
        #endregion

        private string notifyIconToolTip;
        private System.Drawing.Point notifyIconClickLocation;

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "DestroyIcon", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        static extern bool DestroyIcon(System.IntPtr handle);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern System.IntPtr GetDC(System.IntPtr hWnd);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern bool ReleaseDC(System.IntPtr hWnd, System.IntPtr hDC);

        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        static extern int GetDeviceCaps(System.IntPtr hdc, int nIndex);

        private const int DESKTOPHORZRES = 118;

        private static bool CannotStopSessionsOpened = false;
        private static bool CannotTakeWLANControlOpened = false;

        private static volatile bool showMessageBox_ = false;

        private int prevLMS_pid = 0;
        private bool InformationUnavailableSent = false;
    }
}
