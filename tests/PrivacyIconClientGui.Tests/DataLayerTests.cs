/*
 * Checks that loading data turns firmware states into DataInfo values and into the window texts
 * held in GUIStrings. Most tests write a state through Firmware.Write, run the business logic's
 * LoadData through Load, and compare enum values and shown strings. The last test calls
 * DataProvider.GetNetworkConnectionInfo twice to follow a remote access connection across two
 * firmware states.
 */
using PrivacyIconClientGui.BL;
using PrivacyIconClientGui.COMCommands;
using PrivacyIconClientGui.Common;
using PrivacyIconClientGui.DAL;
using Xunit;
using static PrivacyIconClientGui.Common.Definitions;

namespace PrivacyIconClientGui.Tests
{
    public class DataLayerTests
    {
        /// <summary>
        /// Builds a DataInfo on a fresh provider and an empty GUIStrings, then lets
        /// DataInfoBusLogic fill both through their ref parameters; the caller gets the texts back
        /// through guiStrings.
        /// </summary>
        static DataInfo Load(out GUIStrings guiStrings)
        {
            var dataInfo = new DataInfo(new SequentialComLmsProvider());
            guiStrings = new GUIStrings();
            new DataInfoBusLogic(ref dataInfo, ref guiStrings).LoadData(ref dataInfo, ref guiStrings);
            return dataInfo;
        }

        [Fact]
        public void LoadDataFillsTheWindowsValuesFromTheService()
        {
            // Each key sets one firmware answer. For example, provisioning.state=2 is expected as
            // PROVISIONING_STATE_POST shown as Configured, and wired.dhcp=0 as a Static IPv4 mode.
            Firmware.Write("amt.version=15.0.41.2190", "provisioning.state=2", "kvm.enabled=true", "kvm.connected=true",
                "userConsent.policy=1", "wired.ip=192.0.2.77", "wired.link=1", "wired.dhcp=0", "platform.manageabilityMode=2", "feature.AMT=2");

            var dataInfo = Load(out GUIStrings guiStrings);

            Assert.Equal("15.0.41.2190", dataInfo.commonServicesInfo.FWVersion);
            Assert.Equal(EAMT_PROVISIONING_PROGRESS.PROVISIONING_STATE_POST, dataInfo._AMTInfo.AMTProvisionProgress);
            Assert.Equal("Configured", guiStrings.generalTab.lblAMTProvisionProgress);
            Assert.Equal(EEnabledStatus.Enabled, dataInfo._KVM.KVMEnabled);
            Assert.Equal("Connected", guiStrings._AMTTab.lblKVMConnStatusValue);
            Assert.Equal("Required for remote control", guiStrings.extendedSysDetailsWin.lblUserConsentPolicyValue);
            Assert.Equal("192.0.2.77", guiStrings.networkInfoWin.wiredInfo.lblIpv4AddressValue);
            Assert.Equal("Static", guiStrings.networkInfoWin.wiredInfo.lblIPv4ModeValue);
            Assert.Equal("Enabled", guiStrings.generalTab.lblAMTStateValue);
        }

        [Fact]
        public void AbsentServiceGivesTheUnavailableValues()
        {
            // With the service marked as not installed, the checked values come out unavailable,
            // although the state still gives an AMT version.
            Firmware.Write("service.installed=false", "amt.version=15.0.41.2190");

            var dataInfo = Load(out GUIStrings guiStrings);

            Assert.Equal(EAMTSKU.INFORMATION_UNAVAILABLE, dataInfo.generalInformation.AMTSKU);
            Assert.Equal(EAMT_PROVISIONING_PROGRESS.INFORMATION_UNAVAILABLE, dataInfo._AMTInfo.AMTProvisionProgress);
            Assert.Equal(EConnectionStatus.INFORMATION_UNAVAILABLE, dataInfo._KVM.KVMsession);
            Assert.Equal("Information unavailable", guiStrings.generalTab.lblAMTProvisionProgress);
            Assert.Equal("Information unavailable", guiStrings.networkInfoWin.wiredInfo.lblIpv4AddressValue);
            Assert.Equal("Information unavailable", guiStrings.generalTab.lblAMTStateValue);
        }

        [Fact]
        public void FailedQueryLeavesOnlyItsOwnValueUnavailable()
        {
            // Only the HECI version query fails: its value becomes the text
            // INFORMATION_UNAVAILABLE, while the LMS version still arrives.
            Firmware.Write("amt.version=15.0.41.2190", "fail.GetHeciVersion=0x80004005", "lms.version=2450.5");

            var dataInfo = Load(out _);

            Assert.Equal("INFORMATION_UNAVAILABLE", dataInfo.commonServicesInfo.HECIVersion);
            Assert.Equal("2450.5", dataInfo.commonServicesInfo.LMSVersion);
        }

        [Fact]
        public void LevelThreeModeNamesItsOwnTabAndFeatureOnlyAvailableCountsAsDisabled()
        {
            // Manageability mode 4 is expected as SKU B55 with the Level III tab name, feature
            // state 3 as Disabled, and feature state 0 as NotSupported.
            Firmware.Write("platform.manageabilityMode=4", "feature.PSR=3", "feature.DAL=0", "feature.AMT=3");

            var dataInfo = Load(out GUIStrings guiStrings);

            Assert.Equal(EAMTSKU.B55, dataInfo.generalInformation.AMTSKU);
            Assert.Equal("Level III Manageability", guiStrings._AMTTab.TabAMTName);
            Assert.Equal(EEnabledStatus.Disabled, dataInfo._PSRInfo.PsrCapabilityStatus);
            Assert.Equal(EEnabledStatus.NotSupported, dataInfo._FWCapabilities.DAL);
            Assert.Equal(EAMTState.DISABLED, dataInfo._AMTInfo.Enabled);
        }

        [Fact]
        public void DisconnectStartedByTheUserStaysShownUntilTheFirmwareClosesTheConnection()
        {
            var path = Firmware.Write("remoteAccess.status=2", "remoteAccess.type=1");
            var dataInfo = new DataInfo(new SequentialComLmsProvider());
            // The shown status starts as DISCONNECTING, as after a user's disconnect, while the
            // firmware state reports status 2.
            dataInfo._AMTInfo.RemoteAccessConnectionStatus = ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_DISCONNECTING;

            DataProvider.GetNetworkConnectionInfo(ref dataInfo);
            // Firmware status 2 lands in FWRemoteAccessConnectionStatus as CONNECTED, while the
            // shown status keeps DISCONNECTING rather than being overwritten; type 1 comes out as
            // VPN.
            Assert.Equal(ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTED, dataInfo._AMTInfo.FWRemoteAccessConnectionStatus);
            Assert.Equal(ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_DISCONNECTING, dataInfo._AMTInfo.RemoteAccessConnectionStatus);
            Assert.Equal(EAMTConnectionType.AMT_NETWORK_CONNECTION_VPN, dataInfo._AMTInfo.AMTConnectionType);

            // Firmware.Write waits out the provider's 3 s kept answers, so the next read sees
            // status 0.
            Firmware.Write("remoteAccess.status=0");
            DataProvider.GetNetworkConnectionInfo(ref dataInfo);
            // Once the firmware reports 0, the shown status follows it to DISCONNECTED.
            Assert.Equal(ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_DISCONNECTED, dataInfo._AMTInfo.RemoteAccessConnectionStatus);
        }
    }
}
