using System.IO;
using BaseInterfaces.Enums;
using Common.Enums;
using Common.Interfaces.Device;
using DeviceStandIn;
using Managers;
using UIController.ViewModels.Popups;
using Xunit;

namespace IVS.Tests.Managers
{
    /// <summary>
    /// The environment popups, the device's and a slave's, over the managers on the stand-in.
    /// </summary>
    public partial class ManagersTests
    {
        /// <summary>
        /// A slave that discovery does not find: its popup asks the master for the slave's device
        /// info, then opens the slave's environment; both say it is a slave, at its net address.
        /// </summary>
        [Fact]
        public void SlaveEnvironmentPopup_OfASlaveReachedThroughTheMaster_OpensOnASlave()
        {
            DeviceHandler device;
            SynchronizationManager synchronization = MasterSessionOfTwoNetworkSlaves(EnumOpModeType.PhaseMode, EnumClusterOperatingMode.Synchronized, out device);
            WithWindowManager(() =>
            {
                var popup = new SlaveEnvironmentWindowViewModel(Slave(synchronization, "2").Theorical.ClusterIdentifier);

                Assert.Equal(enumDeviceRoleReduced.Slave, popup.Device.DeviceRoleReduced);
                Assert.Equal(EnumDeviceRole.Slave, popup.Environment.Cluster.DeviceRole);
                Assert.Equal("2", popup.Environment.Cluster.ClusterIdentifier.ClusterReadingPointNetAddress);
                popup.CancelCommand.Execute(null);
            });
        }

        /// <summary>
        /// With illuminators to choose and none chosen, the popup selects the device's empty entry,
        /// which OK sets.
        /// </summary>
        [Fact]
        public void EnvironmentPopup_WithIlluminatorsAndNoneChosen_SelectsAndSetsTheEmptyOne()
        {
            File.AppendAllLines(Path.Combine(_folder, "Configuration", "StandIn_M100", "ConfigFile.cfg"), new[] { "Illuminators=IL-1;IL-2" });
            StandInWithSlavesOnItsNetwork();
            SynchronizationManager synchronization = Connect();
            WithWindowManager(() =>
            {
                var popup = new EnvironmentWindowViewModel(null);
                popup.CloseButtonCommand.Execute(null);

                Assert.Equal(new[] { "other", "IL-1", "IL-2" }, popup.Illuminators);
                Assert.Contains(popup.DeviceIlluminator, synchronization.UserDevice.AvailableUserIlluminators);
                synchronization.SetCurrentUserIlluminator(popup.DeviceIlluminator);
            });
        }

        /// <summary>
        /// A device whose illuminator is not one of those to choose: the popup opens on it and
        /// keeps it.
        /// </summary>
        [Fact]
        public void EnvironmentPopup_OfAnIlluminatorNotToChoose_OpensAndKeepsIt()
        {
            File.WriteAllText(Path.Combine(_dataFolder, "Illuminator.txt"), "IL-9");
            SynchronizationManager synchronization = Connect();
            WithWindowManager(() =>
            {
                var popup = new EnvironmentWindowViewModel(null);
                popup.CloseButtonCommand.Execute(null);

                Assert.Equal("IL-9", popup.SelectedIlluminator);
                Assert.Same(synchronization.UserDevice.CurrentUserIlluminator, popup.DeviceIlluminator);
            });
        }
    }
}
