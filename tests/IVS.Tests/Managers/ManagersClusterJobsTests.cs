using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using BaseInterfaces;
using BaseInterfaces.Enums;
using Common.Enums;
using Common.Interfaces.Device;
using Common.Interfaces.DomainObjects;
using Managers;
using Utilities;
using Xunit;

namespace IVS.Tests.Managers
{
    /// <summary>
    /// Job 27: the cluster's default jobs (the phase mode, PackTrack and multi-data commands, the
    /// multi-data popup's defaults), against the stand-in.
    /// </summary>
    public partial class ManagersTests
    {
        private XmlDocument RunningJob()
        {
            var job = new XmlDocument();
            job.Load(CompressionUtilities.Unzip(new MemoryStream(_device.GetCurrentJob())).Values.Single());
            return job;
        }

        private SynchronizationManager ConnectToMaster()
        {
            SynchronizationManager synchronization = Connect();
            ISynchronizationInformationExtended jobChanges;
            synchronization.ChangeDeviceRole(EnumDeviceRole.Master, out jobChanges);
            return synchronization;
        }

        [Fact]
        public void ClusterPhaseModeAndPackTrack_TheMasterRunsTheDefaultJobInItsMode_AndTheSlavesDefaultsAreSent()
        {
            SynchronizationManager synchronization = ConnectToMaster();
            ISynchronizationInformationExtended information;
            IList<IIVSSlave> failed;
            IImageAcquisitionRecipeBase recipe;

            // The slaves' jobs analyse on the master (analysismode 1).
            synchronization.StartMasterConfigurationSessionWithDefaultJob("Default", false, out information, EnumOpModeType.PhaseMode, EnumClusterOperatingMode.Synchronized, out failed, out recipe);

            Assert.Empty(failed);
            Assert.Equal("1", RunningJob().SelectSingleNode("//generalopmodesettings/opmodetype/value").InnerText);
            Assert.Equal("1", RunningJob().SelectSingleNode("//generalopmodesettings/clusteroperatingmode/value").InnerText);
            // The multi-data popup's default phase mode and default PackTrack.
            synchronization.SetDefaultJobOnCluster(EnumOpModeType.PhaseMode, EnumClusterOperatingMode.Synchronized, synchronization.UserDevice.AsMaster.ClusterSlaves, out failed);
            Assert.Empty(failed);
            synchronization.SetDefaultJobOnCluster(EnumOpModeType.PackTrackMode, EnumClusterOperatingMode.Synchronized, synchronization.UserDevice.AsMaster.ClusterSlaves, out failed);
            Assert.Empty(failed);
        }

        [Fact]
        public void ClusterMultiData_TheMastersPassthroughTakesTheIdNetChannel_AndTheSlavesDefaultIsSent()
        {
            SynchronizationManager synchronization = ConnectToMaster();
            ISynchronizationInformationExtended information;
            IList<IIVSSlave> failed;
            IImageAcquisitionRecipeBase recipe;

            synchronization.StartMasterConfigurationSessionWithDefaultJob("Default", false, out information, EnumOpModeType.PhaseMode, EnumClusterOperatingMode.Multidata, out failed, out recipe);

            XmlDocument running = RunningJob();
            string idNet = running.SelectSingleNode("//channels/idnetchannel/@paramId").Value;
            Assert.Equal(idNet, running.SelectSingleNode("//channelspassthrough/sourcechannelreference/@paramRefKey").Value);
            Assert.Equal("0", running.SelectSingleNode("//generalopmodesettings/clusteroperatingmode/value").InnerText);
            // The multi-data popup's default multi-data: the slaves' messages go out on the IdNet channel.
            synchronization.SetDefaultJobOnCluster(EnumOpModeType.PhaseMode, EnumClusterOperatingMode.Multidata, synchronization.UserDevice.AsMaster.ClusterSlaves, out failed);
            Assert.Empty(failed);
        }
    }
}
