/*
 * Drives a photometry autolearn dialog through one shared, lazily created instance. The user picks
 * static or dynamic mode, which sets the maximum exposure either from the first cropping region's
 * exposure parameter limit or from code resolution divided by line speed. Start passes the current
 * acquisition recipe, that maximum and the resolution and speed pair to the synchronization
 * manager, and Subscribe wires that manager's progress, end, error, job-change and shutdown events
 * to this instance. The end event shows either the learned exposure and gains or a not-optimum
 * message, and Confirm or Cancel then ends the pending run.
 */
#region Using directives
using GalaSoft.MvvmLight.CommandWpf;
using System;
using System.Windows;
using System.Windows.Input;
using BaseInterfaces;
using Common.Interfaces.DomainObjects;
using Managers;
using UIController.Base;
using UIController.Helpers;
using UIController.UIControllerManagers.PopupManager;
using UIController.ViewModels.Base;
using System.Collections.Generic;
#endregion

namespace UIController.ViewModels.CodeAutolearn
{
    public class PhotometryAutolearnDialogWindowViewModel : IvsPopupViewModelBase
    {
        #region Constants

        /// <summary>
        /// Translation keys resolved through the languages manager with the "Text" attribute when
        /// the processing message is shown.
        /// </summary>
        private const string PROGRESS_MESSAGE = "PhotometryProcessingMessage.Progress";
        private const string SUCCESS_MESSAGE = "PhotometryProcessingMessage.Success";

        #endregion

        #region Overridden properties
        
        private const string IsStopButtonEnabledPropertyName = "IsStopButtonEnabled";
        private const string IsStartButtonEnabledPropertyName = "IsStartButtonEnabled";
        private const string IsCancelButtonEnabledPropertyName = "IsCancelButtonEnabled";
        private const string IsOkButtonEnabledPropertyName = "IsOkButtonEnabled";
        private const string MaxExposureTimePropertyName = "MaxExposureTime";
        private bool _isStartButtonEnabled;
        private bool _isStopButtonEnabled;
        private bool _isCancelButtonEnabled;
        private bool _isOkButtonEnabled;
        /// <summary>
        /// Last result from the end event, kept even when null or not optimum; Confirm checks only
        /// for null.
        /// </summary>
        private IPhotometryAutolearnResult _result;
        
        /// <summary>
        /// Backing field for Current, so every caller shares one view model and its state carries
        /// over between openings of the dialog.
        /// </summary>
        private static PhotometryAutolearnDialogWindowViewModel _instance;

        /// <summary>
        /// The two mode properties exclude each other. Setting one to true sets the other to false,
        /// and that inner call does not recurse because only a true value clears the partner. Each
        /// set, true or false, also runs ResetView.
        /// </summary>
        public bool IsStaticChecked
        {
            get
            {
                return _isStaticChecked;
            }
            set
            {
                _isStaticChecked = value;
                ResetView();
                if (value)
                {
                    IsDynamicChecked = false;
                    // Static mode takes the MaxValue of the "exposuretime" parameter of the first
                    // cropping region, so CurrentIar must be set and have at least one region
                    // before this runs.
                    MaxExposureTime = (int)((IParam<int>)((IParamTool<string, object>)CurrentIar.CroppingRegions[0])["exposuretime"]).MaxValue;
                }
                RaisePropertyChanged("IsStaticChecked");
            }
        }

        public bool IsDynamicChecked
        {
            get
            {
                return _isDynamicChecked;
            }
            set
            {
                _isDynamicChecked = value;
                ResetView();
                if (value)
                {
                    IsStaticChecked = false;
                    // Dynamic mode derives the limit from the scan geometry: for example,
                    // CodeResolution 0.0002 and LineSpeed 2 give 0.0001 * 1000000 = 100.
                    MaxExposureTime = (int)(CodeResolution / LineSpeed * 1000000);
                }
                RaisePropertyChanged("IsDynamicChecked");
            }
        }

        public int LineSpeed
        {
            get
            {
                return _lineSpeed;
            }
            set
            {
                _lineSpeed = value;
                // LineSpeed and CodeResolution both recompute MaxExposureTime on every set,
                // whichever mode is checked, so a later set overwrites a value taken from the
                // static parameter limit.
                MaxExposureTime = (int)(CodeResolution / LineSpeed * 1000000);
                RaisePropertyChanged("LineSpeed");
            }
        }

        public double CodeResolution
        {
            get
            {
                return _codeResolution;
            }
            set
            {
                _codeResolution = value;
                MaxExposureTime = (int)(CodeResolution / LineSpeed * 1000000);
                RaisePropertyChanged("CodeResolution");
            }
        }

        public int ExposureTime
        {
            get
            {
                return _exposureTime;
            }
            set
            {
                _exposureTime = value;
                RaisePropertyChanged("ExposureTime");
            }
        }

        public int Gain
        {
            get
            {
                return _gain;
            }
            set
            {
                _gain = value;
                RaisePropertyChanged("Gain");
            }
        }

        public int GainIncreasing
        {
            get
            {
                return _gainincreasing;
            }
            set
            {
                _gainincreasing = value;
                RaisePropertyChanged("GainIncreasing");
                RaisePropertyChanged("GainIncreasingName");
            }
        }

        public string GainIncreasingName
        {
            get
            {
                // Uses GainIncreasing as an index into the ItemsSource of the first region's
                // "gainincreasing" parameter and translates that entry. The GainIncreasing setter
                // raises this name too, so a bound label refreshes with the index, which must stay
                // inside the list.
                return WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(((IParam<int>)((IParamTool<string, object>)CurrentIar.CroppingRegions[0])["gainincreasing"]).ItemsSource[GainIncreasing], "Text");
            }
        }

        public ICommand StartPhotometryAutolearnCommand
        {
            get
            {
                // Created once and cached in _startPhotometryAutolearnCommand.
                return _startPhotometryAutolearnCommand ??
                       (_startPhotometryAutolearnCommand = new RelayCommand(StartPhotometryAutolearnCommandExecuted));
            }
        }

        public ICommand StopPhotometryAutolearnCommand
        {
            get
            {
                return new RelayCommand(executeStopPhotometryAutolearnCommand);
            }
        }

        private void executeStopPhotometryAutolearnCommand()
        {
            // The flag is raised before the device stop call, so progress events stop advancing
            // the bar and a later end event goes to CancelPhotometryAutolearnSettings instead of
            // showing a result.
            _isStopped = true;

            try
            {
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ImageAutolearnStop();
            }
            catch (Exception ex)
            {
                DeviceSelectionHelper.ManageException(ex);
            }

            // The UI returns to its idle button state whether or not the stop call threw.
            Progress = 0;
            ProcessingMessage = "";
            IsStartButtonEnabled = true;
            IsStopButtonEnabled = false;
            IsCancelButtonEnabled = true;
            IsOkButtonEnabled = false;
        }

        private void StartPhotometryAutolearnCommandExecuted()
        {
            // Start is disabled at once so the run cannot be started twice, and the stop flag and
            // result panels are cleared for the new run.
            IsStartButtonEnabled = false;
            _isStopped = false;
            IsFinalMessageVisible = false;
            IsCalibrationResultVisible = false;
            IsNotOptimumMessageVisible = false;

            // A run still pending on the manager is ended first, with the flag pair (false, true),
            // before the new one is requested.
            if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ImageAutolearnPending)
            {
                try
                {
                    WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.PhotometryAutolearnEnd(false, true);
                }
                catch (Exception ex)
                {
                    DeviceSelectionHelper.ManageException(ex);
                    IsStartButtonEnabled = true;
                }
            }
            // Code resolution and line speed travel with the request next to MaxExposureTime,
            // which is passed separately.
            PhotometryAutolearnInfo autolearnInfo = new PhotometryAutolearnInfo
                                  {
                                      CodeResolution = CodeResolution, 
                                      LineSpeed = LineSpeed
                                  };
            try
            {
                     WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.
                     PhotometryAutolearnStart(CurrentIar, MaxExposureTime,autolearnInfo);
            }
            catch (Exception ex)
            {
                DeviceSelectionHelper.ManageException(ex);
                // If the start request throws, the method returns with Start enabled again and
                // without touching progress or the other buttons.
                IsStartButtonEnabled = true;
                return;
            }
            // Reached only after a successful start: the bar restarts at 0, Stop becomes the only
            // enabled control, and Cancel and OK stay off for the run.
            Progress = 0;
            ProcessingMessage =
                WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(PROGRESS_MESSAGE, "Text");
            IsStartButtonEnabled = false;
            IsStopButtonEnabled = true;
            IsCancelButtonEnabled = false;
            IsOkButtonEnabled = false;
        }
        
        /// <summary>
        /// The <see cref="IsStartButtonEnabled" /> property's name.
        /// </summary>
        public bool IsStartButtonEnabled
        {
            get
            {
                return _isStartButtonEnabled;
            }

            set
            {
                _isStartButtonEnabled = value;
                RaisePropertyChanged(IsStartButtonEnabledPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="IsStopButtonEnabled" /> property's name.
        /// </summary>
        public bool IsStopButtonEnabled
        {
            get
            {
                return _isStopButtonEnabled;
            }

            set
            {
                _isStopButtonEnabled = value;
                RaisePropertyChanged(IsStopButtonEnabledPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="IsCancelButtonEnabled" /> property's name.
        /// </summary>
        public bool IsCancelButtonEnabled
        {
            get
            {
                return _isCancelButtonEnabled;
            }

            set
            {
                _isCancelButtonEnabled = value;
                RaisePropertyChanged(IsCancelButtonEnabledPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="IsOkButtonEnabled" /> property's name.
        /// </summary>
        public bool IsOkButtonEnabled
        {
            get
            {
                return _isOkButtonEnabled;
            }

            set
            {
                _isOkButtonEnabled = value;
                RaisePropertyChanged(IsOkButtonEnabledPropertyName);
            }
        }

        // Maximum Exposure time allowed
        public int MaxExposureTime
        {
            get
            {
                return _maxExposureTime;
            }
            set
            {
                _maxExposureTime = value;
                RaisePropertyChanged(MaxExposureTimePropertyName);
            }
        }

        public IImageAcquisitionRecipeType CurrentIar
        {
            get
            {
                return _currentIar;
            }
            set
            {
                _currentIar = value;

                // Do not initialize CodeResolution and LineSpeed textboxes the first time if they have been typed by the user.
                if (_currentIar != null && LineSpeed == 0 && CodeResolution == 0)
                {
                    // Runs only while both fields are still 0, so values the user typed survive a
                    // later recipe change. LineSpeed is set before CodeResolution, so the first
                    // recompute gives 0, and the second uses both real values.
                    LineSpeed = CurrentIar.CroppingRegions[0].LineSpeed;
                    CodeResolution = CurrentIar.CroppingRegions[0].CodeResolution;
                }
                RaisePropertyChanged("CurrentIar");
            }
        }

        public int Exposure
        {
            get
            {
                return _exposure;
            }
            set
            {
                _exposure = value;
                RaisePropertyChanged("Exposure");
            }
        }

        public bool IsCalibrationResultVisible
        {
            get
            {
                return _isCalibrationResultVisible;
            }
            set
            {
                _isCalibrationResultVisible = value;
                RaisePropertyChanged("IsCalibrationResultVisible");
            }
        }

        public bool IsNotOptimumMessageVisible
        {
            get
            {
                return _isNotOptimumMessageVisible;
            }
            set
            {
                _isNotOptimumMessageVisible = value;
                RaisePropertyChanged("IsNotOptimumMessageVisible");
            }
        }

        public bool IsFinalMessageVisible
        {
            get
            {
                return _isFinalMessageVisible;
            }
            set
            {
                _isFinalMessageVisible = value;
                RaisePropertyChanged("IsFinalMessageVisible");
            }
        }

        public string ProcessingMessage
        {
            get
            {
                return _processingMessage;
            }
            set
            {
                _processingMessage = value;
                RaisePropertyChanged("ProcessingMessage");
            }
        }

        public int Progress
        {
            get
            {
                return _progress;
            }
            set
            {
                _progress = value;
                RaisePropertyChanged("Progress");
            }
        }
        private bool _isStaticChecked;
        private bool _isDynamicChecked;
        private int _lineSpeed;
        private double _codeResolution;
        private IImageAcquisitionRecipeType _currentIar;
        private int _exposure;
        private bool _isCalibrationResultVisible;
        private bool _isFinalMessageVisible;
        private string _processingMessage;
        private int _progress;
        private int _exposureTime;
        private int _gain;
        private ICommand _startPhotometryAutolearnCommand;
        private int _maxExposureTime;
        private int _gainincreasing;
        private bool _isNotOptimumMessageVisible;
        private bool _isStopped;

        /// <summary>
        /// Plain auto-properties: changing them raises no PropertyChanged.
        /// </summary>
        public int MinimumExposure { get; set; }
        public int MaximumExposure { get; set; }

        /// <summary>
        /// Private, so the only way to get an instance is Current. Start and Cancel begin enabled,
        /// and ResetView clears the rest.
        /// </summary>
        private PhotometryAutolearnDialogWindowViewModel()
        {
            IsStartButtonEnabled = true;
            IsStopButtonEnabled = false;
            IsCancelButtonEnabled = true;
            IsOkButtonEnabled = false;
            ResetView();
           }

        /// <summary>
        /// In the case when the user presses IsDynamicChecked radio button as the default state
        /// in the PhotometryAutolearnDialogWindow window, the IsDynamicChecked change event will not be raised,
        /// because the current value and new one will be equal.
        /// </summary>
        public void InitView()
        {
            // Setting true also clears static mode, resets the view and computes MaxExposureTime
            // from CodeResolution and LineSpeed.
            IsDynamicChecked = true;
        }

        /// <summary>
        /// Clears progress, message, result panels and OK only, leaving the Start, Stop and Cancel
        /// buttons as they were.
        /// </summary>
        public void ResetView()
        {
            Progress = 0;
            ProcessingMessage = "";
            IsFinalMessageVisible = false;
            IsCalibrationResultVisible = false;
            IsNotOptimumMessageVisible = false;
            IsOkButtonEnabled = false;
        }

        /// <summary>
        /// Each call adds another copy of every handler, so it must be matched by OnWindowClosed.
        /// Otherwise progress events would raise the bar more than once per notification.
        /// </summary>
        public void Subscribe()
        {
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ImageAutolearnProgress += OnImageAutolearnProgressEventHandler;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.PhotometryAutolearnEnds += OnImageAutolearnEndEventHandler;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ImageAutolearnError += OnImageAutolearnError;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.CurrentUserJobModelChanged += OnCurrentUserJobModelChanged;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.DeviceShutdownEvent += OnDeviceShutdownEvent;
        }

        /// <summary>
        /// Returns the buttons to the idle state of Start and Cancel enabled, and leaves progress
        /// and the message untouched.
        /// </summary>
        private void OnImageAutolearnError()
        {
            IsStartButtonEnabled = false;
            IsStartButtonEnabled = true;
            IsStopButtonEnabled = false;
            IsCancelButtonEnabled = true;
            IsOkButtonEnabled = false;
        }

        /// <summary>
        /// Detaches exactly the handlers Subscribe attached, on the same manager instance.
        /// </summary>
        public void OnWindowClosed()
        {
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ImageAutolearnProgress -= OnImageAutolearnProgressEventHandler;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.PhotometryAutolearnEnds -= OnImageAutolearnEndEventHandler;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ImageAutolearnError -= OnImageAutolearnError;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.CurrentUserJobModelChanged -= OnCurrentUserJobModelChanged;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.DeviceShutdownEvent -= OnDeviceShutdownEvent;
            IsOkButtonEnabled = false;
        }

        /// <summary>
        /// The recipe is re-acquired through a delegate BeginInvoke, so the call runs
        /// asynchronously and the event raiser does not wait for it.
        /// </summary>
        protected void OnCurrentUserJobModelChanged(IJobBase job)
        {
            new Action(() =>
            {
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.AcquireImageAndResults(CurrentIar, true);
            }).BeginInvoke(null, null);
        }

        private void OnDeviceShutdownEvent(ShutdownInformation sdi)
        {
            // ClosePopup is queued on the application dispatcher instead of being called on the
            // thread that raised the event.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                ClosePopup(false);
            }));
        }

        #endregion

        public static PhotometryAutolearnDialogWindowViewModel Current
        {
            get
            {
                // The instance is created on first access and then reused.
                return _instance ?? (_instance = new PhotometryAutolearnDialogWindowViewModel());
            }
        }

        /// <summary>
        /// The reported percent is not read: each notification adds a fixed 2 while Progress is
        /// below 98, so from 0 the bar climbs 96 to 98 and stops there until the end handler sets
        /// 100.
        /// </summary>
        private void OnImageAutolearnProgressEventHandler(ushort percent)
        {
            if (_isStopped)
                return;
            if (Progress < 98)
            {
                Progress += 2;
            }
        }

        private void OnImageAutolearnEndEventHandler(IPhotometryAutolearnResult result)
        {
            // After a user stop, the end event only cancels any pending run and leaves the idle
            // button state set by the stop command.
            if (_isStopped)
            {
                CancelPhotometryAutolearnSettings();
            }
            else
            {
                IsStopButtonEnabled = false;
                IsStartButtonEnabled = true;
                IsCancelButtonEnabled = true;
                if (result != null)
                {
                    // A not-optimum result shows its message and keeps OK disabled. An optimum one
                    // enables OK and copies exposure, gain and gain increasing into the displayed
                    // fields.
                    if (!result.IsOptimum)
                    {
                        IsOkButtonEnabled = false;
                        ProcessingMessage = string.Empty;
                        IsNotOptimumMessageVisible = true;
                    }
                    else
                    {
                        IsOkButtonEnabled = true;
                        ProcessingMessage =
                            WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate
                                (SUCCESS_MESSAGE, "Text");
                        IsFinalMessageVisible = true;
                        IsCalibrationResultVisible = true;
                        ExposureTime = result.ExposureTimeUs;
                        Gain = result.Gain;
                        GainIncreasing = result.GainIncreasing;
                    }
                }
                else
                {
                    IsOkButtonEnabled = false;
                }
                // Stored whatever the outcome, so Confirm later acts on this value.
                _result = result;
                Progress = 100;
            }
        }

        /// <summary>
        /// Accept the autolearn setting: it will be saved in the job.
        /// </summary>
        public void ConfirmPhotometryAutolearnSettings()
        {
            // Nothing is sent when no result arrived, so Confirm before any end event, or after a
            // null result, does nothing.
            if (_result == null)
            {
                return;
            }

            try
            {
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.PhotometryAutolearnEnd(true, false);
            }
            catch (Exception ex)
            {
                DeviceSelectionHelper.ManageException(ex);
            }
        }

        /// <summary>
        /// Cancel the autolearn settings.
        /// </summary>
        public void CancelPhotometryAutolearnSettings()
        {
            // Only a pending run is ended, with (false, false), so calling this when nothing is
            // pending makes no device call.
            if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ImageAutolearnPending)
            {
                try
                {
                    WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.PhotometryAutolearnEnd(false, false);
                }

                catch (Exception ex)
                {
                    DeviceSelectionHelper.ManageException(ex);
                }
            }
        }



        /// <summary>
        /// Each popup information ID is mapped to the translation key of the same text.
        /// </summary>
        public IDictionary<string, string> GetPopupInformationIDsTranslationIDsDictionary()
        {
            return new Dictionary<string, string>() { { "PopupMessage.ImageAutolearnCannotFindOptimum", "PopupMessage.ImageAutolearnCannotFindOptimum" } };
        }
    }
}
