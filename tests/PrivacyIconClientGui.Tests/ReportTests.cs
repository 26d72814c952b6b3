/*
 * Opens three windows from the running program's main window and checks what reaches the user. The
 * system report is checked as a file, the malformed audit log by the message it shows, and the
 * network window by the addresses it displays. Each test writes firmware state first, starts the
 * program, clicks a handler by name, and uses WaitFor to poll until a window or file appears. The
 * network test then edits the state file while the window is open and checks both the new address
 * and that the history did not grow.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace PrivacyIconClientGui.Tests
{
    /// <summary>
    /// The system report, the audit log and the network window, opened from the main window.
    /// </summary>
    public class ReportTests
    {
        /// <summary>
        /// Several key=value lines are joined by newlines, and they are passed as one argument
        /// alongside other per-test values.
        /// </summary>
        const string Managed = "platform.manageabilityMode=2\namt.version=16.1.25.2049\nprovisioning.state=2\nfeature.AMT=2";

        [Fact]
        public void SystemReportHoldsThisMachinesSystemAndTheFirmwareValues()
        {
            // The file is deleted first so the File.Exists wait only succeeds on a report written
            // by this run.
            string report = Path.Combine(Path.GetTempPath(), "IMSS", "SystemInformation.nfo");
            File.Delete(report);
            Firmware.Write(Managed, "fw.mebxVersion=16.0.0.0777");
            // Substring(12) drops the 12-character "PRETTY_NAME=" prefix, and the quotes are
            // trimmed, so PRETTY_NAME="Example OS 1" gives Example OS 1; First throws if no such
            // line exists.
            string osName = File.ReadAllLines("/etc/os-release").First(l => l.StartsWith("PRETTY_NAME=")).Substring(12).Trim('"');
            using (var program = ProgramRun.Start())
            {
                program.Click("btnExtendedSystemDetails_Click");
                ProgramRun.WaitFor(() => File.Exists(report), "the report file");
                // Without a program to open the report in, the window says it could not show it.
                ProgramRun.WaitFor(() => program.OpenWindow("ProgressWindow") == null || program.OpenWindow("MessageForm") != null, "the report to be done");
                program.CloseWindow("MessageForm");
            }
            string text = File.ReadAllText(report);
            Assert.Contains(osName, Value(text, "Operating System Name"));
            Assert.Contains("Logical Processor", Value(text, "Processor"));
            Assert.Equal("16.1.25.2049", Value(text, "FW Version"));
            Assert.Equal("16.0.0.0777", Value(text, "MEBx Version"));
        }

        /// <summary>
        /// Captures the text inside the Value element that follows the given Item element; a
        /// missing item gives an empty string, which makes the Equal and Contains checks fail.
        /// </summary>
        static string Value(string report, string item) =>
            System.Text.RegularExpressions.Regex.Match(report, "<Item>" + item + @"</Item>\s*<Value>([^<]*)</Value>").Groups[1].Value;

        [Fact]
        public void MalformedAuditLogEndsInTheErrorMessage()
        {
            // The audit log is deliberately cut off after an opening Record tag.
            Firmware.Write(Managed, "at.auditLogs=<AuditLog><Record>");
            using (var program = ProgramRun.Start())
            {
                program.Click("btnViewAuditLogs_Click");
                ProgramRun.WaitFor(() => program.OpenWindow("MessageForm") != null, "the error message");
                Assert.Contains("The audit log could not be read.", program.OpenWindow("MessageForm"));
                program.CloseWindow("MessageForm");
            }
        }

        [Fact]
        public void NetworkWindowShowsTheEnginesAddressesAndFollowsANetworkChange()
        {
            // Write returns the state file's path, which is rewritten later to simulate the
            // network change.
            string state = Firmware.Write(Managed, "wired.ip=192.0.2.41", "wired.mac=00-1B-21-00-00-41", "wired.link=1", "wired.dhcp=1");
            using (var program = ProgramRun.Start())
            {
                program.Click("btnNetworkDetails_Click");
                ProgramRun.WaitFor(() => program.OpenWindow("AMTNetworkInformation") != null, "the network window");
                ProgramRun.WaitFor(() => program.OpenWindow("AMTNetworkInformation").Contains("192.0.2.41"), "the wired address");
                Assert.Contains("00-1B-21-00-00-41", program.OpenWindow("AMTNetworkInformation"));

                // These are history entries with id 23, counted before the change.
                int networkEvents = program.HistoryEventIds().Count(id => id == 23);
                System.Threading.Thread.Sleep(3200); // the provider's answers from opening the window are stale
                // The file is rewritten with the new wired address, and an alert line is appended
                // in the same write.
                File.WriteAllText(state, File.ReadAllText(state).Replace("wired.ip=192.0.2.41", "wired.ip=192.0.2.42") + "alert=0|23|network changed|||\n");
                ProgramRun.WaitFor(() => program.OpenWindow("AMTNetworkInformation").Contains("192.0.2.42"), "the new wired address");
                // An unchanged count means the alert did not add a history entry with id 23.
                Assert.Equal(networkEvents, program.HistoryEventIds().Count(id => id == 23));
                program.CloseWindow("AMTNetworkInformation");
            }
        }
    }
}
