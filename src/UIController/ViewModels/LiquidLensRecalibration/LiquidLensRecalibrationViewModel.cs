/*
 * Drives a liquid lens recalibration on the user device and shows its images and results. Every
 * device action goes through LiquidLensRecalibrationManager, reached through the WindowManager
 * singleton. The Start, Stop, Apply, Cancel and ClearPermanentData commands call the manager and
 * then set the button flags. The manager's result, error, correction-info and table-presence
 * events feed the same flags, but only after SubscribeToEvents has attached their handlers. Each
 * command's CanExecute reads these flags and IsPlaying, and
 * CommandManager.InvalidateRequerySuggested makes WPF check them again. Play and Pause switch the
 * device's configuration session mode, and filmstrip selections move images between the device and
 * the recipe in view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ApplicationDiagnostics;
using BaseInterfaces;
using BaseInterfaces.Enums;
using Common.Enums;
using Common.Helpers.SelectableCollection;
using Common.Interfaces.Controls;
using Common.Interfaces.Device;
using Common.Interfaces.DomainObjects;               
using Common.Interfaces.Job.Base;
using GalaSoft.MvvmLight.CommandWpf;
using Managers.LiquidLensRecalibration;
using UIController.Base;
using UIController.Commands;
using UIController.Helpers;
using UIController.ViewModels.Base;
using UIController.WindowsInterfaces;
using Common.Helpers.Converters;
using DomainObjects;

namespace UIController.ViewModels.LiquidLensRecalibration
{
    /// <summary>
    /// The button flags work as a small state machine. Idle enables Start, and ClearPermanentData
    /// when a table is present. Running enables only Stop. A result enables Apply, Cancel and
    /// ClearPermanentData. Apply, Cancel, Stop, an error or a reconnect return the flags to idle.
    /// </summary>
    public class LiquidLensRecalibrationViewModel : IvsSessionWindowViewModelBase, ICanChangeJobViewModel, IDisposable
    {
        #region private variables definition
        /// <summary>
        /// Set only from the Partial part of a recalibration result.
        /// </summary>
        private int _readingDistance;    
        private int _perceivedReadingDistance;    
        /// <summary>
        /// The three Sd fields are filled only from the Final part of a result and shown while
        /// IsSdCalibrationDataVisible is true.
        /// </summary>
        private double _sdOfReadingDistance;    
        private double _sdOfPerceivedReadingDistance;    
        private double _sdOfReadingDistanceAfterRecalibration;    
        private bool _isSdCalibrationDataVisible;    
        private bool _isStopButtonEnabled;
        /// <summary>
        /// Starts true with Start so the window opens idle; the clear command also needs
        /// IsCorrectionTablePresent.
        /// </summary>
        private bool _isClearPermaDataButtonEnabled = true;
        private bool _isCancelButtonEnabled;
        private bool _isApplyButtonEnabled;
        private int _progress;
        private bool _isStartButtonEnabled = true;
        private int _minimum;
        private int _maximum;
        /// <summary>
        /// Backing value sent to the manager as the temporary correction on every set.
        /// </summary>
        private int _correctionValue;
        private int _sliderValue;
        /// <summary>
        /// Written only on the dispatcher by GetCorrectionalTablePresence.
        /// </summary>
        private bool _isCorrectionTablePresent;
        #endregion private variables definition
        #region constructors

        /// <summary>
        /// CurrentIar is chosen before InitializeProperties because that method reads correction
        /// info for CurrentIar. The job load at the end chooses the recipe again from the job's own
        /// settings.
        /// </summary>
        public LiquidLensRecalibrationViewModel(IJobBase job, bool isAutomatic, IMainWindow mainWindow, IImageAcquisitionRecipeBase defaultRecipe = null) : base(mainWindow)
        {
            CurrentIar = defaultRecipe != null ? (IImageAcquisitionRecipeType)defaultRecipe : ImageAcquisitionSettings.ImageAcquisitionRecipes.FirstOrDefault();

            InitializeProperties(isAutomatic);

            InitializeCommands();

            // Captured once; the user device is not read again here when it changes.
            CurrentDevice = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice;

            // A job that is not an IJobType arrives as null, so the method only sets
            // _isInitializedFirstTime and returns. That flag is what SubscribeToEvents checks
            // before loading the job itself.
            CurrentUserJobModelChangedExecute(job as IJobType, defaultRecipe);
        }
        #endregion constructors

        /// <summary>
        /// These are GalaSoft.MvvmLight.CommandWpf RelayCommands, whose CanExecuteChanged follows
        /// CommandManager.RequerySuggested. That is why every flag change is followed by
        /// InvalidateRequerySuggested, so the buttons re-read their predicates.
        /// </summary>
        private void InitializeCommands()
        {
            InitBaseCommands();
            // IsPlaying only takes effect in a Configuration session; see its setter.
            PauseCommand = new RelayCommand(() => IsPlaying = false);
            PlayCommand = new RelayCommand(() => IsPlaying = true);

            StartRecalibrationCommand = new RelayCommand(OnStartRecalibrationExecuted,
                () => !IsPlaying && IsStartButtonEnabled);
            StopRecalibrationCommand = new RelayCommand(OnStopRecalibrationExecuted,
                () => !IsPlaying && IsStopButtonEnabled);
            ApplyCommand = new RelayCommand(OnApplyExecuted,
                () => !IsPlaying && IsApplyButtonEnabled);
            CancelCommand = new RelayCommand(OnCancelExecuted,
                () => !IsPlaying && IsCancelButtonEnabled);
            // Besides the button flag, clearing needs a permanent table to exist, as last reported
            // by the manager.
            ClearPermanentDataCommand = new RelayCommand(OnClearPermanentDataExecuted,
                () => !IsPlaying && IsClearPermaDataButtonEnabled && IsCorrectionTablePresent);
        }

        public ICommand StartRecalibrationCommand { get; set; }
        public ICommand StopRecalibrationCommand { get; set; }
        public ICommand ApplyCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        public ICommand ClearPermanentDataCommand { get; set; }

        /// <summary>
        /// Single image acquisition is refused while the filmstrip is playing.
        /// </summary>
        protected override bool AcquireImageCommandCanExecute()
        {
            return !IsPlaying;
        }

        public bool IsNotMonitor()
        {                     
            // CanChangeJob is true only when the last reported configuration mode was Offline; see
            // OnUserDeviceConfigurationSessionModeChanged.
            return CanChangeJob;
        }                                          

        public bool IsNotMonitorAndNotSlaveIDNet()
        {
            return IsNotMonitor() && SlaveDevice == null;            
        }                                          

        /// <summary>
        /// Flags are left as they are on success. IsCorrectionTablePresent changes only when the
        /// manager raises IsPermanentLqlCorrectionTablePresentChanged, which disables this command
        /// again.
        /// </summary>
        private void OnClearPermanentDataExecuted()
        {
            try
            {
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.LiquidLensRecalibrationManager.ClearPermanentLqlCorrectionTable();                
                CommandManager.InvalidateRequerySuggested();
            }
            catch (Exception ex)
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, "LiquidLensRecalibrationManager.Failed to clear permanent LQL correctin table!" + ex.Message);
                WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.ClearPermaDataFailed", "Text"),                   
                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"), MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        } 

        /// <summary>
        /// Nothing is sent unless the user confirms. On success the window moves to the running
        /// state, where only Stop is enabled and play/pause is locked. On failure the flags are
        /// left untouched.
        /// </summary>
        private void OnStartRecalibrationExecuted()
        {
            if (WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.LqlRecalibrateConfirmation", "Text"),
             WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"), MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
            {
                return;
            }
            try
            {
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.LiquidLensRecalibrationManager.StartLqlRecalibration(CurrentIar);
                CommandManager.InvalidateRequerySuggested();
            }
            catch (Exception ex)
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, "Start liquid lens recalibration failed!" + ex.Message);
                WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.StartRecalibrationFailed", "Text"),                       
                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"), MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            // From here until a result, an error or Stop, the filmstrip cannot be toggled, so the
            // device mode stays fixed during the run.
            CanPlayPause = false;
            Progress = 0;            
            IsStartButtonEnabled = false;
            IsStopButtonEnabled = true;
            IsCancelButtonEnabled = false;
            IsApplyButtonEnabled = false;
            IsClearPermaDataButtonEnabled = false;
            IsSdCalibrationDataVisible = false;   
        }

        /// <summary>
        /// If the stop call throws, the window stays in the running state and Stop remains enabled,
        /// so the user can try again.
        /// </summary>
        private void OnStopRecalibrationExecuted()
        {
            try
            {
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.LiquidLensRecalibrationManager.StopLqlRecalibration();
                CommandManager.InvalidateRequerySuggested();
            }
            catch (Exception ex)
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, "Stop liquid lens recalibration failed!" + ex.Message);
                WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.StopRecalibrationFailed", "Text"),                   
                     WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"),
                    MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            // Back to idle: progress cleared, Start and clear enabled, and any shown Sd values
            // hidden.
            CanPlayPause = true;
            Progress = 0;
            IsStartButtonEnabled = true;            
            IsStopButtonEnabled = false;
            IsCancelButtonEnabled = false;
            IsApplyButtonEnabled = false;
            IsClearPermaDataButtonEnabled = true;
            IsSdCalibrationDataVisible = false;            
        }                                                  

        /// <summary>
        /// Makes the temporary table permanent through the manager. Stop and Progress are not
        /// touched, so Progress keeps the 100 left by the result.
        /// </summary>
        private void OnApplyExecuted()
        {
            try
            {
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.LiquidLensRecalibrationManager.SaveTemporaryLqlCorrectionTable();
                CommandManager.InvalidateRequerySuggested();
            }
            catch (Exception ex)
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, "Save liquid lens recalibration failed!" + ex.Message);
                WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.SaveRecalibrationInfoFailed", "Text"),                       
             WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"), MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            CanPlayPause = true;
            IsStartButtonEnabled = true;
            IsCancelButtonEnabled = false;
            IsApplyButtonEnabled = false;
            IsSdCalibrationDataVisible = false;
            IsClearPermaDataButtonEnabled = true;            
        }

        /// <summary>
        /// Throws away the temporary table through the manager. The resulting flags are the same as
        /// after Apply.
        /// </summary>
        private void OnCancelExecuted()
        {
            try
            {
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.LiquidLensRecalibrationManager.CancelTemporaryLqlCorrectionTable();
                CommandManager.InvalidateRequerySuggested();
            }
            catch (Exception ex)
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, "Cancel liquid lens recalibration failed! " + ex.Message);
                WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.CancelRecalibrationInfoFailed", "Text"),                       
                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"), MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            CanPlayPause = true;
            IsStartButtonEnabled = true;
            IsCancelButtonEnabled = false;
            IsApplyButtonEnabled = false;
            IsSdCalibrationDataVisible = false;
            IsClearPermaDataButtonEnabled = true;            
        }

        public IIVSDevice CurrentDevice { get; set; }

        /// <summary>
        /// A display value only. Setting it sends nothing to the manager; CorrectionValue does
        /// that.
        /// </summary>
        public int SliderValue
        {
            get { return _sliderValue; }
            set
            {
                _sliderValue = value;
                RaisePropertyChanged("SliderValue");
            }
        }

        /// <summary>
        /// Every set sends the value to the manager, including the sets done during initialisation
        /// and on correction-info events. For example, an info with CurrentCorrection 120 sends 120
        /// back as the temporary correction and, on success, enables Apply and Cancel. The field is
        /// stored before the call, so a failed call still keeps and announces the new value.
        /// </summary>
        public int CorrectionValue
        {
            get { return _correctionValue; }
            set
            {
                _correctionValue = value;
                try
                {
                    WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.LiquidLensRecalibrationManager.SetTemporaryLqlCorrection(CurrentIar, value);
                    IsApplyButtonEnabled = true;
                    IsCancelButtonEnabled = true;
                }
                catch (Exception ex)
                {
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, "Set liquid lens correction failed!\n" + ex.Message);
                    WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.SetTemporaryLqlCorrectionFailed", "Text"),                       
                        WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"), MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                RaisePropertyChanged("CorrectionValue");
            }
        }

        /// <summary>
        /// Minimum and Maximum come from correction info, or default to -5000 and 5000. They are
        /// not checked against CorrectionValue here.
        /// </summary>
        public int Minimum
        {
            get { return _minimum; }
            set
            {
                _minimum = value;
                RaisePropertyChanged("Minimum");
            }
        }
        public int Maximum
        {
            get { return _maximum; }
            set
            {
                _maximum = value;
                RaisePropertyChanged("Maximum");
            }
        }
        public bool IsClearPermaDataButtonEnabled
        {
            get { return _isClearPermaDataButtonEnabled; }
            set
            {
                _isClearPermaDataButtonEnabled = value;
                RaisePropertyChanged("IsClearPermaDataButtonEnabled");
            }
        }
        public bool IsStartButtonEnabled
        {
            get { return _isStartButtonEnabled; }
            set
            {
                _isStartButtonEnabled = value;
                RaisePropertyChanged("IsStartButtonEnabled");
            }
        }
        public bool IsCorrectionTablePresent
        {
            get { return _isCorrectionTablePresent; }
            set
            {
                _isCorrectionTablePresent = value;
                RaisePropertyChanged("IsCorrectionTablePresent");
            }
        }
        public bool IsStopButtonEnabled
        {
            get { return _isStopButtonEnabled; }
            set
            {
                _isStopButtonEnabled = value;
                RaisePropertyChanged("IsStopButtonEnabled");
            }
        }
        public bool IsCancelButtonEnabled
        {
            get { return _isCancelButtonEnabled; }
            set
            {
                _isCancelButtonEnabled = value;
                RaisePropertyChanged("IsCancelButtonEnabled");
            }
        }

        public bool IsApplyButtonEnabled
        {
            get { return _isApplyButtonEnabled; }
            set
            {
                _isApplyButtonEnabled = value;
                RaisePropertyChanged("IsApplyButtonEnabled");
            }
        }

        /// <summary>
        /// Only ever set to 0 or 100 here.
        /// </summary>
        public int Progress
        {
            get { return _progress; }
            set
            {
                _progress = value;
                RaisePropertyChanged("Progress");
            }
        }
        /// <summary>
        /// When true, InitializeProperties skips reading correction info, so Minimum, Maximum and
        /// the correction stay at 0.
        /// </summary>
        public bool IsAutomatic { get; set; }        
        public bool IsRecordMode { get; set; }               

        /// <summary>
        /// A null value re-resolves the recipe by ParamId in the task's recipe list. For example,
        /// with a current ParamId of 7 that is still listed, the list's entry for 7 is taken. If
        /// the ParamId is not listed, the first recipe is taken. With an empty list the setter
        /// returns and nothing is announced.
        /// </summary>
        public IImageAcquisitionRecipeType CurrentIar
        {
            get { return _currentIar; }
            set
            {
                if (value == null)
                {
                    if (_currentIar != null && Task.Att.ImageAcquisitionSettings.ImageAcquisitionRecipes.Any(s => s.ParamId == _currentIar.ParamId))
                    {
                        _currentIar = Task.Att.ImageAcquisitionSettings.ImageAcquisitionRecipes.First(s => s.ParamId == _currentIar.ParamId);
                    }
                    else
                    {
                        if (Task.Att.ImageAcquisitionSettings.ImageAcquisitionRecipes.Any())
                        {
                            _currentIar = Task.Att.ImageAcquisitionSettings.ImageAcquisitionRecipes.First();
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                else
                {                    
                    _currentIar = value;
                }

                if (_currentIar != null)
                {
                    // The first cropping region's ROI takes this view's AcquisitionSensor; First()
                    // throws when the recipe has no cropping regions.
                    _currentIar.CroppingRegions.First().CroppingRegionRoi.AcquisitionSensor = AcquisitionSensor;
                }

                // Any exception from handing the recipe to the synchronization manager is ignored,
                // so the property notifications below still fire.
                try
                {
                    WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.CurrentIar = _currentIar;
                }
                catch (Exception)
                {
                }
          
                RaisePropertyChanged("CurrentIar");
                // CroppingRegions and CureuntIarPv are computed from CurrentIar, so they are
                // announced along with it.
                RaisePropertyChanged("CroppingRegions");
                RaisePropertyChanged("CureuntIarPv");
            }
        }

        public bool IsSdCalibrationDataVisible
        {
            get { return _isSdCalibrationDataVisible; }
            set
            {
                _isSdCalibrationDataVisible = value;
                RaisePropertyChanged("IsSdCalibrationDataVisible");
            }
        }

        public int ReadingDistance
        {
            get { return _readingDistance; }
            set
            {
                _readingDistance = value;
                RaisePropertyChanged("ReadingDistance");
            }
        }

        public int PerceivedReadingDistance
        {
            get { return _perceivedReadingDistance; }
            set
            {
                _perceivedReadingDistance = value;
                RaisePropertyChanged("PerceivedReadingDistance");
            }
        }

        public double SdOfReadingDistance
        {
            get { return _sdOfReadingDistance; }
            set
            {
                _sdOfReadingDistance = value;
                RaisePropertyChanged("SdOfReadingDistance");
            }
        }

        public double SdOfPerceivedReadingDistance
        {
            get { return _sdOfPerceivedReadingDistance; }
            set
            {
                _sdOfPerceivedReadingDistance = value;
                RaisePropertyChanged("SdOfPerceivedReadingDistance");
            }
        }

        public double SdOfReadingDistanceAfterRecalibration
        {
            get { return _sdOfReadingDistanceAfterRecalibration; }
            set
            {
                _sdOfReadingDistanceAfterRecalibration = value;
                RaisePropertyChanged("SdOfReadingDistanceAfterRecalibration");
            }
        }

        /// <summary>
        /// Null when there is no recipe, or when its collection is not an ObservableCollection.
        /// </summary>
        public ObservableCollection<ICroppingRegionType> CroppingRegions => CurrentIar?.CroppingRegions as ObservableCollection<ICroppingRegionType>;

        /// <summary>
        /// This getter has side effects. It may set CurrentIar, and each read builds new objects
        /// and a new property view, so every change notification yields a fresh view. The tree item
        /// is the one whose RefKey equals the recipe's ParamId, or null when there is no recipe.
        /// </summary>
        public IPropertiesViewBase CureuntIarPv
        {
            get
            {
                if (CurrentIar == null)
                {
                    CurrentIar = Task.Att.ImageAcquisitionSettings.ImageAcquisitionRecipes.FirstOrDefault();
                }

                Kc = new KernelCommands(CurrentIar, IarFocusAutolearnDencityValues, IarFocusAutolearnFovValues, null, null,
                    OnHyperlinkClickedCommand, AcquirePpiCommand, this);

                IIarTreeItemType iarTree = (CurrentIar == null) ? null : AbstractTaskTree.IarTreeItems.FirstOrDefault(s => s.RefKey == CurrentIar.ParamId);
                
                return GetPropertyViewHelper.GetDomainObjectPropertyView(_mainWindow, CurrentJob, WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.GetDeviceEnvironmentClone(),
                    (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.HardwareInformation as IHardwareInfo), Kc, iarTree);
            }
        }

        /// <summary>
        /// A non-null item is handled through a synchronous Dispatcher.Invoke, so the caller waits
        /// until the old tool results are cleared and the new item is applied. A null item only
        /// clears the results.
        /// </summary>
        public IImageAndToolResult FilmStripSelectedItem
        {
            get
            {
                return _filmStripSelectedItem;
            }
            set
            {
                _filmStripSelectedItem = value;

                RaisePropertyChanged("FilmStripSelectedItem");

                if (value != null)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        ClearToolResults();
                        OnFilmstrtipSelectedItemChanged();
                    }));
                }
                else
                {
                    ClearToolResults();
                }
            }
        }

        /// <summary>
        /// The field changes only inside a queued dispatcher callback, after
        /// ChangeDeviceConfigurationSessionMode succeeds. CanPlayPause is cleared while the switch
        /// is pending and restored on both outcomes. On failure the old value is announced again,
        /// so a bound toggle returns to it.
        /// </summary>
        public bool IsPlaying
        {
            get
            {
                return _isPlaying;
            }
            set
            {
                if (_isPlaying != value)
                {
                    CanPlayPause = false;
                    // Outside a Configuration session the device mode is not switched and
                    // _isPlaying keeps its value.
                    if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.SessionType == ConnectionModes.Configuration)
                    {
                        if (value)
                        {
                            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                try
                                {
                                    WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ChangeDeviceConfigurationSessionMode(CurrentIar,BaseInterfaces.Enums.ConfigurationModes.Run);
                                }
                                catch (Exception exception)
                                {
                                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, exception.ToString());
                                    WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.CannotChangeDeviceMode", "Text"), WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"), MessageBoxButton.OK);
                                    CanPlayPause = true;
                                    RaisePropertyChanged(() => IsPlaying);
                                    return;
                                }
                                CanPlayPause = true;
                                _isPlaying = true;

                                RaisePropertyChanged(() => IsPlaying);
                            }));
                        }
                        else
                        {
                            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                try
                                {
                                
                                    WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ChangeDeviceConfigurationSessionMode(CurrentIar, BaseInterfaces.Enums.ConfigurationModes.Offline);
                                }
                                catch (Exception exception)
                                {
                                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, exception.ToString());
                                    WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.CannotChangeDeviceMode", "Text"), WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"), MessageBoxButton.OK);
                                    CanPlayPause = true;
                                    RaisePropertyChanged(() => IsPlaying);
                                    return;
                                }
                                CanPlayPause = true;
                                _isPlaying = false;
                                RaisePropertyChanged(() => IsPlaying);
                            }));
                        }
                    }
                  
                }
            }
        }

        /// <summary>
        /// Also marks the manager active, which Dispose reverses, and queues a read of table
        /// presence. Assigning a new empty filmstrip item goes through its setter and clears the
        /// tool results.
        /// </summary>
        void InitializeProperties(bool isAutomatic)
        {
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.LiquidLensRecalibrationManager.Active = true;
            
            IsAutomatic = isAutomatic;

            IarFocusAutolearnFovValues = new Dictionary<int, string>();
            IarFocusAutolearnDencityValues = new Dictionary<int, string>();

            IsRecordMode = false;
            IsControlTabItemSelected = true;
            IsControlTabItemHidden = false;

            // The argument is ignored; the presence is read from the manager on the dispatcher.
            GetCorrectionalTablePresence(true);

            RecalibrationRoi = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.LiquidLensRecalibrationManager.RecalibrationRoi;

            FilmStripSelectedItem = new ImageAndToolResults();

            VisionTools = new SelectableCollection<IVisionTool>();

            if (!IsAutomatic)
            {
                LiquidLensCorrectionInfo lqlCorrectionInfo = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.LiquidLensRecalibrationManager.GetCurrentLiquidLensCorrectionInfo(CurrentIar);
                if (lqlCorrectionInfo != null)
                {
                    Minimum = lqlCorrectionInfo.MinCorrection;
                    Maximum = lqlCorrectionInfo.MaxCorrection;
                    // Assigning CorrectionValue sends the current correction back to the manager,
                    // which on success enables Apply and Cancel.
                    SliderValue = CorrectionValue = lqlCorrectionInfo.CurrentCorrection;
                }
                else
                {
                    // Fallback when no info is available: a range of -5000 to 5000 with 0. The 0
                    // is still sent to the manager as the temporary correction.
                    Minimum = -5000;
                    Maximum = 5000;
                    SliderValue = (CorrectionValue = 0);

                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Information, "Not able to get current liquid lens correction info.");                    
                    WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.CurrentLiquidLensCorrectionInfoMissing", "Text"),                         
                      WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
        }

        /// <summary>
        /// Copied from the manager at initialisation and set to null in Dispose.
        /// </summary>
        public LiquidLensRecalibrationRoi RecalibrationRoi
        {
            get; 
            set;
        }

        public void RunFilmstrip()
        {
            IsPlaying = true;
        }
        
        /// <summary>
        /// Maps seven popup IDs used by this view's error messages, each to the same translation
        /// ID.
        /// </summary>
        public override IDictionary<string, string> GetPopupInformationIDsTranslationIDsDictionary()
        {
            return new Dictionary<string, string>
            {
                { "PopupMessage.ClearPermaDataFailed", "PopupMessage.ClearPermaDataFailed" },
                { "PopupMessage.StartRecalibrationFailed", "PopupMessage.StartRecalibrationFailed" },
                { "PopupMessage.StopRecalibrationFailed", "PopupMessage.StopRecalibrationFailed" },
                { "PopupMessage.SaveRecalibrationInfoFailed", "PopupMessage.SaveRecalibrationInfoFailed" },
                { "PopupMessage.CancelRecalibrationInfoFailed", "PopupMessage.CancelRecalibrationInfoFailed" },
                { "PopupMessage.CurrentLiquidLensCorrectionInfoMissing", "PopupMessage.CurrentLiquidLensCorrectionInfoMissing" },
                { "PopupMessage.SetTemporaryLqlCorrectionFailed", "PopupMessage.SetTemporaryLqlCorrectionFailed" }
            };
        }

        ICommand _fullImageCommand;
        /// <summary>
        /// Created on first read, bound to the user device current at that moment, and reused
        /// afterwards.
        /// </summary>
        public ICommand FullImageCommand
        {
            get
            {
                return _fullImageCommand ?? (_fullImageCommand = new GetSerialDeviceFullImageCommand(WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice));
            }
        }

        /// <summary>
        /// The manager is marked inactive and the handlers are detached before Task and the base
        /// class are disposed, so no manager event reaches a half-disposed view.
        /// </summary>
        public void Dispose()
        {
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.LiquidLensRecalibrationManager.Active = false;
            UnsubscribeFromEvents();
            RecalibrationRoi = null;
            Task.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// The recalibration handlers are attached here and not in the constructor. Results, errors
        /// and correction or table updates reach this view only after this call. The job is loaded
        /// again only while _isInitializedFirstTime is false.
        /// </summary>
        public void SubscribeToEvents(IJobBase job)
        {
            SubscribeToGeneralEvents();
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDeviceOrUserSlaveDeviceConfigurationSessionModeChanged += OnUserDeviceConfigurationSessionModeChanged;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.LiquidLensRecalibrationManager.IsPermanentLqlCorrectionTablePresentChanged += GetCorrectionalTablePresence;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.LiquidLensRecalibrationManager.LiquidLensCorrectionInfoChanged += OnLiquidLensCrrectionInfoChanged;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.LiquidLensRecalibrationManager.LiquidLensRecalibrationResult += OnLiquidLensRecalibrationResult;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.LiquidLensRecalibrationManager.LiquidLensRecalibrationError += OnLiquidLensRecalibrationError;
            if (!_isInitializedFirstTime)
            {
                OnCurrentUserJobModelChanged(job as Common.Interfaces.DomainObjects.IJobType);
            }
        }

        /// <summary>
        /// Must detach exactly the handlers SubscribeToEvents attached. Method-group delegates to
        /// the same instance method compare equal, so each -= removes its += counterpart.
        /// </summary>
        public void UnsubscribeFromEvents()
        {
            UnsubscribeFromGeneralEvents();
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDeviceOrUserSlaveDeviceConfigurationSessionModeChanged -= OnUserDeviceConfigurationSessionModeChanged;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.LiquidLensRecalibrationManager.IsPermanentLqlCorrectionTablePresentChanged -= GetCorrectionalTablePresence;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.LiquidLensRecalibrationManager.LiquidLensCorrectionInfoChanged -= OnLiquidLensCrrectionInfoChanged;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.LiquidLensRecalibrationManager.LiquidLensRecalibrationResult -= OnLiquidLensRecalibrationResult;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.LiquidLensRecalibrationManager.LiquidLensRecalibrationError -= OnLiquidLensRecalibrationError;
        }

        /// <summary>
        /// Returns the window to the idle state, the same as a successful Stop, after logging and
        /// telling the user.
        /// </summary>
        private void OnLiquidLensRecalibrationError()
        {
            WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, "Liquid lens recalibration failed!");
            WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.LiquidLensRecalibrationFailed", "Text"),                   
                WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"), MessageBoxButton.OK, MessageBoxImage.Hand);
            CanPlayPause = true;
            Progress = 0;
            IsStartButtonEnabled = true;
            IsStopButtonEnabled = false;
            IsCancelButtonEnabled = false;
            IsApplyButtonEnabled = false;
            IsClearPermaDataButtonEnabled = true;
            IsSdCalibrationDataVisible = false;

            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// The manager may raise this off the UI thread, so the work is handed over with
        /// BeginInvoke, without waiting. Application.Current is null during shutdown and the event
        /// is then dropped. A null info is ignored.
        /// </summary>
        private void OnLiquidLensCrrectionInfoChanged(LiquidLensCorrectionInfo lqlCorrectionInfo)
        {
            var app = Application.Current;
            app?.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (lqlCorrectionInfo == null)
                {
                    return;
                }

                Minimum = lqlCorrectionInfo.MinCorrection;
                Maximum = lqlCorrectionInfo.MaxCorrection;
                SliderValue = (CorrectionValue = lqlCorrectionInfo.CurrentCorrection);

                CommandManager.InvalidateRequerySuggested();
            }));
        }

        /// <summary>
        /// Partial and Final are each optional and update only their own fields. Any non-null
        /// result ends the run: progress goes to 100, Stop and Start are disabled, and Apply or
        /// Cancel must be used next. It arrives on the poll thread, which holds the device client's
        /// lock that Stop waits for on the UI thread, so it is handed over without waiting.
        /// </summary>
        private void OnLiquidLensRecalibrationResult(LiquidLensRecalibrationResult result)
        {
            var app = Application.Current;
            app?.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (result == null)
                {
                    return;
                }

                if (result.Partial != null)
                {
                    // The perceived and measured reading distances are shown as whole values from
                    // the partial result.
                    PerceivedReadingDistance = result.Partial.PerceivedReadingDistanceMm;
                    ReadingDistance = result.Partial.ReadingDistanceMm;
                }

                if (result.Final != null)
                {
                    SdOfPerceivedReadingDistance = result.Final.PerceivedReadingDistanceSd;
                    SdOfReadingDistanceAfterRecalibration = result.Final.ReadingDistanceAfterRecalibrationSd;
                    SdOfReadingDistance = result.Final.ReadingDistanceSd;
                }

                // The result state: Start stays disabled until Apply or Cancel settles the
                // temporary table, and ClearPermanentData is allowed again.
                IsSdCalibrationDataVisible = true;
                IsStopButtonEnabled = false;
                IsStartButtonEnabled = false;
                IsStopButtonEnabled = false;
                IsApplyButtonEnabled = true;
                IsCancelButtonEnabled = true;
                IsClearPermaDataButtonEnabled = true;
                Progress = 100;

                CommandManager.InvalidateRequerySuggested();
            }));
        }

        /// <summary>
        /// The bool from the event is not used; the current presence is read from the manager on
        /// the dispatcher, so the value is always the latest one.
        /// </summary>
        private void GetCorrectionalTablePresence(bool obj)
        {
            var app = Application.Current;
            app?.Dispatcher.BeginInvoke(new Action(() =>
            {
                IsCorrectionTablePresent = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.LiquidLensRecalibrationManager.IsPermanentLqlCorrectionTablePresent;

                CommandManager.InvalidateRequerySuggested();
            }));
        }

        /// <summary>
        /// A null mode leaves CanChangeJob false but tells the converter Offline. For example, null
        /// gives false and Offline, Offline gives true and Offline, and Run gives false and Run.
        /// </summary>
        private void OnUserDeviceConfigurationSessionModeChanged(ConfigurationModes? obj)
        {
            CanChangeJob = obj.HasValue && (obj.Value == ConfigurationModes.Offline);
            AdjustabilityConverter.Current.CurrentConfigurationMode = obj.HasValue ? obj.Value : ConfigurationModes.Offline;
        }

        /// <summary>
        /// Writes _isPlaying directly so the setter does not try to switch the device mode again.
        /// It then announces IsPlaying itself and resets the recalibration buttons to idle.
        /// </summary>
        protected override void OnDeviceReconnected()
        {
            _isPlaying = false;
            CanPlayPause = true;
            Progress = 0;
            IsStartButtonEnabled = true;
            IsStopButtonEnabled = false;
            IsCancelButtonEnabled = false;
            IsApplyButtonEnabled = false;
            IsClearPermaDataButtonEnabled = true;
            IsSdCalibrationDataVisible = false;
            RaisePropertyChanged(() => IsPlaying);
            // Consumed and cleared by the next CurrentUserJobModelChangedExecute.
            _justReconnected = true;
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// The flag is set before the null check, so even a null job counts as the first
        /// initialisation.
        /// </summary>
        protected sealed override void CurrentUserJobModelChangedExecute(IJobBase job, IImageAcquisitionRecipeBase defaultRecipe = null)
        {
            _isInitializedFirstTime = true;
            if (job == null)
            {
                return;
            }

            CurrentJob = job as IJobType;

            WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Verbose, "CurrentUserJobModelChangedExecute..started.");
            InitializeFromJobManagerCurrentJob();
            if (CurrentJob != null)
            {
                // Removing before adding keeps exactly one subscription when the same job is
                // loaded again.
                CurrentJob.Tasks[0].PropertyChanged -= onJobTaskPropertyChanged;
                CurrentJob.Tasks[0].PropertyChanged += onJobTaskPropertyChanged;
                AbstractTaskTree = Task.Att.AbstractTaskTree;
                ImageAcquisitionSettings = Task.Att.ImageAcquisitionSettings;
                CurrentIar = defaultRecipe != null ? (IImageAcquisitionRecipeType)defaultRecipe : ImageAcquisitionSettings.ImageAcquisitionRecipes.FirstOrDefault();                              

                RaisePropertyChanged("Task");
            }

            // Runs even when CurrentJob is null after the cast, and then relies on Task to reach
            // the tree.
            InitSelectedIar(defaultRecipe);                                              

            // Autolearn density and field-of-view values kept in the two dictionaries are copied
            // onto the recipes with the same ParamId. Recipes without an entry keep their values.
            foreach (IImageAcquisitionRecipeType item in Task.Att.ImageAcquisitionSettings.ImageAcquisitionRecipes)
            {
                if (IarFocusAutolearnDencityValues.ContainsKey(item.ParamId))
                {
                    item.ImageDencity = IarFocusAutolearnDencityValues[item.ParamId];
                }
                if (IarFocusAutolearnFovValues.ContainsKey(item.ParamId))
                {
                    item.FieldOfView = IarFocusAutolearnFovValues[item.ParamId];
                }
            }

            if (_justReconnected)
            {
                _justReconnected = false;
            }
            WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Verbose, "CurrentUserJobModelChangedExecute..finished.");
        }

        /// <summary>
        /// A given recipe is matched by reference in the job's tree, so a recipe from another tree
        /// gives null. Without one, the previous selection is kept by ParamId, or else the first
        /// tree item is taken; First() throws on an empty tree.
        /// </summary>
        private void InitSelectedIar(IImageAcquisitionRecipeBase defaultRecipe)
        {
            if (defaultRecipe != null)
            {
                SelectedIarTreeItem = ((IAttType)CurrentJob.Task.AttBase).AbstractTaskTree.IarTreeItems.FirstOrDefault(s => s.ImageAcquisitionRecipe == defaultRecipe);
            }
            else
            {
                SelectedIarTreeItem = (SelectedIarTreeItem != null) && Task.Att.AbstractTaskTree.IarTreeItems.Any(s => s.ImageAcquisitionRecipe.ParamId == SelectedIarTreeItem.ImageAcquisitionRecipe.ParamId) ?
                    Task.Att.AbstractTaskTree.IarTreeItems.First(s => s.ImageAcquisitionRecipe.ParamId == SelectedIarTreeItem.ImageAcquisitionRecipe.ParamId) :
                    Task.Att.AbstractTaskTree.IarTreeItems.First();
            }
        }

        #region overrides

        /// <summary>
        /// IsAutolearnNext is a one-shot flag. When set, the tool rebuild is skipped once and the
        /// flag is cleared.
        /// </summary>
        protected override void OnCurrentIarTreeItemChanged()
        {          
            WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Verbose, "Enter.");
            if ((SelectedIarTreeItem == null) || (SelectedIarTreeItem.ImageAcquisitionRecipe.CroppingRegions == null))
            {
                return;
            }
            CurrentIar = SelectedIarTreeItem.ImageAcquisitionRecipe;

            // The tree item is stored on the job only when its first task and tree exist;
            // CurrentIar has already changed by then.
            if ((CurrentJob.Tasks == null) || (CurrentJob.Tasks[0] == null) || (CurrentJob.Tasks[0].Att.AbstractTaskTree == null))
            {
                return;
            }
            CurrentJob.Tasks[0].Att.CurrentIarTreeItem = SelectedIarTreeItem;

            if (!CurrentIar.IsAutolearnNext)
            {
                VisionTools.Clear();
                addCroopingRegionsAndTools(SelectedIarTreeItem);
            }
            else
            {
                CurrentIar.IsAutolearnNext = false;
            }
            RaisePropertyChanged("IsImageCropped");
            RaisePropertyChanged("IsCroppingGridVisible");
        }

        protected override void OnRefreshVisionTools()
        {
            addCroopingRegionsAndTools(SelectedIarTreeItem);
        }

        /// <summary>
        /// Two paths, chosen by CanChangeJob. Outside Offline, the selected image is shown on the
        /// recipe when the IDs match, and its tool results are drawn. In Offline mode, the image is
        /// sent to the device as the offline image unless the item was just added.
        /// </summary>
        private void OnFilmstrtipSelectedItemChanged()
        {
            if (!CanChangeJob)
            {
                if ((CurrentIar != null) && (FilmStripSelectedItem != null) &&
                        (CurrentIar.ParamId == FilmStripSelectedItem.IarId))
                {
                    CurrentIar.SelectedBitmapSource = FilmStripSelectedItem.Image as BitmapSource;
                }
                if (FilmStripSelectedItem?.Results != null)
                {
                    VisualiseToolResult(ToolResultHelper.GetVisualResults(FilmStripSelectedItem.Results.ToolResults));
                }
                else
                {
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Information, "Filmstrip: received null image or tool results.");
                }
            }
            else
            {
                if (FilmStripSelectedItem == null)
                {
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, "ImageAndToolResults is null.");
                    return;
                }
                if (!FilmStripSelectedItem.IsJustAdded && (FilmStripSelectedItem.Image != null))
                {
                    try
                    {
                        WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.SetConfigurationOfflineImage(FilmStripSelectedItem.Image as BitmapSource); 
                    }
                    catch (Exception ex)
                    {
                        DeviceSelectionHelper.ManageException(ex);
                        return;
                    }
                }
            }

            // A just-added item is not sent on its first selection. Clearing the flag means a
            // later selection of the same item does send it.
            if (FilmStripSelectedItem != null && FilmStripSelectedItem.IsJustAdded)
            {
                FilmStripSelectedItem.IsJustAdded = false;
            }
        }

        /// <summary>
        /// Each tool result whose ImageId is zero or more gets its image by ParamRefKey index when
        /// the list is long enough. For example, with 3 images, ParamRefKey 2 passes (3 &gt;= 3)
        /// and takes index 2, while ParamRefKey 3 is skipped.
        /// </summary>
        protected override void ManageImageAndToolResults(IImageAndToolResult imageAndToolResults)
        {
            if (imageAndToolResults == null)
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, "Null imageAndToolResults unexpected!");
                return;
            }

            if (imageAndToolResults.Results?.ToolResults != null && imageAndToolResults.Results != null && imageAndToolResults.Results.ToolResults != null)
            {

                foreach (IToolResultType toolRes in imageAndToolResults.Results.ToolResults)
                {
                    if (imageAndToolResults.ImagesResult != null && toolRes.ImageId >= 0 && imageAndToolResults.ImagesResult.Count >= toolRes.ParamRefKey + 1)
                    {
                        toolRes.Image = imageAndToolResults.ImagesResult[toolRes.ParamRefKey];
                    }
                }
            }

            // The incoming image and results are copied onto the selected filmstrip item. The
            // results are copied only when present, and a null tool list draws an empty set.
            if (FilmStripSelectedItem != null)
            {
                if (imageAndToolResults.Image != null)
                {
                    FilmStripSelectedItem.Image = imageAndToolResults.Image;
                }

                if (imageAndToolResults.Results != null)
                {
                    var toolResults = imageAndToolResults.Results.ToolResults;
                    var res = new ObservableCollection<IToolResultType>();
                    if (toolResults != null)
                    {
                        foreach (var tr in toolResults)
                        {
                            res.Add(tr);
                        }
                    }
                    VisualiseToolResult(ToolResultHelper.GetVisualResults(res));
                    FilmStripSelectedItem.Results = imageAndToolResults.Results;
                    FilmStripSelectedItem.ImagesResult = imageAndToolResults.ImagesResult;
                    FilmStripSelectedItem.IarId = imageAndToolResults.IarId;
                }
            }
        }

        #endregion
    }
}
