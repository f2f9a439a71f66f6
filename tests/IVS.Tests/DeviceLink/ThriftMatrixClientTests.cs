/*
 * Runs the program's ThriftMatrixClient against the DeviceStandIn server on the loopback address,
 * with a fresh temporary folder per test instance as the device's storage. The constructor starts
 * the server, points the client's static port fields at it and builds a standalone device. Connect
 * creates the client and, when given a mode, starts a session. Dispose ends that session before
 * stopping the server and deleting the folder. Because the port fields are static, the xUnit
 * collection keeps these tests from running in parallel with the other tests of that collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using ApplicationDiagnostics;
using Common.Enums;
using Common.Interfaces;
using Common.Interfaces.Device;
using DeviceStandIn;
using DomainObjects.Devices;
using Managers;
using Managers.DeviceCommunicationInterface.Base;
using Managers.Exceptions;
using NetworkCore.Client;
using Utilities;
using Xunit;

namespace IVS.Tests.DeviceLink
{
    /// <summary>
    /// The program's Thrift client against the device stand-in, over a socket on 127.0.0.1.
    /// </summary>
    [Collection("DeviceStandIn")]
    public class ThriftMatrixClientTests : IDisposable
    {
        /// <summary>
        /// A job whose image acquisition recipe with paramId 1 holds a focus level of 120, the
        /// value the XPath test overwrites. JOB_B is an empty job named B.
        /// </summary>
        private const string JOB_A = "<job name=\"A\"><task><att><imageacquisitionsettings><imageacquisitionrecipe paramId=\"1\"><focuslevel><value>120</value></focuslevel></imageacquisitionrecipe></imageacquisitionsettings></att></task></job>";
        private const string JOB_B = "<job name=\"B\" />";

        /// <summary>
        /// A unique folder for each test instance, so tests leave no files for each other.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "ivs-devicelink-" + Guid.NewGuid().ToString("N"));
        private readonly StandInServer _server;
        private readonly Diagnostics _diagnostics;
        private readonly IVSDevice _device;
        private ThriftMatrixClient _client;

        public ThriftMatrixClientTests()
        {
            Directory.CreateDirectory(Path.Combine(_folder, "data"));
            // Seeds the data folder with a statistics table holding one entry of value 5 before
            // the server is started.
            File.WriteAllText(Path.Combine(_folder, "data", "Statistics.xml"),
                "<statisticstable><statisticentry><absolutevalue><intvalue>5</intvalue></absolutevalue></statisticentry></statisticstable>");
            // Port 0 is passed in, and the actual ports are read back only after Start.
            _server = new StandInServer(new DeviceHandler(null, null, Path.Combine(_folder, "data"), _folder), 0);
            _server.Start();
            // These are static fields, so every client in the process uses these ports.
            ThriftMatrixClient.THRIFT_DAEMON_PORT = _server.Port;
            ThriftMatrixClient.TERMINAL_PORT = _server.TerminalPort;

            // EndService stops the collectors on pool threads, which still log after Dispose; their
            // log outlives the deleted folder.
            _diagnostics = Domain.DomainFixture.Diagnostics;
            _device = new IVSDevice(enumDeviceRoleReduced.Standalone, null, null, _diagnostics, null) { StandaloneAddress = IPAddress.Loopback };
        }

        public void Dispose()
        {
            // Set only once Connect has run. The session is ended and the client disposed before
            // the server is stopped, so the session ends while the server still answers.
            if (_client != null)
            {
                _client.EndService();
                _client.Dispose();
            }
            _server.Stop();
            DeviceStandInCollection.DeleteFolder(_folder);
        }

        private ThriftMatrixClient Connect(ConnectionModes? session)
        {
            // Each call replaces _client, so with one Connect per test Dispose cleans up the only
            // client.
            _client = new ThriftMatrixClient(_device, false, _diagnostics, null);
            // Without a mode no session is started, which is enough for the version and
            // functionality queries.
            if (session.HasValue)
            {
                _client.StartService(session.Value);
            }
            return _client;
        }

        private static MemoryStream Xml(string xml)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(xml));
        }

        private static XmlDocument Load(MemoryStream stream)
        {
            var document = new XmlDocument();
            document.Load(stream);
            return document;
        }

        [Fact]
        public void VersionAndFunctionalities_AreTheDevicesOwn()
        {
            ThriftMatrixClient client = Connect(null);

            Assert.Equal(SchemaVersion.Parse(NetworkServer.Thrift.Constants.VERSION), client.GetVersion());
            Assert.True(client.HasFunctionalityImplemented("FileCompression"));
            Assert.False(client.HasFunctionalityImplemented("GetExtraImage"));
            Assert.True(client.HasRestoreFactoryDefaultsAPI);
            Assert.False(client.HasLiquidLensRecalibrationAPI);
        }

        [Fact]
        public void SavedJob_IsListedOpenedAndRemoved()
        {
            ThriftMatrixClient client = Connect(ConnectionModes.Configuration);
            // Saves A under its name, then loads B as the current job without saving it.
            client.SetCurrentJob(Xml(JOB_A));
            client.SaveCurrentJob("A", true);
            client.SetCurrentJob(Xml(JOB_B));

            client.RefreshJobList();
            // The running job B was never saved, so its list entry is marked temporary.
            Assert.True(_device.CurrentJobListItem.IsTemporary);
            // Null entries in JobsList are skipped in this search and the one below.
            IJobListItem saved = _device.JobsList.Single(item => item != null && item.Name == "A");
            Assert.False(saved.IsDefault);
            Assert.True(saved.IsDeviceCompliant);

            // Opening A makes it the current job, both in the XML returned and, after a refresh,
            // in the device's current list entry.
            Assert.True(client.OpenJob("A", false));
            Assert.Equal("A", Load(client.GetCurrentJob()).DocumentElement.GetAttribute("name"));
            client.RefreshJobList();
            Assert.Equal("A", _device.CurrentJobListItem.Name);

            // Once A is removed, opening it answers false while removing it again throws
            // GenericFailureException, so the two calls report a missing job differently.
            client.RemoveJob("A");
            client.RefreshJobList();
            Assert.DoesNotContain(_device.JobsList, item => item != null && item.Name == "A");
            Assert.False(client.OpenJob("A", false));
            Assert.Throws<GenericFailureException>(() => client.RemoveJob("A"));
        }

        [Fact]
        public void SetParameterByXPath_ChangesTheRunningJob_AndAnUnknownPathIsRefused()
        {
            ThriftMatrixClient client = Connect(ConnectionModes.Configuration);
            client.SetCurrentJob(Xml(JOB_A));
            const string focusLevel = "/job/task/att/imageacquisitionsettings/imageacquisitionrecipe[@paramId='1']/focuslevel/value";

            // Changes the focus level of recipe 1 from 120 to 250 in the running job. The new
            // value is read back through GetCurrentJob.
            client.SetParameterByXPath(focusLevel, "250");

            Assert.Equal("250", Load(client.GetCurrentJob()).SelectSingleNode(focusLevel).InnerText);
            // A path that matches no node is refused with GenericFailureException.
            Assert.Throws<GenericFailureException>(() => client.SetParameterByXPath("/job/nothing", "1"));
        }
    }
}
