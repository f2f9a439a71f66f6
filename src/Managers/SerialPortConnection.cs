/*
 * Connects to a device over a serial port with a byte-level handshake, then hands the port to a
 * local TCP service that runs a PPP link on it. The IsStarted setter is the main path. It opens
 * the port, enters host mode, enters PPP mode, negotiates a baud rate from the list the device
 * reports, and sends the start command. It then closes the port, asks the service over TCP to
 * enable PPP, and wraps the returned address in a device object. Every serial exchange goes
 * through writeRead, which writes bytes and matches the reply either strictly or by scanning for
 * it. isSerialDevicePresent, getDiscoveryFindRes and the connect path all share Port and its read
 * timeout, but only the IsStarted setter takes the named mutex.
 */
namespace Managers
{
    using System;
    using System.Collections.Generic;
    using System.IO.Ports;
    using System.Text;

    using ApplicationDiagnostics;

    using BaseInterfaces;

    using Common.Enums;
    using Common.Interfaces.Device;
    using DomainObjects.Devices;
    using System.Net.Sockets;
    using System.Net;

    /// <summary>
    /// Holds one SerialPort plus the identity strings read from its device. Every read uses the
    /// READ_TIMEOUT_MS timeout, so a silent device shows up as a TimeoutException from ReadByte,
    /// which the step methods catch and turn into a false or failure result.
    /// </summary>
    internal class SerialPortConnection : ISerialPortConnection
    {
        // The PPP Server IP to be connected (local host)
        private const string SERVICE_IP = "127.0.0.1";

        // The PPP Server IP port to be connected
        private const int SERVICE_PORT = 7;

        // Read timeout with Device
        private const int READ_TIMEOUT_MS = 500;

        // Number of loops in synch
        private const int MAX_SYNCH_LENGTH = 2000;

        // Separator of the discovery answer fields
        private const string DISCOVERY_PROTOCOL_SEPARATOR = ";";

        // Sequence of Bytes to Enter Host Mode
        private byte[] writeEnterSequence = { 0x1B, 0x5B, 0x43 };

        // Expected Bytes to Enter Host Mode
        private byte[] expectedEnterSequence = { 0x1B, 0x48, 0x0D, 0x0A };

        // Sequence of Bytes to Exit Host Mode
        private byte[] writeExitSequence = { 0x1B, 0x5B, 0x41 };

        // Expected Bytes to Exit Host Mode
        private byte[] expectedExitSequence = { 0x1B, 0x5B, 0x58 };

        // Sequence of Bytes to Enter PPP mode
        private byte[] writeEnterPPPSequence = { 0x1B, 0x5B, 0x50 };

        // Expected Bytes to Enter PPP mode
        private byte[] expectedEnterPPPSequence = { 0x1B, 0x70, 0x0D, 0x0A };

        // Sequence of Bytes to Start PPP mode
        private byte[] writeStartPPPSequence = { 0x53, 0x54, 0x41, 0x52, 0x54, 0x5F, 0x50, 0x50, 0x50, 0x0d };

        // Protocol for baudrate change; Device output baudrate get
        private byte[] writeGetBaudRatesSequence = { 0x47, 0x45, 0x54, 0x5f, 0x62, 0x72, 0x0a };

        /// <summary>
        /// Written by writeGetDiscoveryFindRes; the device's reply after the acknowledgement bytes
        /// is read up to a line feed and parsed as semicolon-separated fields.
        /// </summary>
        private byte[] writeGetDiscoveryFindResSequence = { 0x47, 0x45, 0x54, 0x5f, 0x44, 0x49, 0x53, 0x43, 0x4F, 0x56, 0x45, 0x52, 0x59, 0x5F, 0x46, 0x49, 0x4E, 0x44, 0x5F, 0x52, 0x45, 0x53, 0x0a };

        // Protocol for baudrate change
        private byte[] writeMaxBaudRateSequence_921600 = { 0x53, 0x45, 0x54, 0x5f, 0x62, 0x72, 0x20, 0x39, 0x32, 0x31, 0x36, 0x30, 0x30, 0x0a };
        private byte[] writeMaxBaudRateSequence_460800 = { 0x53, 0x45, 0x54, 0x5f, 0x62, 0x72, 0x20, 0x34, 0x36, 0x30, 0x38, 0x30, 0x30, 0x0a };
        private byte[] writeMaxBaudRateSequence_230400 = { 0x53, 0x45, 0x54, 0x5f, 0x62, 0x72, 0x20, 0x32, 0x33, 0x30, 0x34, 0x30, 0x30, 0x0a };
        private byte[] writeMaxBaudRateSequence_115200 = { 0x53, 0x45, 0x54, 0x5f, 0x62, 0x72, 0x20, 0x31, 0x31, 0x35, 0x32, 0x30, 0x30, 0x0a };
        private byte[] writeMaxBaudRateSequence_76800 = { 0x53, 0x45, 0x54, 0x5f, 0x62, 0x72, 0x20, 0x37, 0x36, 0x38, 0x30, 0x30, 0x0a };
        private byte[] writeMaxBaudRateSequence_57600 = { 0x53, 0x45, 0x54, 0x5f, 0x62, 0x72, 0x20, 0x35, 0x37, 0x36, 0x30, 0x30, 0x0a };
        private byte[] writeMaxBaudRateSequence_38400 = { 0x53, 0x45, 0x54, 0x5f, 0x62, 0x72, 0x20, 0x33, 0x38, 0x34, 0x30, 0x30, 0x0a };
        private byte[] writeMaxBaudRateSequence_19200 = { 0x53, 0x45, 0x54, 0x5f, 0x62, 0x72, 0x20, 0x31, 0x39, 0x32, 0x30, 0x30, 0x0a };
        private byte[] writeMaxBaudRateSequence_9600 = { 0x53, 0x45, 0x54, 0x5f, 0x62, 0x72, 0x20, 0x39, 0x36, 0x30, 0x30, 0x0a };
        private byte[] writeMaxBaudRateSequence_4800 = { 0x53, 0x45, 0x54, 0x5f, 0x62, 0x72, 0x20, 0x34, 0x38, 0x30, 0x30, 0x0a };
        private byte[] writeMaxBaudRateSequence_2400 = { 0x53, 0x45, 0x54, 0x5f, 0x62, 0x72, 0x20, 0x32, 0x34, 0x30, 0x30, 0x0a };
        private byte[] writeMaxBaudRateSequence_1200 = { 0x53, 0x45, 0x54, 0x5f, 0x62, 0x72, 0x20, 0x31, 0x32, 0x30, 0x30, 0x0a };
        private byte[] writeMaxBaudRateSequence_600 = { 0x53, 0x45, 0x54, 0x5f, 0x62, 0x72, 0x20, 0x36, 0x30, 0x30, 0x0a };
        private byte[] writeMaxBaudRateSequence_300 = { 0x53, 0x45, 0x54, 0x5f, 0x62, 0x72, 0x20, 0x33, 0x30, 0x30, 0x0a };

        // Baudrate change handshake Expected ACK/NACK
        private byte[] expectedACKSequence = { 0x41, 0x43, 0x4B, 0x0a }; // "ACK<LF>"
        private byte[] expectedNACKSequence = { 0x4E, 0x41, 0x43, 0x4B, 0x0a }; // "NACK<LF>"

        // Supported baudrates
        private int[] BaudRates = { 921600, 460800, 230400, 115200, 76800, 57600, 38400, 19200, 9600, 4800, 2400, 1200 };

        // Supported databits
        private int[] DataBits = { 8, 7, 6, 5 };

        // Variable to store the serial port
        private SerialPort _serialPort;

        // Variable to handle the connection status with the serial port
        private bool _isStarted;

        // Variable to store the diagnostics
        private Diagnostics _diagnostics;

        // Variable to store the languagesManager
        private LanguagesManager _languagesManager;

        // Variable to store the domainObjectsManagerFactory
        private IDomainObjectsManagerFactory _domainObjectsManagerFactory;

        // serial port connection mutex (to handle the serial port)
        private System.Threading.Mutex _mutex;

        private bool _isFocusLineNeeded;

        private int _focusLine;

        /// <summary>
        /// Upper bound passed to baudRateHandshake on each connect; the constructor starts it at
        /// 921600.
        /// </summary>
        private SerialBaudRate _maxBaudRate;

        /// <summary>
        /// Terminator of the baud-rate list and of the discovery reply; both parsers stop reading
        /// at this byte.
        /// </summary>
        private byte LF = 0x0A;

        /// <summary>
        /// Separator between numbers in the baud-rate list parsed by writeReadGetBaudRates.
        /// </summary>
        private byte COMMA = 0x2C;

        private int MAX_BAUDRATE_RESPONSE = 0x08;
        /// <summary>
        /// Caps the parse loop in writeReadGetBaudRates at one iteration per byte; after 150 bytes
        /// without a line feed the rates parsed so far are returned without an error.
        /// </summary>
        private int MAX_GET_BAUDRATE_RESPONSE_LENGTH = 150;

        /// <summary>
        /// Maps each SerialBaudRate that can be negotiated to the command bytes asking the device
        /// to switch to it; filled in the constructor and read only by writeReadSetBaudRate.
        /// </summary>
        private Dictionary<SerialBaudRate, byte[]> writeMaxBaudRateSequences;

        /// <summary>
        /// Takes an already created, unopened SerialPort and changes only its read timeout. Parity,
        /// stop bits, data bits and baud rate stay as the caller set them until
        /// isSerialDevicePresent overwrites them.
        /// </summary>
        internal SerialPortConnection(SerialPort serialPort, IDomainObjectsManagerFactory domainObjectsManagerFactory, LanguagesManager languagesManager, Diagnostics diagnostics)
        {
            _diagnostics = diagnostics;
            _languagesManager = languagesManager;
            _domainObjectsManagerFactory = domainObjectsManagerFactory;

            Port = serialPort;

            // Set Serial Port ReadTimeout 
            Port.ReadTimeout = READ_TIMEOUT_MS;

            // set the serial port status as "not started"
            this._isStarted = false;

            // set the device object as null: the initialized device is null
            this.OnlineDevice = null;

            _isFocusLineNeeded = false;
            _focusLine = 0;

            bool isNewMutex;
            // A named mutex, so every instance using this name, in this process or another,
            // serialises the IsStarted setter; it starts unowned and isNewMutex is not consulted.
            this._mutex = new System.Threading.Mutex(false, "SerialMutex", out isNewMutex);

            writeMaxBaudRateSequences = new Dictionary<SerialBaudRate, byte[]>();
            writeMaxBaudRateSequences.Add(SerialBaudRate.BaudRate_921600, writeMaxBaudRateSequence_921600);
            writeMaxBaudRateSequences.Add(SerialBaudRate.BaudRate_460800, writeMaxBaudRateSequence_460800);
            writeMaxBaudRateSequences.Add(SerialBaudRate.BaudRate_230400, writeMaxBaudRateSequence_230400);
            writeMaxBaudRateSequences.Add(SerialBaudRate.BaudRate_115200, writeMaxBaudRateSequence_115200);
            writeMaxBaudRateSequences.Add(SerialBaudRate.BaudRate_57600, writeMaxBaudRateSequence_57600);
            writeMaxBaudRateSequences.Add(SerialBaudRate.BaudRate_38400, writeMaxBaudRateSequence_38400);
            writeMaxBaudRateSequences.Add(SerialBaudRate.BaudRate_19200, writeMaxBaudRateSequence_19200);
            writeMaxBaudRateSequences.Add(SerialBaudRate.BaudRate_9600, writeMaxBaudRateSequence_9600);
            writeMaxBaudRateSequences.Add(SerialBaudRate.BaudRate_4800, writeMaxBaudRateSequence_4800);
            writeMaxBaudRateSequences.Add(SerialBaudRate.BaudRate_2400, writeMaxBaudRateSequence_2400);
            writeMaxBaudRateSequences.Add(SerialBaudRate.BaudRate_1200, writeMaxBaudRateSequence_1200);

            // Default MaxBaudRate set to upper scale
            MaxBaudRate = SerialBaudRate.BaudRate_921600;
        }

        private string _familyName;
        /// <summary>
        /// Set by getDiscoveryFindRes from the DeviceFamily field; null until the first discovery
        /// call, and an empty string when that call fails or the reply lacks the key.
        /// </summary>
        public string FamilyName
        {
            get
            {
                return _familyName;
            }
            set
            {
                _familyName = value;
            }
        }

        private string _modelName;
        /// <summary>
        /// Set by getDiscoveryFindRes from the DeviceModelName field, with the same null and empty
        /// rules as FamilyName.
        /// </summary>
        public string ModelName
        {
            get
            {
                return _modelName;
            }
            set
            {
                _modelName = value;
            }
        }

        private string _serialNumber;
        /// <summary>
        /// Set by getDiscoveryFindRes from the DeviceSerial field, with the same null and empty
        /// rules as FamilyName.
        /// </summary>
        public string SerialNumber
        {
            get
            {
                return _serialNumber;
            }
            set
            {
                _serialNumber = value;
            }
        }

        private string _deviceName;
        /// <summary>
        /// Set by getDiscoveryFindRes from the DeviceName field, with the same null and empty rules
        /// as FamilyName.
        /// </summary>
        public string DeviceName
        {
            get
            {
                return _deviceName;
            }
            set
            {
                _deviceName = value;
            }
        }

        /// <summary>
        /// Reading returns the outcome of the last connect or disconnect. Writing true runs the
        /// full connect sequence and writing false tears it down, both while holding the named
        /// mutex. An exception inside the locked block is logged rather than thrown to the caller.
        /// </summary>
        public bool IsStarted
        {
            get
            {
                return this._isStarted;
            }
            set
            {
                // Starts as the port's current rate and is replaced by the negotiated rate; that
                // value, not Port.BaudRate, is what the service is told to use.
                SerialBaudRate baudRateConnection = (SerialBaudRate)Port.BaudRate;

                // Blocks with no timeout until no other holder of the named mutex is inside this
                // setter.
                if (_mutex.WaitOne())
                {
                    try
                    {
                        // Each connect step runs only if the previous one succeeded. Failures
                        // after host mode was entered send the exit sequence before closing, but a
                        // host-mode failure only closes the port. On success the port is closed
                        // before serviceEnablePPP because the service opens it itself. The
                        // disconnect branch ignores service errors, then reopens the port to send
                        // the exit sequence and clears the device's back reference to this
                        // connection.
                        if (value)
                        {
                            // connect

                            // open the port for serial communication (if it was not already open)
                            if (PortOpen())
                            {
                                // enter the HOST mode:
                                // send "[", get "H", send "["
                                if (sendEnterHostModeSequence())
                                {
                                    // enter the PPP mode:
                                    // send "[P", get "p"
                                    if (sendEnterPPPSequence())
                                    {
                                        // handle the baudrate change   at first I set a high value
                                        baudRateConnection = baudRateHandshake(MaxBaudRate);

                                        // baudratehandshake worked, so we can set a PPP connection
                                        if (baudRateConnection != 0)
                                        {
                                            // send "START_PPP"
                                            if (sendStartPPPSequence())
                                            {
                                                // close the serial port
                                                PortClose();

                                                // call service to set the PPP connection (the service will open the serial port)
                                                IPAddress hostAddress = serviceEnablePPP(baudRateConnection);

                                                // check if "EnablePPP" was done correctly
                                                if (hostAddress != null)
                                                {
                                                    // connection established

                                                    // create the quip instance
                                                    IVSDevice newDevice = new IVSDevice(Common.Interfaces.Device.enumDeviceRoleReduced.Standalone, null, _domainObjectsManagerFactory, _diagnostics, _languagesManager);

                                                    // set the address returned by the service
                                                    newDevice.StandaloneAddress = hostAddress;

                                                    // bind the device to this serial port connection
                                                    newDevice.AsSerialPortConnection = this;

                                                    // update the device object value with the new quip instance
                                                    this.OnlineDevice = newDevice;

                                                    // update the isStarted flag
                                                    _isStarted = true;
                                                }
                                                else
                                                {
                                                    // if it there is a communication error, the method disableppp is called to force the closure of the communication
                                                    // (exceptions are yet possible, so they are handled in order to preserve the correct continuation of the callings)
                                                    try
                                                    {
                                                        // call service to unset the PPP connection (the service will handle the closing of the serial port allocate in the enableppp method)
                                                        serviceDisablePPP();
                                                    }
                                                    catch (Exception)
                                                    {

                                                    }

                                                    // After a failed enable, opening the port writes the
                                                    // exit bytes without checking any reply and empties
                                                    // the input buffer; closing it right away leaves the
                                                    // port free and the device asked to leave host mode.
                                                    PortOpen();

                                                    PortClose();

                                                    _isStarted = false;
                                                }
                                            }
                                            else
                                            {
                                                // the start PPP was not successful

                                                // send "exit escape" sequence to exit from host mode
                                                sendExitEscapeSequence();

                                                // close the serial port
                                                PortClose();

                                                // update the isStarted flag
                                                _isStarted = false;
                                            }
                                        }
                                        else
                                        {
                                            // the baudrate handshake was not successful

                                            // send "exit escape" sequence to exit from host mode
                                            sendExitEscapeSequence();

                                            // close the serial port
                                            PortClose();

                                            // update the isStarted flag
                                            _isStarted = false;
                                        }
                                    }
                                    else
                                    {
                                        // the enter PPP was not successful

                                        // send "exit escape" sequence to exit from host mode
                                        sendExitEscapeSequence();

                                        // close the serial port
                                        PortClose();

                                        // update the isStarted flag
                                        _isStarted = false;
                                    }
                                }
                                else
                                {
                                    // the enter host mode was not successful

                                    // close the serial port
                                    PortClose();

                                    // update the isStarted flag
                                    _isStarted = false;
                                }
                            }
                            else
                            {
                                // the port was not opened

                                // update the isStarted flag
                                _isStarted = false;
                            }

                        }
                        else
                        {
                            // disconnect
                            try
                            {
                                // call service to unset the PPP connection
                                serviceDisablePPP();
                            }
                            catch (Exception)
                            {

                            }

                            // open the port for serial communication (if it was not already open)
                            if (PortOpen())
                            {
                                // send "exit escape" sequence to exit from host mode
                                sendExitEscapeSequence();

                                // close the serial port
                                PortClose();

                                // update the device connection flag
                                (this.OnlineDevice as IVSDevice).AsSerialPortConnection = null;

                                // set the connection device object to null
                                this.OnlineDevice = null;

                                // update the isStarted flag
                                _isStarted = false;
                            }
                            else
                            {
                                // the port was not opened
                                throw new Exceptions.CannotCloseTranportException();
                            }
                        }
                    }

                    catch (Exception ex)
                    {
                        // Catches any exception from either branch, including
                        // CannotCloseTranportException when the port cannot be reopened to
                        // disconnect. The port is closed and the error is logged, while _isStarted
                        // and OnlineDevice keep their previous values.
                        PortClose();
                        _diagnostics.Logger.log(logLevels.Information, ex.ToString());
                    }
                }
                _mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Changed only by the IsStarted setter: a new IVSDevice after a successful connect and
        /// null after a disconnect; the constructor starts it null.
        /// </summary>
        public IIVSDevice OnlineDevice { get; private set; }

        /// <summary>
        /// The port given to the constructor; methods here open and close it for each exchange, and
        /// after a successful connect it is left closed.
        /// </summary>
        public SerialPort Port { get; private set; }

        public bool IsFocusLineNeeded
        {
            get { return _isFocusLineNeeded; }
            set { _isFocusLineNeeded = value; }
        }

        public int FocusLine
        {
            get { return _focusLine; }
            set { _focusLine = value; }
        }

        /// <summary>
        /// Limits the negotiated rate: baudRateHandshake picks the fastest device rate not above
        /// this value. A change affects only later connects.
        /// </summary>
        public SerialBaudRate MaxBaudRate
        {
            get { return _maxBaudRate; }
            set { _maxBaudRate = value; }
        }

        /// <summary>
        /// Sends the ASCII command with the port name and decimal rate, for example EnablePPP COM3
        /// 115200, then reads one status byte. A status of 0 is followed by four bytes that become
        /// the IPv4 address returned. Any other status yields null, including -1 when the service
        /// closes the stream first.
        /// </summary>
        private IPAddress serviceEnablePPP(SerialBaudRate baudrate)
        {
            _diagnostics.Logger.log(logLevels.Information, "Connecting to COM {0} with baudrate {1}", Port.PortName, (int)baudrate);

            TcpClient client = new TcpClient(AddressFamily.InterNetwork);

            if (!client.Connected)
            {
                client.Connect(SERVICE_IP, SERVICE_PORT);
            }

            NetworkStream networkStream = client.GetStream();
            ASCIIEncoding asen = new ASCIIEncoding();
            byte[] writeBuffer = asen.GetBytes("EnablePPP " + Port.PortName + " " + (int)baudrate);

            networkStream.Write(writeBuffer, 0, writeBuffer.Length);

            int ret = networkStream.ReadByte();

            if (ret != 0)
            {
                return null;
            }
            else
            {
                // The four address bytes are used in the order received and become
                // StandaloneAddress of the new device.
                byte[] readBuffer = new byte[4];
                networkStream.Read(readBuffer, 0, 4);
                client.Close();
                _diagnostics.Logger.log(logLevels.Information, "Connected to COM {0} with baudrate {1}", Port.PortName, (int)baudrate);
                return new IPAddress(readBuffer);
            }
        }

        /// <summary>
        /// Sends the disable command with only the port name. A nonzero status byte, or -1 at end
        /// of stream, throws CannotCloseTranportException, and every caller here catches that.
        /// </summary>
        private void serviceDisablePPP()
        {
            _diagnostics.Logger.log(logLevels.Information, "Disconnecting from COM {0} with baudrate {1}", Port.PortName, Port.BaudRate);

            TcpClient client = new TcpClient(AddressFamily.InterNetwork);

            if (!client.Connected)
            {
                client.Connect(SERVICE_IP, SERVICE_PORT);
            }

            NetworkStream networkStream = client.GetStream();
            ASCIIEncoding asen = new ASCIIEncoding();
            byte[] writeBuffer = asen.GetBytes("DisablePPP" + " " + Port.PortName);

            networkStream.Write(writeBuffer, 0, writeBuffer.Length);

            int ret = networkStream.ReadByte();

            if (ret != 0)
            {
                throw new Exceptions.CannotCloseTranportException();
            }

            client.Close();

            _diagnostics.Logger.log(logLevels.Information, "Disconnected from COM {0} with baudrate {1}", Port.PortName, Port.BaudRate);
        }

        /// <summary>
        /// Sends the status query and reads one byte. Any nonzero byte throws, so a normal return
        /// is always 0.
        /// </summary>
        private int serviceGetStatus()
        {
            _diagnostics.Logger.log(logLevels.Information, "Get Service Status");

            TcpClient client = new TcpClient(AddressFamily.InterNetwork);

            if (!client.Connected)
            {
                client.Connect(SERVICE_IP, SERVICE_PORT);
            }

            NetworkStream networkStream = client.GetStream();
            ASCIIEncoding asen = new ASCIIEncoding();
            byte[] writeBuffer = asen.GetBytes("GetStatus");

            networkStream.Write(writeBuffer, 0, writeBuffer.Length);

            int ret = networkStream.ReadByte();

            if (ret != 0)
            {
                throw new Exceptions.CannotCloseTranportException();
            }

            client.Close();

            _diagnostics.Logger.log(logLevels.Information, "Get Service Status = {0} ", ret);

            return ret;
        }

        /// <summary>
        /// Discards both buffers and closes the port, pausing 300 ms after each stage. A failure
        /// while discarding is ignored so that Close is still attempted. The return value reflects
        /// only whether Close threw.
        /// </summary>
        private bool PortClose()
        {
            try
            {
                Port.DiscardInBuffer();

                Port.DiscardOutBuffer();

                // wait for no reading errors
                System.Threading.Thread.Sleep(300);
            }
            catch (Exception)
            {
            }

            try
            {
                Port.Close();

                // wait for no reading errors
                System.Threading.Thread.Sleep(300);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Opens the port, writes writeExitSequence without waiting for an answer, and drops
        /// whatever is buffered, so stale bytes cannot disturb the next handshake. Only a failure
        /// of Open returns false, and that includes a port that is already open, because
        /// SerialPort.Open throws in that case. Errors in the two priming steps are ignored.
        /// </summary>
        private bool PortOpen()
        {
            try
            {
                Port.Open();
            }
            catch (Exception ex)
            {
                _diagnostics.Logger.log(logLevels.Information, "Cannot open Serial Port (" + Port.PortName + ") : " + ex.ToString());
                return false;
            }

            try
            {
                writeRead(writeExitSequence, null, true);
            }
            catch (Exception) { }

            try
            {
                Port.DiscardInBuffer();
            }
            catch (Exception) { }

            return true;
        }

        /// <summary>
        /// Uses writeRead's scanning mode, so bytes arriving before the expected reply are skipped.
        /// A timeout or no match within MAX_SYNCH_LENGTH attempts is logged with the port settings
        /// and returned as false.
        /// </summary>
        private bool sendEnterHostModeSequence()
        {
            // send "[" until you get "H"
            // send "["

            try
            {
                writeRead(writeEnterSequence, expectedEnterSequence, true);
            }
            catch (Exception ex)
            {
                _diagnostics.Logger.log(logLevels.Information, "Cannot enter host mode: " + ex.ToString());
                _diagnostics.Logger.log(logLevels.Information, "Serial port communication failed (BaudRate:{0},Parity:{1},DataBits:{2},StopBits:{3}) ", Port.BaudRate, Port.Parity, Port.DataBits, Port.StopBits);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the rate to use, or 0 on any failure. If the port already runs at the maximum,
        /// it returns at once without asking the device. Otherwise it reads the device's rates,
        /// which arrive largest first, and takes the first one not above the maximum. Example: the
        /// device reports 115200, 57600 and 9600; a maximum of 921600 selects 115200, and a maximum
        /// of 38400 selects 9600. An empty list, or no rate low enough, leaves 0.
        /// </summary>
        private SerialBaudRate baudRateHandshake(SerialBaudRate maxbaudrate)
        {
            SerialBaudRate selectedBaudRate = 0;
            List<SerialBaudRate> deviceBaudRates = null;

            if (Port.BaudRate == (int)maxbaudrate)
            {
                // Serial Port already at suitable Baudrate
                return maxbaudrate;
            }

            // Get device supported BaudRates

            try
            {
                deviceBaudRates = writeReadGetBaudRates();

                if (deviceBaudRates == null)
                {
                    _diagnostics.Logger.log(logLevels.Information, "Cannot get Device Serial Port BaudRates (" + Port.PortName + ")");
                    return selectedBaudRate;
                }
            }
            catch (Exception ex)
            {
                _diagnostics.Logger.log(logLevels.Information, "Cannot get Device Serial Port BaudRates (" + Port.PortName + ") : " + ex.ToString());
                return selectedBaudRate;
            }

            foreach (SerialBaudRate testbaudrate in deviceBaudRates)
            {
                if ((int)testbaudrate <= (int)maxbaudrate)
                {
                    selectedBaudRate = testbaudrate;
                    break;
                }
            }

            // If the chosen rate equals the port's current rate, no command is sent because both
            // sides already use it. Port.BaudRate itself is not changed here; the negotiated rate
            // reaches the link only through serviceEnablePPP.
            if ((selectedBaudRate != 0) && ((int)selectedBaudRate != Port.BaudRate))
            {
                try
                {
                    writeReadSetBaudRate(selectedBaudRate);

                    _diagnostics.Logger.log(logLevels.Information, "Set Device Serial PORT BAUDRATE (" + Port.PortName + ") : " + ((SerialBaudRate)selectedBaudRate));
                }
                catch (Exception ex)
                {
                    _diagnostics.Logger.log(logLevels.Information, "Cannot set Device Serial Port BaudRate (" + Port.PortName + ") : " + ex.ToString());
                    return 0;
                }
            }

            return selectedBaudRate;
        }

        /// <summary>
        /// Writes the command for the rate, then requires the four reply bytes to equal
        /// expectedACKSequence exactly, throwing on the first differing byte or on a read timeout.
        /// A rate with no entry in writeMaxBaudRateSequences leaves the sequence null, and Write
        /// then throws.
        /// </summary>
        private bool writeReadSetBaudRate(SerialBaudRate baudrate)
        {
            byte[] writeMaxBaudRateSequence;

            writeMaxBaudRateSequences.TryGetValue(baudrate, out writeMaxBaudRateSequence);

            Port.Write(writeMaxBaudRateSequence, 0,
                       writeMaxBaudRateSequence.Length);

            byte[] result = new byte[expectedACKSequence.Length];

            for (int index = 0;
                 index < expectedACKSequence.Length;
                 index++)
            {
                result[index] = (byte)Port.ReadByte();

                if (result[index] != expectedACKSequence[index])
                {
                    throw new InvalidOperationException("Unexpected answer from the device");
                }
            }
            return true;
        }

        /// <summary>
        /// Sends the query and requires the same first three bytes as expectedACKSequence; the next
        /// byte starts the list. The list is decimal numbers separated by COMMA and ended by LF,
        /// and any other byte throws. A number is kept only if it equals a defined SerialBaudRate
        /// value, so unknown rates are dropped. For example, the digits of 115200, a comma, the
        /// digits of 9600 and LF give two entries.
        /// </summary>
        private List<SerialBaudRate> writeReadGetBaudRates()
        {
            byte b;
            int j = 0;
            int Bd;

            List<SerialBaudRate> deviceBaudRates = new List<SerialBaudRate>();

            Port.Write(writeGetBaudRatesSequence, 0, writeGetBaudRatesSequence.Length);

            b = (byte)Port.ReadByte();

            if (b != 0x41)
            {
                throw new InvalidOperationException("Unexpected answer from the device");
            }

            b = (byte)Port.ReadByte();

            if (b != 0x43)
            {
                throw new InvalidOperationException("Unexpected answer from the device");
            }

            b = (byte)Port.ReadByte();

            if (b != 0x4B)
            {
                throw new InvalidOperationException("Unexpected answer from the device");
            }

            Bd = 0;

            b = (byte)Port.ReadByte();

            while (j < MAX_GET_BAUDRATE_RESPONSE_LENGTH)
            {
                j++;

                if ((b == COMMA) || (b == LF))
                {
                    // Compares the parsed number with every enum value so that only rates this
                    // code can name are returned.
                    foreach (SerialBaudRate value in Enum.GetValues(typeof(SerialBaudRate)))
                    {
                        if ((int)value == Bd)
                        {
                            deviceBaudRates.Add((SerialBaudRate)Bd);
                            break;
                        }
                    }
                    Bd = 0;

                    if (b == LF)
                    {
                        break;
                    }

                    b = (byte)Port.ReadByte();
                    continue;
                }

                if ((b < 0x30) || (b > 0x39))
                {
                    throw new InvalidOperationException("Unexpected answer from the device");
                }

                // Accumulates decimal digits by their offset from 0x30: for the bytes of 9600, Bd
                // goes 9, 96, 960, 9600.
                Bd = (Bd * 10) + (b - 0x30);
                b = (byte)Port.ReadByte();
            }
            // Sort then Reverse leaves the list largest first, which baudRateHandshake relies on
            // when it takes the first rate not above its maximum.
            deviceBaudRates.Sort();
            deviceBaudRates.Reverse();
            return deviceBaudRates;
        }

        /// <summary>
        /// Sends the query and checks the three acknowledgement bytes, then stores bytes up to LF
        /// (at most 6500) and decodes them as UTF-8. The text is split on semicolons, and fields
        /// from index 3 on become key/value pairs. For example, a;b;c;DeviceName=X;DeviceSerial=Y
        /// yields keys DeviceName and DeviceSerial. answerbody is null when that parsing fails, and
        /// a reply with no LF within the buffer throws.
        /// </summary>
        private void writeGetDiscoveryFindRes(out Dictionary<string, string> answerbody)
        {
            byte b;
            int j = 0;
            answerbody = null;
            Port.Write(writeGetDiscoveryFindResSequence, 0, writeGetDiscoveryFindResSequence.Length);

            b = (byte)Port.ReadByte();

            if (b != 0x41)
            {
                throw new InvalidOperationException("Unexpected answer from the device");
            }

            b = (byte)Port.ReadByte();

            if (b != 0x43)
            {
                throw new InvalidOperationException("Unexpected answer from the device");
            }

            b = (byte)Port.ReadByte();

            if (b != 0x4B)
            {
                throw new InvalidOperationException("Unexpected answer from the device");
            }

            const int TMP_BUF_LEN = 6500;
            byte[] tmpbuf = new byte[TMP_BUF_LEN];
            for (; j < TMP_BUF_LEN; j++)
            {
                b = (byte)Port.ReadByte();

                if (b == LF)
                {
                    string s = Encoding.UTF8.GetString(tmpbuf, 0, j);
                    string[] datasplit = s.Split(";".ToCharArray());
                    answerbody = getDictionary(datasplit, 3);
                    return;
                }
                tmpbuf[j] = b;
            }
            throw new InvalidOperationException("Discovery answer from the device is too long");
        }

        /// <summary>
        /// Splits each field from startingIndex on '=' and uses the first two parts as key and
        /// value, so text after a second '=' is dropped. A field without '=', including an empty
        /// field left by a trailing semicolon, or a repeated key throws inside the loop. In that
        /// case the result is null rather than a partial dictionary.
        /// </summary>
        private Dictionary<string, string> getDictionary(string[] dataToScan, int startingIndex)
        {
            try
            {
                Dictionary<string, string> returnValue = new Dictionary<string, string>();

                for (int i = startingIndex; i < dataToScan.Length; i++)
                {
                    var keyValue = dataToScan[i].Split(new char[] { '=' });
                    returnValue.Add(keyValue[0], keyValue[1]);
                }

                return returnValue;
            }
            catch (Exception ex)
            {
                ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Checks if there is a Serial Device attached to the serial port
        /// </summary>
        /// <returns>the result of the presence check of the Device attached to the serial port</returns>
        private CheckDevicePresenceEnum CheckDevicePresence()
        {
            // Records whether the PPP-mode reply matched. The exit exchange must still succeed
            // afterwards, or the result is Failure even though the device answered.
            bool found = false;

            // Open failures are classified by exception type. Access denied is treated as the port
            // being held elsewhere, so the service is asked to release it and the open is retried.
            // An IOException maps to UnsupportedBaudrate, and any other exception is Failure.
            try
            {
                Port.Open();
            }
            catch (System.UnauthorizedAccessException)
            {
                try
                {
                    // If the service cannot release the port, the result is AlreadyOpened, which
                    // isSerialDevicePresent passes straight back to its caller.
                    serviceDisablePPP();
                }
                catch (Exception ex1)
                {
                    _diagnostics.Logger.log(logLevels.Information, "Cannot open Serial Port - serviceDisablePPP (" + Port.PortName + ") : " + ex1.ToString());
                    return CheckDevicePresenceEnum.AlreadyOpened;
                }

                try
                {
                    Port.Open();
                }
                catch (Exception ex2)
                {
                    _diagnostics.Logger.log(logLevels.Information, "Cannot open Serial Port (" + Port.PortName + ") : " + ex2.ToString());
                    return CheckDevicePresenceEnum.Failure;
                }
            }
            catch (System.IO.IOException)
            {
                return CheckDevicePresenceEnum.UnsupportedBaudrate;
            }
            catch (Exception ex)
            {
                _diagnostics.Logger.log(logLevels.Information, "Cannot open Serial Port (" + Port.PortName + ") : " + ex.ToString());
                return CheckDevicePresenceEnum.Failure;
            }

            try
            {
                // Same priming as PortOpen: the exit bytes are written unchecked and the input
                // buffer cleared before the host-mode handshake.
                writeRead(writeExitSequence, null, true);
            }
            catch (Exception) { }

            try
            {
                Port.DiscardInBuffer();
            }
            catch (Exception) { }

            try
            {
                // No host-mode reply within the scan or the timeout counts as NotFound rather than
                // Failure, so isSerialDevicePresent goes on to the next baud rate.
                writeRead(writeEnterSequence, expectedEnterSequence, true);
            }
            catch (Exception ex)
            {
                _diagnostics.Logger.log(logLevels.Information, "Cannot enter host mode " + Port.PortName + " (Baudrate = " + Port.BaudRate + " Parity = " + Port.Parity + " StopBits = " + Port.StopBits + " DataBits = " + Port.DataBits + "): " + ex.ToString());

                PortClose();

                _diagnostics.Logger.log(logLevels.Information, "DOPO PORT CLOSE ");

                // NOT FOUND (La porta seriale è aperta ma non c'è un dispositivo)
                return CheckDevicePresenceEnum.NotFound;
            }

            try
            {
                // Matched strictly: the reply must be the very next bytes. A failure is only
                // logged, and the exit exchange below still runs.
                writeRead(writeEnterPPPSequence, expectedEnterPPPSequence);

                // Found (La porta seriale è aperta e c'è un dispositivo)
                found = true;
            }
            catch (Exception ex)
            {
                _diagnostics.Logger.log(logLevels.Information, "Cannot enter PPP mode: " + Port.PortName + " (Baudrate = " + Port.BaudRate + " Parity = " + Port.Parity + " StopBits = " + Port.StopBits + " DataBits = " + Port.DataBits + "): " + ex.ToString());
            }

            try
            {
                // The exit reply is also matched strictly; a failure here returns Failure, which
                // stops isSerialDevicePresent from trying further rates.
                writeRead(writeExitSequence, expectedExitSequence);
            }
            catch (Exception ex)
            {
                _diagnostics.Logger.log(logLevels.Information, "Cannot exit host mode: " + ex.ToString());

                PortClose();

                // FAILURE
                return CheckDevicePresenceEnum.Failure;
            }

            PortClose();

            if (!found)
            {
                // NOT FOUND (La porta seriale è aperta ma non c'è un dispositivo)
                return CheckDevicePresenceEnum.NotFound;
            }

            // FOUND  (La porta seriale è aperta e c'è un dispositivo)
            return CheckDevicePresenceEnum.Found;
        }

        /// <summary>
        /// Probes first with the port's current settings when alreadyfounddevice is true. Then,
        /// when tryallvalues is true, it applies the given parity, stop bits and data bits and
        /// probes each baud rate in list order. Found, Failure and AlreadyOpened end the search at
        /// once, while NotFound and UnsupportedBaudrate move on. NotFound is returned when nothing
        /// ends the search, and the port keeps the last settings tried.
        /// </summary>
        public CheckDevicePresenceEnum isSerialDevicePresent(bool alreadyfounddevice, bool tryallvalues,
            SerialParity parity, SerialStopBits stopbits, SerialDataBits databits, List<SerialBaudRate> baudrates)
        {
            if (baudrates == null)
            {
                baudrates = new List<SerialBaudRate>();
            }

            // A null or empty list becomes a single 115200 entry; when the caller passed an empty
            // list, that same list object gains the entry.
            if (baudrates.Count == 0)
            {
                baudrates.Add(SerialBaudRate.BaudRate_115200);
            }

            CheckDevicePresenceEnum returnValue;

            if (alreadyfounddevice)
            {
                returnValue = CheckDevicePresence();

                if ((returnValue == CheckDevicePresenceEnum.Failure) ||
                    (returnValue == CheckDevicePresenceEnum.Found) ||
                    (returnValue == CheckDevicePresenceEnum.AlreadyOpened))
                {
                    return returnValue;
                }
            }

            if (tryallvalues)
            {
                // The Serial* values are cast directly to Parity, StopBits and an int bit count,
                // so their numeric values must match those types.
                Port.Parity = (Parity)parity;

                Port.StopBits = (StopBits)stopbits;

                Port.DataBits = (int)databits;

                foreach (SerialBaudRate baudrate in baudrates)
                {
                    int baudrateint = (int)baudrate;

                    Port.BaudRate = baudrateint;

                    returnValue = CheckDevicePresence();

                    if ((returnValue == CheckDevicePresenceEnum.Failure) ||
                        (returnValue == CheckDevicePresenceEnum.Found) ||
                        (returnValue == CheckDevicePresenceEnum.AlreadyOpened))
                    {
                        return returnValue;
                    }
                }
            }

            return CheckDevicePresenceEnum.NotFound;
        }

        /// <summary>
        /// Matches the PPP-mode reply strictly, unlike the scanning used for host mode; any
        /// mismatch or timeout is logged and returns false.
        /// </summary>
        private bool sendEnterPPPSequence()
        {
            // send "[P" 
            // get "p"

            try
            {
                writeRead(writeEnterPPPSequence, expectedEnterPPPSequence);
            }
            catch (Exception ex)
            {
                _diagnostics.Logger.log(logLevels.Information, "Cannot enter PPP mode: " + ex.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the start command and reads nothing back, so false comes only from an exception
        /// thrown by Write.
        /// </summary>
        private bool sendStartPPPSequence()
        {
            // send "START_PPP"

            try
            {
                writeRead(writeStartPPPSequence, null);
            }
            catch (Exception ex)
            {
                _diagnostics.Logger.log(logLevels.Information, "Cannot start PPP mode: " + ex.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the bytes, then checks the reply one of two ways; a null expectedAnswer means
        /// write only in both modes. Without synch, it reads exactly expectedAnswer.Length bytes
        /// and throws on the first mismatch. With synch, it scans for a byte equal to the first
        /// expected byte and then reads the rest. A read timeout throws TimeoutException in either
        /// mode.
        /// </summary>
        private void writeRead(byte[] writeByteArray, byte[] expectedAnswer, bool synch = false)
        {
            bool ok = false;
            bool saveData = false;

            Port.Write(writeByteArray, 0, writeByteArray.Length);

            if (synch)
            {
                if (expectedAnswer != null)
                {
                    byte[] result = new byte[expectedAnswer.Length];

                    // The attempt count bounds the scan only while bytes keep arriving; silence
                    // ends it earlier with a TimeoutException from ReadByte.
                    for (var j = 0; j < MAX_SYNCH_LENGTH; j++)
                    {
                        ok = false;

                        // saveData means result[0] already holds a start byte carried over from
                        // the previous attempt, so no byte is read for it.
                        if (!saveData)
                        {
                            result[0] = (byte)Port.ReadByte();
                        }

                        if (result[0] == expectedAnswer[0])
                        {
                            ok = true;

                            saveData = false;

                            for (var i = 1; i < expectedAnswer.Length; i++)
                            {
                                result[i] = (byte)Port.ReadByte();

                                if (result[i] != expectedAnswer[i])
                                {
                                    ok = false;

                                    // A mismatching byte that equals the first expected byte
                                    // becomes the start of the next attempt. Example: expected E0
                                    // E1 E2 and input Z E0 E0 E1 E2. Attempt one drops Z. Attempt
                                    // two sees E0 where E1 was due and carries it over. Attempt
                                    // three reuses it, reads E1 E2, and sets ok.
                                    if (result[i] != expectedAnswer[0])
                                    {
                                        break;
                                    }

                                    result[0] = expectedAnswer[0];
                                    saveData = true;
                                    break;
                                }
                            }
                        }
                        if (ok)
                        {
                            break;
                        }
                    }

                    if (!ok)
                    {
                        throw new InvalidOperationException("Unexpected answer from the device");
                    }
                }
            }
            else
            {
                if (expectedAnswer != null)
                {
                    byte[] result = new byte[expectedAnswer.Length];

                    for (var i = 0; i < expectedAnswer.Length; i++)
                    {
                        result[i] = (byte)Port.ReadByte();

                        if (result[i] != expectedAnswer[i])
                        {
                            throw new InvalidOperationException("Unexpected answer from the device");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the exit bytes and by default matches the reply strictly. A missing or wrong
        /// reply costs a log entry and up to one read timeout, and the false result is not acted on
        /// by the callers here.
        /// </summary>
        private bool sendExitEscapeSequence(bool synch = false)
        {
            // send "[X" 

            try
            {
                writeRead(writeExitSequence, expectedExitSequence, synch);
            }
            catch (Exception ex)
            {
                _diagnostics.Logger.log(logLevels.Information, "Cannot exit host mode: " + ex.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clears the four identity properties, then opens the port and runs host mode, PPP mode
        /// and the discovery query. It copies each of DeviceModelName, DeviceFamily, DeviceName and
        /// DeviceSerial that the reply contains. Missing keys or an unparseable reply leave the
        /// properties empty but still return true. A failure to open, to enter either mode, or any
        /// exception from the query returns false. Unlike IsStarted, this does not take the named
        /// mutex.
        /// </summary>
        public bool getDiscoveryFindRes()
        {
            this.ModelName = string.Empty;
            this.FamilyName = string.Empty;
            this.DeviceName = string.Empty;
            this.SerialNumber = string.Empty;

            if (PortOpen())
            {
                if (sendEnterHostModeSequence())
                {
                    if (sendEnterPPPSequence())
                    {
                        try
                        {
                            Dictionary<string, string> devicePppData;
                            string value = null;

                            writeGetDiscoveryFindRes(out devicePppData);

                            // A null dictionary means getDictionary could not parse the fields;
                            // the properties then stay empty.
                            if (!(devicePppData is null))
                            {
                                devicePppData.TryGetValue("DeviceModelName", out value);

                                if (!(value is null))
                                {
                                    this.ModelName = value;
                                }

                                devicePppData.TryGetValue("DeviceFamily", out value);

                                if (!(value is null))
                                {
                                    this.FamilyName = value;
                                }

                                devicePppData.TryGetValue("DeviceName", out value);

                                if (!(value is null))
                                {
                                    this.DeviceName = value;
                                }

                                devicePppData.TryGetValue("DeviceSerial", out value);

                                if (!(value is null))
                                {
                                    this.SerialNumber = value;
                                }
                            }

                        }
                        catch (Exception)
                        {
                            // send "exit escape" sequence to exit from host mode
                            sendExitEscapeSequence();

                            // close the serial port
                            PortClose();

                            return false;
                        }
                    }
                    else
                    {
                        // the enter PPP mode was not successful

                        // send "exit escape" sequence to exit from host mode
                        sendExitEscapeSequence();

                        // close the serial port
                        PortClose();

                        return false;
                    }


                }
                else
                {
                    // the enter host mode was not successful

                    // close the serial port
                    PortClose();

                    return false;
                }
            }
            else
            {
                return false;
            }


            // Reached only after the query completed; leaving host mode and closing the port lets
            // later connects and probes start from a closed port.
            sendExitEscapeSequence();

            PortClose();

            return true;
        }
    }
}
