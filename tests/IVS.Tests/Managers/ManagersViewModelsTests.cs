using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using Common.Enums;
using Common.Interfaces.DomainObjects;
using Managers;
using UIController;
using UIController.Base;
using UIController.UIControllerManagers.PopupManager;
using UIController.ViewModels.CodeAutolearn;
using UIController.ViewModels.Popups;
using Xunit;

namespace IVS.Tests.Managers
{
    /// <summary>
    /// View models of the device's popups over the managers on the stand-in, reached as the
    /// program reaches them: through WindowManager.Instance (WPF does not run here, so the
    /// program's WindowManager is given only its component over these managers).
    /// </summary>
    public partial class ManagersTests
    {
        private void WithWindowManager(Action test)
        {
            var component = (UIControllerComponent)FormatterServices.GetUninitializedObject(typeof(UIControllerComponent));
            typeof(UIControllerComponent).GetProperty("Managers").SetValue(component, _managers);
            typeof(UIControllerComponent).GetProperty("Diagnostics").SetValue(component, _diagnostics);
            typeof(UIControllerComponent).GetProperty("LanguagesManager").SetValue(component, new LanguagesManager(new CultureInfo("en-US")));
            var windowManager = (WindowManager)FormatterServices.GetUninitializedObject(typeof(WindowManager));
            typeof(WindowManager).GetProperty("UIControllerComponent").SetValue(windowManager, component);
            typeof(WindowManager).GetProperty("Instance").SetValue(null, windowManager);
            try
            {
                test();
            }
            finally
            {
                typeof(WindowManager).GetProperty("Instance").SetValue(null, null);
            }
        }

        [Fact]
        public void EnvironmentPopup_ClosedByItsX_EndsTheEnvironmentSession_OnceAfterCancel()
        {
            SynchronizationManager synchronization = Connect();
            WithWindowManager(() =>
            {
                var popup = new EnvironmentWindowViewModel(null);
                Assert.True(synchronization.IsDeviceEnvironmentChangeSessionActive);

                // The window's Closed runs it, however the popup closes.
                popup.CloseButtonCommand.Execute(null);
                Assert.False(synchronization.IsDeviceEnvironmentChangeSessionActive);

                // Cancelled, then closed: the session ended by Cancel is not ended again.
                popup = new EnvironmentWindowViewModel(null);
                popup.CancelCommand.Execute(null);
                popup.CloseButtonCommand.Execute(null);
                Assert.False(synchronization.IsDeviceEnvironmentChangeSessionActive);
            });
        }

        [Fact]
        public void SaveOnDevicePopup_ExistingJobWithNothingSelected_CannotBeSaved()
        {
            SynchronizationManager synchronization = StartConfiguration();
            synchronization.SaveCurrentJob("Line2", false);
            WithWindowManager(() =>
            {
                var popup = new JobLisWindowViewModel(false, false, ConfigurationPopupType.SaveOnDevice, null);
                popup.IsEnableExistingFile = true;
                Assert.True(popup.SaveJobCommand.CanExecute(null));

                // Ctrl+click, or a slave's list replacing the selected job's, leaves no selection.
                popup.JobListNewSelectedItem = null;
                Assert.False(popup.SaveJobCommand.CanExecute(null));
                Assert.False(popup.CanExecuteSaveJob);
            });
        }

        /// <summary>
        /// Liquid lens recalibration on a device that lists only its running, unsaved job (no
        /// factory job): that job is not offered, and unchecking automatic selects no job.
        /// </summary>
        [Fact]
        public void RecalibrationPopup_OnlyTheTemporaryJobListed_UncheckingAutomaticSelectsNoJob()
        {
            var device = (global::DomainObjects.Devices.IVSDevice)Connect().UserDevice;
            device.JobsList = device.JobsList.Where(item => !item.IsDefault).ToList().AsReadOnly();
            WithWindowManager(() =>
            {
                var popup = new JobLisWindowViewModel(false, false, ConfigurationPopupType.StartRecalibration, null);
                Assert.Empty(popup.JobsListNew);

                popup.IsAutomaticChecked = false;

                Assert.True(popup.IsEnableExistingFile);
                Assert.Null(popup.JobListNewSelectedItem);
            });
        }

        [Fact]
        public void RamImagesBuffer_ALimit_NoLongerListsTheImagesItDeletes()
        {
            Connect();
            WithWindowManager(() =>
            {
                var popup = new RamImagesBufferPopupViewModel();
                // The device's folder under the program's SavedImages; the limit trims that whole
                // tree, so it is set to keep whatever else is there and delete only the oldest image.
                popup.AddImages(new List<string>());
                string saved = Path.GetDirectoryName(popup.FolderPath);
                string oldest = Path.Combine(popup.FolderPath, "oldest.bmp");
                string newest = Path.Combine(popup.FolderPath, "newest.bmp");
                File.WriteAllBytes(newest, new byte[10]);
                int limit = (int)Math.Ceiling(Directory.GetFiles(saved, "*", SearchOption.AllDirectories).Sum(file => new FileInfo(file).Length) / 1048576.0);
                File.WriteAllBytes(oldest, new byte[2 * 1048576]);
                File.SetLastWriteTime(oldest, new DateTime(2000, 1, 1));
                popup.ImageBuffer.Add(new RamBufferSource(null, "oldest.bmp"));
                popup.ImageBuffer.Add(new RamBufferSource(null, "newest.bmp"));
                try
                {
                    popup.MaxMbLimitChangedCommand.Execute(limit);

                    Assert.False(File.Exists(oldest));
                    Assert.Equal(new[] { "newest.bmp" }, popup.ImageBuffer.Select(source => source.Name));
                    Assert.EndsWith(" 1", (string)popup.Title);
                    Assert.True(popup.ImagesVisibility);
                }
                finally
                {
                    Directory.Delete(popup.FolderPath, true);
                }
            });
        }

        /// <summary>
        /// The DPM autolearn dialog opened after the focus autolearn dialog (both register their
        /// messages, the same one first): training on the current images, which the device refuses
        /// (there are none), leaves the dialog on its train step and tells why.
        /// </summary>
        [Fact]
        public void DpmAutolearn_AfterFocusAutolearn_AStartTheDeviceRefuses_StaysOnTheTrainStepAndIsTold()
        {
            SynchronizationManager synchronization = StartConfiguration();
            WithWindowManager(() =>
            {
                Assert.NotNull(FocusAutolearnDialogWindowViewModel.Current);
                DpmCodeAutolearnDialogViewModel dialog = DpmCodeAutolearnDialogViewModel.Current;
                dialog.CurrentIar = (IImageAcquisitionRecipeType)synchronization.CurrentIar;
                dialog.DpmAutolearnMenuStep = 2;
                dialog.IsDpmTrainOnCurrentImagesChecked = true;
                PopupManager.Current.Reset();

                dialog.OkButtonCommand.Execute(null);

                Assert.Equal(2, dialog.DpmAutolearnMenuStep);
                Assert.False(dialog.IsDpmTrainRunning);
                string message;
                PopupInformationLevels level;
                Assert.True(PopupManager.Current.GetLast(out message, out level));
                Assert.Equal("DpmAutolearn.StartDPMAutolearn", message);
            });
        }

        /// <summary>
        /// Device > Connect to... shows the dialog from a queued command; Connect closes it once the
        /// device is connected, which frees the command slot (a serial connect, queued behind it, needs
        /// a serial port and is left to the program).
        /// </summary>
        [Fact]
        public void ConnectToPopup_Connect_ClosesTheDialogOnceTheDeviceIsConnected()
        {
            WithWindowManager(() =>
            {
                var popup = new ConnectToWindowViewModel();
                bool? closedWith = null;
                popup.RequestClose += result => closedWith = result;

                popup.ConnectCommand.Execute(IPAddress.Loopback.ToString());

                Assert.Equal(true, closedWith);
                Assert.NotNull(_managers.SynchronizationManager.UserDevice);
            });
        }
    }
}
