/*
 * Shows the help dialog with localized text, a link to a help URL and a link to the user guide
 * PDF. The constructor keeps the shared DataInfo and GUIStrings; Load copies every caption from
 * guiStrings.helpFormStrings, then applies the localized layout. The link handlers open their
 * target with the default handler and log failures. Escape and the close button both close the
 * form.
 */
using PrivacyIconClientGui.BL;
using PrivacyIconClientGui.Common;
using PrivacyIconClientGui.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace PrivacyIconClientGui.Forms
{
    public partial class HelpForm : AMT_SW_GUI.AMT_Form
    {
        /// <summary>
        /// Load reads guiStrings and lblLink_LinkClicked reads dataInfo, so both are set in the
        /// constructor before the form can load.
        /// </summary>
        private readonly DataInfo dataInfo;
        private readonly GUIStrings guiStrings;

        public HelpForm(ref DataInfo _dataInfo, ref GUIStrings _guiStrings)
        {
            InitializeComponent();
            Icon = new Icon(Resources.Notification_icon_enabled, new Size(256, 256));

            dataInfo = _dataInfo;
            guiStrings = _guiStrings;

            GBHelpInfo.BringToFront();
        }

        private void HelpForm_Load(object sender, EventArgs e)
        {
            lblHelpString.Text = guiStrings.helpFormStrings.lblHelpString;
            this.Text = guiStrings.helpFormStrings.HelpWindowTitle;
            lblCopyright.Text = guiStrings.helpFormStrings.lblCopyright;
            lblLegalAcknowledgement.Text = guiStrings.helpFormStrings.lblLegalAcknowledgement;
            llLinkLearnMore.Text = guiStrings.helpFormStrings.llLinkLearnMoreText;
            GBHelpInfo.Text = guiStrings.helpFormStrings.gbHelpCaption;
            llMoreInformation.Text = guiStrings.helpFormStrings.lblMoreInfo;
            btnClose.Text = guiStrings.helpFormStrings.btnClose;

            // Runs after all texts are set, so the layout is computed from the localized strings,
            // not the designer placeholders.
            setLocalizationSizes();
        }

        private void lblLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string helpURL = dataInfo.applicationSettings.HelpURL;

            try
            {
                // A null HelpURL makes the click do nothing, and failures to open it are only
                // logged.
                if (helpURL != null)
                {
                    UriHandlerUtils.OpenDefaultHanlder(helpURL);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
        }

        private void llMoreInformation_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // If the executable has no parent directory, path stays empty and the lookup
                // becomes "\Intel(R)_MSS_User_Guide.pdf" at the current drive root.
                string path = "";
                DirectoryInfo applicationExecutablePath = System.IO.Directory.GetParent(Application.ExecutablePath);
                if (applicationExecutablePath != null)
                {
                    path = applicationExecutablePath.ToString();
                }

                string userGuideFolderPath = path + @"\Intel(R)_MSS_User_Guide.pdf";
                if (File.Exists(userGuideFolderPath))
                {
                    // Only the no-association result shows a message; other return codes are
                    // ignored.
                    if (UriHandlerUtils.OpenDefaultHanlder(userGuideFolderPath) == UriHandlerUtils.SE_ERR_NOASSOC)
                    {
                        MessageManager.ShowErrorMessage(this, Resources.USER_GUIDE_ERROR_MESSAGE, null);
                    }
                }
                else
                {
                    Log.Error("Intel(R)_MSS_User_Guide.pdf does not exist in " + path);
                    MessageManager.ShowErrorMessage(this, Resources.USER_GUIDE_DOES_NOT_EXIST, null);
                }
            }
            catch (Win32Exception ex)
            {
                MessageManager.ShowErrorMessage(this, Resources.USER_GUIDE_ERROR_MESSAGE, null);
                Log.Error(ex.ToString());
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
        }

        private void setLocalizationSizes()
        {
            DataInfoBusLogic.SetLayout(this);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            try
            {
                // Compares the message's WParam with the Escape key code; after Close, control
                // falls through to the base handler.
                if (msg.WParam.ToInt32() == Convert.ToInt32(Keys.Escape))
                {
                    Close();
                }
                else
                {
                    return base.ProcessCmdKey(ref msg, keyData);
                }
            }
            catch (Exception)
            {
                // Any exception reports the key as unhandled.
                return false;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
