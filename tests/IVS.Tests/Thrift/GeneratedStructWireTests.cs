using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using DeviceStandIn;
using NetworkServer.Thrift;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;
using Xunit;

namespace IVS.Tests.Thrift
{
    /// <summary>
    /// Generated structs of the service library written and read back through the binary protocol
    /// over a real socket pair.
    /// </summary>
    public class GeneratedStructWireTests
    {
        /// <summary>
        /// T needs a parameterless constructor so a blank instance can be filled by Read; the
        /// written and read objects share nothing but the bytes on the wire.
        /// </summary>
        private static T RoundTrip<T>(TBase written) where T : TBase, new()
        {
            // Port 0 lets the operating system choose a free port, which is read back from the
            // listener once Listen has bound it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            // 5000 is the timeout in milliseconds for the accepted socket.
            var server = new TServerSocket(listener, 5000);
            server.Listen();
            try
            {
                var port = ((IPEndPoint)listener.LocalEndpoint).Port;
                using (var client = new TSocket("127.0.0.1", port, 5000))
                {
                    client.Open();
                    // The client connects first; the pending connection waits in the listener's
                    // backlog, so Accept returns at once without a second thread.
                    using (var accepted = server.Accept())
                    {
                        written.Write(new TBinaryProtocol(client));
                        // Flush sends the written bytes before the read starts on the same thread;
                        // otherwise the read would wait for data that was never sent and time out.
                        client.Flush();
                        var read = new T();
                        read.Read(new TBinaryProtocol(accepted));
                        return read;
                    }
                }
            }
            finally
            {
                // The listener is closed even when connecting, accepting or reading throws.
                server.Close();
            }
        }

        [Fact]
        public void EthernetInfo_RoundTrip_KeepsSetFieldsAndLeavesUnsetOnesOut()
        {
            var info = new EthernetInfo
            {
                IPAddress = "127.0.0.1",
                SubNetMask = "255.255.255.0",
                AddressingType = (AddressingTypeEnum)1,
                EthernetBuiltIn = true
            };

            var read = RoundTrip<EthernetInfo>(info);

            Assert.Equal("127.0.0.1", read.IPAddress);
            Assert.Equal("255.255.255.0", read.SubNetMask);
            Assert.Equal((AddressingTypeEnum)1, read.AddressingType);
            Assert.True(read.EthernetBuiltIn);
            // GatewayAddress was never set, so the writer leaves it out and the reader leaves both
            // its isset flag and its value empty.
            Assert.False(read.__isset.gatewayAddress);
            Assert.Null(read.GatewayAddress);
        }

        [Fact]
        public void ClusterTable_RoundTrip_CarriesNestedStructAndList()
        {
            // The second slave sets only Detected, so its Expected should read back as the default
            // false, as the first one's Detected does.
            var table = new ClusterTable
            {
                Master = new ClusterMasterDevice { ModelName = "M", SerialNumber = "1" },
                ClusterDevices = new List<ClusterSlaveDevice>
                {
                    new ClusterSlaveDevice { Netaddress = "2", Expected = true },
                    new ClusterSlaveDevice { Netaddress = "3", Detected = true }
                }
            };

            var read = RoundTrip<ClusterTable>(table);

            Assert.Equal("M", read.Master.ModelName);
            Assert.Equal("1", read.Master.SerialNumber);
            Assert.Equal(2, read.ClusterDevices.Count);
            Assert.Equal("2", read.ClusterDevices[0].Netaddress);
            Assert.True(read.ClusterDevices[0].Expected);
            Assert.False(read.ClusterDevices[0].Detected);
            Assert.Equal("3", read.ClusterDevices[1].Netaddress);
            Assert.True(read.ClusterDevices[1].Detected);
        }

        [Fact]
        public void UnknownMethod_IsAnsweredWithAnApplicationError_AndTheConnectionStaysUsable()
        {
            // A unique temporary folder serves as both the handler's data folder and its plug-in
            // folder; it is deleted in the finally block.
            string data = Path.Combine(Path.GetTempPath(), "ivs-thrift-" + Guid.NewGuid().ToString("N"));
            // Port 0 again; server.Port gives the port the server actually bound.
            var server = new StandInServer(new DeviceHandler(null, null, data, data), 0);
            server.Start();
            try
            {
                using (var socket = new TSocket("127.0.0.1", server.Port, 5000))
                {
                    socket.Open();
                    var protocol = new TBinaryProtocol(socket);
                    // A hand-built call to a method the service lacks, with sequence id 7 and one
                    // string field that the server has to skip.
                    protocol.WriteMessageBegin(new TMessage("NoSuchCall", TMessageType.Call, 7));
                    protocol.WriteStructBegin(new TStruct("NoSuchCall_args"));
                    protocol.WriteFieldBegin(new TField("ignored", TType.String, 1));
                    protocol.WriteString("skipped by the server");
                    protocol.WriteFieldEnd();
                    protocol.WriteFieldStop();
                    protocol.WriteStructEnd();
                    protocol.WriteMessageEnd();
                    socket.Flush();

                    // The reply is an Exception message that echoes the caller's sequence id 7.
                    TMessage reply = protocol.ReadMessageBegin();
                    TApplicationException error = TApplicationException.Read(protocol);
                    protocol.ReadMessageEnd();

                    Assert.Equal(TMessageType.Exception, reply.Type);
                    Assert.Equal(7, reply.SeqID);
                    Assert.Equal(TApplicationException.ExceptionType.UnknownMethod, error.Type);
                    // A normal call on the same protocol still succeeds, which shows the server
                    // read the whole bad message and kept the connection.
                    Assert.Equal(Constants.VERSION, new MatrixService.Client(protocol).GetVersionIDL());
                }
            }
            finally
            {
                server.Stop();
                Directory.Delete(data, true);
            }
        }
    }
}
