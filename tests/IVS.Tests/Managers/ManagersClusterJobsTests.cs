using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using BaseInterfaces;
using BaseInterfaces.Enums;
using Common.Enums;
using Common.Interfaces;
using Common.Interfaces.Device;
using Common.Interfaces.DomainObjects;
using DeviceStandIn;
using Managers;
using Managers.Devices;
using Utilities;
using Xunit;

namespace IVS.Tests.Managers
{
    /// <summary>
    /// The cluster's default jobs (the phase mode, PackTrack and multi-data commands, the
    /// multi-data popup's defaults), and saving a job on the cluster, against the stand-in and its
    /// network's slaves.
    /// </summary>
    public partial class ManagersTests
    {
        private static XmlDocument Job(byte[] zipped)
        {
            var job = new XmlDocument();
            job.Load(CompressionUtilities.Unzip(new MemoryStream(zipped)).Values.Single());
            return job;
        }

        private XmlDocument RunningJob()
        {
            return Job(_device.GetCurrentJob());
        }

        /// <summary>
        /// The stand-in with slaves 2 and 5 on its network, master of a cluster that expects slave
        /// 1 (not on its network) and, after a network autoset, 2 and 5; selected again, as the
        /// cluster commands do, in a master configuration session on the default job in the mode,
        /// once the session sees 2 and 5 detected.
        /// </summary>
        private SynchronizationManager MasterSessionOfTwoNetworkSlaves(EnumOpModeType opMode, EnumClusterOperatingMode clusterMode, out DeviceHandler device)
        {
            device = StandInWithSlavesOnItsNetwork("2;SN-S2;M200", "5;SN-S5");
            IEnvironmentBase session;
            SynchronizationManager synchronization = MasterExpectingOneSlave(out session);
            NetAutoset(synchronization, new List<int>());
            synchronization.Disconnect(false);
            synchronization = Connect();
            ISynchronizationInformationExtended information;
            IList<IIVSSlave> failed;
            IImageAcquisitionRecipeBase recipe;
            synchronization.StartMasterConfigurationSessionWithDefaultJob("Default", false, out information, opMode, clusterMode, out failed, out recipe);
            Assert.Equal(new[] { "1 False ", "2 True SN-S2", "5 True SN-S5" }, Detected(synchronization));
            return synchronization;
        }

        private static IIVSSlave Slave(SynchronizationManager synchronization, string netAddress)
        {
            return synchronization.UserDevice.AsMaster.ClusterSlaves.Single(slave => slave.Theorical.ClusterIdentifier.ClusterReadingPointNetAddress == netAddress);
        }

        [Fact]
        public void ClusterPhaseModeAndPackTrack_TheMasterRunsTheDefaultJobInItsMode_AndTheSlavesDefaultsAreSent()
        {
            DeviceHandler device;
            SynchronizationManager synchronization = MasterSessionOfTwoNetworkSlaves(EnumOpModeType.PhaseMode, EnumClusterOperatingMode.Synchronized, out device);
            IList<IIVSSlave> failed;

            Assert.Equal("1", Job(device.GetCurrentJob()).SelectSingleNode("//generalopmodesettings/opmodetype/value").InnerText);
            // The slaves' jobs analyse on the master (analysismode 1).
            Assert.Equal("1", Job(device.GetCurrentJobSlave("2")).SelectSingleNode("//analysismode/value").InnerText);
            // The multi-data popup's default phase mode and default PackTrack.
            synchronization.SetDefaultJobOnCluster(EnumOpModeType.PhaseMode, EnumClusterOperatingMode.Synchronized, synchronization.UserDevice.AsMaster.ClusterSlaves, out failed);
            Assert.Empty(failed);
            synchronization.SetDefaultJobOnCluster(EnumOpModeType.PackTrackMode, EnumClusterOperatingMode.Synchronized, synchronization.UserDevice.AsMaster.ClusterSlaves, out failed);
            Assert.Empty(failed);
            Assert.Equal("2", Job(device.GetCurrentJobSlave("5")).SelectSingleNode("//generalopmodesettings/opmodetype/value").InnerText);
        }

        [Fact]
        public void ClusterMultiData_TheMastersPassthroughTakesTheIdNetChannel_AndTheSlavesDefaultIsSent()
        {
            DeviceHandler device;
            SynchronizationManager synchronization = MasterSessionOfTwoNetworkSlaves(EnumOpModeType.PhaseMode, EnumClusterOperatingMode.Multidata, out device);
            IList<IIVSSlave> failed;

            XmlDocument running = Job(device.GetCurrentJob());
            string idNet = running.SelectSingleNode("//channels/idnetchannel/@paramId").Value;
            Assert.Equal(idNet, running.SelectSingleNode("//channelspassthrough/sourcechannelreference/@paramRefKey").Value);
            Assert.Equal("0", running.SelectSingleNode("//generalopmodesettings/clusteroperatingmode/value").InnerText);
            // The multi-data popup's default multi-data: the slaves' messages go out on the IdNet channel.
            synchronization.SetDefaultJobOnCluster(EnumOpModeType.PhaseMode, EnumClusterOperatingMode.Multidata, synchronization.UserDevice.AsMaster.ClusterSlaves, out failed);
            Assert.Empty(failed);
            foreach (string slave in new[] { "2", "5" })
            {
                XmlDocument slaveJob = Job(device.GetCurrentJobSlave(slave));
                Assert.Equal("0", slaveJob.SelectSingleNode("//generalopmodesettings/clusteroperatingmode/value").InnerText);
                Assert.Equal(new[] { idNet }, slaveJob.SelectNodes("//outputmessage/outputchannelreference/@paramRefKey").Cast<XmlNode>().Select(key => key.Value).Distinct());
            }
        }

        /// <summary>
        /// Saving a job on a master: the job saved on the cluster is saved on its detected slaves; the
        /// undetected slave's job list is asked too, and the link to the master stays up.
        /// </summary>
        [Fact]
        public void SaveOnCluster_TheDetectedSlavesListTheJob_AndTheLinkOutlivesTheUndetectedSlave()
        {
            DeviceHandler device;
            SynchronizationManager synchronization = MasterSessionOfTwoNetworkSlaves(EnumOpModeType.PhaseMode, EnumClusterOperatingMode.Multidata, out device);
            IList<IIVSSlave> failed;

            synchronization.SaveClusterJob("Line3", false, synchronization.UserDevice.AsMaster.ClusterSlaves, out failed);

            Assert.Empty(failed);
            Assert.Contains(synchronization.UserDevice.JobsList, item => item.Name == "Line3");
            Assert.Contains(synchronization.GetJobListSlave(Slave(synchronization, "2").Theorical.ClusterIdentifier), item => item.Name == "Line3");
            synchronization.GetJobListSlave(Slave(synchronization, "1").Theorical.ClusterIdentifier);
            Assert.Contains(synchronization.GetJobListSlave(Slave(synchronization, "5").Theorical.ClusterIdentifier), item => item.Name == "Line3");
        }

        /// <summary>
        /// The master reports the slave functionalities, so its detected slave is cloned
        /// (it runs the master's job), reset (it runs its own default job again) and its
        /// illuminator set and read.
        /// </summary>
        [Fact]
        public void SlaveFunctionalities_TheDetectedSlaveIsClonedResetAndItsIlluminatorRead()
        {
            File.AppendAllLines(Path.Combine(_folder, "Configuration", "StandIn_M100", "ConfigFile.cfg"), new[] { "Illuminators=IL-1;IL-2" });
            DeviceHandler device;
            SynchronizationManager synchronization = MasterSessionOfTwoNetworkSlaves(EnumOpModeType.PhaseMode, EnumClusterOperatingMode.Synchronized, out device);
            IClusterIdentifier slave = Slave(synchronization, "2").Theorical.ClusterIdentifier;
            IList<IIVSSlave> failed;

            synchronization.CloneCurrentConfigurationOnCluster(new[] { Slave(synchronization, "2") }, out failed);
            Assert.Empty(failed);
            Assert.Equal(Job(device.GetCurrentJob()).OuterXml, Job(device.GetCurrentJobSlave("2")).OuterXml);
            synchronization.ResetSlave(slave);
            Assert.Equal("StandIn:M200", Job(device.GetCurrentJobSlave("2")).SelectSingleNode("/job/devicemodel/value").InnerText);

            synchronization.SetCurrentUserIlluminatorSlave(slave, new IVSIlluminator { Name = "IL-2" });
            IList<IIVSIlluminator> available;
            IIVSIlluminator current;
            synchronization.GetUserIlluminatorInfoSlave(slave, out available, out current);
            Assert.Equal(new[] { null, "IL-1", "IL-2" }, available.Select(illuminator => illuminator.Name));
            Assert.Equal("IL-2", current.Name);
        }

        /// <summary>
        /// Backup Current Cluster Jobs, out of session as its command runs, holds the slaves' jobs:
        /// Cluster Device Replacement gives a replaced slave its job back, and it runs it again.
        /// </summary>
        [Fact]
        public void ClusterBackupOfTheCurrentJobs_RestoresASlavesJobToThatSlave()
        {
            DeviceHandler device;
            IList<IIVSSlave> failed;
            SynchronizationManager synchronization = MasterSessionOfTwoNetworkSlaves(EnumOpModeType.PhaseMode, EnumClusterOperatingMode.Multidata, out device);
            synchronization.SaveClusterJob("Line3", true, new[] { Slave(synchronization, "2") }, out failed);
            synchronization.Disconnect(false);
            MemoryStream backup = Connect().BackupRestoreManager.BackupCurrentClusterJobs();

            // Slave 2 replaced: the device there lacks the job and runs its default one.
            File.Delete(Path.Combine(_dataFolder, "Slaves", "2", "Jobs", "Line3.xml"));
            device.ResetSlave("2");
            synchronization.BackupRestoreManager.ClusterDeviceReplacement(new MemoryStream(backup.ToArray()));

            Assert.Contains(device.GetJobListSlave("2"), job => job.Name == "Line3");
            Assert.Equal("Line3", device.GetCurrentJobNameSlave("2"));
        }
    }
}
