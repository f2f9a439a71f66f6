// Part of the device stand-in (see Program.cs): the device's side of the discovery protocol that
// Managers.DiscoveryManager speaks. It listens for UDP requests on 127.0.0.1:4088 and answers
//   SOLVEREL_DISCOVERY;v1.0;FIND_REQ;AnswerPort=<port>;Version=2.0
// with one FIND_RES datagram (protocol v2.0, fragment 1/1) to the sender's address and AnswerPort,
// built from the identity the device reports over Thrift, and
//   SOLVEREL_DISCOVERY;v1.0;CONFIG_REQ;DeviceSerial=...;UseDhcp=...;IP=...;SubnetMask=...;AnswerPort=...
// with a CONFIG_RES (Result=ACK when the serial number is its own); the network settings it is given
// go into the device's environment, which later answers report, while it goes on serving on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NetworkServer.Thrift;

namespace DeviceStandIn
{
    public static partial class Program
    {
        static partial void startDiscovery(DeviceHandler device, int port)
        {
            // A device started with a configuration folder is the simulator, which the program
            // lists as a simulator and not as a discovered device.
            bool simulator = Environment.GetCommandLineArgs().Contains("-c");
            try
            {
                new DiscoveryResponder(device, simulator, DiscoveryResponder.DEVICES_PORT).Start();
            }
            catch (SocketException ex)
            {
                Console.Error.WriteLine("Discovery not answered: " + ex.Message);
            }
        }
    }

    /// <summary>
    /// Answers the discovery requests sent to the device.
    /// </summary>
    public class DiscoveryResponder
    {
        /// <summary>
        /// The port the devices listen on (DiscoveryManager.DEVICES_PORT).
        /// </summary>
        public const int DEVICES_PORT = 4088;

        private const string HEADER = "SOLVEREL_DISCOVERY";
        private const string SEPARATOR = ";";

        private readonly DeviceHandler _device;
        private readonly bool _simulator;
        private readonly UdpClient _udp;
        private Thread _thread;

        public DiscoveryResponder(DeviceHandler device, bool simulator, int port)
        {
            _device = device;
            _simulator = simulator;
            _udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
        }

        public void Start()
        {
            _thread = new Thread(receive) { IsBackground = true, Name = "DeviceStandIn discovery" };
            _thread.Start();
        }

        /// <summary>
        /// Closes the socket, not the UdpClient: under Mono a UdpClient closed while its Receive
        /// runs throws NullReferenceException there; a closed socket ends it as disposed.
        /// </summary>
        public void Stop()
        {
            _udp.Client.Close();
        }

        private void receive()
        {
            while (true)
            {
                IPEndPoint sender = new IPEndPoint(IPAddress.Any, 0);
                byte[] data;
                try
                {
                    data = _udp.Receive(ref sender);
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                catch (SocketException)
                {
                    if (_udp.Client == null)
                    {
                        return;
                    }
                    continue;
                }

                string[] pieces = Encoding.UTF8.GetString(data).Split(SEPARATOR[0]);
                if (pieces.Length < 4 || pieces[0] != HEADER)
                {
                    continue;
                }

                Dictionary<string, string> body = pieces.Skip(3).Where(p => p.Contains("="))
                    .ToDictionary(p => p.Substring(0, p.IndexOf('=')), p => p.Substring(p.IndexOf('=') + 1));
                string answerPort;
                int port;
                if (!body.TryGetValue("AnswerPort", out answerPort) || !int.TryParse(answerPort, out port))
                {
                    continue;
                }

                string answer;
                if (pieces[2] == "FIND_REQ")
                {
                    answer = findResponse();
                }
                else if (pieces[2] == "CONFIG_REQ")
                {
                    answer = configResponse(body);
                }
                else
                {
                    continue;
                }

                byte[] bytes = Encoding.UTF8.GetBytes(answer);
                _udp.Send(bytes, bytes.Length, new IPEndPoint(sender.Address, port));
            }
        }

        private string findResponse()
        {
            GenericDeviceInfo info = _device.GetGenericDeviceInfo();
            EthernetInfo ethernet = _device.GetEthernetInfo();
            var fields = new List<string>();

            fields.Add("ClusterRole=" + (info.Role == ClusterRoleEnum.Master ? "Master" : info.Role == ClusterRoleEnum.Slave ? "Slave" : "StandAlone"));
            if (info.Role == ClusterRoleEnum.Master || info.Role == ClusterRoleEnum.Slave)
            {
                fields.Add("ClusterMode=" + (info.ClusterMode == ClusterMode.Active ? "Synchronized" : "Multidata"));
                fields.Add("NetAddress=" + _device.environment("cluster/devicedescr/slavenetaddress", "0"));
                fields.Add("LowLevelAddress=" + _device.environment("cluster/devicedescr/lowleveladdress", ""));
            }
            if (info.Role == ClusterRoleEnum.Master)
            {
                // Its slaves are those of its cluster table (DeviceHandler.Cluster.cs); an expected
                // slave's low level address is its serial number.
                List<ClusterSlaveDevice> slaves = _device.GetClusterTable().ClusterDevices;
                fields.Add("NetType=Ethernet");
                fields.Add("SlavesNumber=" + slaves.Count);
                for (int i = 0; i < slaves.Count; i++)
                {
                    fields.Add("SlaveExpected[" + i + "]=" + slaves[i].Expected);
                    fields.Add("SlaveDetected[" + i + "]=" + slaves[i].Detected);
                    fields.Add("SlaveLowLevelAddress[" + i + "]=" + slaves[i].SerialNumber);
                    fields.Add("SlaveNetAddress[" + i + "]=" + slaves[i].Netaddress);
                    fields.Add("SlaveSerial[" + i + "]=" + (slaves[i].Detected ? slaves[i].SerialNumber : ""));
                    fields.Add("SlaveType[" + i + "]=" + slaves[i].SlaveType);
                    fields.Add("SlaveFamilyName[" + i + "]=" + slaves[i].FamilyName);
                    fields.Add("SlaveModelName[" + i + "]=" + slaves[i].ModelName);
                }
            }
            fields.Add("DeviceModelName=" + info.ModelName);
            fields.Add("DeviceFamily=" + info.Family);
            fields.Add("DeviceName=" + info.Name);
            fields.Add("Status=" + (info.Status == DeviceStatusEnum.Online ? "Running" : "Configuration"));
            fields.Add("StartUpResult=" + (info.StartUpResult == StartUpResultEnum.Passed ? "StartUpOk"
                : info.StartUpResult == StartUpResultEnum.PassedWithOpenWarnings ? "StartUpJobNotLoaded" : "StartUpFailed"));
            fields.Add("SwVersion=" + info.SoftwareVersion);
            fields.Add("BootVersion=" + info.BootVersion);
            fields.Add("RecoveryVersion=" + info.RecoveryVersion);
            fields.Add("LoaderVersion=" + info.LoaderVersion);
            fields.Add("VLVersion=" + info.VlVersion);
            fields.Add("MVLVersion=" + info.MvlVersion);
            fields.Add("DeviceSerial=" + info.SerialNumber);
            fields.Add("MAC=" + loopbackMac());
            fields.Add("JobXsdVersion=" + info.JobSchemaVersion);
            fields.Add("SubnetMask=" + ethernet.SubNetMask);
            fields.Add("UseDhcp=" + _device.environment("ethernetSettings/dhcpFlag", "false"));
            fields.Add("GatewayAddress=" + ethernet.GatewayAddress);
            fields.Add("Dns1Address=" + _device.environment("ethernetSettings/dns1Address", "0.0.0.0"));
            fields.Add("Dns2Address=" + _device.environment("ethernetSettings/dns2Address", "0.0.0.0"));
            fields.Add("ProtocolType=THRIFT");
            fields.Add("IsSimulator=" + _simulator);

            return HEADER + SEPARATOR + "v2.0" + SEPARATOR + "FIND_RES" + SEPARATOR + "1/1" + SEPARATOR + info.SerialNumber
                + SEPARATOR + string.Join(SEPARATOR, fields);
        }

        private string configResponse(Dictionary<string, string> body)
        {
            string serial;
            body.TryGetValue("DeviceSerial", out serial);
            bool own = serial == _device.GetGenericDeviceInfo().SerialNumber;
            if (own)
            {
                _device.ChangeNetwork(body);
            }

            return HEADER + SEPARATOR + "v1.0" + SEPARATOR + "CONFIG_RES" + SEPARATOR + "DeviceSerial=" + serial
                + SEPARATOR + "Result=" + (own ? "ACK" : "NACK");
        }

        private static string loopbackMac()
        {
            NetworkInterface loopback = NetworkInterface.GetAllNetworkInterfaces()
                .FirstOrDefault(n => n.NetworkInterfaceType == NetworkInterfaceType.Loopback);
            return loopback == null ? "" : loopback.GetPhysicalAddress().ToString();
        }
    }
}
