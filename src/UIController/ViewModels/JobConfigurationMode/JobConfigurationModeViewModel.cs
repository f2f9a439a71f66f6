/*
 * Wires the job configuration view's WPF commands to their handlers and decides when each one is
 * enabled. Most commands are created in InitializeCommands, which must run before their properties
 * are read or they return null. A few are built lazily on first read, such as the zoom,
 * test-record and code-autolearn commands. Most enable checks start from IsNotMonitor and add
 * limits such as per-user-type occurrence counts, playback state or whether the helper tools
 * presenter is shown. Handlers mostly flip flags, edit the task's "opmodetype" parameter, step a
 * zoom factor, or show translated message boxes.
 */
using BaseInterfaces;
using BaseInterfaces.Enums;
using Common;
using Common.Enums;
using Common.Helpers.SelectableCollection;
using Common.Interfaces;
using Common.Interfaces.Controls;
using Common.Interfaces.Device;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Managers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using UIController.Base;
using UIController.Commands;
using UIController.Commands.Menu.File;
using UIController.ViewModels.Base;
using UIController.ViewModels.CodeAutolearn;
using Utilities;
using ICSharpCode.SharpZipLib.Zip;
using Localization;
using Common.Helpers;
using UIController.Helpers;

namespace UIController.ViewModels.JobConfigurationMode
{
    public partial class JobConfigurationModeViewModel : IvsSessionWindowViewModelBase, ICanChangeJobViewModel
    {
        #region Consts

        /// <summary>
        /// Display names of the configuration step sub-items.
        /// </summary>
        private const string OPERATING_MODES_STEP_SUB_ITEM_NAME = "Operating Modes";
        private const string CODE_SETTINGS_STEP_SUB_ITEM_NAME = "Filters / Code Settings";
        private const string DATA_FORMAT_STEP_SUBITEM_NAME = "Data Formatting";
        private const string IMAGE_PARAMETERS_STEP_SUB_ITEM_NAME = "Image Settings";
        private const string OUTPUT_SETUP_STEP_SUB_ITEM_NAME = "Output Setup";
        private const string DATA_COLLECTION_STEP_SUB_ITEM_NAME = "Data Collection";

        private const string IS_JOB_TAB_ITEM_SELECTED_PROPERTY_NAME = "IsJobTabItemSelected";
        private const string IS_JOB_TAB_ITEM_HIDDEN_PROPERTY_NAME = "IsJobTabItemHidden";

        private const string HARDCODED_COLLECTIONS_VISIBILITY_FAMILY_NAME_M120 = "M120";
        private const string HARDCODED_COLLECTIONS_VISIBILITY_FAMILY_NAME_M210 = "M210";
        private const char HARDCODED_COLLECTIONS_VISIBILITY_MODEL_NAME = '2';

        #endregion

        #region Private Properties

        private RelayCommand<List<object>> _moveAttTreeItemCommand;

        private ICommand _testRecordCommand;

        private ICommand _operatingModeZoomOutCommand;

        private ICommand _operatingModeZoomInCommand;

        private ICommand _operatingModeZoomToFitCommand;

        private ICommand _outputSetupZoomInCommand;

        private ICommand _outputSetupZoomOutCommand;

        private ICommand _outputSetupZoomToFitCommand;

        private RelayCommand<string> _messageCommand;

        private ICommand _addNewImageCommand;

        /// <summary>
        /// Guards the AddNewImageCommand setter so that InitFilmstripImage runs only once, even if
        /// the command is assigned again.
        /// </summary>
        private bool _isFilmstripImageInitialized;

        private IntegerEventHandler _decodedImageThumbnailReceivedEvent;

        private System.Action _ivsControllerSendCurrentSessionModeAction;

        private Action<bool> imagesStreamingStatusAction;

        private bool _isChangingCurrentIar;

        private bool _isAutolearnInProgress;

        private bool _isEndAutolearProgress;

        private bool _isResultCollectionCanvasEditable;

        private bool _isGridViewMode;

        private bool _isRecordMode;

        private bool _isClusterJob;

        private bool _isJobTabItemHidden;

        private bool _isJobTabItemSelected;

        private bool _isNetworkTabItemSelected;

        private bool _clearFilmstrip;

        private Dictionary<int, Common.Enums.ConfigurationBottomTabs> _selectedBottomTab;

        private bool _isRefreshingClusterConfiguration;

        private ICommand _showControlTabItemCommand;

        private ICommand _showHelpTabItemCommand;

        private ICommand _showJobTabItemCommand;

        private ICommand _showNetworkTabItemCommand;

        private ICommand _codeAutolearnInitCommand;

        private System.Windows.Visibility _visionControlCroppingGridVisibility;

        private System.Windows.Visibility _visionControlToolsPresenterVisibility;

        private System.Windows.Visibility _visionControlHelperToolsPresenterVisibility;

        private int _selectedStepNumber;

        private string _selectedStepName;

        private object _currentTreeItem;

        private ObservableCollection<IIVSDevice> _connectedDevicesModels;

        private IImageProcessingToolType _autolearningArea;

        private bool _isImageCropped;

        private Stream _terminalStream;

        private object _selectedClusterDevice;

        /// <summary>
        /// Zoom factor for the operating mode canvas. The zoom commands change it in steps of 0.2,
        /// and 1.0 counts as fit.
        /// </summary>
        private double _operatingModeZoom;

        /// <summary>
        /// Zoom factor for the output setup canvas, stepped the same way as the operating mode zoom
        /// but stored separately.
        /// </summary>
        private double _outputSetupZoom;

        private object _copiedItem;

        private double _focusCalibrationPosition;

        private bool _isFocusCalibrationEnabled;

        private ConfigurationModes? _currentSessionMode;

        private IJobListItem _currentJobListItem;

        private EventHandler _syncEvent;

        private double _crFocusCalibrationPosition;

        #endregion

        #region Private and protected methods

        /// <summary>
        /// A function that connects commands to their relevant code
        /// </summary>
        private void InitializeCommands()
        {
            // Base commands are set up first, before the commands specific to this view model.
            InitBaseCommands();

            // The four tab commands have no enable predicate, so they can always run.
            _showControlTabItemCommand = new RelayCommand(showControlTabItemCommandExecuted);
            _showHelpTabItemCommand = new RelayCommand(showHelpTabItemCommandExecuted);
            _showJobTabItemCommand = new RelayCommand(showJobTabItemCommandExecuted);
            _showNetworkTabItemCommand = new RelayCommand(showNetworkTabItemCommandExecuted);
            // Most add and delete commands are gated by IsNotMonitor, so they are disabled while
            // the session is in monitor mode.
            RemoveSelectedInputOrChannelFromCanvasCommand = new RelayCommand(OnDeleteInputOrChannel, IsNotMonitor);
            RemoveSelectedMessageFromCanvasCommand = new RelayCommand(OnDeleteMessage, IsNotMonitor);
            DeleteCollectionCommand = new RelayCommand(OnDeleteCollection, CanDeleteCollection);
            DeleteIarCommand = new RelayCommand(OnDeleteIar, CanDeleteIar);
            DeleteMessageCommand = new RelayCommand(OnDeleteMessage, IsNotMonitor);
            DeleteToolAndIarCommand = new RelayCommand(OnDeleteToolOrIar, CanDeleteToolOrIar);
            DeleteSelectedInputOrChannelCommand = new RelayCommand(OnDeleteInputOrChannel, IsNotMonitor);
            // Play and Pause share one handler that toggles IsPlaying. Only their predicates
            // differ, and these decide which of the two buttons is enabled.
            PlayCommand = new RelayCommand(OnPlayPauseCommand, CanPlay);
            PauseCommand = new RelayCommand(OnPlayPauseCommand, CanPause);
            ContinuousPlayCommand = new RelayCommand(OnContinuousPlayPauseCommand, CanContinuousPlay);
            ContinuousPauseCommand = new RelayCommand(OnContinuousPlayPauseCommand, CanContinuousPause);
            CaptureFromDecodedImageCommand = new RelayCommand(OnCaptureFromDecodedImage, IsNotMonitorAndNotSynchronizedSlave);
            AddToolCommand = new RelayCommand<KeyValuePair<string, string>>(OnAddTool, CanAddTool);
            AddLabelCommand = new RelayCommand(OnAddLabel, CanAddLabel);
            AddAttGroupCommand = new RelayCommand(OnAddAttGroup, CanAddAttGroup);
            // The four result-analysis add commands share OnAddResultAnalisis. The Type argument
            // bound in the view selects what is added, and each command has its own enable
            // predicate.
            AddPresentationCommand = new RelayCommand<Type>(OnAddResultAnalisis, CanChangeToPresentation);
            AddMatchCodeCommand = new RelayCommand<Type>(OnAddResultAnalisis, CanChangeToCollectionOrParcel);
            AddCollectionCommand = new RelayCommand<Type>(OnAddResultAnalisis, CanChangeToCollectionOrParcel);
            AddParcelCommand = new RelayCommand<Type>(OnAddResultAnalisis, IsNotMonitorAndNotSynchronizedSlave);
            AddIarCommand = new RelayCommand(OnAddIar, CanAddIar);
            AddChannelCommand = new RelayCommand<KeyValuePair<string, string>>(OnAddChannel, IsNotMonitor);
            AddFieldbusCommand = new RelayCommand<KeyValuePair<string, string>>(OnAddFieldbus, IsNotMonitor);
            AddMessageCommand = new RelayCommand(OnAddMessage, IsAddMessageEnabled);
            AddImageDestination = new RelayCommand(OnAddImageDestination, IsNotMonitor);
            AddPassthrougConfig = new RelayCommand(OnAddPassthrougConfig, IsNotMonitor);
            AddProtocolIndex = new RelayCommand(OnAddProtocolIndex, IsNotMonitorAndNotSynchronizedSlave);
            CroppingRegionsChangedCommand = new RelayCommand(OnCroppingRegionsChanged, IsNotMonitor);
            LoadImageFromDisk = new RelayCommand<object>(VisionControlOnLoadImageFromDisk);
            VisionToolRemoved = new RelayCommand<Common.Interfaces.Controls.IVisionTool>(OnVisionControlToolRemoved);
            VisionToolAdded = new RelayCommand<Common.Interfaces.Controls.IVisionTool>(OnVisionControlToolAdded);
            VisionToolSelectionChanged = new RelayCommand<ISelectable>(OnVisionControlToolSelectionChanged);
            MessageCommand = new RelayCommand<string>(OnMessageCommand);
            StartDpmFromImageBufferCommand = new RelayCommand(OnStartDpmTrainFromImageDb, CanStartDpm);
            // The user device is read from the synchronization manager once, when the command is
            // built. It is passed into the command's constructor.
            SetSelectedDeviceCommand = new SetSelectedClusterDeviceCommand(WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice);
            // Continuous, Phase and PackTrack share SetOpModeType and CanChangeOpModeType. The int
            // command parameter is the operating mode type value written to "opmodetype".
            SetContinuousOpModeTypeCommand = new RelayCommand<int>(SetOpModeType, CanChangeOpModeType);
            SetContinuousOneShotOpModeTypeCommand = new RelayCommand<int>(SetOneShotOpModeType, CanSetOneShotOpModeType);
            SetPhaseOpModeTypeCommand = new RelayCommand<int>(SetOpModeType, CanChangeOpModeType);
            SetPackTrackOpModeTypeCommand = new RelayCommand<int>(SetOpModeType, CanChangeOpModeType);
            SerialDeviceLoadImageCommand = new LoadImageCommand(WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice);
        }

        private bool CanPause()
        {
            // Pause ignores IsContinuousPlaying, but both play buttons require the other mode to
            // be stopped. Single and continuous playback therefore cannot be started together.
            return CanPlayPause && VisionControlHelperToolsPresenterVisibility == System.Windows.Visibility.Collapsed;
        }

        private bool CanPlay()
        {
            // Play is refused while continuous playback runs or while the helper tools presenter
            // is anything other than Collapsed.
            return CanPlayPause && !IsContinuousPlaying && VisionControlHelperToolsPresenterVisibility == System.Windows.Visibility.Collapsed;
        }

        private void OnPlayPauseCommand()
        {
            // The same toggle serves both play and pause. The resulting state depends only on the
            // current IsPlaying value.
            IsPlaying = !IsPlaying;
        }

        private bool CanContinuousPause()
        {
            return CanContinuousPlayPause && VisionControlHelperToolsPresenterVisibility == System.Windows.Visibility.Collapsed;
        }

        private bool CanContinuousPlay()
        {
            // Mirrors CanPlay: continuous play is refused while single playback is active.
            return CanContinuousPlayPause && !IsPlaying && VisionControlHelperToolsPresenterVisibility == System.Windows.Visibility.Collapsed;
        }

        private void OnContinuousPlayPauseCommand()
        {
            IsContinuousPlaying = !IsContinuousPlaying;
        }

        private bool CanSetOneShotOpModeType(int arg)
        {
            // The one-shot entry is offered only outside monitor mode and only while one-shot is
            // not already selected.
            if (IsNotMonitor() && !Task.OperatingMode.IsOneShotSelected)
            {
                // The requested value must be a key of the "opmodetype" parameter's ItemsSource,
                // so types the parameter does not list stay disabled.
                return (Task.OperatingMode.GeneralSettings["opmodetype"] as IParam<int>).ItemsSource.ContainsKey(arg);
            }

            return false;
        }

        private bool CanChangeOpModeType(int arg)
        {
            if (IsNotMonitor())
            {
                // Re-selecting the current type is normally refused. Type 0 is the exception while
                // one-shot is selected, so the user can leave one-shot for plain type 0. Example:
                // OpModeType 0 with one-shot on gives arg 0 passing this test; with one-shot off,
                // arg 0 fails it.
                if (Task.OperatingMode.GeneralSettings.OpModeType != arg || (arg == 0 && Task.OperatingMode.IsOneShotSelected))
                {
                    return (Task.OperatingMode.GeneralSettings["opmodetype"] as IParam<int>).ItemsSource.ContainsKey(arg);
                }
            }

            return false;
        }

        private void SetOneShotOpModeType(int param)
        {
            // The task switches itself to one-shot with this type, then the tree selection moves
            // to the acquisition trigger node.
            Task.SetOneShotMode(param);
            CurrentTreeItem = Task.OperatingMode.AcquisitionTrigger;
        }

        private void SetOpModeType(int param)
        {
            // Value 2 moves the tree selection to the general settings node; every other value
            // moves it to the acquisition trigger.
            if (param != 2)
            {
                CurrentTreeItem = Task.OperatingMode.AcquisitionTrigger;
            }
            else
            {
                CurrentTreeItem = Task.OperatingMode.GeneralSettings;
            }

            // The one-shot flag is cleared before the new type is written, so a one-shot selection
            // does not carry over into the chosen mode.
            Task.OperatingMode.IsOneShotSelected = false;
            IParam<int> param2 = Task.OperatingMode.GeneralSettings["opmodetype"] as IParam<int>;
            // The write is skipped when "opmodetype" is not an IParam<int>.
            if (param2 != null)
            {
                param2.Value = param;
            }
        }

        private bool CanStartDpm()
        {
            // Requires at least one image in the DPM autolearn image database. The presenter test
            // here is "not Visible" rather than "Collapsed", so a Hidden presenter still allows
            // the start.
            return IsNotMonitor()
                   && DpmCodeAutolearnDialogViewModel.Current.ImagesDb.Any()
                   && VisionControlHelperToolsPresenterVisibility != Visibility.Visible;
        }

        /// <summary>
        /// A function that defines condition for adding the tool
        /// </summary>
        /// <param name="arg">the tool's name</param>
        /// <returns></returns>
        private bool CanAddTool(KeyValuePair<string, string> arg)
        {
            // The tool name argument is ignored. Adding is allowed only while the current recipe's
            // tool count is below the maximum for the current user type; for example, a count of 3
            // with a maximum of 3 disables it.
            return IsNotMonitor() && Task.Att.CurrentIarTools.Count < Task.Att.CurrentIarTools.UserMaxOccurs[CurrentUserType];
        }

        private bool CanAddIar()
        {
            // Same limit rule as CanAddTool, applied to image acquisition recipes.
            return IsNotMonitor() && Task.Att.ImageAcquisitionSettings.ImageAcquisitionRecipes.Count < Task.Att.ImageAcquisitionSettings.ImageAcquisitionRecipes.UserMaxOccurs[CurrentUserType];
        }

        private bool CanDeleteIar()
        {
            // Deleting needs the count to exceed the user type's minimum. For example, with a
            // minimum of 1 and a single recipe, that last recipe cannot be deleted.
            return IsNotMonitor() && Task.Att.ImageAcquisitionSettings.ImageAcquisitionRecipes.Count > Task.Att.ImageAcquisitionSettings.ImageAcquisitionRecipes.UserMinOccurs[CurrentUserType];
        }

        private bool CanDeleteToolOrIar()
        {
            // The tree item's type picks the rule. A tool is checked against the tool minimum, a
            // recipe reuses CanDeleteIar, and any other selected item disables deletion.
            return IsNotMonitor() &&
                   ((CurrentTreeItem is IImageProcessingToolTreeItemType && Task.Att.CurrentIarTools.Count > Task.Att.CurrentIarTools.UserMinOccurs[CurrentUserType]) || (CurrentTreeItem is IIarTreeItemType && CanDeleteIar()));
        }

        private void OnCaptureFromDecodedImage()
        {
            // With no filmstrip selection or no image in it, a translated message is shown and
            // nothing is captured.
            if (FilmStripSelectedItem == null || FilmStripSelectedItem.Image == null)
            {
                WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.MatchCode", "Text", ""));
                return;
            }

            // A selected image without results does nothing and shows no message.
            if (FilmStripSelectedItem.Results != null)
            {
                // The decoded tool results are fed into the match code data of the first result
                // analysis entry's collection item. The call returns true when the expected-code
                // count has hit its maximum.
                bool isMaxReached = ((Task.ResultAnalysis[0].CollectionType.Item as IResultMatchCodeDataType).MatchCodeData.RefreshExpectedCodeContent(FilmStripSelectedItem.Results.ToolResults));
                if (isMaxReached)
                {
                    WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.The Number of expected codes reached it's max value", "Text", ""));
                }
            }
        }

        private void OnMessageCommand(string obj)
        {
            // The command parameter is used as the translation key for the message box text.
            WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(obj, "Text", ""));
        }
        #endregion

        #region Public Properties

        public RelayCommand<string> MessageCommand
        {
            get
            {
                return _messageCommand;
            }

            // The setter raises change notification so that bindings pick up a replacement
            // command.
            set
            {
                _messageCommand = value;
                RaisePropertyChanged("MessageCommand");
            }
        }

        public RelayCommand<List<object>> MoveAttTreeItemCommand
        {
            get { return _moveAttTreeItemCommand; }
            set { _moveAttTreeItemCommand = value; RaisePropertyChanged("MoveAttTreeItemCommand"); }
        }

        public ICommand ShowControlTabItemCommand
        {
            get { return _showControlTabItemCommand; }
        }

        public ICommand ShowHelpTabItemCommand
        {
            get { return _showHelpTabItemCommand; }
        }

        public ICommand CodeAutolearnInitCommand
        {
            // Created on first read. It is disabled in monitor mode and in grid view mode.
            get { return _codeAutolearnInitCommand ?? (_codeAutolearnInitCommand = new RelayCommand<string>(CodeAutolearnInitCommandExecuted, IsNotMonitorAndNotGridEnabled)); }
        }

        /// <summary>
        /// The string argument is ignored; only the session mode and the grid view flag decide.
        /// </summary>
        private bool IsNotMonitorAndNotGridEnabled(string arg)
        {
            return IsNotMonitor() && !IsGridViewMode;
        }

        public ICommand TestRecordCommand
        {
            // Created on first read, with its own execute and can-execute handlers.
            get { return _testRecordCommand ?? (_testRecordCommand = new RelayCommand(TestRecoreCommandExecuted, TestRecoreCommandCanExecuted)); }
        }

        public ICommand ShowJobTabItemCommand
        {
            get { return _showJobTabItemCommand; }
        }

        public ICommand ShowNetworkTabItemCommand
        {
            get { return _showNetworkTabItemCommand; }
        }

        public ICommand GetExpandedItemsCommand { get; set; }

        public ICommand SetSelecedItemCommand { get; set; }

        public ICommand ExpandItemCommand { get; set; }

        public ICommand AddNewImageCommand
        {
            get
            {
                return _addNewImageCommand;
            }

            // Assigning this command is what triggers filmstrip setup. The first non-null value
            // calls InitFilmstripImage, and a null assignment never does.
            set
            {
                _addNewImageCommand = value;
                if (_addNewImageCommand != null && !_isFilmstripImageInitialized)
                {
                    InitFilmstripImage();
                    // The flag is set only after InitFilmstripImage returns, so an exception there
                    // leaves it false and a later assignment retries.
                    _isFilmstripImageInitialized = true;
                }
            }
        }

        public ICommand VisionControlZoomToFitCommand { get; set; }

        public ICommand SetContinuousOpModeTypeCommand { get; set; }

        public ICommand SetPhaseOpModeTypeCommand { get; set; }

        public ICommand SetPackTrackOpModeTypeCommand { get; set; }

        public ICommand SetContinuousOneShotOpModeTypeCommand { get; set; }

        public ICommand SetSelectedDeviceCommand { get; set; }

        public ICommand SerialDeviceLoadImageCommand { get; set; }

        public ICommand CroppingRegionsChangedCommand { get; set; }

        public ICommand RemoveSelectedInputOrChannelFromCanvasCommand { get; set; }

        public ICommand RemoveSelectedAttGroupFromCanvasCommand { get; set; }

        public ICommand RemoveSelectedMessageFromCanvasCommand { get; set; }

        public ICommand RefreshJobCommand { get; set; }

        public ICommand AddLabelCommand { get; set; }

        public ICommand AddAttGroupCommand { get; set; }

        public ICommand AddParcelCommand { get; set; }

        public ICommand AddCollectionCommand { get; set; }

        public ICommand AddPresentationCommand { get; set; }

        public ICommand AddMatchCodeCommand { get; set; }

        public ICommand DeleteCollectionCommand { get; set; }

        public ICommand AddIarCommand { get; set; }

        public ICommand AddChannelCommand { get; set; }

        public ICommand AddFieldbusCommand { get; set; }

        public ICommand AddImageDestination { get; set; }

        public ICommand AddPassthrougConfig { get; set; }

        public ICommand AddProtocolIndex { get; set; }

        public ICommand DeleteIarCommand { get; set; }

        public ICommand AddMessageCommand { get; set; }

        public ICommand DeleteMessageCommand { get; set; }

        public ICommand AddToolCommand { get; set; }

        public ICommand CaptureFromDecodedImageCommand { get; set; }

        public ICommand DeleteToolAndIarCommand { get; set; }

        public ICommand DeleteSelectedInputOrChannelCommand { get; set; }

        public RelayCommand StartDpmFromImageBufferCommand { get; set; }

        public ICommand RemoveSelectedInputOrChannelCommand { get; set; }

        public ICommand RemoveSelectedInputOrChannelOutputCanvasCommand { get; set; }

        public ICommand RemoveSelectedChannelCommand { get; set; }

        public ICommand AddNewInputOrChannelCommand { get; set; }

        public ICommand AddNewInputOrChannelOutputCanvasCommand { get; set; }

        public ICommand AddNewChannelCommand { get; set; }

        public ICommand SetSelectedItemCommand { get; set; }

        public ICommand SelectAndExpandItemCommand { get; set; }

        public ICommand RemoveItemCommand { get; set; }

        public ICommand ArrangeOperatingModeCanvasItemsCommand { get; set; }

        public ICommand ArrangeOutputSetupCanvasItemsCommand { get; set; }

        public ICommand ReloadResultCollectionCanvasCommand { get; set; }

        public ICommand LoadImageFromDisk { get; set; }

        public ICommand VisionToolRemoved { get; set; }

        public ICommand VisionToolAdded { get; set; }

        public ICommand VisionToolSelectionChanged { get; set; }

        public ICommand VisionControlAddToolCommand { get; set; }

        public ICommand VisionControlAddToolChildCommand { get; set; }

        public ICommand VisionControlRemoveToolByKeyCommand { get; set; }

        public ICommand VisionControlRemoveAutolearnToolCommand { get; set; }

        public ICommand VisionControlAddAutolearnToolCommand { get; set; }

        public ICommand OperatingModeZoomInCommand
        {
            get
            {
                // Each press adds 0.2. The check runs before the step, so the command stays
                // enabled while the zoom is below 1.6.
                return _operatingModeZoomInCommand ?? (_operatingModeZoomInCommand = new RelayCommand(
                                          () => { OperatingModeZoom += 0.2; },
                                          () => OperatingModeZoom < 1.6));
            }
        }

        public ICommand OperatingModeZoomOutCommand
        {
            get
            {
                // Each press subtracts 0.2 and is enabled only while the zoom is above 0.4.
                return _operatingModeZoomOutCommand ?? (_operatingModeZoomOutCommand = new RelayCommand(
                                          () => { OperatingModeZoom -= 0.2; },
                                          () => OperatingModeZoom > 0.4));
            }
        }

        public ICommand OperatingModeZoomToFitCommand
        {
            get
            {
                // Resets to 1.0 and is disabled when the zoom equals 1.0 exactly.
                return _operatingModeZoomToFitCommand ?? (_operatingModeZoomToFitCommand = new RelayCommand(
                                          () => { OperatingModeZoom = 1.0; },
                                          () => OperatingModeZoom != 1.0));
            }
        }

        public ICommand OutputSetupZoomInCommand
        {
            get
            {
                // Same stepping and bounds as the operating mode zoom-in, applied to the output
                // setup zoom.
                return _outputSetupZoomInCommand ?? (_outputSetupZoomInCommand = new RelayCommand(
                                          () => { OutputSetupZoom += 0.2; },
                                          () => OutputSetupZoom < 1.6));
            }
        }

        public ICommand OutputSetupZoomOutCommand
        {
            get
            {
                // Same lower bound of 0.4 as the operating mode zoom-out.
                return _outputSetupZoomOutCommand ?? (_outputSetupZoomOutCommand = new RelayCommand(
                                          () => { OutputSetupZoom -= 0.2; },
                                          () => OutputSetupZoom > 0.4));
            }
        }

        public ICommand OutputSetupZoomToFitCommand
        {
            get
            {
                // Resets the output setup zoom to 1.0. It is enabled only when the zoom differs
                // from that value.
                return _outputSetupZoomToFitCommand ?? (_outputSetupZoomToFitCommand = new RelayCommand(
                                          () => { OutputSetupZoom = 1.0; },
                                          () => OutputSetupZoom != 1.0));
            }
        }

        #endregion

        #region Tab item commands

        private void showControlTabItemCommandExecuted()
        {
            // Shows the control tab and selects it.
            IsControlTabItemHidden = false;
            IsControlTabItemSelected = true;
        }

        private void showHelpTabItemCommandExecuted()
        {
            // Keeps the control tab visible but deselects it, so the selection moves away from the
            // control tab.
            IsControlTabItemHidden = false;
            IsControlTabItemSelected = false;
        }

        private void showJobTabItemCommandExecuted()
        {
            // The network tab is deselected before the job tab is selected, so the two are never
            // both selected at once.
            IsJobTabItemHidden = false;
            IsNetworkTabItemSelected = false;
            IsJobTabItemSelected = true;
        }

        private void showNetworkTabItemCommandExecuted()
        {
            // Un-hides the job tab while selecting the network tab and deselecting the job tab.
            IsJobTabItemHidden = false;
            IsNetworkTabItemSelected = true;
            IsJobTabItemSelected = false;
        }

        #endregion
    }
}
