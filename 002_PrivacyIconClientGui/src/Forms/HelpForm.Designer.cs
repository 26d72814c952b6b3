namespace PrivacyIconClientGui.Forms
{
    partial class HelpForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HelpForm));
            this.tblHelpForm = new AMT_SW_GUI.AMT_TableLayoutPanel();
            this.tblHelpData = new AMT_SW_GUI.AMT_TableLayoutPanel();
            this.GBHelpInfo = new AMT_SW_GUI.AMT_GroupBox();
            this.tblHelpInfo = new AMT_SW_GUI.AMT_TableLayoutPanel();
            this.lblHelpString = new AMT_SW_GUI.AMT_Label();
            this.llLinkLearnMore = new AMT_SW_GUI.AMT_LinkLabel();
            this.llMoreInformation = new AMT_SW_GUI.AMT_LinkLabel();
            this.tblButtons = new AMT_SW_GUI.AMT_TableLayoutPanel();
            this.lblCopyright = new AMT_SW_GUI.AMT_Label();
            this.btnClose = new AMT_SW_GUI.AMT_Button(Properties.Resources.ControlsFont);
            this.lblLegalAcknowledgement = new AMT_SW_GUI.AMT_Label();
            this.tblHelpForm.SuspendLayout();
            this.tblHelpData.SuspendLayout();
            this.tblHelpInfo.SuspendLayout();
            this.GBHelpInfo.SuspendLayout();
            this.tblButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // tblHelpForm
            // 
            this.tblHelpForm.AutoSize = true;
            this.tblHelpForm.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblHelpForm.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblHelpForm.Controls.Add(this.tblHelpData, 0, 0);
            this.tblHelpForm.Controls.Add(this.tblButtons, 0, 1);
            this.tblHelpForm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblHelpForm.Name = "tblHelpForm";
            this.tblHelpForm.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblHelpForm.RowStyles.Add(new System.Windows.Forms.RowStyle());
            // 
            // tblHelpData
            // 
            this.tblHelpData.AutoSize = true;
            this.tblHelpData.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblHelpData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblHelpData.Controls.Add(this.GBHelpInfo, 0, 0);
            this.tblHelpData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblHelpData.Name = "tblHelpData";
            this.tblHelpData.RowStyles.Add(new System.Windows.Forms.RowStyle());
            // 
            // GBHelpInfo
            // 
            this.GBHelpInfo.Controls.Add(this.tblHelpInfo);
            this.GBHelpInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GBHelpInfo.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.GraphicsUnit.Pixel);
            this.GBHelpInfo.HasLine = false;
            this.GBHelpInfo.MaximumSize = new System.Drawing.Size(580, 0);
            this.GBHelpInfo.Name = "GBHelpInfo";
            this.GBHelpInfo.Padding = new System.Windows.Forms.Padding(12, 10, 12, 0);
            this.GBHelpInfo.Text = "What Is Intel® Management and Security Status Application?";
            // 
            // tblHelpInfo
            // 
            this.tblHelpInfo.AutoSize = true;
            this.tblHelpInfo.ColumnCount = 1;
            this.tblHelpInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblHelpInfo.Controls.Add(this.lblHelpString, 0, 0);
            this.tblHelpInfo.Controls.Add(this.llLinkLearnMore, 0, 1);
            this.tblHelpInfo.Controls.Add(this.llMoreInformation, 0, 2);
            this.tblHelpInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblHelpInfo.Name = "tblHelpInfo";
            this.tblHelpInfo.RowCount = 3;
            this.tblHelpInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblHelpInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblHelpInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            // 
            // lblHelpString
            // 
            this.lblHelpString.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblHelpString.Margin = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.lblHelpString.MaximumSize = new System.Drawing.Size(556, 0);
            this.lblHelpString.Name = "lblHelpString";
            this.lblHelpString.Text = "LBL Intel® Management and Security Status application and system tray icon are designed to provide the user with the ability to monitor the status of management and security technologies that are built into Intel® chips inside the computer platform. These technologies provide computer users, and their supporting Information Technology Administrators, with features that enhance and protect their computing assets. For additional details on these technologies, please visit www.vendor.example. For other questions, including details on enabling or disabling these technologies, consult your Network Administrator.";
            // 
            // llLinkLearnMore
            // 
            this.llLinkLearnMore.Margin = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.llLinkLearnMore.MaximumSize = new System.Drawing.Size(556, 0);
            this.llLinkLearnMore.Name = "llLinkLearnMore";
            this.llLinkLearnMore.Text = "click here";
            this.llLinkLearnMore.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblLink_LinkClicked);
            // 
            // llMoreInformation
            // 
            this.llMoreInformation.Margin = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.llMoreInformation.MaximumSize = new System.Drawing.Size(556, 0);
            this.llMoreInformation.Name = "llMoreInformation";
            this.llMoreInformation.Text = "For more information refer to the user guide.";
            this.llMoreInformation.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llMoreInformation_LinkClicked);
            // 
            // tblButtons
            // 
            this.tblButtons.AutoSize = true;
            this.tblButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblButtons.Controls.Add(this.lblCopyright, 0, 0);
            this.tblButtons.Controls.Add(this.btnClose, 1, 0);
            this.tblButtons.Controls.Add(this.lblLegalAcknowledgement, 0, 1);
            this.tblButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblButtons.Name = "tblButtons";
            this.tblButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            // 
            // lblCopyright
            // 
            this.lblCopyright.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.GraphicsUnit.Pixel);
            this.lblCopyright.Margin = new System.Windows.Forms.Padding(12, 15, 12, 0);
            this.lblCopyright.MaximumSize = new System.Drawing.Size(420, 0);
            this.lblCopyright.Name = "lblCopyright";
            this.lblCopyright.Text = "lblCopyright";
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Margin = new System.Windows.Forms.Padding(20, 15, 20, 20);
            this.btnClose.Name = "btnClose";
            this.tblHelpForm.SetRowSpan(this.btnClose, 2);
            this.btnClose.Text = "close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lblLegalAcknowledgement
            // 
            this.lblLegalAcknowledgement.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.GraphicsUnit.Pixel);
            this.lblLegalAcknowledgement.Margin = new System.Windows.Forms.Padding(12, 5, 12, 0);
            this.lblLegalAcknowledgement.MaximumSize = new System.Drawing.Size(420, 0);
            this.lblLegalAcknowledgement.Name = "lblLegalAcknowledgement";
            this.lblLegalAcknowledgement.Text = "lblLegalAcknowledgement";
            // 
            // HelpForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(580, 300);
            this.Controls.Add(this.tblHelpForm);
            this.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HelpForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "HelpForm";
            this.Load += new System.EventHandler(this.HelpForm_Load);
            this.tblHelpForm.ResumeLayout(false);
            this.tblHelpForm.PerformLayout();
            this.tblHelpData.ResumeLayout(false);
            this.tblHelpData.PerformLayout();
            this.GBHelpInfo.ResumeLayout(false);
            this.GBHelpInfo.PerformLayout();
            this.tblHelpInfo.ResumeLayout(false);
            this.tblHelpInfo.PerformLayout();
            this.tblButtons.ResumeLayout(false);
            this.tblButtons.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private AMT_SW_GUI.AMT_TableLayoutPanel tblHelpForm;
        private AMT_SW_GUI.AMT_TableLayoutPanel tblHelpData;
        private AMT_SW_GUI.AMT_GroupBox GBHelpInfo;
        private AMT_SW_GUI.AMT_TableLayoutPanel tblHelpInfo;
        private AMT_SW_GUI.AMT_Label lblHelpString;
        private AMT_SW_GUI.AMT_LinkLabel llLinkLearnMore;
        private AMT_SW_GUI.AMT_LinkLabel llMoreInformation;
        private AMT_SW_GUI.AMT_TableLayoutPanel tblButtons;
        private AMT_SW_GUI.AMT_Label lblCopyright;
        private AMT_SW_GUI.AMT_Button btnClose;
        private AMT_SW_GUI.AMT_Label lblLegalAcknowledgement;
    }
}
