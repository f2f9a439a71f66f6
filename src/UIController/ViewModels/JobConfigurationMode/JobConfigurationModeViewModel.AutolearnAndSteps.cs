/*
 * Drives the code autolearn lifecycle, applies acquired IAR results to the task tree, and reacts
 * to job configuration step changes, cluster refreshes and bottom-tab changes. A start runs
 * through CodeAutolearnStartExecuted, then OnCodeAutolearnStartDelegate fills the autolearn dialog
 * and shows it. End, stop and error events are queued onto the UI dispatcher, and they end in
 * removeAutolearnToolAndStopAutolearn. The step handler picks a tree item to select for each step
 * name and then refreshes the upper tabs. State is shared through _isAutolearnInProgress,
 * _startStep and _upperTabVisibility, and through SelectedBottomTab, which is keyed by step
 * number.
 */
using System.IO;
using Common.Enums;
using Common.Interfaces.Device;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Managers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Common.Helpers;
using Common.Interfaces;
using Common.Interfaces.DialogWindows;
using Common.Interfaces.DomainObjects;
using UIController.Base;
using UIController.Helpers;
using UIController.ViewModels.Base;
using UIController.ViewModels.CodeAutolearn;
using UIController.ViewModels.Popups;
using UIController.ViewModels.Popups.UiSettingsViewModel;

namespace UIController.ViewModels.JobConfigurationMode
{
    public partial class JobConfigurationModeViewModel : IvsSessionWindowViewModelBase, ICanChangeJobViewModel
    {
        #region Autolearn methods
        /// <summary>
        /// Sets _isAutolearnInProgress before anything else so that later End or Stop events act on
        /// this run. Both counters are reset and then every IAR tree item adds its tool count to
        /// AllIarToolsCount. Only the item whose RefKey equals iarId sets CurrentIarToolsCount and
        /// the dialog settings. Example: IARs with 2, 3 and 1 tools, where iarId matches the
        /// second, give All = 6 and Current = 3.
        /// </summary>
        private void OnCodeAutolearnStartDelegate(int iarId)
        {
            _isAutolearnInProgress = true;
            CodeAutolearnDialogWindowViewModel.Current.CurrentIarToolsCount = 0;
            CodeAutolearnDialogWindowViewModel.Current.AllIarToolsCount = 0;
            // Get the IAR tools count and the gral att of Imageanalysis
            foreach (var iar in Task.Att.AbstractTaskTree.IarTreeItems)
            {
                CodeAutolearnDialogWindowViewModel.Current.AllIarToolsCount += Task.Att.AbstractTaskTree.GetIarToolsCount(iar);
                if (iar.RefKey == iarId)
                {
                    CodeAutolearnDialogWindowViewModel.Current.CurrentIarToolsCount = Task.Att.AbstractTaskTree.GetIarToolsCount(iar);
                    if (iar.ImageProcessingTools != null)
                    {
                        CodeAutolearnDialogWindowViewModel.Current.GeneralAttSettings = iar.GeneralAttSettings;
                        // The label is read from the "processingmode" parameter of the general
                        // settings: its int Value indexes its own ItemsSource, so a Value of 1
                        // shows the second entry.
                        CodeAutolearnDialogWindowViewModel.Current.ProcessingModeLabel = (((IParamTool<string, object>)iar.GeneralAttSettings)["processingmode"] as IParam<int>).ItemsSource[(((IParamTool<string, object>)iar.GeneralAttSettings)["processingmode"] as IParam<int>).Value];
                    }
                    else
                    {
                        // An IAR without image processing tools shows no settings and a "-" label
                        // in the dialog.
                        CodeAutolearnDialogWindowViewModel.Current.GeneralAttSettings = null;
                        CodeAutolearnDialogWindowViewModel.Current.ProcessingModeLabel = "-";
                    }
                }
            }

            // The dialog is opened only after the counts and label are in place, so it reads the
            // values just set.
            WindowManager.Instance.ShowAsDialog(typeof(ICodeAutolearnDialogWindow));
        }

        /// <summary>
        /// Runs on the dispatcher, queued there by onCodeAutolearnErrorEvent. After the message it
        /// does the same cleanup as a refused start: it removes the tool, re-enables job changes
        /// and shows the tools presenter.
        /// </summary>
        private void AutolearnErrorDelegate()
        {
            WindowManager.Instance.ShowMessageBox("Code autolearn error.");
            AutolearnStopDelegate();
        }

        /// <summary>
        /// Corrects the ROI against the first cropping region and converts its size before asking
        /// the SynchronizationManager to start on CurrentIar. CroppingRegions must therefore hold
        /// at least one entry.
        /// </summary>
        private void CodeAutolearnStartExecuted(IRoiType param)
        {
            bool isStartCodeAutolearnSucessfull = true;
            param.SetCorrectingRoi(CroppingRegions[0].CroppingRegionRoi);
            param.ConvertRoiSize();
            try
            {
                // If this throws, the exception goes to DeviceSelectionHelper and the method
                // returns early, so no dialog opens and the IAR is not expanded.
                isStartCodeAutolearnSucessfull = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.CodeAutolearnStart(CurrentIar, param);
            }
            catch (Exception e)
            {
                DeviceSelectionHelper.ManageException(e);
                return;
            }

            if (isStartCodeAutolearnSucessfull)
            {
                // Passes the IAR's ParamId, which OnCodeAutolearnStartDelegate compares with each
                // tree item's RefKey.
                OnCodeAutolearnStartDelegate(CurrentIar.ParamId);
            }
            else
            {
                // On a refused start the autolearn tool is removed and job changes are re-enabled
                // before the error message appears.
                AutolearnStopDelegate();
                WindowManager.Instance.ShowMessageBox("Start Code autolearn error.");
            }
            // The expansion is queued on the dispatcher, so it runs after this handler returns, on
            // both the success and the refused paths.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                Task.ExpandCurrentIar();
            }));
        }

        /// <summary>
        /// Shared cleanup for the error path and for a refused start. Unlike the End and Stop
        /// handlers, it also sets CanChangeJob back to true.
        /// </summary>
        private void AutolearnStopDelegate()
        {
            removeAutolearnToolAndStopAutolearn();
            CanChangeJob = true;
            VisionControlToolsPresenterVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Callback for the acquired results
        /// </summary>
        /// <param name="imageAndToolResults">The acquired results</param>
        private void AddIarResult(IImageAndToolResult imageAndToolResults)
        {
            // Get the corresponding IAR
            var treeItem = Task.Att.AbstractTaskTree.IarTreeItems.FirstOrDefault(s => s.ImageAcquisitionRecipe.ParamId == imageAndToolResults.IarId);
            // Results whose IarId matches no IAR in the tree are dropped.
            if (treeItem != null)
            {
                // Deserializes the results
                if (imageAndToolResults.Results != null)
                {
                    // Deserializes the results and gets the visual ones
                    var keyValues = ToolResultHelper.GetVisualResults(imageAndToolResults.Results.ToolResults, true);
                    // Returning here also skips the image update below, so the image that arrived
                    // with these results is not shown.
                    if (keyValues == null)
                    {
                        return;
                    }

                    // Recompute ResultNumbers
                    var ids = keyValues.Select(s => s.Key as IToolResultType == null ? 0 : ((IToolResultType)s.Key).ParamRefKey2).Distinct();
                    foreach (var id in ids)
                    {
                        // Copies the loop variable so the Where lambda reads this iteration's id.
                        var localId = id;
                        var toolResults = keyValues.Where(s => s.Key as IToolResultType != null && ((IToolResultType)s.Key).ParamRefKey2 == localId);
                        int resultNumber = 1;
                        foreach(var toolResult in toolResults)
                        {
                            IToolResultType type = toolResult.Key as IToolResultType;
                            if(type != null)
                            {
                                type.ResultNumber = resultNumber++;
                            }
                        }
                    }

                    // Sets the IPT of each result
                    foreach (var toolResultViewBase in keyValues)
                    {
                        // Looks for the tool among the current IAR's tools by the result item's
                        // IptKey. A result with no matching tool is left without one.
                        var ipt = Task.Att.CurrentIarTools.FirstOrDefault(s => s.ParamId == ((IToolResultType)toolResultViewBase.Key).Item.IptKey);
                        if (ipt != null)
                        {
                            ((IToolResultView)toolResultViewBase.Value).SetImageProcessingTool(ipt, (IToolResultType)toolResultViewBase.Key);
                        }
                    }

                    // Sets the results of the IAR
                    treeItem.CurrentResults = keyValues.Values;
                }

                // Sets the image of the IAR
                if (imageAndToolResults.Image != null)
                {
                    // The image is replaced only when one arrived; otherwise the previous image
                    // stays.
                    treeItem.CurrentImage = imageAndToolResults.Image;
                }
            }
        }

        #endregion

        #region Task Configuration Steps

        #region Various events

        public event EventHandler SelectedStepNumberChanged;

        /// <summary>
        /// Ignores a notification whose step number equals the current one, unless this view model
        /// is the sender. Raising it with itself as sender therefore forces the step setup to run
        /// again.
        /// </summary>
        private void OnJcsmSelectedStepSubitemChanged(object sender, EventArgs e)
        {
            if (SelectedStepNumber == JobConfigurationStepsManager.JobConfigurationStepsManager.Current.SelectedStepSubitemNumber && sender != this) return;

            // Any pending copied item is discarded on every step switch.
            _copiedItem = null;

            // The name and number are copied from the steps manager before the per-step branches
            // below compare against them.
            SelectedStepName = JobConfigurationStepsManager.JobConfigurationStepsManager.Current.SelectedStepSubitemName;
            SelectedStepNumber = JobConfigurationStepsManager.JobConfigurationStepsManager.Current.SelectedStepSubitemNumber;

            if (SelectedStepName == CODE_SETTINGS_STEP_SUB_ITEM_NAME)
            {
                PauseFilmstripIfNeeded();

                if (AbstractTaskTree.ImageProcessingToolTreeItems != null)
                {
                    // Picks the target item in this order: with no selected IAR, the first IAR (or
                    // null if there are none); with a selected IAR that has no children, that IAR;
                    // otherwise its first child.
                    IAbstractTreeItem selectedTreeItem = SelectedIarTreeItem == null
                        ? AbstractTaskTree.IarTreeItems.FirstOrDefault()
                        : !SelectedIarTreeItem.ChildItems.Any()
                        ? (IAbstractTreeItem)SelectedIarTreeItem
                        : SelectedIarTreeItem.ChildItems.First();

                    if (SetSelectedItemCommand != null)
                    {
                        // If the target is already current, selecting the whole tree first forces
                        // a real selection change, so the selection logic runs again for the
                        // target.
                        if (CurrentTreeItem == selectedTreeItem) SetSelectedItemCommand.Execute(AbstractTaskTree);
                        SetSelectedItemCommand.Execute(selectedTreeItem);
                    }
                }

                VisionControlToolsPresenterVisibility = Visibility.Visible;
            }

            if (SelectedStepName == IMAGE_PARAMETERS_STEP_SUB_ITEM_NAME)
            {
                PauseFilmstripIfNeeded();

                if (AbstractTaskTree.IarTreeItems.Count > 0)
                {
                    IIarTreeItemType selectedTreeItem = SelectedIarTreeItem ?? AbstractTaskTree.IarTreeItems.First();

                    if (SetSelectedItemCommand != null)
                    {
                        if (CurrentTreeItem == selectedTreeItem) SetSelectedItemCommand.Execute(AbstractTaskTree);
                        SetSelectedItemCommand.Execute(selectedTreeItem);
                    }
                    else
                    {
                        // Without the command, the item is assigned directly, so no command-side
                        // selection logic runs.
                        CurrentTreeItem = selectedTreeItem;
                    }
                }

                // The cropping grid is shown only when CurrentIar has a non-zero cropping
                // orientation. This line reads CurrentIar even when the tree has no IARs.
                VisionControlCroppingGridVisibility = CurrentIar.CroppingRegionsOrientation != 0 ? Visibility.Visible : Visibility.Hidden;
                IsVisionControlBusy = true;
                VisionControlToolsPresenterVisibility = Visibility.Collapsed;
                VisionControlHelperToolsPresenterVisibility = Visibility.Collapsed;
            }

            if (SelectedStepName == OPERATING_MODES_STEP_SUB_ITEM_NAME)
            {
                PauseFilmstripIfNeeded();

                // Clears the tree selection, since this step selects the task's acquisition
                // trigger instead.
                CurrentTreeItem = null;

                ITriggerType selectedTreeItem = Task.OperatingMode.AcquisitionTrigger;
                if (SetSelectedItemCommand != null) SetSelectedItemCommand.Execute(selectedTreeItem);
                if (ArrangeOperatingModeCanvasItemsCommand != null) ArrangeOperatingModeCanvasItemsCommand.Execute(null);
            }

            // Compares the manager's name rather than SelectedStepName; the two are equal because
            // of the copy made above.
            if (JobConfigurationStepsManager.JobConfigurationStepsManager.Current.SelectedStepSubitemName == DATA_FORMAT_STEP_SUBITEM_NAME)
            {
                PauseFilmstripIfNeeded();

                IsResultCollectionCanvasEditable = true;
                // Raises a change on Task so bindings reread it before the canvas reload and the
                // first output message is selected.
                RaisePropertyChanged("Task");
                CurrentTreeItem = null;

                IOutputMessageType selectedTreeItem = Task.OutputDataFormat.OutputMessages.FirstOrDefault();
                if (ReloadResultCollectionCanvasCommand != null) ReloadResultCollectionCanvasCommand.Execute(null);
                if (SetSelectedItemCommand != null) SetSelectedItemCommand.Execute(selectedTreeItem);
            }

            if (JobConfigurationStepsManager.JobConfigurationStepsManager.Current.SelectedStepSubitemName == OUTPUT_SETUP_STEP_SUB_ITEM_NAME)
            {
                PauseFilmstripIfNeeded();

                IOutputType selectedTreeItem = Task.OutputsCollection.FirstOrDefault();
                if (ArrangeOutputSetupCanvasItemsCommand != null) ArrangeOutputSetupCanvasItemsCommand.Execute(null);
                if (SetSelectedItemCommand != null) SetSelectedItemCommand.Execute(selectedTreeItem);
            }

            if (JobConfigurationStepsManager.JobConfigurationStepsManager.Current.SelectedStepSubitemName == DATA_COLLECTION_STEP_SUB_ITEM_NAME)
            {
                PauseFilmstripIfNeeded();

                // The data collection step shows the same result canvas as data format, but
                // read-only.
                IsResultCollectionCanvasEditable = false;
                if (ReloadResultCollectionCanvasCommand != null) ReloadResultCollectionCanvasCommand.Execute(null);
                if (SetSelectedItemCommand != null)
                {
                    if (Task.ResultAnalysis.Any())
                    {
                        // Selecting null first and then the item forces selection handling even
                        // when that item is already selected.
                        SetSelectedItemCommand.Execute(null);
                        SetSelectedItemCommand.Execute(Task.ResultAnalysis.FirstOrDefault());
                    }
                    else
                    {
                        IAbstractTreeItem selectedTreeItem = SelectedIarTreeItem == null
                        ? AbstractTaskTree.IarTreeItems.FirstOrDefault()
                        : !SelectedIarTreeItem.ChildItems.Any()
                        ? (IAbstractTreeItem)SelectedIarTreeItem
                        : SelectedIarTreeItem.ChildItems.First();

                        SetSelectedItemCommand.Execute(null);
                        SetSelectedItemCommand.Execute(selectedTreeItem);
                    }
                }
            }

            // _startStep suppresses the log entry once, then is cleared on every call, so only the
            // first step applied is left unlogged.
            if (!_startStep)
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Information, "User change selected step on " + JobConfigurationStepsManager.JobConfigurationStepsManager.Current.SelectedStepSubitemName);
            }
            _startStep = false;

            ManageUpperTabVisibility();
        }

        /// <summary>
        /// Manage visibility for Filmstrip/Autolearn Tab and Camera Number
        /// </summary>
        public void ManageUpperTabVisibility()
        {
            // For a slave IVS device in a cluster job, tab entries 1 and 2 are hidden. Nothing
            // here sets them back to true.
            if (SelectedClusterDevice != null && SelectedClusterDevice is IIVSDevice && ((IIVSDevice)SelectedClusterDevice).IsSlave && IsClusterJob)
            {
                _upperTabVisibility[1] = false;
                _upperTabVisibility[2] = false;
            }

            this.RaisePropertyChanged("IsUpperTabsVisible");
        }

        /// <summary>
        /// When record mode turns on while the local database tab is enabled, the current step's
        /// bottom tab switches to LocalDb. Writing a dictionary entry bypasses the
        /// SelectedBottomTab setter, so OnSelectedBottomTabChanged does not run and the change is
        /// raised by hand.
        /// </summary>
        private void CurrentOnChangedRecordMode(bool mode)
        {
            IsRecordMode = mode;
            if (IsRecordMode && UiSettingsViewModel.Current.IsLocalDbVisible.Value)
            {
                SelectedBottomTab[SelectedStepNumber] = ConfigurationBottomTabs.LocalDb;
                RaisePropertyChanged("SelectedBottomTab");
            }
        }

        #endregion

        private void OnTerminalStreamAvailable(Stream obj)
        {
            TerminalStream = obj;
        }

        /// <summary>
        /// Every step change removes the autolearn tool, whatever step is chosen.
        /// </summary>
        private void OnSelectedStepChanged(int step)
        {
            removeAutolearnToolAndStopAutolearn();
        }

        /// <summary>
        /// The refresh is queued on the UI dispatcher and skipped when there is no Application.
        /// _isRefreshingClusterConfiguration stays true while the device list is rebuilt.
        /// </summary>
        private void OnClusterTopologyRefreshed()
        {
            Application app = Application.Current;
            if (app != null)
            {
                app.Dispatcher.BeginInvoke(new Action(() =>
                {
                    _isRefreshingClusterConfiguration = true;
                    if (GetExpandedItemsCommand != null)
                    {
                        // Captures the expanded items before the list is cleared, so the expansion
                        // can be restored afterwards.
                        GetExpandedItemsCommand.Execute(null);
                    }

                    ConnectedDevicesModels.Clear();
                    if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice != null)
                    {
                        ConnectedDevicesModels.Add(WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice);

                        // Re-expands the user device only if something was expanded before the
                        // refresh.
                        if (ExpandItemCommand != null && ConnectedDevicesModels.Any() && ExpandedItems.Any())
                        {
                            ExpandItemCommand.Execute(ConnectedDevicesModels.First());
                        }
                        SelectCurrentOnlineDevice();
                    }
                    _isRefreshingClusterConfiguration = false;
                }));
            }
        }

        /// <summary>
        /// Restores the selection after a rebuild. A selected IVS device maps to the first
        /// connected device. A detected slave maps to the slave with the same ClusterIdentifier
        /// under the first device's master. An undetected slave falls back to the first device.
        /// </summary>
        private void SelectCurrentOnlineDevice()
        {
            if (SetSelecedItemCommand != null)
            {
                if (!ConnectedDevicesModels.Any() || SelectedClusterDevice == null)
                {
                    return;
                }

                if (SelectedClusterDevice is IIVSDevice)
                {
                    SetSelecedItemCommand.Execute(ConnectedDevicesModels.First() as IIVSDevice);
                }
                else if (SelectedClusterDevice is IIVSSlave)
                {
                    IIVSSlave slaveSelectedDevice = SelectedClusterDevice as IIVSSlave;
                    if (slaveSelectedDevice.IsDetected)
                    {
                        // Relies on the first connected device having an AsMaster view to search
                        // its ClusterSlaves.
                        IIVSSlave selectedSlave = ConnectedDevicesModels.First().AsMaster.ClusterSlaves.FirstOrDefault(s =>
                            s.Theorical.ClusterIdentifier == slaveSelectedDevice.Theorical.ClusterIdentifier);
                        if (selectedSlave != null)
                        {
                            SetSelecedItemCommand.Execute(selectedSlave);
                        }
                    }
                    else
                    {
                        SetSelecedItemCommand.Execute(ConnectedDevicesModels.First() as IIVSDevice);
                    }
                }
            }
        }

        /// <summary>
        /// The End and Stop handlers do the same work. The _isAutolearnInProgress check lets only
        /// the first of them to arrive clean up, and PlayCommand is told to re-evaluate whether it
        /// can run.
        /// </summary>
        private void OnCodeAutolearnEndEvent(bool obj)
        {
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                if (_isAutolearnInProgress)
                {
                    RelayCommand relayCommand = PlayCommand as RelayCommand;
                    if (relayCommand != null) relayCommand.RaiseCanExecuteChanged();
                    
                    _isEndAutolearProgress = true;
                    _isAutolearnInProgress = false;
                    removeAutolearnToolAndStopAutolearn();
                    VisionControlToolsPresenterVisibility = Visibility.Visible;
                }
            }));
        }

        private void OnCodeAutolearnStopEvent(bool obj)
        {
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                if (_isAutolearnInProgress)
                {
                    RelayCommand relayCommand = PlayCommand as RelayCommand;
                    if (relayCommand != null) relayCommand.RaiseCanExecuteChanged();

                    _isEndAutolearProgress = true;
                    _isAutolearnInProgress = false;
                    removeAutolearnToolAndStopAutolearn();
                    VisionControlToolsPresenterVisibility = Visibility.Visible;
                }
            }));
        }

        private void removeAutolearnToolAndStopAutolearn()
        {
            if (VisionControlRemoveAutolearnToolCommand != null)
            {
                VisionControlRemoveAutolearnToolCommand.Execute(null);
            }
        }

        /// <summary>
        /// The error arrives off the UI path, so the dialog and cleanup are queued on the
        /// dispatcher.
        /// </summary>
        private void onCodeAutolearnErrorEvent()
        {
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(AutolearnErrorDelegate));
        }

        /// <summary>
        /// Photometry autolearn end only flags the filmstrip for clearing; the focus handler below
        /// does the same.
        /// </summary>
        private void OnPhotometryAutolearnEnds(IPhotometryAutolearnResult photometryAutolearnResult)
        {
            _clearFilmstrip = true;
        }

        private void OnFocusAutolearnEnds(IFocusAutolearnResult focusAutolearnResult)
        {
            _clearFilmstrip = true;
        }

        /// <summary>
        /// Must run while CurrentJob is still the job that was subscribed; otherwise the handler
        /// stays attached to the old job's first task.
        /// </summary>
        protected override void UnsubscribeJobEvents()
        {
            if (CurrentJob != null)
            {
                CurrentJob.Tasks[0].Att.ParentChanged -= OnParentChanged;
            }
        }
        /// <summary>
        /// Only senders that are tree items become the current tree item; anything else is ignored.
        /// </summary>
        private void OnParentChanged(Object sender, EventArgs e)
        {
            if (sender is IAbstractTreeItem)
            {
                CurrentTreeItem = sender;
            }
        }

        /// <summary>
        /// Subscribes only to the first task of the job. It is paired with UnsubscribeJobEvents.
        /// </summary>
        protected override void SubscribeJobEvents()
        {
            if (CurrentJob != null)
            {
                CurrentJob.Tasks[0].Att.ParentChanged += OnParentChanged;
            }
        }

        public DpmCodeAutolearnDialogViewModel DpmCodeAutolearnViewModel { get; set; }

        #endregion
        #region Message fields selection

        /// <summary>
        /// Returns the source for message fields selection
        /// </summary>
        public IEnumerable<IMessageField> FieldEditingToolBarSource
        {
            // Null when no task is loaded; the diagnostic and passthrough sources below follow the
            // same rule.
            get { return this.Task != null ? this.Task.GetMessageFieldsSource() : null; }
        }

        /// <summary>
        /// Returns the source for diagnostic message fields selection
        /// </summary>
        public IEnumerable<IMessageField> DiagnosticFieldEditingToolBarSource
        {
            get { return this.Task != null ? this.Task.GetDiagnosticMessageFieldsSource() : null; }
        }

        #endregion

        #region Passthrough

        /// <summary>
        /// Computes the selectable source for message fields selection: contains all the message fields of the collection result input
        /// master output corresponding to a passthrough device
        /// </summary>
        public IEnumerable<IMessageField> PassthroughFieldEditingToolBarSource
        {
            get
            {
                // Passes false to the shared passthrough source; the IDNet property below differs
                // only by passing true.
                return this.Task != null ? this.Task.GetPassthroughMessageFieldsSource(false) : null;  
            }
        }

        /// <summary>
        /// Returns all the message fields of the collection result input master output corresponding to a passthrough device
        /// </summary>
        public IEnumerable<IMessageField> PassthroughIDNetFieldEditingToolBarSource
        {
            get
            {
                return this.Task != null ? this.Task.GetPassthroughMessageFieldsSource(true) : null;
            }
        }

        #endregion

        #region Training Options ViewModels
        
        /// <summary>
        /// Only replacing the whole dictionary runs OnSelectedBottomTabChanged. Changing a single
        /// entry raises nothing unless the caller does so, as CurrentOnChangedRecordMode does.
        /// </summary>
        public Dictionary<int, ConfigurationBottomTabs> SelectedBottomTab
        {
            get { return _selectedBottomTab; }
            set { 
                _selectedBottomTab = value;
                OnSelectedBottomTabChanged();
                RaisePropertyChanged("SelectedBottomTab");
            }
        }
        #endregion

        #region Expanded Items

        /// <summary>
        /// List of expanded items
        /// </summary>
        public ObservableCollection<IIVSDevice> ExpandedItems { get; set; }

        #endregion

        #region Set Visible/Invisible for FH/IAR/AUTOLEARN

        private void OnSelectedBottomTabChanged()
        {
            // Leaving step 2's bottom tab to None while recording stops the recording through the
            // DPM autolearn view model. The dictionary must already hold an entry for step 2.
            if (SelectedStepNumber == 2 && SelectedBottomTab[2] == ConfigurationBottomTabs.None && IsRecordMode)
            {
                    DpmCodeAutolearnViewModel.RecordCommand.Execute(false);
            }

            // The focus line flag is touched only when the user device has a serial port
            // connection. It is on only for step 1 with the Focus tab, and off for any other step
            // or tab.
            if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice != null && WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.AsSerialPortConnection != null)
            {
                if (SelectedStepNumber == 1 && SelectedBottomTab[1] == ConfigurationBottomTabs.Focus)
                {
                    WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.AsSerialPortConnection.IsFocusLineNeeded = true;
                }
                else
                {
                    WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.AsSerialPortConnection.IsFocusLineNeeded = false;
                }
            }
        }

        #endregion

        #region Operating mode diagram properties

        /// <summary>
        /// Bound zoom factor for the operating mode diagram. It raises a change on every set, even
        /// when the value is the same.
        /// </summary>
        public double OperatingModeZoom
        {
            get { return _operatingModeZoom; }
            set
            {
                _operatingModeZoom = value;
                RaisePropertyChanged("OperatingModeZoom");
            }
        }

        #endregion
    }
}
