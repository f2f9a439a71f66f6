/*
 * Keeps the job configuration view model in step with changes of the selected cluster device, the
 * current user job and the selected image acquisition recipe. When a job arrives,
 * CurrentUserJobModelChangedExecute rebinds the first task's events and reloads the tree and
 * acquisition settings from that task. It then restores the current tree item and the selected
 * recipe, reapplies autolearn values and refreshes the results. OnCurrentIarTreeItemChanged
 * rebuilds the vision tool list from the selected recipe's child items. The flags
 * _justReconnected, _isChangingCurrentIar and the autolearn flags are shared between these steps
 * and decide which branch each one takes.
 */
namespace UIController.ViewModels.JobConfigurationMode
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media.Imaging;
    using System.Xml;
    using ApplicationDiagnostics;
    using BaseInterfaces;
    using BaseInterfaces.Enums;
    using Common.Enums;
    using Common.Interfaces.Controls;
    using Common.Interfaces.Device;
    using Common.Interfaces.DomainObjects;
    using UIController.Base;
    using UIController.Commands.Menu.File;
    using UIController.Helpers;
    using UIController.ViewModels.CodeAutolearn;
    using UIController.ViewModels.Popups.UiSettingsViewModel;

    public partial class JobConfigurationModeViewModel
    {
        #region properties

        /// <summary>
        /// Builds two channel sets from the UDP client, TCP client, TCP server, serial and FTP
        /// client channels, joined with Union so that equal entries appear once. The second set
        /// also has the IdNet channels, but only when that collection is not null. A master IIVS
        /// device gets the IdNet set as pass-through input and the plain set for data format; every
        /// other selection, including null, gets them the other way round.
        /// </summary>
        private void FromPassThroughInputChannels()
        {
            var allChannels = Task.Channels.UdpClientChannels.Cast<ISubordinateChild>().Union(Task.Channels.TcpClientChannels).Union(Task.Channels.TcpServerChannels).Union(Task.Channels.SerialChannels).Union(Task.Channels.FtpClientChannels);
            var allRetChannels = allChannels;
            if (Task.Channels.IdNetChannels != null)
            {
                allRetChannels = allChannels.Union(Task.Channels.IdNetChannels);
            }
            // The "as" followed by "is" is only a type test, so a null or non-IIVS selection goes
            // to the else branch.
            if ((_selectedClusterDevice as IIVSDevice) is IIVSDevice && (_selectedClusterDevice as IIVSDevice).IsMaster)
            {
                Task.Channels.InputChannelsPassthroughSet = allRetChannels;
                Task.Channels.DataformatChannelsSet = allChannels;
            }
            else
            {
                Task.Channels.InputChannelsPassthroughSet = allChannels;
                Task.Channels.DataformatChannelsSet = allRetChannels;
            }

        }

        /// <summary>
        /// Selecting a device disables the device tree while the change is applied and enables it
        /// again on the normal paths. Upper tabs 1 and 2 are hidden for a slave and shown for
        /// anything else.
        /// </summary>
        public object SelectedClusterDevice
        {
            get { return _selectedClusterDevice; }

            set
            {
                // While the cluster configuration is refreshing, assigning the same non-null
                // device returns at once and leaves IsDeviceTreeEnabled as it was.
                if (_isRefreshingClusterConfiguration && value != null && _selectedClusterDevice == value)
                    return;
                IsDeviceTreeEnabled = false;
                // Outside a refresh, assigning the current value only switches the tree off and on
                // again and skips the command and the tab updates.
                if (_selectedClusterDevice == value)
                {
                    IsDeviceTreeEnabled = true;
                    return;
                }
                _selectedClusterDevice = value;
                _upperTabVisibility[1] = !(_selectedClusterDevice is IIVSSlave);
                _upperTabVisibility[2] = !(_selectedClusterDevice is IIVSSlave);
                ClearToolResults();
                ManageUpperTabVisibility();
                try
                {
                    // When the command refuses a slave, the master is selected instead. The tab
                    // flags already set above for the slave stay as they are here.
                    SetSelectedDeviceCommand.Execute(_selectedClusterDevice);
                }
                catch (SetSelectedClusterDeviceCommandCannotSelectSlaveException)
                {
                    SelectMaster();
                }
                IsDeviceTreeEnabled = true;
                RaisePropertyChanged("IsUpperTabsVisible");
            }
        }

        /// <summary>
        /// True only when the stored device implements IIVSSlave; a null selection gives false.
        /// </summary>
        public bool IsSlaveSelected
        {
            get
            {
                return _selectedClusterDevice is IIVSSlave;
            }
        }

        /// <summary>
        /// Raises the change notification on every set, even when the value does not change.
        /// </summary>
        public bool IsDeviceTreeEnabled
        {
            get
            {
                return _isDeviceTreeEnabled;
            }

            set
            {
                _isDeviceTreeEnabled = value;
                RaisePropertyChanged("IsDeviceTreeEnabled");
            }
        }
        #endregion
        /// <summary>
        /// Drops the cached bitmap sources of the current recipe, picked by its ParamId, when a
        /// region of interest changes.
        /// </summary>
        private void OnRoiChanged(object sender, EventArgs e)
        {
            ClearBitmapSourcesCommand.Execute(CurrentIar.ParamId);
        }

        #region callbacks
        /// <summary>
        /// Ignores failed loads. A successful image is queued on the application dispatcher, so it
        /// is wrapped and added to the UI later, and CurrentIar is read when the queued action
        /// runs, not when the callback fires.
        /// </summary>
        private void OnLoadImageCompleted(BitmapSource img, string path, bool result)
        {
            if (!result)
                return;
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                var imageAndToolResult = CreateImageAndToolResults(CurrentIar.ParamId, null, null, img, false, null, null, null, path);
                if (AddNewImageCommand != null)
                {
                    AddNewImageCommand.Execute(imageAndToolResult);
                }
            }), new object[] { });
        }
        #endregion
        /// <summary>
        /// Undoes a failed device selection by going back to the master. Bottom tabs 1 and 2 are
        /// reset to None and upper tabs 1 and 2 are shown again, the reverse of what the setter
        /// does for a slave. The upper tabs and the tool results are then reset.
        /// </summary>
        private void OnSelectedClusterDeviceFailed()
        {
            SelectMaster();
            SelectedBottomTab[1] = ConfigurationBottomTabs.None;
            SelectedBottomTab[2] = ConfigurationBottomTabs.None;
            OnSelectedBottomTabChanged();
            RaisePropertyChanged("SelectedBottomTab");
            _upperTabVisibility[1] = true;
            _upperTabVisibility[2] = true;
            ManageUpperTabVisibility();
            UpperTabsUiReset();
            ClearToolResults();
            RaisePropertyChanged("IsUpperTabsVisible");
        }

        /// <summary>
        /// Applies a newly loaded user job. The order matters: the tree and settings come from the
        /// first task before the tree item and the recipe are restored, and the restored recipe is
        /// used for the image size check and the autolearn selection.
        /// </summary>
        protected sealed override void CurrentUserJobModelChangedExecute(IJobBase job, IImageAcquisitionRecipeBase defaultRecipe = null)
        {
            #region debug
            // The flag is set before the null check, so it is set even when no job is passed.
            _isInitializedFirstTime = true;
            var selectedXPath = string.Empty;
            // Only right after a reconnect is the XPath of the selected node kept, so
            // InitCurrentTreeItem can find the same node in the new job document.
            if (_justReconnected && CurrentTreeItem is IXPath)
            {
                selectedXPath = (CurrentTreeItem as IXPath).XPath;
            }
            #endregion
            if (job == null)
                return;
            CurrentJob = job as IJobType;
            // Passing false keeps the output canvas command from running during a job change.
            ManageLedsVisibility(IsLedVisible, false);
            if (_currentJobChange != null)
            {
                _currentJobChange();
            }
            WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Information, "CurrentUserJobModelChangedExecute..started.", new object[] { });
            InitializeFromJobManagerCurrentJob();

            if (CurrentJob != null)
            {
                // Each handler is removed before it is added, so loading the same task again never
                // attaches a handler twice. Only the first task is hooked.
                CurrentJob.Tasks[0].PropertyChanged -= onJobTaskPropertyChanged;
                CurrentJob.Tasks[0].PropertyChanged += onJobTaskPropertyChanged;
                CurrentJob.Tasks[0].ParamChangedEvent -= OnParamChangedEvent;
                CurrentJob.Tasks[0].ParamChangedEvent += OnParamChangedEvent;
                CurrentJob.Tasks[0].ObjectChangedEvent -= OnObjectChangedEvent;
                CurrentJob.Tasks[0].ObjectChangedEvent += OnObjectChangedEvent;
                AbstractTaskTree = Task.Att.AbstractTaskTree;
                ImageAcquisitionSettings = Task.Att.ImageAcquisitionSettings;
                RaisePropertyChanged("Task");
                InitCurrentTreeItem(defaultRecipe, selectedXPath);
            }
            // Runs even when the job is not an IJobType and CurrentJob is null.
            InitSelectedIar(defaultRecipe);
            IsOnline = true;
            if (CurrentIar != null)
            {
                // The image is only dropped when it differs from the first cropping region by more
                // than one pixel. A ROI width of 1280 against an image width of 1278 gives 2, so
                // all bitmaps are cleared (-1) and a new image is acquired; 1279 gives 1 and the
                // image is kept.
                if (FilmStripSelectedItem != null && ClearBitmapSourcesCommand != null)
                {
                    if (FilmStripSelectedItem.Image != null)
                        if (Math.Abs(CroppingRegions[0].CroppingRegionRoi.Size.Width - FilmStripSelectedItem.Image.Width)>1 || Math.Abs(CroppingRegions[0].CroppingRegionRoi.Size.Height - FilmStripSelectedItem.Image.Height) >1 )
                        {
                            // after live we may receive images with different size.
                            ClearBitmapSourcesCommand.Execute(-1);
                            this.acquireImageCommandExecute();
                        }
                }
            }

            // Overwrites each recipe's ImageDencity and FieldOfView with the autolearn values
            // stored under its ParamId. Recipes without an entry keep their values.
            foreach (var iar in Task.Att.ImageAcquisitionSettings.ImageAcquisitionRecipes)
            {
                if (IarFocusAutolearnDencityValues.ContainsKey(iar.ParamId))
                {
                    iar.ImageDencity = IarFocusAutolearnDencityValues[iar.ParamId];
                }
                if (IarFocusAutolearnFovValues.ContainsKey(iar.ParamId))
                {
                    iar.FieldOfView = IarFocusAutolearnFovValues[iar.ParamId];
                }
            }

            // While any autolearn phase is active, selection moves to the first recipe item when
            // nothing is selected, which gives null if there are none. A selected item without
            // children is selected itself, and one with children is replaced by its first child.
            // Only IsEndAutolearnInProgress on the dialog is cleared afterwards; the other flags
            // stay set.
            if (_isAutolearnInProgress == true || _isEndAutolearProgress == true ||
                DpmCodeAutolearnDialogViewModel.Current.IsEndAutolearnInProgress == true || DpmCodeAutolearnDialogViewModel.Current.IsAutolearnInProgress == true)
            {
                IAbstractTreeItem itemToSelect;
                if (SelectedIarTreeItem == null)
                    itemToSelect = AbstractTaskTree.IarTreeItems.FirstOrDefault();

                else if (!SelectedIarTreeItem.ChildItems.Any())
                    itemToSelect = SelectedIarTreeItem;

                else
                    itemToSelect = SelectedIarTreeItem.ChildItems.First();

                if (SetSelectedItemCommand != null)
                {
                    SetSelectedItemCommand.Execute(itemToSelect);
                }

                DpmCodeAutolearnDialogViewModel.Current.IsEndAutolearnInProgress = false;
            }

            ReUpdateVisionControlResults();
            WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Information, "CurrentUserJobModelChangedExecute..finished.", new object[] { });
            // Visibility of the hardcoded collections is set on the first task for the current
            // user type before the view model applies its own.
            CurrentJob.Tasks.First().SetHardcodedCollectionsVisibility(CurrentUserType);

            ApplyHardcodedVisibility(CurrentUserType);


        }
        /// <summary>
        /// When the job has a profile other than InstallerBasic and an InstallerBasic user changes
        /// a parameter, the job's profile is set to InstallerBasic. A job with no profile is left
        /// alone.
        /// </summary>
        private void OnParamChangedEvent(String parameterName, IParamTool<string, Object> parameterSerializationBaseParentObject)
        {
            if (CurrentJob.UserProfile != null && (int)CurrentJob.UserProfile != (int)UserClassTypesEnum.InstallerBasic)
            {
                if (CurrentUserType == UserClassTypesEnum.InstallerBasic)
                    CurrentJob.UserProfile = (int)UserClassTypesEnum.InstallerBasic;
            }
        }
        /// <summary>
        /// Same profile rule as OnParamChangedEvent, applied when an object changes. The
        /// acquisition and result flags are not read here.
        /// </summary>
        protected void OnObjectChangedEvent(bool needAcquireImage, bool needGetResult)
        {
            if (CurrentJob.UserProfile != null && (int)CurrentJob.UserProfile != (int)UserClassTypesEnum.InstallerBasic)
            {
                if (CurrentUserType == UserClassTypesEnum.InstallerBasic)
                    CurrentJob.UserProfile = (int)UserClassTypesEnum.InstallerBasic;
            }
        }
        /// <summary>
        /// Sends the tool results of the selected film strip item to the vision control as visual
        /// results. Nothing is sent when there is no selection or it has no results.
        /// </summary>
        private void ReUpdateVisionControlResults()
        {
            if (FilmStripSelectedItem != null && FilmStripSelectedItem.Results != null)
            {
                VisionControlTryToUpdateToolResultViewCommand.Execute(FilmStripSelectedItem.Results.ToolResults.ToObservableCollection().GetVisualResults(true));

            }
        }

        /// <summary>
        /// Picks the current tree item in one of three ways, in order: restore after a reconnect,
        /// use the default recipe, or fall back to the selected recipe.
        /// </summary>
        private void InitCurrentTreeItem(IImageAcquisitionRecipeBase defaultRecipe, string selectedXPath)
        {
            if (_justReconnected)
            {
                _justReconnected = false;
                // The flag is cleared here, so the restore happens once. The XPath is resolved in
                // the owner document of the job's XML element, and an empty path leaves no item
                // selected.
                CurrentTreeItem = string.IsNullOrEmpty(selectedXPath) ? null : ((CurrentJob as XmlElement).OwnerDocument.SelectSingleNode(selectedXPath));
            }
            else if (defaultRecipe != null)
            {
                // The recipe is matched by reference. Its first image processing tool is
                // preferred, or the recipe item itself when it has no tools. With no match,
                // CurrentTreeItem is left unchanged.
                var defaultIarTreeItem = ((CurrentJob.Task.AttBase as IAttType).AbstractTaskTree.IarTreeItems.FirstOrDefault(s => s.ImageAcquisitionRecipe == defaultRecipe));
                if (defaultIarTreeItem != null)
                    CurrentTreeItem = defaultIarTreeItem.ImageProcessingToolTreeItems.Any() ? (object)defaultIarTreeItem.ImageProcessingToolTreeItems.First() : defaultIarTreeItem;
            }
            else if (CurrentTreeItem == null || CurrentTreeItem is IAbstractTaskTreeType && (CurrentJob.Tasks)[0].Att.AbstractTaskTree.ImageProcessingTools != null || CurrentTreeItem is IOperatingModeType)
            {
                // Because && binds tighter than ||, this branch runs when there is no item, when
                // the item is a task tree whose ImageProcessingTools is not null, or when the item
                // is an operating mode. It picks the recipe item with the same ParamId as
                // SelectedIarTreeItem, or else the first recipe item.
                var searchItem = Task.Att.AbstractTaskTree.IarTreeItems.Any(s => s.ImageAcquisitionRecipe.ParamId == SelectedIarTreeItem.ImageAcquisitionRecipe.ParamId) ? Task.Att.AbstractTaskTree.IarTreeItems.First(s => s.ImageAcquisitionRecipe.ParamId == SelectedIarTreeItem.ImageAcquisitionRecipe.ParamId)
                                                                                                                                                                         : Task.Att.AbstractTaskTree.IarTreeItems.First();
                CurrentTreeItem = searchItem;
                // Past step 4, the sub-item handler is run again so that the step view follows the
                // new item.
                if (SelectedStepNumber > 4)
                    OnJcsmSelectedStepSubitemChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// A default recipe is matched by reference and gives null when no item has it. Without
        /// one, the selected item is replaced by the item of the current tree with the same
        /// ParamId. If there is no selection or no match, the first item is used, and First throws
        /// when the tree has no recipe items.
        /// </summary>
        private void InitSelectedIar(IImageAcquisitionRecipeBase defaultRecipe)
        {
            if (defaultRecipe != null)
                SelectedIarTreeItem = (CurrentJob.Task.AttBase as IAttType).AbstractTaskTree.IarTreeItems.FirstOrDefault(s => s.ImageAcquisitionRecipe == defaultRecipe);
            else if (SelectedIarTreeItem != null && Task.Att.AbstractTaskTree.IarTreeItems.Any(s => s.ImageAcquisitionRecipe.ParamId == SelectedIarTreeItem.ImageAcquisitionRecipe.ParamId))
            {
                SelectedIarTreeItem = Task.Att.AbstractTaskTree.IarTreeItems.First(s => s.ImageAcquisitionRecipe.ParamId == SelectedIarTreeItem.ImageAcquisitionRecipe.ParamId);
            }
            else
            {
                SelectedIarTreeItem = Task.Att.AbstractTaskTree.IarTreeItems.First();
            }
        }

        /// <summary>
        /// Takes the abstract tree and acquisition settings from the first task. The caller runs
        /// this before InitCurrentTreeItem, so while _justReconnected is still set no default item
        /// is picked and the XPath restore is not overridden.
        /// </summary>
        protected override void InitializeFromJobManagerCurrentJob()
        {
            if (CurrentJob == null)
                return;
            AbstractTaskTree = (CurrentJob.Tasks)[0].Att.AbstractTaskTree as IAbstractTaskTreeType;
            ImageAcquisitionSettings = (CurrentJob.Tasks)[0].Att.ImageAcquisitionSettings;
            RaisePropertyChanged("Task");
            RaisePropertyChanged("IsAllowGridView");
            // An item is chosen only when none is set and at least one recipe item exists. The
            // selected recipe item is preferred, then the first one.
            if (CurrentTreeItem == null && !_justReconnected && (CurrentJob.Tasks)[0].Att.AbstractTaskTree.IarTreeItems.Count > 0)
                CurrentTreeItem = (SelectedIarTreeItem ?? (CurrentJob.Tasks)[0].Att.AbstractTaskTree.IarTreeItems.First());
        }
        /// <summary>
        /// Each LED is made Enabled when value is true and Not_visible otherwise. The output canvas
        /// command is then run unless the caller passes false or the command is null.
        /// </summary>
        private void ManageLedsVisibility(bool value, bool isAddNewInputOrChannel = true)
        {
            if (Task.Leds != null)
            {
                foreach (var item in Task.Leds)
                {
                    item.SetVisibilityState(value ? VisibilityState.Enabled : VisibilityState.Not_visible);
                }
            }


            if (isAddNewInputOrChannel && AddNewInputOrChannelOutputCanvasCommand != null)
            {
                AddNewInputOrChannelOutputCanvasCommand.Execute(null);
            }
        }

        private void ManageTabAreaVisibility()
        {
            // Replaces both dictionaries for tab keys 1 to 6. All upper tabs start visible, and
            // every bottom tab starts at None except 4 and 5, which start on Events.
            _upperTabVisibility = new Dictionary<int, bool>() { { 1, true }, { 2, true }, { 3, true }, { 4, true }, { 5, true }, { 6, true } };
            SelectedBottomTab = new Dictionary<int, ConfigurationBottomTabs>() { { 1, ConfigurationBottomTabs.None }, { 2, ConfigurationBottomTabs.None }, { 3, ConfigurationBottomTabs.None }, { 4, ConfigurationBottomTabs.Events }, { 5, ConfigurationBottomTabs.Events }, { 6, ConfigurationBottomTabs.None }
                                                    };
        }
        /// <summary>
        /// Points CurrentIar at the selected recipe and rebuilds the tool list, unless the recipe
        /// asks to keep it for the next autolearn step.
        /// </summary>
        protected override void OnCurrentIarTreeItemChanged()
        {
            // Returning early through the null checks below resets _isChangingCurrentIar to
            // false.
            _isChangingCurrentIar = true;

            WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Information, "Enter.", new object[] { });

            if (SelectedIarTreeItem == null || SelectedIarTreeItem.ImageAcquisitionRecipe.CroppingRegions == null)
            {
                _isChangingCurrentIar = false;
                return;
            }

            CurrentIar = SelectedIarTreeItem.ImageAcquisitionRecipe;

            // With a non-zero orientation the cropping grid is shown, and the control is marked
            // busy only on the image parameters step. An orientation of zero leaves both settings
            // as they were.
            if (CurrentIar.CroppingRegionsOrientation != 0)
            {
                VisionControlCroppingGridVisibility = Visibility.Visible;
                if (SelectedStepName == IMAGE_PARAMETERS_STEP_SUB_ITEM_NAME)
                {
                    IsVisionControlBusy = true;
                }
                else
                {
                    IsVisionControlBusy = false;
                }
            }
            if (CurrentJob.Tasks == null || CurrentJob.Tasks[0] == null || CurrentJob.Tasks[0].Att.AbstractTaskTree == null)
            {
                _isChangingCurrentIar = false;
                return;
            }
            // Stores the selection on the first task's Att after the task and tree have been
            // checked for null.
            CurrentJob.Tasks[0].Att.CurrentIarTreeItem = SelectedIarTreeItem;
            // IsAutolearnNext keeps the current tools for one change and is then cleared, so the
            // next change rebuilds them.
            if (!CurrentIar.IsAutolearnNext)
            {
                ClearVisionTools();
                AddCroopingRegionsAndTools(SelectedIarTreeItem);
                // Reselects the rebuilt tool whose processing tool is the same object as the one
                // in the current tree item.
                if (CurrentTreeItem is IImageProcessingToolTreeItemType && VisionTools.Any())
                {
                    var item = VisionTools.FirstOrDefault(s => s.ImageProcessingTool == (CurrentTreeItem as IImageProcessingToolTreeItemType).ImageProcessingTool);
                    if (item != null)
                    {
                        item.IsSelected = true;
                    }
                }
            }
            else
            {
                CurrentIar.IsAutolearnNext = false;
            }
            _isImageCropped = CurrentIar.OneCroppingRegionIsChecked;
            RaisePropertyChanged("IsImageCropped");
            RaisePropertyChanged("IsCroppingGridVisible");
            // On step 2, with autolearn running and the tools presenter hidden, the autolearn tool
            // is removed and the presenter is shown again.
            if (_isAutolearnInProgress && VisionControlToolsPresenterVisibility != Visibility.Visible && SelectedStepNumber == 2)
            {
                removeAutolearnToolAndStopAutolearn();
                VisionControlToolsPresenterVisibility = Visibility.Visible;
            }
            _isChangingCurrentIar = false;
        }

        /// <summary>
        /// The property handler is removed and the ROI reference dropped before each tool is
        /// disposed. The list is cleared only after all tools are handled.
        /// </summary>
        private void ClearVisionTools()
        {
            foreach (IVisionTool item in VisionTools)
            {
                item.ImageProcessingTool.PropertyChanged -= ImageProcessingTool_PropertyChanged;
                item.CroppingRegionRoi = null;
                item.Dispose();
            }

            VisionTools.Clear();
        }

        /// <summary>
        /// Collects tool types from the non-null child items through addItem. Each one is then
        /// created through the request command, which leaves the new tool in VisionToolInstance. If
        /// the command is null nothing is created, though the types are still collected.
        /// </summary>
        private void AddCroopingRegionsAndTools(IIarTreeItemType selectedIarTreeItem)
        {
            if (selectedIarTreeItem.ChildItems.Count > 0)
            {
                List<IImageProcessingToolType> toolsToAdd = new List<IImageProcessingToolType>();

                foreach (var item in selectedIarTreeItem.ChildItems.Where(item => item != null))
                {
                    addItem(toolsToAdd, item);
                }

                if (VisionControlRequestNewToolCommand == null)
                    return;

                foreach (var toolType in toolsToAdd)
                {
                    VisionControlRequestNewToolCommand.Execute(toolType);
                    // Must be read right after Execute, since the command puts its result in this
                    // property.
                    IVisionTool tmpToolItem = VisionToolInstance;
                    int parentKey = -1;
                    // The parent key starts at -1. The parent is searched only among tools already
                    // added, so it is set only when its tool came earlier in toolsToAdd; otherwise
                    // it is null.
                    GetParentItemParamId(selectedIarTreeItem, toolType.ParamId, ref parentKey);
                    tmpToolItem.Parent = VisionTools.FirstOrDefault(s => s.ImageProcessingTool.ParamId == parentKey);
                    if (CanChangeJob)
                    {
                        tmpToolItem.IsEditable = true;
                    }
                    else
                    {
                        tmpToolItem.IsEditable = false;
                    }
                    // Every tool gets the ROI of the recipe's first cropping region, and none when
                    // the recipe has no regions.
                    var cregion = selectedIarTreeItem.ImageAcquisitionRecipe.CroppingRegions.FirstOrDefault();
                    if (cregion != null)
                    {
                        tmpToolItem.CroppingRegionRoi = (IRoi)cregion.CroppingRegionRoi;
                    }

                    VisionTools.Add(tmpToolItem);
                    tmpToolItem.IsMonitorView = UiSettingsViewModel.Current.IsMonitorSreen;
                }
            }
        }


        /// <summary>
        /// Recomputes the current recipe's cropping region orientation from the acquisition sensor.
        /// </summary>
        private void OnCroppingRegionsChanged()
        {
            CurrentIar.SetCrOrientation(AcquisitionSensor);
        }


    }
}
