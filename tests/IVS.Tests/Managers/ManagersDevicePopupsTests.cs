using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BaseInterfaces.Enums;
using Common.Interfaces.Device;
using DeviceStandIn;
using GalaSoft.MvvmLight.CommandWpf;
using UIController.Helpers;
using UIController.ViewModels.Popups;
using Xunit;

namespace IVS.Tests.Managers
{
    /// <summary>
    /// The device menu's popups over the devices the managers find on the stand-in.
    /// </summary>
    public partial class ManagersTests
    {
        [Fact]
        public void UploadToSeveralDevices_TickingADiscoveredDevice_EnablesOk_WhichHandsTheDevicesToTheUpload()
        {
            IList<IIVSDevice> found = Discover(_device);

            // As MultipleDevicesUploadPackageCommand builds the popup from the devices found.
            var selectable = new ObservableCollection<SelectableDevice>(found.Select(device => new SelectableDevice(device)));
            ObservableCollection<SelectableDevice> sent = null;
            var popup = new MultipleDevicesUpdatePackageViewModel(selectable,
                new RelayCommand<ObservableCollection<SelectableDevice>>(devices => sent = devices), "update.package", null, UserClassTypesEnum.InstallerExpert);
            bool? closed = null;
            popup.RequestClose += result => closed = result;

            // OK stays disabled until at least one device is ticked.
            Assert.False(popup.OkCommand.CanExecute(null));
            selectable.Single(device => device.Device.SerialNumber == SERIAL).IsChecked = true;
            Assert.True(popup.OkCommand.CanExecute(null));

            popup.OkCommand.Execute(null);
            // Assert.Same shows the command gets the popup's own collection, not a copy, so the
            // ticks made through selectable are what the upload sees.
            Assert.Same(selectable, sent);
            // RequestClose is raised with true once OK has handed the devices over.
            Assert.True(closed);

            // Shown again with the results, the popup offers no OK.
            var results = new MultipleDevicesUpdatePackageViewModel(selectable, null, "update.package",
                new Dictionary<string, string>(), UserClassTypesEnum.InstallerExpert);
            // With a results dictionary and no command, OK cannot run even though a device is
            // still ticked.
            Assert.False(results.OkCommand.CanExecute(null));
        }
    }
}
