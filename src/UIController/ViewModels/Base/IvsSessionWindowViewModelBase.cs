using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using BaseInterfaces;
using Common.Interfaces.Controls;
using Common.Interfaces.Device;
using Common.Interfaces.DomainObjects;
using Managers;
using Managers.DevicesManager;
using UIController.Base;
using UIController.Helpers;
using UIController.ViewModels.Popups.UiSettingsViewModel;
using UIController.WindowsInterfaces;
using Utilities;

namespace UIController.ViewModels.Base
{
    /// <summary>
    /// Base of the view models that work on the job of the open device session (configuration,
    /// monitor, pack track and liquid lens recalibration): the current job and its task, the
    /// selected image acquisition recipe, play/pause, the vision tools and the images and results
    /// coming from the device.
    /// </summary>
    public abstract class IvsSessionWindowViewModelBase : IvsWindowViewModelBase, IDisposable
    {
        private const string HARDCODED_COLLECTIONS_VISIBILITY_FAMILY_NAME_M120 = "M120";
        private const string HARDCODED_COLLECTIONS_VISIBILITY_FAMILY_NAME_M210 = "M210";
        private const char HARDCODED_COLLECTIONS_VISIBILITY_MODEL_NAME = '2';

        protected IImageAcquisitionRecipeType _currentIar;
        protected IImageAndToolResult _filmStripSelectedItem;
        protected bool _isPlaying;
        protected bool _isContinuousPlaying;
        protected bool _justReconnected;
        protected bool _isInitializedFirstTime;

        private IJobType _currentJob;
        private IIarTreeItemType _selectedIarTreeItem;
        private IAbstractTaskTreeType _abstractTaskTree;
        private IImageAcquisitionSettingsType _imageAcquisitionSettings;
        private KernelCommands _kc;
        private bool _canPlayPause = true;
        private bool _canContinuousPlayPause = true;
        private bool _canChangeJob;
        private bool _isControlTabItemSelected;
        private bool _isControlTabItemHidden;
        private bool _isHelpTabItemSelected;
        private bool _isOnline;
        private bool _isVisionControlBusy;
        private bool _genericMode;
        private ICommand _visionControlRequestNewToolCommand;

        protected IvsSessionWindowViewModelBase(IMainWindow mainWindow) : base(mainWindow)
        {
            VisionTools = new ObservableCollection<IVisionTool>();
            IarFocusAutolearnDencityValues = new Dictionary<int, string>();
            IarFocusAutolearnFovValues = new Dictionary<int, string>();
            SubscribeToBaseEvents();
        }

        #region Properties

        public IJobType CurrentJob
        {
            get { return _currentJob; }
            protected set
            {
                _currentJob = value;
                RaisePropertyChanged("CurrentJob");
                RaisePropertyChanged("Task");
            }
        }

        /// <summary>
        /// The first task of the current job; null without a job.
        /// </summary>
        public ITaskType Task
        {
            get { return _currentJob != null && _currentJob.Tasks != null ? _currentJob.Tasks.FirstOrDefault() : null; }
        }

        /// <summary>
        /// The recipe tree item whose image and tools are shown. Every change runs
        /// OnCurrentIarTreeItemChanged.
        /// </summary>
        public IIarTreeItemType SelectedIarTreeItem
        {
            get { return _selectedIarTreeItem; }
            set
            {
                _selectedIarTreeItem = value;
                RaisePropertyChanged("SelectedIarTreeItem");
                OnCurrentIarTreeItemChanged();
            }
        }

        public IAbstractTaskTreeType AbstractTaskTree
        {
            get { return _abstractTaskTree; }
            set
            {
                _abstractTaskTree = value;
                RaisePropertyChanged("AbstractTaskTree");
            }
        }

        public IImageAcquisitionSettingsType ImageAcquisitionSettings
        {
            get { return _imageAcquisitionSettings; }
            set
            {
                _imageAcquisitionSettings = value;
                RaisePropertyChanged("ImageAcquisitionSettings");
            }
        }

        /// <summary>
        /// The tools drawn on the image of the selected recipe.
        /// </summary>
        public ObservableCollection<IVisionTool> VisionTools { get; set; }

        /// <summary>
        /// Density and field of view found by focus autolearn, by recipe ParamId.
        /// </summary>
        public Dictionary<int, string> IarFocusAutolearnDencityValues { get; set; }

        public Dictionary<int, string> IarFocusAutolearnFovValues { get; set; }

        /// <summary>
        /// The commands of the selected recipe for the property views.
        /// </summary>
        public KernelCommands Kc
        {
            get { return _kc; }
            set
            {
                if (_kc != null && _kc != value)
                {
                    _kc.Dispose();
                }
                _kc = value;
                RaisePropertyChanged("Kc");
            }
        }

        /// <summary>
        /// False while a play/pause request to the device is pending.
        /// </summary>
        public virtual bool CanPlayPause
        {
            get { return _canPlayPause; }
            set
            {
                _canPlayPause = value;
                RaisePropertyChanged("CanPlayPause");
            }
        }

        public bool CanContinuousPlayPause
        {
            get { return _canContinuousPlayPause; }
            set
            {
                _canContinuousPlayPause = value;
                RaisePropertyChanged("CanContinuousPlayPause");
            }
        }

        /// <summary>
        /// True while the device session mode lets the job be edited.
        /// </summary>
        public bool CanChangeJob
        {
            get { return _canChangeJob; }
            set
            {
                _canChangeJob = value;
                RaisePropertyChanged("CanChangeJob");
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public bool IsControlTabItemSelected
        {
            get { return _isControlTabItemSelected; }
            set
            {
                _isControlTabItemSelected = value;
                RaisePropertyChanged("IsControlTabItemSelected");
            }
        }

        public bool IsControlTabItemHidden
        {
            get { return _isControlTabItemHidden; }
            set
            {
                _isControlTabItemHidden = value;
                RaisePropertyChanged("IsControlTabItemHidden");
            }
        }

        public bool IsHelpTabItemSelected
        {
            get { return _isHelpTabItemSelected; }
            set
            {
                _isHelpTabItemSelected = value;
                RaisePropertyChanged("IsHelpTabItemSelected");
            }
        }

        public bool IsOnline
        {
            get { return _isOnline; }
            set
            {
                _isOnline = value;
                RaisePropertyChanged("IsOnline");
            }
        }

        public bool IsVisionControlBusy
        {
            get { return _isVisionControlBusy; }
            set
            {
                _isVisionControlBusy = value;
                RaisePropertyChanged("IsVisionControlBusy");
            }
        }

        public bool GenericMode
        {
            get { return _genericMode; }
            set
            {
                _genericMode = value;
                RaisePropertyChanged("GenericMode");
            }
        }

        /// <summary>
        /// The acquisition sensor of the device the session edits (the selected slave, else the
        /// user device).
        /// </summary>
        public IAcquisitionSensorBase AcquisitionSensor
        {
            get
            {
                var synchronizationManager = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager;
                var hardwareInformation = synchronizationManager.UserSlaveDevice != null
                    ? synchronizationManager.UserSlaveDevice.HardwareInformation
                    : synchronizationManager.UserDevice.HardwareInformation;
                return hardwareInformation != null ? hardwareInformation.AcquisitionSensor : null;
            }
        }

        public IIVSSlave SlaveDevice
        {
            get { return WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserSlaveDevice; }
        }

        public ICommand PlayCommand { get; protected set; }

        public ICommand PauseCommand { get; protected set; }

        public ICommand ContinuousPlayCommand { get; protected set; }

        public ICommand ContinuousPauseCommand { get; protected set; }

        public ICommand OnHyperlinkClickedCommand { get; protected set; }

        public ICommand AcquirePpiCommand { get; protected set; }

        /// <summary>
        /// Acquires an image of the current recipe, with its results.
        /// </summary>
        public ICommand AcquireImageCommand { get; protected set; }

        /// <summary>
        /// Raised with the link of a help hyperlink clicked in a property view.
        /// </summary>
        public event EventHandler<string> HyperlinkClicked;

        #region Commands supplied by the vision control of the view

        /// <summary>
        /// Clears the cached images of the recipe whose ParamId is the parameter (-1: all).
        /// </summary>
        public ICommand ClearBitmapSourcesCommand { get; set; }

        /// <summary>
        /// Creates the vision tool for the tool definition given as parameter and exposes it
        /// through VisionToolInstance. The tools of the selected recipe are built once the view
        /// hands it over (OnRefreshVisionTools).
        /// </summary>
        public ICommand VisionControlRequestNewToolCommand
        {
            get { return _visionControlRequestNewToolCommand; }
            set
            {
                _visionControlRequestNewToolCommand = value;
                if (value != null)
                {
                    OnRefreshVisionTools();
                }
            }
        }

        public IVisionTool VisionToolInstance { get; set; }

        public ICommand VisionControlClearToolResultsCommand { get; set; }

        /// <summary>
        /// Draws the result views given as parameter (tool result -> view).
        /// </summary>
        public ICommand VisionControlTryToUpdateToolResultViewCommand { get; set; }

        #endregion

        #endregion

        #region Overridables

        /// <summary>
        /// Loads the job (and selects the default recipe when given) into the view model.
        /// </summary>
        protected abstract void CurrentUserJobModelChangedExecute(IJobBase job, IImageAcquisitionRecipeBase defaultRecipe = null);

        /// <summary>
        /// Shows an image and the results of its tools, as they arrive from the device.
        /// </summary>
        protected abstract void ManageImageAndToolResults(IImageAndToolResult imageAndToolResults);

        /// <summary>
        /// Called when the device connection came back after a loss.
        /// </summary>
        protected abstract void OnDeviceReconnected();

        protected virtual void OnCurrentIarTreeItemChanged()
        {
        }

        protected virtual void OnRefreshVisionTools()
        {
        }

        protected virtual bool AcquireImageCommandCanExecute()
        {
            return CanPlayPause;
        }

        protected virtual void SubscribeJobEvents()
        {
        }

        protected virtual void UnsubscribeJobEvents()
        {
        }

        protected virtual void InitializeFromJobManagerCurrentJob()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates the commands every session view model has.
        /// </summary>
        protected void InitBaseCommands()
        {
            AcquirePpiCommand = new UIController.Commands.Menu.Device.AcquirePPICommand(WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice);
            OnHyperlinkClickedCommand = new GalaSoft.MvvmLight.CommandWpf.RelayCommand<string>(OnHyperlinkClicked);
            AcquireImageCommand = new GalaSoft.MvvmLight.CommandWpf.RelayCommand(acquireImageCommandExecute, AcquireImageCommandCanExecute);
        }

        /// <summary>
        /// Asks the device for an image of the current recipe and its results; they arrive
        /// through ManageImageAndToolResults.
        /// </summary>
        protected void acquireImageCommandExecute()
        {
            try
            {
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.AcquireImageAndResults(_currentIar);
            }
            catch (Exception exception)
            {
                DeviceSelectionHelper.ManageException(exception);
            }
        }

        /// <summary>
        /// Follows the job, the images and results and the connection of the device.
        /// </summary>
        protected void SubscribeToGeneralEvents()
        {
            var synchronizationManager = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager;
            synchronizationManager.CurrentUserJobModelChanged += OnCurrentUserJobModelChanged;
            synchronizationManager.NewDataFromDevice += OnNewDataFromDevice;
            synchronizationManager.DeviceReconnected += OnDeviceReconnectedEvent;
        }

        protected void UnsubscribeFromGeneralEvents()
        {
            var synchronizationManager = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager;
            synchronizationManager.CurrentUserJobModelChanged -= OnCurrentUserJobModelChanged;
            synchronizationManager.NewDataFromDevice -= OnNewDataFromDevice;
            synchronizationManager.DeviceReconnected -= OnDeviceReconnectedEvent;
        }

        /// <summary>
        /// A new job of the user device is loaded on the UI thread: at once when it is raised there,
        /// else handed over (the managers raise it holding their lock, which the UI thread may wait for).
        /// No job, with no device shutdown to reconnect from, is the session ended (Disconnect)
        /// by a command that leaves this view: the view model stops following the user device
        /// there, so it neither loads the next session's job nor, disposed, disposes its task.
        /// </summary>
        protected void OnCurrentUserJobModelChanged(IJobBase job)
        {
            var application = Application.Current;
            if (application == null)
            {
                return;
            }
            if (job == null && WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ShutdownInformation == null)
            {
                UnsubscribeFromGeneralEvents();
                return;
            }
            Action load = () =>
            {
                UnsubscribeJobEvents();
                CurrentUserJobModelChangedExecute(job);
                SubscribeJobEvents();
            };
            if (application.Dispatcher.CheckAccess())
            {
                load();
            }
            else
            {
                application.Dispatcher.BeginInvoke(load);
            }
        }

        /// <summary>
        /// Keeps the collections of the task that depend on the user visible to the current user.
        /// </summary>
        protected void onJobTaskPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// The collections that some device models do not offer are hidden in every task.
        /// </summary>
        protected void ApplyHardcodedVisibility(BaseInterfaces.Enums.UserClassTypesEnum userType)
        {
            var userDevice = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice;
            if (CurrentJob == null || userDevice == null || userDevice.FamilyName == null)
            {
                return;
            }
            foreach (var task in CurrentJob.Tasks)
            {
                if (userDevice.FamilyName.Contains(HARDCODED_COLLECTIONS_VISIBILITY_FAMILY_NAME_M210)
                    && userDevice.ModelName.Length > 5 && userDevice.ModelName[5] == HARDCODED_COLLECTIONS_VISIBILITY_MODEL_NAME)
                {
                    task.SetHardcodedCollectionsDueToDeviceVisibility(HARDCODED_COLLECTIONS_VISIBILITY_FAMILY_NAME_M210);
                }
                else if (userDevice.FamilyName.Contains(HARDCODED_COLLECTIONS_VISIBILITY_FAMILY_NAME_M120))
                {
                    task.SetHardcodedCollectionsDueToDeviceVisibility(HARDCODED_COLLECTIONS_VISIBILITY_FAMILY_NAME_M120);
                }
            }
        }

        /// <summary>
        /// Wraps an image (and its results) of a recipe for the filmstrip. isJustAdded marks an
        /// item that came from the device and so is not sent back to it when selected. The phase,
        /// focus line and image name are not kept by the filmstrip item.
        /// </summary>
        protected IImageAndToolResult CreateImageAndToolResults(int iarId, IAttResultType results, IList<ImageSource> imagesResult, ImageSource image,
            bool isJustAdded = false, IImageInfo imageInfo = null, IPhaseInfo phaseInfo = null, ImageSource imageFocusLine = null, string imageName = null)
        {
            return new ImageAndToolResults
            {
                IarId = iarId,
                Results = results,
                ImagesResult = imagesResult,
                Image = image,
                IsJustAdded = isJustAdded,
                Ppi = imageInfo != null ? imageInfo.Ppi : 0,
                ProcessingTime = imageInfo != null ? imageInfo.ProcessingTimeMs : 0
            };
        }

        /// <summary>
        /// Draws the result views on the image through the vision control.
        /// </summary>
        protected void VisualiseToolResult(IDictionary<object, IToolResultViewBase> toolResultViews)
        {
            if (toolResultViews != null && VisionControlTryToUpdateToolResultViewCommand != null)
            {
                VisionControlTryToUpdateToolResultViewCommand.Execute(toolResultViews);
            }
        }

        protected void ClearToolResults()
        {
            if (VisionControlClearToolResultsCommand != null)
            {
                VisionControlClearToolResultsCommand.Execute(null);
            }
        }

        /// <summary>
        /// Creates a vision tool for each tool of the recipe, parents first, all on the recipe's
        /// first cropping region.
        /// </summary>
        protected void addCroopingRegionsAndTools(IIarTreeItemType selectedIarTreeItem)
        {
            if (selectedIarTreeItem == null || selectedIarTreeItem.ChildItems.Count == 0 || VisionControlRequestNewToolCommand == null)
            {
                return;
            }

            var toolsToAdd = new List<IImageProcessingToolType>();
            foreach (var item in selectedIarTreeItem.ChildItems.Where(item => item != null))
            {
                addItem(toolsToAdd, item);
            }

            foreach (var toolType in toolsToAdd)
            {
                VisionControlRequestNewToolCommand.Execute(toolType);
                IVisionTool visionTool = VisionToolInstance;
                int parentKey = -1;
                GetParentItemParamId(selectedIarTreeItem, toolType.ParamId, ref parentKey);
                visionTool.Parent = VisionTools.FirstOrDefault(s => s.ImageProcessingTool.ParamId == parentKey);
                visionTool.IsEditable = CanChangeJob;
                var croppingRegion = selectedIarTreeItem.ImageAcquisitionRecipe.CroppingRegions.FirstOrDefault();
                if (croppingRegion != null)
                {
                    visionTool.CroppingRegionRoi = (IRoi)croppingRegion.CroppingRegionRoi;
                }
                VisionTools.Add(visionTool);
                visionTool.IsMonitorView = UiSettingsViewModel.Current.IsMonitorSreen;
            }
        }

        /// <summary>
        /// Adds the tool of the tree item and then those of its children, once each.
        /// </summary>
        protected void addItem(List<IImageProcessingToolType> toolsToAdd, IImageProcessingToolTreeItemType item)
        {
            if (!toolsToAdd.Contains(item.ImageProcessingTool))
            {
                toolsToAdd.Add(item.ImageProcessingTool);
            }
            foreach (var child in item.ChildItems.Where(child => child != null))
            {
                addItem(toolsToAdd, child);
            }
        }

        /// <summary>
        /// Sets parentKey to the ParamId of the tool that is the parent of the tool paramId under
        /// the tree item; it stays unchanged when the tool hangs on the recipe itself.
        /// </summary>
        protected void GetParentItemParamId(IAbstractTreeItem treeItem, int paramId, ref int parentKey)
        {
            foreach (var child in treeItem.ChildItems.Where(child => child != null))
            {
                if (child.ImageProcessingTool.ParamId == paramId)
                {
                    var parentTool = treeItem as IImageProcessingToolTreeItemType;
                    if (parentTool != null)
                    {
                        parentKey = parentTool.ImageProcessingTool.ParamId;
                    }
                    return;
                }
                GetParentItemParamId(child, paramId, ref parentKey);
            }
        }

        public virtual void Dispose()
        {
            UnsubscribeFromBaseEvents();
            Kc = null;
            Cleanup();
        }

        /// <summary>
        /// The view shows the clicked help link in its help tab.
        /// </summary>
        private void OnHyperlinkClicked(string link)
        {
            var handler = HyperlinkClicked;
            if (handler != null)
            {
                handler(this, link);
            }
        }

        /// <summary>
        /// Raised on the reconnecting thread; handed to the UI thread in the order of the device data.
        /// </summary>
        private void OnDeviceReconnectedEvent()
        {
            var application = Application.Current;
            if (application != null)
            {
                application.Dispatcher.BeginInvoke(new Action(OnDeviceReconnected));
            }
        }

        /// <summary>
        /// Turns what the device sent (image, result images and tool results) into a filmstrip
        /// item. It arrives on the receiving thread while the managers hold their lock: the frozen
        /// images are decoded there, the item and its views are made on the UI thread, handed over
        /// without waiting.
        /// </summary>
        private void OnNewDataFromDevice(IDeviceData deviceData)
        {
            var application = Application.Current;
            if (deviceData == null || application == null)
            {
                return;
            }
            ImageSource image = deviceData.IarImage != null ? ImagesUtilities.GetImageAsBitmapSource(deviceData.IarImage) : null;
            IList<ImageSource> imagesResult = deviceData.ImagesResult != null
                ? deviceData.ImagesResult.Select(s => (ImageSource)ImagesUtilities.GetImageAsBitmapSource(s)).ToList()
                : null;
            ImageSource imageFocusLine = deviceData.ImageFocusLine != null ? ImagesUtilities.GetImageAsBitmapSource(deviceData.ImageFocusLine) : null;
            application.Dispatcher.BeginInvoke(new Action(() =>
                ManageImageAndToolResults(CreateImageAndToolResults(deviceData.IarId, deviceData.ToolsResults as IAttResultType, imagesResult, image, true,
                    deviceData.ImageInfo, deviceData.PhaseInfo, imageFocusLine))));
        }

        #endregion
    }
}
