/*
 * Edits the task tree, tracks the device's configuration mode and routes image and tool results
 * into the view. Delete, Copy and Paste act on CurrentTreeItem and SelectedIarTreeItem, with Copy
 * and Paste sharing the clipboard-like field _copiedItem. SubscribeToEvents and
 * UnsubscribeFromEvents attach and detach the same set of handlers on the steps manager, the
 * synchronization manager and the DPM autolearn dialog view model. Those handlers feed
 * ManageIsPlayingProperty, which derives IsPlaying, CanChangeJob and the session mode from the
 * selected slave's mode or the user device's mode. ManageImageAndToolResults spreads each incoming
 * result set over the current recipe's tools and the film strip.
 */
namespace UIController.ViewModels.JobConfigurationMode
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;

    using GalaSoft.MvvmLight.CommandWpf;

    using Helpers;
    using UIController.Base;
    using JobConfigurationStepsManager;
    using Utilities;
    using ViewModels.Base;
    using Managers;
    using ViewModels.CodeAutolearn;

    using global::BaseInterfaces;
    using global::BaseInterfaces.Enums;
    using global::ApplicationDiagnostics;
    using Common.Helpers;
    using Common.Interfaces.Controls;
    using Common.Interfaces.Device;
    using Common.Interfaces.DomainObjects;

    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Messaging;


    using Common;
    using Common.PopupManager;












    using Microsoft.Win32;







    using DomainObjectsInterfaces;

    using Size = System.Windows.Size;
    public partial class JobConfigurationModeViewModel : IvsSessionWindowViewModelBase, ICanChangeJobViewModel
    {
        /// <summary>
        /// Does nothing unless the current tree item is a tool. Otherwise it asks the vision
        /// control to remove the tool by ParamId, renumbers the remaining tools and then moves the
        /// selection to a neighbouring tree item.
        /// </summary>
        private void OnDeleteSelectedTool()
        {
            if (CurrentTreeItem is IImageProcessingToolTreeItemType)
            {
                var toolTreeItem = CurrentTreeItem as IImageProcessingToolTreeItemType;

                // If the vision control has not supplied this command, no removal is requested,
                // but the renumbering and the selection change below still run.
                if (this.VisionControlRemoveToolByKeyCommand != null)
                {
                    this.VisionControlRemoveToolByKeyCommand.Execute(toolTreeItem.ImageProcessingTool.ParamId);
                }

                // Sets each tool's Key to its position in VisionTools, so keys stay dense after a
                // removal. For example, with three tools keyed 0, 1 and 2, removing the middle one
                // leaves the last tool at index 1, and it gets key 1.
                for (var i = 0; i < this.VisionTools.Count; i++)
                {
                    var ipt = this.VisionTools[i].ImageProcessingTool;
                    // An entry with no ImageProcessingTool keeps its index slot but gets no key,
                    // so the following tools are still numbered by their position.
                    if (ipt != null)  ipt.Key = i;
                }
                // And at last we select the next tool
                IAbstractTreeItem tiSetSelected;

                // The fallback is the first recipe when nothing is selected, the selected recipe
                // itself when it has no children, and otherwise its first child tool.
                if (SelectedIarTreeItem == null)
                {
                    tiSetSelected = AbstractTaskTree.IarTreeItems.FirstOrDefault();
                }
                else if (!((IAbstractTreeItem)SelectedIarTreeItem).ChildItems.Any())
                {
                    tiSetSelected = SelectedIarTreeItem;
                }
                else
                {
                    tiSetSelected = ((IAbstractTreeItem)SelectedIarTreeItem).ChildItems.First();
                }

                // The command runs with null first and then with the target, so the selection is
                // cleared before the new item is set.
                SetSelectedItemCommand.Execute(null);

                SetSelectedItemCommand.Execute(tiSetSelected);
            }
        }
        /// <summary>
        /// Only recipe and tool tree items are copied. Any other item type leaves _copiedItem
        /// holding whatever was copied before. The value kept is the result of CopyItem on the
        /// selected domain object.
        /// </summary>
        public void Copy()
        {
            if (CurrentTreeItem is IIarTreeItemType)
            {
                _copiedItem = ((IIarTreeItemType)CurrentTreeItem).ImageAcquisitionRecipe;
                _copiedItem = (_copiedItem as IDomainObject).CopyItem();
            }

            if (CurrentTreeItem is IImageProcessingToolTreeItemType)
            {
                _copiedItem = ((IImageProcessingToolTreeItemType)CurrentTreeItem).ImageProcessingTool;
                _copiedItem = (_copiedItem as IDomainObject).CopyItem();
            }
        }

        /// <summary>
        /// Does nothing when IsNotMonitor returns false. A recipe on the clipboard adds a new
        /// recipe, subject to the MaxOccurs limit, and a tool on the clipboard is handed to AddIpt.
        /// </summary>
        public void Paste()
        {
            if (IsNotMonitor())
            {
                if (_copiedItem is IImageAcquisitionRecipeType)
                {
                    // Hardware information comes from the selected slave when one is set, and
                    // otherwise from the user device itself.
                    IHardwareInfoBase hardware = null;

                    if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserSlaveDevice == null)
                    {
                        hardware = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.HardwareInformation;
                    }
                    else
                    {
                        hardware = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserSlaveDevice.HardwareInformation;
                    }


                    // The new recipe is added only while the tree holds fewer recipes than
                    // MaxOccurs. For example, with MaxOccurs 4, a tree of 3 recipes gets a fourth
                    // one, while a tree of 4 shows the MaxOccurs warning popup instead.
                    if (this.Task.Att.AbstractTaskTree.IarTreeItems.Count
                        < this.Task.Att.ImageAcquisitionSettings.ImageAcquisitionRecipes.MaxOccurs)
                    {
                        Task.AddImageAcquisitionRecipe(AcquisitionSensor, hardware);
                        // The recipe just added is the last tree item, so it is selected, and the
                        // grid-view availability is re-evaluated.
                        SetSelectedItemCommand.Execute(Task.Att.AbstractTaskTree.IarTreeItems.Last());
                        RaisePropertyChanged("IsAllowGridView");

                        // A fresh image and results are requested only when no slave is selected.
                        // Working on a slave skips the acquisition.
                        if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserSlaveDevice == null)
                        {
                            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.AcquireImageAndResults(CurrentIar, true);    
                        }

                        // After the paste, _copiedItem is replaced by CopyItem's result, and the
                        // next Paste works from that.
                        _copiedItem = (_copiedItem as IDomainObject).CopyItem();
                    }
                    else
                    {
                        ShowPopupMessage(new PopupManagerClientPopupEventArgs
                                             {
                                                 InformationId = "PopupMessage.MaxOccurs",
                                                 InformationLevel = Common.Enums.PopupInformationLevels.Warning
                                             });
                    }
                }
                // Checked separately from the recipe branch, so only the runtime type of
                // _copiedItem decides which branch runs.
                if (_copiedItem is IImageProcessingToolType)
                {
                    AddIpt(_copiedItem as IImageProcessingToolType);
                    // AddIpt receives the current object, and _copiedItem is then replaced by
                    // CopyItem's result for the next paste.
                    _copiedItem = (_copiedItem as IDomainObject).CopyItem();
                }
            }
        }

        #region Events

        /// <summary>
        /// These backing delegates for the three events below stay null while no handler is
        /// attached, which is why raisers such as the slave-change handler test them for null
        /// before invoking.
        /// </summary>
        private IntegerEventHandler _currentIptChanged;
        private Action _currentJobChange;
        private Action<bool> _collapsedVisionControl;

        #region CurrentIptChanged

        /// <summary>
        /// Event to indicate that a new ipt has been created
        /// </summary>
        public event IntegerEventHandler CurrentIptChanged
        {
            add { _currentIptChanged += value; }
            remove { _currentIptChanged -= value; }
        }
        #endregion //CurrentIptChanged

        #region CurrentJobChange
        /// <summary>
        /// Event to indicate that the current job has changed
        /// </summary>
        public event Action CurrentJobChange
        {
            add { _currentJobChange += value; }
            remove { _currentJobChange -= value; }
        }
        #endregion //CurrentJobChange

        #region CollapsedVisionControl

        /// <summary>
        /// Event to indicate whether the vision control is collapsed
        /// </summary>
        public event Action<bool> CollapsedVisionControl
        {
            add { _collapsedVisionControl += value; }
            remove { _collapsedVisionControl -= value; }
        }

        #endregion CollapsedVisionControl
        #endregion //Events

        #region Methods
        /// <summary>
        /// Subscribes to the job configuration and synchronization events.
        /// </summary>
        /// <param name="job"></param>
        public void SubscribeToEvents(IJobBase job)
        {
            // The general subscriptions come first. The job model handler at the end runs only
            // before the first initialization, when _isInitializedFirstTime is still false.
            SubscribeToGeneralEvents();

            // Unlike the other handlers in this method, this one is wrapped by
            // SharpObservation.WeakDelegate.MakeWeak before it is attached.
            JobConfigurationStepsManager.Current.SelectedStepChanged += SharpObservation.WeakDelegate.MakeWeak<JobConfigurationStepsManager.IntEventHandler>(new JobConfigurationStepsManager.IntEventHandler(OnSelectedStepChanged));

            JobConfigurationStepsManager.Current.SelectedStepSubitemChanged += OnJcsmSelectedStepSubitemChanged;

            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.DPMAutolearnCompleted += SynchronizationManager_DPMAutolearnCompleted;

            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.CodeAutolearnEnds += OnCodeAutolearnEndEvent;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.CodeAutolearnErrorEvent += onCodeAutolearnErrorEvent;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.CodeAutolearnStopEvent += OnCodeAutolearnStopEvent;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDeviceOrUserSlaveDeviceConfigurationSessionModeChanged += this.OnUserDeviceConfigurationSessionModeChanged;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ClusterTopologyRefreshed += this.OnClusterTopologyRefreshed;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserSlaveDeviceChanged += this.SynchronizationManagerOnUserSlaveDeviceChanged;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.CurrentJobListItemChanged += this.SynchronizationManagerOnCurrentJobListItemChanged;
            DpmCodeAutolearnDialogViewModel.Current.ChangedRecordMode += this.CurrentOnChangedRecordMode;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.TerminalStreamAvailable += OnTerminalStreamAvailable;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.FocusAutolearnEnds += this.OnFocusAutolearnEnds;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.PhotometryAutolearnEnds += this.OnPhotometryAutolearnEnds;

            // On later subscriptions the current job model is not reapplied, so state built during
            // the first initialization is kept.
            if (!_isInitializedFirstTime)
            {
                OnCurrentUserJobModelChanged(job as IJobType);
            } 
        }

        /// <summary>
        /// Mirrors the synchronization manager's current job list item into this view model's
        /// CurrentJobListItem.
        /// </summary>
        private void SynchronizationManagerOnCurrentJobListItemChanged(IJobListItem jobListItem)
        {
            CurrentJobListItem = jobListItem;
        }

        /// <summary>
        /// Method that handles the user slave changed event.
        /// </summary>
        /// <param name="ivsSlave"></param>
        private void SynchronizationManagerOnUserSlaveDeviceChanged(IIVSSlave ivsSlave)
        {
            // Recomputes the playing state from the user device's last mode. When a slave is
            // selected, ManageIsPlayingProperty ignores this value and reads the slave's own mode.
            var device = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice;
            
            if (device != null)
            {
                this.ManageIsPlayingProperty(device.LastDeviceConfigurationMode);
            }
            else
            {
                this.ManageIsPlayingProperty(null);
            }

            IJobListItem deviceCurrentlyLoadedJobListItem = null;

            // With a slave selected, its job comes from the matching entry in the master's
            // ClusterSlaves, matched by ClusterReadingPointNetAddress, and is null when no entry
            // matches. Without a slave, the user device's job is used. With neither, the job is
            // null.
            if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserSlaveDevice != null)
            {
                var slave = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.AsMaster.ClusterSlaves
                    .FirstOrDefault(s => s.Theorical.ClusterIdentifier.ClusterReadingPointNetAddress
                                         == WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserSlaveDevice.Theorical.ClusterIdentifier
                                             .ClusterReadingPointNetAddress);

                deviceCurrentlyLoadedJobListItem = slave != null ? slave.CurrentJobListItem : null;
            }
            else if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice != null)
            {
                deviceCurrentlyLoadedJobListItem =  WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.CurrentJobListItem;
            }

            CurrentJobListItem = deviceCurrentlyLoadedJobListItem;

            RaisePropertyChanged(() => this.SelectedClusterDevice);
            RaisePropertyChanged(() => this.IsSlaveSelected);
            

            // Both the collapse notification and the ClusterRole update run only when a handler is
            // attached. They are queued on the UI dispatcher, and nothing is queued when
            // Application.Current is null.
            if (_collapsedVisionControl != null)
            {        
                Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Passes true when a slave was given, so handlers can collapse the vision
                        // control while a slave is selected.
                        _collapsedVisionControl(ivsSlave != null);

                        if (device != null)
                        {
                            // ClusterRole becomes "Slave" followed by the slave's reading point
                            // address when a slave is given. Otherwise it becomes "Master" or
                            // "Standalone", depending on the user device.
                            this.ClusterRole = ivsSlave != null ?
                                              string.Format("{0} {1}", EnumDeviceRole.Slave, ivsSlave.Theorical.ClusterIdentifier.ClusterReadingPointNetAddress) :
                                              device.IsMaster ?
                                              EnumDeviceRole.Master.ToString() : EnumDeviceRole.Standalone.ToString();
                        }
                    }));
            }
        }

        /// <summary>
        /// Updates the config mode of the user slave device / user device when cm changes
        /// </summary>
        /// <param name="obj"></param>
        private void OnUserDeviceConfigurationSessionModeChanged(ConfigurationModes? obj)
        {
            // Forwards the mode reported for the user device or the user slave to the common
            // playing-state logic.
            this.ManageIsPlayingProperty(obj);
        }

        /// <summary>
        /// Method that manages the IsPlaying property.
        /// </summary>
        /// <param name="mainDeviceActualCm"></param>
        private void ManageIsPlayingProperty(ConfigurationModes? mainDeviceActualCm)
        {
            // When a slave is selected, its last configuration mode replaces the mode passed in,
            // so the argument only matters when no slave is selected.
            ConfigurationModes? configurationMode;

            var slaveDevice =
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserSlaveDevice;

            if (slaveDevice != null)
            {
                _isPlaying = false;
                configurationMode = slaveDevice.LastDeviceConfigurationMode;
            }
            else
            {
                configurationMode = mainDeviceActualCm;
            }

            if (configurationMode != null)
            {
                // The offline modes (offline, continuous offline, continuous live offline) count
                // as not playing; any other known mode counts as playing, and a null mode counts
                // as not playing.
                if (configurationMode == ConfigurationModes.Offline
                    || configurationMode == ConfigurationModes.ContinuousOffline
                    || configurationMode ==ConfigurationModes.ContinuousLiveOffline)
                {
                    _isPlaying = false;
                }
                else
                {
                    _isPlaying = true;
                }
            }
            else
            {
                _isPlaying = false;
            }

            // IsPlaying is raised before CanChangeJob and the session mode are updated.
            RaisePropertyChanged(()=>IsPlaying);

            // For a known mode, CanChangeJob is the opposite of IsPlaying, being true exactly for
            // the three offline modes. For a null mode both are false, so neither playing nor job
            // changes are allowed.
            CanChangeJob = ((configurationMode == ConfigurationModes.Offline || configurationMode == ConfigurationModes.ContinuousOffline || configurationMode == ConfigurationModes.ContinuousLiveOffline) ? true : false);

            // A null mode falls back to Offline for the adjustability converter, but
            // CurrenSessionMode keeps the null.
            Common.Helpers.Converters.AdjustabilityConverter.Current.CurrentConfigurationMode = configurationMode ?? ConfigurationModes.Offline;
            CurrenSessionMode = configurationMode;
        }

        /// <summary>
        /// Both arguments are ignored. The item to select is chosen like after a tool deletion,
        /// except that the last child of the selected recipe is taken instead of the first.
        /// </summary>
        private void SynchronizationManager_DPMAutolearnCompleted(bool obj, IJobBase job)
        {
            IAbstractTreeItem itemToSelect;

            if (SelectedIarTreeItem == null)
            {
                itemToSelect = AbstractTaskTree.IarTreeItems.FirstOrDefault();
            }
            else if (!((IAbstractTreeItem)SelectedIarTreeItem).ChildItems.Any())
            {
                itemToSelect = SelectedIarTreeItem;
            }
            else
            {
                itemToSelect = ((IAbstractTreeItem)SelectedIarTreeItem).ChildItems.Last();
            }

            //workaround for autolearning issue 
            if (SetSelectedItemCommand != null)
            {
                // The item is chosen now, but it is selected later through BeginInvoke on the UI
                // dispatcher, after the current handler has returned.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                  {
                      SetSelectedItemCommand.Execute(itemToSelect);
                  }));
            }
        }

        /// <summary>
        /// Unsubscribes from the job configuration and synchronization events.
        /// </summary>
        public void UnsubscribeFromEvents()
        {
            // Undoes SubscribeToEvents, starting with the general events. A handler added there
            // without a matching removal here would keep receiving manager events after this call.
            UnsubscribeFromGeneralEvents();

            JobConfigurationStepsManager.Current.SelectedStepSubitemChanged -= OnJcsmSelectedStepSubitemChanged;
            JobConfigurationStepsManager.Current.SelectedStepChanged -= OnSelectedStepChanged;

            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.CodeAutolearnEnds -= OnCodeAutolearnEndEvent;

            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.CodeAutolearnErrorEvent -= onCodeAutolearnErrorEvent; 

            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.DPMAutolearnCompleted -= SynchronizationManager_DPMAutolearnCompleted;

            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDeviceOrUserSlaveDeviceConfigurationSessionModeChanged -= this.OnUserDeviceConfigurationSessionModeChanged;

            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ClusterTopologyRefreshed -= this.OnClusterTopologyRefreshed;

            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.CodeAutolearnStopEvent -= OnCodeAutolearnStopEvent;

            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserSlaveDeviceChanged -= this.SynchronizationManagerOnUserSlaveDeviceChanged;

            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.CurrentJobListItemChanged -= this.SynchronizationManagerOnCurrentJobListItemChanged;

            DpmCodeAutolearnDialogViewModel.Current.ChangedRecordMode -= this.CurrentOnChangedRecordMode;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.TerminalStreamAvailable -= OnTerminalStreamAvailable;

            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.FocusAutolearnEnds -= this.OnFocusAutolearnEnds;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.PhotometryAutolearnEnds -= this.OnPhotometryAutolearnEnds;
            
        }

        /// <summary>
        /// method for dealing with device reconnection
        /// </summary>
        protected override void OnDeviceReconnected()
        {
            // The reconnect flag is set before the role is recomputed.
            _justReconnected = true;

            // The user device is used without a null check, so it must exist when a reconnection
            // is reported.
            var device = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice;
            
            // Produces "Slave" plus the device's own reading point address for a slave, "Master"
            // for a master, and "Standalone" otherwise.
            this.ClusterRole = device.IsSlave ? string.Format("{0} {1}", EnumDeviceRole.Slave, WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.AsSlave.Theorical.ClusterIdentifier.ClusterReadingPointNetAddress) : device.IsMaster ? EnumDeviceRole.Master.ToString() : EnumDeviceRole.Standalone.ToString();
        }

        /// <summary>
        /// Manages the image and tool results.
        /// </summary>
        /// <param name="imageAndToolResults">The image and tool results.</param>
        protected override void ManageImageAndToolResults(IImageAndToolResult imageAndToolResults)
        {
            // Without a task there are no tools to update, so the results are dropped silently.
            // Null results are logged as an error instead.
            if (this.Task == null)
            {
                return;
            }

            if (imageAndToolResults == null)
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, "Null imageAndToolResults unexpected!");
                return;
            }

            // Each tool of the current recipe keeps a fixed list of result slots. A tool with no
            // slots gets 50 empty ItemContainer slots before they are filled.
            foreach (var ipt in Task.Att.CurrentIarTools)
            {
                if (imageAndToolResults.Results != null && imageAndToolResults.Results.ToolResults != null)
                {
                    if (!ipt.CurrentResults.Any())
                    {
                        for(int j = 0; j < 50; j++)
                        {
                            ipt.CurrentResults.Add(new Common.Helpers.ItemContainer());
                        }
                    }

                    var count = 0;
                    // Matching results, those whose ParamRefKey2 equals the tool's ParamId, fill
                    // the slots in order. For example, 3 matches fill slots 0 to 2, and slots 3 to
                    // 49 are set to null. Matches beyond the last slot are counted but not stored.
                    foreach (var v in imageAndToolResults.Results.ToolResults.Where(s => s.ParamRefKey2 == ipt.ParamId))
                    {
                        if (ipt.CurrentResults.Count() > count && ipt.CurrentResults[count] is ItemContainer)
                            (ipt.CurrentResults[count] as ItemContainer).Item = v;
                        count++;
                    }
                    // Clearing the leftover slots removes results from the previous frame that
                    // this result set no longer reports.
                    while (count < ipt.CurrentResults.Count)
                        (ipt.CurrentResults[count++] as ItemContainer).Item = null;
                }
            }

            if (imageAndToolResults.Results != null && imageAndToolResults.Results != null && imageAndToolResults.Results.ToolResults != null)
            {
                foreach (var toolResult in imageAndToolResults.Results.ToolResults)
                {
                    // A result gets an image only when its ImageId is non-negative and
                    // ImagesResult has an entry at index ParamRefKey. For example, with 2 images,
                    // ParamRefKey 1 takes the second image and ParamRefKey 2 is skipped.
                    if (imageAndToolResults.ImagesResult != null && toolResult.ImageId >= 0
                        && imageAndToolResults.ImagesResult.Count >= (toolResult.ParamRefKey + 1))
                    {
                        toolResult.Image = imageAndToolResults.ImagesResult[toolResult.ParamRefKey];
                    }
                }
            }

            // With no image attached, this is a results-only update. It refreshes the selected
            // film strip entry, but only when that entry belongs to the same recipe (IarId).
            if (imageAndToolResults.Image == null && imageAndToolResults.Results != null)
            {
                var selectedImageAndResult = FilmStripSelectedItem;

                if (selectedImageAndResult != null)
                {
                    var resultList = imageAndToolResults.Results.ToolResults;

                    // The tool results are copied into an ObservableCollection, which
                    // ToolResultHelper.GetVisualResults takes as input. A null result list yields
                    // an empty collection.
                    var tmpTr = new ObservableCollection<IToolResultType>();

                    if (resultList != null)
                    {
                        foreach (var toolResultType in resultList)
                        {
                            tmpTr.Add(toolResultType);
                        }
                    }

                    if (selectedImageAndResult.IarId == imageAndToolResults.IarId)
                    { 
                        // Old overlays are cleared before the new visual results are drawn. The
                        // selected entry then takes over the results, images, PPI and processing
                        // time.
                        ClearToolResults();
                        VisualiseToolResult(ToolResultHelper.GetVisualResults(tmpTr, true));

                        selectedImageAndResult.Results = imageAndToolResults.Results;
                        selectedImageAndResult.ImagesResult = imageAndToolResults.ImagesResult;
                        selectedImageAndResult.Ppi = imageAndToolResults.Ppi;

                        selectedImageAndResult.ProcessingTime = imageAndToolResults.ProcessingTime;
                    }
                }
            }

            // A result set that carries an image becomes a new film strip entry through
            // AddNewImageCommand, when that command is available.
            if (imageAndToolResults.Image != null && AddNewImageCommand != null)
            {
                AddNewImageCommand.Execute(imageAndToolResults);
            }

            // Every non-null result set reaches AddIarResult once a task exists, whichever
            // branches above were taken.
            AddIarResult(imageAndToolResults);
        }
        #endregion //Methods

        #region Autolearning

        /// <summary>
        /// Refreshes PlayCommand's CanExecute when it is a RelayCommand. It then requires a
        /// selected film strip entry that holds an image; without one it shows the translated
        /// message box and nothing else happens.
        /// </summary>
        private void ExecuteCodeAutolearnInit()
        {
            var relayCommand = this.PlayCommand as RelayCommand;
            if (relayCommand != null) 
                relayCommand.RaiseCanExecuteChanged();


            if (FilmStripSelectedItem != null && FilmStripSelectedItem.Image != null)
            {
                if (VisionControlAddAutolearnToolCommand != null)
                {
                    // The autolearning area is read from the task before the vision control is
                    // given the start command, which receives an ROI, and the stop command, in
                    // that order.
                    this.AutolearningArea = this.Task.GetAtolearningArea();

                    this.VisionControlAddAutolearnToolCommand.Execute(
                        new List<ICommand>() 
                        {
                            new RelayCommand<IRoiType>(CodeAutolearnStartExecuted), 
                            new RelayCommand(AutolearnStopDelegate)   
                        });
                }

                // The helper tools presenter is made visible even when the vision control has not
                // supplied its add-autolearn-tool command.
                this.VisionControlHelperToolsPresenterVisibility = Visibility.Visible;
            }
            else
            {
                WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.To start Code Autolearn procedure you have to acquire at least an image","Text", ""));
            }
        }
        #endregion
    }
}
