/*
 * Runs the main window's commands by invoking its handlers by name and checks the outcome in two
 * places: the firmware values read back with Firmware.Value and the window's labels. Every test
 * starts by calling Firmware.Write, so it does not depend on values left by an earlier test.
 * Timing-dependent results are polled with ProgramRun.WaitFor rather than asserted at once.
 * Registry values written for the hot key and the screen layout are deleted at the end of the test
 * that uses them.
 */
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace PrivacyIconClientGui.Tests
{
    /// <summary>
    /// The main window's commands, each started through the window's own handler and followed
    /// to the stand-in's state and back to the window.
    /// </summary>
    public class CommandTests
    {
        const string Managed = "platform.manageabilityMode=2\namt.version=16.1.25.2049\nprovisioning.state=2";

        [Fact]
        public void RemoteAssistanceConnectsThenTheSameButtonDisconnects()
        {
            // Status starts at "0", so the first click must connect and the second, on the same
            // button, must disconnect.
            Firmware.Write(Managed, "feature.AMT=2", "remoteAccess.type=1", "remoteAccess.status=0", "remoteAccess.userInitiatedEnabled=1", "remoteAccess.policyRule=1");
            using (var program = ProgramRun.Start())
            {
                program.Click("btnRemoteAccessRequest_Click");
                ProgramRun.WaitFor(() => program.Text("lblFCFHConnectionStatusValue") == "Connected", "the connected status");
                // The connection is also expected to be recorded in the firmware state as status
                // "2".
                Assert.Equal("2", Firmware.Value("remoteAccess.status"));

                program.Click("btnRemoteAccessRequest_Click");
                ProgramRun.WaitFor(() => program.Text("lblFCFHConnectionStatusValue") == "Disconnected", "the disconnected status", 10);
                Assert.Equal("0", Firmware.Value("remoteAccess.status"));
            }
        }

        [Fact]
        public void BusyServiceIsAskedAgainUntilTheConnectionStarts()
        {
            // The initiate answers are taken one per request: two "2" answers, then "0".
            Firmware.Write(Managed, "feature.AMT=2", "remoteAccess.type=3", "remoteAccess.connectType=2", "remoteAccess.initiateStatus=2,2,0", "remoteAccess.userInitiatedEnabled=1", "remoteAccess.policyRule=1");
            using (var program = ProgramRun.Start())
            {
                program.Click("btnRemoteAccessRequest_Click");
                ProgramRun.WaitFor(() => program.Text("lblFCFHConnectionStatusValue") == "Connected", "the connected status");
                // An empty value shows that all three answers were consumed, so the program asked
                // three times; no message box means the busy answers were not reported as errors.
                Assert.Equal("", Firmware.Value("remoteAccess.initiateStatus"));
                Assert.Null(program.OpenWindow("MessageForm"));
            }
        }

        [Fact]
        public void ConnectionRequestCancelledWhileTheServiceIsBusyEndsDisconnected()
        {
            // Ten "2" answers: the value is 10 digits plus 9 commas, 19 characters in all.
            Firmware.Write(Managed, "feature.AMT=2", "remoteAccess.type=3", "remoteAccess.connectType=2", "remoteAccess.initiateStatus=2,2,2,2,2,2,2,2,2,2", "remoteAccess.userInitiatedEnabled=1", "remoteAccess.policyRule=1");
            using (var program = ProgramRun.Start())
            {
                program.Click("btnRemoteAccessRequest_Click");
                // A length below 19 means at least one answer was consumed, so a request is under
                // way before the second click cancels it.
                ProgramRun.WaitFor(() => Firmware.Value("remoteAccess.initiateStatus").Length < 19, "a busy answer");
                program.Click("btnRemoteAccessRequest_Click");
                ProgramRun.WaitFor(() => program.Text("lblFCFHConnectionStatusValue") == "Disconnected", "the disconnected status", 10);
            }
        }

        [Fact]
        public void RefusedConnectionEndsInTheErrorMessage()
        {
            // A single answer that is neither "0" nor "2", so the first request is refused.
            Firmware.Write(Managed, "feature.AMT=2", "remoteAccess.type=2", "remoteAccess.status=0", "remoteAccess.initiateStatus=2057", "remoteAccess.userInitiatedEnabled=1", "remoteAccess.policyRule=1");
            using (var program = ProgramRun.Start())
            {
                program.Click("btnRemoteAccessRequest_Click");
                ProgramRun.WaitFor(() => program.OpenWindow("MessageForm") != null, "the error message");
                Assert.Contains("A connection to your IT department cannot be made now.", program.OpenWindow("MessageForm"));
                program.CloseWindow("MessageForm");
                // A refused request must leave the firmware status disconnected.
                Assert.Equal("0", Firmware.Value("remoteAccess.status"));
                // The request button must become usable again once the message is closed.
                ProgramRun.WaitFor(() => program.Enabled("btnFCFHRequest"), "the request button", 5);
                Assert.Equal("Disconnected", program.Text("lblFCFHConnectionStatusValue"));
            }
        }

        [Fact]
        public void StopSessionsFromTheButtonTheTrayAndTheHotKeyEndsTheSessions()
        {
            // Reused for three runs; each run rewrites it so that every stop method starts with
            // all sessions active.
            string[] running = { Managed, "feature.AMT=2", "feature.KVM=2", "kvm.enabled=true", "kvm.connected=true", "redirection.sol=1", "redirection.ider=1" };
            Firmware.Write(running);
            using (var program = ProgramRun.Start())
            {
                // The console label is read from the state at start, before any command runs.
                Assert.Equal("Connected", program.Text("lblSOLSessionsStatusValue"));
                // One click is expected to end the console, the remote control and the storage
                // sessions together.
                program.Click("btnKVMStopSession_Click");
                ProgramRun.WaitFor(() => program.Text("lblSOLSessionsStatusValue") == "Not connected", "the console session to end");
                ProgramRun.WaitFor(() => program.Text("lblKVMSessionStatusValue") == "Not connected", "the remote control session to end");
                Assert.Equal("false", Firmware.Value("kvm.connected"));
                Assert.Equal("0", Firmware.Value("redirection.ider"));
            }

            Firmware.Write(running);
            using (var program = ProgramRun.Start())
            {
                program.ClickTrayItem("Stop sessions");
                ProgramRun.WaitFor(() => Firmware.Value("kvm.connected") == "false", "the tray item to stop the sessions");
            }

            Firmware.Write(running);
            using (var program = ProgramRun.Start())
            {
                // Sends the given hot key value; success is judged by the firmware state, as with
                // the tray item.
                program.PressHotKey(280164);
                ProgramRun.WaitFor(() => Firmware.Value("kvm.connected") == "false", "the hot key to stop the sessions");
            }
        }

        [Fact]
        public void NewStopSessionsHotKeyIsRegisteredSavedAndReadAtTheNextStart()
        {
            Firmware.Write(Managed, "feature.AMT=2", "feature.KVM=2", "kvm.enabled=true");
            using (var program = ProgramRun.Start())
            {
                program.Click("btnKVMChangeHotkey_Click");
                ProgramRun.WaitFor(() => program.OpenWindow("KVMHotkeyModification") != null, "the hot key window");
                // Sets the shortcut directly on the dialog rather than through simulated key
                // presses.
                program.CallOnWindow("KVMHotkeyModification", "SelectShortcut", Keys.Control | Keys.Alt | Keys.K);
                program.ClickOnWindow("KVMHotkeyModification", "btnApply");
                // The label changes once the dialog has returned, a moment after its window hides.
                ProgramRun.WaitFor(() => program.Text("lblHotKey") == "Keyboard shortcut:Alt+Ctrl+K", "the new shortcut on the window", 10);
            }
            using (var settings = Registry.CurrentUser.OpenSubKey(@"Software\Intel\PIcon\Setting", true))
            {
                // The choice is expected under the current-user key as a modifier value and the
                // key code as an int.
                Assert.Equal(3, settings.GetValue("KVMHotkeyModifiers"));
                Assert.Equal((int)Keys.K, settings.GetValue("KVMHotkey"));
                // Started while the key is still open, so the saved values are read back before
                // they are deleted.
                using (var program = ProgramRun.Start())
                {
                    Assert.Equal("Keyboard shortcut: Alt+Ctrl+K", program.Text("lblHotKey"));
                }
                // Removed so later tests get the default shortcut.
                settings.DeleteValue("KVMHotkeyModifiers");
                settings.DeleteValue("KVMHotkey");
            }
        }

        [Fact]
        public void HotKeyWithoutModifierIsRefused()
        {
            Firmware.Write(Managed, "feature.AMT=2", "feature.KVM=2", "kvm.enabled=true");
            using (var program = ProgramRun.Start())
            {
                program.Click("btnKVMChangeHotkey_Click");
                ProgramRun.WaitFor(() => program.OpenWindow("KVMHotkeyModification") != null, "the hot key window");
                // A bare key with no modifier; the dialog is expected to show "Not allowed" right
                // away.
                program.CallOnWindow("KVMHotkeyModification", "SelectShortcut", Keys.K);
                Assert.Contains("Not allowed", program.OpenWindow("KVMHotkeyModification"));
                // Applying must report failure, so nothing is registered or saved.
                Assert.False((bool)program.CallOnWindow("KVMHotkeyModification", "ApplySelectedShortcut"));
                program.CloseWindow("KVMHotkeyModification");
            }
        }

        [Fact]
        public void ConsentMessageLanguageAndSizeAreSentToTheFirmware()
        {
            Firmware.Write(Managed, "feature.AMT=2", "provisioning.controlMode=2", "userConsent.language=0", "userConsent.zoom=1");
            using (var program = ProgramRun.Start())
            {
                // The test expects list index 2 to arrive as language "2" and index 1 as zoom "2".
                program.Select("cbUCLanguages", 2);
                program.Select("cbMEMessageSize", 1);
                program.ClickTrayItem("Open"); // opening the window again keeps the choices that wait for Apply
                program.Click("btnApply_Click");
                // Nothing reaches the firmware until Apply is clicked.
                ProgramRun.WaitFor(() => Firmware.Value("userConsent.language") == "2", "the new language");
                Assert.Equal("2", Firmware.Value("userConsent.zoom"));
            }
        }

        [Fact]
        public void TakingWirelessControlReturnsItToTheHost()
        {
            Firmware.Write(Managed, "feature.AMT=2", "wlan.preference=1", "wlan.control=1", "wlan.protection=0");
            using (var program = ProgramRun.Start())
            {
                // With the given wireless values, the return button must be enabled at start.
                Assert.True(program.Enabled("btn_ReturnControl"));
                program.Click("btn_ReturnControl_Click");
                ProgramRun.WaitFor(() => program.OpenWindow("MessageForm") != null, "the message that the host has control");
                Assert.Contains("The wireless connection was returned to this computer", program.OpenWindow("MessageForm"));
                program.CloseWindow("MessageForm");
                // Returning control is expected to change the preference from "1" to "2".
                Assert.Equal("2", Firmware.Value("wlan.preference"));
            }
        }

        [Fact]
        public void ScreenLayoutIsSentToTheFirmwareAtTheStart()
        {
            Firmware.Write(Managed, "feature.AMT=2", "provisioning.state=2", "kvm.enabled=true");
            // Machine-wide key that the program reads at start for the screen layout.
            using (var pipes = Registry.LocalMachine.CreateSubKey(@"System\CurrentControlSet\Services\iAlm\Device0"))
            {
                // Four bytes are written, and the test expects four screens to be reported.
                pipes.SetValue("PipeConfig", new byte[] { 0, 1, 2, 3 }, RegistryValueKind.Binary);
                pipes.Flush();
                using (ProgramRun.Start())
                {
                    ProgramRun.WaitFor(() => Firmware.Value("kvm.screens") != null, "the screen layout");
                    Assert.Equal("4", Firmware.Value("kvm.screens"));
                    // Checks only the leading fields of the first screen's record.
                    Assert.StartsWith("1,0,0,", Firmware.Value("kvm.screen0"));
                }
                // Deleted so later starts see no layout.
                pipes.DeleteValue("PipeConfig");
            }
        }
    }
}
