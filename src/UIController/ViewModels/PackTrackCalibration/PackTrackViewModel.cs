/*
 * Runs PackTrack device calibration from camera images. It binds the current job's first task and
 * its image acquisition recipes, lets the user pick a device position and mirroring, and then
 * calibrates the near and far planes on the selected filmstrip image against corner coordinates in
 * millimeters. Each plane runs on a delegate's BeginInvoke worker while a 50 ms timer advances an
 * estimated progress by 1 per tick up to 99, and the completion callback writes the final
 * progress, shows an error popup and sets IsCalibrationCompleted. Start, apply and discard go
 * through the synchronization manager's PackTrackCalibrationManager, which InitializeProperties
 * activates and Dispose deactivates. Live and offline switching goes through IsPlaying, which
 * defers the real device mode change to the dispatcher, and incoming image and tool results are
 * merged into the selected filmstrip item.
 */
using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight.CommandWpf;
using Managers.PackTrack;
using System.Linq;
using System.Timers;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Input;
using UIController.Base;
using UIController.Commands;
using Common.Helpers.SelectableCollection;
using Common.Interfaces.Controls;
using Common.Interfaces.Job.Base;
using UIController.Helpers;
using UIController.ViewModels.Base;
using BaseInterfaces;
using Common.Helpers;
using Common.Helpers.Converters;
using BaseInterfaces.Enums;
using ApplicationDiagnostics;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Device;
using Common.PopupManager;
using Common.Enums;
using UIController.WindowsInterfaces;
using GalaSoft.MvvmLight;
using System.Windows.Threading;
using System.Collections.ObjectModel;

namespace UIController.ViewModels.PackTrackCalibration
{
    public class PackTrackViewModel : IvsSessionWindowViewModelBase, ICanChangeJobViewModel, IDisposable
    {
        #region Fields

        /// <summary>
        /// Result of the last near-plane run. The worker lambda writes it and CalibrateNearFinished
        /// reads it, overwriting it with Failed when EndInvoke rethrows.
        /// </summary>
        private CalibratePlaneResultEnum _calibrateNearResult;

        private CalibratePlaneResultEnum _calibrateFarResult;

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a pool thread every 50 ms while a near run is
        /// busy. At 1 point per tick the bar reaches its cap of 99 after 99 ticks, about 5 seconds.
        /// </summary>
        private readonly Timer _nearTimer = new Timer(50);

        private readonly Timer _farTimer = new Timer(50);
        private bool _isCalibrationTabItemSelected;

        /// <summary>
        /// Passed with IsMirrored to StartCalibration when the user begins a calibration.
        /// </summary>
        private PackTrackDevicePositionEnum _selectedDevicePosition;

        /// <summary>
        /// Copied into a PackTrack3DRealPoint's millimeter fields when the near plane is
        /// calibrated. The far-plane fields below are used the same way for the far plane.
        /// </summary>
        private int _nearPlaneCornerX;
        private int _nearPlaneCornerY;
        private int _nearPlaneCornerZ;

        private int _farPlaneCornerX;
        private int _farPlaneCornerY;
        private int _farPlaneCornerZ;

        /// <summary>
        /// Bound progress percentages: 0 at start, at most 99 from the timers, then 100 on success
        /// or 99.99 on failure.
        /// </summary>
        private double _nearPlaneCalibrationProgress;
        private double _farPlaneCalibrationProgress;

        private bool _isPackTrackCalibrationInProgress;
        private bool _isCalibrationCompleted;

        /// <summary>
        /// Created on first read of MarkerCalibration.
        /// </summary>
        private MarkerCalibrationViewModel _markerCalibration;
        /// <summary>
        /// Replaced whenever the manager's LastPackTrackCalibrationInfoChanged event fires while
        /// this view model is subscribed.
        /// </summary>
        private object _lastPackTrackCalibrationInfo;
        private Point _calibrationPoint;
        private bool _isMirrored;
        private bool _isCalibrationMarkerVisible;
        private ICommand _fullImageCommand;
        #endregion Fields

        #region Constructors, Destructors & Initialization

        /// <summary>
        /// Constructs <see cref="PackTrackViewModel" />.
        /// </summary>
        public PackTrackViewModel(IMainWindow mainWindow, IJobBase job, IImageAcquisitionRecipeBase defaultRecipe = null) : base(mainWindow)
        {
            // Runs before the job change so that the calibration manager is active, the autolearn
            // dictionaries exist for the loop in CurrentUserJobModelChangedExecute, and the timers
            // have their Elapsed handlers.
            InitializeProperties();

            // Initialize commands.
            InitializeCommands();
            // Assign device.
            CurrentDevice = WindowManager.Instance.
                UIControllerComponent.Managers.SynchronizationManager.UserDevice;

            // Processes the given job at once, which also sets _isInitializedFirstTime so a later
            // SubscribeToEvents does not process it again. A job that is not an IJobType arrives
            // as null and only sets that flag.
            CurrentUserJobModelChangedExecute(job as IJobType, defaultRecipe);
        }

        /// <summary>
        /// Event handler for <see cref="IUIControllerComponentManagers.CurrentUserJobModelChanged" /> event.
        /// Called when job is changed.
        /// </summary>
        protected sealed override void CurrentUserJobModelChangedExecute(IJobBase job, IImageAcquisitionRecipeBase defaultRecipe = null)
        {
            // Set before the null check, so even a null job counts as processed for
            // SubscribeToEvents.
            _isInitializedFirstTime = true;

            if (job == null)
                return;

            CurrentJob = job as IJobType;

            WindowManager.Instance.
                UIControllerComponent.Diagnostics.Logger.log(logLevels.Information, "CurrentUserJobModelChangedExecute..started.");

            InitializeFromJobManagerCurrentJob();

            if (CurrentJob != null)
            {
                // subscribe to object Changed event of current job first task to listen to notification of task tree wrapper changed
                CurrentJob.Tasks[0].PropertyChanged -= onJobTaskPropertyChanged;
                // Removing before adding keeps exactly one subscription of each handler when the
                // same job is processed more than once. The two events below use the same pattern,
                // and only Tasks[0] is used.
                CurrentJob.Tasks[0].PropertyChanged += onJobTaskPropertyChanged;
                // subscribe to object changed event to turn off sensor and detection zone edition flags
                // if one of parameters changed (e.g. Image acquisition recipe type added,
                // new Property set to object, etc.).
                CurrentJob.Tasks[0].ParamChangedEvent -= OnParamChangedEvent;
                CurrentJob.Tasks[0].ParamChangedEvent += OnParamChangedEvent;

                // subscribe to object changed event
                CurrentJob.Tasks[0].ObjectChangedEvent -= OnObjectChangedEvent;
                CurrentJob.Tasks[0].ObjectChangedEvent += OnObjectChangedEvent;
                AbstractTaskTree = Task.Att.AbstractTaskTree;
                ImageAcquisitionSettings = Task.Att.ImageAcquisitionSettings;
                // Assigning runs the CurrentIar setter, which pushes the first recipe to the
                // synchronization manager. With no recipes, FirstOrDefault gives null and the
                // setter keeps the previous value without raising anything.
                CurrentIar = ImageAcquisitionSettings.ImageAcquisitionRecipes.FirstOrDefault();
                RaisePropertyChanged("Task");
            }

            // Get currently selected iar
            InitSelectedIar(defaultRecipe);

            // Apply stored autolearn density and field of view values to the iar settings

            foreach (var iar in Task.Att.ImageAcquisitionSettings.ImageAcquisitionRecipes)
            {
                // Autolearned density and field of view are stored per recipe ParamId. For
                // example, an entry under ParamId 7 is written onto the recipe with ParamId 7, and
                // recipes without entries keep their values.
                if (IarFocusAutolearnDencityValues.ContainsKey(iar.ParamId))
                    iar.ImageDencity = IarFocusAutolearnDencityValues[iar.ParamId];
                if (IarFocusAutolearnFovValues.ContainsKey(iar.ParamId))
                    iar.FieldOfView = IarFocusAutolearnFovValues[iar.ParamId];
            }

            // _justReconnected is set by OnDeviceReconnected and cleared only here.
            if (_justReconnected)
            {
                _justReconnected = false;
            }

            WindowManager.Instance.
                UIControllerComponent.Diagnostics.Logger.log(logLevels.Information, "CurrentUserJobModelChangedExecute..finished.");
        }
        /// <summary>
        /// Handles the object changed event received from configuration.
        /// </summary>
        protected void OnObjectChangedEvent(bool needAcquireImage, bool needGetResult)
        {
            // When the user type is Monitor and the job's user profile is set to anything but 1,
            // any object change forces the profile back to 1.
            if (CurrentJob.UserProfile != null && (int)CurrentJob.UserProfile != 1
                && CurrentUserType == UserClassTypesEnum.Monitor)
            {
                CurrentJob.UserProfile = 1;
            }
        }

        /// <summary>
        /// Handles the parameter changed event received from configuration.
        /// </summary>
        private void OnParamChangedEvent(string parameterName, IParamTool<string, object> parameterSerializationBaseParentObject)
        {
            // Same rule as OnObjectChangedEvent, triggered by a parameter change instead.
            if (CurrentJob.UserProfile != null && (int)CurrentJob.UserProfile != 1
                && CurrentUserType == UserClassTypesEnum.Monitor)
            {
                CurrentJob.UserProfile = 1;
            }
        }

        /// <summary>
        /// Chooses the selected IAR tree item in three steps: the item holding defaultRecipe by
        /// reference, else the item whose recipe has the previous selection's ParamId, else the
        /// first item.
        /// </summary>
        private void InitSelectedIar(IImageAcquisitionRecipeBase defaultRecipe)
        {
            // if default acquisition recipe is defined then try to find it in IARs tree
            if (defaultRecipe != null)
            {
                // If the default recipe is not in the tree, FirstOrDefault leaves the selection
                // null instead of falling back to the first item.
                SelectedIarTreeItem = (((IJobBase)CurrentJob).Task.AttBase as IAttType).AbstractTaskTree.IarTreeItems.FirstOrDefault
                        (s => s.ImageAcquisitionRecipe == defaultRecipe);
            }
            else if (SelectedIarTreeItem != null
                && Task.Att.AbstractTaskTree.IarTreeItems.Any(
                    s => s.ImageAcquisitionRecipe.ParamId == SelectedIarTreeItem.ImageAcquisitionRecipe.ParamId))
            {
                // Matching by ParamId makes the selection point at the item in the current tree
                // rather than at the previous object.
                SelectedIarTreeItem = Task.Att.AbstractTaskTree.IarTreeItems.First(
                                    s => s.ImageAcquisitionRecipe.ParamId
                                         == SelectedIarTreeItem.ImageAcquisitionRecipe.ParamId);
            }
            else
            {
                // First throws InvalidOperationException when the tree has no items.
                SelectedIarTreeItem = Task.Att.AbstractTaskTree.IarTreeItems.First();
            }
        }

        private void InitializeCommands()
        {
            InitBaseCommands();

            // Play and pause only set IsPlaying, whose setter performs the device mode change.
            PauseCommand = new RelayCommand(() => IsPlaying = false);
            PlayCommand = new RelayCommand(() => IsPlaying = true);

            CalibrateFarCommand = new RelayCommand(OnCalibrateFar);
            CalibrateNearCommand = new RelayCommand(OnCalibrateNear);
            CalibrateDevicePositionCommand = new RelayCommand(OnCalibrateDevicePosition);
            ApplyCalibrationCommand = new RelayCommand(OnApplyCalibration);
            DiscardCalibrationCommand = new RelayCommand(OnDiscardCalibration);
        }

        #endregion

        #region Commands

        public ICommand CalibrateDevicePositionCommand { get; set; }

        public ICommand CalibrateFarCommand { get; set; }

        public ICommand CalibrateNearCommand { get; set; }

        public ICommand ApplyCalibrationCommand { get; set; }

        public ICommand DiscardCalibrationCommand { get; set; }

        protected override bool AcquireImageCommandCanExecute()
        {
            // On-demand acquisition is allowed only while the live stream is stopped.
            return !IsPlaying;
        }

        public bool IsNotMonitor()
        {
            // CanChangeJob becomes true only when the session mode changes to Offline; see
            // OnUserDeviceConfigurationSessionModeChanged.
            return CanChangeJob;
        }

        public bool IsNotMonitorAndNotSlaveIDNet()
        {
            // Also requires that no slave device is set.
            return IsNotMonitor() && SlaveDevice == null;
        }

        private void OnDiscardCalibration()
        {
            // Leaves the same state as applying: nothing in progress and the completed flag
            // cleared.
            IsPackTrackCalibrationInProgress = false;
            IsCalibrationCompleted = false;
        }

        private void OnApplyCalibration()
        {
            // A failed apply is only logged. The flags below are cleared whatever the result.
            if (!WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.PackTrackCalibrationManager.ApplyPackTrackCalibration())
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, "Cannot apply PackTrack calibration!");
            }

            IsPackTrackCalibrationInProgress = false;
            IsCalibrationCompleted = false;
        }

        private void OnCalibrateDevicePosition()
        {
            // Stopping live requests an offline device session, and the setter queues that change
            // on the dispatcher.
            if (IsPlaying)
                IsPlaying = false;

            // A false result is only logged. The progress bars are still reset and the calibration
            // is still marked in progress.
            if (!WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.PackTrackCalibrationManager.StartCalibration(SelectedDevicePosition, IsMirrored))
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, "Cannot start PackTrack calibration!");
            }

            // Both plane bars restart from zero for the new calibration.
            NearPlaneCalibrationProgress = 0d;
            FarPlaneCalibrationProgress = 0d;
            IsPackTrackCalibrationInProgress = true;
        }

        private void OnCalibrateNear()
        {
            if (IsPlaying)
                IsPlaying = false;

            NearPlaneCalibrationProgress = 0d;
            // The timer starts before the worker so the bar moves while CalibrateNear blocks.
            _nearTimer.Start();

            Action calibrate = () => { _calibrateNearResult = CalibrateNear(); };
            // Action.BeginInvoke runs the lambda on a pool thread and calls CalibrateNearFinished
            // when it ends. Passing the delegate as state lets the callback call EndInvoke on it,
            // which rethrows any exception from CalibrateNear.
            calibrate.BeginInvoke(CalibrateNearFinished, calibrate);
        }

        private void OnCalibrateFar()
        {
            if (IsPlaying)
                IsPlaying = false;

            FarPlaneCalibrationProgress = 0d;
            _farTimer.Start();

            Action calibrate = () => { _calibrateFarResult = CalibrateFar(); };
            // Same pattern as OnCalibrateNear, using the far timer, result field and callback.
            calibrate.BeginInvoke(CalibrateFarFinished, calibrate);
        }

        private void CalibrateNearFinished(IAsyncResult ar)
        {
            // Stopped first so that no further ticks start before the final progress is written.
            _nearTimer.Stop();

            // EndInvoke completes the asynchronous call. If CalibrateNear threw, for example on a
            // null filmstrip item or a non-BitmapSource image, the exception surfaces here, is
            // logged, and turns the result into Failed.
            try
            {
                ((Action)ar.AsyncState).EndInvoke(ar);
            }
            catch (Exception ex)
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, ex.ToString());
                _calibrateNearResult = CalibratePlaneResultEnum.Failed;
            }

            // Both CalibrationCompleted and PartiallyCalibrated count as success for this plane's
            // bar.
            if (_calibrateNearResult == CalibratePlaneResultEnum.CalibrationCompleted
                || _calibrateNearResult == CalibratePlaneResultEnum.PartiallyCalibrated)
            {
                NearPlaneCalibrationProgress = 100d;
            }
            else
            {
                // A failed plane ends at 99.99 rather than 100, so its bar never shows as full.
                NearPlaneCalibrationProgress = 99.99;
                ShowCalibrationErrorPopup(_calibrateNearResult);
            }

            // Only CalibrationCompleted marks the whole calibration as done; PartiallyCalibrated
            // means this plane succeeded but the other plane is still needed. Whichever plane
            // finishes last decides the final flag.
            IsCalibrationCompleted = _calibrateNearResult == CalibratePlaneResultEnum.CalibrationCompleted;
        }

        private void CalibrateFarFinished(IAsyncResult ar)
        {
            // Same completion handling as CalibrateNearFinished, using the far result, timer and
            // bar.
            _farTimer.Stop();

            try
            {
                ((Action)ar.AsyncState).EndInvoke(ar);
            }
            catch (Exception ex)
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, ex.ToString());
                _calibrateFarResult = CalibratePlaneResultEnum.Failed;
            }

            if (_calibrateFarResult == CalibratePlaneResultEnum.CalibrationCompleted
                || _calibrateFarResult == CalibratePlaneResultEnum.PartiallyCalibrated)
            {
                FarPlaneCalibrationProgress = 100d;
            }
            else
            {
                FarPlaneCalibrationProgress = 99.99;
                ShowCalibrationErrorPopup(_calibrateFarResult);
            }

            // A far result of PartiallyCalibrated resets the flag to false even if an earlier near
            // run set it to true.
            IsCalibrationCompleted = _calibrateFarResult == CalibratePlaneResultEnum.CalibrationCompleted;
        }

        /// <summary>
        /// Shows the popup message matching a failed plane calibration result.
        /// </summary>
        private void ShowCalibrationErrorPopup(CalibratePlaneResultEnum result)
        {
            string informationId;
            // Only Failed, PatternNotFound and PositionMissing map to a message. Any other result
            // returns without a popup.
            switch (result)
            {
                case CalibratePlaneResultEnum.Failed:
                    informationId = "PopupMessage.CalibrationFailed";
                    break;
                case CalibratePlaneResultEnum.PatternNotFound:
                    informationId = "PopupMessage.CalibrationPatternNotFound";
                    break;
                case CalibratePlaneResultEnum.PositionMissing:
                    informationId = "PopupMessage.CalibrationPositionMissing";
                    break;
                default:
                    return;
            }

            // The information IDs used here are exactly the keys returned by
            // GetPopupInformationIDsTranslationIDsDictionary.
            ShowPopupMessage(new PopupManagerClientPopupEventArgs
            {
                InformationId = informationId,
                InformationLevel = PopupInformationLevels.Error
            });
        }

        private CalibratePlaneResultEnum CalibrateNear()
        {
            var calibrationManager = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.PackTrackCalibrationManager;
            // Runs on the worker thread and uses the image of the filmstrip item selected at that
            // moment. The cast throws InvalidCastException if that image is not a BitmapSource.
            var image = (BitmapSource)FilmStripSelectedItem.Image;
            // The integer corner entries become the corner's millimeter coordinates for the near
            // plane.
            var corner = new PackTrack3DRealPoint();
            corner.XMillimeters = NearPlaneCornerX;
            corner.YMillimeters = NearPlaneCornerY;
            corner.ZMillimeters = NearPlaneCornerZ;
            // The manager's result is returned as is; the lambda in OnCalibrateNear stores it in
            // _calibrateNearResult.
            return calibrationManager.CalibratePlaneResult(image, PackTrackPlaneEnum.Near, corner);
        }

        private CalibratePlaneResultEnum CalibrateFar()
        {
            // Far counterpart of CalibrateNear: same selected image, the Far plane and the far
            // corner values.
            var calibrationManager = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.PackTrackCalibrationManager;
            var image = (BitmapSource)FilmStripSelectedItem.Image;
            var corner = new PackTrack3DRealPoint();
            corner.XMillimeters = FarPlaneCornerX;
            corner.YMillimeters = FarPlaneCornerY;
            corner.ZMillimeters = FarPlaneCornerZ;
            return calibrationManager.CalibratePlaneResult(image, PackTrackPlaneEnum.Far, corner);
        }

        private void FarTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Adds 1 per 50 ms tick until the value reaches 99; for example, 98 becomes 99 and
            // later ticks leave it there. Only the completion callback then moves it to 99.99 or
            // 100.
            if (FarPlaneCalibrationProgress < 99d)
                FarPlaneCalibrationProgress += 1d;
        }

        private void NearTimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (NearPlaneCalibrationProgress < 99d)
                NearPlaneCalibrationProgress += 1d;
        }

        #endregion

        #region Properties

        public bool IsRecordMode { get; set; }

        public IIVSDevice CurrentDevice { get; set; }

        public Point CalibrationPoint
        {
            get { return _calibrationPoint; }
            set
            {
                // An equal point does nothing. A new point reinitializes the marker popup at that
                // point without raising PropertyChanged for CalibrationPoint.
                if (_calibrationPoint.X == value.X && _calibrationPoint.Y == value.Y)
                    return;

                _calibrationPoint = value;
                MarkerCalibration.InitPopupCalibration(_calibrationPoint);
            }
        }

        public MarkerCalibrationViewModel MarkerCalibration
        {
            // Created on first read and reused afterwards.
            get { return _markerCalibration ?? (_markerCalibration = new MarkerCalibrationViewModel()); }
        }

        public bool IsCalibrationMarkerVisible
        {
            get { return _isCalibrationMarkerVisible; }
            set
            {
                _isCalibrationMarkerVisible = value;
                RaisePropertyChanged("IsCalibrationMarkerVisible");
            }
        }

        public object LastPackTrackCalibrationInfo
        {
            get { return _lastPackTrackCalibrationInfo; }
            set
            {
                _lastPackTrackCalibrationInfo = value;
                RaisePropertyChanged("LastPackTrackCalibrationInfo");
            }
        }

        public bool IsCalibrationCompleted
        {
            get { return _isCalibrationCompleted; }
            set
            {
                _isCalibrationCompleted = value;
                RaisePropertyChanged("IsCalibrationCompleted");
            }
        }

        public bool IsPackTrackCalibrationInProgress
        {
            get { return _isPackTrackCalibrationInProgress; }
            set
            {
                _isPackTrackCalibrationInProgress = value;
                RaisePropertyChanged("IsPackTrackCalibrationInProgress");
            }
        }

        public double NearPlaneCalibrationProgress
        {
            get { return _nearPlaneCalibrationProgress; }
            set
            {
                _nearPlaneCalibrationProgress = value;
                RaisePropertyChanged("NearPlaneCalibrationProgress");
            }
        }

        public double FarPlaneCalibrationProgress
        {
            get { return _farPlaneCalibrationProgress; }
            set
            {
                _farPlaneCalibrationProgress = value;
                RaisePropertyChanged("FarPlaneCalibrationProgress");
            }
        }

        public int NearPlaneCornerX
        {
            get { return _nearPlaneCornerX; }
            set
            {
                _nearPlaneCornerX = value;
                RaisePropertyChanged("NearPlaneCornerX");
            }
        }

        public int NearPlaneCornerY
        {
            get { return _nearPlaneCornerY; }
            set
            {
                _nearPlaneCornerY = value;
                RaisePropertyChanged("NearPlaneCornerY");
            }
        }

        public int NearPlaneCornerZ
        {
            get { return _nearPlaneCornerZ; }
            set
            {
                _nearPlaneCornerZ = value;
                RaisePropertyChanged("NearPlaneCornerZ");
            }
        }

        public int FarPlaneCornerX
        {
            get { return _farPlaneCornerX; }
            set
            {
                _farPlaneCornerX = value;
                RaisePropertyChanged("FarPlaneCornerX");
            }
        }

        public int FarPlaneCornerY
        {
            get { return _farPlaneCornerY; }
            set
            {
                _farPlaneCornerY = value;
                RaisePropertyChanged("FarPlaneCornerY");
            }
        }

        public int FarPlaneCornerZ
        {
            get { return _farPlaneCornerZ; }
            set
            {
                _farPlaneCornerZ = value;
                RaisePropertyChanged("FarPlaneCornerZ");
            }
        }

        public PackTrackDevicePositionEnum SelectedDevicePosition
        {
            get { return _selectedDevicePosition; }
            set
            {
                _selectedDevicePosition = value;
                RaisePropertyChanged("SelectedDevicePosition");
            }
        }

        public bool IsMirrored
        {
            get { return _isMirrored; }
            set
            {
                _isMirrored = value;
                RaisePropertyChanged("IsMirrored");
            }
        }

        public IEnumerable<PackTrackDevicePositionEnum> DevicePositionTypeValues
        {
            // Lists every PackTrackDevicePositionEnum value, in ascending order of underlying
            // value, for the position choice.
            get { return Enum.GetValues(typeof(PackTrackDevicePositionEnum)).Cast<PackTrackDevicePositionEnum>(); }
        }

        public IImageAcquisitionRecipeType CurrentIar
        {
            get { return _currentIar; }
            set
            {
                // A null assignment is never stored. It re-resolves the previous recipe by ParamId
                // in the current settings, else takes the first recipe, else returns with no
                // change or notification.
                if (value == null)
                {
                    if (_currentIar != null
                        && Task.Att.ImageAcquisitionSettings.ImageAcquisitionRecipes.Any(s => s.ParamId == _currentIar.ParamId))
                    {
                        _currentIar = Task.Att.ImageAcquisitionSettings.ImageAcquisitionRecipes.First(s => s.ParamId == _currentIar.ParamId);
                        // The re-resolved recipe's first cropping region ROI also gets the current
                        // AcquisitionSensor. First throws if that recipe has no cropping regions.
                        _currentIar.CroppingRegions.First().CroppingRegionRoi.AcquisitionSensor = AcquisitionSensor;
                    }
                    else if (Task.Att.ImageAcquisitionSettings.ImageAcquisitionRecipes.Any())
                    {
                        _currentIar = Task.Att.ImageAcquisitionSettings.ImageAcquisitionRecipes.First();
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    _currentIar = value;
                }

                // Errors from pushing the recipe to the synchronization manager are swallowed, so
                // the local value and the notifications below still go through.
                try
                {
                    WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.CurrentIar = _currentIar;
                }
                catch (Exception)
                {
                }

                // CroppingRegions and CureuntIarPv derive from CurrentIar, so their bindings are
                // refreshed too. Reading CureuntIarPv rebuilds the property view.
                RaisePropertyChanged("CurrentIar");
                RaisePropertyChanged("CroppingRegions");
                RaisePropertyChanged("CureuntIarPv");
            }
        }

        public ObservableCollection<ICroppingRegionType> CroppingRegions
        {
            get
            {
                // The as cast yields null when the recipe's collection is not an
                // ObservableCollection<ICroppingRegionType>.
                if (CurrentIar != null)
                    return CurrentIar.CroppingRegions as ObservableCollection<ICroppingRegionType>;
                return null;
            }
        }

        public IPropertiesViewBase CureuntIarPv
        {
            get
            {
                // Reading this property can assign CurrentIar, which runs that setter and raises
                // its notifications.
                if (CurrentIar == null)
                    CurrentIar = Task.Att.ImageAcquisitionSettings.ImageAcquisitionRecipes.FirstOrDefault();

                // A new KernelCommands is created on every read and stored in Kc. It is wired to
                // the current recipe, both autolearn dictionaries and AcquirePpiCommand.
                Kc = new KernelCommands(CurrentIar, IarFocusAutolearnDencityValues, IarFocusAutolearnFovValues, null, null, null, AcquirePpiCommand, this);

                // Looks for the tree item whose RefKey equals the recipe ParamId. A null recipe or
                // no match gives null.
                IIarTreeItemType iarTreeItem = CurrentIar == null
                    ? null
                    : AbstractTaskTree.IarTreeItems.FirstOrDefault(s => ((IReferencable)s).RefKey == CurrentIar.ParamId);

                var synchronizationManager = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager;
                // Builds the view from a clone of the device environment and the user device's
                // hardware information.
                return GetPropertyViewHelper.GetDomainObjectPropertyView(_mainWindow, CurrentJob,
                    synchronizationManager.GetDeviceEnvironmentClone(),
                    synchronizationManager.UserDevice.HardwareInformation as IHardwareInfo,
                    Kc, iarTreeItem, 1);
            }
        }

        public IImageAndToolResult FilmStripSelectedItem
        {
            get { return _filmStripSelectedItem; }
            set
            {
                _filmStripSelectedItem = value;
                RaisePropertyChanged("FilmStripSelectedItem");

                // A non-null item is handled later on the dispatcher by
                // OnFilmstrtipSelectedItemChanged, after this setter returns. A null item clears
                // the tool results at once.
                if (value != null)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(OnFilmstrtipSelectedItemChanged));
                    return;
                }

                ClearToolResults();
            }
        }

        public bool IsPlaying
        {
            get { return _isPlaying; }
            set
            {
                // The backing field is not written here; it changes only in ChangePlayingState or
                // OnDeviceReconnected. The getter therefore keeps the old value until the queued
                // change has run.
                if (_isPlaying == value)
                    return;

                // Play and pause stay disabled until ChangePlayingState finishes.
                CanPlayPause = false;

                // A mode change is requested only for Configuration sessions.
                if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.SessionType == ConnectionModes.Configuration)
                {
                    // Copies value into a local so the queued lambda uses the requested state.
                    var isPlaying = value;
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => ChangePlayingState(isPlaying)));
                }
            }
        }

        public bool IsCalibrationTabItemSelected
        {
            get { return _isCalibrationTabItemSelected; }
            set
            {
                if (_isCalibrationTabItemSelected == value)
                    return;

                _isCalibrationTabItemSelected = value;
                RaisePropertyChanged("IsCalibrationTabItemSelected");
            }
        }

        /// <summary>
        /// Switches the device session mode to live or idle and updates the playing state.
        /// </summary>
        private void ChangePlayingState(bool isPlaying)
        {
            // Requests LiveRun for true and Offline for false, for the current recipe.
            try
            {
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ChangeDeviceConfigurationSessionMode(
                    CurrentIar,
                    isPlaying ? ConfigurationModes.LiveRun : ConfigurationModes.Offline);
            }
            catch (Exception ex)
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, ex.ToString());
                WindowManager.Instance.ShowMessageBox(
                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.CannotChangeDeviceMode", "Text", ""),
                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text", ""),
                    MessageBoxButton.OK);
                // On failure the old playing state is kept. Raising IsPlaying makes bound controls
                // re-read it, which reverts a toggle the user had flipped.
                CanPlayPause = true;
                RaisePropertyChanged("IsPlaying");
                return;
            }

            CanPlayPause = true;
            // The backing field is updated only after the device accepted the mode.
            _isPlaying = isPlaying;
            RaisePropertyChanged("IsPlaying");
        }

        #endregion

        #region Service Methods

        /// <summary>
        /// Handles the event requested by changed of focused IAR.
        /// </summary>
        protected override void OnCurrentIarTreeItemChanged()
        {
            WindowManager.Instance.
                UIControllerComponent.Diagnostics.Logger.log(logLevels.Information, "Enter.");

            // Nothing changes if there is no selected item or its recipe has no cropping regions.
            if (SelectedIarTreeItem == null
                || SelectedIarTreeItem.ImageAcquisitionRecipe.CroppingRegions == null)
            {
                return;
            }

            // Assigning runs the CurrentIar setter, which pushes the recipe to the synchronization
            // manager. The recipe therefore changes even when the task checks below return before
            // the selection is saved.
            CurrentIar = SelectedIarTreeItem.ImageAcquisitionRecipe;

            if (CurrentJob.Tasks == null
                || CurrentJob.Tasks[0] == null
                || CurrentJob.Tasks[0].Att.AbstractTaskTree == null)
            {
                return;
            }
            // Save current job with new ROI
            CurrentJob.Tasks[0].Att.CurrentIarTreeItem = SelectedIarTreeItem;

            // A recipe flagged IsAutolearnNext keeps the current vision tool results once and has
            // the flag consumed. Otherwise the results are cleared.
            if (CurrentIar.IsAutolearnNext == false)
            {
                // Delete all visual results because acquisition recipe has been changed
                VisionTools.Clear();
            }
            else
            {
                CurrentIar.IsAutolearnNext = false;
            }

            RaisePropertyChanged("IsImageCropped");
            RaisePropertyChanged("IsCroppingGridVisible");
        }
        #endregion
        #region Event Handling Methods

        /// <summary>
        /// Handles the event received when a item from filmstrip gets selected.
        /// </summary>
        private void OnFilmstrtipSelectedItemChanged()
        {
            // When the job cannot be changed because the session is not Offline, the item is only
            // displayed. Its image becomes the recipe's selected bitmap when the item's IarId
            // matches, and its tool results are visualized.
            if (!(CanChangeJob))
            {
                if (CurrentIar != null && FilmStripSelectedItem != null
                    && CurrentIar.ParamId == FilmStripSelectedItem.IarId)
                {
                    CurrentIar.SelectedBitmapSource = FilmStripSelectedItem.Image as BitmapSource;
                }
                if (FilmStripSelectedItem != null && FilmStripSelectedItem.Results != null)
                {
                    this.VisualiseToolResult(ToolResultHelper.GetVisualResults(this.FilmStripSelectedItem.Results.ToolResults, true));
                }
                else
                {
                    WindowManager.Instance.
                        UIControllerComponent.Diagnostics.Logger.log(logLevels.Information, "Filmstrip: received null image or tool results.");
                }
            }
            else
            {
                if (FilmStripSelectedItem == null)
                {
                    WindowManager.Instance.
                        UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, "ImageAndToolResults is null.");
                    return;
                }

                // In Offline mode, an item with an image that is not flagged IsJustAdded is sent
                // to the device as the offline image. Just-added items are skipped once.
                if (!FilmStripSelectedItem.IsJustAdded && FilmStripSelectedItem.Image != null)
                {
                    try
                    {
                        WindowManager.Instance.
                            UIControllerComponent.Managers.SynchronizationManager.SetConfigurationOfflineImage(
                            FilmStripSelectedItem.Image as BitmapSource, false);
                    }
                    catch (Exception ex)
                    {
                        // On failure the exception goes to DeviceSelectionHelper and the method
                        // returns, leaving IsJustAdded set.
                        DeviceSelectionHelper.ManageException(ex);
                        return;
                    }
                }
            }

            // Clearing the flag means that selecting the same item again later does send its
            // image.
            if (FilmStripSelectedItem != null && FilmStripSelectedItem.IsJustAdded)
            {
                FilmStripSelectedItem.IsJustAdded = false;
            }
        }
        #endregion
        #region Initialization methods

        private void InitializeProperties()
        {
            // Activates the calibration manager for the lifetime of this view model; Dispose sets
            // it back to false.
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.PackTrackCalibrationManager.Active = true;
            LastPackTrackCalibrationInfo = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.PackTrackCalibrationManager.LastPackTrackCalibrationInfo;
            IarFocusAutolearnFovValues = new Dictionary<int, string>();
            IarFocusAutolearnDencityValues = new Dictionary<int, string>();
            IsRecordMode = false;
            IsControlTabItemSelected = true;
            IsControlTabItemHidden = false;
            IsHelpTabItemSelected = false;
            // Assigning an empty item runs the FilmStripSelectedItem setter, which queues
            // OnFilmstrtipSelectedItemChanged on the dispatcher.
            FilmStripSelectedItem = new ImageAndToolResults();
            VisionTools = new SelectableCollection<IVisionTool>();
            // The handlers are attached only here, and the timers are only started and stopped
            // later, so repeated calibrations do not add handlers.
            _nearTimer.Elapsed += NearTimerElapsed;
            _farTimer.Elapsed += FarTimerElapsed;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Runs the filmstrip.
        /// </summary>
        public void RunFilmstrip()
        {
            // Goes through the IsPlaying setter, so it acts only in a Configuration session and
            // when not already playing.
            IsPlaying = true;
        }
        #endregion

        #region IMessageClient Members

        /// <summary>
        /// Gets the message box IDs used by this message client.
        /// </summary>
        /// <returns>Returns dictionary with message box IDs as pair key values.</returns>
        public override IDictionary<string, string> GetPopupInformationIDsTranslationIDsDictionary()
        {
            // Each popup ID maps to a translation ID with the same text. The three entries cover
            // every ID ShowCalibrationErrorPopup can raise.
            return new Dictionary<string, string>
            {
                { "PopupMessage.CalibrationFailed", "PopupMessage.CalibrationFailed" },
                { "PopupMessage.CalibrationPositionMissing", "PopupMessage.CalibrationPositionMissing" },
                { "PopupMessage.CalibrationPatternNotFound", "PopupMessage.CalibrationPatternNotFound" }
            };
        }
        #endregion

        #region Image Commands

        public ICommand FullImageCommand
        {
            get
            {
                // Created on first access for the user device at that moment, and reused
                // afterwards.
                return _fullImageCommand ?? (_fullImageCommand = new GetSerialDeviceFullImageCommand(WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice));
            }
        }
        #endregion
        #region Overrides of ViewModelBase

        public void Dispose()
        {
            // Deactivates the manager first, then removes the three task handlers added in
            // CurrentUserJobModelChangedExecute before disposing Task and the base.
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.PackTrackCalibrationManager.Active = false;
            if (CurrentJob != null)
            {
                // unsubscribe from property changed event of current job first task
                CurrentJob.Tasks[0].PropertyChanged -= onJobTaskPropertyChanged;
                // unregister object changed event
                CurrentJob.Tasks[0].ParamChangedEvent -= OnParamChangedEvent;
                CurrentJob.Tasks[0].ObjectChangedEvent -= OnObjectChangedEvent;
            }
            
            ((IDisposable)Task).Dispose();
            base.Dispose();
        }
        #endregion

        public void SubscribeToEvents(IJobBase job)
        {
            // Attaches the session-mode and calibration-info handlers, which UnsubscribeFromEvents
            // removes. Calling this twice without unsubscribing attaches them twice. The job is
            // re-processed only when _isInitializedFirstTime is false, which it is not after the
            // constructor's call.
            SubscribeToGeneralEvents();
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDeviceOrUserSlaveDeviceConfigurationSessionModeChanged += OnUserDeviceConfigurationSessionModeChanged;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.PackTrackCalibrationManager.LastPackTrackCalibrationInfoChanged += OnLastPackTrackCalibrationInfoChanged;

            // Invoke current job changed event to update view model.
            if (_isInitializedFirstTime == false)
                OnCurrentUserJobModelChanged(job as IJobType);
        }

        public void UnsubscribeFromEvents()
        {
            UnsubscribeFromGeneralEvents();
            // The calibration manager is null-checked before its handler is removed, while the
            // session-mode handler is removed without a check.
            if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.PackTrackCalibrationManager != null)
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.PackTrackCalibrationManager.LastPackTrackCalibrationInfoChanged -= OnLastPackTrackCalibrationInfoChanged;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDeviceOrUserSlaveDeviceConfigurationSessionModeChanged -= OnUserDeviceConfigurationSessionModeChanged;
        }
    
        #region Event Handling Methods

        private void OnUserDeviceConfigurationSessionModeChanged(ConfigurationModes? obj)
        {
            // Job changes are allowed only in Offline mode. A null mode gives false here, while
            // the converter below treats null as Offline.
            CanChangeJob = obj == ConfigurationModes.Offline;
            AdjustabilityConverter.Current.CurrentConfigurationMode = obj.HasValue ? obj.Value : ConfigurationModes.Offline;
        }

        private void OnLastPackTrackCalibrationInfoChanged(IPackTrackCalibrationInfo obj)
        {
            // Stores the new info through the setter, which raises PropertyChanged.
            LastPackTrackCalibrationInfo = obj;
        }
        #endregion

        #region Overrides of IvsSessionWindowViewModelBase

        /// <summary>
        /// Writes _isPlaying directly so that no device mode change is requested, then notifies the
        /// view and abandons any calibration in progress. The _justReconnected flag is cleared at
        /// the next job change.
        /// </summary>
        protected override void OnDeviceReconnected()
        {
            // Camera was active before network lost, turned off now.
            _isPlaying = false;
            RaisePropertyChanged("IsPlaying");

            IsPackTrackCalibrationInProgress = false;
            IsCalibrationCompleted = false;

            _justReconnected = true;
        }

        protected override void ManageImageAndToolResults(IImageAndToolResult imageAndToolResults)
        {
            // get actual acquired image pointer
            if (imageAndToolResults == null)
            {
                // A null result is logged and ignored.
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error,
                    "Null imageAndToolResults unexpected!");
                return;
            }

            // In case tool results are available, set Image property for all tool resutls yes
            if (imageAndToolResults.Results != null && imageAndToolResults.Results != null && imageAndToolResults.Results.ToolResults != null)
            {
                // Each tool result gets the image at index ParamRefKey of ImagesResult when the
                // list is long enough. For example, with 3 images a ParamRefKey of 2 gets the last
                // one and 3 is skipped. Results with a negative ImageId are skipped too.
                foreach (var toolResult in imageAndToolResults.Results.ToolResults)
                {
                    if (imageAndToolResults.ImagesResult != null && toolResult.ImageId >= 0 && imageAndToolResults.ImagesResult.Count >= toolResult.ParamRefKey + 1)
                        toolResult.Image = imageAndToolResults.ImagesResult[toolResult.ParamRefKey];
                }
            }

            // A result without an image updates the selected filmstrip item in place. Its tool
            // results are copied into a new collection and visualized, then the item's results,
            // image list and IAR id are replaced.
            if (imageAndToolResults.Image == null && imageAndToolResults.Results != null)
            {
                var tempImageAndToolResults = FilmStripSelectedItem;

                if (tempImageAndToolResults != null)
                {
                    var toolResults = imageAndToolResults.Results.ToolResults;
                    var displayToolResults = new ObservableCollection<IToolResultType>();
                    if (toolResults != null)
                    {
                        foreach (var toolResult in toolResults)
                        {
                            displayToolResults.Add(toolResult);
                        }
                    }
                    VisualiseToolResult(ToolResultHelper.GetVisualResults(displayToolResults, true));

                    tempImageAndToolResults.Results = imageAndToolResults.Results;
                    tempImageAndToolResults.ImagesResult = imageAndToolResults.ImagesResult;
                    tempImageAndToolResults.IarId = imageAndToolResults.IarId;
                }
            }
            else if (imageAndToolResults.Image != null)
            {
                // A result with an image replaces only the selected item's image and leaves its
                // results as they were.
                FilmStripSelectedItem.Image = imageAndToolResults.Image;
            }
        }
        #endregion
    }
}
