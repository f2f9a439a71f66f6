/*
 * Runs the focus autolearn dialog through one lazily created instance, whose buttons, progress bar
 * and result texts are bound to the view. Start ends any pending run, calls FocusAutolearnStart
 * with CurrentIar and switches to the running button state. After Subscribe, the synchronization
 * manager's events move the bar, report errors, or deliver the end result, which is kept in
 * _result. Confirm saves that result with FocusAutolearnEnd(true, false) and Cancel discards a
 * pending run with (false, false). OnWindowClosed detaches the handlers that Subscribe attached,
 * so the two calls must be paired.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using BaseInterfaces;
using Common.Interfaces.DomainObjects;
using Managers;
using GalaSoft.MvvmLight.CommandWpf;
using UIController.Base;
using UIController.Helpers;
using UIController.UIControllerManagers.PopupManager;
using UIController.ViewModels.Base;

#endregion

namespace UIController.ViewModels.CodeAutolearn
{
    /// <summary>
    /// View model for the focus autolearn dialog, one shared instance through Current. Unlike the
    /// photometry dialog it has no stopped flag, so events that arrive after Stop still update the
    /// view.
    /// </summary>
    public class FocusAutolearnDialogWindowViewModel : IvsPopupViewModelBase
    {
        #region Constants

        /// <summary>
        /// These three are translation keys. They are translated with the "Text" attribute only
        /// when ProcessingMessage is set.
        /// </summary>
        private const string PROGRESS_MESSAGE = "ProcessingMessage.Progress";
        private const string SUCCESS_MESSAGE = "ProcessingMessage.Success";
        private const string ATTENTION_MESSAGE = "ProcessingMessage.Attention";
        /// <summary>
        /// Orange marks a run that ended without the test chart or is still in progress; only a
        /// chart calibration reaches the full green 100.
        /// </summary>
        private const double PROGRESS_ORANGE_COMPLETE_VALUE = 99.99;
        /// <summary>
        /// Set only by the end handler, and only for a result calibrated with the test chart.
        /// </summary>
        private const double PROGRESS_GREEN_COMPLETE_VALUE = 100d;
        /// <summary>
        /// 45 steps of 2.222 give 99.99, the orange mark, so the step is sized to hit the cap
        /// exactly.
        /// </summary>
        private const double PROGRESS_STEP_VALUE = 2.222;

        #endregion

        #region Overridden properties

        /// <summary>
        /// Holds the result's reading distance as text, or "NA" after CancelFocusAutolearnSettings.
        /// </summary>
        public string ReadingDistance
        {
            get
            {
                return _readingDistance;
            }
            set
            {
                _readingDistance = value;
                RaisePropertyChanged("ReadingDistance");
            }
        }

        /// <summary>
        /// Only ExpanderTitle raises a change notification in this setter; the flag itself raises
        /// none.
        /// </summary>
        public bool IsExpandedDetails
        {
            get
            {
                return _isExpandedDetails;
            }
            set
            {
                _isExpandedDetails = value;
                // The title holds a translation key, not display text.
                ExpanderTitle = value ? "FocusAutolearn.CloseDetailes" : "FocusAutolearn.ViewDetailes";
            }
        }

        public string ExpanderTitle
        {
            get
            {
                return _expanderTitle;
            }
            set
            {
                _expanderTitle = value;
                RaisePropertyChanged("ExpanderTitle");
            }
        }

        /// <summary>
        /// Filled with the result's Ppi as text, or "NA" after a cancel.
        /// </summary>
        public string ImageDencity
        {
            get
            {
                return _imageDencity;
            }
            set
            {
                _imageDencity = value;
                RaisePropertyChanged("ImageDencity");
            }
        }

        /// <summary>
        /// Filled as width x height in millimetres from the result, or "NA" after a cancel.
        /// </summary>
        public string FieldOfView
        {
            get
            {
                return _fieldOfView;
            }
            set
            {
                _fieldOfView = value;
                RaisePropertyChanged("FieldOfView");
            }
        }

        /// <summary>
        /// Turned on by the end handler, including for a null result, and turned off only by
        /// ResetView.
        /// </summary>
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

        /// <summary>
        /// Holds translated text for running, success or attention, or an empty string after Stop
        /// and ResetView.
        /// </summary>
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

        /// <summary>
        /// A double from 0 to 100. Progress events cap it at 99.99, and only a chart-calibrated end
        /// sets it to 100.
        /// </summary>
        public double Progress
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

        #endregion

        #region Fields
        
        /// <summary>
        /// Names passed to RaisePropertyChanged by the four button setters; they must match the
        /// property names for bindings to update.
        /// </summary>
        private const string IsStopButtonEnabledPropertyName = "IsStopButtonEnabled";
        private const string IsStartButtonEnabledPropertyName = "IsStartButtonEnabled";
        private const string IsCancelButtonEnabledPropertyName = "IsCancelButtonEnabled";
        private const string IsOkButtonEnabledPropertyName = "IsOkButtonEnabled";

        private bool _isStartButtonEnabled;
        private bool _isStopButtonEnabled;
        private bool _isCancelButtonEnabled;
        private bool _isOkButtonEnabled;
        /// <summary>
        /// Written only by the end handler, null or not. ConfirmFocusAutolearnSettings does nothing
        /// while it is null.
        /// </summary>
        private IFocusAutolearnResult _result;
        private bool _isCalibrationResultVisible;
        private bool _isFinalMessageVisible;
        private string _readingDistance;
        private string _imageDencity;
        private string _fieldOfView;
        private string _processingMessage;
        private double _progress;
        /// <summary>
        /// Built on the first get of Current and never cleared, so values such as the result texts
        /// remain between openings of the dialog.
        /// </summary>
        private static FocusAutolearnDialogWindowViewModel _instance;
        private ICommand _startFocusAutolearnCommand;
        private bool _isExpandedDetails;
        private string _expanderTitle;
        #endregion
        
        #region Commands

        /// <summary>
        /// Built once and cached, so the view always binds to the same command object.
        /// </summary>
        public ICommand StartFocusAutolearnCommand
        {
            get
            {
                return _startFocusAutolearnCommand ??
                       (_startFocusAutolearnCommand = new RelayCommand(StartFocusAutolearnCommandExecuted));
            }
        }

        private void StartFocusAutolearnCommandExecuted()
        {
            // A run that ended but was not confirmed or cancelled is still pending on the device.
            if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ImageAutolearnPending)
            {
                try
                {
                    // A pending earlier result is thrown away before restarting. A failure here is
                    // reported and start still goes on.
                    WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.FocusAutolearnEnd(false, true);
                }
                catch (Exception ex)
                {
                    DeviceSelectionHelper.ManageException(ex);
                }
            }

            // Reset before the start call, so a failed start also leaves the bar at 0.
            Progress = 0;
            try
            {
                     // CurrentIar is passed as it stands, so it must be set before Start. On an
                     // exception the method returns with the buttons unchanged and the bar already
                     // at 0.
                     WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.FocusAutolearnStart(CurrentIar);
            }
            catch (Exception ex)
            {
                DeviceSelectionHelper.ManageException(ex);
                return;
            }

            // Running state: only Stop is enabled, so Cancel and OK can't act mid-run.
            ProcessingMessage =
                WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(PROGRESS_MESSAGE, "Text");
            IsStartButtonEnabled = false;
            IsStopButtonEnabled = true;
            IsCancelButtonEnabled = false;
            IsOkButtonEnabled = false;
        }

        /// <summary>
        /// A new RelayCommand is built on every get, unlike the cached start command.
        /// </summary>
        public ICommand StopFocusAutolearnCommand
        {
            get
            {
                return new RelayCommand(executeStopFocusAutolearnCommand);
            }
        }

        private void executeStopFocusAutolearnCommand()
        {
            try
            {
                // A failure is reported, and the view is still returned to idle below.
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ImageAutolearnStop();
            }
            catch (Exception ex)
            {
                DeviceSelectionHelper.ManageException(ex);
            }
            // Idle state after Stop; OK is disabled even if an earlier result was stored.
            ProcessingMessage = "";
            Progress = 0;
            // False then true forces a change notification, so the bound button is refreshed.
            IsStartButtonEnabled = false;
            IsStartButtonEnabled = true;
            IsStopButtonEnabled = false;
            IsCancelButtonEnabled = true;
            IsOkButtonEnabled = false;
        }
        #endregion

        /// <summary>
        /// Clears progress, message and result panels. It leaves the buttons, the result texts and
        /// _result untouched.
        /// </summary>
        public void ResetView()
        {
            Progress = 0;
            ProcessingMessage = "";
            IsFinalMessageVisible = false;
            IsCalibrationResultVisible = false;
            // Through the IsExpandedDetails setter this also sets ExpanderTitle back to the
            // "ViewDetailes" key.
            IsExpandedDetails = false;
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

        /// <summary>
        /// A plain auto property. It is read by Start and by the job-change handler, so it must be
        /// set before either runs.
        /// </summary>
        public IImageAcquisitionRecipeType CurrentIar { get; set; }

        /// <summary>
        /// Private, so Current is the only way in. Sets the idle state with Start and Cancel
        /// enabled, Stop and OK disabled.
        /// </summary>
        private FocusAutolearnDialogWindowViewModel()
        {
            IsStartButtonEnabled = true;
            IsStopButtonEnabled = false;
            IsCancelButtonEnabled = true;
            IsOkButtonEnabled = false;
            // Registers with PopupManager once; the singleton is never unsubscribed. A failure is
            // only logged.
            if (!PopupManager.Current.Subscribe(this))
            {
                // The instance keeps working without the popup manager; only an error is logged.
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, "Cannot subscribe popup manager client.");
            }
        }

        /// <summary>
        /// Each call adds the five handlers again, so a second call without OnWindowClosed makes
        /// every event fire twice.
        /// </summary>
        public void Subscribe()
        {
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ImageAutolearnProgress += OnImageAutolearnProgressEventHandler;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.FocusAutolearnEnds += OnImageAutolearnEndEventHandler;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ImageAutolearnError += OnImageAutolearnError;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.CurrentUserJobModelChanged += OnCurrentUserJobModelChanged; 
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.DeviceShutdownEvent += OnDeviceShutdownEvent;
        }

        /// <summary>
        /// Removes the same five handlers and disables OK. Progress, messages and _result are kept.
        /// </summary>
        public void OnWindowClosed()
        {
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ImageAutolearnProgress -= OnImageAutolearnProgressEventHandler;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.FocusAutolearnEnds -= OnImageAutolearnEndEventHandler;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ImageAutolearnError -= OnImageAutolearnError;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.CurrentUserJobModelChanged -= OnCurrentUserJobModelChanged;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.DeviceShutdownEvent -= OnDeviceShutdownEvent; 
            IsOkButtonEnabled = false;
        }

        /// <summary>
        /// Re-acquires the image on a thread pool thread through the delegate's BeginInvoke; an
        /// exception there is not seen by this handler.
        /// </summary>
        protected void OnCurrentUserJobModelChanged(IJobBase job)
        {
            new Action(() =>
                               {
                                   WindowManager.Instance.UIControllerComponent.Managers.
                                       SynchronizationManager.AcquireImageAndResults(CurrentIar, true);
                               }).BeginInvoke(null, null);
        }

        /// <summary>
        /// The event may arrive off the UI thread, so the popup is closed through the dispatcher,
        /// with false passed to ClosePopup.
        /// </summary>
        private void OnDeviceShutdownEvent(ShutdownInformation sdi)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                ClosePopup(false);
            }));
        }

        /// <summary>
        /// Leaves the same idle buttons as Stop, but keeps Progress and ProcessingMessage as they
        /// were. The message box text is a literal and is not translated.
        /// </summary>
        private void OnImageAutolearnError()
        {
            IsStartButtonEnabled = false;
            IsStartButtonEnabled = true;
            IsStopButtonEnabled = false;
            IsCancelButtonEnabled = true;
            IsOkButtonEnabled = false;
            WindowManager.Instance.ShowMessageBox("Focus autolearn error.");
        }

        /// <summary>
        /// The first get builds the instance, which also subscribes it to PopupManager. Later gets
        /// return that same object.
        /// </summary>
        public static FocusAutolearnDialogWindowViewModel Current
        {
            get
            {
                return _instance ?? (_instance = new FocusAutolearnDialogWindowViewModel());
            }
        }

        /// <summary>
        /// Examples: with Progress 50, an event with percent 30 gives 52.222. An event with percent
        /// 100 gives 99.99 whatever the current value.
        /// </summary>
        private void OnImageAutolearnProgressEventHandler(ushort percent)
        {         
            // Below 100 the bar moves a fixed step, ignoring the device value, and stops at the
            // orange cap. At 100 it jumps straight to orange; green is left to the end handler.
            if (percent < 100)
            {                                                        
                if (Progress < PROGRESS_ORANGE_COMPLETE_VALUE)
                {
                    Progress += PROGRESS_STEP_VALUE;
                }
            } 
            else
            {
                Progress = PROGRESS_ORANGE_COMPLETE_VALUE;
            }
        }

        /// <summary>
        /// Runs when the device reports the end of a run. The same handler deals with a success, a
        /// run without the test chart, and a null result.
        /// </summary>
        private void OnImageAutolearnEndEventHandler(IFocusAutolearnResult result)
        {
            // Finished or failed, the dialog goes back to idle buttons; the result panel is shown
            // even when result is null.
            IsStartButtonEnabled = false;
            IsStartButtonEnabled = true;
            IsStopButtonEnabled = false;
            IsCancelButtonEnabled = true;
            IsFinalMessageVisible = true;
            IsCalibrationResultVisible = true;

            // For a null result OK stays off, and ReadingDistance, ImageDencity and FieldOfView
            // keep their earlier values.
            if (result != null)
            {
                IsOkButtonEnabled = true;
                // Values are shown with ToString under the current culture, with no fixed format.
                ReadingDistance = result.ReadingDistanceMm.ToString();
                ImageDencity = result.ImageInfoData.Ppi.ToString();
                // Example: WidthMm 120 and HeightMm 80 give "120x80".
                FieldOfView = string.Format("{0}x{1}",
                                            result.ImageInfoData.FovInfo.WidthMm,
                                            result.ImageInfoData.FovInfo.HeightMm);
                // Without the test chart a result can still be confirmed, but it stays orange with
                // an attention message.
                if (result.CalibratedWithTestChart)
                {
                    Progress = PROGRESS_GREEN_COMPLETE_VALUE;
                    ProcessingMessage =
                        WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate
                            (SUCCESS_MESSAGE, "Text");
                }
                else
                {
                    Progress = PROGRESS_ORANGE_COMPLETE_VALUE;
                    ProcessingMessage =
                        WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate
                            (ATTENTION_MESSAGE, "Text");
                }
            }
            else
            {
                IsOkButtonEnabled = false;
            }
            // Stored even when null, so a failed end clears any earlier result and blocks Confirm.
            _result = result;
        }

        /// <summary>
        /// Accept the autolearn setting: it will be saved in the job.
        /// </summary>
        public void ConfirmFocusAutolearnSettings()
        {
            // No result means nothing was learned to save, so the device is not called.
            if (_result == null)
            {
                return;
            }

            try
            {
                // The arguments (true, false) save the result. Start uses (false, true) and Cancel
                // uses (false, false). A failure is reported but not rethrown, and the view is not
                // changed.
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.FocusAutolearnEnd(true, false);
            }
            catch (Exception ex)
            {
                DeviceSelectionHelper.ManageException(ex);
            }
        }

        /// <summary>
        /// Cancel the autolearn settings.
        /// </summary>
        public void CancelFocusAutolearnSettings()
        {
            // "NA" is shown until the next result comes in.
            ReadingDistance = "NA";
            ImageDencity = "NA";
            FieldOfView = "NA";
            // Only a pending run needs ending; otherwise only the result texts are reset.
            if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ImageAutolearnPending)
            {
                try
                {
                    WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.FocusAutolearnEnd(false, false);
                }

                catch (Exception ex)
                {
                    DeviceSelectionHelper.ManageException(ex);
                }
            }
        }

        /// <summary>
        /// Maps the popup message ID to the translation key, which here is the same string. A new
        /// dictionary is built on each call.
        /// </summary>
        public override IDictionary<string, string> GetPopupInformationIDsTranslationIDsDictionary()
        {
            return new Dictionary<string, string>() { { "PopupMessage.ImageAutolearnCannotFindOptimum", "PopupMessage.ImageAutolearnCannotFindOptimum" } };
          }
    }
}
