using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BaseInterfaces;
using BaseInterfaces.Enums;
using Common.Interfaces;
using Common.Interfaces.Device;
using Common.Interfaces.DomainObjects;
using DeviceStandIn;
using Managers;
using Managers.DevicesManager;
using Managers.Enums;
using NetworkCore.Client;
using Xunit;
using StandIn = DeviceStandIn.Program;

namespace IVS.Tests.Managers
{
    /// <summary>
    /// The simulator, defaults, a job copy, image acquisition and the RAM images buffer through the managers, against the device stand-in on 127.0.0.1.
    /// </summary>
    public partial class ManagersTests
    {
        private const string SIMULATED_MODEL = "StandIn_M200";

        [Fact]
        public void SimulatorStart_LaunchesTheInstalledSimulatorWithItsFolders_AndTheProgramReachesIt()
        {
            // Both ports the simulator will bind are checked first. A listener that cannot start
            // means the port is taken, so the test fails with that reason instead of timing out
            // later.
            foreach (int port in new[] { StandIn.DEFAULT_PORT, StandIn.DEFAULT_TERMINAL_PORT })
            {
                var listener = new TcpListener(IPAddress.Loopback, port);
                try
                {
                    listener.Start();
                }
                catch (SocketException e)
                {
                    Assert.Fail("The simulator serves 127.0.0.1:" + port + " (it is given no port), which is taken: " + e.Message);
                }
                finally
                {
                    // Stopping in finally frees each port again, so the launched simulator can
                    // bind it.
                    listener.Stop();
                }
            }

            // Installed as the setup does: the simulator program and its files in the Simulator
            // folder, one configuration folder per simulated model.
            string root = Path.Combine(_folder, "Simulator");
            string built = AppDomain.CurrentDomain.BaseDirectory;
            Directory.CreateDirectory(Path.Combine(root, "Templates"));
            // The executable is copied under the name VersionManager gives the simulator, which is
            // how the catalogue finds the installed program.
            File.Copy(Path.Combine(built, "DeviceStandIn.exe"), Path.Combine(root, new VersionManager().SimulatorNameWithoutExtension + ".exe"));
            foreach (string file in new[] { "Thrift.dll", "NetworkServerThrift.dll" })
            {
                File.Copy(Path.Combine(built, file), Path.Combine(root, file));
            }
            foreach (string file in Directory.GetFiles(Path.Combine(built, "Templates")))
            {
                File.Copy(file, Path.Combine(root, "Templates", Path.GetFileName(file)));
            }
            string configuration = Path.Combine(root, "SimulatorConfigurationFiles", SIMULATED_MODEL);
            Directory.CreateDirectory(configuration);
            // The serial written here is the one checked on the connected device further down.
            File.WriteAllLines(Path.Combine(configuration, "ConfigFile.cfg"), new[] { "ModelName=M200", "SerialNumber=SIM-1" });
            File.Copy(Path.Combine(built, "Templates", "HardwareInfo.xml"), Path.Combine(configuration, "HardwareInfo.xml"));
            string images = Path.Combine(_folder, "MyImages");
            Directory.CreateDirectory(images);

            // The managers are built again once the installation exists, and the catalogue is
            // expected to hold exactly one simulator.
            _managers.Dispose();
            _managers = CreateManagers();
            LogIn(UserClassTypesEnum.InstallerExpert);
            ISimulatorDevice simulator = Assert.Single(_managers.ModelsManager.Catalogue);
            ThriftMatrixClient.THRIFT_DAEMON_PORT = StandIn.DEFAULT_PORT;
            ThriftMatrixClient.TERMINAL_PORT = StandIn.DEFAULT_TERMINAL_PORT;
            try
            {
                Assert.True(simulator.SetStartParameters(images, false));
                simulator.IsStarted = true;

                string[] arguments = null;
                // Polls for the launched process up to 100 times, sleeping 100 ms after each miss,
                // so about 10 seconds.
                for (int attempt = 0; arguments == null && attempt < 100; attempt++, Thread.Sleep(100))
                {
                    arguments = SimulatorProcesses(root).Select(process => process.Value).FirstOrDefault();
                }
                Assert.NotNull(arguments);
                // Only the arguments from "-c" on are compared, since what comes before depends on
                // how the runtime starts the program. For example, "mono-sgen", the .exe path,
                // then "-c", configuration, "-i", images, "-d", the AppData folder.
                int c = Array.IndexOf(arguments, "-c");
                Assert.Equal(new[] { "-c", configuration, "-i", images, "-d", Path.Combine(root, "AppData_" + SIMULATED_MODEL) },
                    arguments.Skip(c).ToArray());

                // Under Mono the launched program starts in a new runtime: wait until it serves.
                for (int attempt = 0; ; attempt++)
                {
                    // The filter lets the SocketException through once attempt reaches 200, so the
                    // wait gives up after about 20 seconds of 100 ms retries.
                    try
                    {
                        new TcpClient("127.0.0.1", StandIn.DEFAULT_PORT).Close();
                        break;
                    }
                    catch (SocketException) when (attempt < 200)
                    {
                        Thread.Sleep(100);
                    }
                }
                _managers.SynchronizationManager.SetUserDevice(simulator);

                IIVSDevice device = _managers.SynchronizationManager.UserDevice;
                Assert.True(device.IsSimulator);
                Assert.Equal("SIM-1", device.SerialNumber);
                Assert.True(Directory.Exists(Path.Combine(root, "AppData_" + SIMULATED_MODEL, "Jobs")));
                _managers.SynchronizationManager.Disconnect(false);
            }
            finally
            {
                // Every matching process is killed even when an assertion failed, so no simulator
                // keeps serving the ports after the test.
                foreach (int process in SimulatorProcesses(root).Select(p => p.Key))
                {
                    using (Process running = Process.GetProcessById(process))
                    {
                        running.Kill();
                        running.WaitForExit(5000);
                    }
                }
            }
        }

        /// <summary>
        /// The processes whose command line names the simulator folder (Mono runs the simulator as
        /// mono-sgen, so its name does not tell), with their arguments.
        /// </summary>
        private static IEnumerable<KeyValuePair<int, string[]>> SimulatorProcesses(string root)
        {
            // Walks Linux's /proc. Entries whose name is not a number are not processes and are
            // skipped.
            foreach (string folder in Directory.GetDirectories("/proc"))
            {
                int id;
                string[] arguments;
                try
                {
                    if (!int.TryParse(Path.GetFileName(folder), out id))
                    {
                        continue;
                    }
                    // /proc/<id>/cmdline separates arguments with NUL bytes; dropping empty
                    // entries removes the trailing one.
                    arguments = File.ReadAllText(Path.Combine(folder, "cmdline")).Split(new[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
                }
                catch (IOException)
                {
                    // A process that exits between the listing and the read makes the read fail,
                    // so it is passed over.
                    continue;
                }
                catch (UnauthorizedAccessException)
                {
                    continue;
                }
                // A process counts when any of its arguments is an .exe path under the simulator
                // folder.
                if (arguments.Any(argument => argument.EndsWith(".exe") && argument.StartsWith(root)))
                {
                    yield return new KeyValuePair<int, string[]>(id, arguments);
                }
            }
        }

        [Fact]
        public void RestoreDefaults_StartupJobOnly_ThenFactoryDefaults_DropTheStartupJobThenTheEnvironment()
        {
            SynchronizationManager synchronization = StartConfiguration();
            // Line1 is saved as the startup job. After reconnecting, the device is made master, so
            // the test can tell which reset removes which.
            synchronization.SaveCurrentJob("Line1", true);
            synchronization.Disconnect(false);
            synchronization = Connect();
            ISynchronizationInformationExtended jobChanges;
            synchronization.ChangeDeviceRole(EnumDeviceRole.Master, out jobChanges);
            Assert.Equal("Line1", _device.GetStartupJob().Name);

            synchronization.BackupRestoreManager.RestoreDefaults(RestoreDefaultsOptionsEnum.StartupJobOnly);

            // StartupJobOnly clears the startup job's name but leaves the master role in place.
            synchronization.RefreshJobList();
            Assert.Equal("", _device.GetStartupJob().Name);
            Assert.True(synchronization.UserDevice.IsMaster);

            synchronization.BackupRestoreManager.RestoreDefaults(RestoreDefaultsOptionsEnum.FactoryDefaults);

            // The menu's full reset: the environment and every job go.
            Assert.False(synchronization.UserDevice.IsMaster);
            // FactoryDefaults removes the role, the Environment.xml file and every file in the
            // Jobs folder.
            Assert.False(File.Exists(Path.Combine(_dataFolder, "Environment.xml")));
            Assert.Empty(Directory.GetFiles(Path.Combine(_dataFolder, "Jobs")));
        }

        [Fact]
        public void JobCopy_EditedInAPopup_BecomesTheDevicesRunningJob()
        {
            // The custom parameters and escape sequences popups edit this copy and hand it back.
            SynchronizationManager synchronization = StartConfiguration();
            IDomainObjectEditingInfo<IJobBase> copy = synchronization.GetCurrentSynchronizationManagerJobCopy();
            var recipe = ((global::DomainObjects.Task)copy.DomainObject.Task).Att.ImageAcquisitionSettings.ImageAcquisitionRecipes.First();
            var exposure = (IParam<int>)((IDomainObject)recipe.CroppingRegions.First())["exposuretime"];
            // The guard makes sure 777 is a real change, so the check on the device cannot pass on
            // the old value.
            Assert.NotEqual(777, exposure.Value);

            exposure.Value = 777;
            synchronization.SetCurrentSynchronizationManagerJobCopy(copy);

            // The device's parameter is found through the recipe's ParamId, so it reads the very
            // recipe edited in the copy.
            Assert.Equal("777", _device.GetParameterByXPath("//imageacquisitionrecipe[@paramId='" + recipe.ParamId + "']/croppingregion/exposuretime/value"));
        }

        [Fact]
        public void AcquireImageAndResults_BringsTheDevicesImage_ThenTheResultsOnIt()
        {
            // An 8 by 6 image filled with grey 90 makes each colour byte of the first pixel equal
            // 90.
            SaveImage("part.bmp", 8, 6, Color.FromArgb(90, 90, 90));
            SynchronizationManager synchronization = StartConfiguration();
            var received = new List<IDeviceData>();
            var delivered = new ManualResetEvent(false);
            // The handler locks the list because data can arrive on another thread. It signals
            // once two items have arrived.
            synchronization.NewDataFromDevice += data =>
            {
                lock (received)
                {
                    received.Add(data);
                    if (received.Count == 2)
                    {
                        delivered.Set();
                    }
                }
            };

            synchronization.AcquireImageAndResults(synchronization.CurrentIar);

            Assert.True(delivered.WaitOne(5000));
            List<IDeviceData> firstTwo;
            lock (received)
            {
                // The first two are copied under the lock, since more data may still arrive.
                firstTwo = received.GetRange(0, 2);
            }
            // The results come without an image, so the view adds one filmstrip entry and updates
            // it with them; their result image is the one acquired.
            Assert.Null(firstTwo[1].IarImage);
            foreach (MemoryStream image in new[] { firstTwo[0].IarImage, firstTwo[1].ImagesResult.Single() })
            {
                byte[] bmp = image.ToArray();
                // The BMP header holds the width at offset 18 and the height at 22. A height of -6
                // means rows stored top to bottom.
                Assert.Equal(8, BitConverter.ToInt32(bmp, 18));
                Assert.Equal(-6, BitConverter.ToInt32(bmp, 22));
                // Offset 10 holds where pixel data starts; its first byte is the first pixel's
                // blue, 90 here.
                Assert.Equal(90, bmp[BitConverter.ToInt32(bmp, 10)]);
            }
            // Both the image and its results carry the acquired recipe's ParamId.
            Assert.All(firstTwo, data => Assert.Equal(synchronization.CurrentIar.ParamId, data.IarId));
        }

        [Fact]
        public void RamImagesBuffer_TheDevicesImagesAreSaved_TheOldestGoingOutBeyondTheLimit()
        {
            // Each image takes about 0.8 MB, so 1 MB holds one of them.
            SaveImage("a.bmp", 450, 450, Color.Red);
            byte[] newest = SaveImage("b.bmp", 450, 450, Color.Blue);
            SynchronizationManager synchronization = StartConfiguration();
            string saved = Path.Combine(_folder, "SavedImages");
            // The buffer folder for a device is named from its family name and serial.
            string deviceFolder = Path.Combine(saved, synchronization.UserDevice.FamilyName + "-" + SERIAL);
            Directory.CreateDirectory(deviceFolder);
            // An older file already sits in that folder, with the same bytes as b.bmp.
            File.WriteAllBytes(Path.Combine(deviceFolder, "old.bmp"), newest);
            IList<string> files;

            synchronization.GetRamImageBufferFiles(saved, 1, out files);

            // With a 1 MB limit only the newest image stays: a.bmp and old.bmp are removed, and
            // the returned list matches the folder exactly.
            Assert.Equal(new[] { Path.Combine(deviceFolder, "b.bmp") }, files);
            Assert.Equal(files.ToArray(), Directory.GetFiles(deviceFolder));
            Assert.Equal(newest, File.ReadAllBytes(files[0]));
        }

        /// <summary>
        /// An image of one colour in the device's images folder; its bytes.
        /// </summary>
        private byte[] SaveImage(string name, int width, int height, Color color)
        {
            string path = Path.Combine(_imagesFolder, name);
            using (var bitmap = new Bitmap(width, height))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(color);
                }
                bitmap.Save(path, ImageFormat.Bmp);
            }
            // The bytes are returned so a test can compare them with files saved from the device.
            return File.ReadAllBytes(path);
        }
    }
}
