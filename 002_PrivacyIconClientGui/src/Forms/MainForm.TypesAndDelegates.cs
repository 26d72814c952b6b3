/*
 * Declares MainForm's shared alert source, the argument object and action list handed to its
 * background worker, and delegates for marshalling calls. It also opens a web page when a link is
 * clicked and computes the DPI proportion from the desktop device context.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PrivacyIconClientGui.Common;
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Management;
using AMT_COM_InterfaceLib;
using AMT_SW_GUI;

namespace PrivacyIconClientGui.Forms
{
    public sealed partial class MainForm : Form
    {
        /// <summary>
        /// Static, so one alert source is shared by every MainForm instance.
        /// </summary>
        public static readonly DAL.LMSAlertSource Alert = new DAL.LMSAlertSource();


        #region enum

        /// <summary>
        /// Carries inputs and the chosen action into the worker and returns results. result starts
        /// false and InitiateConnectionStatus starts at 0 until the worker sets them.
        /// </summary>
        public class BackgroundWorkerArg
        {
            public Common.DataInfo dataInfo;
            public GUIStrings guiStrings;
            public BackgroundWorkerActions action;
            public bool result = false;
            public int InitiateConnectionStatus = 0;
        }

        public enum BackgroundWorkerActions
        {
            LOADFWDATA,
            OPENCILA,
            OPENCIRA,
            INITCONNECTION,
            STOPSESSIONS,
            CLOSECIRA,
            CLOSECIRA_WITH_ERR_MESSAGE,
            TAKEWLANCONTROL
        }


        #endregion

        #region delegation
        private delegate void MethodDelegate(ref System.Windows.Forms.Message m);
        private delegate void ProgressBarDelegate(BackgroundWorker worker, DoWorkEventArgs e, object[] obj);
        private delegate void RefreshFormCallback();
        private delegate void SetCursorDefaultCallback();
        private delegate void SetSessionStartedDelegate(bool isSessionStarted);
        #endregion

        private void llSBTInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Any failure to open the handler is logged rather than rethrown, so a click
                // cannot crash the form.
                UriHandlerUtils.OpenDefaultHanlder("http://www.intel.com/go/smallbusinesstechnology");
            }
            catch (Exception Exception)
            {
                Log.Exception("llSBTInfo_LinkClicked", Exception);
            }
        }

        private void lblNetworkDetails_Click(object sender, EventArgs e)
        {

        }

        private void SetDpiProportion()
        {
            IntPtr desktopDC = IntPtr.Zero;
            // The screen device context is released straight after the one read.
            desktopDC = GetDC(IntPtr.Zero);
            int xMonitorRes = GetDeviceCaps(desktopDC, DESKTOPHORZRES);
            ReleaseDC(IntPtr.Zero, desktopDC);
            // A zero reading leaves dpiProportion unchanged. Otherwise, for example, 1920 divided
            // by a 1536 screen width gives 1.25.
            if (xMonitorRes != 0)
            {
                dpiProportion = (float)xMonitorRes / Screen.PrimaryScreen.Bounds.Size.Width;
            }
        }
    }
}
