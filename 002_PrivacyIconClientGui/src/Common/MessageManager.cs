/*
 * Shows modal message dialogs through MessageForm, using localized button labels, a default
 * caption and a right-to-left flag held in static fields. InitMessageManager fills those fields;
 * until it runs, the English labels and an empty caption apply. The four Show*Message helpers each
 * fix a message type, button set and default result, then call ShowCustomMessage.
 * ShowCustomMessage moves the call onto the owner's UI thread when needed and shows the form
 * modally.
 */
using PrivacyIconClientGui.Forms;

namespace PrivacyIconClientGui.Common
{
    using System;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    /// <summary>
    /// Shows localized message dialogs.
    /// </summary>
    public class MessageManager
    {

        #region Fields

        /// <summary>
        /// Used in place of any null caption passed to ShowCustomMessage.
        /// </summary>
        private static string defaultCaption = "";
        private static string localYES = "Yes";
        private static string localNO = "No";
        private static string localCANCEL = "Cancel";
        private static string localOK = "OK";
        private static string localCLOSE = "Close";

        /// <summary>
        /// Passed to every MessageForm, so all dialogs share one text direction.
        /// </summary>
        private static bool defaultRTL = false;

        /// <summary>
        /// Matches the signature of ShowCustomMessage so that method can be handed to
        /// Control.Invoke for a call on another thread.
        /// </summary>
        private delegate DialogResult ShowMessage(Form owner,
                                                  String message,
                                                  String caption,
                                                  MessageForm.MessageType msgtype,
                                                  MessageBoxButtons buttons,
                                                  DialogResult defaultResault,
                                                  string strYes,
                                                  string strNo,
                                                  string strCancel,
                                                  string strOK);
        #endregion

        #region Public Methods

        /// <summary>
        /// Overwrites every stored label at once. The helpers read the fields at each call, so
        /// dialogs opened afterwards use the new strings.
        /// </summary>
        public static void InitMessageManager(string caption, bool RTL, string strYes, string strNo, string strCancel, string strOK, string strClose)
        {
            defaultCaption = caption;
            defaultRTL = RTL;
            localYES = strYes;
            localNO = strNo;
            localCANCEL = strCancel;
            localOK = strOK;
            localCLOSE = strClose;
        }

        /// <summary>
        /// Display an information message
        /// </summary>
        public static DialogResult ShowInfoMessage(Form owner, string message, string caption = null)
        {
            return ShowCustomMessage(owner, message, caption, MessageForm.MessageType.INFO, MessageBoxButtons.OK, DialogResult.OK,
                localYES, localNO, localCANCEL, localOK);
        }

        /// <summary>
        /// Display a warning message
        /// </summary>
        public static DialogResult ShowWarningMessage(Form owner, string message, string caption = null)
        {
            // Warnings offer Yes, No and Cancel, and report Cancel when no message is given.
            return ShowCustomMessage(owner, message, caption, MessageForm.MessageType.WARNING, MessageBoxButtons.YesNoCancel, DialogResult.Cancel,
                localYES, localNO, localCANCEL, localOK);
        }

        /// <summary>
        /// Display an error message
        /// </summary>
        public static DialogResult ShowErrorMessage(Form owner, string message, string caption = null)
        {
            // Passes localCLOSE in the OK slot, so the single button of an error dialog shows the
            // Close label instead of OK.
            return ShowCustomMessage(owner, message, caption, MessageForm.MessageType.ERROR, MessageBoxButtons.OK, DialogResult.OK,
                localYES, localNO, localCANCEL, localCLOSE);
        }

        /// <summary>
        /// 	Display a question message
        /// </summary>
        public static DialogResult ShowQuestionMessage(Form owner, string message, string caption = null)
        {
            // Questions report No when no message is given.
            return ShowCustomMessage(owner, message, caption, MessageForm.MessageType.QUESTION, MessageBoxButtons.YesNo, DialogResult.No,
                localYES, localNO, localCANCEL, localOK);
        }


        /// <summary>
        /// 	Display a generic message but in owner thread
        /// </summary>
        public static DialogResult ShowCustomMessage(Form owner,
                                                   string message,
                                                   string caption,
                                                   MessageForm.MessageType msgtype,
                                                   MessageBoxButtons buttons,
                                                   DialogResult defaultResault,
                                                   string strYes,
                                                   string strNo,
                                                   string strCancel,
                                                   string strOK)
        {

            // Invoke blocks the calling thread until the dialog closes on the owner's thread. It
            // re-enters this method, where InvokeRequired is false, and the boxed DialogResult is
            // cast back.
            if (owner.InvokeRequired)
            {
                return (DialogResult)owner.Invoke(new ShowMessage(ShowCustomMessage),
                                      new object[] { owner, message, caption, msgtype, buttons, defaultResault,
                                        strYes, strNo, strCancel, strOK});
            }

            // Only null skips the dialog; an empty string still opens one.
            if (message is null)
            {    // exit if there is no message to be printed
                // For example, ShowQuestionMessage with a null message returns DialogResult.No
                // without showing anything.
                return defaultResault;
            }

            if (caption is null)
            {    // set the default caption  if null
                caption = defaultCaption;
            }

            DialogResult result;
            // The using block disposes the form once ShowDialog returns, and the result is copied
            // out first.
            using (var mf = new MessageForm(message, caption,
                msgtype, buttons, defaultRTL,
                strYes, strNo, strCancel, strOK)) 
            {
                // Setting Owner ties the modal dialog to the owner form before it is shown.
                mf.Owner = owner;
                owner.Focus();
                result = mf.ShowDialog();
            }
            return result;
        }

        #endregion
    }
}
