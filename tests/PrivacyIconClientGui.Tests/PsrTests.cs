/*
 * Calls the program's non-public static RunAsAdmin by reflection after writing firmware state for
 * each test. Each test then checks one outcome: a file holding the record bytes, a feature state
 * read back through the COM provider, or an exception.
 */
using System;
using System.IO;
using System.Reflection;
using PrivacyIconClientGui.COMCommands;
using Xunit;

namespace PrivacyIconClientGui.Tests
{
    /// <summary>
    /// The platform service record's jobs, which run in the program started again with a verb.
    /// </summary>
    public class PsrTests
    {
        static void RunAsAdmin(string verb, string arg)
        {
            // Program is looked up by name in the assembly that holds MainForm; the NonPublic and
            // Static flags are needed to find RunAsAdmin.
            MethodInfo run = typeof(Forms.MainForm).Assembly.GetType("PrivacyIconClientGui.Program").GetMethod("RunAsAdmin", BindingFlags.NonPublic | BindingFlags.Static);
            try
            {
                // The three arguments are the verb, null and arg, in that order.
                run.Invoke(null, new object[] { verb, null, arg });
            }
            catch (TargetInvocationException e)
            {
                // Invoke wraps whatever the method throws in TargetInvocationException; rethrowing
                // the inner exception lets ThrowsAny see the method's own exception.
                throw e.InnerException;
            }
        }

        [Fact]
        public void SavedRecordHoldsTheServicesBytes()
        {
            // The record goes into the firmware state as base64 and must come back byte for byte.
            byte[] record = { 0x50, 0x53, 0x52, 1, 0, 255, 17, 42 };
            Firmware.Write("psr.raw=" + Convert.ToBase64String(record));
            // A GUID in the file name keeps separate runs from writing to the same file.
            string path = Path.Combine(Path.GetTempPath(), "picon-psr-" + Guid.NewGuid().ToString("N") + ".bin");

            RunAsAdmin("SavePsrRaw", path);

            Assert.Equal(record, File.ReadAllBytes(path));
        }

        [Fact]
        public void EnableUpidTurnsTheFeatureOn()
        {
            Firmware.Write("psr.upid=false");

            RunAsAdmin("EnableUpid", "");

            // The state is read back through a new provider rather than from the firmware file.
            new SequentialComLmsProvider().Get_PTHI_CommandsClass().GetUPIDFeatureState(out bool upid);
            Assert.True(upid);
        }

        [Fact]
        public void FailingVerbMakesRunAsAdminThrow()
        {
            // This makes GetPlatformServiceRecordRaw fail with the given code, so the path passed
            // below is never written or checked.
            Firmware.Write("fail.GetPlatformServiceRecordRaw=0x80004005");

            Assert.ThrowsAny<Exception>(() => RunAsAdmin("SavePsrRaw", Path.Combine(Path.GetTempPath(), "picon-unused.bin")));
        }
    }
}
