using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using BaseInterfaces;
using BaseInterfaces.Enums;
using Common;
using Common.Enums;
using Common.Interfaces.Device;
using Common.Interfaces.DomainObjects;
using DeviceStandIn;
using DomainObjects.StatisticsDiagnostics;
using Managers;
using NetworkCore.Client;
using Xunit;
using ZXing;
using ZXing.Common;

namespace IVS.Tests.Managers
{
    /// <summary>
    /// New job and monitor mode through the managers, against the device stand-in on 127.0.0.1: the
    /// factory job of the job list, a new job from it, and the results and statistics of a
    /// monitor session.
    /// </summary>
    public partial class ManagersTests
    {
        /// <summary>
        /// Must match the paramId and paramRefKey of 85 in READER_TOOL_XML; the monitor test checks
        /// that the first tool result's ParamRefKey2 equals this key.
        /// </summary>
        private const int READER_TOOL = 85;

        /// <summary>
        /// A QR code reader over the whole image, under the recipe of the default job.
        /// </summary>
        private const string READER_TOOL_XML =
            "<tooltreeitem paramId='96' paramRefKey='85' />" +
            "<imageprocessingtool paramId='85'>" +
            "<toolbehaviour><value>1</value></toolbehaviour>" +
            "<setupparameters paramId='86'><setupparameter2ddecoder paramId='87'>" +
            "<workingroi paramId='88'><currentshape><value>0</value></currentshape>" +
            "<location paramId='89'><x><value>50000</value></x><y><value>50000</value></y></location>" +
            "<size paramId='90'><width><value>100000</value></width><height><value>100000</value></height></size></workingroi>" +
            "<searchingsymbology><value>1</value></searchingsymbology>" +
            "</setupparameter2ddecoder></setupparameters>" +
            "<successconditions paramId='91'><successconditions2ddecoder paramId='92'>" +
            "<wildcardchar><value>*</value></wildcardchar><placeholderchar><value>?</value></placeholderchar>" +
            "</successconditions2ddecoder></successconditions>" +
            "<outputformatconditions paramId='93'><outputformatconditions2ddecoder paramId='94' /></outputformatconditions>" +
            "</imageprocessingtool>";

        /// <summary>
        /// The device serves a QR code of the content and a blank image, and runs the default job
        /// with the reader (READER_TOOL_XML).
        /// </summary>
        private SynchronizationManager ConnectToTheReaderJob(string content)
        {
            // A 200 by 200 pixel QR code with a margin of 4 modules, so it can be decoded from the
            // served image.
            var writer = new BarcodeWriter { Format = BarcodeFormat.QR_CODE, Options = new EncodingOptions { Width = 200, Height = 200, Margin = 4 } };
            using (Bitmap code = writer.Write(content))
            {
                code.Save(Path.Combine(_imagesFolder, "1.png"), ImageFormat.Png);
            }
            // A blank image next to the code, so that polling also yields cycles with no tool
            // results; the monitor test waits until it has seen both kinds of cycle.
            SaveImage("2.bmp", 200, 200, Color.White);
            var job = new XmlDocument();
            job.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates", "DefaultJob.xml"));
            XmlElement recipeTree = (XmlElement)job.SelectSingleNode("//iartreeitem[@paramRefKey='20']");
            // Appending to InnerXml reparses the recipe's children, placing the reader tool under
            // the recipe tree item with paramRefKey 20.
            recipeTree.InnerXml += READER_TOOL_XML;
            job.Save(Path.Combine(_dataFolder, "Jobs", "Reader.xml"));

            SynchronizationManager synchronization = Connect();
            // The job appears in the list under its file name without the extension; Single throws
            // unless exactly one item is named Reader.
            Assert.True(synchronization.ChangeDeviceJob(synchronization.UserDevice.JobsList.Single(item => item.Name == "Reader"), false));
            return synchronization;
        }

        [Fact]
        public void FreshDevice_ListsItsFactoryJobAsTheDefault_AndAStartupJobIsNot()
        {
            SynchronizationManager synchronization = StartConfiguration();

            Assert.DoesNotContain(null, synchronization.UserDevice.JobsList);
            // Single with a predicate asserts that exactly one item is the default and that it is
            // the factory job.
            Assert.Equal(ApplicationConstants.DEFAULT_JOB_NAME, Assert.Single(synchronization.UserDevice.JobsList, item => item.IsDefault).Name);

            synchronization.SaveCurrentJob("Line1", true);

            Assert.Equal("Line1", _device.GetStartupJob().Name);
            // Saving as startup does not move the default flag, which stays on the factory job.
            Assert.False(synchronization.UserDevice.JobsList.Single(item => item.Name == "Line1").IsDefault);
            Assert.Equal(ApplicationConstants.DEFAULT_JOB_NAME, Assert.Single(synchronization.UserDevice.JobsList, item => item.IsDefault).Name);
        }

        [Fact]
        public void NewJob_StartsFromTheFactoryJob_NotFromTheStartupJob()
        {
            SynchronizationManager synchronization = StartConfiguration();
            // Line1 is saved as the startup job, then the session is closed and reopened, so the
            // new connection begins with Line1 saved as the startup job.
            synchronization.SaveCurrentJob("Line1", true);
            synchronization.Disconnect(false);
            synchronization = Connect();

            // As NewJobCommand picks it.
            IJobListItem baseConfiguration = synchronization.UserDevice.JobsList.First(item => item.IsDefault);
            ISynchronizationInformationExtended jobInformation;
            IImageAcquisitionRecipeBase startRecipe;
            synchronization.StartConfigurationSessionOnJob(baseConfiguration, false, out jobInformation, out startRecipe);

            Assert.Equal(ConnectionModes.Configuration, synchronization.UserDevice.SessionType);
            // The session opens on the default item, the factory job, and not on Line1.
            Assert.Equal(ApplicationConstants.DEFAULT_JOB_NAME, synchronization.UserDevice.CurrentJobListItem.Name);
            Assert.NotNull(startRecipe);
        }

        [Fact]
        public void NewJob_OnAStandInOfAnotherModel_IsSavedOnTheDevice()
        {
            string configurationFolder = Path.Combine(_folder, "Configuration", "StandIn_M200");
            Directory.CreateDirectory(configurationFolder);
            // A configuration file of another model with the same serial, so Connect and its
            // SERIAL-based checks still find the device.
            File.WriteAllLines(Path.Combine(configurationFolder, "ConfigFile.cfg"), new[] { "ModelName=M200", "SerialNumber=" + SERIAL });
            int port = _server.Port;
            _server.Stop();
            // The server restarts on the same port, serving the same images and data folders, but
            // with a handler that reads the M200 configuration.
            _server = new StandInServer(new DeviceHandler(configurationFolder, _imagesFolder, _dataFolder, _folder), port, ThriftMatrixClient.TERMINAL_PORT);
            _server.Start();
            SynchronizationManager synchronization = Connect();
            ISynchronizationInformationExtended jobInformation;
            IImageAcquisitionRecipeBase startRecipe;
            synchronization.StartConfigurationSessionOnJob(synchronization.UserDevice.JobsList.First(item => item.IsDefault), false, out jobInformation, out startRecipe);

            synchronization.SaveCurrentJob("Line1", false);

            Assert.Contains(synchronization.UserDevice.JobsList, item => item.Name == "Line1");
            Assert.Equal("StandIn:M200", DeviceFile(Path.Combine("Jobs", "Line1.xml")).SelectSingleNode("/job/devicemodel/value").InnerText);
        }

        [Fact]
        public void MonitorSession_ResultsAndStatistics_ComeFromTheCodesInTheServedImages()
        {
            // The device's own statistics and diagnostics tables (the fixture's are not of their
            // schemas); they are reset below, so that only this session counts.
            File.Delete(Path.Combine(_dataFolder, "Statistics.xml"));
            File.Delete(Path.Combine(_dataFolder, "Diagnostics.xml"));
            SynchronizationManager synchronization = ConnectToTheReaderJob("IVS-13");
            ISynchronizationInformationBase jobInformation;
            synchronization.StartMonitorSessionOnCurrentJob(out jobInformation);
            // Statistics are reset after the monitor session starts, so the counts come only from
            // this session's cycles.
            synchronization.ResetStatistics();

            // The list is filled by the event handler on the thread that raises NewDataFromDevice,
            // so every access is under a lock on it.
            var results = new List<IAttResultType>();
            var bothSeen = new ManualResetEvent(false);
            synchronization.NewDataFromDevice += data =>
            {
                lock (results)
                {
                    // A payload that is not an IAttResultType is added as null, which fails the
                    // check after the wait.
                    results.Add(data.ToolsResults as IAttResultType);
                    // bothSeen is set once there is at least one cycle with tool results (the QR
                    // image) and one without (the blank image).
                    if (results.Any(r => r != null && r.ToolResults != null && r.ToolResults.Any()) && results.Any(r => r != null && (r.ToolResults == null || !r.ToolResults.Any())))
                    {
                        bothSeen.Set();
                    }
                }
            };
            var settings = new MonitorSettings { PercentScaleFactor = 100, ImagesAndResultsTransferEnabled = true };
            // Polling starts the cycles; ChangeDeviceMonitorSessionMode returns false if the mode
            // change fails.
            Assert.True(synchronization.ChangeDeviceMonitorSessionMode(MonitorModes.Polling, settings));
            bool seen = bothSeen.WaitOne(20000);
            // The device goes back to Idle before the outcome of the wait is asserted, so a
            // timeout does not leave it polling.
            Assert.True(synchronization.ChangeDeviceMonitorSessionMode(MonitorModes.Idle, settings));
            Assert.True(seen);
            lock (results)
            {
                Assert.DoesNotContain(null, results);
                // Results whose ToolResults is null count as empty; the first tool result found
                // must be the QR read.
                IToolResultType read = results.SelectMany(r => r.ToolResults ?? Enumerable.Empty<IToolResultType>()).First();
                Assert.Equal(READER_TOOL, read.ParamRefKey2);
                Assert.Equal("IVS-13", ((IToolResult2DDecoderType)read.Item).FoundCodeContent);
            }

            StatisticsTable statistics = null;
            var statisticsSeen = new ManualResetEvent(false);
            // The handler is attached before the one-shot request, so the reply cannot come before
            // there is a subscriber.
            synchronization.ReceivedNewStatisticsDiagnosticsDataFromDevice += data =>
            {
                statistics = (StatisticsTable)data.Statistics;
                statisticsSeen.Set();
            };
            synchronization.OneShotStatisticsDiagnostics();
            Assert.True(statisticsSeen.WaitOne(5000));
            // For a key, takes the single statistics entry with that key and parses its single
            // absolute value; Single throws if the key is missing or repeated.
            Func<int, int> count = key => int.Parse(((AbsoluteValue)((IStatisticValuesType)statistics.StatisticsEntry.Cast<StatisticEntry>()
                .Single(entry => entry.Key == key).Item).AbsoluteValues.Single()).ValueToString);
            Assert.True(count(1) > 0);
            Assert.True(count(2) > 0);
            // Keys 1 and 2 must both be positive after this session, and key 5 must equal their
            // sum.
            Assert.Equal(count(5), count(1) + count(2));
        }

        /// <summary>
        /// Continuous on the Code Settings step, then Stop continuous, as IsContinuousPlaying asks the
        /// managers; NewDataFromDevice is what the view model's data handler (OnNewDataFromDevice) gets.
        /// </summary>
        [Fact]
        public void ContinuousOnTheCodeStep_EachCyclesImageAndResultsReachTheView_UntilStopped()
        {
            SynchronizationManager synchronization = ConnectToTheReaderJob("IVS-34");
            ISynchronizationInformationExtended jobInformation;
            IImageAcquisitionRecipeBase startRecipe;
            synchronization.StartConfigurationSessionOnCurrentJob(out jobInformation, out startRecipe);
            var read = new ManualResetEvent(false);
            synchronization.NewDataFromDevice += data =>
            {
                var results = data.ToolsResults as IAttResultType;
                // Set only for a cycle that brings both an image and a 2D decoder result holding
                // the served content.
                if (data.IarImage != null && results?.ToolResults != null && results.ToolResults.Any(r => ((IToolResult2DDecoderType)r.Item).FoundCodeContent == "IVS-34"))
                {
                    read.Set();
                }
            };

            // Continuous cycling runs on the current recipe until the mode is set back to Offline.
            synchronization.ChangeDeviceConfigurationSessionMode(synchronization.CurrentIar, ConfigurationModes.ContinuousOffline);
            bool seen = read.WaitOne(20000);
            // Stopping comes before asserting, so a missed read still leaves the device offline.
            synchronization.ChangeDeviceConfigurationSessionMode(synchronization.CurrentIar, ConfigurationModes.Offline);

            Assert.True(seen);
            // Editing is open again (the offline modes are adjustable; Stop continuous did not throw).
            Assert.Equal(ConfigurationModes.Offline, ((global::DomainObjects.Devices.IVSDevice)synchronization.UserDevice).LastDeviceConfigurationMode);
        }
    }
}
