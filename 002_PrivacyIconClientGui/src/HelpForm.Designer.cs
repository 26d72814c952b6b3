namespace PrivacyIconClientGui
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
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HelpForm));
            this.helpFormPanel = new System.Windows.Forms.Panel();
            this.tblHelpData = new System.Windows.Forms.TableLayoutPanel();
            this.btnClose = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.lblLegalAcknowledgement = new System.Windows.Forms.Label();
            this.lblCopyright = new System.Windows.Forms.Label();
            this.innerPaneHelp = new AMT_SW_GUI.InnerPane();
            this.GBHelpForm = new AMT_SW_GUI.AMT_GroupBox(this.components);
            this.tblHelp = new System.Windows.Forms.TableLayoutPanel();
            this.rtbHelpString = new AMT_SW_GUI.AMT_Lable(this.components);
            this.lblLinkLearnMore = new AMT_SW_GUI.AMT_LinkLable(this.components);
            this.lblMoreInformation = new AMT_SW_GUI.AMT_LinkLable(this.components);
            this.helpFormPanel.SuspendLayout();
            this.tblHelpData.SuspendLayout();
            this.innerPaneHelp.SuspendLayout();
            this.GBHelpForm.SuspendLayout();
            this.tblHelp.SuspendLayout();
            this.SuspendLayout();
            // 
            // helpFormPanel
            // 
            this.helpFormPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(151)))), ((int)(((byte)(188)))));
            this.helpFormPanel.BackgroundImage = global::PrivacyIconClientGui.Properties.Resources.background;
            this.helpFormPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.helpFormPanel.Controls.Add(this.tblHelpData);
            this.helpFormPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpFormPanel.Location = new System.Drawing.Point(0, 0);
            this.helpFormPanel.Margin = new System.Windows.Forms.Padding(1);
            this.helpFormPanel.Name = "helpFormPanel";
            this.helpFormPanel.Size = new System.Drawing.Size(310, 331);
            this.helpFormPanel.TabIndex = 0;
            // 
            // tblHelpData
            // 
            this.tblHelpData.AutoSize = true;
            this.tblHelpData.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblHelpData.BackColor = System.Drawing.Color.Transparent;
            this.tblHelpData.ColumnCount = 1;
            this.tblHelpData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblHelpData.Controls.Add(this.btnClose, 0, 2);
            this.tblHelpData.Controls.Add(this.lblLegalAcknowledgement, 0, 5);
            this.tblHelpData.Controls.Add(this.lblCopyright, 0, 4);
            this.tblHelpData.Controls.Add(this.innerPaneHelp, 0, 0);
            this.tblHelpData.Location = new System.Drawing.Point(4, 5);
            this.tblHelpData.Margin = new System.Windows.Forms.Padding(0);
            this.tblHelpData.Name = "tblHelpData";
            this.tblHelpData.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.tblHelpData.RowCount = 6;
            this.tblHelpData.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblHelpData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 4F));
            this.tblHelpData.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblHelpData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 4F));
            this.tblHelpData.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblHelpData.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblHelpData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.tblHelpData.Size = new System.Drawing.Size(328, 353);
            this.tblHelpData.TabIndex = 11;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.AutoSize = true;
            this.btnClose.BackColor = System.Drawing.Color.Transparent;
            this.btnClose.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnClose.BackgroundImage")));
            this.btnClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnClose.CanBeWide = false;
            this.btnClose.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.FlatAppearance.CheckedBackColor = System.Drawing.Color.Transparent;
            this.btnClose.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnClose.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnClose.Location = new System.Drawing.Point(277, 298);
            this.btnClose.Margin = new System.Windows.Forms.Padding(2);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(49, 23);
            this.btnClose.TabIndex = 14;
            this.btnClose.Text = "close";
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lblLegalAcknowledgement
            // 
            this.lblLegalAcknowledgement.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblLegalAcknowledgement.AutoSize = true;
            this.lblLegalAcknowledgement.BackColor = System.Drawing.Color.Transparent;
            this.lblLegalAcknowledgement.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.lblLegalAcknowledgement.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.lblLegalAcknowledgement.Location = new System.Drawing.Point(99, 340);
            this.lblLegalAcknowledgement.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.lblLegalAcknowledgement.MaximumSize = new System.Drawing.Size(152, 0);
            this.lblLegalAcknowledgement.Name = "lblLegalAcknowledgement";
            this.lblLegalAcknowledgement.Size = new System.Drawing.Size(129, 13);
            this.lblLegalAcknowledgement.TabIndex = 3;
            this.lblLegalAcknowledgement.Text = "lblLegalAcknowledgement";
            this.lblLegalAcknowledgement.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCopyright
            // 
            this.lblCopyright.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.lblCopyright.AutoSize = true;
            this.lblCopyright.BackColor = System.Drawing.Color.Transparent;
            this.lblCopyright.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.lblCopyright.Location = new System.Drawing.Point(137, 327);
            this.lblCopyright.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.lblCopyright.MaximumSize = new System.Drawing.Size(152, 0);
            this.lblCopyright.Name = "lblCopyright";
            this.lblCopyright.Size = new System.Drawing.Size(54, 13);
            this.lblCopyright.TabIndex = 2;
            this.lblCopyright.Text = "Copyright ";
            this.lblCopyright.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // innerPaneHelp
            // 
            this.innerPaneHelp.AutoSize = true;
            this.innerPaneHelp.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.innerPaneHelp.BackColor = System.Drawing.Color.Transparent;
            this.innerPaneHelp.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(164)))), ((int)(((byte)(192)))), ((int)(((byte)(223)))));
            this.innerPaneHelp.Controls.Add(this.GBHelpForm);
            this.innerPaneHelp.FillColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.innerPaneHelp.Location = new System.Drawing.Point(0, 0);
            this.innerPaneHelp.Margin = new System.Windows.Forms.Padding(0);
            this.innerPaneHelp.Name = "innerPaneHelp";
            this.innerPaneHelp.RoundCorners = 5;
            this.innerPaneHelp.Size = new System.Drawing.Size(328, 292);
            this.innerPaneHelp.TabIndex = 13;
            // 
            // GBHelpForm
            // 
            this.GBHelpForm.AutoSize = true;
            this.GBHelpForm.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.GBHelpForm.BackgroundGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.GBHelpForm.BackgroundGradientMode = AMT_SW_GUI.AMT_GroupBox.GroupBoxGradientMode.None;
            this.GBHelpForm.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(191)))), ((int)(((byte)(217)))));
            this.GBHelpForm.BorderThickness = 1F;
            this.GBHelpForm.Controls.Add(this.tblHelp);
            this.GBHelpForm.CustomGroupBoxColor = System.Drawing.Color.White;
            this.GBHelpForm.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.GBHelpForm.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(86)))), ((int)(((byte)(137)))));
            this.GBHelpForm.GroupImage = null;
            this.GBHelpForm.GroupTitle = "The Grouper";
            this.GBHelpForm.HasNoTitleRoom = false;
            this.GBHelpForm.Location = new System.Drawing.Point(3, 2);
            this.GBHelpForm.Margin = new System.Windows.Forms.Padding(1);
            this.GBHelpForm.Name = "GBHelpForm";
            this.GBHelpForm.Padding = new System.Windows.Forms.Padding(1);
            this.GBHelpForm.PaintGroupBox = false;
            this.GBHelpForm.RoundCorners = 6;
            this.GBHelpForm.ShadowColor = System.Drawing.Color.DarkGray;
            this.GBHelpForm.ShadowControl = false;
            this.GBHelpForm.ShadowThickness = 3;
            this.GBHelpForm.Size = new System.Drawing.Size(324, 289);
            this.GBHelpForm.TabIndex = 13;
            this.GBHelpForm.TabStop = false;
            this.GBHelpForm.Text = "What Is Intel?Management and Security Status Application?";
            // 
            // tblHelp
            // 
            this.tblHelp.AutoSize = true;
            this.tblHelp.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblHelp.BackColor = System.Drawing.Color.Transparent;
            this.tblHelp.ColumnCount = 1;
            this.tblHelp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblHelp.Controls.Add(this.rtbHelpString, 0, 0);
            this.tblHelp.Controls.Add(this.lblLinkLearnMore, 0, 1);
            this.tblHelp.Controls.Add(this.lblMoreInformation, 0, 4);
            this.tblHelp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblHelp.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tblHelp.Location = new System.Drawing.Point(1, 14);
            this.tblHelp.Margin = new System.Windows.Forms.Padding(2);
            this.tblHelp.Name = "tblHelp";
            this.tblHelp.Padding = new System.Windows.Forms.Padding(2);
            this.tblHelp.RowCount = 5;
            this.tblHelp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblHelp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblHelp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 11F));
            this.tblHelp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblHelp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblHelp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tblHelp.Size = new System.Drawing.Size(322, 274);
            this.tblHelp.TabIndex = 1;
            // 
            // rtbHelpString
            // 
            this.rtbHelpString.AutoSize = true;
            this.rtbHelpString.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.rtbHelpString.Cursor = System.Windows.Forms.Cursors.Default;
            this.rtbHelpString.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbHelpString.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.rtbHelpString.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.rtbHelpString.Image = ((System.Drawing.Image)(resources.GetObject("rtbHelpString.Image")));
            this.rtbHelpString.Location = new System.Drawing.Point(4, 5);
            this.rtbHelpString.Margin = new System.Windows.Forms.Padding(2, 3, 2, 2);
            this.rtbHelpString.MaximumSize = new System.Drawing.Size(213, 0);
            this.rtbHelpString.MinimumSize = new System.Drawing.Size(213, 0);
            this.rtbHelpString.Name = "rtbHelpString";
            this.rtbHelpString.Size = new System.Drawing.Size(213, 195);
            this.rtbHelpString.TabIndex = 5;
            this.rtbHelpString.Text = resources.GetString("rtbHelpString.Text");
            // 
            // lblLinkLearnMore
            // 
            this.lblLinkLearnMore.AutoSize = true;
            this.lblLinkLearnMore.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.lblLinkLearnMore.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblLinkLearnMore.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLinkLearnMore.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.lblLinkLearnMore.LinkArea = new System.Windows.Forms.LinkArea(0, 1000);
            this.lblLinkLearnMore.LinkColor = System.Drawing.Color.Blue;
            this.lblLinkLearnMore.Location = new System.Drawing.Point(4, 204);
            this.lblLinkLearnMore.Margin = new System.Windows.Forms.Padding(2);
            this.lblLinkLearnMore.MaximumSize = new System.Drawing.Size(213, 0);
            this.lblLinkLearnMore.MinimumSize = new System.Drawing.Size(0, 16);
            this.lblLinkLearnMore.Name = "lblLinkLearnMore";
            this.lblLinkLearnMore.OverrideOnPaint = false;
            this.lblLinkLearnMore.Size = new System.Drawing.Size(213, 19);
            this.lblLinkLearnMore.TabIndex = 2;
            this.lblLinkLearnMore.TabStop = true;
            this.lblLinkLearnMore.Text = "click here";
            this.lblLinkLearnMore.UseCompatibleTextRendering = true;
            this.lblLinkLearnMore.VisitedLinkColor = System.Drawing.Color.Purple;
            this.lblLinkLearnMore.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblLink_LinkClicked);
            // 
            // lblMoreInformation
            // 
            this.lblMoreInformation.AutoSize = true;
            this.lblMoreInformation.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.lblMoreInformation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblMoreInformation.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lblMoreInformation.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.lblMoreInformation.LinkArea = new System.Windows.Forms.LinkArea(0, 1000);
            this.lblMoreInformation.LinkColor = System.Drawing.Color.Blue;
            this.lblMoreInformation.Location = new System.Drawing.Point(4, 238);
            this.lblMoreInformation.Margin = new System.Windows.Forms.Padding(2);
            this.lblMoreInformation.MaximumSize = new System.Drawing.Size(213, 0);
            this.lblMoreInformation.MinimumSize = new System.Drawing.Size(0, 16);
            this.lblMoreInformation.Name = "lblMoreInformation";
            this.lblMoreInformation.OverrideOnPaint = false;
            this.lblMoreInformation.Size = new System.Drawing.Size(213, 32);
            this.lblMoreInformation.TabIndex = 4;
            this.lblMoreInformation.TabStop = true;
            this.lblMoreInformation.Text = "For more information refer to the user guide.";
            this.lblMoreInformation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblMoreInformation.UseCompatibleTextRendering = true;
            this.lblMoreInformation.VisitedLinkColor = System.Drawing.Color.Purple;
            this.lblMoreInformation.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblMoreInformation_LinkClicked);
            // 
            // HelpForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(151)))), ((int)(((byte)(188)))));
            this.ClientSize = new System.Drawing.Size(310, 331);
            this.Controls.Add(this.helpFormPanel);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HelpForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Help1";
            this.helpFormPanel.ResumeLayout(false);
            this.helpFormPanel.PerformLayout();
            this.tblHelpData.ResumeLayout(false);
            this.tblHelpData.PerformLayout();
            this.innerPaneHelp.ResumeLayout(false);
            this.innerPaneHelp.PerformLayout();
            this.GBHelpForm.ResumeLayout(false);
            this.GBHelpForm.PerformLayout();
            this.tblHelp.ResumeLayout(false);
            this.tblHelp.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel helpFormPanel;
        private AMT_SW_GUI.InnerPane innerPaneHelp;
        private System.Windows.Forms.TableLayoutPanel tblHelpData;
        private System.Windows.Forms.Label lblLegalAcknowledgement;
        private System.Windows.Forms.Label lblCopyright;
        private AMT_SW_GUI.AMT_GroupBox GBHelpForm;
        private System.Windows.Forms.TableLayoutPanel tblHelp;
        private AMT_SW_GUI.AMT_Lable rtbHelpString;
        private AMT_SW_GUI.AMT_LinkLable lblLinkLearnMore;
        private AMT_SW_GUI.AMT_LinkLable lblMoreInformation;
        private AMT_SW_GUI.AMT_InnerButton btnClose;
    }
}
