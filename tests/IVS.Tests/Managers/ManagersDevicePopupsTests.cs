using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;
using BaseInterfaces.Enums;
using Common.Interfaces;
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

            Assert.False(popup.OkCommand.CanExecute(null));
            selectable.Single(device => device.Device.SerialNumber == SERIAL).IsChecked = true;
            Assert.True(popup.OkCommand.CanExecute(null));

            popup.OkCommand.Execute(null);
            Assert.Same(selectable, sent);
            Assert.True(closed);

            // Shown again with the results, the popup offers no OK.
            var results = new MultipleDevicesUpdatePackageViewModel(selectable, null, "update.package",
                new Dictionary<string, string>(), UserClassTypesEnum.InstallerExpert);
            Assert.False(results.OkCommand.CanExecute(null));
        }

        /// <summary>
        /// A device with no gateway and no secondary DNS (empty) switched to DHCP from its Ethernet
        /// settings popup: the change reaches the device, which keeps the two empty.
        /// </summary>
        [Fact]
        public void EthernetSettingsPopup_OfADeviceWithNoGatewayNorSecondaryDns_ChangesItToDhcp()
        {
            var environment = new XmlDocument { PreserveWhitespace = true };
            environment.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates", "Environment.xml"));
            environment.SelectSingleNode("/Environment/ethernetSettings/gatewayAddress/value").InnerText = "";
            environment.SelectSingleNode("/Environment/ethernetSettings/dns2Address/value").InnerText = "";
            environment.Save(Path.Combine(_dataFolder, "Environment.xml"));
            var found = (IEthernetDevice)Assert.Single(Discover(_device), d => d.SerialNumber == SERIAL);
            Assert.Equal("", found.GatewayAddress);

            WithWindowManager(() =>
            {
                var popup = new EthernetSettingsConfigurationPopupViewModel(found);
                popup.DhcpFlag = true;
                Assert.True(popup.OkCommand.CanExecute(null));

                var responder = new DiscoveryResponder(_device, false, DiscoveryResponder.DEVICES_PORT);
                responder.Start();
                try
                {
                    // The message box it shows next needs WPF, which does not run here.
                    Record.Exception(() => popup.ChangeSelectedDeviceEthernetSettings());
                }
                finally
                {
                    responder.Stop();
                }
            });

            Assert.Equal("true", DeviceFile("Environment.xml").SelectSingleNode("/Environment/ethernetSettings/dhcpFlag/value").InnerText);
            Assert.Equal("", DeviceFile("Environment.xml").SelectSingleNode("/Environment/ethernetSettings/dns2Address/value").InnerText);
        }
    }
}
