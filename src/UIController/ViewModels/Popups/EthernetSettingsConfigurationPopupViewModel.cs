/*
 * An edit popup for a network device's Ethernet settings. It copies the device's address, mask,
 * DHCP flag, gateway and DNS values into editable properties. Each valid change to the address,
 * mask or DHCP flag re-runs CheckDeviceIsReachable, which enables OK and tests the address against
 * the host's active network interfaces. OK is offered only when IsOkEnabled is true and a value
 * differs from the device's. Pressing OK sends the new settings through
 * DiscoveryManager.ChangeDeviceIP and closes the popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using Common.Interfaces;
using Common.Interfaces.Device;
using GalaSoft.MvvmLight.CommandWpf;
using UIController.Base;
using UIController.ViewModels.Base;
using Utilities;

namespace UIController.ViewModels.Popups
{
    public class EthernetSettingsConfigurationPopupViewModel : IvsPopupViewModelBase
    {
        /// <summary>
        /// Used both as the mask and as the address that disable OK and mark the device
        /// unreachable.
        /// </summary>
        private const string ZERO_SUBNET = "0.0.0.0";
        private const string DEFAULT_IP = "192.168.3.100";
        private const string DEFAULT_SUBNET = "255.255.255.0";
        private bool _isOkEnabled;
        private string _ipAddress;
        private string _subnetMaskAddress;
        private bool _isReachable;
        /// <summary>
        /// Holds the values the edits started from; AnyParamWasChanged compares against it to
        /// detect changes.
        /// </summary>
        private readonly IEthernetDevice _device;

        /// <summary>
        /// The address and mask fields are set before DhcpFlag, because the DhcpFlag setter may run
        /// the reachability check on them. Since _dhcpFlag starts false, a device with DHCP off
        /// makes that setter return early, so CheckDeviceIsReachable is called explicitly at the
        /// end.
        /// </summary>
        public EthernetSettingsConfigurationPopupViewModel(IEthernetDevice device)
        {
            _device = device;
            _ipAddress = device.StandaloneAddress.ToString();
            _subnetMaskAddress = device.SubnetMaskAddress;
            DhcpFlag = device.DhcpFlag;
            GatewayAddress = device.GatewayAddress;
            Dns1Address = device.Dns1Address;
            Dns2Address = device.Dns2Address;
            CheckDeviceIsReachable();
        }

        public IEthernetDevice Device { get; set; }

        private RelayCommand _okCommand;

        public RelayCommand OkCommand
        {
            get { return _okCommand ?? (_okCommand = new RelayCommand(OnOkCommand, CanPressOk)); }
        }

        /// <summary>
        /// RelayCommand queries this as WPF re-evaluates command state, so OK greys out until an
        /// edit differs from the device and the addresses are valid.
        /// </summary>
        private bool CanPressOk()
        {
            return IsOkEnabled && AnyParamWasChanged();
        }

        /// <summary>
        /// Compares text, so the entered address counts as unchanged only if its
        /// parsed-and-reformatted form equals the device address's ToString output.
        /// </summary>
        private bool AnyParamWasChanged()
        {
            return
                _ipAddress != _device.StandaloneAddress.ToString() ||
                _subnetMaskAddress != _device.SubnetMaskAddress ||
                DhcpFlag != _device.DhcpFlag ||
                GatewayAddress != _device.GatewayAddress ||
                Dns1Address != _device.Dns1Address ||
                Dns2Address != _device.Dns2Address;
        }

        /// <summary>
        /// Sends the change to the device, then closes the popup as validated.
        /// </summary>
        private void OnOkCommand()
        {
            ChangeSelectedDeviceEthernetSettings();
            ClosePopup(true);
        }

        /// <summary>
        /// Text that fails to parse is ignored and the previous value kept, without a
        /// PropertyChanged. Valid text is stored in IPAddress.ToString form and rechecked.
        /// </summary>
        public string IpAddress
        {
            get { return _ipAddress; }
            set
            {
                IPAddress ipAddress;
                if (IPAddress.TryParse(value, out ipAddress))
                {
                    _ipAddress = ipAddress.ToString();
                    CheckDeviceIsReachable();
                }
            }
        }

        public bool IsOkEnabled
        {
            get { return _isOkEnabled; }
            set
            {
                _isOkEnabled = value;
                RaisePropertyChanged("IsOkEnabled");
            }
        }

        public string SubnetMaskAddress
        {
            get { return _subnetMaskAddress; }
            set
            {
                IPAddress subnetAddress;
                if (IPAddress.TryParse(value, out subnetAddress))
                {
                    _subnetMaskAddress = subnetAddress.ToString();
                    CheckDeviceIsReachable();
                }
            }
        }

        private bool _dhcpFlag;
        public bool DhcpFlag
        {
            get { return _dhcpFlag; }
            set
            {
                if (_dhcpFlag == value)
                    return;

                _dhcpFlag = value;
                if (!value)
                {
                    IpAddress = DEFAULT_IP;
                    SubnetMaskAddress = DEFAULT_SUBNET;
                }
                CheckDeviceIsReachable();

                RaisePropertyChanged("SubnetMaskAddress");
                RaisePropertyChanged("IpAddress");
            }
        }

        public string GatewayAddress { get; set; }

        public string Dns1Address { get; set; }

        public string Dns2Address { get; set; }

        public int ServiceDaemonPort { get; set; }

        public int ServiceCfgPort { get; set; }

        public int ServiceMonitorPort { get; set; }

        public int KeepAliveTimeout { get; set; }

        private IDictionary<NetworkInterface, UnicastIPAddressInformation> _activeNics;
        public IDictionary<NetworkInterface, UnicastIPAddressInformation> ActiveNics
        {
            // Read once from the discovery manager and cached for the popup's lifetime, so
            // interface changes while it is open are not seen.
            get { return _activeNics ?? (_activeNics = WindowManager.Instance.UIControllerComponent.Managers.DiscoveryManager.ActiveNics); }
        }

        public bool IsReachable
        {
            get { return _isReachable; }
            set
            {
                _isReachable = value;
                RaisePropertyChanged("IsReachable");
            }
        }

        private void CheckDeviceIsReachable()
        {
            IPAddress ipAddress;
            IPAddress networkMask;
            IsOkEnabled =  (SubnetMaskAddress != ZERO_SUBNET && IpAddress != ZERO_SUBNET);
            if (!IPAddress.TryParse(IpAddress, out ipAddress) || !IPAddress.TryParse(SubnetMaskAddress, out networkMask) || IpAddress == ZERO_SUBNET)
                IsReachable = false;
            else
                IsReachable = ActiveNics.Values.Any(networkInterface => NetworkingUtilities.SameNetwork(ipAddress, networkInterface.Address, networkMask));
        }


        /// <summary>
        /// Clearing IsOkEnabled before the call blocks a second submit. The flag is restored only
        /// on failure, so after a successful request OK stays disabled.
        /// </summary>
        public void ChangeSelectedDeviceEthernetSettings()
        {
            if (!IsOkEnabled)
                return;
            
            IsOkEnabled = false;
            var serialNumber = _device.SerialNumber;
            var physicalAddress = _device.PhysicalAddress;
            var standaloneAddress = _device.StandaloneAddress.ToString();
            try
            {
                // The device is identified by serial number, MAC address and its current address.
                // A gateway or DNS the device has not configured (empty) is sent empty; invalid
                // text throws here and ends up in the failure message.
                WindowManager.Instance.UIControllerComponent.Managers.DiscoveryManager.ChangeDeviceIP(
                    serialNumber, physicalAddress, IPAddress.Parse(standaloneAddress), DhcpFlag,
                    IPAddress.Parse(IpAddress), IPAddress.Parse(SubnetMaskAddress),
                    string.IsNullOrEmpty(GatewayAddress) ? null : IPAddress.Parse(GatewayAddress),
                    string.IsNullOrEmpty(Dns1Address) ? null : IPAddress.Parse(Dns1Address),
                    string.IsNullOrEmpty(Dns2Address) ? null : IPAddress.Parse(Dns2Address));
            }
            catch (Exception e)
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error,
                    e.ToString());
                WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("Popup.FailedToChangeDeviceIP"));
                IsOkEnabled = true;
                return;
            }
            // Shown only when ChangeDeviceIP returned without throwing; the device then applies
            // the change itself.
            WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("Popup.DeviceIsApplyingChanges"));
        }
    }
}
