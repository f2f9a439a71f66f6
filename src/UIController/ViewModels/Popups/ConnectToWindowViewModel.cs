/*
 * A connection popup that links the application to a device over Ethernet, using a typed IP
 * address, or over a serial port, using settings picked from combo boxes. The combo box sources
 * are built from enum values, and the port list comes from the serial port connection manager. An
 * Ethernet connect parses the address, drops any current device and selects the new one. A serial
 * connect hands a ConnectToData to ConnectToSerialDeviceOnPPPCommand, and its
 * ConnectToSerialDevice event later delivers the outcome to OnConnectToSerialDevice. The
 * constructor must run before any connect, because it attaches that handler and the
 * driver-information handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Input;
using Common.Enums;
using GalaSoft.MvvmLight.CommandWpf;
using UIController.Base;
using UIController.Commands;
using UIController.Helpers;
using UIController.ViewModels.Base;
using BaseInterfaces;
using Managers;

namespace UIController.ViewModels.Popups
{
    /// <summary>
    /// The Selected* integers are bound from the combo boxes and are cast to the serial enums only
    /// when a serial connection starts.
    /// </summary>
    public class ConnectToWindowViewModel : IvsPopupViewModelBase
    {
        /// <summary>
        /// Holds an enum value such as 115200, not an index, because the baud rate source uses each
        /// enum value as its key.
        /// </summary>
        public int SelectedSerialBaudRate { get; set; }

        public int SelectedSerialParity { get; set; }

        public int SelectedSerialDataBits { get; set; }

        public int SelectedSerialStopBits { get; set; }

        /// <summary>
        /// Holds a position in PortNames, not a port name, because the port source is keyed by
        /// index.
        /// </summary>
        public int SelectedSerialPort { get; set; }

        /// <summary>
        /// Only the value 0 (Ethernet) is tested in ConnectCommandExecute, so any other selected
        /// value takes the serial path.
        /// </summary>
        public enum ConnectionType
        {
            Ethernet = 0,
            Serial = 1
        }

        private SerialDriverInformation _serialDriverInfo;
        /// <summary>
        /// Filled from the serial connection manager's ConnectToSerialDriverEvent, and raises
        /// PropertyChanged so the view can show the driver details.
        /// </summary>
        public SerialDriverInformation SerialDriverInfo
        {
            get { return _serialDriverInfo; }
            set
            {
                _serialDriverInfo = value;
                RaisePropertyChanged("SerialDriverInfo");
            }
        }

        /// <summary>
        /// Builds a new dictionary on every read, with the numeric enum value as both key and
        /// display text, so a member worth 115200 is shown as "115200". Dictionary.Add throws if
        /// two members share a value.
        /// </summary>
        public Dictionary<int, string> SerialBaudRateSource
        {
            get
            {
                Dictionary<int, string> enumDictionary = new Dictionary<int, string>();
                foreach (var type in Enum.GetValues(typeof(SerialBaudRate)))
                    enumDictionary.Add((int)type, Convert.ToString((int)type));
                return enumDictionary;
            }
        }

        /// <summary>
        /// Unlike the baud rate and data bits sources, this shows member names rather than numbers.
        /// </summary>
        public Dictionary<int, string> SerialParitySource
        {
            get { return Enum.GetValues(typeof(SerialParity)).Cast<object>().ToDictionary(conectionMode => (int)conectionMode, conectionMode => conectionMode.ToString()); }
        }

        public Dictionary<int, string> SerialDataBitsSource
        {
            get
            {
                Dictionary<int, string> enumDictionary = new Dictionary<int, string>();
                foreach (var type in Enum.GetValues(typeof(SerialDataBits)))
                    enumDictionary.Add((int)type, Convert.ToString((int)type));
                return enumDictionary;
            }
        }

        public Dictionary<int, string> SerialStopBitsSource
        {
            get { return Enum.GetValues(typeof(SerialStopBits)).Cast<object>().ToDictionary(conectionMode => (int)conectionMode, conectionMode => conectionMode.ToString()); }
        }

        /// <summary>
        /// Keys are positions 0..n-1 in PortNames, so a selected key can index PortNames directly
        /// in ConnectCommandExecute and in the error logs.
        /// </summary>
        public Dictionary<int, string> SerialPortSource
        {
            get
            {
                Dictionary<int, string> enumDictionary = new Dictionary<int, string>();
                for (int i = 0; i < WindowManager.Instance.UIControllerComponent.Managers.SerialPortConnectionManager.PortNames.Count(); i++)
                    enumDictionary.Add(i, WindowManager.Instance.UIControllerComponent.Managers.SerialPortConnectionManager.PortNames[i]);
                return enumDictionary;
            }
        }

        private ICommand _connectCommand;

        public ICommand ConnectCommand
        {
            // The command parameter is the IP address text from the view; it is only used when the
            // Ethernet type is selected.
            get { return _connectCommand ?? (_connectCommand = new RelayCommand<string>(ConnectCommandExecute)); }
        }

        private ICommand _connectToSerialDeviceCommand;

        public ICommand ConnectToSerialDeviceCommand
        {
            // Created lazily but reached in the constructor first, so the instance whose event is
            // subscribed there is the same one executed later.
            get { return _connectToSerialDeviceCommand ?? (_connectToSerialDeviceCommand = new ConnectToSerialDeviceOnPPPCommand()); }
        }

        private ICommand _cancelCommand;

        public ICommand CancelCommand
        {
            get { return _cancelCommand ?? (_cancelCommand = new RelayCommand(CancelCommandExecute)); }
        }

        public int SelectedConnectionType { get; set; }

        public Dictionary<int, string> ConnectionTypeSource
        {
            get { return Enum.GetValues(typeof(ConnectionType)).Cast<object>().ToDictionary(conectionMode => (int)conectionMode, conectionMode => conectionMode.ToString()); }
        }

        /// <summary>
        /// Set once in the constructor, so ports that appear while the popup is open do not change
        /// it.
        /// </summary>
        public bool IsSerialPortConnectionAble { get; set; }

        /// <summary>
        /// Subscribes before setting defaults so the serial command's result handler is in place
        /// before any connect can be issued.
        /// </summary>
        public ConnectToWindowViewModel()
        {
            (ConnectToSerialDeviceCommand as ConnectToSerialDeviceOnPPPCommand).ConnectToSerialDevice += OnConnectToSerialDevice;
            IsSerialPortConnectionAble = WindowManager.Instance.UIControllerComponent.Managers.SerialPortConnectionManager.PortNames.Count() != 0;
            // These defaults are cast to the enums without validation when connecting, so they
            // only map to real settings if the enums define these values.
            SelectedSerialBaudRate = 115200;
            SelectedSerialParity = 0;
            SelectedSerialDataBits = 8;
            SelectedSerialStopBits = 1;
            // Driver information from the manager is routed through OnSerialDriverEvent into the
            // bindable SerialDriverInfo.
            WindowManager.Instance.UIControllerComponent.Managers.SerialPortConnectionManager.ConnectToSerialDriverEvent += OnSerialDriverEvent;
        }

        private void OnSerialDriverEvent(SerialDriverInformation sdi){
            SerialDriverInfo = sdi;
        }

        private void ConnectCommandExecute(string ipAddress)
        {
            if (SelectedConnectionType == 0)
            {
                IPAddress ip;
                if (!IPAddress.TryParse(ipAddress, out ip))
                {
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, "Cannot parse ip address: " + ipAddress);
                    WindowManager.Instance.ShowMessageBox(string.Format(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.CannotParseIpAddress", "Text"), WindowManager.Instance.UIControllerComponent.VersionManager.CommonApplicationDataFolder), WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"), MessageBoxButton.OK);
                    return;
                }

                // An existing device is disconnected before the new one is selected. If the
                // disconnect throws, the exception is handed to DeviceSelectionHelper and no new
                // connection is attempted.
                if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice != null)
                {
                    try
                    {
                        WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.Disconnect(false);
                    }
                    catch (Exception e)
                    {
                        DeviceSelectionHelper.ManageException(e);
                        return;
                    }
                }

                // The dialog closes once the device is connected; on a failure it stays open.
                if (DeviceSelectionHelper.SetUserDevice(ip))
                {
                    ClosePopup(true);
                }
            }
            else
            {
                // The parameters are read at click time, and the port is taken by the same index
                // the combo box was keyed with.
                string portName = WindowManager.Instance.UIControllerComponent.Managers.SerialPortConnectionManager.PortNames[SelectedSerialPort];
                SerialBaudRate baudrate = (SerialBaudRate)SelectedSerialBaudRate;
                SerialDataBits dataBits = (SerialDataBits)SelectedSerialDataBits;
                SerialStopBits stopBits = (SerialStopBits)SelectedSerialStopBits;
                SerialParity parity = (SerialParity)SelectedSerialParity;
                // Runs through the command, so the result arrives later in OnConnectToSerialDevice
                // rather than as a return value. The command is queued behind the one showing this
                // dialog, so it runs once the dialog is closed.
                ConnectToSerialDeviceCommand.Execute(new ConnectToData(portName,baudrate,dataBits,stopBits,parity));
                ClosePopup(true);
            }

        }

        /// <summary>
        /// Runs when the serial command reports back. Success selects the device that the
        /// connection exposes as OnlineDevice. Each failure result logs the port name, shows a
        /// translated message and resets the manager's connection state.
        /// </summary>
        private void OnConnectToSerialDevice(ISerialPortConnection spc, ConnectToDataResult result)
        {
            switch (result)
            {
                case ConnectToDataResult.WrongParameters:
                    // The port name is looked up again by SelectedSerialPort, so it reflects the
                    // current selection rather than the one used to connect.
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, "Serial Port " + WindowManager.Instance.UIControllerComponent.Managers.SerialPortConnectionManager.PortNames[SelectedSerialPort] + " wrong parameters");
                    WindowManager.Instance.ShowMessageBox(string.Format(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.WrongParametes", "Text", "Wrong Parameters"), WindowManager.Instance.UIControllerComponent.VersionManager.CommonApplicationDataFolder), WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"), MessageBoxButton.OK);
                    WindowManager.Instance.UIControllerComponent.Managers.SerialPortConnectionManager.ForceSerialPortConnectionResetEvent();
                    break;
                case ConnectToDataResult.Success:
                    // The reset happens before the device is selected, matching the order used on
                    // failures where the reset comes last.
                    WindowManager.Instance.UIControllerComponent.Managers.SerialPortConnectionManager.ForceSerialPortConnectionResetEvent();
                    DeviceSelectionHelper.SetUserDevice(spc.OnlineDevice);
                    break;
                case ConnectToDataResult.NoDevice:
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, "Serial Port " + WindowManager.Instance.UIControllerComponent.Managers.SerialPortConnectionManager.PortNames[SelectedSerialPort] + " no device connected");
                    WindowManager.Instance.ShowMessageBox(string.Format(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.NoDeviceConnected", "Text", "No Device Connected"), WindowManager.Instance.UIControllerComponent.VersionManager.CommonApplicationDataFolder), WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"), MessageBoxButton.OK);
                    WindowManager.Instance.UIControllerComponent.Managers.SerialPortConnectionManager.ForceSerialPortConnectionResetEvent();
                    break;
                case ConnectToDataResult.DeviceAlreadyConnected:
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, "Serial Port " + WindowManager.Instance.UIControllerComponent.Managers.SerialPortConnectionManager.PortNames[SelectedSerialPort] + " is already connected");
                    WindowManager.Instance.ShowMessageBox(string.Format(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.SerialPortAlreadyConnected", "Text", "Already Connected"), WindowManager.Instance.UIControllerComponent.VersionManager.CommonApplicationDataFolder), WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"), MessageBoxButton.OK);
                    WindowManager.Instance.UIControllerComponent.Managers.SerialPortConnectionManager.ForceSerialPortConnectionResetEvent();
                    break;
                case ConnectToDataResult.PortAlreadyOpen:
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, "Serial Port " + WindowManager.Instance.UIControllerComponent.Managers.SerialPortConnectionManager.PortNames[SelectedSerialPort] + " is already in use");
                    WindowManager.Instance.ShowMessageBox(string.Format(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.SerialPortAlreadyInUse", "Text", "Port Already in Use"), WindowManager.Instance.UIControllerComponent.VersionManager.CommonApplicationDataFolder), WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"), MessageBoxButton.OK);
                    WindowManager.Instance.UIControllerComponent.Managers.SerialPortConnectionManager.ForceSerialPortConnectionResetEvent();
                    break;
                // Any result not listed above is reported as a PPP connection failure.
                default:
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, "Serial Port " + WindowManager.Instance.UIControllerComponent.Managers.SerialPortConnectionManager.PortNames[SelectedSerialPort] + " PPP Connection Failure");
                    WindowManager.Instance.ShowMessageBox(string.Format(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.SerialPortPPPConnectionFailure", "Text", "PPP Connection Failure"), WindowManager.Instance.UIControllerComponent.VersionManager.CommonApplicationDataFolder), WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"), MessageBoxButton.OK);
                    WindowManager.Instance.UIControllerComponent.Managers.SerialPortConnectionManager.ForceSerialPortConnectionResetEvent();
                    break;
            }
        }

        /// <summary>
        /// Closes the popup with false, without touching any connection.
        /// </summary>
        private void CancelCommandExecute()
        {
            ClosePopup(false);
        }
    }
}
