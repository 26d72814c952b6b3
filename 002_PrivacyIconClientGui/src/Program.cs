/*
 * Runs in one of two ways. Given one of four verbs as its first argument, it does that single
 * firmware command and exits with 0 or 1; RunAsAdmin starts the program again this way and turns a
 * non-zero exit code into an exception. Otherwise it waits for the management service, loads the
 * data, subscribes to events and runs the tray's message loop. The provider made first is stopped
 * in the finally block on every path, including the early returns.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using PrivacyIconClientGui.BL;
using PrivacyIconClientGui.COMCommands;
using PrivacyIconClientGui.Common;
using PrivacyIconClientGui.DAL;
using PrivacyIconClientGui.Forms;
using PrivacyIconClientGui.Properties;

namespace PrivacyIconClientGui
{
    /// <summary>
    /// Starts the tray program, or, when started with one of the elevated verbs, does that one
    /// thing and exits with 0 when it worked.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Set in Main before the message loop starts, and left null in a run with a verb.
        /// </summary>
        internal static MainForm mainForm;

        [DllImport("psapi.dll", EntryPoint = "EmptyWorkingSet")]
        private static extern bool EmptyWorkingSetNative(IntPtr processHandle);

        [STAThread]
        static int Main(string[] args)
        {
            ILmsProvider provider = new SequentialComLmsProvider();
            try
            {
                DataInfo dataInfo = new DataInfo(provider);
                if (args.Length > 0 && IsElevatedVerb(args[0]))
                {
                    // The second argument, if there is one, is the verb's argument, such as the
                    // output file for SavePsrRaw. The bool result becomes the exit code that
                    // RunAsAdmin checks.
                    return RunElevatedVerb(args[0], args.Length > 1 ? args[1] : "", dataInfo) ? 0 : 1;
                }

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                GUIStrings guiStrings = new GUIStrings();
                DataInfoBusLogic dataInfoBL = new DataInfoBusLogic(ref dataInfo, ref guiStrings);
                // Both early exits here log and return 0, so a caller sees no failure.
                if (!dataInfoBL.WaitUnsStarted())
                {
                    Log.Info("The management service is not running; the program does not start.");
                    return 0;
                }
                dataInfoBL.LoadData(ref dataInfo, ref guiStrings);
                if (!dataInfoBL.dataInfoDAL.IsStartApplication())
                {
                    Log.Info("Started at logon with the program's start turned off.");
                    return 0;
                }
                DataProvider.SubscribeForEvents();
                mainForm = new MainForm(ref dataInfo, ref guiStrings, ref dataInfoBL);
                if (dataInfoBL.ShowMainForm)
                {
                    Application.Run(mainForm);
                }
                else
                {
                    // Without a form, the loop runs with no visible window; the main window
                    // created above is not shown by this call.
                    Application.Run();
                }
                return 0;
            }
            finally
            {
                SequentialComLmsProvider.Stop();
            }
        }

        internal static void EmptyWorkingSet(IntPtr processHandle)
        {
            try
            {
                // The returned bool is ignored. An exception from the call, such as a missing
                // library or entry point, is logged instead of thrown.
                EmptyWorkingSetNative(processHandle);
            }
            catch (Exception e)
            {
                Log.Exception("EmptyWorkingSet", e);
            }
        }

        private static bool IsElevatedVerb(string verb)
        {
            // The match is exact and case-sensitive; any other first argument starts the tray
            // program.
            return verb == "GetPsrString" || verb == "SavePsrRaw" || verb == "EnableUpid" || verb == "DisableUpid";
        }

        /// <summary>
        /// Runs this program again with the verb and its argument, elevated where the system has
        /// elevation, and waits for it. Throws when it could not do the work.
        /// </summary>
        internal static void RunAsAdmin(string verb, DataInfo dataInfo, string arg)
        {
            string exe = typeof(Program).Assembly.Location;
            // The argument is quoted so that a path with spaces stays one argument, e.g.
            // SavePsrRaw "psr out.bin".
            string arguments = verb + " \"" + arg + "\"";
            ProcessStartInfo start;
            // Under Mono, the runtime executable is started with the assembly path first and
            // without the shell, so no runas verb and no elevation is used there.
            if (Type.GetType("Mono.Runtime") != null)
            {
                start = new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName, "\"" + exe + "\" " + arguments) { UseShellExecute = false };
            }
            else
            {
                start = new ProcessStartInfo(exe, arguments) { UseShellExecute = true, Verb = "runas" };
            }
            using (Process process = Process.Start(start))
            {
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new Exception(verb + " failed with exit code " + process.ExitCode);
                }
            }
        }

        private static bool RunElevatedVerb(string verb, string arg, DataInfo dataInfo)
        {
            try
            {
                IPthiCommands pthi = dataInfo.GetLmsProvider().Get_PTHI_CommandsClass();
                switch (verb)
                {
                    case "GetPsrString":
                        pthi.GetPlatformServiceRecord(out string record);
                        // Shown in the new process, with the Close text on its single OK button.
                        using (var view = new MessageForm(record, Resources.PSR_GROUP_NAME, MessageForm.MessageType.INFO, MessageBoxButtons.OK,
                            false, Resources.YES, Resources.NO, Resources.CANCEL, Resources.CloseButton))
                        {
                            view.ShowDialog();
                        }
                        return true;
                    case "SavePsrRaw":
                        pthi.GetPlatformServiceRecordRaw(out byte[] raw);
                        File.WriteAllBytes(arg, raw);
                        return true;
                    // Only EnableUpid and DisableUpid reach this branch, because IsElevatedVerb
                    // filtered out everything else.
                    default:
                        pthi.SetUPIDFeatureState(verb == "EnableUpid");
                        return true;
                }
            }
            catch (Exception e)
            {
                // Any failure of the command or of writing the file returns false, which gives
                // exit code 1.
                Log.Exception("RunElevatedVerb " + verb, e);
                return false;
            }
        }
    }
}
