/*
 * Wires the monitor view's commands to their handlers and exposes the bindable state the view
 * reads and writes. InitializeCommands builds every relay command; its handlers either change
 * view-model properties or call the synchronization manager. Play and pause both go through
 * IsPlaying, whose setter sends Polling or Idle to the device on the dispatcher. It keeps
 * CanPlayPause false until the device answers, and the stored flag changes only when the device
 * accepts. CurrentIar moves the RoiChange subscription to the first cropping region of the new
 * recipe and passes the recipe to the synchronization manager. The image scaling and statistics
 * mode commands parse a string parameter and return without any change when parsing fails.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BaseInterfaces;
using BaseInterfaces.Enums;
using Common.Enums;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using UIController.Base;
using UIController.ViewModels.Popups.UiSettingsViewModel;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Device;
using UIController.Commands.Menu.Device;
using Common.Interfaces.Statistics;
using UIController.Helpers;
using System.Collections.Generic;

namespace UIController.ViewModels.Monitor
{
    public partial class MonitorModeViewModel
    {
        /// <summary>
        /// Called by the constructor after initializeProperties and InitTheoreticalStatistics, so
        /// the handlers it binds can rely on the tab state and StatisticSource already being set.
        /// The two reset commands get the UserDevice value the synchronization manager holds at
        /// this moment.
        /// </summary>
        private void InitializeCommands()
        {
            InitBaseCommands();
            this._showControlTabItemCommand = new RelayCommand(this.showControlTabItemCommandExecuted);
            this._showHelpTabItemCommand = new RelayCommand(this.showHelpTabItemCommandExecuted);
            this._showJobTabItemCommand = new RelayCommand(this.showJobTabItemCommandExecuted);
            this._showNetworkTabItemCommand = new RelayCommand(this.showNetworkTabItemCommandExecuted);
            // Play and Pause share one handler that only flips IsPlaying. Their can-execute checks
            // both read CanPlayPause, so the two commands are always enabled or disabled together.
            this.PlayCommand = new RelayCommand(this.OnPlayPauseCommand, this.CanPlay);
            this.PauseCommand = new RelayCommand(this.OnPlayPauseCommand, this.CanPause);
            this.LoadImageFromDisk = new RelayCommand<System.Windows.Media.ImageSource>(this.VisionControlOnLoadImageFromDisk);
            this.VisionToolSelectionChanged = new RelayCommand<Common.Helpers.SelectableCollection.ISelectable>(this.OnVisionControlToolSelectionChanged);
            // Saving is allowed only while paused and when the current recipe has a selected
            // bitmap. The string parameter is the target path; null or empty makes SaveImage ask
            // the user for one.
            this.SaveImageCommand = new RelayCommand<string>(this.SaveImage, s => !this.IsPlaying && this.CurrentIar != null && this.CurrentIar.SelectedBitmapSource != null);
            this.MessageCommand = new RelayCommand<string>(this.OnMessageCommand);
            this.LeftButtonClickCommand = new RelayCommand<string>(this.OnLeftButtonClick);
            this.ChangeImageScalingCommand = new RelayCommand<string>(this.OnChangeImageScaling);
            this.ChangeStatisticsModeCommand = new RelayCommand<string>(this.OnChangeStatisticsMode);
            this.OneShotStatisticsDiagnosticsResultsCommand = new RelayCommand(this.OneShotStatisticsDiagnosticsResultsExecute);
            this.ResetStatisticsResultsCommand = new ResetStatisticsCommand(WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice);
            this.ResetDiagnosticResultsCommand = new ResetDiagnosticsCommand(WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice);
        }

        /// <summary>
        /// Does nothing when there is no user device. Any exception from the one-shot statistics
        /// and diagnostics request is swallowed, so a failed request has no visible effect and does
        /// not reach the command's caller.
        /// </summary>
        private void OneShotStatisticsDiagnosticsResultsExecute()
        {
            if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice != null)
            {
                try
                {
                    WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.OneShotStatisticsDiagnostics();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// CanPause and CanPlay both return CanPlayPause, which the IsPlaying setter clears while a
        /// mode change is pending and sets again when the device answers.
        /// </summary>
        private bool CanPause()
        {
            return this.CanPlayPause;
        }

        private bool CanPlay()
        {
            return this.CanPlayPause;
        }

        /// <summary>
        /// Goes through the IsPlaying setter, not the backing field. The visible state therefore
        /// flips only after the device accepts the new session mode.
        /// </summary>
        private void OnPlayPauseCommand()
        {
            this.IsPlaying = !this.IsPlaying;
        }

        /// <summary>
        /// The parameter must be the exact name of a MonitorLeftTabs member. This Enum.Parse
        /// overload is case-sensitive and throws on an unknown name. The job tab is unhidden first
        /// so that the tab being selected can be seen.
        /// </summary>
        private void OnLeftButtonClick(string param)
        {
            this.IsJobTabItemHidden = false;
            this.SelectedLeftTab = (MonitorLeftTabs)Enum.Parse(typeof(MonitorLeftTabs), param);
        }

        #region Actions

        /// <summary>
        /// Removes '%' from both ends before parsing, so "50%" gives 50. Non-numeric text, or a
        /// value outside 0–255, fails byte.TryParse and the method returns without changing
        /// anything. TryParse always overwrites the value read on the first line. On success the
        /// new factor is stored in the UI settings, and a complete MonitorSettings built from all
        /// four current UI settings is sent to the device.
        /// </summary>
        private void OnChangeImageScaling(string value)
        {
            byte scalingValue = UiSettingsViewModel.Current.ImgScalingFactor.Value;
            if (!byte.TryParse(value.Trim('%'), out scalingValue))
            {
                return;
            }
            UiSettingsViewModel.Current.ImgScalingFactor.Value = scalingValue;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.SetMonitorSettings(new Managers.MonitorSettings
            {
                ImagesAndResultsTransferEnabled = UiSettingsViewModel.Current.EnabledImgAndResTransfer.Value,
                PercentScaleFactor = UiSettingsViewModel.Current.ImgScalingFactor.Value,
                StatisticsDiagnosticsTransferEnabled = UiSettingsViewModel.Current.EnabledStatisticsDiagnostics.Value,
                StatisticsDiagnosticsPollTimeout = UiSettingsViewModel.Current.StatisticsDiagnosticsPollTimeout.Value
            });
        }

        /// <summary>
        /// Enum.TryParse accepts a member name or any numeric string; a number with no matching
        /// member still parses and is stored as that integer. Text that fails to parse leaves the
        /// current view type as it is, because TryParse overwrites the value read just above.
        /// </summary>
        private void OnChangeStatisticsMode(string value)
        {
            EnumStatisticsMode type = (EnumStatisticsMode)UiSettingsViewModel.Current.CurrenMonitorTypeView.Value;
            if (!Enum.TryParse(value, out type))
            {
                return;
            }
            UiSettingsViewModel.Current.CurrenMonitorTypeView.Value = (int)type;
        }

        /// <summary>
        /// The parameter is a translation key, not display text. It is translated before being
        /// shown in a message box.
        /// </summary>
        private void OnMessageCommand(string obj)
        {
            WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(obj));
        }

        #endregion
        #region Commands

        /// <summary>
        /// The setter raises a change notification, so the view sees a replacement command.
        /// GetPropertyView passes this command to KernelCommands.
        /// </summary>
        public RelayCommand<string> MessageCommand
        {
            get
            {
                return this._messageCommand;
            }

            set
            {
                this._messageCommand = value;
                this.RaisePropertyChanged("MessageCommand");
            }
        }

        /// <summary>
        /// The four Show*TabItem commands are read-only and are backed by fields that
        /// InitializeCommands fills.
        /// </summary>
        public ICommand ShowControlTabItemCommand
        {
            get
            {
                return this._showControlTabItemCommand;
            }
        }

        public ICommand ShowHelpTabItemCommand
        {
            get
            {
                return this._showHelpTabItemCommand;
            }
        }

        public ICommand ShowJobTabItemCommand
        {
            get
            {
                return this._showJobTabItemCommand;
            }
        }

        public ICommand ShowNetworkTabItemCommand
        {
            get
            {
                return this._showNetworkTabItemCommand;
            }
        }

        public ICommand LoadImageFromDisk { get; set; }

        /// <summary>
        /// OnJobUpdatedByOthers runs this command only when it is non-null, passing it the XML node
        /// that matches the previous selection in the reloaded job.
        /// </summary>
        public ICommand SetSelectedItemCommand { get; set; }

        /// <summary>
        /// SetVisionToolChild runs this command when it is set, passing a two-element list: the
        /// parent tool key first, then the child tool key.
        /// </summary>
        public ICommand VisionControlAddToolChildCommand { get; set; }

        public ICommand VisionToolSelectionChanged { get; set; }
        public ICommand SaveImageCommand { get; set; }

        public ICommand LeftButtonClickCommand { get; set; }
        public ICommand ChangeImageScalingCommand { get; set; }
        public ICommand ChangeStatisticsModeCommand { get; set; }
        public ICommand OneShotStatisticsDiagnosticsResultsCommand { get; set; }
        public ICommand ResetStatisticsResultsCommand { get; set; }
        public ICommand ResetDiagnosticResultsCommand { get; set; }
        /// <summary>
        /// With an explicit path the image is always written as JPEG, whatever the extension.
        /// Without a path the save dialog is shown, and the encoder is chosen from the lower-cased
        /// extension. Only .bmp, .jpg, .gif and .tif match; any other extension, such as .jpeg,
        /// writes nothing. The image is read from CurrentIar before the dialog opens.
        /// </summary>
        public void SaveImage(string path)
        {
            var image = this.CurrentIar.SelectedBitmapSource;

            if (string.IsNullOrEmpty(path))
            {
                string fileName;
                // A false return from the dialog means the user cancelled, so nothing is saved.
                if (!WindowManager.Instance.ShowSaveFileDialogBox(SAVE_IMAGES_FILTER, out fileName, null, true))
                {
                    return;
                }

                var fileInfo = new System.IO.FileInfo(fileName);
                switch (fileInfo.Extension.ToLower())
                {
                    case ".bmp":
                        Common.Helpers.ImageTools.SaveImageAsBitmap(image, fileName);
                        break;
                    case ".jpg":
                        Common.Helpers.ImageTools.SaveImageAsJpeg(image, fileName);
                        break;
                    case ".gif":
                        Common.Helpers.ImageTools.SaveImageAsGif(image, fileName);
                        break;
                    case ".tif":
                        Common.Helpers.ImageTools.SaveImageAsTiff(image, fileName);
                        break;
                }
            }
            else
            {
                Common.Helpers.ImageTools.SaveImageAsJpeg(image, path);
            }
        }
        /// <summary>
        /// Makes the control tab visible and selects it.
        /// </summary>
        private void showControlTabItemCommandExecuted()
        {
            this.IsControlTabItemHidden = false;
            this.IsControlTabItemSelected = true;
        }

        /// <summary>
        /// Makes the control tab visible but clears its selection. The help view is reached by
        /// deselecting the control tab, not through a flag of its own.
        /// </summary>
        private void showHelpTabItemCommandExecuted()
        {
            this.IsControlTabItemHidden = false;
            this.IsControlTabItemSelected = false;
        }

        /// <summary>
        /// The tree and chart selections are set as an opposite pair. Here the tree side is chosen,
        /// and showNetworkTabItemCommandExecuted does the reverse.
        /// </summary>
        private void showJobTabItemCommandExecuted()
        {
            this.IsJobTabItemHidden = false;
            this.IsChartTabSelected = false;
            this.IsTreeTabSelected = true;
        }

        private void showNetworkTabItemCommandExecuted()
        {
            this.IsJobTabItemHidden = false;
            this.IsChartTabSelected = true;
            this.IsTreeTabSelected = false;
        }

        /// <summary>
        /// Wraps the loaded image as an image-and-results entry for the current recipe's ParamId,
        /// with no tool results. It is then handed to the filmstrip's AddNewImageCommand; if that
        /// command is not set, the image is dropped.
        /// </summary>
        private void VisionControlOnLoadImageFromDisk(System.Windows.Media.ImageSource img)
        {
            var imgAndToolRes = this.CreateImageAndToolResults(this.CurrentIar.ParamId, null, null, img);
            if (this.AddNewImageCommand != null)
            {
                this.AddNewImageCommand.Execute(imgAndToolRes);
            }
        }

        public System.Windows.Point CalibrationPoint { get; set; }

        /// <summary>
        /// Supplied by the view's filmstrip: adds an image (with its results) to the filmstrip.
        /// </summary>
        public ICommand AddNewImageCommand { get; set; }

        #endregion
        #region Properties

        /// <summary>
        /// Dispose sets this flag to true as its first step.
        /// </summary>
        public bool IsDisposeExecuted
        {
            get
            {
                return this._isDisposeExecuted;
            }

            set
            {
                this._isDisposeExecuted = value;
                this.RaisePropertyChanged("IsDisposeExecuted");
            }
        }

        public IJobListItem CurrentJobListItem
        {
            get
            {
                return this._currentJobListItem;
            }

            set
            {
                this._currentJobListItem = value;
                this.RaisePropertyChanged("CurrentJobListItem");
            }
        }

        /// <summary>
        /// Starts as Idle. OnUserDeviceMonitorSessionModeChanged replaces it with each mode the
        /// device reports, including null.
        /// </summary>
        private MonitorModes? _currentSessionMode = MonitorModes.Idle;
        public MonitorModes? CurrentSessionMode
        {
            get
            {
                return this._currentSessionMode;
            }

            set
            {
                this._currentSessionMode = value;
                this.RaisePropertyChanged("CurrentSessionMode");
            }
        }

        public ObservableCollection<IStatisticEntryType> StatisticsList
        {
            get
            {
                return this._statisticsList;
            }

            set
            {
                this._statisticsList = value;
                this.RaisePropertyChanged("StatisticsList");
            }
        }
        /// <summary>
        /// Starts true, so play and pause are enabled until the first mode change is requested.
        /// </summary>
        private bool _canPlayPause = true;
        /// <summary>
        /// Read directly from the user device on every get and never cached, so no change
        /// notification is raised for it.
        /// </summary>
        public string DeviceRole
        {
            get
            {
                return WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.DeviceRoleReduced.ToString();
            }
        }

        public bool IsMaster
        {
            get
            {
                return WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.IsMaster;
            }
        }

        /// <summary>
        /// Returns the cluster slaves only when the user device is a master, and null otherwise.
        /// </summary>
        public IList<Common.Interfaces.Device.IIVSSlave> SlaveDevices
        {
            get
            {
                return WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.IsMaster
                           ? WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.AsMaster.ClusterSlaves : null;
            }
        }

        public ObservableCollection<IIVSDevice> ConnectedDevicesModels
        {
            get
            {
                return this._connectedDevicesModels;
            }

            set
            {
                this._connectedDevicesModels = value;
                this.RaisePropertyChanged("ConnectedDevicesModels");
            }
        }

        /// <summary>
        /// The setter compares by reference, so assigning the same object does nothing. A new value
        /// is stored and announced, and then processAbstractTreeItem selects the matching vision
        /// tool.
        /// </summary>
        public object CurrentTreeItem
        {
            get
            {
                return this._currentTreeItem;
            }

            set
            {
                if (this._currentTreeItem == value)
                {
                    return;
                }
                this._currentTreeItem = value;
                this.RaisePropertyChanged("CurrentTreeItem");
                this.processAbstractTreeItem(this._currentTreeItem);
            }
        }
        private ObservableCollection<IStatisticSettings> _statisticSource;
        public ObservableCollection<IStatisticSettings> StatisticSource
        {
            get
            {
                return this._statisticSource;
            }

            private set
            {
                this._statisticSource = value;
                this.RaisePropertyChanged("StatisticSource");
            }
        }

        /// <summary>
        /// Rebuilds StatisticSource with one StatisticSettings per theoretical statistic of the
        /// user device. Each entry's Item stays unset until
        /// SynchronizationManagerOnReceivedNewStatisticsDiagnosticsDataFromDevice matches device
        /// data to it by Key.
        /// </summary>
        private void InitTheoreticalStatistics()
        {
            this.StatisticSource = new ObservableCollection<IStatisticSettings>();

            foreach (var stat in WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.TheoricalStatistics)
            {
                this.StatisticSource.Add(new StatisticSettings { Statistic = stat });
            }
        }

        public System.Windows.Visibility VisionControlCroppingGridVisibility
        {
            get
            {
                return this._visionControlCroppingGridVisibility;
            }

            set
            {
                this._visionControlCroppingGridVisibility = value;
                this.RaisePropertyChanged("VisionControlCroppingGridVisibility");
            }
        }

        /// <summary>
        /// Tracks the image acquisition recipe being monitored. Only OnCurrentIarTreeItemChanged
        /// assigns it, through the private setter.
        /// </summary>
        public IImageAcquisitionRecipeType CurrentIar
        {
            get
            {
                return this._currentIar;
            }

            private set
            {
                // unsubscribe from RoiChange event
                if (this._currentIar != null)
                {
                    // Only the first cropping region's ROI is watched. First() throws when the
                    // collection is empty, so a recipe must have at least one cropping region. The
                    // old handler is removed first so the previous recipe stops calling
                    // OnRoiChanged.
                    this._currentIar.CroppingRegions.First().CroppingRegionRoi.RoiChange -= this.OnRoiChanged;
                }

                this._currentIar = value;

                // subscribe to RoiChange event
                if (this._currentIar != null)
                {
                    this._currentIar.CroppingRegions.First().CroppingRegionRoi.RoiChange += this.OnRoiChanged;
                    // The new recipe's ROI is given the view model's acquisition sensor as well as
                    // the handler.
                    this._currentIar.CroppingRegions.First().CroppingRegionRoi.AcquisitionSensor = this.AcquisitionSensor;
                }

                // CroppingRegions is computed from CurrentIar, so it is announced here as well.
                this.RaisePropertyChanged("CroppingRegions");
                this.RaisePropertyChanged("CurrentIar");

                // The local state and notifications are already done at this point. If pushing the
                // recipe to the synchronization manager throws, the error is swallowed.
                try
                {
                    WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.CurrentIar = value;
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// The as-cast gives null when the recipe's collection is not an
        /// ObservableCollection&lt;ICroppingRegionType&gt;. It also gives null when there is no
        /// current recipe.
        /// </summary>
        public ObservableCollection<ICroppingRegionType> CroppingRegions
        {
            get
            {
                if (this.CurrentIar != null)
                {
                    return this.CurrentIar.CroppingRegions as ObservableCollection<ICroppingRegionType>;
                }

                return null;
            }
        }

        /// <summary>
        /// For a non-null item, the clear-and-show work runs through Dispatcher.Invoke, which
        /// blocks the caller until the UI thread has finished it. For null, tool results are
        /// cleared directly on the caller's thread.
        /// </summary>
        public IImageAndToolResult FilmStripSelectedItem
        {
            get
            {
                return this._filmStripSelectedItem;
            }

            set
            {
                this._filmStripSelectedItem = value;
                this.RaisePropertyChanged("FilmStripSelectedItem");
                if (value != null)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        this.ClearToolResults();
                        this.OnFilmstrtipSelectedItemChanged();
                    }));
                }
                else
                {
                    this.ClearToolResults();
                }
            }
        }

        /// <summary>
        /// Set by the constructor when a stream already exists, and later by the
        /// TerminalStreamAvailable handler.
        /// </summary>
        public Stream TerminalStream
        {
            get
            {
                return this._terminalStream;
            }

            private set
            {
                this._terminalStream = value;
                this.RaisePropertyChanged("TerminalStream");
            }
        }

        private bool _isStatisticsChartViewChecked;
        public bool IsStatisticsChartViewChecked
        {
            get
            {
                return this._isStatisticsChartViewChecked;
            }
            set
            {
                this._isStatisticsChartViewChecked = value;
                this.RaisePropertyChanged("IsStatisticsChartViewChecked");
            }
        }

        public override bool CanPlayPause
        {
            get
            {
                return this._canPlayPause;
            }
            set
            {
                this._canPlayPause = value;
                this.RaisePropertyChanged("CanPlayPause");
            }
        }

        /// <summary>
        /// Does nothing when the value equals the stored flag. Otherwise it disables play and
        /// pause, builds the monitor settings, and queues the mode change on the dispatcher. The
        /// backing field changes only inside that callback, and only if the device accepts.
        /// </summary>
        public bool IsPlaying
        {
            get
            {
                return this._isPlaying;
            }
            set
            {
                if (this._isPlaying != value)
                {
                    // Stays false until the queued callback runs, so the user cannot issue a
                    // second toggle while one is pending.
                    this.CanPlayPause = false;

                    // Start diagnostics & statistics
                    var monitorSettings = new Managers.MonitorSettings
                                              {
                                                  StatisticsDiagnosticsTransferEnabled =
                                                      (bool)
                                                      WindowManager.Instance.
                                                          UIControllerComponent.SettingsManager.
                                                          GetValue(
                                                              ApplicationConfiguration.SettingsManager.
                                                                  KnownProperties.
                                                                  EnabledStatisticsDiagnostics),
                                                  StatisticsDiagnosticsPollTimeout =
                                                      (uint)
                                                      WindowManager.Instance.
                                                          UIControllerComponent.SettingsManager.
                                                          GetValue(
                                                              ApplicationConfiguration.SettingsManager.
                                                                  KnownProperties.
                                                                  StatisticsDiagnosticsPollTimeout),
                                                  ImagesAndResultsTransferEnabled =
                                                      (bool)
                                                      WindowManager.Instance.
                                                          UIControllerComponent.SettingsManager.
                                                          GetValue(
                                                              ApplicationConfiguration.SettingsManager.
                                                                  KnownProperties.
                                                                  EnabledImgAndResTransfer),
                                                  PercentScaleFactor =
                                                      (byte)
                                                      WindowManager.Instance.
                                                          UIControllerComponent.SettingsManager.
                                                          GetValue(
                                                              ApplicationConfiguration.SettingsManager.
                                                                  KnownProperties.
                                                                  ImgScalingFactor)
                                              };

                    // The settings are read from the SettingsManager, not from
                    // UiSettingsViewModel. Each unboxing cast needs the stored object to be
                    // exactly bool, uint or byte, or it throws InvalidCastException.
                    if (value)   //if changed to play
                    {
                        Application.Current.Dispatcher.BeginInvoke(
                            new Action(() =>
                                       {
                                           // A true result means the device accepted Polling.
                                           if (!WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ChangeDeviceMonitorSessionMode(
                                               MonitorModes.Polling,
                                               monitorSettings))
                                           {
                                               WindowManager.Instance.ShowMessageBox(
                                                   WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                                                    "PopupMessage.CannotChangeDeviceMode"),
                                                   WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                                                    "PopupMessage.Attention"));
                                               // On refusal the flag keeps its old value. Raising
                                               // IsPlaying anyway makes a bound toggle snap back to
                                               // that old state.
                                               this.CanPlayPause = true;
                                               this.RaisePropertyChanged("IsPlaying");
                                               return;
                                           }

                                           // Success path: re-enable the commands first, then
                                           // commit the new value and announce it.
                                           this.CanPlayPause = true;
                                           this._isPlaying = value;
                                           this.RaisePropertyChanged("IsPlaying");
                                       }));
                    }
                    else
                    {
                        // Same flow as the play branch, but asks the device for Idle.
                        Application.Current.Dispatcher.BeginInvoke(
                            new Action(() =>
                                       {
                                           if (!WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ChangeDeviceMonitorSessionMode(
                                               MonitorModes.Idle,
                                               monitorSettings))
                                           {
                                               WindowManager.Instance.ShowMessageBox(
                                                   WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                                                    "PopupMessage.CannotChangeDeviceMode"),
                                                   WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                                                    "PopupMessage.Attention"));
                                               // As in the play branch, the unchanged flag is
                                               // announced so the view reverts.
                                               this.CanPlayPause = true;
                                               this.RaisePropertyChanged("IsPlaying");
                                               return;
                                           }
                                           this.CanPlayPause = true;
                                           this._isPlaying = value;
                                           this.RaisePropertyChanged("IsPlaying");
                                       }));
                    }
                }
            }
        }

        public bool IsMultiImageMode
        {
            get
            {
                return this._isMultiImageMode;
            }

            set
            {
                this._isMultiImageMode = value;
                this.RaisePropertyChanged("IsMultiImageMode");
            }
        }
        public MonitorLeftTabs SelectedLeftTab
        {
            get
            {
                return this._selectedLeftTab;
            }

            set
            {
                this._selectedLeftTab = value;
                this.RaisePropertyChanged("SelectedLeftTab");
            }
        }
        public MonitorBottomTabs SelectedBottomTab
        {
            get
            {
                return this._selectedBottomTab;
            }

            set
            {
                this._selectedBottomTab = value;
                this.RaisePropertyChanged("SelectedBottomTab");
            }
        }

        /// <summary>
        /// Created in the constructor with the user device. It is handed to KernelCommands in
        /// GetPropertyView.
        /// </summary>
        private ICommand AcquirePPICommand { get; set; }
        /// <summary>
        /// Grid view is allowed only when there is more than one recipe; for example, two recipes
        /// give true and one gives false. The value is computed rather than stored, so
        /// initializeFromJobManagerCurrentJob raises its notification by hand.
        /// </summary>
        public bool IsAllowGridView
        {
            get
            {
                return this.ImageAcquisitionSettings != null && this.ImageAcquisitionSettings.ImageAcquisitionRecipes.Count > 1;
            }
        }

        public bool IsUpperTabsVisible
        {
            get
            {
                return this._isUpperTabsVisible;
            }
            set
            {
                this._isUpperTabsVisible = value;
                this.RaisePropertyChanged("IsUpperTabsVisible");
            }
        }

        /// <summary>
        /// Equal values are ignored. SetSelectedLeftTab therefore triggers a notification only when
        /// the hidden state really changes.
        /// </summary>
        public bool IsJobTabItemHidden
        {
            get
            {
                return this._isJobTabItemHidden;
            }

            set
            {
                if (this._isJobTabItemHidden == value)
                {
                    return;
                }

                this._isJobTabItemHidden = value;
                this.RaisePropertyChanged(MonitorModeViewModel.IS_JOB_TAB_ITEM_HIDDEN_PROPERTY_NAME);
            }
        }

        /// <summary>
        /// Backed by _isJobTabItemSelected. It notifies under the constant name
        /// "IsTreeTabSelected".
        /// </summary>
        public bool IsTreeTabSelected
        {
            get
            {
                return this._isJobTabItemSelected;
            }

            set
            {
                if (this._isJobTabItemSelected == value)
                {
                    return;
                }
                this._isJobTabItemSelected = value;
                this.RaisePropertyChanged(MonitorModeViewModel.IS_JOB_TAB_ITEM_SELECTED_PROPERTY_NAME);
            }
        }

        /// <summary>
        /// Backed by _isNetworkTabItemSelected; showJobTabItemCommandExecuted and
        /// showNetworkTabItemCommandExecuted set it opposite to IsTreeTabSelected.
        /// </summary>
        public bool IsChartTabSelected
        {
            get
            {
                return this._isNetworkTabItemSelected;
            }

            set
            {
                if (this._isNetworkTabItemSelected == value)
                {
                    return;
                }

                this._isNetworkTabItemSelected = value;
                this.RaisePropertyChanged("IsChartTabSelected");
            }
        }
        /// <summary>
        /// Always false.
        /// </summary>
        public bool IsRecordMode
        {
            get
            {
                return false;
            }
        }

        #endregion
    }
}
