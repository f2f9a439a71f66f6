using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BaseInterfaces;
using BaseInterfaces.Enums;
using Common.Interfaces.Device;
using Common.Interfaces.DomainObjects;
using DeviceStandIn;
using Managers;
using NetworkCore.Client;
using Xunit;

namespace IVS.Tests.Managers
{
    /// <summary>
    /// Cluster network setup against the stand-in, whose network holds the slaves of its
    /// ConfigFile.cfg (Slave= lines).
    /// </summary>
    public partial class ManagersTests
    {
        /// <summary>
        /// The stand-in restarted on its port with Slave= lines added to its configuration.
        /// </summary>
        private DeviceHandler StandInWithSlavesOnItsNetwork(params string[] slaves)
        {
            string configurationFolder = Path.Combine(_folder, "Configuration", "StandIn_M100");
            File.AppendAllLines(Path.Combine(configurationFolder, "ConfigFile.cfg"), slaves.Select(slave => "Slave=" + slave));
            var device = new DeviceHandler(configurationFolder, _imagesFolder, _dataFolder, _folder);
            int port = _server.Port;
            _server.Stop();
            _server = new StandInServer(device, port, ThriftMatrixClient.TERMINAL_PORT);
            _server.Start();
            return device;
        }

        /// <summary>
        /// A configuration session on the stand-in made master, whose setup session (returned) has
        /// sent one expected slave, at net address 1.
        /// </summary>
        private SynchronizationManager MasterExpectingOneSlave(out IEnvironmentBase session)
        {
            SynchronizationManager synchronization = StartConfiguration();
            ISynchronizationInformationExtended jobChanges;
            synchronization.ChangeDeviceRole(EnumDeviceRole.Master, out jobChanges);
            session = synchronization.BeginDeviceEnvironmentChangeSession();
            Assert.True((session.Cluster as IClusterType).AddNewClusterConfiguration());
            synchronization.SetDeviceEnvironmentChangeSessionChanges(out jobChanges);
            return synchronization;
        }

        private static string[] Slaves(SynchronizationManager synchronization)
        {
            return synchronization.UserDevice.AsMaster.ClusterSlaves
                .Select(slave => slave.Theorical.ClusterIdentifier.ClusterReadingPointNetAddress + " " + slave.Theorical.ExpectedSerialNumber).OrderBy(slave => slave).ToArray();
        }

        private static string[] Reported(DeviceHandler device)
        {
            return device.GetClusterTable().ClusterDevices
                .Select(slave => slave.Netaddress + " " + slave.SerialNumber + (slave.Expected ? " expected" : "") + (slave.Detected ? " detected" : "")).ToArray();
        }

        /// <summary>
        /// A network autoset run to its end; its progress reports go to progress.
        /// </summary>
        private static void NetAutoset(SynchronizationManager synchronization, List<int> progress)
        {
            var ended = new ManualResetEvent(false);
            synchronization.NetAutosetProgress += progress.Add;
            synchronization.NetAutosetEnd += () => ended.Set();
            Assert.True(synchronization.StartNetAutoset());
            Assert.True(ended.WaitOne(10000));
        }

        /// <summary>
        /// The session's slaves, once they take the detection of the cluster table (polled once a
        /// second) of slaves 2 and 5: net address, detected, detected serial number.
        /// </summary>
        private static string[] Detected(SynchronizationManager synchronization)
        {
            Func<string[]> detected = () => synchronization.UserDevice.AsMaster.ClusterSlaves
                .Select(slave => slave.Theorical.ClusterIdentifier.ClusterReadingPointNetAddress + " " + slave.IsDetected + " " + (slave.DetectedSerialNumber ?? "none")).OrderBy(slave => slave).ToArray();
            SpinWait.SpinUntil(() => detected().Last() == "5 True SN-S5", 5000);
            return detected();
        }

        [Fact]
        public void ClusterSetup_ExpectedSlaveKept_NetAutosetRunsToItsEnd_AndMakesTheNetworksSlavesExpected()
        {
            DeviceHandler device = StandInWithSlavesOnItsNetwork("2;SN-S2;M200", "5;SN-S5");
            IEnvironmentBase session;
            SynchronizationManager synchronization = MasterExpectingOneSlave(out session);

            Assert.Equal(new[] { "1 " }, Slaves(synchronization));
            Assert.Equal(new[] { "1  expected", "2 SN-S2 detected", "5 SN-S5 detected" }, Reported(device));

            var progress = new List<int>();
            NetAutoset(synchronization, progress);

            Assert.True(progress.Count > 1);
            Assert.Equal(100, progress.Last());
            Assert.Equal(new[] { "1 ", "2 SN-S2", "5 SN-S5" }, Slaves(synchronization));
            Assert.Equal(new[] { "1  expected", "2 SN-S2 expected detected", "5 SN-S5 expected detected" }, Reported(device));
            Assert.Equal(new[] { "1 False ", "2 True SN-S2", "5 True SN-S5" }, Detected(synchronization));

            // Discovery lists the master with the slaves of its cluster table, detected or not.
            IIVSDevice master = Assert.Single(Discover(device), found => found.SerialNumber == SERIAL);
            Assert.Equal(new[] { "1 False", "2 True", "5 True" }, master.AsMaster.ClusterSlaves
                .Select(slave => slave.Theorical.ClusterIdentifier.ClusterReadingPointNetAddress + " " + slave.IsDetected).OrderBy(slave => slave).ToArray());
        }

        /// <summary>
        /// The setup opens its session for the default user (InstallerBasic), whose net autoset is
        /// refused with the UserNotAllowedException the view model's Autoset tells the user of.
        /// </summary>
        [Fact]
        public void ClusterSetup_NetAutoset_IsRefusedToTheBasicUser_WhoOpensTheSetupSession()
        {
            SynchronizationManager synchronization = StartConfiguration();
            ISynchronizationInformationExtended jobChanges;
            synchronization.ChangeDeviceRole(EnumDeviceRole.Master, out jobChanges);
            LogIn(UserClassTypesEnum.InstallerBasic);

            Assert.NotNull(synchronization.BeginDeviceEnvironmentChangeSession());
            Assert.Throws<UserNotAllowedException>(() => synchronization.StartNetAutoset());
        }
    }
}
