/*
 * Builds the help dialog and opens its help resources. The constructor runs the designer setup,
 * keeps the shared data and string objects, and calls HelpForm_Load. HelpForm_Load fills every
 * text from the localized strings, applies culture-specific sizing, then measures the longest
 * texts and widens the layout if needed. The two link handlers open the configured help URL or a
 * user guide PDF stored beside the executable. Escape or the close button closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AMT_SW_GUI;
using PrivacyIconClientGui.Common;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;
using PrivacyIconClientGui.BL;

namespace PrivacyIconClientGui
{
    public partial class HelpForm : Form
    {
        /// <summary>
        /// Read only when the learn-more link is clicked, to get the help URL.
        /// </summary>
        readonly DataInfo dataInfo;
        /// <summary>
        /// Supplies every localized text assigned in HelpForm_Load.
        /// </summary>
        readonly GUIStrings guiStrings;

        #region Constructor
        /// <summary>
        /// HelpForm Constructor
        /// </summary>
        public HelpForm(ref DataInfo _dataInfo, ref GUIStrings _guiStrings)
        {
            // Must run first so the controls exist before HelpForm_Load assigns their texts and
            // sizes.
            InitializeComponent();
            dataInfo = _dataInfo;
            guiStrings = _guiStrings;
            GBHelpForm.BringToFront();
            // Needs guiStrings, so it must come after the assignment above.
            HelpForm_Load();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Fill the controls with the required data
        /// </summary>
        private void HelpForm_Load()
        {
            //automatically scaling to the text
            rtbHelpString.Text = guiStrings.helpFormStrings.lblHelpString;
            // The title is set before the measuring below because the width calculation measures
            // this.Text.
            this.Text = guiStrings.helpFormStrings.HelpWindowTitle;
            lblCopyright.Text = guiStrings.helpFormStrings.lblCopyright;
            lblLegalAcknowledgement.Text = guiStrings.helpFormStrings.lblLegalAcknowledgement;
            lblLinkLearnMore.Text = guiStrings.helpFormStrings.lblLinkLearnMoreText;
            GBHelpForm.Text = guiStrings.helpFormStrings.gbHelpCaption;
            lblMoreInformation.Text = guiStrings.helpFormStrings.lblMoreInfo;
            btnClose.Text = guiStrings.helpFormStrings.btnClose;
            // Runs before measuring because it can change the footer label fonts, and the
            // measurements use those fonts.
            setLocalizationSizes();

            Graphics g = Graphics.FromHwnd(GBHelpForm.Handle);
            int maxWidth;
            SizeF strSize = g.MeasureString(this.Text, SystemFonts.CaptionFont);
            // Title width gets 60 px extra and group box text 15 px; e.g. a 200 px title and 230
            // px caption give max(260, 245) = 260.
            maxWidth = Math.Max(Convert.ToInt32(strSize.Width) + 60, Convert.ToInt32(g.MeasureString(GBHelpForm.Text, this.Font).Width) + 15);
            SizeF copyrightSize = g.MeasureString(lblCopyright.Text, lblCopyright.Font);
            maxWidth = Math.Max(Convert.ToInt32(copyrightSize.Width), maxWidth);
            maxWidth = Math.Max(Convert.ToInt32(g.MeasureString(lblLegalAcknowledgement.Text, lblLegalAcknowledgement.Font).Width), maxWidth);
            // The designer never sets GBHelpForm.MaximumSize, so on the first call it is
            // Size.Empty and any positive measured width takes this branch.
            if (maxWidth > GBHelpForm.MaximumSize.Width)
            {
                // The text controls stay 15 px narrower than the group box; a height of 0 leaves
                // height unlimited.
                Size maximumSize = new Size(maxWidth - 15, 0);
                rtbHelpString.MaximumSize = maximumSize;
                lblLinkLearnMore.MaximumSize = maximumSize;
                lblCopyright.MaximumSize = maximumSize;
                // Setting both minimum and maximum pins the group box to exactly maxWidth.
                GBHelpForm.MaximumSize = GBHelpForm.MinimumSize = new Size(maxWidth, 0);
                GBHelpForm.Left = 7;
                // The pane adds 14 px of width and 11 px of height around the group box.
                innerPaneHelp.MaximumSize = innerPaneHelp.MinimumSize = new Size(GBHelpForm.Width + 14, (GBHelpForm.Height + 4 + 7));
                Size HTMLPaneSize = new Size(innerPaneHelp.Width, 0);
                lblMoreInformation.MaximumSize = HTMLPaneSize;
                lblLegalAcknowledgement.MaximumSize = HTMLPaneSize;
                // The form is resized from the table's final bounds so the widened content fits.
                this.Height = tblHelpData.Bottom + 9;
                this.Width = tblHelpData.Width + 16;
            }
        }

        /// <summary>
        /// Open the help URL in the default browser
        /// </summary>
        private void lblLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string url = dataInfo.applicationSettings.HelpURL;
            try
            {
                // A null URL does nothing; any failure while opening the browser is only logged.
                if (url != null) WebBrowserUtils.OpenDefaultBrowser(url);
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Open the user guide PDF
        /// </summary>
        private void lblMoreInformation_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                string workingDir = "";
                // GetParent returns null for a root path; workingDir then stays empty and the PDF
                // path starts with a backslash.
                DirectoryInfo parentFolderInfo = Directory.GetParent(Application.ExecutablePath);
                if (parentFolderInfo != null) workingDir = parentFolderInfo.ToString();

                //PDF File validation and opening
                string pdfFilePath = workingDir + @"\Intel(R)_IMSS_User_Guide.pdf";
                // When the file is missing, the error is logged and an error dialog is shown.
                if (File.Exists(pdfFilePath))
                {
                    Process.Start(pdfFilePath);
                }
                else
                {
                    Log.Error("Intel(R)_IMSS_User_Guide.pdf does not exist in " + workingDir);
                    // The message manager is set up before each dialog, using this form's
                    // RightToLeftLayout.
                    MessageManager.InitMessageManager(Properties.Resources.IMSS_ICON_ALL_SIZES, RightToLeftLayout, Properties.Resources.YES, Properties.Resources.NO, Properties.Resources.CANCEL, Properties.Resources.OK, true);
                    MessageManager.ShowErrorMessage(Properties.Resources.USER_GUIDE_DOES_NOT_EXIST, Properties.Resources.APPLICATION_NAME, this);
                }
            }
            catch (Win32Exception win32Exception)
            {
                // Process.Start throws Win32Exception when the file cannot be opened, for example
                // when no program is associated with PDF files.
                MessageManager.InitMessageManager(Properties.Resources.IMSS_ICON_ALL_SIZES, RightToLeftLayout, Properties.Resources.YES, Properties.Resources.NO, Properties.Resources.CANCEL, Properties.Resources.OK, true);
                MessageManager.ShowErrorMessage(Properties.Resources.USER_GUIDE_ERROR_MESSAGE, Properties.Resources.APPLICATION_NAME, this);
                Log.Error(win32Exception.ToString());
            }
            catch (Exception ex)
            {
                // Any other failure is only logged, with no dialog.
                Log.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Set layout and sizes for the current localization
        /// </summary>
        private void setLocalizationSizes()
        {
            DataInfoBusLogic.SetLayout(this);
            // For both Chinese cultures, the link labels switch to OverrideOnPaint and the two
            // footer labels drop to 8 point.
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name.Equals("zh-TW", StringComparison.OrdinalIgnoreCase) ||
                    System.Threading.Thread.CurrentThread.CurrentUICulture.Name.Equals("zh-CN", StringComparison.OrdinalIgnoreCase))
            {
                lblLinkLearnMore.OverrideOnPaint = true;
                lblMoreInformation.OverrideOnPaint = true;
                lblCopyright.Font = new System.Drawing.Font(lblCopyright.Font.FontFamily, 8);
                lblLegalAcknowledgement.Font = new System.Drawing.Font(lblLegalAcknowledgement.Font.FontFamily, 8);
            }
            // Double the group box's offset inside the pane is added on each axis, plus 5 px of
            // height; offsets (3,2) and size 324x289 give 330x298.
            innerPaneHelp.MinimumSize = new Size((GBHelpForm.Width + (GBHelpForm.Left - innerPaneHelp.Left)*2), (GBHelpForm.Height + (GBHelpForm.Top - innerPaneHelp.Top) * 2 + 5));
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// Event handler for close button click, Button closes the Help window
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion

        #region PreProcess
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            try
            {
                // Compares the raw WParam with the Escape key code instead of using keyData.
                if (msg.WParam.ToInt32() == Convert.ToInt32(Keys.Escape))
                    Close();
                else
                    return base.ProcessCmdKey(ref msg, keyData);
            }
            catch (Exception)
            {
                // If an exception is thrown, false is returned, so the key is reported as not
                // handled.
                return false;
            }
            // Reached only after Escape has closed the form.
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion
    }
}
