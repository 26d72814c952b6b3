/*
 * Runs the built GUI program end to end against firmware values written first. One test starts the
 * program through ProgramRun and reads its labels. The other launches the executable as a child
 * process with -startup under each UserAppAutoStart value and judges it by whether it exits.
 */
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace PrivacyIconClientGui.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void MainWindowShowsTheServiceStateOnTheGeneralTab()
        {
            // The values are written before the program starts, so the labels read below come from
            // this state.
            Firmware.Write("feature.AMT=1", "platform.manageabilityMode=2", "provisioning.state=2");

            using (var program = ProgramRun.Start())
            {
                Assert.Equal("Disabled", program.Text("lblAMTStateValue"));
                Assert.Equal("Remote management", program.Text("lblAMTStateCaption"));
            }
        }

        [Fact]
        public void StartAtLogonFollowsTheUsersAutoStartSetting()
        {
            Firmware.Write("feature.AMT=2", "platform.manageabilityMode=2");
            ProgramRun.EnsureServiceProcess();
            using (var settings = Registry.CurrentUser.CreateSubKey(@"Software\Intel\PIcon\Setting"))
            {
                settings.SetValue("UserAppAutoStart", "0");
                // Flush commits the value before the child process is launched.
                settings.Flush();
                using (Process off = StartAtLogon())
                {
                    // The child gets up to 30 seconds to exit, and exit code 0 is required.
                    Assert.True(off.WaitForExit(30000), "with auto-start off the program ends at once");
                    Assert.Equal(0, off.ExitCode);
                }

                settings.SetValue("UserAppAutoStart", "1");
                settings.Flush();
                using (Process on = StartAtLogon())
                {
                    // A false result from the 8-second wait means the process was still running,
                    // so it is killed rather than left behind.
                    Assert.False(on.WaitForExit(8000), "with auto-start on the program keeps running in the tray");
                    on.Kill();
                }
                settings.DeleteValue("UserAppAutoStart");
            }
        }

        static Process StartAtLogon()
        {
            string exe = Path.Combine(Path.GetDirectoryName(typeof(ProgramTests).Assembly.Location), "PrivacyIconClientGui.exe");
            // Starts the current process's main module with the quoted program path and -startup
            // as its arguments; quoting keeps a path with spaces as one argument, and
            // UseShellExecute false makes the returned Process the direct child.
            return Process.Start(new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName, "\"" + exe + "\" -startup") { UseShellExecute = false });
        }
    }
}
