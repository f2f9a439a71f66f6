/*
 * Backs a device and job selection window by gathering three device sources into bindable state:
 * online devices reported by discovery, the simulator catalogue, and serial port connections. The
 * discovery list update is marshalled to the UI dispatcher, where it is sorted by serial number
 * and loaded into a collection that is kept in place; expanded nodes and the selected item are
 * then restored through commands the view supplies. Before any list is rebuilt or re-announced,
 * KeepTreeSelection snapshots the three current selections, and the next selection setter puts the
 * snapshot back when it is still listed. TryToSelect resolves whatever tree item was picked to an
 * IIVSDevice, disconnects the current user device and hands the new one to DeviceSelectionHelper.
 * The constructor attaches serial port and user handlers, and
 * SubscribeToEvents/UnsubscribeToEvents attach and detach the discovery, simulator and
 * synchronization handlers as a pair.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BaseInterfaces;
using BaseInterfaces.Enums;
using GalaSoft.MvvmLight.CommandWpf;
using ICSharpCode.SharpZipLib.Zip;
using Common;
using Common.Helpers;
using Common.Helpers.Converters;
using Common.Interfaces;
using Common.Interfaces.Device;
using Common.Interfaces.DomainObjects;
using Managers;
using Utilities;
using UIController.Base;
using UIController.Commands;
using UIController.Commands.Menu.Device;
using UIController.Helpers;
using UIController.ViewModels.Base;
using UIController.ViewModels.DeviceJobSelection.UserControls;
using UIController.ViewModels.Popups.UiSettingsViewModel;
using UIController.WindowsInterfaces;

namespace UIController.ViewModels.DeviceJobSelection
{
    /// <summary>
    /// Window view model for the selection screen; Dispose clears the static back-reference on
    /// OnlineDeviceDropContainerViewModel and the drop container's data context.
    /// </summary>
    public sealed class DeviceJobSelectionViewModel : IvsWindowViewModelBase, IDisposable
    {
        /// <summary>
        /// Raised through SendEventPPPChannelEnabled with the serial connection and a result flag,
        /// passed to Utilities.DelegatesUtilities.InvokeSyncOnInvocationList.
        /// </summary>
        public event Action<ISerialPortConnection, bool> PPPChannelEnabled;
        /// <summary>
        /// Raised by the three selection setters to push a restored selection back to the view;
        /// with no subscriber the restore is skipped and the incoming value is simply stored.
        /// </summary>
        public event Action<object> ReturnTreeViewSelection;
        #region fields

        /// <summary>
        /// These names are passed to RaisePropertyChanged and must match the property names
        /// exactly, or bound controls stop updating.
        /// </summary>
        private const string IS_HELP_TAB_ITEM_SELECTED_PROPERTY_NAME = "IsHelpTabItemSelected";
        private const string IS_HELP_TAB_ITEM_HIDDEN_PROPERTY_NAME = "IsHelpTabItemHidden";
        private const string IS_MONITOR_MODE_LOADED_PROPERTY_NAME = "IsMonitorModeLoaded";
        private const string IS_SIMULATOR_LIST_VISIBLE_PROPERTY_NAME = "IsSimulatorListVisible";
        private const string IS_ONLINE_DEVICES_PANEL_SELECTED_PROPERTY_NAME = "IsOnlineDevicesPanelSelected";
        private const string IS_ONLINE_DEVICES_PANEL_HIDDEN_PROPERTY_NAME = "IsOnlineDevicesPanelHidden";

        private const string XMLATTRIB_TRANSLATION_ID = "translationId";
        private const string XMLATTRIB_COMMAND_PARAMETER = "commandParameter";
        private const string XMLATTRIB_COMMAND_ID = "commandId";
        private const string USER_CLASS_ELEMENT_NAME = "solverel:userClass";
        private const string XMLATTRIB_CLASS_ID = "classId";
        private const string XMLATTRIB_DESCRIPTION = "description";

        private readonly ICommand _showOnlineDevicesPanelCommand;
        private readonly ICommand _showSimulatorsPanelCommand;

        /// <summary>
        /// Not readonly because OnOnlineDeviceModelsListUpdated replaces the instance on every
        /// discovery update.
        /// </summary>
        private ICommand _discoverySettingsCommand = new OpenDiscoverySettingsCommand();

        private bool _isHelpTabItemHidden;
        private bool _isHelpTabItemSelected;
        private bool _isMonitorModeLoaded;
        private bool _isOnlineDevicesPanelHidden;
        private bool _isOnlineDevicesPanelSelected;
        private bool _isSimulatorListVisible;
        private bool _isSimulatorsPanelSelected;

        /// <summary>
        /// Created once in the constructor with a CollectionChanged handler; its contents are
        /// cleared and refilled in place so that handler stays attached.
        /// </summary>
        private ObservableCollection<IIVSDevice> _onlineDeviceModels;
        private ObservableCollection<ISelectableDevice> _selectableOnlineDeviceModels;
        /// <summary>
        /// Holds either an IIVSDevice or an IIVSSlave; GetSelectedItemFromList handles both shapes.
        /// </summary>
        private object _onlineDeviceSelectedItem;

        private ObservableCollection<TaskItem> _taskList;

        private SerialDriverInformation _serialAccordionInfo;

        /// <summary>
        /// Starts true and is then driven by adds and removes on the online device collection.
        /// </summary>
        private bool _canSelectDevice = true;
        private ICommand _shutdownSimulator;
        private ICommand _shutdownSerial;

        

        private bool _isSerialListVisible = true;

        #endregion
        private ICommand _enablePPPCommand;



        /// <summary>
        /// Raises a change on every set, even when the value is unchanged.
        /// </summary>
        public UserClassTypesEnum CurrentUser { get { return this._currentUser; } set { this._currentUser = value; this.RaisePropertyChanged("CurrentUser"); } }

        public ICommand DiscoverySettingsCommand
        {
            get
            {
                return this._discoverySettingsCommand;
            }
        }

        public OnlineDeviceDropContainerViewModel OnlineDeviceDropContainer { get; set; }

        /// <summary>
        /// Rebuilds the task list from the device's toolbar task stream through TaskItemsParser; a
        /// null device yields an empty list. Assigning a new collection, rather than editing the
        /// old one, makes the TaskList setter announce the change.
        /// </summary>
        private void ChangeTasksButton(IIVSDevice device)
        {
            if (device != null)
            {

                var stream = device.ToolbarTasksStream;
                var stream_debug = device.ToolbarTasksStreamDebug;
                ObservableCollection<TaskItem> taskItems = new TaskItemsParser().GetTaskItems(stream, device);
                this.TaskList = new ObservableCollection<TaskItem>(taskItems);
            }
            else
            {
                this.TaskList = new ObservableCollection<TaskItem>();
            }
        }

        public SerialDriverInformation SerialAccordionInfo
        {
            get
            {
                return this._serialAccordionInfo;
            }
            set
            {
                this._serialAccordionInfo = value;
                this.RaisePropertyChanged("SerialAccordionInfo");
            }
        }


        private static bool _firstTimeJobSelectionViewModelLoaded = true;
        private UserClassTypesEnum _currentUser;

        #region public properties

        /// <summary>
        /// Like the other boolean flags below, the setter returns early on an equal value, so a
        /// change notification is raised only on a real change.
        /// </summary>
        public bool IsHelpTabItemSelected
        {
            get { return this._isHelpTabItemSelected; }
            set
            {
                if (this._isHelpTabItemSelected == value)
                {
                    return;
                }

                this._isHelpTabItemSelected = value;
                this.RaisePropertyChanged(DeviceJobSelectionViewModel.IS_HELP_TAB_ITEM_SELECTED_PROPERTY_NAME);
            }
        }

        public bool IsHelpTabItemHidden
        {
            get { return this._isHelpTabItemHidden; }
            set
            {
                if (this._isHelpTabItemHidden == value)
                {
                    return;
                }

                this._isHelpTabItemHidden = value;
                this.RaisePropertyChanged(DeviceJobSelectionViewModel.IS_HELP_TAB_ITEM_HIDDEN_PROPERTY_NAME);
            }
        }

        /// <summary>
        /// The setter snapshots the current selections before announcing the new collection, so the
        /// selection resets caused by rebinding can be undone by the selection setters.
        /// </summary>
        public ObservableCollection<IIVSDevice> OnlineDeviceModels
        {
            get
            {
                return this._onlineDeviceModels;
            }

            private set
            {
                this._onlineDeviceModels = value;

                this.KeepTreeSelection();

                this.RaisePropertyChanged("OnlineDeviceModels");
            }
        }

        public ObservableCollection<ISelectableDevice> SelectableOnlineDeviceModels
        {
            get
            {
                return this._selectableOnlineDeviceModels;
            }

            private set
            {
                this._selectableOnlineDeviceModels = value;

                this.RaisePropertyChanged("SelectableOnlineDeviceModels");
            }
        }

        /// <summary>
        /// Accepts either an IIVSDevice or an IIVSSlave from the tree and raises no change
        /// notification itself.
        /// </summary>
        public object OnlineDeviceSelectedItem
        {
            get
            {
                return this._onlineDeviceSelectedItem;
            }

            // If a snapshot exists, is still in OnlineDeviceModels and the view listens, the
            // incoming value is discarded; the snapshot becomes the selection, is sent to the view
            // and is then cleared, so only the first set after KeepTreeSelection is overridden.
            // Example: with A selected, a refresh snapshots A, the tree sets null, and the setter
            // restores A; a later click on B is stored as B.
            set
            {
                // Inappropriate selection ?
                if (this._keptOnlineDeviceSelectedItem != null
                    && this.OnlineDeviceModels.Contains(this._keptOnlineDeviceSelectedItem)
                    && this.ReturnTreeViewSelection != null)
                {
                        this._onlineDeviceSelectedItem = _keptOnlineDeviceSelectedItem;
                        this.ReturnTreeViewSelection(this._keptOnlineDeviceSelectedItem);
                        this._keptOnlineDeviceSelectedItem = null;
                }
                else
                    this._onlineDeviceSelectedItem = value;
                }

            
        }

        /// <summary>
        /// Run by SelectCurrentOnlineDevice without a null check, so the view has to assign it
        /// before a discovery update finds a previous selection.
        /// </summary>
        public ICommand SetSelecedItemCommand { get; set; }

        public ICommand ExpandItemCommand { get; set; }

        /// <summary>
        /// Run before the online list is cleared, while the old tree nodes still exist, so the view
        /// can record which nodes are expanded.
        /// </summary>
        public ICommand GetExpandedItemsCommand { get; set; }

        public ICommand SetSelecedSimulatorItemCommand
        {
            get;
            set;
        }

        public ICommand SetSelectedSerialCommand
        {
            get; 
            set;
        }

        /// <summary>
        /// Iterated without a null check whenever ExpandItemCommand is set, so it must be non-null
        /// by then.
        /// </summary>
        public ObservableCollection<IIVSDevice> ExpandedItems { get; set; }

        public bool CanSelectDevice
        {
            get
            {
                return this._canSelectDevice;
            }

            set
            {
                this._canSelectDevice = value;
                this.RaisePropertyChanged("CanSelectDevice");
            }
        }

        /// <summary>
        /// Builds a new collection from ModelsManager.Catalogue on every read, so each property
        /// change makes the view rebind to a fresh snapshot, and Contains or indexing always sees
        /// the current catalogue.
        /// </summary>
        public ObservableCollection<ISimulatorDevice> SimulatorListModels
        {
            get
            {
                return new ObservableCollection<ISimulatorDevice>(WindowManager.Instance.UIControllerComponent.Managers.ModelsManager.Catalogue);
            }
        }

       

        /// <summary>
        /// Also built fresh on each read; a null connection list from the manager gives an empty
        /// collection rather than null.
        /// </summary>
        public ObservableCollection<ISerialPortConnection> SerialListModels
        {
            get
            {
                if (WindowManager.Instance.UIControllerComponent.Managers.SerialPortConnectionManager.SerialPortConnections != null){
                    return new ObservableCollection<ISerialPortConnection>(WindowManager.Instance.UIControllerComponent.Managers.SerialPortConnectionManager.SerialPortConnections);
                }
                else
                return new ObservableCollection<ISerialPortConnection>();
            }
        }

        /// <summary>
        /// Created lazily on first read and reused afterwards; the parameter is the simulator whose
        /// state is toggled.
        /// </summary>
        public ICommand ShutdownSimulator
        {
            get
            {
                return this._shutdownSimulator ?? (this._shutdownSimulator = new RelayCommand<ISimulatorDevice>(this.ShutdownSimulatorExecuted));
            }
        }

        /// <summary>
        /// Created lazily and given this view model as its constructor argument.
        /// </summary>
        public ICommand EnablePPPCommand
        {
            get
            {
                return this._enablePPPCommand ?? (this._enablePPPCommand = new EnablePPPChannelCommand(this));
            }
        }

        /// <summary>
        /// Toggles the simulator on a thread pool thread through the delegate's BeginInvoke.
        /// Starting a stopped simulator first sets every other simulator in
        /// ModelsManager.Simulators to stopped. Example: with A running and B stopped, running the
        /// command on B stops A and then starts B; running it on A, which is running, only stops A.
        /// </summary>
        private void ShutdownSimulatorExecuted(ISimulatorDevice model)
        {
            new Action(() =>
            {
                if (!model.IsStarted)
                {
                    foreach (var simulator in WindowManager.Instance.UIControllerComponent.Managers.ModelsManager.Simulators)
                    {
                        if (simulator != model)
                        {
                            simulator.IsStarted = false;
                        }
                    }
                }

                model.IsStarted = !model.IsStarted;
                // The selection is snapshotted before the simulator list is re-announced, so the
                // rebound tree can get its selection back.
                this.KeepTreeSelection();
                this.RaisePropertyChanged("SimulatorListModels");
            }

                ).BeginInvoke(null,null); 

        }

        public ICommand ShowOnlineDevicesPanelCommand
        {
            get
            {
                return this._showOnlineDevicesPanelCommand;
            }
        }

        public ICommand ShowSimulatorsPanelCommand
        {
            get
            {
                return this._showSimulatorsPanelCommand;
            }
        }

        public bool IsMonitorModeLoaded
        {
            get { return this._isMonitorModeLoaded; }
            set
            {
                if (this._isMonitorModeLoaded == value)
                {
                    return;
                }

                this._isMonitorModeLoaded = value;
                this.RaisePropertyChanged(DeviceJobSelectionViewModel.IS_MONITOR_MODE_LOADED_PROPERTY_NAME);
            }
        }

        public bool IsSimulatorListVisible
        {
            get { return this._isSimulatorListVisible; }
            set
            {
                if (this._isSimulatorListVisible == value)
                {
                    return;
                }

                this._isSimulatorListVisible = value;
                this.RaisePropertyChanged(DeviceJobSelectionViewModel.IS_SIMULATOR_LIST_VISIBLE_PROPERTY_NAME);
            }
        }

        public bool IsSerialListVisible
        {
            get { return this._isSerialListVisible; }
            set
            {
                if (this._isSerialListVisible == value)
                {
                    return;
                }

                this._isSerialListVisible = value;
                this.RaisePropertyChanged("IsSerialListVisible");
            }
        }

        public bool IsOnlineDevicesPanelSelected
        {
            get { return this._isOnlineDevicesPanelSelected; }
            set
            {
                if (this._isOnlineDevicesPanelSelected == value)
                {
                    return;
                }

                this._isOnlineDevicesPanelSelected = value;
                this.RaisePropertyChanged(DeviceJobSelectionViewModel.IS_ONLINE_DEVICES_PANEL_SELECTED_PROPERTY_NAME);
            }
        }

        public bool IsSimulatorsPanelSelected
        {
            get { return this._isSimulatorsPanelSelected; }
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

        public bool IsOnlineDevicesPanelHidden
        {
            get { return this._isOnlineDevicesPanelHidden; }
            set
            {
                if (this._isOnlineDevicesPanelHidden == value)
                {
                    return;
                }

                this._isOnlineDevicesPanelHidden = value;
                this.RaisePropertyChanged(DeviceJobSelectionViewModel.IS_ONLINE_DEVICES_PANEL_HIDDEN_PROPERTY_NAME);
            }
        }

        #endregion

        private object _keptSimulatorDeviceSelectedItem;
        private object _keptOnlineDeviceSelectedItem;
        private object _keptSerialDeviceSelectedItem;

        private object _simulatorDeviceSelectedItem;

        /// <summary>
        /// Same restore pattern as OnlineDeviceSelectedItem; Contains is checked against a freshly
        /// built SimulatorListModels copy, so the kept object has to equal an entry of the current
        /// catalogue.
        /// </summary>
        public object SimulatorDeviceSelectedItem {
            get
            {
                return _simulatorDeviceSelectedItem;
            }
                set { 
            // Inappropriate selection ?
                if (this._keptSimulatorDeviceSelectedItem != null
                    && this.SimulatorListModels.Contains(this._keptSimulatorDeviceSelectedItem)
                    && this.ReturnTreeViewSelection != null)
            {
                        this._simulatorDeviceSelectedItem = _keptSimulatorDeviceSelectedItem;
                        this.ReturnTreeViewSelection(this._keptSimulatorDeviceSelectedItem);
                        this._keptSimulatorDeviceSelectedItem = null;
            }
                else
                    this._simulatorDeviceSelectedItem = value;
            }
        }

        private object _serialDeviceSelectedItem;

        /// <summary>
        /// Same restore pattern, checked against a fresh SerialListModels copy.
        /// </summary>
        public object SerialDeviceSelectedItem
        {
            get { return _serialDeviceSelectedItem; }
            set
            {
                // Inappropriate selection ?
                if (this._keptSerialDeviceSelectedItem != null
                    && this.SerialListModels.Contains(this._keptSerialDeviceSelectedItem)
                    && this.ReturnTreeViewSelection != null)
                {
                    this._serialDeviceSelectedItem = _keptSerialDeviceSelectedItem;
                    this.ReturnTreeViewSelection(this._keptSerialDeviceSelectedItem);
                    this._keptSerialDeviceSelectedItem = null;
                }
                else
                    this._serialDeviceSelectedItem = value;
            }
        }

        #region constructor

        /// <summary>
        /// Puts the adjustability converter into offline mode, sets the initial tab and panel
        /// flags, creates the panel commands and the online collection with its change handler, and
        /// prepares simulator folders before any simulator is auto-started.
        /// </summary>
        public DeviceJobSelectionViewModel(bool isSimulatorListVisible, bool isMonitorModeLoaded, IMainWindow mainWindow)
            : base(mainWindow)
        {
            AdjustabilityConverter.Current.CurrentConfigurationMode = ConfigurationModes.Offline;

            this.IsHelpTabItemSelected = true;
            this.IsHelpTabItemHidden = false;

            this.TaskList = new ObservableCollection<TaskItem>();

            this.IsOnlineDevicesPanelSelected = true;
            this.IsOnlineDevicesPanelHidden = false;

            this.IsSimulatorListVisible = isSimulatorListVisible;
            this.IsMonitorModeLoaded = isMonitorModeLoaded;

            this._showOnlineDevicesPanelCommand = new RelayCommand(this.ShowOnlineDevicesPanelCommandExecuted, this.CanShowOnlineDevicesPanelCommandExecute);
            this._showSimulatorsPanelCommand = new RelayCommand(this.ShowSimulatorsPanelCommandExecuted, this.CanShowSimulatorsPanelCommandExecute);

            this._onlineDeviceModels = new ObservableCollection<IIVSDevice>();
            this._onlineDeviceModels.CollectionChanged += this.OnlineDeviceModelsOnCollectionChanged;

            UiSettingsViewModel.Current.InitSimulatorFolders();

            // The static flag is cleared before the setting is read, so only the first instance in
            // the process can auto-start a simulator, whatever the setting holds.
            if (DeviceJobSelectionViewModel._firstTimeJobSelectionViewModelLoaded)
            {
                DeviceJobSelectionViewModel._firstTimeJobSelectionViewModelLoaded = false;
                if ((bool)WindowManager.Instance.UIControllerComponent.SettingsManager.GetValue(ApplicationConfiguration.SettingsManager.KnownProperties.RunSimulatorOnStartup))
                {
                    new Action(delegate()
                    {
                        if (SimulatorListModels.Any())
                        {
                            // Runs on a background thread and uses the RunSimulatorId setting as
                            // an index into the catalogue snapshot. Example: with three catalogue
                            // entries and an id of 1, the second one is started. Any only rules
                            // out an empty catalogue.
                            SimulatorListModels[
                            (int)
                                WindowManager.Instance.UIControllerComponent.SettingsManager.GetValue(
                                    ApplicationConfiguration.SettingsManager.KnownProperties.RunSimulatorId)].
                                          IsStarted = true;
                        }
                    }
                    ).BeginInvoke(null, null);
                }
            }

            // These handlers are attached in the constructor, separately from the pair that
            // SubscribeToEvents and UnsubscribeToEvents manage.
            WindowManager.Instance.UIControllerComponent.Managers.SerialPortConnectionManager.SerialPortConnectionReset += this.OnSerialPortConnectionReset;
            WindowManager.Instance.UIControllerComponent.Managers.SerialPortConnectionManager.SerialDriverEvent += this.OnSerialDriverEvent;
            WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUserChanged += this.OnCurrentUserChanged;
            // With no logged-in user, the Monitor user class is assumed.
            if (WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUser != null)
            {
                this.CurrentUser = WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUser.Type;
            }
            else
            {
                this.CurrentUser = UserClassTypesEnum.Monitor;
            }
        }

        /// <summary>
        /// Takes the user class from the changed user; obj is dereferenced directly.
        /// </summary>
        private void OnCurrentUserChanged(IUser obj)
        {
            this.CurrentUser = obj.Type;
            this.RaisePropertyChanged("CurrentUser");
        }

        /// <summary>
        /// A serial connection reset rebuilds the serial list, so the selection is snapshotted
        /// first and the list is then re-announced.
        /// </summary>
        private void OnSerialPortConnectionReset()
        {
            this.KeepTreeSelection();
            this.RaisePropertyChanged("SerialListModels");
        }

        private void OnSerialDriverEvent(SerialDriverInformation sdi)
        {
            this.SerialAccordionInfo = sdi;
        }

        #endregion

        #region private voids

        /// <summary>
        /// Add enables selection and Remove disables it; Reset, which Clear produces during a
        /// discovery update, and other actions leave the flag as it was. Example: an update that
        /// clears and then adds two devices ends with the flag true.
        /// </summary>
        private void OnlineDeviceModelsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            if (notifyCollectionChangedEventArgs.Action == NotifyCollectionChangedAction.Add)
            {
                this.CanSelectDevice = true;
            }
            else if (notifyCollectionChangedEventArgs.Action == NotifyCollectionChangedAction.Remove)
            {
                this.CanSelectDevice = false;
            }
        }

        /// <summary>
        /// Copies all three current selections into the kept fields; each selection setter consumes
        /// its own kept value at most once.
        /// </summary>
        public void KeepTreeSelection()
        {
            this._keptOnlineDeviceSelectedItem = this._onlineDeviceSelectedItem;
            this._keptSerialDeviceSelectedItem = this._serialDeviceSelectedItem;
            this._keptSimulatorDeviceSelectedItem = this._simulatorDeviceSelectedItem;
        }


        /// <summary>
        /// Decides which tree items can become the user device. An Ethernet device outside the
        /// local address range is refused before any type check. A device must be Running, a slave
        /// or simulator needs a non-null OnlineDevice that is Running, and a serial connection is
        /// always accepted. Null or any other type gives false; an object that is both IIVSDevice
        /// and IIVSSlave is judged as a device.
        /// </summary>
        public bool CanSelect(object device)
        {


            if (device is IEthernetDevice && (device as IEthernetDevice).OutOfLocalNetworkAddressRange)
            {
                return false;
            }

            if (device is IIVSDevice)
            {
                if ((device as IIVSDevice).StatusEnum != enumDeviceStatus.Running)
                {
                    return false;
                }

                return true;
            }
            else if (device is IIVSSlave)
            {
                if ((device as IIVSSlave).OnlineDevice == null)
                {
                    return false;
                }

                if ((device as IIVSSlave).OnlineDevice.StatusEnum != enumDeviceStatus.Running)
                {
                    return false;
                }

                return true;
            }
            else if (device is ISimulatorDevice)
            {
                if ((device as ISimulatorDevice).OnlineDevice == null)
                {
                    return false;
                }

                if ((device as ISimulatorDevice).OnlineDevice.StatusEnum != enumDeviceStatus.Running)
                {
                    return false;
                }

                return true;
            }
            else if (device is ISerialPortConnection)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Does nothing for null or unselectable input. Otherwise the item is resolved to its
        /// online device; the checks run in sequence, so for an object matching several interfaces
        /// the last match wins. A serial connection with no OnlineDevice leaves tempDevice null and
        /// nothing changes.
        /// </summary>
        public void TryToSelect(object device)
        {
            bool isVCOM = false;

            if (device == null)
            {
                return;
            }

            IIVSDevice tempDevice = null;

            if (this.CanSelect(device))
            {
                if (device is IIVSDevice)
                {
                    tempDevice = device as IIVSDevice;
                }

                if (device is IIVSSlave)
                {
                    tempDevice = (device as IIVSSlave).OnlineDevice;
                }

                if (device is ISimulatorDevice)
                {
                    tempDevice = (device as ISimulatorDevice).OnlineDevice;
                }

                if (device is ISerialPortConnection)
                {
                    tempDevice = (device as ISerialPortConnection).OnlineDevice;
                }

                if (tempDevice != null)
                {
                    // A device with no serial port connection view sets the flag that triggers a
                    // serial connection reset after the disconnect.
                    if (tempDevice.AsSerialPortConnection == null)
                    {
                        isVCOM = true;
                    }


                    // An existing user device is disconnected first; if that throws, the exception
                    // goes to DeviceSelectionHelper and the new device is not set.
                    if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice != null)
                    {
                        try
                        {
                            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.Disconnect(false);
                        }
                        catch (Exception exception)
                        {
                            DeviceSelectionHelper.ManageException(exception);
                            return;
                        }
                    }

                    // Selection is snapshotted before the reset so the rebuilt serial list can
                    // restore it when it is announced.
                    if(isVCOM)
                    {
                        this.KeepTreeSelection();
                        WindowManager.Instance.UIControllerComponent.Managers.SerialPortConnectionManager.ResetSerialPortConnection();
                        this.RaisePropertyChanged("SerialListModels");
                    }


                    DeviceSelectionHelper.SetUserDevice(tempDevice);
                }
            }
        }

        /// <summary>
        /// Starts with current itself and climbs VisualTreeHelper parents, returning the first
        /// object of type T, or null once the root is passed.
        /// </summary>
        public T FindAnchestor<T>(DependencyObject current) where T : DependencyObject
        {
            do
            {
                if (current is T)
                {
                    return (T)current;
                }

                current = VisualTreeHelper.GetParent(current);
            }
            while (current != null);

            return null;
        }
        #endregion

        #region private methods

        private bool CanBackCommandExecute()
        {
            return true;
        }

        private bool CanShowOnlineDevicesPanelCommandExecute()
        {
            return true;
        }

        private void ShowOnlineDevicesPanelCommandExecuted()
        {
            this.IsOnlineDevicesPanelHidden = false;
            this.IsOnlineDevicesPanelSelected = true;
        }

        private bool CanShowSimulatorsPanelCommandExecute()
        {
            return true;
        }

        /// <summary>
        /// The simulators panel is shown by deselecting the online panel; IsSimulatorsPanelSelected
        /// is not touched here.
        /// </summary>
        private void ShowSimulatorsPanelCommandExecuted()
        {
            this.IsOnlineDevicesPanelHidden = false;
            this.IsOnlineDevicesPanelSelected = false;
        }

        /// <summary>
        /// The discovery handler runs only when Application.Current exists and moves all work onto
        /// the UI dispatcher asynchronously. Sorting by serial number happens inside the dispatched
        /// action, on the list that was passed in.
        /// </summary>
        private void OnOnlineDeviceModelsListUpdated(IList<IIVSDevice> list)
        {
            var application = Application.Current;
            if (application != null)
            {
                application.Dispatcher.BeginInvoke(new Action(() =>
                {
                    var newList = list.OrderBy(x => x.SerialNumber).ToList();

                    // Expanded nodes are recorded here because Clear below removes the tree items
                    // that carry that state.
                    if (this.GetExpandedItemsCommand != null)
                    {
                        this.GetExpandedItemsCommand.Execute(null);
                    }

                    // The command is set to null and announced before Clear, then a new instance
                    // is created and announced.
                    this._discoverySettingsCommand = null;
                    this.RaisePropertyChanged("DiscoverySettingsCommand");
                    // Clearing in place keeps the CollectionChanged subscription and raises Reset,
                    // which leaves CanSelectDevice unchanged; the adds that follow set it to true.
                    this._onlineDeviceModels.Clear();
                    this._discoverySettingsCommand = new OpenDiscoverySettingsCommand();
                    this.RaisePropertyChanged("DiscoverySettingsCommand");
                    foreach (IIVSDevice device in newList)
                    {
                        // Repeated entries for the same device are added once; example: a sorted
                        // input of A, B, B yields A, B.
                        if (!this._onlineDeviceModels.Contains(device))
                        {
                            this._onlineDeviceModels.Add(device);
                        }
                    }

                    if (this.ExpandItemCommand != null)
                    {
                        foreach (var onlineDeviceModel in this.ExpandedItems)
                        {
                            // Each recorded node is matched to the new list by serial number; a
                            // device that disappeared gives null, and null is passed to the
                            // command.
                            this.ExpandItemCommand.Execute(this._onlineDeviceModels.FirstOrDefault(s => s.SerialNumber == onlineDeviceModel.SerialNumber));
                        }
                    }

                    // Runs last, after the list is rebuilt and expansion is restored, so the
                    // reselected node exists in the tree.
                    this.SelectCurrentOnlineDevice();
                }));
            }
        }

        /// <summary>
        /// Finds the new object matching the current selection by serial number, not reference. For
        /// a selected slave, it finds the master entry with the slave's master serial number and
        /// returns the cluster slave with an equal Theorical.ClusterIdentifier. It returns null
        /// when nothing matches, nothing is selected, or the selection is some other type.
        /// </summary>
        private object GetSelectedItemFromList(IEnumerable<IIVSDevice> list)
        {
            if (this.OnlineDeviceSelectedItem != null)
            {
                foreach (IIVSDevice item in list)
                {
                    if(this.OnlineDeviceSelectedItem is IIVSDevice)
                    {
                        if(item.SerialNumber == (this.OnlineDeviceSelectedItem as IIVSDevice).SerialNumber)
                        {
                            return item;
                        }
                    }
                    else if(this.OnlineDeviceSelectedItem is IIVSSlave)
                    {
                        if((this.OnlineDeviceSelectedItem as IIVSSlave).MasterOnlineDevice != null && item.IsMaster && item.SerialNumber == (this.OnlineDeviceSelectedItem as IIVSSlave).MasterOnlineDevice.SerialNumber)
                        {
                            foreach(var slave in item.AsMaster.ClusterSlaves)
                            {
                                if(slave.Theorical.ClusterIdentifier.Equals((this.OnlineDeviceSelectedItem as IIVSSlave).Theorical.ClusterIdentifier))
                                {
                                    return slave;
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }

        private void SelectCurrentOnlineDevice()
        {
            object item = this.GetSelectedItemFromList(this._onlineDeviceModels);
            if(item != null)
            {
                this.SetSelecedItemCommand.Execute(item);
            }
        }

        private void OnSimulatorsUpdated()
        {
            this.KeepTreeSelection();
            this.RaisePropertyChanged("SimulatorListModels");
        }

        /// <summary>
        /// Attaches the five manager handlers; calling it twice attaches each twice, so calls must
        /// pair with UnsubscribeToEvents. A background action then aligns discovery polling with
        /// the UI setting.
        /// </summary>
        public void SubscribeToEvents()
        {
                WindowManager.Instance.UIControllerComponent.Managers.ModelsManager.SimulatorsUpdated += this.OnSimulatorsUpdated;
                WindowManager.Instance.UIControllerComponent.Managers.DiscoveryManager.OnlineDeviceModelsListUpdated += this.OnOnlineDeviceModelsListUpdated;
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDeviceChanged += this.OnUserDeviceChanged;
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDeviceInformationRefreshed += this.OnUserDeviceInformationRefreshed;
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.CurrentJobListItemChanged +=SynchronizationManagerOnCurrentJobListItemChanged;
                
            new Action(() =>
                           {
                               DiscoverySettings _potentialDiscoverySettings = WindowManager.Instance.UIControllerComponent.Managers.DiscoveryManager.GetDiscoverySettings();
                               // Example: the manager reports polling off while the UI setting is
                               // on, so the flag is flipped to on and pushed to both the discovery
                               // and serial managers, and discovery is then started.
                               if (_potentialDiscoverySettings.PollingEnabled != UiSettingsViewModel.Current.IsDiscoveryPollingEnabled.Value)
                               {
                                   _potentialDiscoverySettings.PollingEnabled = !_potentialDiscoverySettings.PollingEnabled;
                                   WindowManager.Instance.UIControllerComponent.Managers.DiscoveryManager.ChangeDiscoverySettings(_potentialDiscoverySettings);
                                   WindowManager.Instance.UIControllerComponent.Managers.SerialPortConnectionManager.ChangeDiscoverySettings(_potentialDiscoverySettings);
                               }

                               if (UiSettingsViewModel.Current.IsDiscoveryPollingEnabled.Value)
                               {
                                   if (!WindowManager.Instance.UIControllerComponent.Managers.DiscoveryManager.IsStarted)
                                   {
                                       WindowManager.Instance.UIControllerComponent.Managers.DiscoveryManager.Start();
                                   }
                               }
                               else
                               {
                                   // With polling disabled, a DiscoveryCommand is executed instead
                                   // of starting the discovery manager.
                                   DiscoveryCommand discoveryCommand = new DiscoveryCommand();
                                   discoveryCommand.Execute(null);
                               }
                           }


        ).BeginInvoke(null, null); 
        }

        /// <summary>
        /// A job list change refreshes the drop container with the current user device, not with
        /// the changed item.
        /// </summary>
        private void SynchronizationManagerOnCurrentJobListItemChanged(IJobListItem obj)
        {
            this.setOnlineDeviceDropContainer(WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice);
        }

        /// <summary>
        /// Detaches the same five handlers. Discovery is stopped only when polling is enabled in
        /// the UI settings and the manager reports it is started.
        /// </summary>
        public void UnsubscribeToEvents()
        {
                WindowManager.Instance.UIControllerComponent.Managers.ModelsManager.SimulatorsUpdated -= this.OnSimulatorsUpdated;
                WindowManager.Instance.UIControllerComponent.Managers.DiscoveryManager.OnlineDeviceModelsListUpdated -= this.OnOnlineDeviceModelsListUpdated;
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDeviceChanged -= this.OnUserDeviceChanged;
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDeviceInformationRefreshed -= this.OnUserDeviceInformationRefreshed;
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.CurrentJobListItemChanged -=SynchronizationManagerOnCurrentJobListItemChanged;

                if (UiSettingsViewModel.Current.IsDiscoveryPollingEnabled.Value && WindowManager.Instance.UIControllerComponent.Managers.DiscoveryManager.IsStarted)
                {
                    WindowManager.Instance.UIControllerComponent.Managers.DiscoveryManager.Stop();
                }
        }

        /// <summary>
        /// A new user device updates the drop container and rebuilds the task list; a plain
        /// information refresh below updates only the drop container.
        /// </summary>
        private void OnUserDeviceChanged(IIVSDevice obj)
        {
            setOnlineDeviceDropContainer(obj);
            this.ChangeTasksButton(obj);
        }

        private void OnUserDeviceInformationRefreshed(IIVSDevice obj)
        {
            setOnlineDeviceDropContainer(obj);
        }

        /// <summary>
        /// Nothing happens until the view assigns OnlineDeviceDropContainer.
        /// </summary>
        private void setOnlineDeviceDropContainer(IIVSDevice obj)
        {
            if (OnlineDeviceDropContainer != null)
                OnlineDeviceDropContainer.DataContextObject = obj;
        }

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
        /// The back-reference it clears is static, so it is cleared for all instances, not only
        /// this one.
        /// </summary>
        public void Dispose()
        {
            OnlineDeviceDropContainerViewModel.DeviceJobSelectionViewModel = null;

            this._shutdownSerial = null;

            if (this.OnlineDeviceDropContainer != null)
            {
                this.OnlineDeviceDropContainer.DataContextObject = null;
            }
        }
        #endregion
        
        /// <summary>
        /// Used by callers outside this class to raise PPPChannelEnabled with a connection and its
        /// result.
        /// </summary>
        public void SendEventPPPChannelEnabled(ISerialPortConnection spc, bool result)
        {
            Utilities.DelegatesUtilities.InvokeSyncOnInvocationList(this.PPPChannelEnabled, spc, result);
        }

        /// <summary>
        /// Lets callers force a serial list rebuild while keeping the current tree selection.
        /// </summary>
        public void RefreshSerials()
        {
            this.KeepTreeSelection();
            this.RaisePropertyChanged("SerialListModels");
        }
    }
}
