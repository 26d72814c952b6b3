/*
 * Drives the built program through alert, notification, settings and tray scenarios. Each test
 * first writes the firmware state with Firmware.Write and keeps the returned path, so it can
 * append lines to that file while the program runs. It then starts the program with
 * ProgramRun.Start and polls the window with ProgramRun.WaitFor until the expected result appears.
 * Per-user registry values and an environment variable carry settings into the program. Each test
 * is expected to put them back for the tests that follow.
 */
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Xunit;

namespace PrivacyIconClientGui.Tests
{
    /// <summary>
    /// Alerts of the service, the notifications they give, and the user's settings.
    /// </summary>
    public class AlertTests
    {
        /// <summary>
        /// Newline-separated key=value lines that Firmware.Write takes as the base state;
        /// feature.AMT is included here, unlike the command tests' base.
        /// </summary>
        const string Managed = "platform.manageabilityMode=2\namt.version=16.1.25.2049\nprovisioning.state=2\nfeature.AMT=2";

        /// <summary>
        /// Writes the setting as the string "1" or "0" under the current user, creating the key if
        /// absent; Flush pushes it out before the program is started and reads it.
        /// </summary>
        static void ShowNotifications(bool on)
        {
            using (var settings = Registry.CurrentUser.CreateSubKey(@"Software\Intel\PIcon\Setting"))
            {
                settings.SetValue("ShowUserNotification", on ? "1" : "0");
                settings.Flush();
            }
        }

        static void RaiseAlert(string state, string alert)
        {
            // Each alert is one pipe-separated record on its own line; the trailing newline keeps
            // a later append from running into it.
            File.AppendAllText(state, "alert=" + alert + "\n");
        }

        [Fact]
        public void AlertReachesTheHistoryAndTheNotification()
        {
            ShowNotifications(true);
            string state = Firmware.Write(Managed);
            using (var program = ProgramRun.Start())
            {
                // Appended before the alert, so the state already shows a console redirection when
                // the alert is handled.
                File.AppendAllText(state, "redirection.sol=1\n");
                RaiseAlert(state, "0|3|SOL session started|||");
                // "New|" at the row's start is the expected form of a fresh entry; the alert text
                // "SOL session started" is expected to show as "Console redirection started".
                ProgramRun.WaitFor(() => program.HistoryRows().Any(r => r.StartsWith("New|") && r.Contains("Console redirection started")), "the event in the history");
                ProgramRun.WaitFor(() => program.OpenWindow("ToastWindow") != null, "the notification");
                Assert.Contains("Console redirection started. To stop it, press Shift+Esc.", program.OpenWindow("ToastWindow"));
            }
        }

        [Fact]
        public void EventServiceThatComesBackIsSubscribedToOnceAndItsAlertsArrive()
        {
            // A fresh file name per run, so no lines from an earlier run are counted.
            string log = Path.Combine(Path.GetTempPath(), "picon-test-" + System.Guid.NewGuid().ToString("N") + ".log");
            // Set before ProgramRun.Start so the variable is in place when the program is
            // launched.
            System.Environment.SetEnvironmentVariable("PICON_LOG", log);
            string state = Firmware.Write(Managed, "uns.alive=false");
            // Counts subscription lines; gives 0 until the program has created the log.
            System.Func<int> subscriptions = () => File.Exists(log) ? File.ReadAllLines(log).Count(l => l.EndsWith("UNS is running ...")) : 0;
            using (var program = ProgramRun.Start())
            {
                // Uses a longer wait limit than the default calls.
                ProgramRun.WaitFor(() => subscriptions() == 1, "the service found again", 60);
                // Flips only the alive flag in place; the rest of the state, including later
                // alerts, stays as written.
                File.WriteAllText(state, File.ReadAllText(state).Replace("uns.alive=false", "uns.alive=true"));
                // Gives the program time to subscribe a second time if it would; the count must
                // still be exactly one afterwards.
                System.Threading.Thread.Sleep(15000);
                Assert.Equal(1, subscriptions());
                RaiseAlert(state, "0|3|SOL session started|||");
                ProgramRun.WaitFor(() => program.HistoryRows().Any(r => r.StartsWith("New|") && r.Contains("Console redirection started")), "the event in the history");
            }
            // Cleared so later tests start the program without a log file.
            System.Environment.SetEnvironmentVariable("PICON_LOG", null);
        }

        [Fact]
        public void NoNotificationWhenNotificationsAreOff()
        {
            ShowNotifications(false);
            string state = Firmware.Write(Managed);
            using (var program = ProgramRun.Start())
            {
                // The checkbox must reflect the "0" written before the start.
                Assert.False(program.Checked("CBShowUserNotification"));
                RaiseAlert(state, "0|5|IDER session started|||");
                // Waiting for the history entry proves the alert was handled before checking that
                // no toast appeared.
                ProgramRun.WaitFor(() => program.HistoryRows().Any(r => r.Contains("Storage redirection started")), "the event in the history");
                // Extra second so a late toast would still be caught.
                System.Threading.Thread.Sleep(1000);
                Assert.Null(program.OpenWindow("ToastWindow"));
            }
            // Restores notifications for the following tests.
            ShowNotifications(true);
        }

        [Fact]
        public void SettingsAreSavedAndReadAtTheNextStart()
        {
            // Starting from "on" makes the unchecking below a real change that Apply has to save.
            ShowNotifications(true);
            Firmware.Write(Managed);
            using (var program = ProgramRun.Start())
            {
                program.Check("CBShowUserNotification", false);
                program.Check("CBShowApplication", false);
                program.Click("btnApply_Click");
                // Apply becoming disabled is taken as the sign that the settings were written.
                ProgramRun.WaitFor(() => !program.Enabled("btnApply"), "the settings to be saved");
            }
            using (var program = ProgramRun.Start())
            {
                Assert.False(program.Checked("CBShowUserNotification"));
                Assert.False(program.Checked("CBShowApplication"));
                // Both boxes are set back and saved so the next tests see them on again.
                program.Check("CBShowUserNotification", true);
                program.Check("CBShowApplication", true);
                program.Click("btnApply_Click");
                ProgramRun.WaitFor(() => !program.Enabled("btnApply"), "the settings to be saved");
            }
        }

        [Fact]
        public void ClosingHidesToTheTrayOpenShowsAndExitEndsTheProgram()
        {
            Firmware.Write(Managed);
            using (var program = ProgramRun.Start())
            {
                program.Click("m_btnMinimize_Click");
                ProgramRun.WaitFor(() => !program.Shown, "the window to hide");
                // Minimizing hides the window but must leave the process running.
                Assert.True(program.Running);

                program.ClickTrayItem("Open");
                ProgramRun.WaitFor(() => program.Shown, "the window to show");

                program.ClickTrayItem("Exit");
                ProgramRun.WaitFor(() => program.OpenWindow("MessageForm") != null, "the question before exit");
                // Exit only ends the program after the question is answered with Yes.
                program.ClickOnWindow("MessageForm", "Yes");
                ProgramRun.WaitFor(() => !program.Running, "the program to end");
            }
        }
    }
}
