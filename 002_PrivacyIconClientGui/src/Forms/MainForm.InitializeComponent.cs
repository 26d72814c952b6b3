/*
 * Builds the form's control tree in code, wiring the tray icon, tabs, grid, timers and background
 * workers to the form's handlers, with layout suspended until all controls are placed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using AMT_SW_GUI;
using System.Collections.Generic;
using System.Threading;
using System.Security.Permissions;
using AMT_COM_InterfaceLib;
using System.Drawing;

namespace PrivacyIconClientGui.Forms
{
    public sealed partial class MainForm : Form
    {
        /// <summary>
        /// Layout resumes only after children and resources are applied, so tables size once
        /// against final content. backgroundWorker_btnCIRA shares backgroundWorkerAction's DoWork
        /// and RunWorkerCompleted handlers.
        /// </summary>
        [System.Security.Permissions.EnvironmentPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Unrestricted = true)]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrivacyIconClientGui.Forms.MainForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();

            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem_Open = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_Exit = new System.Windows.Forms.ToolStripMenuItem();
            this.tmrNotifyIconSingleClick = new System.Windows.Forms.Timer(this.components);
            this.tblSOL = new AMT_SW_GUI.AMT_TableLayoutPanel();
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mainPanel = new AMT_SW_GUI.AMT_Panel();
            this.tblHeader = new AMT_SW_GUI.AMT_TableLayoutPanel();
            this.lblHeaderCaption = new AMT_SW_GUI.AMT_Label();
            this.picIntelLogo = new System.Windows.Forms.PictureBox();
            this.tblFormButtons = new AMT_SW_GUI.AMT_TableLayoutPanel();
            this.tblHelpLink = new AMT_SW_GUI.AMT_TableLayoutPanel();
            this.m_picBoxQuestion = new AMT_SW_GUI.AMT_LinkLabel();
            this.llHelp = new AMT_SW_GUI.AMT_LinkLabel();
            this.btnOK = new AMT_SW_GUI.AMT_Button(Properties.Resources.ControlsFont);
            this.btnClose = new AMT_SW_GUI.AMT_Button(Properties.Resources.ControlsFont);
            this.btnApply = new AMT_SW_GUI.AMT_Button(Properties.Resources.ControlsFont);
            this.panelMainContainer = new AMT_SW_GUI.AMT_Panel();
            this.tabMainContainer = new AMT_SW_GUI.AMT_TabControl(Properties.Resources.ControlsFont);
            this.tabGeneral = new System.Windows.Forms.TabPage();
            this.tblGeneralTabContainer = new AMT_SW_GUI.AMT_TableLayoutPanel();
            this.tblGeneralExplain = new AMT_SW_GUI.AMT_TableLayoutPanel();
            this.txtIntelServiceExplain = new AMT_SW_GUI.AMT_Label();
            this.GBServiceStatus = new AMT_SW_GUI.AMT_GroupBox();
            this.tblServicesStatus = new AMT_SW_GUI.AMT_TableLayoutPanel();
            this.lblAMTStateCaption = new AMT_SW_GUI.AMT_Label();
            this.lblAMTStateValue = new AMT_SW_GUI.AMT_Label();
            this.lblLakeHoustonStateCaption = new AMT_SW_GUI.AMT_Label();
            this.lblLakeHoustonStateValue = new AMT_SW_GUI.AMT_Label();
            this.txtInfoUnavailable = new AMT_SW_GUI.AMT_Label();
            this.GBEventHistory = new AMT_SW_GUI.AMT_GroupBox();
            this.tblEventHistory = new AMT_SW_GUI.AMT_TableLayoutPanel();
            this.DGHistoryEvent = new AMT_SW_GUI.AMT_DataGridView(Properties.Resources.ControlsFont);
            this.CommentColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ApplicationColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.EventColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TimeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblEventHistoryAction = new AMT_SW_GUI.AMT_Label();
            this.CBShowUserNotification = new AMT_SW_GUI.AMT_CheckBox();

            this.CBShowApplication = new AMT_SW_GUI.AMT_CheckBox();
            this.tabAMT = new System.Windows.Forms.TabPage();
            this.tblAMTTab = new AMT_SW_GUI.AMT_TableLayoutPanel();
            this.GBAMTTabExplain = new AMT_SW_GUI.AMT_GroupBox();
            this.tblAMTTabExplain = new AMT_SW_GUI.AMT_TableLayoutPanel();
            this.lblAMTExplain = new AMT_SW_GUI.AMT_Label();
            this.llSBTInfo = new AMT_SW_GUI.AMT_LinkLabel();
            this.GBFastCallForHelp = new AMT_SW_GUI.AMT_GroupBox();
            this.tblFastCallForHelp = new AMT_SW_GUI.AMT_TableLayoutPanel();
            this.lblFCFHConnectionStatusCaption = new AMT_SW_GUI.AMT_Label();
            this.picFCFHConnectionStatusIcon = new System.Windows.Forms.PictureBox();
            this.lblFCFHConnectionStatusValue = new AMT_SW_GUI.AMT_Label();
            this.btnFCFHRequest = new AMT_SW_GUI.AMT_Button(Properties.Resources.ControlsFont);
            this.lblFCFHConnectionStatusDescription = new AMT_SW_GUI.AMT_Label();
            this.btnChangeCiraCilaHotkey = new AMT_SW_GUI.AMT_Button(Properties.Resources.ControlsFont);
            this.lblCiraCilaHotKey = new AMT_SW_GUI.AMT_Label();
            this.GBRequestAssistance = new AMT_SW_GUI.AMT_GroupBox();
            this.tblRequestAssistance = new AMT_SW_GUI.AMT_TableLayoutPanel();
            this.tblLinkProtectionWarning = new AMT_SW_GUI.AMT_TableLayoutPanel();
            this.picLinkProtectionWarning = new System.Windows.Forms.PictureBox();
            this.lblLinkProtectionWarning = new AMT_SW_GUI.AMT_Label();
            this.lblKVMSessionStatusCaption = new AMT_SW_GUI.AMT_Label();
            this.picKVMSessionStatusIcon = new System.Windows.Forms.PictureBox();
            this.lblKVMSessionStatusValue = new AMT_SW_GUI.AMT_Label();
            this.lblIDERSessionStatusCaption = new AMT_SW_GUI.AMT_Label();
            this.picIDERSessionStatusIcon = new System.Windows.Forms.PictureBox();
            this.lblIDERsessionStatusValue = new AMT_SW_GUI.AMT_Label();
            this.lblSOLSessionsStatusCaption = new AMT_SW_GUI.AMT_Label();
            this.picSOLSessionStatusIcon = new System.Windows.Forms.PictureBox();
            this.lblSOLSessionsStatusValue = new AMT_SW_GUI.AMT_Label();
            this.lblHotKey = new AMT_SW_GUI.AMT_Label();
            this.btnChangeHotkey = new AMT_SW_GUI.AMT_Button(Properties.Resources.ControlsFont);
            this.btnStopSessions = new AMT_SW_GUI.AMT_Button(Properties.Resources.ControlsFont);
            this.tblUCWarning = new AMT_SW_GUI.AMT_TableLayoutPanel();
            this.picUCWarning = new System.Windows.Forms.PictureBox();
            this.lblUserConsentWarning = new AMT_SW_GUI.AMT_Label();
            this.GBSystemDefense = new AMT_SW_GUI.AMT_GroupBox();
            this.tblSystemDefense = new AMT_SW_GUI.AMT_TableLayoutPanel();
            this.lblSystemDefenseStateCaption = new AMT_SW_GUI.AMT_Label();
            this.picSystemDefense = new System.Windows.Forms.PictureBox();
            this.lblSystemDefenseValue = new AMT_SW_GUI.AMT_Label();
            this.tabCommonSrv = new System.Windows.Forms.TabPage();
            this.tblCommonSrvTab = new AMT_SW_GUI.AMT_TableLayoutPanel();
            this.GBCommonSrvExplain = new AMT_SW_GUI.AMT_GroupBox();
            this.tblCommonSrvExplain = new AMT_SW_GUI.AMT_TableLayoutPanel();
            this.lblCommonSrvExplain = new AMT_SW_GUI.AMT_Label();
            this.GBCommonSrvInfo = new AMT_SW_GUI.AMT_GroupBox();
            this.tblLayoutCommonsrvStatus = new AMT_SW_GUI.AMT_TableLayoutPanel();
            this.lblCommonSrvStatusCaption = new AMT_SW_GUI.AMT_Label();
            this.lblCommonSrvStatusValue = new AMT_SW_GUI.AMT_Label();
            this.lbl_CreationTimeValue = new AMT_SW_GUI.AMT_Label();
            this.lbl_ControlModeCaption = new AMT_SW_GUI.AMT_Label();
            this.lbl_ControlModeValue = new AMT_SW_GUI.AMT_Label();
            this.GBSecureOutputSettings = new AMT_SW_GUI.AMT_GroupBox();
            this.tblSecureMessageSetting = new AMT_SW_GUI.AMT_TableLayoutPanel();
            this.lblSecureMessageCaption = new AMT_SW_GUI.AMT_Label();
            this.lblUCLangugesCaption = new AMT_SW_GUI.AMT_Label();
            this.cbUCLanguages = new AMT_SW_GUI.AMT_ComboBox();
            this.lblMEMessageSize = new AMT_SW_GUI.AMT_Label();
            this.cbMEMessageSize = new AMT_SW_GUI.AMT_ComboBox();
            this.lbl_UserConsentPolicyCaption = new AMT_SW_GUI.AMT_Label();
            this.lbl_UserConsentPolicyValue = new AMT_SW_GUI.AMT_Label();
            this.gb_WLANControl = new AMT_SW_GUI.AMT_GroupBox();
            this.tblWLANControl = new AMT_SW_GUI.AMT_TableLayoutPanel();
            this.lbl_WLANControl = new AMT_SW_GUI.AMT_Label();
            this.btn_ReturnControl = new AMT_SW_GUI.AMT_Button(Properties.Resources.ControlsFont);
            this.lblNetworkDetails = new AMT_SW_GUI.AMT_Label();
            this.btnNetworkDetails = new AMT_SW_GUI.AMT_Button(Properties.Resources.ControlsFont);
            this.lblExtendedSystemDetails = new AMT_SW_GUI.AMT_Label();
            this.btnExtendedSystemDetails = new AMT_SW_GUI.AMT_Button(Properties.Resources.ControlsFont);
            this.lblAuditLogs = new AMT_SW_GUI.AMT_Label();
            this.btnAuditLogs = new AMT_SW_GUI.AMT_Button(Properties.Resources.ControlsFont);
            this.tabPsr = new System.Windows.Forms.TabPage();
            this.tblPsrTabContainer = new AMT_SW_GUI.AMT_TableLayoutPanel();
            this.lblPsrExplanation = new AMT_SW_GUI.AMT_Label();
            this.gbUpid = new AMT_SW_GUI.AMT_GroupBox();
            this.picUpidUacShield = new System.Windows.Forms.PictureBox();
            this.tblUpid = new AMT_SW_GUI.AMT_TableLayoutPanel();
            this.rbUpidEnable = new System.Windows.Forms.RadioButton();
            this.rbUpidDisable = new System.Windows.Forms.RadioButton();
            this.gbPsr = new AMT_SW_GUI.AMT_GroupBox();
            this.picPsrUacShield = new System.Windows.Forms.PictureBox();
            this.tblPsr = new AMT_SW_GUI.AMT_TableLayoutPanel();
            this.btnViewPsrLog = new AMT_SW_GUI.AMT_Button(Properties.Resources.ControlsFont);
            this.btnSavePsrLog = new AMT_SW_GUI.AMT_Button(Properties.Resources.ControlsFont);
            this.gbBrand = new AMT_SW_GUI.AMT_GroupBox();
            this.tblBrand = new AMT_SW_GUI.AMT_TableLayoutPanel();
            this.lblBrand = new AMT_SW_GUI.AMT_Label();
            this.lblEventHistoryCaption = new AMT_SW_GUI.AMT_Label();
            this.tblRemoteConstatus = new AMT_SW_GUI.AMT_TableLayoutPanel();
            this.backgroundWorker_LoadFWData = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerAction = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorker_CloseRemoteCon = new System.ComponentModel.BackgroundWorker();
            this.timer_CheckLMS = new System.Windows.Forms.Timer(this.components);
            this.toolTipIMSS = new System.Windows.Forms.ToolTip(this.components);
            this.backgroundWorker_btnCIRA = new System.ComponentModel.BackgroundWorker();
            this.contextMenuStrip.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.tblHeader.SuspendLayout();
            this.tblFormButtons.SuspendLayout();
            this.tblHelpLink.SuspendLayout();
            this.panelMainContainer.SuspendLayout();
            this.tabMainContainer.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            this.tblGeneralTabContainer.SuspendLayout();
            this.tblGeneralExplain.SuspendLayout();
            this.GBServiceStatus.SuspendLayout();
            this.tblServicesStatus.SuspendLayout();
            this.GBEventHistory.SuspendLayout();
            this.tblEventHistory.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGHistoryEvent)).BeginInit();
            this.tabAMT.SuspendLayout();
            this.tblAMTTab.SuspendLayout();
            this.GBAMTTabExplain.SuspendLayout();
            this.tblAMTTabExplain.SuspendLayout();
            this.GBFastCallForHelp.SuspendLayout();
            this.tblFastCallForHelp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picFCFHConnectionStatusIcon)).BeginInit();
            this.GBRequestAssistance.SuspendLayout();
            this.tblRequestAssistance.SuspendLayout();
            this.tblLinkProtectionWarning.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLinkProtectionWarning)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picKVMSessionStatusIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIDERSessionStatusIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSOLSessionStatusIcon)).BeginInit();
            this.tblUCWarning.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picUCWarning)).BeginInit();
            this.GBSystemDefense.SuspendLayout();
            this.tblSystemDefense.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSystemDefense)).BeginInit();
            this.tabCommonSrv.SuspendLayout();
            this.tblCommonSrvTab.SuspendLayout();
            this.GBCommonSrvExplain.SuspendLayout();
            this.tblCommonSrvExplain.SuspendLayout();
            this.GBCommonSrvInfo.SuspendLayout();
            this.tblLayoutCommonsrvStatus.SuspendLayout();
            this.GBSecureOutputSettings.SuspendLayout();
            this.tblSecureMessageSetting.SuspendLayout();
            this.gb_WLANControl.SuspendLayout();
            this.tblWLANControl.SuspendLayout();
            this.tabPsr.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picUpidUacShield)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPsrUacShield)).BeginInit();
            this.tblPsrTabContainer.SuspendLayout();
            this.gbUpid.SuspendLayout();
            this.tblUpid.SuspendLayout();
            this.gbPsr.SuspendLayout();
            this.tblPsr.SuspendLayout();
            this.gbBrand.SuspendLayout();
            this.tblBrand.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picIntelLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_Open,
            this.toolStripMenuItem_Exit});
            this.contextMenuStrip.Renderer = new ThemeToolStripRenderer();
            this.contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            this.contextMenuStrip.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.contextMenuStrip_Closed);
            // 
            // toolStripMenuItem_Open
            // 
            resources.ApplyResources(this.toolStripMenuItem_Open, "toolStripMenuItem_Open");
            this.toolStripMenuItem_Open.Name = "toolStripMenuItem_Open";
            this.toolStripMenuItem_Open.Click += new System.EventHandler(this.contextMenuStrip_Open_Click);
            // 
            // toolStripMenuItem_Exit
            // 
            this.toolStripMenuItem_Exit.Name = "toolStripMenuItem_Exit";
            resources.ApplyResources(this.toolStripMenuItem_Exit, "toolStripMenuItem_Exit");
            this.toolStripMenuItem_Exit.Click += new System.EventHandler(this.contextMenuStrip_Exit_Click);
            // 
            // tmrNotifyIconSingleClick
            // 
            this.tmrNotifyIconSingleClick.Interval = 300;
            this.tmrNotifyIconSingleClick.Tick += new System.EventHandler(this.tmrNotifyIconSingleClick_Tick);
            // 
            // tblSOL
            // 
            resources.ApplyResources(this.tblSOL, "tblSOL");
            this.tblSOL.BackColor = System.Drawing.SystemColors.Control;
            this.tblSOL.Name = "tblSOL";
            // 
            // notifyIcon
            // 
            this.notifyIcon.ContextMenuStrip = this.contextMenuStrip;
            this.notifyIcon.BalloonTipClicked += new System.EventHandler(this.notifyIcon_BalloonTipClicked);
            this.notifyIcon.BalloonTipClosed += new System.EventHandler(this.notifyIcon_BalloonTipClosed);
            this.notifyIcon.BalloonTipShown += new System.EventHandler(this.notifyIcon_BalloonTipShown);
            this.notifyIcon.Click += new System.EventHandler(this.notifyIcon_Click);
            this.notifyIcon.DoubleClick += new System.EventHandler(this.notifyIcon_DoubleClick);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn1.FillWeight = 114.2132F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn2.FillWeight = 335.7868F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // mainPanel
            // 
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.Controls.Add(this.tblHeader);
            this.mainPanel.Controls.Add(this.panelMainContainer);
            this.mainPanel.Controls.Add(this.tblFormButtons);
            this.mainPanel.Name = "mainPanel";
            // 
            // tblHeader
            // 
            resources.ApplyResources(this.tblHeader, "tblHeader");
            this.tblHeader.Controls.Add(this.lblHeaderCaption, 0, 0);
            this.tblHeader.Controls.Add(this.picIntelLogo, 1, 0);
            this.tblHeader.Name = "tblHeader";
            // 
            // lblHeaderCaption
            // 
            resources.ApplyResources(this.lblHeaderCaption, "lblHeaderCaption");
            this.lblHeaderCaption.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.lblHeaderCaption.Name = "lblHeaderCaption";
            this.lblHeaderCaption.UseCompatibleTextRendering = true;
            this.lblHeaderCaption.Font = new System.Drawing.Font(this.lblHeaderCaption.Font, System.Drawing.FontStyle.Bold);
            // 
            // picIntelLogo
            // 
            resources.ApplyResources(this.picIntelLogo, "picIntelLogo");
            this.picIntelLogo.Name = "picIntelLogo";
            this.picIntelLogo.TabStop = false;
            // 
            // tblFormButtons
            // 
            resources.ApplyResources(this.tblFormButtons, "tblFormButtons");
            this.tblFormButtons.Controls.Add(this.tblHelpLink, 0, 0);
            this.tblFormButtons.Controls.Add(this.btnOK, 1, 0);
            this.tblFormButtons.Controls.Add(this.btnClose, 2, 0);
            this.tblFormButtons.Controls.Add(this.btnApply, 3, 0);
            this.tblFormButtons.Name = "tblFormButtons";
            // 
            // tblHelpLink
            // 
            resources.ApplyResources(this.tblHelpLink, "tblHelpLink");
            this.tblHelpLink.Controls.Add(this.m_picBoxQuestion, 0, 0);
            this.tblHelpLink.Controls.Add(this.llHelp, 1, 0);
            this.tblHelpLink.Name = "tblHelpLink";
            // 
            // m_picBoxQuestion
            // 
            resources.ApplyResources(this.m_picBoxQuestion, "m_picBoxQuestion");
            this.m_picBoxQuestion.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_picBoxQuestion.HasLine = false;
            this.m_picBoxQuestion.Name = "m_picBoxQuestion";
            this.m_picBoxQuestion.TabStop = true;
            this.m_picBoxQuestion.UseCompatibleTextRendering = true;
            this.m_picBoxQuestion.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llHelp_LinkClicked);
            this.m_picBoxQuestion.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.llHelp_PreviewKeyDown);
            this.m_picBoxQuestion.Font = new System.Drawing.Font("Segoe UI Symbol", 20F);
            // 
            // llHelp
            // 
            resources.ApplyResources(this.llHelp, "llHelp");
            this.llHelp.HasLine = false;
            this.llHelp.Name = "llHelp";
            this.llHelp.TabStop = true;
            this.llHelp.UseCompatibleTextRendering = true;
            this.llHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llHelp_LinkClicked);
            this.llHelp.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.llHelp_PreviewKeyDown);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.m_btnMinimize_Click);
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnApply.Name = "btnApply";
            this.btnApply.UseVisualStyleBackColor = false;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // panelMainContainer
            // 
            resources.ApplyResources(this.panelMainContainer, "panelMainContainer");
            this.panelMainContainer.Controls.Add(this.tabMainContainer);
            this.panelMainContainer.Name = "panelMainContainer";
            // 
            // tabMainContainer
            // 
            this.tabMainContainer.Controls.Add(this.tabGeneral);
            this.tabMainContainer.Controls.Add(this.tabAMT);
            this.tabMainContainer.Controls.Add(this.tabCommonSrv);
            this.tabMainContainer.Controls.Add(this.tabPsr);
            resources.ApplyResources(this.tabMainContainer, "tabMainContainer");
            this.tabMainContainer.Name = "tabMainContainer";
            this.tabMainContainer.SelectedIndex = 0;
            this.tabMainContainer.SelectedIndexChanged += new System.EventHandler(this.tabMainContainer_SelectedIndexChanged);
            // 
            // tabGeneral Tab
            // 
            resources.ApplyResources(this.tabGeneral, "tabGeneral");
            this.tabGeneral.Controls.Add(this.tblGeneralTabContainer);
            this.tabGeneral.Name = "tabGeneral";
            this.tabGeneral.AutoScroll = true;
            this.tabGeneral.AutoScrollMinSize = new System.Drawing.Size(tabGeneral.DisplayRectangle.Width, tabGeneral.DisplayRectangle.Height);
            // 
            // tblGeneralTabContainer
            // 
            resources.ApplyResources(this.tblGeneralTabContainer, "tblGeneralTabContainer");
            this.tblGeneralTabContainer.Controls.Add(this.tblGeneralExplain, 0, 0);
            this.tblGeneralTabContainer.Controls.Add(this.GBServiceStatus, 0, 1);
            this.tblGeneralTabContainer.Controls.Add(this.GBEventHistory, 0, 2);
            this.tblGeneralTabContainer.Controls.Add(this.CBShowUserNotification, 0, 3);
            this.tblGeneralTabContainer.Controls.Add(this.CBShowApplication, 0, 4);
            this.tblGeneralTabContainer.Name = "tblGeneralTabContainer";
            // 
            // tblGeneralExplain
            // 
            resources.ApplyResources(this.tblGeneralExplain, "tblGeneralExplain");
            this.tblGeneralExplain.Controls.Add(this.txtIntelServiceExplain, 0, 0);
            this.tblGeneralExplain.Name = "tblGeneralExplain";
            // 
            // txtIntelServiceExplain
            // 
            resources.ApplyResources(this.txtIntelServiceExplain, "txtIntelServiceExplain");
            this.txtIntelServiceExplain.Name = "txtIntelServiceExplain";
            this.txtIntelServiceExplain.UseCompatibleTextRendering = true;
            // 
            // GBServiceStatus
            // 
            resources.ApplyResources(this.GBServiceStatus, "GBServiceStatus");
            this.GBServiceStatus.Controls.Add(this.tblServicesStatus);
            this.GBServiceStatus.Name = "GBServiceStatus";
            this.GBServiceStatus.TabStop = false;
            // 
            // tblServicesStatus
            // 
            resources.ApplyResources(this.tblServicesStatus, "tblServicesStatus");
            this.tblServicesStatus.BackColor = System.Drawing.Color.Transparent;
            this.tblServicesStatus.Controls.Add(this.lblAMTStateCaption, 0, 0);
            this.tblServicesStatus.Controls.Add(this.lblAMTStateValue, 1, 0);
            this.tblServicesStatus.Controls.Add(this.lblLakeHoustonStateCaption, 0, 2);
            this.tblServicesStatus.Controls.Add(this.lblLakeHoustonStateValue, 1, 2);
            this.tblServicesStatus.Controls.Add(this.txtInfoUnavailable, 0, 3);
            this.tblServicesStatus.Name = "tblServicesStatus";
            // 
            // lblAMTStateCaption
            // 
            resources.ApplyResources(this.lblAMTStateCaption, "lblAMTStateCaption");
            this.lblAMTStateCaption.CausesValidation = false;
            this.lblAMTStateCaption.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.lblAMTStateCaption.Name = "lblAMTStateCaption";
            this.lblAMTStateCaption.UseCompatibleTextRendering = true;
            // 
            // lblAMTStateValue
            // 
            resources.ApplyResources(this.lblAMTStateValue, "lblAMTStateValue");
            this.lblAMTStateValue.Name = "lblAMTStateValue";
            this.lblAMTStateValue.UseCompatibleTextRendering = true;
            // 
            // lblLakeHoustonStateCaption
            // 
            resources.ApplyResources(this.lblLakeHoustonStateCaption, "lblLakeHoustonStateCaption");
            this.lblLakeHoustonStateCaption.CausesValidation = false;
            this.lblLakeHoustonStateCaption.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.lblLakeHoustonStateCaption.Name = "lblLakeHoustonStateCaption";
            this.lblLakeHoustonStateCaption.UseCompatibleTextRendering = true;
            // 
            // lblLakeHoustonStateValue
            // 
            resources.ApplyResources(this.lblLakeHoustonStateValue, "lblLakeHoustonStateValue");
            this.lblLakeHoustonStateValue.Name = "lblLakeHoustonStateValue";
            this.lblLakeHoustonStateValue.UseCompatibleTextRendering = true;
            // 
            // txtInfoUnavailable
            // 
            resources.ApplyResources(this.txtInfoUnavailable, "txtInfoUnavailable");
            this.txtInfoUnavailable.CausesValidation = false;
            this.tblServicesStatus.SetColumnSpan(this.txtInfoUnavailable, 2);
            this.txtInfoUnavailable.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.txtInfoUnavailable.Name = "txtInfoUnavailable";
            this.txtInfoUnavailable.UseCompatibleTextRendering = true;
            // 
            // GBEventHistory
            // 
            resources.ApplyResources(this.GBEventHistory, "GBEventHistory");
            this.GBEventHistory.Controls.Add(this.tblEventHistory);
            this.GBEventHistory.Name = "GBEventHistory";
            this.GBEventHistory.TabStop = false;
            // 
            // tblEventHistory
            // 
            this.tblEventHistory.Controls.Add(this.DGHistoryEvent, 0, 0);
            this.tblEventHistory.Controls.Add(this.lblEventHistoryAction, 0, 1);
            resources.ApplyResources(this.tblEventHistory, "tblEventHistory");
            this.tblEventHistory.Name = "tblEventHistory";
            // 
            // DGHistoryEvent
            // 
            this.DGHistoryEvent.AllowUserToAddRows = false;
            this.DGHistoryEvent.AllowUserToDeleteRows = false;
            this.DGHistoryEvent.AllowUserToResizeRows = false;
            this.DGHistoryEvent.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.DGHistoryEvent.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.DGHistoryEvent.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.DGHistoryEvent.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGHistoryEvent.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.DGHistoryEvent.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.CommentColumn,
            this.ApplicationColumn,
            this.EventColumn,
            this.TimeColumn});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGHistoryEvent.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.DGHistoryEvent, "DGHistoryEvent");
            this.DGHistoryEvent.MultiSelect = false;
            this.DGHistoryEvent.Name = "DGHistoryEvent";
            this.DGHistoryEvent.ReadOnly = true;
            this.DGHistoryEvent.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.DGHistoryEvent.RowHeadersVisible = false;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGHistoryEvent.RowsDefaultCellStyle = dataGridViewCellStyle3;
            this.DGHistoryEvent.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGHistoryEvent.StandardTab = true;
            this.DGHistoryEvent.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGHistoryEventDataGrid_CellClick);
            this.DGHistoryEvent.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.DGHistoryEventDataGrid_CallFormatting);
            this.DGHistoryEvent.ApplyThemeOnGrid += delegate ()
            {
                FillEventHistoryGrid(false);
            };
            // 
            // CommentColumn
            // 
            resources.ApplyResources(this.CommentColumn, "CommentColumn");
            this.CommentColumn.Name = "CommentColumn";
            this.CommentColumn.ReadOnly = true;
            // 
            // ApplicationColumn
            // 
            resources.ApplyResources(this.ApplicationColumn, "ApplicationColumn");
            this.ApplicationColumn.Name = "ApplicationColumn";
            this.ApplicationColumn.ReadOnly = true;
            // 
            // EventColumn
            // 
            resources.ApplyResources(this.EventColumn, "EventColumn");
            this.EventColumn.Name = "EventColumn";
            this.EventColumn.ReadOnly = true;
            // 
            // TimeColumn
            // 
            resources.ApplyResources(this.TimeColumn, "TimeColumn");
            this.TimeColumn.Name = "TimeColumn";
            this.TimeColumn.ReadOnly = true;
            // 
            // lblEventHistoryAction
            // 
            resources.ApplyResources(this.lblEventHistoryAction, "lblEventHistoryAction");
            this.lblEventHistoryAction.Name = "lblEventHistoryAction";
            this.lblEventHistoryAction.UseCompatibleTextRendering = true;
            // 
            // CBShowUserNotification
            // 
            resources.ApplyResources(this.CBShowUserNotification, "CBShowUserNotification");
            this.CBShowUserNotification.Checked = true;
            this.CBShowUserNotification.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CBShowUserNotification.Name = "CBShowUserNotification";
            this.CBShowUserNotification.UseCompatibleTextRendering = true;
            this.CBShowUserNotification.UseVisualStyleBackColor = false;
            this.CBShowUserNotification.CheckedChanged += new System.EventHandler(this.m_notification_checkbox_CheckedChanged);
            // 
            // CBShowApplication
            // 
            resources.ApplyResources(this.CBShowApplication, "CBShowApplication");
            this.CBShowApplication.Name = "CBShowApplication";
            this.CBShowApplication.UseCompatibleTextRendering = true;
            this.CBShowApplication.UseVisualStyleBackColor = false;
            this.CBShowApplication.CheckedChanged += new System.EventHandler(this.m_chkShowApplication_CheckedChanged);
            // 
            // tabAMT
            // 
            this.tabAMT.Controls.Add(this.tblAMTTab);
            resources.ApplyResources(this.tabAMT, "tabAMT");
            this.tabAMT.Name = "tabAMT";
            this.tabAMT.UseVisualStyleBackColor = true;
            this.tabAMT.AutoScroll = true;
            this.tabAMT.AutoScrollMinSize = new System.Drawing.Size(tabAMT.DisplayRectangle.Width, tabAMT.DisplayRectangle.Height);
            // 
            // tblAMTTab
            // 
            resources.ApplyResources(this.tblAMTTab, "tblAMTTab");
            this.tblAMTTab.Controls.Add(this.GBAMTTabExplain, 0, 0);
            this.tblAMTTab.Controls.Add(this.GBFastCallForHelp, 0, 1);
            this.tblAMTTab.Controls.Add(this.GBRequestAssistance, 0, 2);
            this.tblAMTTab.Controls.Add(this.GBSystemDefense, 0, 3);
            this.tblAMTTab.Name = "tblAMTTab";
            // 
            // GBAMTTabExplain
            // 
            resources.ApplyResources(this.GBAMTTabExplain, "GBAMTTabExplain");
            this.GBAMTTabExplain.Controls.Add(this.tblAMTTabExplain);
            this.GBAMTTabExplain.HasLine = false;
            this.GBAMTTabExplain.Name = "GBAMTTabExplain";
            this.GBAMTTabExplain.TabStop = false;
            // 
            // tblAMTTabExplain
            // 
            resources.ApplyResources(this.tblAMTTabExplain, "tblAMTTabExplain");
            this.tblAMTTabExplain.BackColor = System.Drawing.Color.Transparent;
            this.tblAMTTabExplain.Controls.Add(this.lblAMTExplain, 0, 0);
            this.tblAMTTabExplain.Controls.Add(this.llSBTInfo, 0, 1);
            this.tblAMTTabExplain.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.tblAMTTabExplain.Name = "tblAMTTabExplain";
            // 
            // lblAMTExplain
            // 
            resources.ApplyResources(this.lblAMTExplain, "lblAMTExplain");
            this.tblAMTTabExplain.SetColumnSpan(this.lblAMTExplain, 2);
            this.lblAMTExplain.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.lblAMTExplain.Name = "lblAMTExplain";
            this.lblAMTExplain.UseCompatibleTextRendering = true;
            // 
            // llSBTInfo
            // 
            resources.ApplyResources(this.llSBTInfo, "llSBTInfo");
            this.tblAMTTabExplain.SetColumnSpan(this.llSBTInfo, 2);
            this.llSBTInfo.Name = "llSBTInfo";
            this.llSBTInfo.TabStop = true;
            this.llSBTInfo.UseCompatibleTextRendering = true;
            this.llSBTInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llSBTInfo_LinkClicked);
            // 
            // GBFastCallForHelp
            // 
            resources.ApplyResources(this.GBFastCallForHelp, "GBFastCallForHelp");
            this.GBFastCallForHelp.Controls.Add(this.tblFastCallForHelp);
            this.GBFastCallForHelp.Name = "GBFastCallForHelp";
            this.GBFastCallForHelp.TabStop = false;
            // 
            // tblFastCallForHelp
            // 
            resources.ApplyResources(this.tblFastCallForHelp, "tblFastCallForHelp");
            this.tblFastCallForHelp.Controls.Add(this.lblFCFHConnectionStatusCaption, 0, 0);
            this.tblFastCallForHelp.Controls.Add(this.picFCFHConnectionStatusIcon, 1, 0);
            this.tblFastCallForHelp.Controls.Add(this.lblFCFHConnectionStatusValue, 2, 0);
            this.tblFastCallForHelp.Controls.Add(this.btnFCFHRequest, 3, 0);
            this.tblFastCallForHelp.Controls.Add(this.lblFCFHConnectionStatusDescription, 0, 1);
            this.tblFastCallForHelp.Controls.Add(this.lblCiraCilaHotKey, 0, 2);
            this.tblFastCallForHelp.Controls.Add(this.btnChangeCiraCilaHotkey, 2, 2);
            this.tblFastCallForHelp.Name = "tblFastCallForHelp";
            // 
            // lblFCFHConnectionStatusCaption
            // 
            resources.ApplyResources(this.lblFCFHConnectionStatusCaption, "lblFCFHConnectionStatusCaption");
            this.lblFCFHConnectionStatusCaption.Name = "lblFCFHConnectionStatusCaption";
            this.lblFCFHConnectionStatusCaption.UseCompatibleTextRendering = true;
            // 
            // picFCFHConnectionStatusIcon
            // 
            resources.ApplyResources(this.picFCFHConnectionStatusIcon, "picFCFHConnectionStatusIcon");
            this.picFCFHConnectionStatusIcon.Image = global::PrivacyIconClientGui.Properties.Resources.icon_unavailable;
            this.picFCFHConnectionStatusIcon.Name = "picFCFHConnectionStatusIcon";
            this.picFCFHConnectionStatusIcon.TabStop = false;
            // 
            // lblFCFHConnectionStatusValue
            // 
            resources.ApplyResources(this.lblFCFHConnectionStatusValue, "lblFCFHConnectionStatusValue");
            this.lblFCFHConnectionStatusValue.Name = "lblFCFHConnectionStatusValue";
            this.lblFCFHConnectionStatusValue.UseCompatibleTextRendering = true;
            // 
            // btnFCFHRequest
            // 
            resources.ApplyResources(this.btnFCFHRequest, "btnFCFHRequest");
            this.btnFCFHRequest.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnFCFHRequest.Name = "btnFCFHRequest";
            this.btnFCFHRequest.UseVisualStyleBackColor = false;
            this.btnFCFHRequest.Click += new System.EventHandler(this.btnRemoteAccessRequest_Click);
            // 
            // lblFCFHConnectionStatusDescription
            // 
            resources.ApplyResources(this.lblFCFHConnectionStatusDescription, "lblFCFHConnectionStatusDescription");
            this.tblFastCallForHelp.SetColumnSpan(this.lblFCFHConnectionStatusDescription, 4);
            this.lblFCFHConnectionStatusDescription.Name = "lblFCFHConnectionStatusDescription";
            this.lblFCFHConnectionStatusDescription.UseCompatibleTextRendering = true;
            // 
            // btnChangeCiraCilaHotkey
            // 
            resources.ApplyResources(this.btnChangeCiraCilaHotkey, "btnChangeCiraCilaHotkey");
            this.btnChangeCiraCilaHotkey.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnChangeCiraCilaHotkey.Name = "btnChangeCiraCilaHotkey";
            this.btnChangeCiraCilaHotkey.UseVisualStyleBackColor = false;
            this.btnChangeCiraCilaHotkey.Click += new System.EventHandler(this.btnChangeCiraCilaHotkey_Click);
            // 
            // lblCiraCilaHotKey
            // 
            resources.ApplyResources(this.lblCiraCilaHotKey, "lblCiraCilaHotKey");
            this.lblCiraCilaHotKey.Name = "lblCiraCilaHotKey";
            this.lblCiraCilaHotKey.UseCompatibleTextRendering = true;
            // 
            // GBRequestAssistance
            // 
            resources.ApplyResources(this.GBRequestAssistance, "GBRequestAssistance");
            this.GBRequestAssistance.Controls.Add(this.tblRequestAssistance);
            this.GBRequestAssistance.Name = "GBRequestAssistance";
            this.GBRequestAssistance.TabStop = false;
            // 
            // tblRequestAssistance
            // 
            resources.ApplyResources(this.tblRequestAssistance, "tblRequestAssistance");
            this.tblRequestAssistance.Controls.Add(this.tblLinkProtectionWarning, 0, 0);
            this.tblRequestAssistance.Controls.Add(this.lblKVMSessionStatusCaption, 0, 1);
            this.tblRequestAssistance.Controls.Add(this.picKVMSessionStatusIcon, 2, 1);
            this.tblRequestAssistance.Controls.Add(this.lblKVMSessionStatusValue, 3, 1);
            this.tblRequestAssistance.Controls.Add(this.lblIDERSessionStatusCaption, 0, 2);
            this.tblRequestAssistance.Controls.Add(this.picIDERSessionStatusIcon, 2, 2);
            this.tblRequestAssistance.Controls.Add(this.lblIDERsessionStatusValue, 3, 2);
            this.tblRequestAssistance.Controls.Add(this.lblSOLSessionsStatusCaption, 0, 3);
            this.tblRequestAssistance.Controls.Add(this.picSOLSessionStatusIcon, 2, 3);
            this.tblRequestAssistance.Controls.Add(this.lblSOLSessionsStatusValue, 3, 3);
            this.tblRequestAssistance.Controls.Add(this.lblHotKey, 0, 4);
            this.tblRequestAssistance.Controls.Add(this.btnChangeHotkey, 1, 4);
            this.tblRequestAssistance.Controls.Add(this.btnStopSessions, 2, 4);
            this.tblRequestAssistance.Controls.Add(this.tblUCWarning, 0, 5);
            this.tblRequestAssistance.Name = "tblRequestAssistance";
            // 
            // tblLinkProtectionWarning
            // 
            resources.ApplyResources(this.tblLinkProtectionWarning, "tblLinkProtectionWarning");
            this.tblRequestAssistance.SetColumnSpan(this.tblLinkProtectionWarning, 5);
            this.tblLinkProtectionWarning.Controls.Add(this.picLinkProtectionWarning, 0, 0);
            this.tblLinkProtectionWarning.Controls.Add(this.lblLinkProtectionWarning, 1, 0);
            this.tblLinkProtectionWarning.Name = "tblLinkProtectionWarning";
            // 
            // picLinkProtectionWarning
            // 
            this.picLinkProtectionWarning.BackgroundImage = global::PrivacyIconClientGui.Properties.Resources.icon_alert;
            resources.ApplyResources(this.picLinkProtectionWarning, "picLinkProtectionWarning");
            this.picLinkProtectionWarning.Name = "picLinkProtectionWarning";
            this.picLinkProtectionWarning.TabStop = false;
            // 
            // lblLinkProtectionWarning
            // 
            resources.ApplyResources(this.lblLinkProtectionWarning, "lblLinkProtectionWarning");
            this.lblLinkProtectionWarning.Name = "lblLinkProtectionWarning";
            this.lblLinkProtectionWarning.UseCompatibleTextRendering = true;
            // 
            // lblKVMSessionStatusCaption
            // 
            resources.ApplyResources(this.lblKVMSessionStatusCaption, "lblKVMSessionStatusCaption");
            this.tblRequestAssistance.SetColumnSpan(this.lblKVMSessionStatusCaption, 2);
            this.lblKVMSessionStatusCaption.Name = "lblKVMSessionStatusCaption";
            this.lblKVMSessionStatusCaption.UseCompatibleTextRendering = true;
            // 
            // picKVMSessionStatusIcon
            // 
            resources.ApplyResources(this.picKVMSessionStatusIcon, "picKVMSessionStatusIcon");
            this.picKVMSessionStatusIcon.Image = global::PrivacyIconClientGui.Properties.Resources.icon_unavailable;
            this.picKVMSessionStatusIcon.Name = "picKVMSessionStatusIcon";
            this.picKVMSessionStatusIcon.TabStop = false;
            // 
            // lblKVMSessionStatusValue
            // 
            resources.ApplyResources(this.lblKVMSessionStatusValue, "lblKVMSessionStatusValue");
            this.lblKVMSessionStatusValue.Name = "lblKVMSessionStatusValue";
            this.lblKVMSessionStatusValue.UseCompatibleTextRendering = true;
            // 
            // lblIDERSessionStatusCaption
            // 
            resources.ApplyResources(this.lblIDERSessionStatusCaption, "lblIDERSessionStatusCaption");
            this.tblRequestAssistance.SetColumnSpan(this.lblIDERSessionStatusCaption, 2);
            this.lblIDERSessionStatusCaption.Name = "lblIDERSessionStatusCaption";
            this.lblIDERSessionStatusCaption.UseCompatibleTextRendering = true;
            // 
            // picIDERSessionStatusIcon
            // 
            resources.ApplyResources(this.picIDERSessionStatusIcon, "picIDERSessionStatusIcon");
            this.picIDERSessionStatusIcon.Image = global::PrivacyIconClientGui.Properties.Resources.icon_unavailable;
            this.picIDERSessionStatusIcon.Name = "picIDERSessionStatusIcon";
            this.picIDERSessionStatusIcon.TabStop = false;
            // 
            // lblIDERsessionStatusValue
            // 
            resources.ApplyResources(this.lblIDERsessionStatusValue, "lblIDERsessionStatusValue");
            this.lblIDERsessionStatusValue.Name = "lblIDERsessionStatusValue";
            this.lblIDERsessionStatusValue.UseCompatibleTextRendering = true;
            // 
            // lblSOLSessionsStatusCaption
            // 
            resources.ApplyResources(this.lblSOLSessionsStatusCaption, "lblSOLSessionsStatusCaption");
            this.tblRequestAssistance.SetColumnSpan(this.lblSOLSessionsStatusCaption, 2);
            this.lblSOLSessionsStatusCaption.Name = "lblSOLSessionsStatusCaption";
            this.lblSOLSessionsStatusCaption.UseCompatibleTextRendering = true;
            // 
            // picSOLSessionStatusIcon
            // 
            resources.ApplyResources(this.picSOLSessionStatusIcon, "picSOLSessionStatusIcon");
            this.picSOLSessionStatusIcon.Image = global::PrivacyIconClientGui.Properties.Resources.icon_unavailable;
            this.picSOLSessionStatusIcon.Name = "picSOLSessionStatusIcon";
            this.picSOLSessionStatusIcon.TabStop = false;
            // 
            // lblSOLSessionsStatusValue
            // 
            resources.ApplyResources(this.lblSOLSessionsStatusValue, "lblSOLSessionsStatusValue");
            this.lblSOLSessionsStatusValue.Name = "lblSOLSessionsStatusValue";
            this.lblSOLSessionsStatusValue.UseCompatibleTextRendering = true;
            // 
            // lblHotKey
            // 
            resources.ApplyResources(this.lblHotKey, "lblHotKey");
            this.lblHotKey.Name = "lblHotKey";
            this.lblHotKey.UseCompatibleTextRendering = true;
            // 
            // btnChangeHotkey
            // 
            resources.ApplyResources(this.btnChangeHotkey, "btnChangeHotkey");
            this.btnChangeHotkey.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnChangeHotkey.Name = "btnChangeHotkey";
            this.btnChangeHotkey.UseVisualStyleBackColor = false;
            this.btnChangeHotkey.Click += new System.EventHandler(this.btnKVMChangeHotkey_Click);
            // 
            // btnStopSessions
            // 
            resources.ApplyResources(this.btnStopSessions, "btnStopSessions");
            this.tblRequestAssistance.SetColumnSpan(this.btnStopSessions, 2);
            this.btnStopSessions.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnStopSessions.Name = "btnStopSessions";
            this.btnStopSessions.UseVisualStyleBackColor = false;
            this.btnStopSessions.Click += new System.EventHandler(this.btnKVMStopSession_Click);
            // 
            // tblUCWarning
            // 
            resources.ApplyResources(this.tblUCWarning, "tblUCWarning");
            this.tblRequestAssistance.SetColumnSpan(this.tblUCWarning, 5);
            this.tblUCWarning.Controls.Add(this.picUCWarning, 0, 0);
            this.tblUCWarning.Controls.Add(this.lblUserConsentWarning, 1, 0);
            this.tblUCWarning.Name = "tblUCWarning";
            // 
            // picUCWarning
            // 
            this.picUCWarning.BackgroundImage = global::PrivacyIconClientGui.Properties.Resources.icon_alert;
            resources.ApplyResources(this.picUCWarning, "picUCWarning");
            this.picUCWarning.Name = "picUCWarning";
            this.picUCWarning.TabStop = false;
            // 
            // lblUserConsentWarning
            // 
            resources.ApplyResources(this.lblUserConsentWarning, "lblUserConsentWarning");
            this.lblUserConsentWarning.Name = "lblUserConsentWarning";
            this.lblUserConsentWarning.UseCompatibleTextRendering = true;
            // 
            // GBSystemDefense
            // 
            resources.ApplyResources(this.GBSystemDefense, "GBSystemDefense");
            this.GBSystemDefense.Controls.Add(this.tblSystemDefense);
            this.GBSystemDefense.Name = "GBSystemDefense";
            this.GBSystemDefense.TabStop = false;
            // 
            // tblSystemDefense
            // 
            resources.ApplyResources(this.tblSystemDefense, "tblSystemDefense");
            this.tblSystemDefense.Controls.Add(this.lblSystemDefenseStateCaption, 0, 0);
            this.tblSystemDefense.Controls.Add(this.picSystemDefense, 1, 0);
            this.tblSystemDefense.Controls.Add(this.lblSystemDefenseValue, 2, 0);
            this.tblSystemDefense.Name = "tblSystemDefense";
            // 
            // lblSystemDefenseStateCaption
            // 
            resources.ApplyResources(this.lblSystemDefenseStateCaption, "lblSystemDefenseStateCaption");
            this.lblSystemDefenseStateCaption.Name = "lblSystemDefenseStateCaption";
            this.lblSystemDefenseStateCaption.UseCompatibleTextRendering = true;
            // 
            // picSystemDefense
            // 
            resources.ApplyResources(this.picSystemDefense, "picSystemDefense");
            this.picSystemDefense.Image = global::PrivacyIconClientGui.Properties.Resources.icon_not_active;
            this.picSystemDefense.Name = "picSystemDefense";
            this.picSystemDefense.TabStop = false;
            // 
            // lblSystemDefenseValue
            // 
            resources.ApplyResources(this.lblSystemDefenseValue, "lblSystemDefenseValue");
            this.lblSystemDefenseValue.Name = "lblSystemDefenseValue";
            this.lblSystemDefenseValue.UseCompatibleTextRendering = true;
            // 
            // tabCommonSrv
            // 
            this.tabCommonSrv.Controls.Add(this.tblCommonSrvTab);
            resources.ApplyResources(this.tabCommonSrv, "tabCommonSrv");
            this.tabCommonSrv.Name = "tabCommonSrv";
            this.tabCommonSrv.UseVisualStyleBackColor = true;
            this.tabCommonSrv.AutoScroll = true;
            this.tabCommonSrv.AutoScrollMinSize = new System.Drawing.Size(tabCommonSrv.DisplayRectangle.Width, tabCommonSrv.DisplayRectangle.Height);
            // 
            // tblCommonSrvTab
            // 
            resources.ApplyResources(this.tblCommonSrvTab, "tblCommonSrvTab");
            this.tblCommonSrvTab.Controls.Add(this.GBCommonSrvExplain, 0, 0);
            this.tblCommonSrvTab.Controls.Add(this.GBCommonSrvInfo, 0, 1);
            this.tblCommonSrvTab.Controls.Add(this.GBSecureOutputSettings, 0, 2);
            this.tblCommonSrvTab.Controls.Add(this.gb_WLANControl, 0, 3);
            this.tblCommonSrvTab.Controls.Add(this.lblNetworkDetails, 0, 4);
            this.tblCommonSrvTab.Controls.Add(this.btnNetworkDetails, 1, 4);
            this.tblCommonSrvTab.Controls.Add(this.lblExtendedSystemDetails, 0, 5);
            this.tblCommonSrvTab.Controls.Add(this.btnExtendedSystemDetails, 1, 5);
            this.tblCommonSrvTab.Controls.Add(this.lblAuditLogs, 0, 6);
            this.tblCommonSrvTab.Controls.Add(this.btnAuditLogs, 1, 6);

            this.tblCommonSrvTab.Name = "tblCommonSrvTab";
            this.tblCommonSrvTab.CellPaint += new System.Windows.Forms.TableLayoutCellPaintEventHandler(this.tblCommonSrvTab_CellPaint);
            // 
            // GBCommonSrvExplain
            // 
            resources.ApplyResources(this.GBCommonSrvExplain, "GBCommonSrvExplain");
            this.tblCommonSrvTab.SetColumnSpan(this.GBCommonSrvExplain, 2);
            this.GBCommonSrvExplain.Controls.Add(this.tblCommonSrvExplain);
            this.GBCommonSrvExplain.HasLine = false;
            this.GBCommonSrvExplain.Name = "GBCommonSrvExplain";
            this.GBCommonSrvExplain.TabStop = false;
            // 
            // tblCommonSrvExplain
            // 
            resources.ApplyResources(this.tblCommonSrvExplain, "tblCommonSrvExplain");
            this.tblCommonSrvExplain.Controls.Add(this.lblCommonSrvExplain, 0, 0);
            this.tblCommonSrvExplain.Name = "tblCommonSrvExplain";
            // 
            // lblCommonSrvExplain
            // 
            resources.ApplyResources(this.lblCommonSrvExplain, "lblCommonSrvExplain");
            this.lblCommonSrvExplain.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.lblCommonSrvExplain.Name = "lblCommonSrvExplain";
            this.lblCommonSrvExplain.UseCompatibleTextRendering = true;
            // 
            // GBCommonSrvInfo
            // 
            resources.ApplyResources(this.GBCommonSrvInfo, "GBCommonSrvInfo");
            this.tblCommonSrvTab.SetColumnSpan(this.GBCommonSrvInfo, 2);
            this.GBCommonSrvInfo.Controls.Add(this.tblLayoutCommonsrvStatus);
            this.GBCommonSrvInfo.Name = "GBCommonSrvInfo";
            this.GBCommonSrvInfo.TabStop = false;
            // 
            // tblLayoutCommonsrvStatus
            // 
            resources.ApplyResources(this.tblLayoutCommonsrvStatus, "tblLayoutCommonsrvStatus");
            this.tblLayoutCommonsrvStatus.Controls.Add(this.lblCommonSrvStatusCaption, 0, 0);
            this.tblLayoutCommonsrvStatus.Controls.Add(this.lblCommonSrvStatusValue, 1, 0);
            this.tblLayoutCommonsrvStatus.Controls.Add(this.lbl_CreationTimeValue, 2, 0);
            this.tblLayoutCommonsrvStatus.Controls.Add(this.lbl_ControlModeCaption, 0, 1);
            this.tblLayoutCommonsrvStatus.Controls.Add(this.lbl_ControlModeValue, 1, 1);
            this.tblLayoutCommonsrvStatus.Name = "tblLayoutCommonsrvStatus";
            // 
            // lblCommonSrvStatusCaption
            // 
            resources.ApplyResources(this.lblCommonSrvStatusCaption, "lblCommonSrvStatusCaption");
            this.lblCommonSrvStatusCaption.Name = "lblCommonSrvStatusCaption";
            this.lblCommonSrvStatusCaption.UseCompatibleTextRendering = true;
            // 
            // lblCommonSrvStatusValue
            // 
            resources.ApplyResources(this.lblCommonSrvStatusValue, "lblCommonSrvStatusValue");
            this.lblCommonSrvStatusValue.Name = "lblCommonSrvStatusValue";
            this.lblCommonSrvStatusValue.UseCompatibleTextRendering = true;

            // 
            // lbl_CreationTimeValue
            // 
            resources.ApplyResources(this.lbl_CreationTimeValue, "lbl_CreationTimeValue");
            this.lbl_CreationTimeValue.Name = "lbl_CreationTimeValue";
            this.lbl_CreationTimeValue.UseCompatibleTextRendering = true;
            // 
            // lbl_ControlModeCaption
            // 
            resources.ApplyResources(this.lbl_ControlModeCaption, "lbl_ControlModeCaption");
            this.lbl_ControlModeCaption.Name = "lbl_ControlModeCaption";
            this.lbl_ControlModeCaption.UseCompatibleTextRendering = true;
            // 
            // lbl_ControlModeValue
            // 
            resources.ApplyResources(this.lbl_ControlModeValue, "lbl_ControlModeValue");
            this.lbl_ControlModeValue.Name = "lbl_ControlModeValue";
            this.lbl_ControlModeValue.UseCompatibleTextRendering = true;
            // 
            // GBSecureOutputSettings
            // 
            resources.ApplyResources(this.GBSecureOutputSettings, "GBSecureOutputSettings");
            this.tblCommonSrvTab.SetColumnSpan(this.GBSecureOutputSettings, 2);
            this.GBSecureOutputSettings.Controls.Add(this.tblSecureMessageSetting);
            this.GBSecureOutputSettings.Name = "GBSecureOutputSettings";
            this.GBSecureOutputSettings.TabStop = false;
            // 
            // tblSecureMessageSetting
            // 
            resources.ApplyResources(this.tblSecureMessageSetting, "tblSecureMessageSetting");
            this.tblSecureMessageSetting.Controls.Add(this.lblSecureMessageCaption, 0, 0);
            this.tblSecureMessageSetting.Controls.Add(this.lblUCLangugesCaption, 0, 1);
            this.tblSecureMessageSetting.Controls.Add(this.cbUCLanguages, 1, 1);
            this.tblSecureMessageSetting.Controls.Add(this.lblMEMessageSize, 0, 2);
            this.tblSecureMessageSetting.Controls.Add(this.cbMEMessageSize, 1, 2);
            this.tblSecureMessageSetting.Controls.Add(this.lbl_UserConsentPolicyCaption, 0, 3);
            this.tblSecureMessageSetting.Controls.Add(this.lbl_UserConsentPolicyValue, 1, 3);
            this.tblSecureMessageSetting.Name = "tblSecureMessageSetting";
            // 
            // lblSecureMessageCaption
            // 
            resources.ApplyResources(this.lblSecureMessageCaption, "lblSecureMessageCaption");
            this.tblSecureMessageSetting.SetColumnSpan(this.lblSecureMessageCaption, 2);
            this.lblSecureMessageCaption.Name = "lblSecureMessageCaption";
            this.lblSecureMessageCaption.UseCompatibleTextRendering = true;
            // 
            // lblUCLangugesCaption
            // 
            resources.ApplyResources(this.lblUCLangugesCaption, "lblUCLangugesCaption");
            this.lblUCLangugesCaption.Name = "lblUCLangugesCaption";
            this.lblUCLangugesCaption.UseCompatibleTextRendering = true;
            // 
            // cbUCLanguages
            // 
            resources.ApplyResources(this.cbUCLanguages, "cbUCLanguages");
            this.cbUCLanguages.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbUCLanguages.DropDownHeight = 162;
            this.cbUCLanguages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbUCLanguages.Name = "cbUCLanguages";
            this.cbUCLanguages.SelectedIndexChanged += new System.EventHandler(this.cbKVMLanguages_SelectedIndexChanged);
            // 
            // lblMEMessageSize
            // 
            resources.ApplyResources(this.lblMEMessageSize, "lblMEMessageSize");
            this.lblMEMessageSize.Name = "lblMEMessageSize";
            this.lblMEMessageSize.UseCompatibleTextRendering = true;
            // 
            // cbMEMessageSize
            // 
            resources.ApplyResources(this.cbMEMessageSize, "cbMEMessageSize");
            this.cbMEMessageSize.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbMEMessageSize.DropDownHeight = 162;
            this.cbMEMessageSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMEMessageSize.Name = "cbMEMessageSize";
            this.cbMEMessageSize.SelectedIndexChanged += new System.EventHandler(this.cbMEMessageSize_SelectedIndexChanged);
            // 
            // lbl_UserConsentPolicyCaption
            // 
            resources.ApplyResources(this.lbl_UserConsentPolicyCaption, "lbl_UserConsentPolicyCaption");
            this.lbl_UserConsentPolicyCaption.Name = "lbl_UserConsentPolicyCaption";
            this.lbl_UserConsentPolicyCaption.UseCompatibleTextRendering = true;
            // 
            // lbl_UserConsentPolicyValue
            // 
            resources.ApplyResources(this.lbl_UserConsentPolicyValue, "lbl_UserConsentPolicyValue");
            this.lbl_UserConsentPolicyValue.Name = "lbl_UserConsentPolicyValue";
            this.lbl_UserConsentPolicyValue.UseCompatibleTextRendering = true;
            // 
            // gb_WLANControl
            // 
            resources.ApplyResources(this.gb_WLANControl, "gb_WLANControl");
            this.tblCommonSrvTab.SetColumnSpan(this.gb_WLANControl, 2);
            this.gb_WLANControl.Controls.Add(this.tblWLANControl);
            this.gb_WLANControl.Name = "gb_WLANControl";
            this.gb_WLANControl.TabStop = false;
            // 
            // tblWLANControl
            // 
            resources.ApplyResources(this.tblWLANControl, "tblWLANControl");
            this.tblWLANControl.Controls.Add(this.lbl_WLANControl, 0, 0);
            this.tblWLANControl.Controls.Add(this.btn_ReturnControl, 1, 0);
            this.tblWLANControl.Name = "tblWLANControl";
            // 
            // lbl_WLANControl
            // 
            resources.ApplyResources(this.lbl_WLANControl, "lbl_WLANControl");
            this.lbl_WLANControl.Name = "lbl_WLANControl";
            this.lbl_WLANControl.UseCompatibleTextRendering = true;
            // 
            // btn_ReturnControl
            // 
            resources.ApplyResources(this.btn_ReturnControl, "btn_ReturnControl");
            this.btn_ReturnControl.Cursor = System.Windows.Forms.Cursors.Default;
            this.btn_ReturnControl.Name = "btn_ReturnControl";
            this.btn_ReturnControl.UseVisualStyleBackColor = false;
            this.btn_ReturnControl.Click += new System.EventHandler(this.btn_ReturnControl_Click);
            // 
            // lblNetworkDetails
            // 
            resources.ApplyResources(this.lblNetworkDetails, "lblNetworkDetails");
            this.lblNetworkDetails.Name = "lblNetworkDetails";
            this.lblNetworkDetails.UseCompatibleTextRendering = true;
            // 
            // btnNetworkDetails
            // 
            resources.ApplyResources(this.btnNetworkDetails, "btnNetworkDetails");
            this.btnNetworkDetails.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnNetworkDetails.Name = "btnNetworkDetails";
            this.btnNetworkDetails.UseVisualStyleBackColor = false;
            this.btnNetworkDetails.Click += new System.EventHandler(this.btnNetworkDetails_Click);
            // 
            // lblExtendedSystemDetails
            // 
            resources.ApplyResources(this.lblExtendedSystemDetails, "lblExtendedSystemDetails");
            this.lblExtendedSystemDetails.Name = "lblExtendedSystemDetails";
            this.lblExtendedSystemDetails.UseCompatibleTextRendering = true;
            // 
            // btnExtendedSystemDetails
            // 
            resources.ApplyResources(this.btnExtendedSystemDetails, "btnExtendedSystemDetails");
            this.btnExtendedSystemDetails.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnExtendedSystemDetails.Name = "btnExtendedSystemDetails";
            this.btnExtendedSystemDetails.UseVisualStyleBackColor = false;
            this.btnExtendedSystemDetails.Click += new System.EventHandler(this.btnExtendedSystemDetails_Click);
            // 
            // lblAuditLogs
            // 
            resources.ApplyResources(this.lblAuditLogs, "lblAuditLogs");
            this.lblAuditLogs.Name = "lblAuditLogs";
            this.lblAuditLogs.UseCompatibleTextRendering = true;
            // 
            // btnAuditLogs
            // 
            resources.ApplyResources(this.btnAuditLogs, "btnAuditLogs");
            this.btnAuditLogs.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnAuditLogs.Name = "btnAuditLogs";
            this.btnAuditLogs.UseVisualStyleBackColor = false;
            this.btnAuditLogs.Click += new System.EventHandler(this.btnViewAuditLogs_Click);

            // 
            // tabPsr
            // 
            resources.ApplyResources(this.tabPsr, "tabPsr");
            this.tabPsr.Controls.Add(this.tblPsrTabContainer);
            this.tabPsr.Name = "tabPsr";
            // 
            // tblPsrTabContainer
            // 
            this.tblPsrTabContainer.Controls.Add(this.lblPsrExplanation, 0, 0);
            this.tblPsrTabContainer.Controls.Add(this.gbUpid, 0, 1);
            this.tblPsrTabContainer.Controls.Add(this.gbPsr, 0, 2);
            this.tblPsrTabContainer.Controls.Add(this.gbBrand, 0, 3);
            resources.ApplyResources(this.tblPsrTabContainer, "tblPsrTabContainer");
            this.tblPsrTabContainer.Name = "tblPsrTabContainer";
            // 
            // lblPsrExplanation
            // 
            resources.ApplyResources(this.lblPsrExplanation, "lblPsrExplanation");
            this.lblPsrExplanation.Name = "lblPsrExplanation";
            this.lblPsrExplanation.UseCompatibleTextRendering = true;
            // 
            // gbUpid
            // 
            resources.ApplyResources(this.gbUpid, "gbUpid");
            this.tblPsrTabContainer.SetColumnSpan(this.gbUpid, 1);
            this.gbUpid.Controls.Add(this.picUpidUacShield);
            this.gbUpid.Controls.Add(this.tblUpid);
            this.gbUpid.Name = "gbUpid";
            this.gbUpid.TabStop = false;
            this.gbUpid.PairedUacIcon = picUpidUacShield;
            // 
            // picUpidUacShield
            // 
            resources.ApplyResources(this.picUpidUacShield, "picUpidUacShield");
            this.picUpidUacShield.Name = "picUpidUacShield";
            this.picUpidUacShield.TabStop = false;
            // 
            // tblUpid
            // 
            resources.ApplyResources(this.tblUpid, "tblUpid");
            this.tblUpid.Controls.Add(this.rbUpidEnable, 0, 0);
            this.tblUpid.Controls.Add(this.rbUpidDisable, 0, 1);
            this.tblUpid.Name = "tblUpid";
            // 
            // rbUpidEnable
            // 
            resources.ApplyResources(this.rbUpidEnable, "rbUpidEnable");
            this.rbUpidEnable.Cursor = System.Windows.Forms.Cursors.Default;
            this.rbUpidEnable.Name = "rbUpidEnable";
            this.rbUpidEnable.CheckedChanged += new System.EventHandler(this.rbUpidEnable_CheckedChanged);
            // 
            // rbUpidDisable
            // 
            resources.ApplyResources(this.rbUpidDisable, "rbUpidDisable");
            this.rbUpidDisable.Cursor = System.Windows.Forms.Cursors.Default;
            this.rbUpidDisable.Name = "rbUpidDisable";
            this.rbUpidDisable.CheckedChanged += new System.EventHandler(this.rbUpidDisable_CheckedChanged);
            // 
            // gbBrand
            // 
            resources.ApplyResources(this.gbBrand, "gbBrand");
            this.tblPsrTabContainer.SetColumnSpan(this.gbBrand, 1);
            this.gbBrand.Controls.Add(this.tblBrand);
            this.gbBrand.Name = "gbBrand";
            this.gbBrand.TabStop = false;
            // 
            // tblBrand
            // 
            resources.ApplyResources(this.tblBrand, "tblBrand");
            this.tblBrand.Controls.Add(this.lblBrand, 0, 0);
            this.tblBrand.Name = "tblBrand";
            // 
            // lblBrand
            // 
            resources.ApplyResources(this.lblBrand, "lblBrand");
            this.lblBrand.Name = "lblBrand";
            this.lblBrand.UseCompatibleTextRendering = true;
            // 
            // gbPsr
            // 
            resources.ApplyResources(this.gbPsr, "gbPsr");
            this.tblPsrTabContainer.SetColumnSpan(this.gbPsr, 1);
            this.gbPsr.Controls.Add(this.picPsrUacShield);
            this.gbPsr.Controls.Add(this.tblPsr);
            this.gbPsr.Name = "gbPsr";
            this.gbPsr.TabStop = false;
            this.gbPsr.PairedUacIcon = picPsrUacShield;
            // 
            // picPsrUacShield
            // 
            resources.ApplyResources(this.picPsrUacShield, "picPsrUacShield");
            this.picPsrUacShield.Name = "picPsrUacShield";
            this.picPsrUacShield.TabStop = false;
            // 
            // tblPsr
            // 
            resources.ApplyResources(this.tblPsr, "tblPsr");
            this.tblPsr.Controls.Add(this.btnViewPsrLog, 0, 0);
            this.tblPsr.Controls.Add(this.btnSavePsrLog, 0, 1);
            this.tblPsr.Name = "tblPsr";
            // 
            // btnViewPsrLog
            // 
            resources.ApplyResources(this.btnViewPsrLog, "btnViewPsrLog");
            this.btnViewPsrLog.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnViewPsrLog.Name = "btnViewPsrLog";
            this.btnViewPsrLog.UseVisualStyleBackColor = false;
            this.btnViewPsrLog.Click += new System.EventHandler(this.btnViewPsrLog_Click);
            // 
            // btnSavePsrLog
            // 
            resources.ApplyResources(this.btnSavePsrLog, "btnSavePsrLog");
            this.btnSavePsrLog.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnSavePsrLog.Name = "btnSavePsrLog";
            this.btnSavePsrLog.UseVisualStyleBackColor = false;
            this.btnSavePsrLog.Click += new System.EventHandler(this.btnSavePsrLog_Click);
            // 
            // lblEventHistoryCaption
            // 
            resources.ApplyResources(this.lblEventHistoryCaption, "lblEventHistoryCaption");
            this.lblEventHistoryCaption.Name = "lblEventHistoryCaption";
            this.lblEventHistoryCaption.UseCompatibleTextRendering = true;
            // 
            // tblRemoteConstatus
            // 
            resources.ApplyResources(this.tblRemoteConstatus, "tblRemoteConstatus");
            this.tblRemoteConstatus.Name = "tblRemoteConstatus";
            // 
            // backgroundWorker_LoadFWData
            // 
            this.backgroundWorker_LoadFWData.WorkerSupportsCancellation = true;
            this.backgroundWorker_LoadFWData.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_LoadFWData_DoWork);
            this.backgroundWorker_LoadFWData.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_LoadFWData_RunWorkerCompleted);
            // 
            // backgroundWorkerAction
            // 
            this.backgroundWorkerAction.WorkerSupportsCancellation = true;
            this.backgroundWorkerAction.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerAction_DoWork);
            this.backgroundWorkerAction.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerAction_RunWorkerCompleted);
            // 
            // backgroundWorker_CloseRemoteCon
            // 
            this.backgroundWorker_CloseRemoteCon.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_CloseRemoteCon_DoWork);
            this.backgroundWorker_CloseRemoteCon.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_CloseRemoteCon_RunWorkerCompleted);
            // 
            // timer_CheckLMS
            // 
            this.timer_CheckLMS.Enabled = true;
            this.timer_CheckLMS.Interval = 10000;
            this.timer_CheckLMS.Tick += new System.EventHandler(this.timer_CheckLMS_Tick);
            // 
            // toolTipIMSS
            // 
            this.toolTipIMSS.AutoPopDelay = 7000;
            this.toolTipIMSS.InitialDelay = 1000;
            this.toolTipIMSS.OwnerDraw = true;
            this.toolTipIMSS.ReshowDelay = 100;
            this.toolTipIMSS.ShowAlways = true;
            this.toolTipIMSS.Draw += new System.Windows.Forms.DrawToolTipEventHandler(this.toolTipIMSS_Draw);
            // 
            // backgroundWorker_btnCIRA
            // 
            this.backgroundWorker_btnCIRA.WorkerSupportsCancellation = true;
            this.backgroundWorker_btnCIRA.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerAction_DoWork);
            this.backgroundWorker_btnCIRA.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerAction_RunWorkerCompleted);

            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.mainPanel);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.GraphicsUnit.Pixel);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.contextMenuStrip.ResumeLayout(false);
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.tblFormButtons.ResumeLayout(false);
            this.tblFormButtons.PerformLayout();
            this.tblHeader.ResumeLayout(false);
            this.tblHeader.PerformLayout();
            this.tblHelpLink.ResumeLayout(false);
            this.tblHelpLink.PerformLayout();
            this.panelMainContainer.ResumeLayout(false);
            this.tabMainContainer.ResumeLayout(false);

            this.tabGeneral.ResumeLayout(false);
            this.tabGeneral.PerformLayout();
            this.tblGeneralTabContainer.ResumeLayout(false);
            this.tblGeneralTabContainer.PerformLayout();
            this.tblGeneralExplain.ResumeLayout(false);
            this.tblGeneralExplain.PerformLayout();
            this.GBServiceStatus.ResumeLayout(false);
            this.GBServiceStatus.PerformLayout();
            this.tblServicesStatus.ResumeLayout(false);
            this.tblServicesStatus.PerformLayout();
            this.GBEventHistory.ResumeLayout(false);
            this.tblEventHistory.ResumeLayout(false);
            this.tblEventHistory.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGHistoryEvent)).EndInit();
            this.tabAMT.ResumeLayout(false);
            this.tabAMT.PerformLayout();
            this.tblAMTTab.ResumeLayout(false);
            this.tblAMTTab.PerformLayout();
            this.GBAMTTabExplain.ResumeLayout(false);
            this.GBAMTTabExplain.PerformLayout();
            this.tblAMTTabExplain.ResumeLayout(false);
            this.tblAMTTabExplain.PerformLayout();
            this.GBFastCallForHelp.ResumeLayout(false);
            this.GBFastCallForHelp.PerformLayout();
            this.tblFastCallForHelp.ResumeLayout(false);
            this.tblFastCallForHelp.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picFCFHConnectionStatusIcon)).EndInit();
            this.GBRequestAssistance.ResumeLayout(false);
            this.GBRequestAssistance.PerformLayout();
            this.tblRequestAssistance.ResumeLayout(false);
            this.tblRequestAssistance.PerformLayout();
            this.tblLinkProtectionWarning.ResumeLayout(false);
            this.tblLinkProtectionWarning.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLinkProtectionWarning)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picKVMSessionStatusIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIDERSessionStatusIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSOLSessionStatusIcon)).EndInit();
            this.tblUCWarning.ResumeLayout(false);
            this.tblUCWarning.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picUCWarning)).EndInit();
            this.GBSystemDefense.ResumeLayout(false);
            this.GBSystemDefense.PerformLayout();
            this.tblSystemDefense.ResumeLayout(false);
            this.tblSystemDefense.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSystemDefense)).EndInit();

            this.tabCommonSrv.ResumeLayout(false);
            this.tabCommonSrv.PerformLayout();
            this.tblCommonSrvTab.ResumeLayout(false);
            this.tblCommonSrvTab.PerformLayout();
            this.GBCommonSrvExplain.ResumeLayout(false);
            this.GBCommonSrvExplain.PerformLayout();
            this.tblCommonSrvExplain.ResumeLayout(false);
            this.tblCommonSrvExplain.PerformLayout();
            this.GBCommonSrvInfo.ResumeLayout(false);
            this.GBCommonSrvInfo.PerformLayout();
            this.tblLayoutCommonsrvStatus.ResumeLayout(false);
            this.tblLayoutCommonsrvStatus.PerformLayout();
            this.GBSecureOutputSettings.ResumeLayout(false);
            this.GBSecureOutputSettings.PerformLayout();
            this.tblSecureMessageSetting.ResumeLayout(false);
            this.tblSecureMessageSetting.PerformLayout();
            this.gb_WLANControl.ResumeLayout(false);
            this.gb_WLANControl.PerformLayout();
            this.tblWLANControl.ResumeLayout(false);
            this.tblWLANControl.PerformLayout();

            ((System.ComponentModel.ISupportInitialize)(this.picUpidUacShield)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPsrUacShield)).EndInit();
            this.tabPsr.ResumeLayout(false);
            this.tblPsrTabContainer.ResumeLayout(false);
            this.tblPsrTabContainer.PerformLayout();
            this.gbUpid.ResumeLayout(false);
            this.gbUpid.PerformLayout();
            this.tblUpid.ResumeLayout(false);
            this.tblUpid.PerformLayout();
            this.gbPsr.ResumeLayout(false);
            this.gbPsr.PerformLayout();
            this.tblPsr.ResumeLayout(false);
            this.tblPsr.PerformLayout();
            this.gbBrand.ResumeLayout(false);
            this.gbBrand.PerformLayout();
            this.tblBrand.ResumeLayout(false);
            this.tblBrand.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picIntelLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
