using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml;
using BaseInterfaces;
using BaseInterfaces.Enums;
using Common.Enums;
using Common.Interfaces.Device;
using Common.Interfaces.DomainObjects;
using DeviceStandIn;
using GalaSoft.MvvmLight.CommandWpf;
using Managers;
using UIController.ViewModels.Base;
using UIController.ViewModels.JobConfigurationMode;
using Xunit;

namespace IVS.Tests.Managers
{
    /// <summary>
    /// The configuration view's view model over the session on the stand-in: what its step 4 and
    /// 6 add commands select, and the cluster's slave it is switched to.
    /// </summary>
    public partial class ManagersTests
    {
        /// <summary>
        /// The view model on the session's job as its constructor begins it (InitializeProperties,
        /// InitializeCommands); the rest of the constructor waits on the WPF dispatcher
        /// (Dispatcher.Invoke), which Mono has not.
        /// </summary>
        private static JobConfigurationModeViewModel ConfigurationViewModel(SynchronizationManager synchronization)
        {
            var viewModel = (JobConfigurationModeViewModel)FormatterServices.GetUninitializedObject(typeof(JobConfigurationModeViewModel));
            typeof(IvsSessionWindowViewModelBase).GetProperty("CurrentJob").SetValue(viewModel, synchronization.CurrentJob);
            foreach (string part in new[] { "InitializeProperties", "InitializeCommands" })
            {
                typeof(JobConfigurationModeViewModel).GetMethod(part, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(viewModel, null);
            }
            return viewModel;
        }

        /// <summary>
        /// Each object the add buttons of Operating Modes (4) and Data Formatting (6) hand the task
        /// tree (its SetSelectedItemCommand) carries the view model's step, the tree control's
        /// SelectedStepNumber, so the control makes it its CurrentItem (SetSelectedItem) and shows
        /// its properties.
        /// </summary>
        [Fact]
        public void ConfigurationAddCommands_OfSteps4And6_SelectWhatTheyAdd_AsOfThatStep()
        {
            SynchronizationManager synchronization = StartConfiguration();
            WithWindowManager(() =>
            {
                JobConfigurationModeViewModel viewModel = ConfigurationViewModel(synchronization);
                ITaskType task = viewModel.Task;
                var selected = new List<object>();
                viewModel.SetSelectedItemCommand = new RelayCommand<object>(selected.Add);
                // The canvases' commands, run after the selection.
                viewModel.ArrangeOperatingModeCanvasItemsCommand = viewModel.ReloadResultCollectionCanvasCommand = new RelayCommand(() => { });

                viewModel.SelectedStepNumber = 4;
                viewModel.AddChannelCommand.Execute(new KeyValuePair<string, string>("udpclientchannel", "channel"));
                viewModel.AddFieldbusCommand.Execute(new KeyValuePair<string, string>("modbusclientchannel", "fieldbus"));
                viewModel.AddProtocolIndex.Execute(null);
                Assert.Equal(new object[] { task.Channels.UdpClientChannels.Last(), task.Fieldbuses.AllFieldbuses.Last(), task.ProtocolIndexChannels.Last() }, selected);
                Assert.All(selected, item => Assert.Contains(4, ((IDomainObjectBase)item).StepButtonNumber));

                selected.Clear();
                viewModel.SelectedStepNumber = 6;
                viewModel.AddMessageCommand.Execute(null);
                viewModel.AddImageDestination.Execute(null);
                viewModel.AddPassthrougConfig.Execute(null);
                Assert.Equal(new object[] { task.OutputDataFormat.DiagnosticMessages.Last(), task.ImagesDispatcher.ImagesDestination.Last(), task.ChannelsPassthrough.Last() }, selected);
                Assert.All(selected, item => Assert.Contains(6, ((IDomainObjectBase)item).StepButtonNumber));
            });
        }

        /// <summary>
        /// A cluster job's devices as the configuration view lists them (the master, its slaves
        /// under it): the slave selected there (SelectedClusterDevice, through
        /// SetSelectedClusterDeviceCommand) has its job opened, and the master selected again its own.
        /// </summary>
        [Fact]
        public void ConfigurationViewModel_ASelectedSlavesJobIsOpened_AndTheMastersComesBack()
        {
            DeviceHandler device;
            SynchronizationManager synchronization = MasterSessionOfTwoNetworkSlaves(EnumOpModeType.PhaseMode, EnumClusterOperatingMode.Synchronized, out device);
            WithWindowManager(() =>
            {
                JobConfigurationModeViewModel viewModel = ConfigurationViewModel(synchronization);
                Assert.True(viewModel.IsClusterJob);
                IIVSDevice master = viewModel.ConnectedDevicesModels.Single();
                IIVSSlave slave = master.AsMaster.ClusterSlaves.Single(item => item.Theorical.ClusterIdentifier.ClusterReadingPointNetAddress == "2");
                // The command runs queued; the session then edits the job the device runs (the
                // slave's tasks lack the master's reading phase input).
                var done = new AutoResetEvent(false);
                _managers.CommandsManager.CurrentExecutingCommandChanged += command => { if (command == null) done.Set(); };
                Func<XmlDocument, string> task = job => job.SelectSingleNode("/job/task").OuterXml;
                Func<string> opened = () =>
                {
                    var job = new XmlDocument();
                    job.Load(new MemoryStream(synchronization.CurrentJob.Serialize().ToArray()));
                    return task(job);
                };

                viewModel.SelectedClusterDevice = slave;
                Assert.True(done.WaitOne(20000));
                Assert.Same(slave, synchronization.UserSlaveDevice);
                Assert.Equal(task(Job(device.GetCurrentJobSlave("2"))), opened());

                viewModel.SelectedClusterDevice = master;
                Assert.True(done.WaitOne(20000));
                Assert.Null(synchronization.UserSlaveDevice);
                Assert.Equal(task(Job(device.GetCurrentJob())), opened());
            });
        }
    }
}
