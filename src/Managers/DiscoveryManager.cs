/*
 * Finds and reconfigures network devices by broadcasting semicolon-separated text requests over
 * UDP and collecting their replies. Each session opens one UdpClient per address on NICs that are
 * up, not PPP and IPv4, and starts an asynchronous receive on it. It then broadcasts the request,
 * sleeps for a fixed window, closes the sockets and parses what the receive callbacks collected.
 * FIND_RES answers, possibly split into numbered fragments, are reassembled into key/value
 * dictionaries and turned into IVSDevice objects, with slaves linked to their masters before
 * OnlineDeviceModelsListUpdated receives the top-level list, while CONFIG_RES answers complete a
 * pending ChangeDeviceIP call. Public calls serialize on a lock on the instance, and an optional
 * polling thread repeats find sessions until stopThread signals it through Monitor.Wait and
 * PulseAll.
 */
#region Using Directives

using ApplicationDiagnostics;
using BaseInterfaces.Enums;
using Common.Interfaces;
using Common.Interfaces.Device;
using DomainObjects.Devices;
using Managers.Devices;
using Managers.Exceptions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;

#endregion //Using Directives

namespace Managers
{
    /// <summary>
    /// Interacts with the devices in the local network in order to find and configure them.
    /// </summary>
    public sealed class DiscoveryManager : IDisposable
    {
        #region Nested Class CallbackInformation

        /// <summary>
        /// Support class for storing temporary async callback information
        /// </summary>
        private class CallbackInformation
        {
            /// <summary>
            /// Gets or sets a Discovery Client
            /// </summary>
            public DiscoveryClient Client { get; set; }
        }

        #endregion //Nested Class CallbackInformation

        #region Nested Class DiscoveryClient

        /// <summary>
        /// Support class to manage the discovery answers
        /// </summary>
        private class DiscoveryClient
        {
            /// <summary>
            /// Costructor
            /// </summary>
            public DiscoveryClient()
            {
                // The list starts empty so receiveCallback can scan and insert without a null
                // check; it fills during the session's wait and is read by processAnswers once the
                // sockets are closed.
                this.AnswersList = new List<DiscoveryAnswer>();
            }
            /// <summary>
            /// Gets or sets the local endpoint
            /// </summary>
            public IPEndPoint LocalEndPoint { get; set; }
            /// <summary>
            /// Gets or sets the UDP client
            /// </summary>
            public UdpClient UDPClient { get; set; }
            /// <summary>
            /// Gets or sets the Broadcast Ip Address
            /// </summary>
            public IPAddress Broadcast { get; set; }
            /// <summary>
            /// Gets or sets the Mask Address for this discovery client
            /// </summary>
            public IPAddress Mask { get; set; }
            /// <summary>
            /// Gets or sets the result of the discovery phase
            /// </summary>
            public List<DiscoveryAnswer> AnswersList { get; set; }
        }

        #endregion //Nested Class DiscoveryClient

        #region Nested Class DiscoveryAnswer

        /// <summary>
        /// Support class to manage the discovery answers
        /// </summary>
        private class DiscoveryAnswer
        {
            /// <summary>
            /// Costructor
            /// </summary>
            public DiscoveryAnswer()
            {
                // Stays Unknown until checkResponse sets it; processAnswers logs Unknown answers
                // through its default case and skips them.
                this.AnswerType = ProtocolAnswerType.Unknown;
                // Keyed by the 1-based sequence number of each datagram; rebuildAnswerBody looks
                // up keys 1..N, so an unfragmented answer stores its single datagram under key 1,
                // the default index from checkResponse.
                this.Fragments = new Dictionary<int, byte[]>();
            }

            /// <summary>
            /// Gets or sets if this answer is From a device in a remote range
            /// </summary>
            public bool OutOfRange { get; set; }
            /// <summary>
            /// Gets or sets the address of the device that send this answer
            /// </summary>
            public IPAddress Address { get; set; }
            /// <summary>
            /// Gets or sets the serial number of the device that send this answer
            /// </summary>
            public string SerialNumber { get; set; }
            /// <summary>
            /// Gets or sets the number of fragments
            /// </summary>
            public int NumberOfFragments { get; set; }
            /// <summary>
            /// Gets or sets the 0 based index of encoded information group in the answer
            /// </summary>
            public int BodyIndex { get; set; }
            /// <summary>
            /// Gets or sets the answer type
            /// </summary>
            public ProtocolAnswerType AnswerType { get; set; }
            /// <summary>
            /// Gets or sets the protocol answer data
            /// </summary>
            public Dictionary<int, byte[]> Fragments { get; set; }
        }

        #endregion //Nested Class DiscoveryAnswer

        #region Nested Enum ProtocolAnswerType

        /// <summary>
        /// Answer kinds recognized by checkResponse: FIND_RES maps to FindRes and CONFIG_RES to
        /// ConfigRes, while any other type is rejected before an answer is stored, so Unknown only
        /// appears as the initial value.
        /// </summary>
        private enum ProtocolAnswerType
        {
            FindRes,
            ConfigRes,
            Unknown
        }

        #endregion //Nested Enum ProtocolAnswerType

        #region Nested Enum SessionType

        private enum SessionType
        {
            Find,
            Configure
        }

        #endregion //Nested Enum SessionType

        #region Constants

        /// <summary>
        /// Every outgoing message starts with this field, and checkResponse requires it as the
        /// first separated piece of any answer it accepts.
        /// </summary>
        private const string PROTOCOL_HEADER = "SOLVEREL_DISCOVERY";
        private const string PROTOCOL_SEPARATOR = ";";

        /// <summary>
        /// Version written into every outgoing request; checkResponse accepts answers tagged either
        /// with this value or with PROTOCOL_VERSION_CURRENT.
        /// </summary>
        private const string PROTOCOL_VERSION = "v1.0";
        /// <summary>
        /// Only FIND_RES answers tagged with this version carry a "seq/total" fragment field and a
        /// serial number before the body, which moves the body from piece 3 to piece 5.
        /// </summary>
        private const string PROTOCOL_VERSION_CURRENT = "v2.0";
        /// <summary>
        /// Sent as the Version= parameter in FIND_REQ bodies, separate from the version field in
        /// the header.
        /// </summary>
        private const string PROTOCOL_VERSION_PARAMETER = "2.0";

        /// <summary>
        /// Splits the fragment field of a v2.0 FIND_RES, e.g. "2/3" gives sequence number 2 of 3
        /// fragments.
        /// </summary>
        private const string PROTOCOL_SEQ_NUMBER_SEPARATOR = "/";

        /// <summary>
        /// Positions in the semicolon-split message: header, version, answer type, then the first
        /// key=value of the body for answers that keep the default layout.
        /// </summary>
        private const int PROTOCOL_HEADER_INDEX = 0;
        private const int PROTOCOL_VERSION_INDEX = 1;
        private const int PROTOCOL_ANSWER_TYPE_INDEX = 2;
        private const int PROTOCOL_COMMAND_BODY_INDEX = 3;

        /// <summary>
        /// These are the Thread.Sleep durations inside session, held under the lock: 3.5 s for a
        /// find session and 15 s for a configuration session.
        /// </summary>
        private const int FIND_SESSION_MS = 3500;
        private const int CHANGE_IP_SESSION_MS = 15000;
        /// <summary>
        /// Local port all discovery sockets bind to and the AnswerPort advertised in requests,
        /// while requests themselves go to DEVICES_PORT on the broadcast address.
        /// </summary>
        private const int DEVICE_DISCOVERY_PORT = 4089;
        private const int DEVICES_PORT = 4088;

        /// <summary>
        /// Pause between polling cycles, taken outside the lock, so one polling cycle lasts at
        /// least 4.5 s together with FIND_SESSION_MS.
        /// </summary>
        private const int DISCOVERY_POLLING_TIME = 1000;

        /// <summary>
        /// FIND_RES answers whose ProtocolType differs from this value, or lack the key, are
        /// dropped by processFindRes.
        /// </summary>
        private const string ALLOWED_PROTOCOL_TYPE = "THRIFT";

        /// <summary>
        /// Receive buffer size in bytes applied to each UdpClient, so replies queuing up during the
        /// session wait have room before the callbacks read them.
        /// </summary>
        private const int RECEIVE_SOCKET_SIZE = 102400; 
        #endregion

        #region Private Fields

        private readonly int _localPort;
        private readonly int _devicesPort;
        /// <summary>
        /// Cleared and refilled by every openSockets call; each NIC maps to the first qualifying
        /// IPv4 address found on it, and the dictionary is exposed through ActiveNics.
        /// </summary>
        private Dictionary<NetworkInterface, UnicastIPAddressInformation> _activeNics;
        /// <summary>
        /// Non-null while ChangeDeviceIP waits for an answer; processConfigRes records the result
        /// on it, and CONFIG_RES answers arriving while it is null are logged and ignored.
        /// </summary>
        private ChangeDeviceIPActivity _pendingConfigRes;
        private Diagnostics _diagnostics;
        private ModelsManager _modelsManager;

        /// <summary>
        /// The polling thread; null means not started, which startThread, stopThread and IsStarted
        /// all rely on.
        /// </summary>
        private Thread _discoveryThread;
        /// <summary>
        /// Handshake flag: stopThread sets it true and waits, and discoveryCycle clears it and
        /// pulses the monitor just before leaving its loop.
        /// </summary>
        private bool _stopDiscovery;

        private IDomainObjectsManagerFactory _domainObjectsManagerFactory;
        private LanguagesManager _languagesManager;
        private SerialPortConnectionManager _serialPortConnectionManager;

        /// <summary>
        /// Replaced as a whole by ChangeDiscoverySettings and read again at the start of each
        /// session, so new values take effect on the next session.
        /// </summary>
        private DiscoverySettings _settings;

        #endregion Private Fields

        #region Public Methods / Events

        /// <summary>
        /// Raised at the end of every session with the top-level devices: standalone devices,
        /// masters with their slaves attached, and slaves whose master did not answer; it runs on
        /// whichever thread ran the session, including the polling thread.
        /// </summary>
        public event Action<IList<IIVSDevice>> OnlineDeviceModelsListUpdated;

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="diagnostics">A diagnostics instance</param>
        /// <param name="modelsManager">Models manager reference</param>
        internal DiscoveryManager(Diagnostics diagnostics, ModelsManager modelsManager,
                                 IDomainObjectsManagerFactory domainObjectsManagerFactory,
                                       LanguagesManager languagesManager, 
                                       DiscoverySettings discoverySettings,
                                       SerialPortConnectionManager serialPortConnectionManager)
        {
            // The constructor only stores dependencies; no socket or thread is created here, so
            // polling begins only after Start or a settings change that enables it.
            _domainObjectsManagerFactory = domainObjectsManagerFactory;
            _languagesManager = languagesManager;
            _diagnostics = diagnostics;
            _modelsManager = modelsManager;
            _activeNics = new Dictionary<NetworkInterface, UnicastIPAddressInformation>();
            _pendingConfigRes = null;
            _localPort = DEVICE_DISCOVERY_PORT;
            _devicesPort = DEVICES_PORT;
            _stopDiscovery = false;

            _settings = discoverySettings;

            _serialPortConnectionManager = serialPortConnectionManager;
        }

        /// <summary>
        /// Reconfigure based on the passed param
        /// </summary>
        public void ChangeDiscoverySettings(DiscoverySettings settings)
        {
            // This is the same monitor used by session, the polling thread and stopThread's
            // Monitor.Wait, so the call blocks while a session is sleeping.
            lock (this)
            {
                // Only a change of PollingEnabled starts or stops the thread; other fields need no
                // action because each session reads _settings afresh.
                if (settings.PollingEnabled != _settings.PollingEnabled)
                {
                    reconfigure(settings);
                }
                // Assigned after reconfigure, so if reconfigure throws, for example when a thread
                // already exists, the old settings stay in place.
                _settings = settings;
            }
        }

        public DiscoverySettings GetDiscoverySettings()
        {
            lock (this)
            {
                // Callers get a copy they can change without affecting the live settings; the as
                // cast yields null if Clone returns another type.
                return _settings.Clone() as DiscoverySettings;
            }
        }

        /// <summary>
        /// Send the find message
        /// </summary>
        public void SendDiscoveryMessage()
        {
            // Runs a complete find session synchronously, blocking the caller for at least
            // FIND_SESSION_MS, then serial discovery with false, whereas the polling thread passes
            // true.
            lock (this)
            {
                SearchSessionFind();

                if (_settings.SerialDiscoveryEnabled)
                {
                    _serialPortConnectionManager.Discovery(false);
                }
            }

        }

        /// <summary>
        /// Send a change configuration message to the device with the passed serial number.
        /// </summary>
        /// <param name="serialNumber">The device serial number</param>
        /// <param name="MAC">The device MAC</param>
        /// <param name="currentAddress">The device current address</param>
        /// <param name="useDHCP">Specify if the usage of DHCP is enabled, in such case all the other params are not used</param>
        /// <param name="newAddress">The device new address</param>
        /// <param name="newIPv4Mask">The device new IP v4 mask</param>
        /// <param name="newGatewayAddress">The device new gateway address</param>
        /// <param name="newDns1Address">The device new primary dns address</param>
        /// <param name="newDns2Address">The device new secondary dns address</param>
        public void ChangeDeviceIP(string serialNumber, string MAC, IPAddress currentAddress, bool useDHCP, IPAddress newAddress,
                                        IPAddress newIPv4Mask, IPAddress newGatewayAddress,
                                        IPAddress newDns1Address, IPAddress newDns2Address)
        {
            lock (this)
            {
                // The body is key=value pairs joined by semicolons; IPAddress values use ToString,
                // a null address concatenates as an empty value, and the bool is written as True
                // or False, e.g. "UseDhcp=True".
                string message = formatDiscoveryMessageString(PROTOCOL_VERSION, "CONFIG_REQ", "DeviceSerial=" + serialNumber
                    + ";MAC=" + MAC + ";UseDhcp=" + useDHCP + ";IP=" + newAddress + ";SubnetMask=" + newIPv4Mask
                    + ";AnswerPort=" + _localPort + ";GatewayAddress=" + newGatewayAddress + ";Dns1Address=" + newDns1Address
                    + ";Dns2Address=" + newDns2Address);

                // Set before the session so processConfigRes, called from processAnswers inside
                // session, can match the answer's DeviceSerial against this serial number.
                _pendingConfigRes = new ChangeDeviceIPActivity(serialNumber, message);

                _pendingConfigRes.Success = false;

                // Broadcasts CONFIG_REQ on every NIC and waits 15 s; answers are processed at the
                // end, so any FIND_RES received meanwhile also raises
                // OnlineDeviceModelsListUpdated.
                session(message, CHANGE_IP_SESSION_MS);

                // Success stays false when no matching CONFIG_RES arrived or its Result was not
                // ACK; the throw leaves _pendingConfigRes assigned until the next call replaces
                // it.
                if (_pendingConfigRes.Success == false)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Pending config res failure.");
                    throw new CannotChangeDeviceIPException();
                }

                // Cleared so CONFIG_RES answers seen by later polling sessions are logged and
                // ignored.
                _pendingConfigRes = null;
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            lock (this)
            {
                // PollingEnabled is tested first because IsStarted throws when polling is
                // disabled; the short-circuit keeps Dispose from reaching it in that case.
                if (_settings.PollingEnabled && IsStarted)
                {
                    // stopThread blocks until the polling thread finishes any running session and
                    // exits.
                    stopThread();
                }
            }
        }

        #endregion

        public void Start()
        {
            lock (this)
            {
                // Start and Stop are supported only with polling enabled; otherwise they throw
                // NotImplementedException.
                if (_settings.PollingEnabled == false)
                {
                    throw new NotImplementedException();
                }
                // startThread throws if a thread already exists, so a second Start without Stop
                // throws.
                startThread();
            }
        }

        public void Stop()
        {
            lock (this)
            {
                if (_settings.PollingEnabled == false)
                {
                    throw new NotImplementedException();
                }
                // stopThread throws when no thread exists, so Stop before Start throws.
                stopThread();
            }
        }
        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Reconfigure based on the passed param
        /// </summary>
        private void reconfigure(DiscoverySettings s)
        {
            // Called with the incoming settings before _settings is replaced; enabling starts a
            // thread, disabling stops one only if it is running.
            if (s.PollingEnabled)
            {
                startThread();
            }
            else
            {
                // This branch runs only when the stored settings still have polling enabled, so
                // IsStarted reads the old settings here and does not throw.
                if (IsStarted)
                {
                    stopThread();
                }
            }
        }

        /// <summary>
        /// Format a discovery string with the given params
        /// </summary>
        /// <param name="version">Specify version</param>
        /// <param name="command">Specify command</param>
        /// <param name="commandBody">Specify command body</param>
        /// <returns>The Formatted string</returns>
        private string formatDiscoveryMessageString(string version, string command, string commandBody)
        {
            // Example: version "v1.0", command "FIND_REQ" and body "AnswerPort=4089;Version=2.0"
            // produce "PROTOCOL_HEADER;v1.0;FIND_REQ;AnswerPort=4089;Version=2.0" with the header
            // constant in front.
            return PROTOCOL_HEADER + PROTOCOL_SEPARATOR + version + PROTOCOL_SEPARATOR + command + PROTOCOL_SEPARATOR + commandBody;
        }

        /// <summary>
        /// Starts the polling thread
        /// </summary>
        private void startThread()
        {
            // The lock is re-entrant, so callers that already hold it, such as Start and
            // reconfigure, can call this.
            lock (this)
            {
                if (_discoveryThread != null)
                {
                    throw new NotImplementedException();
                }

                // The thread is created without setting IsBackground, so it is a foreground thread
                // and keeps the process alive until stopThread ends it.
                _discoveryThread = new Thread(discoveryCycle);
                _discoveryThread.Start();
            }
        }

        /// <summary>
        /// Stops the polling thread
        /// </summary>
        private void stopThread()
        {
            lock (this)
            {
                if (_discoveryThread == null)
                {
                    throw new NotImplementedException();
                }

                // discoveryCycle checks this flag at the top of each iteration, under the same
                // lock.
                _stopDiscovery = true;
                // Monitor.Wait releases the lock so the polling thread can enter, see the flag,
                // clear it and PulseAll; this can take up to a whole session plus
                // DISCOVERY_POLLING_TIME, and the loop waits again on any wake-up before the flag
                // is cleared.
                while (_stopDiscovery == true)
                {
                    Monitor.Wait(this);
                }

                // By the time the flag is cleared the polling thread is leaving its lock and loop,
                // so joining while holding the lock does not wait on it.
                _discoveryThread.Join();
                // Resetting to null lets startThread create a new thread later and makes IsStarted
                // report false.
                _discoveryThread = null;
            }
        }

        /// <summary>
        /// Find all IPv4 NICs on the machine and configure them for discovery.
        /// </summary>
        private void openSockets(out Dictionary<IPAddress, DiscoveryClient> discoveryClients)
        {
            lock (this)
            {
                // Cleared here so ActiveNics always reflects the NICs found by the most recent
                // session.
                _activeNics.Clear();
                // Keyed by local IPv4 address; the ContainsKey test below skips an address already
                // seen on another NIC.
                discoveryClients = new Dictionary<IPAddress, DiscoveryClient>();

                // Enumerate each NIC
                foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    // Cycle on its unicast ip addresses
                    foreach (UnicastIPAddressInformation nicInfo in nic.GetIPProperties().UnicastAddresses)
                    {
                        // Find operational status and ipv4 nics
                        if (nic.OperationalStatus == OperationalStatus.Up
                         && nic.NetworkInterfaceType != NetworkInterfaceType.Ppp
                         && nicInfo.Address.AddressFamily == AddressFamily.InterNetwork
                         && !discoveryClients.ContainsKey(nicInfo.Address))
                        {
                            // A NIC with several IPv4 addresses keeps only the first in
                            // _activeNics but gets one socket per address.
                            if (!_activeNics.ContainsKey(nic))
                                _activeNics.Add(nic, nicInfo);

                            _diagnostics.Logger.log(logLevels.Information, "Found NIC:{0}\nStatus:{1}\nAddress:{2}",
                                new object[] { nic.Name, Enum.GetName(typeof(OperationalStatus), nic.OperationalStatus), nicInfo.Address.ToString() });

                            // Set listening endpoint
                            IPEndPoint localPoint = new IPEndPoint(nicInfo.Address, _localPort);

                            // Set listening socket
                            _diagnostics.Logger.log(logLevels.Information, "Binding on address {0}:{1}", new object[] { nicInfo.Address, _localPort });

                            DiscoveryClient discoveryClient = new DiscoveryClient();

                            discoveryClient.LocalEndPoint = localPoint;
                            // All sockets send to the single DiscoveryAddress from the settings;
                            // the NIC mask is stored only for the subnet comparison in
                            // receiveCallback.
                            discoveryClient.Broadcast = _settings.DiscoveryAddress;
                            discoveryClient.Mask = nicInfo.IPv4Mask;

                            try
                            {
                                // Binding throws, for example when the port is already in use on
                                // that address; the address then gets no client for this session,
                                // although its NIC may already be recorded in _activeNics.
                                discoveryClient.UDPClient = new UdpClient(localPoint);
                            }
                            catch (Exception ex)
                            {
                                _diagnostics.Logger.log(logLevels.Error, ex.ToString());
                                continue;
                            }
                            discoveryClient.UDPClient.Client.ReceiveBufferSize = RECEIVE_SOCKET_SIZE;
                            // EnableBroadcast must be set before sending to a broadcast address,
                            // otherwise the send fails.
                            discoveryClient.UDPClient.EnableBroadcast = true;
                            discoveryClient.UDPClient.MulticastLoopback = true;

                            // Added only after the socket was created, so every client in the map
                            // has a bound UDPClient.
                            discoveryClients.Add(nicInfo.Address, discoveryClient);
                        }
                    }
                }
            }
        }

        private void discoveryCycle()
        {
            do
            {
                lock (this)
                {
                    // Checked under the lock, so a stop request is seen only between sessions,
                    // never in the middle of one.
                    if (_stopDiscovery)
                    {
                        _stopDiscovery = false;
                        // Wakes stopThread, which waits in Monitor.Wait until this flag is false.
                        Monitor.PulseAll(this);
                        break;
                    }

                    // The session runs on this thread while holding the lock, so public calls
                    // block until it ends.
                    SearchSessionFind();
                    if (_settings.SerialDiscoveryEnabled)
                    {
                           // The polling path passes true to serial discovery, whereas
                           // SendDiscoveryMessage passes false.
                           _serialPortConnectionManager.Discovery(true);
                    }
                }

                // Sleeping outside the lock lets other callers, including stopThread, take it
                // between cycles.
                Thread.Sleep(DISCOVERY_POLLING_TIME);
            }
            while (true);
        }

        private void SearchSessionFind()
        {
            lock (this)
            {
                // Uses FIND_SESSION_MS as the wait, against CHANGE_IP_SESSION_MS for configuration
                // requests.
                session(findMessage(), FIND_SESSION_MS);
            }
        }

        /// <summary>
        /// Execute a discovery session composed of sending a message on any NIC and waiting for answers on all NICs
        /// </summary>
        /// <param name="message">The message to send</param>
        /// <param name="waitTimeMs">The maximum time to wait for remote discovery answers</param>
        private void session(string message, int waitTimeMs)
        {
            lock (this)
            {
                Dictionary<IPAddress, DiscoveryClient> discoveryClients;

                // Setup all sockets
                openSockets(out discoveryClients);

                // For each client the receive is started before the send, so replies arriving
                // right after the broadcast are already being listened for.
                foreach (DiscoveryClient dc in discoveryClients.Values)
                {
                    // Setup receiving of the replies
                    try
                    {
                        // The CallbackInformation carries the client so the callback can reach its
                        // socket, mask and answer list; a failure here is logged and the message
                        // is still sent.
                        dc.UDPClient.BeginReceive(new AsyncCallback(receiveCallback), new CallbackInformation() { Client = dc });
                    }
                    catch (Exception ex)
                    {
                        _diagnostics.Logger.log(logLevels.Error, ex.ToString());
                    }

                    // Send the request
                    sendMessageOnClient(message, dc);
                }

                // Wait to hear back from all the devices for discovery and hardware check
                Thread.Sleep(waitTimeMs);


                foreach (DiscoveryClient dc in discoveryClients.Values)
                {
                    // Closing the socket ends the outstanding BeginReceive; its EndReceive throws,
                    // the callback returns without rearming, and reception ends for this client.
                    dc.UDPClient.Close();
                }

                // Check if there is a pending connection operation
                processAnswers(discoveryClients);
            }
        }

        private string findMessage()
        {
            // Example: with port 4089 the body is "AnswerPort=4089;Version=2.0", sent under the
            // v1.0 header version.
            return formatDiscoveryMessageString(PROTOCOL_VERSION, "FIND_REQ", "AnswerPort=" + _localPort + ";" + "Version=" + PROTOCOL_VERSION_PARAMETER);
        }

        /// <summary>
        /// Sends discovery broadcast on the nic socket
        /// </summary>
        /// <param name="messageToSend">The discovery message to be sent</param>
        /// <param name="discoveryClient">The discovery client used to send</param>
        private void sendMessageOnClient(string messageToSend, DiscoveryClient discoveryClient)
        {
            try
            {
                // UTF-8 is used both to encode requests and to decode answers in checkResponse and
                // rebuildAnswerBody.
                Byte[] data = Encoding.UTF8.GetBytes(messageToSend);

                // Sent from the local discovery port to port 4088 on DiscoveryAddress; answers
                // come back to the socket bound on the local port.
                discoveryClient.UDPClient.Send(data, data.Length, discoveryClient.Broadcast.ToString(), _devicesPort);

                _diagnostics.Logger.log(logLevels.Information, "Discovery message sent on " + discoveryClient.LocalEndPoint.Address + ":" + discoveryClient.LocalEndPoint.Port);
            }
            catch (Exception ex)
            {
                _diagnostics.Logger.log(logLevels.Error, ex.ToString());
            }
        }

        private void receiveCallback(IAsyncResult result)
        {
            // AsyncState is the CallbackInformation given to BeginReceive, which identifies the
            // client that received the datagram.
            CallbackInformation ci = result.AsyncState as CallbackInformation;
            DiscoveryClient dc = ci.Client;
            UdpClient UDPClient = dc.UDPClient;

            // Placeholder that EndReceive overwrites with the sender's address and port.
            IPEndPoint receivedFromEndPoint = new IPEndPoint(IPAddress.Any, 0);

            Byte[] dataReceived = null;
            try
            {
                // EndReceive throws once the socket has been closed at the end of the session;
                // returning without rearming ends this client's receive chain.
                dataReceived = UDPClient.EndReceive(result, ref receivedFromEndPoint);
            }
            catch (Exception)
            {
                return;
            }

            _diagnostics.Logger.log(logLevels.Verbose, "Received " + dataReceived.Length + " bytes message from {0}:{1} on {2}",
                                                         receivedFromEndPoint.Address, receivedFromEndPoint.Port, dc.LocalEndPoint.Address);

            // Compares the sender and local address under the local NIC mask; a device on another
            // subnet is still recorded, only flagged OutOfRange.
            bool outOfRange = !Utilities.NetworkingUtilities.SameNetwork(dc.LocalEndPoint.Address, receivedFromEndPoint.Address, dc.Mask);
            if (outOfRange)
            {
                _diagnostics.Logger.log(logLevels.Verbose, "Local ip subnet does not match remote ip subnet.");
            }
            //Reconstruct the answer if it is fragmented

            ProtocolAnswerType type;
            string serial;
            int seqNumber;
            int numberOfFragments;
            int bodyIndex;

            // Invalid or foreign datagrams are dropped, but reception is rearmed so later valid
            // answers still arrive.
            if (!checkResponse(dataReceived, out type, out serial, out seqNumber, out numberOfFragments, out bodyIndex))
            {
                _diagnostics.Logger.log(logLevels.Error, "Cannot parse response.");
                try
                {
                    dc.UDPClient.BeginReceive(new AsyncCallback(receiveCallback), new CallbackInformation() { Client = dc });
                }
                catch (Exception)
                {}
                return;
            }

            // By default the datagram starts a new answer unless the search below matches it as a
            // further fragment.
            bool addToList = true;
            DiscoveryAnswer daToEliminate = null;

            //Only for station discovery try to recompone the fragmented datagrams
            if (numberOfFragments != 1)
            {
                //Find if is a fragmented continuing packet
                foreach (DiscoveryAnswer da in dc.AnswersList)
                {
                    // A fragment belongs to an earlier answer with the same type, sender address
                    // and serial; v1.0 answers have an empty serial but always one fragment, so
                    // they never reach this search.
                    if (da.AnswerType == type
                        && da.Address.ToString() == receivedFromEndPoint.Address.ToString()
                        && da.SerialNumber == serial)
                    {
                        try
                        {
                            // Dictionary.Add throws on a repeated sequence number; the earlier
                            // answer is then removed and, since addToList stays true, this
                            // datagram starts a new one, e.g. 1/3, 2/3, 2/3 leaves a new answer
                            // holding only fragment 2.
                            da.Fragments.Add(seqNumber, dataReceived);
                            addToList = false;
                            break;
                        }
                        catch (Exception ex)
                        {
                            _diagnostics.Logger.log(logLevels.Error, "Discovery Device: " + receivedFromEndPoint.Address.ToString() + "Exception: " + ex.ToString());
                            daToEliminate = da;
                            break;
                        }
                    }
                }
            }

            if (daToEliminate != null)
            {
                // Removed after the foreach has ended, so the list is not modified while it is
                // being enumerated.
                dc.AnswersList.Remove(daToEliminate);
                daToEliminate = null;
            }

            if (addToList)
            {
                //Add the packet to the list of recevied and process it at the end when discovery is closed
                DiscoveryAnswer newAnswer = new DiscoveryAnswer();
                newAnswer.Address = receivedFromEndPoint.Address;
                newAnswer.OutOfRange = outOfRange;
                newAnswer.AnswerType = type;
                newAnswer.SerialNumber = serial;
                newAnswer.NumberOfFragments = numberOfFragments;
                newAnswer.BodyIndex = bodyIndex;
                newAnswer.Fragments.Add(seqNumber, dataReceived);
                // Inserted at the front, so the fragment search above meets the newest answer from
                // a device first.
                dc.AnswersList.Insert(0, newAnswer);
            }

            try
            {
                // Rearms for the next datagram; a failure, such as a closed socket, is swallowed
                // and ends the chain.
                dc.UDPClient.BeginReceive(new AsyncCallback(receiveCallback), new CallbackInformation() { Client = dc });
            }
            catch (Exception)
            {}
        }

        private void rebuildAnswerBody(DiscoveryAnswer da, out Dictionary<string, string> answerbody)
        {
            StringBuilder sb = new StringBuilder();

            // Null tells processAnswers the answer is incomplete or malformed, and it is skipped.
            answerbody = null;

            // Example: NumberOfFragments 3 with fragments {1, 2} gives null, so a partly received
            // answer is dropped.
            if (da.NumberOfFragments != da.Fragments.Count)
            {
                return;
            }

            // Fragments are read in sequence order 1..N whatever their arrival order.
            for (int i = 0; i < da.Fragments.Count; i++)
            {
                byte[] packetData;

                // Keys must be exactly 1..N; a matching count with keys like {0, 1, 2} still fails
                // here.
                if (!da.Fragments.TryGetValue(i + 1, out packetData))
                {
                    return;
                }

                string data = Encoding.UTF8.GetString(packetData);

                // After BodyIndex searches j sits on the BodyIndex-th separator; e.g.
                // "H;v2.0;FIND_RES;1/2;SN;A=1;B=2" with BodyIndex 5 lands on the fifth semicolon,
                // so the substring is "A=1;B=2".
                int j = 0;
                for (int h = 0; h < da.BodyIndex; h++)
                {
                    j = data.IndexOf(PROTOCOL_SEPARATOR, j + 1);
                }

                // Fragment bodies are joined with no separator between them, so a key=value pair
                // split across two datagrams comes back together.
                sb.Append(data.Substring(j + 1));
            }

            // Each piece must be key=value, otherwise getDictionary returns null and the answer is
            // skipped.
            string[] allResponse = sb.ToString().Split(PROTOCOL_SEPARATOR.ToCharArray());
            answerbody = getDictionary(allResponse, 0);
        }

        private void processAnswers(Dictionary<IPAddress, DiscoveryClient> discoveryClients)
        {
            // allAnsweringDevices gives one instance per serial across all NICs and answers, while
            // firstLevelDevices holds what the event receives.
            var allAnsweringDevices = new Dictionary<string, IVSDevice>();
            var firstLevelDevices = new Dictionary<string, IVSDevice>();
            foreach (DiscoveryClient dc in discoveryClients.Values)
            {
                // Iterates a copy of the collected answers rather than the client's own list.
                var daList = new List<DiscoveryAnswer>(dc.AnswersList);

                foreach (DiscoveryAnswer da in daList)
                {
                    // This dictionary is replaced by the out parameter, which may be null.
                    Dictionary<string, string> answerBody = new Dictionary<string, string>();

                    //Reassemble the answer
                    rebuildAnswerBody(da, out answerBody);

                    if (answerBody != null)
                    {
                        //Process the answer body
                        switch (da.AnswerType)
                        {
                            case ProtocolAnswerType.ConfigRes:
                                processConfigRes(da, answerBody);
                                break;
                            case ProtocolAnswerType.FindRes:
                                // Answer order matters: a slave processed before its master goes
                                // to the top level and is moved under the master later, while a
                                // slave processed after finds the master already listed.
                                processFindRes(da, answerBody, firstLevelDevices, allAnsweringDevices);
                                break;
                            default:
                                _diagnostics.Logger.log(logLevels.Information, "Invalid answer.");
                                break;
                        }
                    }                    
                }
            }

            // Raised after every session, including configuration sessions, with an empty list
            // when no device answered.
            if(OnlineDeviceModelsListUpdated!=null)
                OnlineDeviceModelsListUpdated.Invoke(new List<IIVSDevice>(firstLevelDevices.Values));
        }

        private Dictionary<string, string> getDictionary(string[] dataToScan, int startingIndex)
        {
            try
            {
                var result = new Dictionary<string, string>();
                for (int i = startingIndex; i < dataToScan.Length; i++)
                {
                    // The split keeps only the first two parts, so "B=x=y" stores "x"; a piece
                    // without '=', such as an empty piece from ";;", or a repeated key throws and
                    // the whole method returns null.
                    string[] keyValue = dataToScan[i].Split('=');
                    result.Add(keyValue[0], keyValue[1]);
                }
                return result;
            }
            catch (Exception ex)
            {
                ex.ToString();
                return null;
            }
        }

        private void processFindRes(DiscoveryAnswer da, Dictionary<string, string> discoveryResponseInfo, 
                                        Dictionary<string, IVSDevice> firstLevelDevices,
                                      Dictionary<string, IVSDevice> allAnsweringDevices)
        {

            #region device type

            string value = null;
            string tmp = null;

            EnumClusterOperatingMode? mode = null;
            // A ClusterMode other than the two names, or a missing one, leaves mode null.
            discoveryResponseInfo.TryGetValue("ClusterMode", out tmp);
            if (tmp == "Multidata")
                 mode = EnumClusterOperatingMode.Multidata;
            else if (tmp == "Synchronized")
                 mode = EnumClusterOperatingMode.Synchronized;

            discoveryResponseInfo.TryGetValue("ClusterRole", out value);
            IVSDevice thisDevice = null;
            // ClusterRole decides the device kind; an unknown or missing role discards the answer.
            if (value == "StandAlone")
                thisDevice = new IVSDevice(enumDeviceRoleReduced.Standalone,mode, _domainObjectsManagerFactory,_diagnostics, _languagesManager);
            else if (value == "Slave")
                thisDevice = new IVSDevice(enumDeviceRoleReduced.Slave, mode, _domainObjectsManagerFactory, _diagnostics, _languagesManager);
            else if (value == "Master")
                thisDevice = new IVSDevice(enumDeviceRoleReduced.Master,mode,_domainObjectsManagerFactory, _diagnostics, _languagesManager);
            else
                return;

            thisDevice.OutOfLocalNetworkAddressRange = da.OutOfRange;

            IPAddress address = null;
            // Round-trips the sender address through its string form and stores the parsed copy.
            if (IPAddress.TryParse(da.Address.ToString(), out address))
            {
                thisDevice.StandaloneAddress = address;
            }
            else
            {
                return;
            }
            #endregion

            #region common info

            // From here a missing required key returns with the device added nowhere, while
            // optional keys get defaults.
            discoveryResponseInfo.TryGetValue("DeviceModelName", out value);
            if (value == null)
                return;
            thisDevice.ModelName = value;

            discoveryResponseInfo.TryGetValue("DeviceFamily", out value);
            if (value == null)
                return;
            thisDevice.FamilyName = value;

            discoveryResponseInfo.TryGetValue("DeviceName", out value);
            if (value == null)
                thisDevice.DeviceName = string.Empty;
            else
                thisDevice.DeviceName = value;

            // Any status other than Running or Configuration, including an unrecognized one,
            // becomes Error.
            discoveryResponseInfo.TryGetValue("Status", out value);
            if (value == null)
                return;
            if (value == "Running")
                thisDevice.StatusEnum = enumDeviceStatus.Running;
            else if (value == "Configuration")
                thisDevice.StatusEnum = enumDeviceStatus.Configuration;
            else
                thisDevice.StatusEnum = enumDeviceStatus.Error;

            //It could not be sent by old firmware, in such case supposes no error during start up
            discoveryResponseInfo.TryGetValue("StartUpResult", out value);
            // A missing StartUpResult means a successful start, and an unparsable value defaults
            // the same way.
            if (value == null)
                thisDevice.StartUpResult = enumStartUpResult.StartUpOk;
            else
            {
                enumStartUpResult startUpResult;
                if (!Enum.TryParse(value, out startUpResult))
                    startUpResult = enumStartUpResult.StartUpOk;

                thisDevice.StartUpResult = startUpResult;
            }

            discoveryResponseInfo.TryGetValue("SwVersion", out value);
            if (value == null)
                return;
            thisDevice.SoftwareVersion = value;

            // Boot, recovery and loader versions may stay null, whereas VL and MVL versions
            // default to empty strings.
            discoveryResponseInfo.TryGetValue("BootVersion", out value);
            thisDevice.BootVersion = value;

            discoveryResponseInfo.TryGetValue("RecoveryVersion", out value);
            thisDevice.RecoveryVersion = value;

            discoveryResponseInfo.TryGetValue("LoaderVersion", out value);
            thisDevice.LoaderVersion = value;

            discoveryResponseInfo.TryGetValue("VLVersion", out value);
            thisDevice.VLVersion = value !=null ? value : string.Empty;

            discoveryResponseInfo.TryGetValue("MVLVersion", out value);
            thisDevice.MVLVersion = value != null ? value : string.Empty;

            discoveryResponseInfo.TryGetValue("DeviceSerial", out value);
            if (value == null)
                return;
            thisDevice.SerialNumber = value;

            discoveryResponseInfo.TryGetValue("MAC", out value);
            if (value == null)
                return;
            thisDevice.PhysicalAddress = value;

            discoveryResponseInfo.TryGetValue("JobXsdVersion", out value);
            if (value == null)
                return;
            thisDevice.JobXsdVersion = value;

            discoveryResponseInfo.TryGetValue("SubnetMask", out value);
            thisDevice.SubnetMaskAddress = value ?? "255.255.255.255";

            discoveryResponseInfo.TryGetValue("UseDhcp", out value);
            // A missing UseDhcp means false, but a present and unparsable value drops the answer.
            if (value == null)
                thisDevice.DhcpFlag = bool.Parse("False");
            else
            {
                bool dhcpFlag;
                if (!bool.TryParse(value, out dhcpFlag))
                    return;
                thisDevice.DhcpFlag = dhcpFlag;
            }

            discoveryResponseInfo.TryGetValue("GatewayAddress", out value);
            if (value == null)
                thisDevice.GatewayAddress = "255.255.255.255";
            else
                thisDevice.GatewayAddress = value;

            discoveryResponseInfo.TryGetValue("Dns1Address", out value);
            if (value == null)
                thisDevice.Dns1Address = "255.255.255.255";
            else
                thisDevice.Dns1Address = value;

            discoveryResponseInfo.TryGetValue("Dns2Address", out value);
            if (value == null)
                thisDevice.Dns2Address = "255.255.255.255";
            else
                thisDevice.Dns2Address = value;

            discoveryResponseInfo.TryGetValue("ProtocolType", out value);
            // Only devices reporting ALLOWED_PROTOCOL_TYPE are kept, and a missing ProtocolType
            // also fails this comparison.
            if (value != ALLOWED_PROTOCOL_TYPE)
                return;
            thisDevice.PortType = PortTypeEnum.Thrift;

            // IsSimulator is required, and answers from simulators are dropped.
            discoveryResponseInfo.TryGetValue("IsSimulator", out value);
            if (value == null)
                return;
            bool simulator;
            if (!bool.TryParse(value, out simulator))
                return;
            if (simulator)
                return;
            #endregion

            // For a slave, NetAddress and LowLevelAddress must be present, though their values are
            // not stored here.
            if (thisDevice.IsSlave)
            {
                discoveryResponseInfo.TryGetValue("NetAddress", out value);
                if (value == null)
                    return;

                discoveryResponseInfo.TryGetValue("LowLevelAddress", out value);
                if (value == null)
                    return;

                bool foundMaster = false;
                //Found the master this slave belong and update it
                foreach (IIVSDevice currentDevice in firstLevelDevices.Values)
                {
                    // Searches only masters already listed in this session that have a slave list,
                    // whose entries were built from the master's SlaveSerial fields.
                    if ((currentDevice.IsMaster) && (currentDevice.AsMaster.ClusterSlaves != null))
                    {
                        bool foundSlave = false;
                        foreach (IIVSSlave currentSlave in currentDevice.AsMaster.ClusterSlaves)
                        {
                            string sn = currentSlave.DetectedSerialNumber;
                            // Matches the serial the master reported for the slave against the
                            // serial in the slave's own answer.
                            if (sn == thisDevice.SerialNumber)
                            {
                                (currentSlave as IVSSlave).OnlineDevice = newOrOldInstance(thisDevice,allAnsweringDevices);
                                ((currentSlave as IVSSlave).OnlineDevice as IVSDevice).AsSlave = currentSlave;
                                // The slave entry now points to the shared instance and the device
                                // back to the entry, so the slave is not listed at the top level.
                                foundSlave = true;
                                break;
                            }
                        }
                        if (foundSlave)
                        {
                            foundMaster = true;
                            break;
                        }
                    }
                }

                // With no matching master the slave is listed at the top level; a master processed
                // later can move it under itself in the loop below.
                if (!foundMaster)
                {
                    enqueueForCurrentSearchIfNotPresent(newOrOldInstance(thisDevice,allAnsweringDevices), firstLevelDevices);
                }
            }
            else if (thisDevice.IsMaster)
            {
                // A master needs NetAddress, LowLevelAddress, NetType and SlavesNumber, otherwise
                // the answer is dropped.
                discoveryResponseInfo.TryGetValue("NetAddress", out value);
                if (value == null)
                    return;

                discoveryResponseInfo.TryGetValue("LowLevelAddress", out value);
                if (value == null)
                    return;

                discoveryResponseInfo.TryGetValue("NetType", out value);
                if (value == null)
                    return;
                (thisDevice.AsMaster as IVSMaster).ClusterNetworkType = value;

                discoveryResponseInfo.TryGetValue("SlavesNumber", out value);
                if (value == null)
                    return;

                // SlavesNumber bounds the indexed keys; e.g. SlavesNumber=2 reads SlaveExpected[0]
                // and SlaveExpected[1], and an unparsable value drops the master.
                int slavesNumbers = -1;
                if (!int.TryParse(value, out slavesNumbers))
                {
                    return;
                }

                //Fill the master information based on the slaves found
                for (int i = 0; i < slavesNumbers; i++)
                {
                    bool slaveExpected;
                    // Entries that are not expected, or that miss or fail to parse a field, are
                    // skipped, so only fully described expected slaves join the master's list.
                    discoveryResponseInfo.TryGetValue("SlaveExpected[" + i + "]", out value);
                    if (value == null)
                        continue;

                    if (!bool.TryParse(value, out slaveExpected))
                        continue;

                    if (!slaveExpected)
                        continue;

                    bool slaveDetected;
                    discoveryResponseInfo.TryGetValue("SlaveDetected[" + i + "]", out value);
                    if (value == null)
                        continue;

                    if (!bool.TryParse(value, out slaveDetected))
                        continue;

                    string slaveLowLevelAddress = null;
                    discoveryResponseInfo.TryGetValue("SlaveLowLevelAddress[" + i + "]", out value);
                    if (value == null)
                        continue;

                    slaveLowLevelAddress = value;

                    string slaveClusterAddress;
                    discoveryResponseInfo.TryGetValue("SlaveNetAddress[" + i + "]", out value);
                    if (value == null)
                        continue;

                    slaveClusterAddress = value;

                    ClusterIdentifier clusterAddress = new ClusterIdentifier(slaveClusterAddress);
                    ExpectedSlave expectedSlave = new ExpectedSlave(clusterAddress, slaveLowLevelAddress);
                    IVSSlave slave = new IVSSlave(expectedSlave, _domainObjectsManagerFactory, _diagnostics, _languagesManager);
                    slave.IsDetected = slaveDetected;
                    slave.MasterOnlineDevice = thisDevice;
                    if (!slaveDetected)
                    {
                        // Undetected slaves are still added; only this log entry differs.
                        _diagnostics.Logger.log(logLevels.Verbose, "Slave not detected: " + expectedSlave.ClusterIdentifier.ClusterReadingPointNetAddress);
                    }

                    discoveryResponseInfo.TryGetValue("SlaveSerial[" + i + "]", out value);
                    if (value == null)
                        continue;

                    slave.DetectedSerialNumber = value;

                    discoveryResponseInfo.TryGetValue("SlaveType[" + i + "]", out value);
                    if (value == null)
                        continue;

                    slave.SlaveType = value;

                    discoveryResponseInfo.TryGetValue("SlaveFamilyName[" + i + "]", out value);
                    if (value == null)
                        continue;

                    slave.FamilyName = value;

                    discoveryResponseInfo.TryGetValue("SlaveModelName[" + i + "]", out value);
                    if (value == null)
                        continue;

                    slave.ModelName = value;

                    //Set master <--> slave relationship

                    string currentSlaveNetAddress = null;
                    // Takes a slave that answered earlier in this session off the top level and
                    // attaches it to this entry.
                    foreach (IIVSDevice currentDevice in firstLevelDevices.Values)
                    {
                        if (currentDevice.IsSlave)
                        {
                            // The comparison is by serial number, since the variable holds the
                            // slave's DetectedSerialNumber.
                            currentSlaveNetAddress = slave.DetectedSerialNumber;
                            if (currentDevice.SerialNumber == currentSlaveNetAddress)
                            {
                                // The loop breaks right after removing from the dictionary it
                                // enumerates, so enumeration does not continue after the change.
                                firstLevelDevices.Remove(currentDevice.SerialNumber);
                                slave.OnlineDevice = currentDevice;
                                (currentDevice as IVSDevice).AsSlave = slave;
                                break;
                            }
                        }
                    }

                    // Copies the current slaves plus the new one into a new collection and assigns
                    // it, so each added slave replaces the ClusterSlaves instance.
                    var slavesListTmp = new ObservableCollection<IIVSSlave>(thisDevice.AsMaster.ClusterSlaves);
                    slavesListTmp.Add(slave);
                    (thisDevice.AsMaster as IVSMaster).ClusterSlaves = slavesListTmp;
                }

                // The master is listed after its slaves are attached; if its serial was already
                // seen this session, the earlier instance is listed instead.
                enqueueForCurrentSearchIfNotPresent(newOrOldInstance(thisDevice, allAnsweringDevices), firstLevelDevices);
            }
            else
            {
                // Standalone devices go straight to the top-level list.
                enqueueForCurrentSearchIfNotPresent(newOrOldInstance(thisDevice, allAnsweringDevices), firstLevelDevices);
            }
        }

        private void processConfigRes(DiscoveryAnswer da, Dictionary<string, string> answerBody)
        {
            // A CONFIG_RES is only meaningful while ChangeDeviceIP is waiting for one.
            if (_pendingConfigRes == null)
            {
                _diagnostics.Logger.log(logLevels.Verbose, "Received not expected CONFIG_RES answer from {0}. Ignore.", da.Address.ToString());
                return;
            }

            string serialNumber = null;
            answerBody.TryGetValue("DeviceSerial", out serialNumber);

            // A missing DeviceSerial leaves serialNumber null, which never equals the pending
            // serial number, so the answer is ignored.
            if (!string.Equals(serialNumber, _pendingConfigRes.SerialNumber))
            {
                _diagnostics.Logger.log(logLevels.Verbose, "Received not expected CONFIG_RES answer from {0}. Ignored.", serialNumber);
                return;
            }

            string result = null;
            answerBody.TryGetValue("Result", out result);

            // Only the exact value ACK counts as success; a matching answer processed later
            // overwrites the result of an earlier one.
            if (result != "ACK")
            {
                _pendingConfigRes.Success = false;
            }
            else
            {
                _pendingConfigRes.Success = true;
            }

            // Runs the arp tool with -d on the device's address to delete its cached ARP entry, so
            // a later connection resolves the address again after the change.
            ProcessStartInfo info = new ProcessStartInfo();
            info.WindowStyle = ProcessWindowStyle.Hidden;
            info.FileName = "arp";
            info.Arguments = "-d " + da.Address.ToString();

            // The process is started without waiting for it to finish.
            Process.Start(info);
        }

        /// <summary>
        /// Verify if it is a valid device command
        /// </summary>
        /// <param name="data">The command to verify</param>
        /// <param name="answerType">The answer type</param>
        /// <param name="serialNumber">Answer sender serial number</param>
        /// <param name="index">The message sequence number</param>
        /// <param name="numberOfFragments">The number of chunks composing the message</param>
        /// <param name="bodyIndex">The index based on the answer body [e.g. SOLVEREL_DISCOVERY;v1.0;FIND_REQ;AnswerPort=2020 ==> 3]</param>
        private bool checkResponse(Byte[] data, out ProtocolAnswerType answerType, out string serialNumber, out int index, out int numberOfFragments, out int bodyIndex)
        {
            // The defaults describe a single-fragment answer: sequence 1 of 1, body at piece 3,
            // empty serial.
            answerType = ProtocolAnswerType.Unknown;
            serialNumber = string.Empty;
            index = 1;
            numberOfFragments = 1;
            bodyIndex = PROTOCOL_COMMAND_BODY_INDEX;

            string message = Encoding.UTF8.GetString(data);

            _diagnostics.Logger.log(logLevels.Verbose, "Received message: " + message);

            string[] messagePieces = message.Split(PROTOCOL_SEPARATOR.ToCharArray());

            // Fewer than four pieces means there is no body after the answer type.
            if (messagePieces.Count() < 4)
            {
                _diagnostics.Logger.log(logLevels.Verbose, "Unexpected message.");
                return false;
            }

            // The header must match exactly, and the version must be one of the two accepted
            // values.
            if ((messagePieces[PROTOCOL_HEADER_INDEX] != PROTOCOL_HEADER)
                || ((messagePieces[PROTOCOL_VERSION_INDEX] != PROTOCOL_VERSION)
                    && (messagePieces[PROTOCOL_VERSION_INDEX] != PROTOCOL_VERSION_CURRENT)))
            {
                _diagnostics.Logger.log(logLevels.Verbose, "Unexpected message.");
                return false;
            }

            if (messagePieces[PROTOCOL_ANSWER_TYPE_INDEX] == "FIND_RES")
            {
                answerType = ProtocolAnswerType.FindRes;

                // Only v2.0 FIND_RES answers carry the fragment field; v1.0 FIND_RES and every
                // CONFIG_RES keep the defaults.
                if (messagePieces[PROTOCOL_VERSION_INDEX] == PROTOCOL_VERSION_CURRENT)
                {

                    // Example: "...;FIND_RES;2/3;SN123;..." gives index 2, numberOfFragments 3,
                    // serial SN123 and bodyIndex 5.
                    string[] seqPieces = messagePieces[3].Split(PROTOCOL_SEQ_NUMBER_SEPARATOR.ToCharArray());
                    if (seqPieces.Count() != 2)
                    {
                        _diagnostics.Logger.log(logLevels.Verbose, "Unexpected message.");
                        return false;
                    }
                    if (int.TryParse(seqPieces[0], out index) == false)
                    {
                        _diagnostics.Logger.log(logLevels.Verbose, "Unexpected message.");
                        return false;
                    }

                    if (int.TryParse(seqPieces[1], out numberOfFragments) == false)
                    {
                        _diagnostics.Logger.log(logLevels.Verbose, "Unexpected message.");
                        return false;
                    }

                    if (messagePieces.Length < 5)
                    {
                        _diagnostics.Logger.log(logLevels.Verbose, "Unexpected message.");
                        return false;
                    }

                    serialNumber = messagePieces[4];
                    bodyIndex = 5;
                }
            }
            else if (messagePieces[PROTOCOL_ANSWER_TYPE_INDEX] == "CONFIG_RES")
            {
                answerType = ProtocolAnswerType.ConfigRes;
            }
            else
            {
                answerType = ProtocolAnswerType.Unknown;
                _diagnostics.Logger.log(logLevels.Verbose, "Unexpected answer type.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// The first instance per serial wins, and later duplicates are ignored.
        /// </summary>
        private void enqueueForCurrentSearchIfNotPresent(IVSDevice d, Dictionary<string, IVSDevice> list)
        {
            if (!list.ContainsKey(d.SerialNumber))
                list.Add(d.SerialNumber, d);
        }

        /// <summary>
        /// Returns the instance first seen with this serial in the session, so answers from one
        /// device over several NICs share one object and the newly built d is then dropped.
        /// </summary>
        private IVSDevice newOrOldInstance(IVSDevice d, Dictionary<string, IVSDevice> list)
        {
            if (!list.ContainsKey(d.SerialNumber))
            {
                list.Add(d.SerialNumber,d);
                return d;
            }
            else
            {
                return list[d.SerialNumber];
            }
        }

        #endregion //Private Methods

        #region Public Properties

        /// <summary>
        /// Throws NotImplementedException when polling is disabled, so callers check PollingEnabled
        /// first, as Dispose does.
        /// </summary>
        public bool IsStarted
        {
            get
            {
                lock (this)
                {
                    if (_settings.PollingEnabled == false)
                    {
                        throw new NotImplementedException();
                    }
                    return (_discoveryThread != null);
                }
            }
        }

        /// <summary>
        /// Returns the live instance without locking, unlike GetDiscoverySettings, which returns a
        /// copy.
        /// </summary>
        public DiscoverySettings Settings
        {
            get
            {
                return _settings;
            }
        }

        /// <summary>
        /// Returns the live dictionary; the lock covers only reading the reference, and openSockets
        /// clears and refills the same instance every session.
        /// </summary>
        public IDictionary<NetworkInterface, UnicastIPAddressInformation> ActiveNics
        {
            get
            {
                lock (this)
                {
                    return _activeNics;
                }
            }
        }

        #endregion //Public Properties
    }
}
