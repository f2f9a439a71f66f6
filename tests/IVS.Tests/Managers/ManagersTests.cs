/*
 * Runs the program's managers against a StandInServer on loopback, over a temporary device folder
 * that each test instance builds from scratch. The constructor writes the device configuration and
 * data files, starts the server, points ThriftMatrixClient's static ports at it, creates the
 * managers and logs in as InstallerExpert. Dispose undoes this in reverse. Connect and
 * StartConfiguration wait until the managers' background delivery has settled, so the tests'
 * assertions see a steady state. Because the ports are static and shared by the whole process, the
 * class is in the DeviceStandIn collection, whose tests xUnit does not run in parallel with each
 * other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml;
using ApplicationDiagnostics;
using BaseInterfaces;
using BaseInterfaces.Enums;
using Common.Enums;
using Common.Interfaces;
using Common.Interfaces.Device;
using DeviceStandIn;
using UIController;
using UIController.Commands.Menu.Options.UsersManagement;
using Managers;
using Managers.DeviceCommunicationInterface.Base;
using Managers.Exceptions;
using NetworkCore.Client;
using Utilities;
using Xunit;
using ManagersRoot = global::Managers.Managers;

namespace IVS.Tests.Managers
{
    /// <summary>
    /// The managers as UIControllerComponent joins them, against the device stand-in on 127.0.0.1.
    /// </summary>
    [Collection("DeviceStandIn")]
    public partial class ManagersTests : IDisposable
    {
        /// <summary>
        /// The serial number written into ConfigFile.cfg; the discovery and connection tests pick
        /// the device out by it.
        /// </summary>
        private const string SERIAL = "SN-4711";

        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens, so every instance gets its own tree;
        /// xUnit builds a new instance for each test, so no test sees another's files.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "ivs-managers-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Holds the files the device reads and writes: Statistics.xml, Diagnostics.xml and the
        /// Packages subfolder that uploads land in. DeviceFile reads back from here.
        /// </summary>
        private readonly string _dataFolder;
        private readonly string _imagesFolder;
        /// <summary>
        /// Tests also query it directly, for example GetStartupJob, and hand it to discovery
        /// responders.
        /// </summary>
        private readonly DeviceHandler _device;
        private readonly Diagnostics _diagnostics;
        /// <summary>
        /// Not readonly: the unreachable-device test stops it and puts a new server on the same
        /// port, and Dispose stops whichever one is current.
        /// </summary>
        private StandInServer _server;
        /// <summary>
        /// Not readonly: the user tests dispose it and build a new one over the same AppData folder
        /// to see what was kept on disk.
        /// </summary>
        private ManagersRoot _managers;

        public ManagersTests()
        {
            // The discovery test expects model M100 and family StandIn for this device.
            string configurationFolder = Path.Combine(_folder, "Configuration", "StandIn_M100");
            Directory.CreateDirectory(configurationFolder);
            // One key=value pair per line; the model matches the folder name and the serial is
            // SERIAL.
            File.WriteAllLines(Path.Combine(configurationFolder, "ConfigFile.cfg"), new[] { "ModelName=M100", "SerialNumber=" + SERIAL });
            _dataFolder = Path.Combine(_folder, "Data");
            Directory.CreateDirectory(_dataFolder);
            // Seeded with nonzero counters (5 here and 3 in Diagnostics.xml) so the reset test can
            // see both turn into "0" at the same XPath nodes.
            File.WriteAllText(Path.Combine(_dataFolder, "Statistics.xml"),
                "<statisticstable><statisticentry><absolutevalue><intvalue>5</intvalue></absolutevalue></statisticentry></statisticstable>");
            File.WriteAllText(Path.Combine(_dataFolder, "Diagnostics.xml"),
                "<diagnosticstable><diagnosticentry><eventcounter>3</eventcounter></diagnosticentry></diagnosticstable>");

            _imagesFolder = Path.Combine(_folder, "Images");
            Directory.CreateDirectory(_imagesFolder);

            _device = new DeviceHandler(configurationFolder, _imagesFolder, _dataFolder, _folder);
            // Port 0; the port actually used is read back through Port once the server has
            // started.
            _server = new StandInServer(_device, 0);
            _server.Start();
            // Static fields, so every ThriftMatrixClient in the process connects here. They must
            // be set before the managers are created and connect.
            ThriftMatrixClient.THRIFT_DAEMON_PORT = _server.Port;
            ThriftMatrixClient.TERMINAL_PORT = _server.TerminalPort;

            // EndService stops the collectors on pool threads, which still log after Dispose; their
            // log outlives the deleted folder.
            _diagnostics = Domain.DomainFixture.Diagnostics;
            _managers = CreateManagers();
            // InstallerExpert is allowed configuration sessions and password changes. Tests that
            // need a weaker user log in again.
            LogIn(UserClassTypesEnum.InstallerExpert);
        }

        /// <summary>
        /// The managers are disposed before the server they talk to is stopped and before the
        /// folder they use is deleted.
        /// </summary>
        public void Dispose()
        {
            _managers.Dispose();
            _server.Stop();
            DeviceStandInCollection.DeleteFolder(_folder);
        }

        private ManagersRoot CreateManagers()
        {
            // AppData and Simulator live under the test folder, so user data persists only across
            // managers rebuilt within one test. Discovery is aimed at loopback with no serial baud
            // rates selected.
            var managers = new ManagersRoot(Path.Combine(_folder, "AppData"), Path.Combine(_folder, "Simulator"), new VersionManager().SimulatorNameWithoutExtension, false, false,
                _diagnostics, new DomainObjectsManagerFactory(), new LanguagesManager(new CultureInfo("en-US")),
                new DiscoverySettings { DiscoveryAddress = IPAddress.Loopback, SerialBaudRatesSelected = new List<SerialBaudRate>() });
            // The rules factory needs the new managers' own UserManager, so it can only be set
            // after construction.
            managers.SetGeneralRulesManagerFactory(new GeneralRulesManagerFactory(_diagnostics, managers.UserManager));
            return managers;
        }

        private IUser User(UserClassTypesEnum type)
        {
            // Single throws when no user, or more than one, has the type, so each type used here
            // must match exactly one user.
            return _managers.UserManager.AvailableUsers.Single(user => user.Type == type);
        }

        private void LogIn(UserClassTypesEnum type)
        {
            // Until a password is changed, each user's password is its name.
            Assert.True(_managers.UserManager.ChangeCurrentUser(User(type), User(type).Username));
        }

        /// <summary>
        /// UserDeviceChanged reaches its listeners (the backup manager among them) on pool threads;
        /// this waits until it has been raised with the new device.
        /// </summary>
        private SynchronizationManager Connect()
        {
            // A manual-reset event stays set, so a raise that arrives before WaitOne is not lost.
            var delivered = new ManualResetEvent(false);
            // A raise with null, which clears the device, is ignored; only a real device counts.
            Action<IIVSDevice> onChanged = device => { if (device != null) delivered.Set(); };
            _managers.SynchronizationManager.UserDeviceChanged += onChanged;
            try
            {
                // The handler is attached before this call, so the raise cannot be missed.
                _managers.SynchronizationManager.SetUserDevice(IPAddress.Loopback);
                // Pool threads may be slow to come under load.
                Assert.True(delivered.WaitOne(20000));
                // The other listeners (the calibration managers among them) get it on their own threads.
                Thread.Sleep(500);
            }
            finally
            {
                // Detached even when the wait fails, so later raises in the same test don't reach
                // this handler.
                _managers.SynchronizationManager.UserDeviceChanged -= onChanged;
            }
            return _managers.SynchronizationManager;
        }

        /// <summary>
        /// A configuration session on the device's job. Its start hands over each recipe's image
        /// and results, queued to pool threads; they are delivered before this returns, so a
        /// test's NewDataFromDevice listener gets only what follows.
        /// </summary>
        private SynchronizationManager StartConfiguration()
        {
            SynchronizationManager synchronization = Connect();
            ISynchronizationInformationExtended jobInformation;
            IImageAcquisitionRecipeBase startRecipe;
            // Opens the session on whatever job the device is currently running.
            synchronization.StartConfigurationSessionOnCurrentJob(out jobInformation, out startRecipe);
            // NewDataFromDevice is raised under the queue's lock: an empty queue has delivered all.
            var queue = (ICollection)typeof(SynchronizationManager).GetField("_deviceDataQueue", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(synchronization);
            // Polls every 10 ms until the queue has emptied.
            while (true)
            {
                lock (queue)
                {
                    if (queue.Count == 0)
                    {
                        return synchronization;
                    }
                }
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Loads the file fresh from disk each time, so assertions see what the device last wrote.
        /// </summary>
        private XmlDocument DeviceFile(string name)
        {
            var document = new XmlDocument();
            document.Load(Path.Combine(_dataFolder, name));
            return document;
        }

        /// <summary>
        /// The responder answers on the fixed DEVICES_PORT for the given device. It is stopped in
        /// finally so the port is free for the next test.
        /// </summary>
        private IList<IIVSDevice> Discover(DeviceHandler device)
        {
            var responder = new DiscoveryResponder(device, false, DiscoveryResponder.DEVICES_PORT);
            responder.Start();
            try
            {
                return SendDiscoveryMessage();
            }
            finally
            {
                responder.Stop();
            }
        }

        /// <summary>
        /// The devices the program's discovery finds, whoever answers on the devices' port.
        /// </summary>
        private IList<IIVSDevice> SendDiscoveryMessage()
        {
            // Stays null unless the event is raised before SendDiscoveryMessage returns.
            IList<IIVSDevice> found = null;
            Action<IList<IIVSDevice>> onFound = devices => found = devices;
            _managers.DiscoveryManager.OnlineDeviceModelsListUpdated += onFound;
            try
            {
                // The list is read right after this returns, with the handler already detached, so
                // only answers delivered during the call are counted.
                _managers.DiscoveryManager.SendDiscoveryMessage();
            }
            finally
            {
                _managers.DiscoveryManager.OnlineDeviceModelsListUpdated -= onFound;
            }
            return found;
        }

        [Fact]
        public void Discovery_FindsTheStandInAtTheAddressOfTheSettings()
        {
            // Exactly one found device must carry SERIAL; others on the port's network are
            // tolerated.
            IIVSDevice device = Assert.Single(Discover(_device), d => d.SerialNumber == SERIAL);
            // The address the program reports is the loopback address set in the discovery
            // settings.
            Assert.Equal(IPAddress.Loopback, ((IEthernetDevice)device).StandaloneAddress);
            Assert.Equal("M100", device.ModelName);
            Assert.Equal("StandIn", device.FamilyName);
            Assert.Equal(enumDeviceRoleReduced.Standalone, device.DeviceRoleReduced);
        }

        /// <summary>
        /// A datagram of another protocol reaches the program's discovery port ahead of the
        /// device's answer: the answer is still heard.
        /// </summary>
        [Fact]
        public void Discovery_AnAnswerAfterADatagramOfAnotherProtocol_IsStillHeard()
        {
            // On the devices' port, a sender that answers each request with a datagram of its own
            // and then with the device's answer.
            var responder = new DiscoveryResponder(_device, false, 0);
            // This responder is never started. It only builds the answer text through its private
            // findResponse, which reflection reaches by name.
            MethodInfo findResponse = typeof(DiscoveryResponder).GetMethod("findResponse", BindingFlags.NonPublic | BindingFlags.Instance);
            // The test binds DEVICES_PORT itself, taking the place of a responder there.
            var front = new UdpClient(new IPEndPoint(IPAddress.Loopback, DiscoveryResponder.DEVICES_PORT));
            var answering = new Thread(() =>
            {
                while (true)
                {
                    // A fresh endpoint each round; Receive fills it with the requester's address,
                    // to which both replies go.
                    var sender = new IPEndPoint(IPAddress.Any, 0);
                    try
                    {
                        front.Receive(ref sender);
                        byte[] other = Encoding.UTF8.GetBytes("HELLO");
                        front.Send(other, other.Length, sender);
                        // The 200 ms gap makes the foreign datagram arrive first.
                        Thread.Sleep(200);
                        byte[] answer = Encoding.UTF8.GetBytes((string)findResponse.Invoke(responder, null));
                        front.Send(answer, answer.Length, sender);
                    }
                    catch (Exception)
                    {
                        // Closing the socket in the finally below makes Receive throw, which ends
                        // this thread. Any other failure ends it too.
                        return;
                    }
                }
            }) { IsBackground = true };
            answering.Start();
            IList<IIVSDevice> found;
            try
            {
                found = SendDiscoveryMessage();
            }
            finally
            {
                front.Client.Close();
                responder.Stop();
            }

            // The device only has to appear among the found devices.
            Assert.Contains(found, device => device.SerialNumber == SERIAL);
        }

        [Fact]
        public void SetUserDevice_ThenConfigurationSessionOnAJob_LoadsTheDevicesJob()
        {
            SynchronizationManager synchronization = Connect();
            Assert.NotNull(synchronization.UserDevice);
            Assert.Equal(SERIAL, synchronization.UserDevice.SerialNumber);

            ISynchronizationInformationExtended jobInformation;
            IImageAcquisitionRecipeBase startRecipe;
            // Opens the session on the job item the device reports as its current one.
            synchronization.StartConfigurationSessionOnJob(synchronization.UserDevice.CurrentJobListItem, false, out jobInformation, out startRecipe);

            Assert.Equal(ConnectionModes.Configuration, synchronization.UserDevice.SessionType);
            Assert.NotNull(jobInformation.CurrentJob);
            // Assert.Same checks identity, not equality. The start recipe is the job's DefaultIar
            // object itself, and the manager keeps that same object as CurrentIar.
            Assert.Same(jobInformation.CurrentJob.Task.AttBase.DefaultIar, startRecipe);
            Assert.Same(startRecipe, synchronization.CurrentIar);
        }

        [Fact]
        public void SaveCurrentJob_UnderANewName_IsInTheRefreshedJobList()
        {
            SynchronizationManager synchronization = StartConfiguration();

            // The second argument is false here; the startup job test passes true to make the
            // saved job the environment's startup job.
            synchronization.SaveCurrentJob("Line2", false);

            Assert.Contains(synchronization.UserDevice.JobsList, item => item != null && item.Name == "Line2" && !item.IsDefault);
            Assert.Equal("Line2", synchronization.UserDevice.CurrentJobListItem.Name);
            // A 1000-character name is refused with JobListItemNameTooLongException. The exact
            // limit is not pinned down here.
            Assert.Throws<JobListItemNameTooLongException>(() => synchronization.SaveCurrentJob(new string('j', 1000), false));
        }

        [Fact]
        public void ChangeDeviceJob_AsStartupJob_OnlyOutOfSession()
        {
            SynchronizationManager synchronization = StartConfiguration();
            synchronization.SaveCurrentJob("First", false);
            synchronization.SaveCurrentJob("Second", false);
            IJobListItem first = synchronization.UserDevice.JobsList.Single(item => item != null && item.Name == "First");

            // While the configuration session is open, the change is refused and the call returns
            // false.
            Assert.False(synchronization.ChangeDeviceJob(first, true));

            // Disconnecting and reconnecting yields a new UserDevice, so the job item is looked up
            // again in its list.
            synchronization.Disconnect(false);
            synchronization = Connect();
            first = synchronization.UserDevice.JobsList.Single(item => item != null && item.Name == "First");
            Assert.True(synchronization.ChangeDeviceJob(first, true));

            // Refreshed so that CurrentJobListItem reflects the device's state after the change.
            synchronization.RefreshJobList();
            Assert.Equal("First", _device.GetStartupJob().Name);
            Assert.Equal("First", synchronization.UserDevice.CurrentJobListItem.Name);
        }

        [Fact]
        public void MonitorSession_ResetStatisticsAndDiagnostics_ZeroTheDevicesCounters()
        {
            SynchronizationManager synchronization = Connect();
            ISynchronizationInformationBase jobInformation;

            synchronization.StartMonitorSessionOnCurrentJob(out jobInformation);
            Assert.Equal(ConnectionModes.Monitor, synchronization.UserDevice.SessionType);
            Assert.NotNull(jobInformation.CurrentJob);

            Stream terminal = null;
            synchronization.TerminalStreamAvailable += stream => terminal = stream;
            // Switching to polling with a scale factor of 100 and a 1000 ms poll timeout also
            // raises TerminalStreamAvailable, which sets terminal.
            Assert.True(synchronization.ChangeDeviceMonitorSessionMode(MonitorModes.Polling,
                new MonitorSettings { PercentScaleFactor = 100, StatisticsDiagnosticsPollTimeout = 1000 }));
            Assert.NotNull(terminal);

            synchronization.ResetStatistics();
            synchronization.ResetDiagnosticsCounters();

            // Read from the device's own files, so both resets must have reached the device.
            Assert.Equal("0", DeviceFile("Statistics.xml").SelectSingleNode("//intvalue").InnerText);
            Assert.Equal("0", DeviceFile("Diagnostics.xml").SelectSingleNode("//eventcounter").InnerText);
        }

        [Fact]
        public void UploadPackage_GoesToTheDevice()
        {
            SynchronizationManager synchronization = Connect();
            // A valid zip holding a single entry, firmware.bin.
            MemoryStream package = CompressionUtilities.CompressStreamsToZipStream(
                new Dictionary<string, MemoryStream> { { "firmware.bin", new MemoryStream(new byte[] { 1, 2, 3 }) } });

            Assert.Equal(UploadPackageResultEnum.Ok, synchronization.UploadPackage(new List<MemoryStream> { package }));
            Assert.NotEmpty(Directory.GetFiles(Path.Combine(_dataFolder, "Packages")));
            // A single byte is not a zip archive, so the result is CorruptedFile.
            Assert.Equal(UploadPackageResultEnum.CorruptedFile, synchronization.UploadPackage(new List<MemoryStream> { new MemoryStream(new byte[] { 1 }) }));
        }

        [Fact]
        public void Backup_ThenRestore_AndAForeignArchiveIsCorrupted()
        {
            SynchronizationManager synchronization = StartConfiguration();
            synchronization.SaveCurrentJob("Kept", false);
            // Refused inside a session, as in any internal mode; the backup command runs out of session.
            Assert.Throws<NotImplementedException>(() => synchronization.BackupRestoreManager.Backup(false));
            synchronization.Disconnect(false);
            synchronization = Connect();

            // Taken out of session; ToArray below copies all the bytes whatever the stream's
            // Position, so Restore reads the archive from its start.
            MemoryStream backup = synchronization.BackupRestoreManager.Backup(false);
            Assert.NotNull(backup);

            synchronization.RemoveJob("Kept");
            Assert.DoesNotContain(synchronization.UserDevice.JobsList, item => item != null && item.Name == "Kept");

            Assert.Equal(RestoreResultEnum.Ok, synchronization.BackupRestoreManager.Restore(new MemoryStream(backup.ToArray()), false));
            Assert.Contains(synchronization.UserDevice.JobsList, item => item != null && item.Name == "Kept");

            // A readable zip that holds only Info.txt is not a backup, and Restore reports it as
            // CorruptedFile.
            MemoryStream foreign = CompressionUtilities.CompressStreamsToZipStream(
                new Dictionary<string, MemoryStream> { { "Info.txt", new MemoryStream(new byte[] { 65 }) } });
            // Rewound so that Restore reads from the first byte.
            foreign.Position = 0;
            Assert.Equal(RestoreResultEnum.CorruptedFile, synchronization.BackupRestoreManager.Restore(foreign, false));
        }

        [Fact]
        public void SetEnvironment_ChangeDeviceRole_ReachesTheDevice()
        {
            SynchronizationManager synchronization = Connect();
            Assert.False(synchronization.UserDevice.IsMaster);
            ISynchronizationInformationExtended jobChanges;

            // The role change runs its own environment session and closes it, as the next asserts
            // check.
            synchronization.ChangeDeviceRole(EnumDeviceRole.Master, out jobChanges);

            Assert.True(synchronization.UserDevice.IsMaster);
            Assert.False(synchronization.IsDeviceEnvironmentChangeSessionActive);
            synchronization.Disconnect(false);
            // After reconnecting, the role is read from the device, so it was stored there, not
            // only in the client's object.
            Assert.True(Connect().UserDevice.IsMaster);
        }

        [Fact]
        public void ConfigurationSession_IsRefusedToAnOperator()
        {
            SynchronizationManager synchronization = Connect();
            // The connection stays open; only the logged-in user becomes the weaker Monitor.
            LogIn(UserClassTypesEnum.Monitor);
            ISynchronizationInformationExtended jobInformation;
            IImageAcquisitionRecipeBase startRecipe;

            Assert.Throws<UserNotAllowedException>(() => synchronization.StartConfigurationSessionOnCurrentJob(out jobInformation, out startRecipe));
            // The refused attempt leaves no session open.
            Assert.Null(synchronization.UserDevice.SessionType);
        }

        [Fact]
        public void SetUserDevice_WhereNothingListens_FailsAndLeavesNoUserDevice_SoTheNextAttemptConnects()
        {
            // The port is kept so the new server can take the same port that ThriftMatrixClient
            // still points at.
            int port = _server.Port;
            _server.Stop();
            _server = null;

            Assert.Throws<CannotOpenTranportException>(() => _managers.SynchronizationManager.SetUserDevice(IPAddress.Loopback));
            Assert.Null(_managers.SynchronizationManager.UserDevice);

            // The same daemon port as before, plus the terminal port still held in the static
            // field.
            _server = new StandInServer(_device, port, ThriftMatrixClient.TERMINAL_PORT);
            _server.Start();
            Assert.NotNull(Connect().UserDevice);
        }

        [Fact]
        public void UserManager_NewPassword_LogsIn_RefusesAWrongOne_AndIsKeptInItsDataFile()
        {
            UserManager users = _managers.UserManager;
            IUser administrator = User(UserClassTypesEnum.InstallerBasic);

            // The logged-in InstallerExpert may change the InstallerBasic user's password.
            Assert.True(users.ChangePasswordForUser(administrator, "s3cret"));

            Assert.True(users.ChangeCurrentUser(administrator, "s3cret"));
            Assert.Same(administrator, users.CurrentUser);
            // The new password belongs to InstallerBasic only.
            Assert.False(users.ChangeCurrentUser(User(UserClassTypesEnum.InstallerExpert), "s3cret"));
            // The old password, the username, no longer works.
            Assert.False(users.ChangeCurrentUser(administrator, administrator.Username));
            // Now InstallerBasic is logged in, and it may not change the stronger
            // InstallerExpert's password.
            Assert.False(users.ChangePasswordForUser(User(UserClassTypesEnum.InstallerExpert), "other"));

            // Rebuilt over the same AppData folder; the new password still works, so it was
            // written to disk.
            _managers.Dispose();
            _managers = CreateManagers();
            Assert.True(_managers.UserManager.ChangeCurrentUser(User(UserClassTypesEnum.InstallerBasic), "s3cret"));
            Assert.False(_managers.UserManager.ChangeCurrentUser(User(UserClassTypesEnum.InstallerBasic), administrator.Username));
        }

        [Fact]
        public void UserManager_BeforeAnyoneLogsIn_RefusesToChangeTheUserOrAPassword()
        {
            // Fresh managers where nobody has logged in; the constructor's login applied only to
            // the disposed ones.
            _managers.Dispose();
            _managers = CreateManagers();
            UserManager users = _managers.UserManager;
            IUser operatorUser = User(UserClassTypesEnum.Monitor);

            // While CurrentUser is null, each of these four calls is refused.
            Assert.False(users.ChangeCurrentUserNoPasswordRequired(operatorUser));
            Assert.False(users.CanChangePasswordForUser(operatorUser));
            Assert.False(users.ChangePasswordForUser(operatorUser, "s3cret"));
            Assert.False(users.EnableDisablePasswordForUser(operatorUser, false));

            Assert.Null(users.CurrentUser);
            // Logging in with a password still works, using the default of the username.
            Assert.True(users.ChangeCurrentUser(operatorUser, operatorUser.Username));
        }

        /// <summary>
        /// Options > Users Management's password toggle is enabled as EnableDisablePasswordForUser
        /// allows it: for the logged-in user's own password, and for a weaker user's.
        /// </summary>
        [Fact]
        public void UserManager_PasswordToggle_IsAllowedForTheOwnPassword_AndForAWeakerUsersOnly()
        {
            UserManager users = _managers.UserManager;
            LogIn(UserClassTypesEnum.Monitor);
            // The command reaches the managers through WindowManager.Instance, so it runs inside
            // WithWindowManager; Monitor may toggle its own password.
            WithWindowManager(() => Assert.True(new EnabledPasswordCommand().CanExecute(null)));
            // Monitor may not toggle the password of the stronger InstallerBasic user.
            Assert.False(users.CanEnableDisablePasswordForUser(User(UserClassTypesEnum.InstallerBasic)));

            LogIn(UserClassTypesEnum.InstallerExpert);
            Assert.True(users.CanEnableDisablePasswordForUser(users.CurrentUser));
            // InstallerExpert may toggle its own password and that of the weaker InstallerBasic
            // user.
            Assert.True(users.CanEnableDisablePasswordForUser(User(UserClassTypesEnum.InstallerBasic)));
        }
    }
}
