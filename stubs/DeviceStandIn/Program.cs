// Device stand-in: a plain replacement for the code-reading device and its simulator program,
// which are outside programs. It serves the project's own generated MatrixService processor (which
// extends BaseDeviceService) over the Thrift stand-in runtime on 127.0.0.1, and keeps what it is
// given in its data folder: jobs, the startup job, the environment, parameters, uploaded packages,
// backups, statistics and diagnostics counters. It takes the simulator's arguments, so
// SimulatorDevice can launch it:
//   DeviceStandIn.exe [-c <configuration folder>] [-i <images folder>] [-d <data folder>]
//                     [-port <port, default 40000>] [-terminal <port, default 4321>]
//                     [-plugin <folder holding MatrixMasterPlugin.dll>]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NetworkServer.Thrift;
using Thrift.Server;
using Thrift.Transport;

namespace DeviceStandIn
{
    public static partial class Program
    {
        /// <summary>
        /// The port the program's client connects to (ThriftMatrixClient.THRIFT_DAEMON_PORT).
        /// </summary>
        public const int DEFAULT_PORT = 40000;

        /// <summary>
        /// The port of the device's terminal (ThriftMatrixClient.TERMINAL_PORT).
        /// </summary>
        public const int DEFAULT_TERMINAL_PORT = 4321;

        public static int Main(string[] args)
        {
            string configurationFolder = null;
            string imagesFolder = null;
            string dataFolder = null;
            string pluginFolder = null;
            int port = DEFAULT_PORT;
            int terminalPort = DEFAULT_TERMINAL_PORT;

            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "-c": configurationFolder = args[i + 1]; break;
                    case "-i": imagesFolder = args[i + 1]; break;
                    case "-d": dataFolder = args[i + 1]; break;
                    case "-plugin": pluginFolder = args[i + 1]; break;
                    case "-port": port = int.Parse(args[i + 1]); break;
                    case "-terminal": terminalPort = int.Parse(args[i + 1]); break;
                    default:
                        Console.Error.WriteLine("Unknown argument " + args[i]);
                        return 1;
                }
            }

            string exeFolder = AppDomain.CurrentDomain.BaseDirectory;
            var device = new DeviceHandler(configurationFolder, imagesFolder,
                dataFolder ?? Path.Combine(exeFolder, "Data"), pluginFolder ?? Path.Combine(exeFolder, "Plugin"));
            var server = new StandInServer(device, port, terminalPort);
            server.Start();
            startDiscovery(device, server.Port);
            Console.WriteLine("Device stand-in serving on 127.0.0.1:" + server.Port);
            server.Wait();
            return 0;
        }

        /// <summary>
        /// Answers the discovery protocol, when a Discovery*.cs file of this program implements it.
        /// </summary>
        static partial void startDiscovery(DeviceHandler device, int port);
    }

    /// <summary>
    /// Serves one device on 127.0.0.1, one thread per connection, and its terminal: a text stream
    /// the device keeps open to whoever connects (the stand-in writes nothing on it).
    /// </summary>
    public class StandInServer
    {
        private readonly TcpListener _listener;
        private readonly TcpListener _terminal;
        private readonly TServer _server;
        private readonly List<TcpClient> _terminalClients = new List<TcpClient>();
        private Thread _serveThread;

        /// <summary>
        /// Port 0 takes free ports for the service and the terminal; Port and TerminalPort tell
        /// which.
        /// </summary>
        public StandInServer(DeviceHandler device, int port)
            : this(device, port, port == 0 ? 0 : Program.DEFAULT_TERMINAL_PORT)
        {
        }

        public StandInServer(DeviceHandler device, int port, int terminalPort)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _terminal = new TcpListener(IPAddress.Loopback, terminalPort);
            _server = new TThreadedServer(new MatrixService.Processor(device), new TServerSocket(_listener, 0));
        }

        public int Port
        {
            get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
        }

        public int TerminalPort
        {
            get { return ((IPEndPoint)_terminal.LocalEndpoint).Port; }
        }

        public void Start()
        {
            // Listening before the serving threads run makes the ports known and open on return.
            _listener.Start();
            _terminal.Start();
            _serveThread = new Thread(_server.Serve) { IsBackground = true, Name = "DeviceStandIn" };
            _serveThread.Start();
            new Thread(acceptTerminals) { IsBackground = true, Name = "DeviceStandIn terminal" }.Start();
        }

        public void Wait()
        {
            _serveThread.Join();
        }

        public void Stop()
        {
            _server.Stop();
            _terminal.Stop();
            lock (_terminalClients)
            {
                _terminalClients.ForEach(client => client.Close());
                _terminalClients.Clear();
            }
        }

        private void acceptTerminals()
        {
            try
            {
                while (true)
                {
                    TcpClient client = _terminal.AcceptTcpClient();
                    lock (_terminalClients)
                    {
                        _terminalClients.Add(client);
                    }
                }
            }
            catch (SocketException)
            {
                // Stopped.
            }
            catch (ObjectDisposedException)
            {
            }
        }
    }
}
