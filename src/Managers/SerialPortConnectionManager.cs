namespace Managers
{
    using System;
    using System.Collections.Generic;
    using System.IO.Ports;
    using System.Linq;

    using ApplicationDiagnostics;

    using BaseInterfaces;

    using Common.Enums;

    using Utilities;

    /// <summary>
    /// Keeps one SerialPortConnection per serial port of this machine on which a device answered.
    /// Discovery probes the ports with the framing and baud rates of the discovery settings; a
    /// connection for a given port and framing is probed on request.
    /// </summary>
    public class SerialPortConnectionManager
    {
        private Diagnostics _diagnostics;

        private IDomainObjectsManagerFactory _domainObjectsManagerFactory;

        private LanguagesManager _languagesManager;

        private SynchronizationManager _synchronizationManager;

        private DiscoverySettings _settings;

        /// <summary>
        /// The connections found so far, keyed by port name.
        /// </summary>
        private Dictionary<string, SerialPortConnection> _serialPortConnections;

        /// <summary>
        /// Raised when the list of serial connections changed or must be shown again.
        /// </summary>
        public event Action SerialPortConnectionReset;

        /// <summary>
        /// Raised after each discovery with the state of the serial ports.
        /// </summary>
        public event Action<SerialDriverInformation> SerialDriverEvent;

        /// <summary>
        /// Raised after a connection was probed on request, with the state of its port.
        /// </summary>
        public event Action<SerialDriverInformation> ConnectToSerialDriverEvent;

        internal SerialPortConnectionManager(Diagnostics diagnostics, IDomainObjectsManagerFactory domainObjectsManagerFactory,
            LanguagesManager languagesManager, SynchronizationManager synchronizationManager, DiscoverySettings discoverySettings)
        {
            _diagnostics = diagnostics;
            _domainObjectsManagerFactory = domainObjectsManagerFactory;
            _languagesManager = languagesManager;
            _synchronizationManager = synchronizationManager;
            _settings = discoverySettings;
            _serialPortConnections = new Dictionary<string, SerialPortConnection>();
        }

        /// <summary>
        /// The serial ports of this machine.
        /// </summary>
        public string[] PortNames
        {
            get { return SerialPort.GetPortNames(); }
        }

        /// <summary>
        /// A copy of the connections found so far.
        /// </summary>
        public IList<ISerialPortConnection> SerialPortConnections
        {
            get
            {
                lock (this)
                {
                    return new List<ISerialPortConnection>(_serialPortConnections.Values);
                }
            }
        }

        public void ChangeDiscoverySettings(DiscoverySettings settings)
        {
            lock (this)
            {
                _settings = settings;
            }
        }

        /// <summary>
        /// Probes every serial port that is not in use by a started connection. When polling, a
        /// port whose device was already found is checked again with its current settings only;
        /// otherwise every baud rate of the settings is tried.
        /// </summary>
        internal void Discovery(bool polling)
        {
            lock (this)
            {
                bool changed = false;
                List<string> busyPorts = new List<string>();

                foreach (string portName in PortNames)
                {
                    SerialPortConnection connection;
                    bool known = _serialPortConnections.TryGetValue(portName, out connection);
                    if (known && connection.IsStarted)
                    {
                        continue;
                    }

                    if (!known)
                    {
                        connection = new SerialPortConnection(new SerialPort(portName), _domainObjectsManagerFactory, _languagesManager, _diagnostics);
                    }

                    CheckDevicePresenceEnum presence = connection.isSerialDevicePresent(polling && known, !(polling && known),
                        _settings.SerialParitySelected, _settings.SerialStopBitsSelected, _settings.SerialDataBitsSelected,
                        _settings.SerialBaudRatesSelected == null ? null : new List<SerialBaudRate>(_settings.SerialBaudRatesSelected));

                    if (presence == CheckDevicePresenceEnum.AlreadyOpened)
                    {
                        busyPorts.Add(portName);
                    }

                    if (presence == CheckDevicePresenceEnum.Found && connection.getDiscoveryFindRes())
                    {
                        if (!known)
                        {
                            _serialPortConnections.Add(portName, connection);
                            changed = true;
                        }
                    }
                    else if (known && presence != CheckDevicePresenceEnum.AlreadyOpened)
                    {
                        _serialPortConnections.Remove(portName);
                        changed = true;
                    }
                }

                // Ports that disappeared from the machine take their connection with them.
                foreach (string portName in _serialPortConnections.Keys.Except(PortNames).ToList())
                {
                    if (!_serialPortConnections[portName].IsStarted)
                    {
                        _serialPortConnections.Remove(portName);
                        changed = true;
                    }
                }

                if (changed)
                {
                    DelegatesUtilities.InvokeSyncOnInvocationList(SerialPortConnectionReset);
                }

                DelegatesUtilities.InvokeSyncOnInvocationList(SerialDriverEvent, getDriverInformation(busyPorts));
            }
        }

        /// <summary>
        /// Probes the port with the given framing and baud rates. Returns the connection when a
        /// device answered, else null with the reason in cpe.
        /// </summary>
        public ISerialPortConnection GetSerialPortConnection(string portName, SerialParity parity, SerialStopBits stopbits,
            SerialDataBits databits, List<SerialBaudRate> baudRates, out CheckDevicePresenceEnum cpe)
        {
            lock (this)
            {
                SerialPortConnection connection;
                bool known = _serialPortConnections.TryGetValue(portName, out connection);
                if (known && connection.IsStarted)
                {
                    cpe = CheckDevicePresenceEnum.Found;
                    return connection;
                }

                if (!known)
                {
                    connection = new SerialPortConnection(new SerialPort(portName), _domainObjectsManagerFactory, _languagesManager, _diagnostics);
                }

                cpe = connection.isSerialDevicePresent(false, true, parity, stopbits, databits, baudRates);

                DelegatesUtilities.InvokeSyncOnInvocationList(ConnectToSerialDriverEvent,
                    getDriverInformation(cpe == CheckDevicePresenceEnum.AlreadyOpened ? new List<string> { portName } : new List<string>()));

                if (cpe != CheckDevicePresenceEnum.Found || !connection.getDiscoveryFindRes())
                {
                    _diagnostics.Logger.log(logLevels.Information, "No device on serial port " + portName + ": " + cpe);
                    return null;
                }

                if (!known)
                {
                    _serialPortConnections.Add(portName, connection);
                }

                return connection;
            }
        }

        /// <summary>
        /// Stops the started connections and forgets every connection.
        /// </summary>
        public void ClearSerialPortConnection()
        {
            lock (this)
            {
                stopStartedConnections();
                _serialPortConnections.Clear();
            }

            DelegatesUtilities.InvokeSyncOnInvocationList(SerialPortConnectionReset);
        }

        /// <summary>
        /// Stops the started connections, so their ports are free for another device.
        /// </summary>
        public void ResetSerialPortConnection()
        {
            lock (this)
            {
                stopStartedConnections();
            }

            DelegatesUtilities.InvokeSyncOnInvocationList(SerialPortConnectionReset);
        }

        public void ForceSerialPortConnectionResetEvent()
        {
            DelegatesUtilities.InvokeSyncOnInvocationList(SerialPortConnectionReset);
        }

        private void stopStartedConnections()
        {
            foreach (SerialPortConnection connection in _serialPortConnections.Values)
            {
                if (connection.IsStarted)
                {
                    connection.IsStarted = false;
                }
            }
        }

        private SerialDriverInformation getDriverInformation(IList<string> busyPorts)
        {
            return new SerialDriverInformation
            {
                DriverStatus = busyPorts.Any() ? SerialDriverStatus.BusyPorts : SerialDriverStatus.Ready,
                BusyPorts = string.Join(", ", busyPorts)
            };
        }
    }
}
