/*
 * Checks the COM command layer against firmware states written by Firmware.Write. Each test writes
 * a state file, then either issues a PTHI command through a new SequentialComLmsProvider or reads
 * DataInfo after one. It then checks the value returned, the error thrown or the retry count left
 * in the file. Firmware.Write waits between states, so answers the provider keeps do not carry
 * from one test into the next.
 */
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using PrivacyIconClientGui.COMCommands;
using PrivacyIconClientGui.Common;
using Xunit;

namespace PrivacyIconClientGui.Tests
{
    public class ComLayerTests
    {
        [Fact]
        public void FirmwareVersionAndGenerationComeFromTheService()
        {
            Firmware.Write("amt.version=12.0.45.1509");
            var dataInfo = new DataInfo(new SequentialComLmsProvider());

            dataInfo.GetLmsProvider().Get_PTHI_CommandsClass().GetAmtVersion(out string version);

            Assert.Equal("12.0.45.1509", version);
            // The generation is expected to be the major and minor parts as a decimal, so
            // 12.0.45.1509 gives 12.0, and version 12 still falls under AmtVer.V11.
            Assert.Equal(12.0m, dataInfo.commonServicesInfo.FwGeneration);
            Assert.Equal(CommonServicesInfo.AmtVer.V11, dataInfo.commonServicesInfo.AmtVersion);
        }

        [Fact]
        public void TransientErrorIsRetriedUntilTheCallSucceeds()
        {
            var path = Firmware.Write("psr.record=record text", "retry.GetPlatformServiceRecord=2");

            new SequentialComLmsProvider().Get_PTHI_CommandsClass().GetPlatformServiceRecord(out string record);

            Assert.Equal("record text", record);
            // The state holds two transient errors. The count left at 0 shows the layer retried
            // through both and then got the record.
            Assert.Contains("retry.GetPlatformServiceRecord=0", File.ReadAllLines(path));
        }

        [Fact]
        public void TransientErrorOnEveryTryIsThrownAfterThreeTries()
        {
            var path = Firmware.Write("retry.GetPlatformServiceRecord=5");

            var e = Assert.Throws<COMException>(() => new SequentialComLmsProvider().Get_PTHI_CommandsClass().GetPlatformServiceRecord(out _));

            Assert.True(DataInfo.isRetryException(e));
            // Five errors are queued and the count ends at 2, so exactly three tries were made
            // before the error was passed on.
            Assert.Contains("retry.GetPlatformServiceRecord=2", File.ReadAllLines(path));
        }

        [Fact]
        public void HardErrorIsThrownAtOnce()
        {
            Firmware.Write("fail.GetPlatformServiceRecord=0x80004005", "psr.record=unused");
            var timer = Stopwatch.StartNew();

            var e = Assert.Throws<COMException>(() => new SequentialComLmsProvider().Get_PTHI_CommandsClass().GetPlatformServiceRecord(out _));

            Assert.Equal(unchecked((int)0x80004005), e.ErrorCode);
            // Finishing in under 100 ms shows that no retry pause was taken.
            Assert.True(timer.ElapsedMilliseconds < 100, "a hard error is not retried");
        }

        [Fact]
        public void KeptAnswerIsAskedForAgainAfterThreeSecondsWhileItIsPolled()
        {
            var path = Firmware.Write("provisioning.state=0");
            var pthi = new SequentialComLmsProvider().Get_PTHI_CommandsClass();
            pthi.GetProvisioningState(out short state);
            // The state changes right after the first read. The loop polls every 500 ms for up to
            // 5 s, so the test passes only if the kept answer of 0 expires after about 3 s and the
            // new state is read.
            File.WriteAllText(path, "provisioning.state=2\n");
            var timer = Stopwatch.StartNew();
            while (state != 2 && timer.ElapsedMilliseconds < 5000)
            {
                System.Threading.Thread.Sleep(500);
                pthi.GetProvisioningState(out state);
            }

            Assert.Equal(2, state);
        }

        [Fact]
        public void VersionWithoutMinorPartGivesGenerationZero()
        {
            var info = new CommonServicesInfo(new SequentialComLmsProvider()) { FWVersion = "16" };

            // A version with no dot has no minor part, and the generation falls back to 0 rather
            // than failing.
            Assert.Equal(0m, info.FwGeneration);
        }
    }
}
