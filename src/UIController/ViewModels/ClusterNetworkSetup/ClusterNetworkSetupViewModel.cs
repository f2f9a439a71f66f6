namespace UIController.ViewModels.ClusterNetworkSetup
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;
    using GalaSoft.MvvmLight.CommandWpf;
    using Localization;
    using Common.Interfaces.Device;
    using UIController.Base;
    using UIController.ViewModels.Base;
    using UIController.ViewModels.DeviceJobSelection;
    using UIController.ViewModels.DeviceJobSelection.UserControls;
    using UIController.WindowsInterfaces;
    using Common.Interfaces;
    using ApplicationDiagnostics;
    using UIController.Helpers;
    using UIController.Commands;
    using GalaSoft.MvvmLight.Messaging;
    using Common.Helpers;
    using Common.Interfaces.DomainObjects;
    using System.IO;
    using Common.Interfaces.DialogWindows;
    using System.Windows.Media;
    using BaseInterfaces;
    using Managers;
    using Managers.Exceptions;
    using BaseInterfaces.Enums;
    using Managers.Enums;

    /// <summary>
    /// This class contains the logic, for the "ClusterNetworkSetupViewModel" usercontrol, for a better presentation in the UI.
    /// </summary>
    public class ClusterNetworkSetupViewModel : IvsWindowViewModelBase
    {
        #region Constants

        /// <summary>
        /// The multi device tasks constant
        /// </summary>
        private const string MULTI_DEVICE_TASKS = "multidevicetasks";

        #endregion

        #region Fields

        /// <summary>
        /// Keeps whether the user is currently on the tab with instructions or not
        /// </summary>
        private bool _isHelpTabItemSelected;

        /// <summary>
        /// Holds whether the Help tab item in the Left Panel item should be hidden
        /// </summary>
        private bool _isHelpTabItemHidden;

        /// <summary>
        /// Holds whether the online devices panel should be hiden in the UI
        /// </summary>
        private bool _isOnlineDevicesPanelHidden;

        /// <summary>
        /// If true, the user is currelty on the simulator tab instead of the online devices
        /// </summary>
        private bool _isSimulatorsPanelSelected;

        /// <summary>
        /// The command that switches the user from the onlien tab to the simulator tab
        /// </summary>
        private ICommand _showSimulatorsPanelCommand;

        /// <summary>
        /// The command that shows the user the instructions for the setup page
        /// </summary>
        private ICommand _showHelpPanelCommand;

        /// <summary>
        /// Holds whether the "OnlineDevicesPanel" is currently selected or not
        /// </summary>
        private bool _isOnlineDevicesPanelSelected;

        /// <summary>
        /// The phase mode command
        /// </summary>
        private ICommand _phaseModeCommand;

        /// <summary>
        /// The apply changes command
        /// </summary>
        private ICommand _applyChangesCommand;

        /// <summary>
        /// The command used to start the autoset procedure
        /// </summary>
        private ICommand _startAutosetCommand;

        /// <summary>
        /// The pack track command
        /// </summary>
        private ICommand _packTrackCommand;

        /// <summary>
        /// The manage configuration command
        /// </summary>
        private ICommand _manageConfigurationCommand;

        /// <summary>
        /// The multi data command
        /// </summary>
        private ICommand _multiDataCommand;

        /// <summary>
        /// The master
        /// </summary>
        private IMaster _master;

        /// <summary>
        /// Indicates of a cluster was changed
        /// </summary>
        private bool _clusterWasChanged;

        /// <summary>
        /// The _hasResetSlaveFunctionalityImplemented
        /// </summary>
        private bool _hasResetSlaveFunctionalityImplemented;

        /// <summary>
        /// The task list in the right panel
        /// </summary>
        private ObservableCollection<TaskItem> _taskList;

        #endregion

        #region Constructor
        #region Public
        /// <summary>
        /// Initializes a new instance of the <see cref="ClusterNetworkSetupViewModel"/> class.
        /// </summary>
        /// <param name="mainWindow">The main UIcontroller window</param>
        /// <param name="netautoset">if set to <c>true</c> [netautoset].</param>
        public ClusterNetworkSetupViewModel(IMainWindow mainWindow, bool netautoset = true) : base(mainWindow)
        {
            // The collection must exist before FillCatalogue runs, because FillCatalogue clears
            // and fills it.
            this.FreeSlaveDevices = new ObservableCollection<ISimulatorDevice>();
            this.FillCatalogue();
            // This is created before RegisterHandlers so that a topology refresh arriving right
            // after subscription has a list to merge into.
            this.ClusterSlaves = new ObservableCollection<SlaveWrapper>();

            //Register the events which are called when the state of the device has changed
            this.RegisterHandlers();

            // the online devices tab will be initialy hidden and the simulators one will be the one the user will see instead
            this.IsOnlineDevicesPanelHidden = true;

            // Master is set before the autoset check below, which reads Master.ClusterSlaves. The
            // setter also raises a change notification for IsMultiDeviceTasksPresent.
            this.Master = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.AsMaster;

            // The change session must be open before the drop container is built, because the
            // container takes its cluster configuration from SessionEnvironment.Cluster.
            this.SessionEnvironment = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.BeginDeviceEnvironmentChangeSession();

            this.OnlineDeviceDropContainer = new OnlineDeviceDropContainerViewModel { DataContextObject = new OnlineDeviceDropContainerDataContext { UserDevice = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice, Cluster = (this.SessionEnvironment.Cluster as IClusterType).DeviceClusterConfiguration } };

            // This is queried once here. SlaveWrapper instances created later receive this cached
            // value rather than asking again.
            this._hasResetSlaveFunctionalityImplemented = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.HasFunctionalityImplemented("ResetSlave");
            if (this.Master != null)
            {
                // Automatic discovery starts only when the master has no secondary devices yet and
                // the caller has not passed false for netautoset.
                if (!this.Master.ClusterSlaves.Any() && netautoset)
                {
                    // Invoke is synchronous, so the constructor does not finish until Autoset and
                    // its dialog have completed on the UI thread.
                    Application.Current.Dispatcher.Invoke(
                        (Action)(
                            () =>
                            {
                                // Autoset returns false only when net autoset could not be
                                // started. In that case the screen falls back to the startup view.
                                if (!Autoset())
                                {
                                    try
                                    {
                                        // Any exception from the navigation call is caught and
                                        // ignored, so construction still completes.
                                        WindowManager.Instance.GoToStartupAsync();
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                       ));
                }

                // The master's slaves are shown at once; the topology refreshes bring later changes.
                this.OnClusterTopologyRefreshed();
            }

            // Each command getter creates its command on first access, so this list holds the same
            // command instances that bindings get from the properties.
            this.TaskList = new ObservableCollection<TaskItem>
                                {
                                    new TaskItem { TaskCommand = this.StartAutosetCommand, TranslationId = "ClusterSetup.StartAutoset", Description = "DiscoveryImage" },
                                    new TaskItem { TaskCommand = this.ManageConfigurationCommand, TranslationId = "ClusterSetup.ManageConfiguration", Description = "ManageConfiguration" },
                                    new TaskItem { TaskCommand = this.MultiDataCommand, TranslationId = "ClusterSetup.DefaultMultiData", Description = "MultidataConfiguration" },
                                    new TaskItem { TaskCommand = this.PhaseModeCommand, TranslationId = "ClusterSetup.PhaseMode", Description = "PhaseFieldImage" },
                                    new TaskItem { TaskCommand = this.PackTrackCommand, TranslationId = "ClusterSetup.PackTrack", Description = "PackTrackImage" }
                                };
            //// NOTE: Do not call StartAutoset CommandExecuted method from here.Emits to blocking system
        }
        #endregion

        #endregion

        #region Properties
        #region Public

        /// <summary>
        /// Gets or sets the free slave devices.
        /// </summary>
        /// <value>
        /// The free slave devices.
        /// </value>
        public ObservableCollection<ISimulatorDevice> FreeSlaveDevices { get; set; }

        /// <summary>
        /// Gets or sets the online device drop container.
        /// </summary>
        /// <value>
        /// The online device drop container.
        /// </value>
        public OnlineDeviceDropContainerViewModel OnlineDeviceDropContainer { get; set; }

        /// <summary>
        /// Gets or sets the task list.
        /// </summary>
        /// <value>
        /// The task list.
        /// </value>
        public ObservableCollection<TaskItem> TaskList
        {
            get
            {
                return this._taskList;
            }

            set
            {
                this._taskList = value;
                this.RaisePropertyChanged("TaskList");
            }
        }

        /// <summary>
        /// Gets or sets the master.
        /// </summary>
        /// <value>
        /// The master.
        /// </value>
        public IMaster Master
        {
            get
            {
                return this._master;
            }

            set
            {
                this._master = value;
                this.RaisePropertyChanged("Master");
                this.RaisePropertyChanged("IsMultiDeviceTasksPresent");
            }
        }
        #endregion
        #region Internal

        /// <summary>
        /// Gets or sets the session environment.
        /// </summary>
        /// <value>
        /// The session environment.
        /// </value>
        private IEnvironmentBase SessionEnvironment { get; set; }
        #endregion

        #region Public

        /// <summary>
        /// Gets a value indicating whether this instance is multi device tasks present.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is multi device tasks present; otherwise, <c>false</c>.
        /// </value>
        public bool IsMultiDeviceTasksPresent
        {
            get
            {
                if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice != null)
                {
                    MemoryStream myActiveTaskList = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.ToolbarTasksStream;
                    // The stream is rewound before reading, so the whole task list is read no
                    // matter where an earlier reader left the position.
                    myActiveTaskList.Position = 0;
                    StreamReader sr = new StreamReader(myActiveTaskList);
                    // This is a plain substring test on the full stream text for
                    // MULTI_DEVICE_TASKS.
                    return sr.ReadToEnd().Contains(MULTI_DEVICE_TASKS);
                }

                // With no user device, multi-device tasks are reported as absent.
                return false;
            }
        }

        /// <summary>
        /// Gets the show help tab item command.
        /// </summary>
        /// <value>
        /// The show help tab item command.
        /// </value>
        public ICommand ShowHelpTabItemCommand
        {
            get
            {
                // The command is created once, on first access, and reused afterwards.
                return this._showHelpPanelCommand ?? (this._showHelpPanelCommand =
                    new RelayCommand(this.ShowHelpPanelCommandExecuted, this.CanShowHelpPanelCommandExecute));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user is currently using the help tab.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is help tab item selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsHelpTabItemSelected
        {
            get
            {
                return this._isHelpTabItemSelected;
            }

            set
            {
                if (this._isHelpTabItemSelected == value)
                {
                    return;
                }

                this._isHelpTabItemSelected = value;
                this.RaisePropertyChanged("IsHelpTabItemSelected");
            }
        }

        /// <summary>
        /// Gets or sets the is help tab item hidden.
        /// </summary>
        /// <value>
        /// The help tab item.
        /// </value>
        public bool IsHelpTabItemHidden
        {
            get
            {
                return this._isHelpTabItemHidden;
            }

            set
            {
                if (this._isHelpTabItemHidden == value)
                {
                    return;
                }

                this._isHelpTabItemHidden = value;
                this.RaisePropertyChanged("IsHelpTabItemHidden");
            }
        }

        /// <summary>
        /// Gets the show simulator panel command.
        /// </summary>
        /// <value>
        /// The show simulator panel command.
        /// </value>
        public ICommand ShowSimulatorsPanelCommand
        {
            get
            {
                return this._showSimulatorsPanelCommand ?? (this._showSimulatorsPanelCommand =
                    new RelayCommand(this.ShowSimulatorsPanelCommandExecuted, this.CanShowSimulatorsPanelCommandExecute));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is simulator panel selected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is simulator panel selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsSimulatorsPanelSelected
        {
            get
            {
                return this._isSimulatorsPanelSelected;
            }

            set
            {
                if (this._isSimulatorsPanelSelected == value)
                {
                    return;
                }

                this._isSimulatorsPanelSelected = value;
                this.RaisePropertyChanged("IsSimulatorsPanelSelected");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is online devices panel hidden.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is online devices panel hidden; otherwise, <c>false</c>.
        /// </value>
        public bool IsOnlineDevicesPanelHidden
        {
            get
            {
                return this._isOnlineDevicesPanelHidden;
            }

            set
            {
                if (this._isOnlineDevicesPanelHidden == value)
                {
                    return;
                }

                this._isOnlineDevicesPanelHidden = value;
                this.RaisePropertyChanged("IsOnlineDevicesPanelHidden");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is online devices panel selected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is online devices panel selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsOnlineDevicesPanelSelected
        {
            get
            {
                return this._isOnlineDevicesPanelSelected;
            }

            set
            {
                if (this._isOnlineDevicesPanelSelected == value)
                {
                    return;
                }

                this._isOnlineDevicesPanelSelected = value;
                this.RaisePropertyChanged("IsOnlineDevicesPanelSelected");
            }
        }

        /// <summary>
        /// Gets or sets the show online devices panel command.
        /// </summary>
        /// <value>
        /// The show online devices panel command.
        /// </value>
        public ICommand ShowOnlineDevicesPanelCommand { get; set; }

        /// <summary>
        /// Gets the pack track command.
        /// </summary>
        /// <value>
        /// The pack track command.
        /// </value>
        public ICommand PackTrackCommand
        {
            get
            {
                // The command is bound to the user device that exists at first access. It is not
                // recreated when OnDeviceReconnected replaces Master.
                return this._packTrackCommand ?? (this._packTrackCommand = new ClusterPackTrackCalibrationCommand(WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice));
            }
        }

        /// <summary>
        /// Determines whether the pack track command can execute.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the pack track functionality is available; otherwise, <c>false</c>.
        /// </returns>
        private bool CanPackTrackComandExecute()
        {
            return this.HasPackTrackFunctionality;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has pack track functionality.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has pack track functionality; otherwise, <c>false</c>.
        /// </value>
        private bool HasPackTrackFunctionality { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance has reset slave functionality implemented.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has reset slave functionality implemented; otherwise, <c>false</c>.
        /// </value>
        public bool HasResetSlaveFunctionalityImplemented
        {
            get { return this._hasResetSlaveFunctionalityImplemented; }
        }

        /// <summary>
        /// Gets the start autoset command.
        /// </summary>
        /// <value>
        /// The start autoset command.
        /// </value>
        public ICommand StartAutosetCommand
        {
            get
            {
                // Runs autoset without a can-execute check, so the task can be started at any
                // time.
                return this._startAutosetCommand ?? (this._startAutosetCommand =
                    new RelayCommand(this.StartAutosetCommandExecuted));
            }
        }

        /// <summary>
        /// Gets the apply changes command.
        /// </summary>
        /// <value>
        /// The apply changes command.
        /// </value>
        public ICommand ApplyChangesCommand
        {
            get
            {
                return this._applyChangesCommand ?? (this._applyChangesCommand = new RelayCommand(this.ApplyChangesCommandExecuted));
            }
        }

        /// <summary>
        /// Gets the phase mode command.
        /// </summary>
        /// <value>
        /// The phase mode command.
        /// </value>
        public ICommand PhaseModeCommand
        {
            get
            {
                return this._phaseModeCommand ?? (this._phaseModeCommand = new ClusterPhaseModeCommand(WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice));
            }
        }
        #endregion

        #region Internal

        /// <summary>
        /// Gets the manage configuration command.
        /// </summary>
        /// <value>
        /// The manage configuration command.
        /// </value>
        public ICommand ManageConfigurationCommand
        {
            get
            {
                return this._manageConfigurationCommand ?? (this._manageConfigurationCommand = new ClusterManageConfigurationCommand(WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice));
            }
        }

        /// <summary>
        /// Gets the multi data command.
        /// </summary>
        /// <value>
        /// The multi data command.
        /// </value>
        public ICommand MultiDataCommand
        {
            get
            {
                return this._multiDataCommand ?? (this._multiDataCommand = new ClusterMultiDataConfigurationCommand(WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice));
            }
        }
        #endregion
        #endregion

        #region Methods
        #region Public

        /// <summary>
        /// Registers the handlers.
        /// </summary>
        public void RegisterHandlers()
        {
            // Every handler added here must be removed in UnRegisterHandlers; otherwise the
            // SynchronizationManager keeps this view model alive and keeps calling it.
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.DeviceReconnected += this.OnDeviceReconnected;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ClusterTopologyRefreshed += this.OnClusterTopologyRefreshed;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.EnvironmentChangeSessionActiveChanged += this.OnEnvironmentChangeSessionActiveChanged;
        }

        /// <summary>
        /// Called when [environment change session active changed].
        /// </summary>
        /// <param name="obj">The obj.</param>
        private void OnEnvironmentChangeSessionActiveChanged(IEnvironmentBase obj)
        {
            // Later add and remove calls work against whichever session was announced most
            // recently.
            this.SessionEnvironment = obj;
        }

        /// <summary>
        /// Called when [cluster topology refreshed].
        /// </summary>
        private void OnClusterTopologyRefreshed()
        {
            // The merge runs on the UI thread because it changes ClusterSlaves, which the view is
            // bound to. BeginInvoke only queues the work, so this method returns before the merge
            // has run.
            System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)delegate
            {
                // This first pass adds master slaves that are missing from ClusterSlaves and
                // updates the ones already present, matching them by reading point net address.
                foreach (Common.Interfaces.Device.IIVSSlave slave in this.Master.ClusterSlaves)
                {
                    var currentslave = this.ClusterSlaves.FirstOrDefault(s => s.SlaveDevice.Theorical.ClusterIdentifier.ClusterReadingPointNetAddress == slave.Theorical.ClusterIdentifier.ClusterReadingPointNetAddress);
                    if (currentslave == null)
                    {
                        // The matching configuration may be absent, in which case null is passed
                        // to the wrapper.
                        INetworkDeviceType otherConfig = ((SessionEnvironment.Cluster as IClusterType).ClusterArray.ClusterConfigurations.FirstOrDefault(s => s.ClusterReadingPointNetAddress == slave.Theorical.ClusterIdentifier.ClusterReadingPointNetAddress));
                        SlaveWrapper newslave = new SlaveWrapper(slave, otherConfig, this.HasResetSlaveFunctionalityImplemented);
                        // ClusterSlaves is kept sorted by the numeric value of the net address. A
                        // new address larger than the last one is appended. For example, with
                        // addresses 2, 5, 9 a new 12 is appended, while a new 7 goes to the else
                        // branch. int.Parse throws if an address is not numeric.
                        if (this.ClusterSlaves.Any() && int.Parse(this.ClusterSlaves.Last().ClusterReadingPointNetAddress) < int.Parse(newslave.ClusterReadingPointNetAddress))
                        {
                            this.ClusterSlaves.Add(newslave);
                        }
                        else
                        {
                            // The new device is inserted before the first entry with a larger
                            // address. For example, 7 is placed before 9, giving 2, 5, 7, 9. When
                            // the list is empty, nothing is found and the device is simply added.
                            SlaveWrapper currentSlavo = this.ClusterSlaves.FirstOrDefault(s => int.Parse(s.ClusterReadingPointNetAddress) > int.Parse(newslave.ClusterReadingPointNetAddress));
                            if (currentSlavo != null)
                            {
                                this.ClusterSlaves.Insert(this.ClusterSlaves.IndexOf(currentSlavo), newslave);
                            }
                            else
                            {
                                this.ClusterSlaves.Add(newslave);
                            }
                        }
                    }
                    else
                    {
                        // Right after a local add or remove, false is passed; on ordinary
                        // refreshes, true is passed.
                        currentslave.UpdateProperties(slave, !this._clusterWasChanged);
                    }
                }

                // The change flag covers exactly one refresh pass and is cleared here, once that
                // pass has used it.
                if (this._clusterWasChanged)
                {
                    this._clusterWasChanged = false;
                }

                // The loop runs over a copy so that items can be removed from ClusterSlaves while
                // enumerating.
                foreach (SlaveWrapper item in new ObservableCollection<SlaveWrapper>(this.ClusterSlaves))
                {
                    // Wrappers whose address no longer appears among the master's slaves are
                    // dropped from the view.
                    if (this.Master.ClusterSlaves.All(s => s.Theorical.ClusterIdentifier.ClusterReadingPointNetAddress != item.ClusterReadingPointNetAddress))
                    {
                        this.ClusterSlaves.Remove(item);
                    }
                }

                // Configurations in the session whose address matches no current master slave are
                // removed, keeping the session in step with the detected topology.
                if ((this.SessionEnvironment.Cluster as IClusterType).ClusterArray != null)
                {
                    // The configurations are iterated from a copy because the loop removes from
                    // the original collection.
                    foreach (var device in new ObservableCollection<INetworkDeviceType>((this.SessionEnvironment.Cluster as IClusterType).ClusterArray.ClusterConfigurations))
                    {
                        if (this.Master.ClusterSlaves.All(s => s.Theorical.ClusterIdentifier.ClusterReadingPointNetAddress != device.ClusterReadingPointNetAddress))
                        {
                            (this.SessionEnvironment.Cluster as IClusterType).ClusterArray.ClusterConfigurations.Remove(device);
                        }
                    }
                }
            });

            // This notification is raised directly, before the queued merge has run. It does not
            // go through the setter, so IsMultiDeviceTasksPresent is not re-notified here.
            this.RaisePropertyChanged("Master");
        }

        /// <summary>
        /// Called when [device reconnected].
        /// </summary>
        private void OnDeviceReconnected()
        {
            // A reconnect starts a fresh change session first, then Master is reloaded from the
            // reconnected device, and its setter notifies the view.
            this.SessionEnvironment = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.BeginDeviceEnvironmentChangeSession();
            this.Master = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.AsMaster;
        }

        /// <summary>
        /// Gets or sets the collection of online devices.
        /// </summary>
        /// <value>
        /// The detected slaves.
        /// </value>
        public ObservableCollection<SlaveWrapper> ClusterSlaves
        {
            get;
            set;
        }

        /// <summary>
        /// Unregisters the handlers.
        /// </summary>
        public void UnRegisterHandlers()
        {
            // These must mirror RegisterHandlers exactly.
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.DeviceReconnected -= this.OnDeviceReconnected;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ClusterTopologyRefreshed -= this.OnClusterTopologyRefreshed;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.EnvironmentChangeSessionActiveChanged -= this.OnEnvironmentChangeSessionActiveChanged;
        }
        #endregion

        #region Internal

        /// <summary>
        /// Fills the catalogue.
        /// </summary>
        private void FillCatalogue()
        {
            // Clearing first makes the method repeatable without creating duplicate catalogue
            // entries.
            this.FreeSlaveDevices.Clear();
            foreach (ISimulatorDevice catalogueItem in WindowManager.Instance.UIControllerComponent.Managers.ModelsManager.Catalogue)
            {
                this.FreeSlaveDevices.Add(catalogueItem);
            }
        }

        /// <summary>
        /// Starts the autoset command executed.
        /// </summary>
        private void StartAutosetCommandExecuted()
        {
            // Autoset runs on a thread-pool thread through the delegate's BeginInvoke, and its
            // result is discarded. Calling it synchronously from the constructor is avoided, as
            // the note there says.
            new Func<bool>(this.Autoset).BeginInvoke(null, null);
        }

        /// <summary>
        /// Applies the changes command executed.
        /// </summary>
        private void ApplyChangesCommandExecuted()
        {
            // Expected serial numbers are overwritten only when the user answers Yes.
            if (WindowManager.Instance.ShowMessageBox(
                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.UpdateSlaveSerials.Text", "Text", string.Empty),
                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.EnvironmentChanged.Title", "Text", string.Empty),
                    MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                //Update expected slave serial numbers
                foreach (IIVSSlave item in this.Master.ClusterSlaves)
                {
                    // Each detected slave updates at most the first expected slave whose
                    // ClusterIdentifier equals its own. Expected slaves with no detected match
                    // keep their serial.
                    foreach (IExpectedSlave expectedSlave in this.SessionEnvironment.Cluster.ExpectedSlaves)
                    {
                        if (item.Theorical.ClusterIdentifier.Equals(expectedSlave.ClusterIdentifier))
                        {
                            // The detected serial number becomes the expected one.
                            expectedSlave.ExpectedSerialNumber = item.DetectedSerialNumber;
                            break;
                        }
                    }
                }

                // The session is sent to the device as add and remove send it.
                this.updateEnvironmentOnDeviceAndRefreshView();
            }
        }

        /// <summary>
        /// Autosets this instance.
        /// </summary>
        /// <returns></returns>
        private bool Autoset()
        {
            // When net autoset cannot start, the problem is both logged and shown to the user, and
            // false is returned so the constructor can leave the screen. A user not allowed to run
            // it is told so the same way.
            try
            {
                if (!WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.StartNetAutoset())
                {
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, "Cannot start net autoset.");
                    WindowManager.Instance.ShowMessageBox("Cannot start net autoset.");
                    return false;
                }
            }
            catch (UserNotAllowedException exception)
            {
                DeviceSelectionHelper.ManageException(exception);
                return false;
            }

            // Session and Master are reloaded only when the autoset dialog returns true. Otherwise
            // the method still returns true and the current state stays as it was.
            if (WindowManager.Instance.ShowAsDialog(typeof(INetworkAutosetWindow)))
            {
                this.SessionEnvironment = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.BeginDeviceEnvironmentChangeSession();
                this.Master = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.AsMaster;
            }

            return true;
        }

        /// <summary>
        /// Finds the anchestor.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="current">The current.</param>
        /// <returns></returns>
        public T FindAnchestor<T>(DependencyObject current)
            where T : DependencyObject
        {
            // The starting element itself is tested before its visual parents.
            do
            {
                if (current is T)
                {
                    return (T)current;
                }

                current = VisualTreeHelper.GetParent(current);
            }
            while (current != null);

            // Null is returned when no element of type T is found up to the root.
            return null;
        }

        /// <summary>
        /// Online devices panel command method
        /// </summary>
        private void ShowOnlineDevicesPanelCommandExecuted()
        {
            // The panel is un-hidden before it is selected.
            this.IsOnlineDevicesPanelHidden = false;
            this.IsOnlineDevicesPanelSelected = true;
        }

        /// <summary>
        /// Determines whether this instance [can show help panel command execute].
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance [can show help panel command execute]; otherwise, <c>false</c>.
        /// </returns>
        private bool CanShowHelpPanelCommandExecute()
        {
            return true;
        }

        /// <summary>
        /// Determines whether this instance [can show simulators panel command execute].
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance [can show simulators panel command execute]; otherwise, <c>false</c>.
        /// </returns>
        private bool CanShowSimulatorsPanelCommandExecute()
        {
            return true;
        }

        /// <summary>
        /// Shows the simulators panel command executed.
        /// </summary>
        private void ShowSimulatorsPanelCommandExecuted()
        {
            this.IsOnlineDevicesPanelHidden = false;
            this.IsOnlineDevicesPanelSelected = false;
        }

        /// <summary>
        /// Shows the help panel command executed.
        /// </summary>
        private void ShowHelpPanelCommandExecuted()
        {
            // This shows the help tab without selecting it.
            this.IsHelpTabItemHidden = false;
            this.IsHelpTabItemSelected = false;
        }

        /// <summary>
        /// Adds the cluster device.
        /// </summary>
        public void AddClusterDevice()
        {
            (this.SessionEnvironment.Cluster as IClusterType).AddNewClusterConfiguration();
            // The flag makes the next topology refresh pass false to UpdateProperties, and that
            // refresh then clears it.
            this._clusterWasChanged = true;
            // The change is pushed to the device; when that succeeds, Master is reloaded.
            this.updateEnvironmentOnDeviceAndRefreshView();
        }

        /// <summary>
        /// Replaces the cluster device.
        /// </summary>
        /// <param name="newDevice">The new device.</param>
        /// <param name="oldDevice">The old device.</param>
        public void ReplaceClusterDevice(IModel newDevice, ISlave oldDevice)
        {
        }

        /// <summary>
        /// Removes a device from the cluster
        /// </summary>
        /// <param name="dataContextObject"></param>
        public void RemoveDevice(Object dataContextObject)
        {
            // Only slave wrappers can be removed; any other object is ignored.
            if (!(dataContextObject is SlaveWrapper))
            {
                return;
            }

            (this.SessionEnvironment.Cluster as IClusterType).RemoveClusterConfiguration(((dataContextObject as SlaveWrapper).SlaveDevice).Theorical);

            // The wrapper is removed from the view right away, without waiting for the next
            // topology refresh.
            this.ClusterSlaves.Remove(dataContextObject as SlaveWrapper);
            this._clusterWasChanged = true;
            this.updateEnvironmentOnDeviceAndRefreshView();
        }

        /// <summary>
        /// Starts the configuration on selected device.
        /// </summary>
        public void StartConfigurationOnSelectedDevice()
        {
            // A new command is created for each call, bound to the current user device.
            OpenCurrentConfigurationOnSelectedDeviceCommand cmd = new OpenCurrentConfigurationOnSelectedDeviceCommand(WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice);
            cmd.Execute(null);
        }

        /// <summary>
        /// Edits the device.
        /// </summary>
        /// <param name="dataContextObject">The data context object.</param>
        public void EditDevice(Object dataContextObject)
        {
            // The setup view is reloaded only when the edit dialog is accepted.
            if (!WindowManager.Instance.ShowAsDialog(typeof(IEnvironmentDeviceDescriptionConfigurationPopup), dataContextObject))
            {
                return;
            }

            //Refresh u2
            WindowManager.Instance.SetContentPlaceholder(typeof(IClusterNetworkSetupView), false, null, false);
        }

        /// <summary>
        /// Slaves the reset device.
        /// </summary>
        /// <param name="dataContextObject">The data context object.</param>
        public void SlaveResetDevice(Object dataContextObject)
        {
            if (!(dataContextObject is SlaveWrapper))
            {
                return;
            }

            // Only an explicit No cancels; any other result goes ahead with the reset.
            if (WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.ResetConfirmation.Text", "Text", string.Empty), WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.ResetConfirmation.Title", "Text", string.Empty), MessageBoxButton.YesNo) == MessageBoxResult.No)
            {
                return;
            }

            try
            {
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ResetSlave(((dataContextObject as SlaveWrapper).SlaveDevice).Theorical.ClusterIdentifier);
            }
            catch (NotImplementedException)
            {
                // When the manager does not implement remote reset, the user is told to restart
                // the slave by hand. Other exceptions propagate to the caller.
                WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.EnvironmentChanged.SlaveMustBeManuallyRestarted", "Text", string.Empty));
            }
        }

        /// <summary>
        /// Edits the device.
        /// </summary>
        /// <param name="dataContextObject">The data context object.</param>
        public void EditSlaveEnvDevice(Object dataContextObject)
        {
            // This receives the result code from ShowAsDialogWithResult below.
            int dialogResult = 0;
            if (!(dataContextObject is SlaveWrapper))
            {
                return;
            }

            try
            {
                // Calibration info is fetched first, but only when the manager reports support for
                // it.
                if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.HasFunctionalityImplemented("PackTrackSlaveInfo"))
                {
                    try
                    {
                        WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.PackTrackGetLastCalibrationInfoSlave(((dataContextObject as SlaveWrapper).SlaveDevice).Theorical.ClusterIdentifier);
                    }
                    catch (Exception)
                    {
                        // Any failure during the fetch is reported to the caller as a cancelled
                        // device connection, and the dialog is not shown.
                        throw new DeviceConnectionException(DeviceConnectionResultEnum.Failed);
                    }
                }
            }
            catch (Exception)
            {
                throw new DeviceConnectionException(DeviceConnectionResultEnum.Failed);
            }

            // Only a result of -1 from an unsuccessful dialog is treated as cancellation. Any
            // other unsuccessful result returns quietly.
            if (!WindowManager.Instance.ShowAsDialogWithResult(typeof(IDeviceEnvirnmentConfigurationPopup), out dialogResult, (dataContextObject as SlaveWrapper).SlaveDevice.Theorical.ClusterIdentifier))
            {
                if (dialogResult == -1)
                {
                    throw new DeviceConnectionException(DeviceConnectionResultEnum.Failed);
                }
            }
        }

        /// <summary>
        /// Updates the environment on device and refresh view.
        /// </summary>
        private void updateEnvironmentOnDeviceAndRefreshView()
        {
            ISynchronizationInformationExtended synchInfo;
            try
            {
                // Pushes the session changes to the device and receives the synchronization
                // information back.
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.SetDeviceEnvironmentChangeSessionChanges(out synchInfo);
            }
            catch (ManagersException de)
            {
                // On failure, Master is not reloaded, so the view keeps its previous master state.
                DeviceSelectionHelper.ManageException(de);
                return;
            }
            catch (Exception e)
            {
                WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.EnvironmentSetFailed", "Text", string.Empty));
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, "Cannot set environment: " + e.ToString());
                return;
            }

            // Job information is handled before Master is refreshed from the device.
            IJobInformationHelper.ManageIJobInformation(synchInfo);
            this.Master = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.AsMaster;
        }
        #endregion
        #endregion

        /// <summary>
        /// A DataContext object for passing multiple objects in OnlineDevicesDropContainer DataContext
        /// </summary>
        public class OnlineDeviceDropContainerDataContext
        {
            #region Properties
            #region Public

            /// <summary>
            /// Gets or sets the user device.
            /// </summary>
            /// <value>
            /// The user device.
            /// </value>
            public IIVSDevice UserDevice { get; set; }

            /// <summary>
            /// Gets or sets the cluster.
            /// </summary>
            /// <value>
            /// The cluster.
            /// </value>
            public INetworkDeviceType Cluster { get; set; }
            #endregion
            #endregion
        }
    }
}
