using System;
using System.IO;
using System.Reflection;
using BaseInterfaces;
using BaseInterfaces.Enums;
using Common.Enums;
using Common.Interfaces.Device;
using Common.Interfaces.DomainObjects;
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

        /// <summary>
        /// The stand-in serves (to the master and its slaves) the environment schema with its
        /// device name and ppi, in that order, flagged as needing the reset given.
        /// </summary>
        private void ServeEnvironmentSchemaWithResets(string needReset)
        {
            string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates", "EnvironmentSchema.xsd"));
            foreach (string name in new[] { "deviceName", "ppi" })
            {
                schema = schema.Replace("<solverel:translationid value=\"" + name + "\"/>",
                    "<solverel:translationid value=\"" + name + "\"/><solverel:needreset value=\"" + needReset + "\"/>");
            }
            File.WriteAllText(Path.Combine(_folder, "Configuration", "StandIn_M100", "EnvironmentSchema.xsd"), schema);
        }

        /// <summary>
        /// In the popup's view, loaded, what OK asks of the popup (whether its environment's
        /// changes need the reset): not after the device name is edited and set back, but once
        /// the ppi changes after it.
        /// </summary>
        private static void AssertASetBackParameterHidesNoChange(object popup, string check, IParamTool<string, object> environment)
        {
            popup.GetType().GetMethod("ViewLoadStateChanged").Invoke(popup, new object[] { true });
            var deviceName = (IParam<string>)environment["deviceName"];
            string name = deviceName.Value;
            deviceName.Value = name + "2";
            deviceName.Value = name;
            MethodInfo needsReset = popup.GetType().GetMethod(check, BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.False((bool)needsReset.Invoke(popup, new object[] { environment.Values }));

            ((IParam<int>)environment["ppi"]).Value += 100;
            Assert.True((bool)needsReset.Invoke(popup, new object[] { environment.Values }));
        }

        /// <summary>
        /// A reset parameter set back to its value needs no restart, nor does it hide a later one
        /// that changed: the device (or the interface) still has to restart.
        /// </summary>
        [Theory]
        [InlineData("Device", "RecursionCheckChangesIfNeedReset")]
        [InlineData("Gui", "RecursionCheckChangesIfNeedGuiReset")]
        public void SlaveEnvironmentPopup_AResetParameterSetBack_DoesNotHideAnotherThatChanged(string needReset, string check)
        {
            ServeEnvironmentSchemaWithResets(needReset);
            DeviceHandler device;
            SynchronizationManager synchronization = MasterSessionOfTwoNetworkSlaves(EnumOpModeType.PhaseMode, EnumClusterOperatingMode.Synchronized, out device);
            WithWindowManager(() =>
            {
                var popup = new SlaveEnvironmentWindowViewModel(Slave(synchronization, "2").Theorical.ClusterIdentifier);
                var environment = (IParamTool<string, object>)popup.Environment;
                AssertASetBackParameterHidesNoChange(popup, check, environment);
                popup.CancelCommand.Execute(null);
            });
        }

        [Theory]
        [InlineData("Device", "RecursionCheckChangesIfNeedReset")]
        [InlineData("Gui", "RecursionCheckChangesIfNeedGuiReset")]
        public void EnvironmentPopup_AResetParameterSetBack_DoesNotHideAnotherThatChanged(string needReset, string check)
        {
            ServeEnvironmentSchemaWithResets(needReset);
            Connect();
            WithWindowManager(() =>
            {
                var popup = new EnvironmentWindowViewModel(null);
                var environment = (IParamTool<string, object>)popup.Environment;
                AssertASetBackParameterHidesNoChange(popup, check, environment);
                popup.CancelCommand.Execute(null);
            });
        }
    }
}
