/*
 * Launches a local simulator executable for one model and exposes it as a standalone online device
 * on the loopback address. Setting IsStarted first kills a running process whose name matches the
 * simulator file name. On true it then builds command-line arguments from ConfigurationFolder, an
 * images folder and a per-model data folder, starts the process and links a new IVSDevice to this
 * object through AsSimulator. On false it unlinks and clears OnlineDevice. SetStartParameters and
 * ConfigurationFolder must be set before IsStarted becomes true for them to reach the arguments.
 * The event accessors, startSimulator and SimulatorProcess all lock on this instance.
 */
using System;
using System.IO;
using System.Diagnostics;
using Common.Interfaces.Device;
using Managers;
using Utilities;
using System.Net;
using Common.Interfaces;
using BaseInterfaces.Enums;

namespace DomainObjects.Devices
{
    internal class SimulatorDevice : ISimulatorDevice
    {
        #region variables

        private const string IMAGES_FOLDER_PREFIX = "Images";
        private Action<bool> _isStartedChanged;
        private ApplicationDiagnostics.Diagnostics _diagnostics;
        private bool _isStarted;
        private IIVSDevice _onlineDevice;
        private IDomainObjectsManagerFactory _domainObjectsManagerFactory;
        private LanguagesManager _languagesManager;
        #endregion

        #region events

        /// <summary>
        /// Handlers are combined and removed under the same lock, so concurrent subscriptions do
        /// not overwrite each other's delegate list.
        /// </summary>
        internal event Action<bool> IsStartedChanged
        {
            add
            {
                lock (this)
                {
                    _isStartedChanged = (Action<bool>)Delegate.Combine(_isStartedChanged, value);
                }
            }
            remove
            {
                lock (this)
                {
                    _isStartedChanged = (Action<bool>)Delegate.Remove(_isStartedChanged, value);
                }
            }
        }

        #endregion


        #region constructors

        /// <summary>
        /// Only stores its inputs; no process is started until IsStarted is set to true.
        /// </summary>
        internal SimulatorDevice(IIVSModel simulatedModel, string simulatorDeploymentDirectory, string simulatorNameWithoutExtension, ApplicationDiagnostics.Diagnostics diagnostics, IDomainObjectsManagerFactory domainObjectsManagerFactory, LanguagesManager languagesManager)
        {
            _languagesManager = languagesManager;
            _domainObjectsManagerFactory = domainObjectsManagerFactory;
            _diagnostics = diagnostics;
            _isStarted = false;
            _onlineDevice = null;
            this.SimulatedModel = simulatedModel;
            this.SimulatorRootDirectory = simulatorDeploymentDirectory;
            this.SimulatorFileNameNoExtension = simulatorNameWithoutExtension;
        }

        
        #endregion


        #region methods

            
        /// <summary>
        /// Only stores the values, which startSimulator reads on the next start; it always returns
        /// true.
        /// </summary>
        public bool SetStartParameters(string imagesFolderPath, bool windowVisible)
        {
            UserCustomImagesFolderPath = imagesFolderPath;
            WindowVisible = windowVisible;
            return true;
        }

        /// <summary>
        /// Builds the arguments in a fixed order of -c, then -i, then -d, for example "-c" "C:\cfg"
        /// "-i" "C:\img" "-d" "C:\sim\AppData_F_M". All three are added only when
        /// ConfigurationFolder is set; otherwise the executable runs with no arguments.
        /// </summary>
        private void startSimulator()
        {
            lock (this)
            {
                Process proc = new Process();
                proc.StartInfo.FileName = SimulatorFilePath;
                if (this.ConfigurationFolder != null)
                {
                    proc.StartInfo.Arguments = "\"-c\" \"" + ConfigurationFolder.FullName + "\"";
                    
                    string images = null;
                    // 1 GUI request for a presonalized Output folder
                    if (UserCustomImagesFolderPath != null && UserCustomImagesFolderPath != string.Empty)
                    {
                        // An invalid path makes the DirectoryInfo constructor throw, so the error
                        // is logged and the code falls back to the per-model default folder.
                        try
                        {
                            DirectoryInfo AnalyserImagesFolderInfo = new DirectoryInfo(UserCustomImagesFolderPath);
                            if (AnalyserImagesFolderInfo.Exists)
                            {
                                images = AnalyserImagesFolderInfo.FullName;
                            }
                        }
                        catch (Exception e)
                        {
                            _diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, "Simulator images folder not valid: " + e.ToString());
                        }
                    }
                    // 2 Custom images folder for this analyzer
                    if (images == null) 
                    {
                        DirectoryInfo imgFolder = this.CustomImagesFolder;
                        if (imgFolder.Exists)
                        {
                            images = imgFolder.FullName;
                        }
                        else
                        {
                            _diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Information, "Simulator custom default images folder "+imgFolder.FullName+" does not exist, use default." );
                        }
                    }
                    // When neither folder exists, -i is left out entirely.
                    if (images != null)
                    {
                        proc.StartInfo.Arguments += " \"-i\" \"" + images + "\"";
                    }


                    // Working Directory for each analyser type
                    string privateDir = Path.Combine(SimulatorRootDirectory, "AppData_" + SimulatedModel.FamilyName + "_" + SimulatedModel.ModelName);
                    // The folder is SimulatorRootDirectory\AppData_<FamilyName>_<ModelName>, so
                    // each model keeps its own data. If it cannot be created, -d is omitted and
                    // the start still goes ahead.
                    try
                    {
                        DirectoryInfo privateDirInfo = new DirectoryInfo(privateDir);
                        if (!privateDirInfo.Exists)
                        {
                            privateDirInfo.Create();
                        }
                        proc.StartInfo.Arguments += " \"-d\" \"" + privateDirInfo.FullName + "\"";
                    }
                    catch (Exception e)
                    {
                        _diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, "Private simulator folder not valid: " + e.ToString());
                    }
                }

                _diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Verbose, "Simulator arguments: " + proc.StartInfo.Arguments);
                // The working directory is the simulator root, so relative paths the executable
                // uses resolve there.
                proc.StartInfo.WorkingDirectory = this.SimulatorRootDirectory;
                proc.StartInfo.WindowStyle = this.WindowVisible ? ProcessWindowStyle.Normal : ProcessWindowStyle.Hidden;
                // A failed start is only logged, so IsStarted still goes on to create and attach
                // an OnlineDevice.
                try
                {
                    proc.Start();
                }
                catch( Exception e )
                {
                    _diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Information, e.ToString());
                }
            }
        }
        #endregion

        #region interface

        public bool IsStarted
        {
            get
            {
                return _isStarted;
            }
            // If no matching process exists, SimulatorProcess returns null and the Kill call
            // throws; that case is caught and logged at Verbose level. A true value therefore
            // restarts a simulator that is already running.
            set
            {
                // Always try to kill the existing simulator process
                try
                {
                    SimulatorProcess.Kill();
                }
                catch(Exception e)
                {
                    _diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Verbose, "Cannot kill simulator process: " + e.ToString());
                }

                // The flag is set before the process is started, so a failed start still reports
                // IsStarted as true.
                _isStarted = value;
                if (value)
                {
                    startSimulator();
                    // The device is standalone and uses the default cluster operating mode.
                    IVSDevice dev = new IVSDevice(Common.Interfaces.Device.enumDeviceRoleReduced.Standalone, default(EnumClusterOperatingMode), _domainObjectsManagerFactory, _diagnostics, _languagesManager);
                    dev.StandaloneAddress = IPAddress.Parse("127.0.0.1");
                    // The back-reference lets the device reach this simulator. It is cleared on
                    // stop so the old device no longer points here.
                    dev.AsSimulator = this;
                    OnlineDevice = dev;
                }
                else
                {
                    if (OnlineDevice != null)
                    {
                        (OnlineDevice as IVSDevice).AsSimulator = null;
                    }

                    OnlineDevice = null; 
                }
                // Listeners are notified only after the process and OnlineDevice have been
                // updated, with the value that was just set.
                DelegatesUtilities.InvokeSyncOnInvocationList(_isStartedChanged, value);
            }
        }


        internal string UserCustomImagesFolderPath { get; set; }
        internal bool WindowVisible { get; set; }

        

        public IIVSDevice OnlineDevice
        {
            get
            {
                return _onlineDevice;
            }
            set
            {
                _onlineDevice = value;
            }
        }

        internal DirectoryInfo ConfigurationFolder { get; set; }
        /// <summary>
        /// Computed on every read as
        /// SimulatorRootDirectory\Images\&lt;FamilyName&gt;_&lt;ModelName&gt;. The folder may not
        /// exist, so callers check Exists.
        /// </summary>
        public DirectoryInfo CustomImagesFolder
        {
            get
            {
                string customSimulatorDataFolderName = Path.Combine(
                 this.SimulatorRootDirectory,
                 IMAGES_FOLDER_PREFIX,
                 SimulatedModel.FamilyName + "_" + SimulatedModel.ModelName);
                DirectoryInfo defaultSimulatorDataFolder = new DirectoryInfo(customSimulatorDataFolderName);
                return defaultSimulatorDataFolder;
            }
        }
        #endregion

        private string SimulatorRootDirectory { get; set; }
        public IIVSModel SimulatedModel { get; private set; }

        /// <summary>
        /// The executable is SimulatorRootDirectory\&lt;name&gt;.exe, so the simulator only runs
        /// from the deployment root.
        /// </summary>
        private string SimulatorFilePath
        {
            get
            {
                return Path.Combine(SimulatorRootDirectory, SimulatorFileNameNoExtension + ".exe");
            }
        }
        private string SimulatorFileNameNoExtension { get; set; }

        /// <summary>
        /// Scans all processes and returns the first one whose name equals
        /// SimulatorFileNameNoExtension. ProcessName has no .exe suffix, so the names compare
        /// directly. Returns null when none match, and only the first match is killed.
        /// </summary>
        private Process SimulatorProcess
        {
            get
            {
                lock (this)
                {
                    foreach (Process pr in Process.GetProcesses())
                    {
                        if (pr.ProcessName == SimulatorFileNameNoExtension)
                        {
                            return pr;
                        }
                    }
                    return null;
                }
            }
        }
    }
}
