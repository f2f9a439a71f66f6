/*
 * Runs the monitor (run-mode) screen for one job on the connected device. The constructor loads
 * the job through CurrentUserJobModelChangedExecute, which hooks the first task's change events,
 * points the tree and recipe settings at the job, and picks the selected recipe and tree item.
 * After construction, SubscribeToEvents hooks the synchronization manager's events and
 * UnsubscribeFromEvents removes them. Those handlers cover incoming statistics, job updates from
 * elsewhere, terminal streams, session closure, device mode changes and job-list changes.
 * ManageImageAndToolResults spreads each incoming image-and-results packet across the tools'
 * result slots, the filmstrip and the recipe tree items. Many handlers marshal to the UI
 * dispatcher, and _lastCurrentItem carries the tree selection across reloads and reconnects.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml;
using System.Windows.Input;
using System.Windows.Threading;
using BaseInterfaces;
using BaseInterfaces.Enums;
using Common;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces;
using Common.Interfaces.Controls;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Device;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Managers;
using UIController.Base;
using UIController.ViewModels.Base;
using UIController.ViewModels.JobConfigurationMode;
using UIController.ViewModels.Popups.UiSettingsViewModel;
using UIController.WindowsInterfaces;
using UIController.Helpers;
using Common.Helpers.Converters;
using Common.Helpers.SelectableCollection;
using System.Collections.Generic;
using System.Threading;
using System.ComponentModel;
using Common.Interfaces.Statistics;
using ApplicationDiagnostics;

namespace UIController.ViewModels.Monitor
{
    public partial class MonitorModeViewModel : IvsSessionWindowViewModelBase, ICanChangeJobViewModel, IDisposable
    {
        /// <summary>
        /// Used as the notification name for IsTreeTabSelected, whose backing field is still named
        /// for the job tab.
        /// </summary>
        private const string IS_JOB_TAB_ITEM_SELECTED_PROPERTY_NAME = "IsTreeTabSelected";
        private const string IS_JOB_TAB_ITEM_HIDDEN_PROPERTY_NAME = "IsJobTabItemHidden";
        /// <summary>
        /// Four name/pattern pairs for the save dialog; SaveImage's switch handles exactly these
        /// four extensions.
        /// </summary>
        private const string SAVE_IMAGES_FILTER = "BMP Image (*.bmp)|*.bmp|JPEG Image (*.jpg)|*.jpg|GIF Image (*.gif)|*.gif|TIF Image (*.tif)|*.tif";

        private RelayCommand<string> _messageCommand;
        private bool _isJobTabItemHidden;
        private bool _isJobTabItemSelected;
        private bool _isNetworkTabItemSelected;
        private MonitorBottomTabs _selectedBottomTab;
        private ICommand _showControlTabItemCommand;
        private ICommand _showHelpTabItemCommand;
        private ICommand _showJobTabItemCommand;
        private ICommand _showNetworkTabItemCommand;
        private Visibility _visionControlCroppingGridVisibility;
        private object _currentTreeItem;
        private ObservableCollection<IIVSDevice> _connectedDevicesModels;
        private bool _isUpperTabsVisible;
        private ObservableCollection<IStatisticEntryType> _statisticsList;
        private Stream _terminalStream;
        private bool _isMultiImageMode;
        /// <summary>
        /// The tree selection recorded before a job reload or a device reconnect.
        /// InitCurrentTreeItem uses it to select the matching item again.
        /// </summary>
        private object _lastCurrentItem;
        private IJobListItem _currentJobListItem;
        private MonitorLeftTabs _selectedLeftTab;
        private bool _isDisposeExecuted;

        /// <summary>
        /// initializeProperties runs first because it sets CurrentUserType and VisionTools, which
        /// the job load below uses. Several steps here read members of UserDevice directly, so the
        /// synchronization manager needs a user device when this runs.
        /// </summary>
        public MonitorModeViewModel(IMainWindow mainWindow, IJobBase job, IImageAcquisitionRecipeBase defaultRecipe = null)
            : base(mainWindow)
        {
            this.initializeProperties();
            this.InitTheoreticalStatistics();
            this.InitializeCommands();

            // A terminal stream that does not exist yet arrives later through
            // TerminalStreamAvailable, once SubscribeToEvents has run.
            if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.TerminalStream != null)
            {
                this.TerminalStream = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.TerminalStream;
            }

            this.AcquirePPICommand = new UIController.Commands.Menu.Device.AcquirePPICommand(WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice);

            // The job is cast to IJobType. A job of another type arrives as null and only sets the
            // initialization flag.
            this.CurrentUserJobModelChangedExecute(job as IJobType, defaultRecipe);
            this.ApplyHardcodedVisibility(this.CurrentUserType);
            this.IsStatisticsChartViewChecked = true;
        }

        #region Mvvm properties

        /// <summary>
        /// Has no backing field of its own; the path is kept in UiSettingsViewModel. An unchanged
        /// value returns early so no extra notification is raised.
        /// </summary>
        public string FilmstrtipImageSavePath
        {
            get
            {
                return UiSettingsViewModel.Current.FilmstripImageSavePath.Value;
            }

            set
            {
                if (UiSettingsViewModel.Current.FilmstripImageSavePath.Value == value)
                {
                    return;
                }

                UiSettingsViewModel.Current.FilmstripImageSavePath.Value = value;
                this.RaisePropertyChanged("FilmstrtipImageSavePath");
            }
        }
        #endregion

        #region Methods overwriting

        /// <summary>
        /// A ROI edit on the current recipe's first cropping region clears the bitmaps cached for
        /// that recipe's ParamId.
        /// </summary>
        private void OnRoiChanged(object sender, EventArgs e)
        {
            this.ClearBitmapSourcesCommand.Execute(this.CurrentIar.ParamId);
        }

        /// <summary>
        /// Records the current tree item and marks the view as initialized before the null check. A
        /// null job therefore still stops SubscribeToEvents from loading the job again.
        /// </summary>
        protected sealed override void CurrentUserJobModelChangedExecute(IJobBase job, IImageAcquisitionRecipeBase defaultRecipe = null)
        {
            this._lastCurrentItem = this.CurrentTreeItem;
            this._isInitializedFirstTime = true;

            if (job == null)
            {
                return;
            }

            this.CurrentJob = job as IJobType;

            // Raised before the controls and tree are refreshed, so subscribers see the new
            // CurrentJob but the old tree.
            if (this.CurrentJobChange != null)
            {
                this.CurrentJobChange();
            }

            WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Verbose, "CurrentUserJobModelChangedExecute..started.");

            this.initializeControls();
            this.initializeFromJobManagerCurrentJob();

            if (this.CurrentJob != null)
            {
                // Each handler is removed before it is added. Reloading the same task then leaves
                // one subscription, not two, and each event runs its handler once.
                var task = this.CurrentJob.Tasks[0];
                ((INotifyPropertyChanged)task).PropertyChanged -= this.onJobTaskPropertyChanged;
                ((INotifyPropertyChanged)task).PropertyChanged += this.onJobTaskPropertyChanged;
                ((IParamChangedNotificatorObject)task).ParamChangedEvent -= this.OnParamChangedEvent;
                ((IParamChangedNotificatorObject)task).ParamChangedEvent += this.OnParamChangedEvent;
                ((IAtomicChangeNotificatorObject)task).ObjectChangedEvent -= this.OnObjectChangedEvent;
                ((IAtomicChangeNotificatorObject)task).ObjectChangedEvent += this.OnObjectChangedEvent;

                this.AbstractTaskTree = this.Task.Att.AbstractTaskTree;
                this.ImageAcquisitionSettings = this.Task.Att.ImageAcquisitionSettings;
                this.RaisePropertyChanged("Task");

                // Must run before InitCurrentTreeItem, which compares candidates against
                // SelectedIarTreeItem's recipe ParamId.
                this.InitSelectedIar(defaultRecipe);

                // OnDeviceReconnected set the flag and left _isPlaying false. Setting IsPlaying to
                // true here asks the device for Polling again after the job reloads.
                if (this._justReconnected)
                {
                    this._justReconnected = false;
                    this.IsPlaying = true;
                }

                this.InitCurrentTreeItem(defaultRecipe);
            }

            WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Verbose, "CurrentUserJobModelChangedExecute..finished.");

            // Collections visibility is set only when the job is an IJobType; otherwise CurrentJob
            // is null after the cast and this step is skipped.
            if (this.CurrentJob != null)
            {
                this.CurrentJob.Tasks.First().SetHardcodedCollectionsVisibility(this.CurrentUserType);
            }
            this.ApplyHardcodedVisibility(this.CurrentUserType);
        }

        /// <summary>
        /// When an InstallerExpert changes a parameter while the job's profile is set to a value
        /// other than 1, the profile is forced to 1. A null profile is left alone.
        /// </summary>
        private void OnParamChangedEvent(string parameterName, IParamTool<string, object> parameterSerializationBaseParentObject)
        {
            if (this.CurrentJob.UserProfile != null && (int)this.CurrentJob.UserProfile != 1 && this.CurrentUserType == UserClassTypesEnum.InstallerExpert)
            {
                this.CurrentJob.UserProfile = 1;
            }
        }

        /// <summary>
        /// Applies the same profile rule as OnParamChangedEvent, for atomic object changes.
        /// </summary>
        protected void OnObjectChangedEvent(bool needAcquireImage, bool needGetResult)
        {
            if (this.CurrentJob.UserProfile != null && (int)this.CurrentJob.UserProfile != 1 && this.CurrentUserType == UserClassTypesEnum.InstallerExpert)
            {
                this.CurrentJob.UserProfile = 1;
            }
        }

        /// <summary>
        /// Applies three rules in order: restore the previous selection, else select the default
        /// recipe's item, else repair an unusable selection. Each rule that applies ends the
        /// method.
        /// </summary>
        private void InitCurrentTreeItem(IImageAcquisitionRecipeBase defaultRecipe)
        {
            if (this._lastCurrentItem != null)
            {
                this.SelectLastItem();
                return;
            }

            if (defaultRecipe != null)
            {
                // Compared by reference, so the default recipe must be the same object that is in
                // this job's tree. If it is not found, the current tree item is kept.
                var defaultIarTreeItem = (((IJobBase)this.CurrentJob).Task.AttBase as IAttType).AbstractTaskTree.IarTreeItems
                    .FirstOrDefault(s => (object)s.ImageAcquisitionRecipe == (object)defaultRecipe);

                if (defaultIarTreeItem != null)
                {
                    // Selects the recipe's first tool when it has any tools, and otherwise the
                    // recipe item itself.
                    this.CurrentTreeItem = defaultIarTreeItem.ImageProcessingToolTreeItems.Any()
                        ? (object)defaultIarTreeItem.ImageProcessingToolTreeItems.First()
                        : defaultIarTreeItem;
                }
                return;
            }

            // Replaces the selection when there is none, when the task-tree root is selected while
            // the tree has processing tools, or when an operating mode is selected. The new
            // selection is the recipe item whose ParamId matches SelectedIarTreeItem, or the first
            // recipe item when none matches.
            if (this.CurrentTreeItem == null
                || (this.CurrentTreeItem is IAbstractTaskTreeType && this.CurrentJob.Tasks[0].Att.AbstractTaskTree.ImageProcessingTools != null)
                || this.CurrentTreeItem is IOperatingModeType)
            {
                var iarTreeItems = this.Task.Att.AbstractTaskTree.IarTreeItems;
                this.CurrentTreeItem = iarTreeItems.Any(s => s.ImageAcquisitionRecipe.ParamId == this.SelectedIarTreeItem.ImageAcquisitionRecipe.ParamId)
                    ? iarTreeItems.First(s => s.ImageAcquisitionRecipe.ParamId == this.SelectedIarTreeItem.ImageAcquisitionRecipe.ParamId)
                    : iarTreeItems.First();
            }
        }

        /// <summary>
        /// With a default recipe, the tree item is found by reference, and the result is null when
        /// that object is not in this job. Otherwise the previous selection is kept by ParamId. For
        /// example, a previous ParamId of 5 against new items 3 and 5 picks the new job's item 5,
        /// and no match picks the first item. First() throws when the job has no recipe items.
        /// </summary>
        private void InitSelectedIar(IImageAcquisitionRecipeBase defaultRecipe)
        {
            if (defaultRecipe != null)
            {
                this.SelectedIarTreeItem = (((IJobBase)this.CurrentJob).Task.AttBase as IAttType).AbstractTaskTree.IarTreeItems
                    .FirstOrDefault(s => (object)s.ImageAcquisitionRecipe == (object)defaultRecipe);
                return;
            }

            var iarTreeItems = this.Task.Att.AbstractTaskTree.IarTreeItems;
            this.SelectedIarTreeItem = this.SelectedIarTreeItem != null && iarTreeItems.Any(s => s.ImageAcquisitionRecipe.ParamId == this.SelectedIarTreeItem.ImageAcquisitionRecipe.ParamId)
                ? iarTreeItems.First(s => s.ImageAcquisitionRecipe.ParamId == this.SelectedIarTreeItem.ImageAcquisitionRecipe.ParamId)
                : iarTreeItems.First();
        }

        /// <summary>
        /// Finds the new-job counterpart of the recorded item by its type. A recipe item is matched
        /// by recipe ParamId, falling back to the first recipe. A tool item is searched for across
        /// all recipes' children, and when it is not found the selection stays as it is. Domain
        /// objects and lists are resolved through the task's own lookups.
        /// </summary>
        private void SelectLastItem()
        {
            if (this._lastCurrentItem is IIarTreeItemType)
            {
                var lastIarTreeItem = (IIarTreeItemType)this._lastCurrentItem;
                this.CurrentTreeItem = this.Task.Att.AbstractTaskTree.IarTreeItems.FirstOrDefault(s => s.ImageAcquisitionRecipe.ParamId == lastIarTreeItem.ImageAcquisitionRecipe.ParamId)
                    ?? this.Task.Att.AbstractTaskTree.IarTreeItems.First();
                return;
            }

            if (this._lastCurrentItem is IImageProcessingToolTreeItemType)
            {
                var lastIptTreeItem = (IImageProcessingToolTreeItemType)this._lastCurrentItem;
                foreach (var iarTreeItem in this.Task.Att.AbstractTaskTree.IarTreeItems)
                {
                    var iptTreeItem = iarTreeItem.GetAllChildItems().FirstOrDefault(s => s.ImageProcessingTool.ParamId == lastIptTreeItem.ImageProcessingTool.ParamId);
                    if (iptTreeItem != null)
                    {
                        this.CurrentTreeItem = iptTreeItem;
                        break;
                    }
                }
            }
            else if (this._lastCurrentItem is IDomainObject)
            {
                this.CurrentTreeItem = this.Task.GetObjectByParamId(this._lastCurrentItem);
            }
            else if (this._lastCurrentItem is System.Collections.IEnumerable)
            {
                this.CurrentTreeItem = this.Task.GetList((System.Collections.IList)this._lastCurrentItem);
            }
        }

        /// <summary>
        /// Returns early when no recipe item is selected or the recipe has no cropping-regions
        /// collection. Otherwise it sets CurrentIar, which moves the ROI subscription, and records
        /// the item on the first task's Att.
        /// </summary>
        protected override void OnCurrentIarTreeItemChanged()
        {
            WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Verbose, "Enter.");

            if (this.SelectedIarTreeItem == null || this.SelectedIarTreeItem.ImageAcquisitionRecipe.CroppingRegions == null)
            {
                return;
            }

            this.CurrentIar = this.SelectedIarTreeItem.ImageAcquisitionRecipe;

            // cropping
            if (this.CurrentIar.CroppingRegionsOrientation != 0)
            {
                this.VisionControlCroppingGridVisibility = Visibility.Visible;
            }

            if (this.CurrentJob.Tasks == null || this.CurrentJob.Tasks[0] == null || this.CurrentJob.Tasks[0].Att.AbstractTaskTree == null)
            {
                return;
            }

            this.CurrentJob.Tasks[0].Att.CurrentIarTreeItem = this.SelectedIarTreeItem;

            //learning setup mode
            if (!this.CurrentIar.IsAutolearnNext)
            {
                this.VisionTools.Clear();
                this.addCroopingRegionsAndTools(this.SelectedIarTreeItem);
            }
            else
            {
                this.CurrentIar.IsAutolearnNext = false;
            }

            this.RaisePropertyChanged("IsImageCropped");
            this.RaisePropertyChanged("IsCroppingGridVisible");
        }

        /// <summary>
        /// Runs on the UI thread from the FilmStripSelectedItem setter, after the tool results have
        /// been cleared.
        /// </summary>
        private void OnFilmstrtipSelectedItemChanged()
        {
            // set the current iar image selected.
            if (this.CurrentIar != null && this.FilmStripSelectedItem != null && this.CurrentIar.ParamId == this.FilmStripSelectedItem.IarId)
            {
                this.CurrentIar.SelectedBitmapSource = (System.Windows.Media.Imaging.BitmapSource)this.FilmStripSelectedItem.Image;
            }

            // visualise results
            if (this.FilmStripSelectedItem != null && this.FilmStripSelectedItem.Results != null)
            {
                this.VisualiseToolResult(UIController.Helpers.ToolResultHelper.GetVisualResults(this.FilmStripSelectedItem.Results.ToolResults, true));
            }
            else
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Information, "Filmstrip: received null image or tool results.");
            }

            // Clears the just-added marker the first time the item is shown.
            if (this.FilmStripSelectedItem != null && this.FilmStripSelectedItem.IsJustAdded)
            {
                this.FilmStripSelectedItem.IsJustAdded = false;
            }
        }

        #endregion


        /// <summary>
        /// Acts only on tool tree items. The vision tool with the same ParamId is marked selected.
        /// First() throws when the list has tools but none matches, so a tool tree item is expected
        /// to have its vision tool when the list is non-empty. An empty list returns without
        /// change.
        /// </summary>
        private void processAbstractTreeItem(object abstractTreeItem)
        {
            var iptTreeItem = abstractTreeItem as IImageProcessingToolTreeItemType;
            if (iptTreeItem != null)
            {
                if (this.VisionTools.Any())
                {
                    this.VisionTools.First(s => s.ImageProcessingTool.ParamId == iptTreeItem.ImageProcessingTool.ParamId).IsSelected = true;
                }
                else
                {
                    return;
                }                
            }
         }

        #region Initialize

        /// <summary>
        /// Puts the adjustability converter in Run mode, sets up the left tab, records the current
        /// user's type, and creates the empty VisionTools collection that later job loads fill.
        /// Theoretical diagnostics are copied and sorted by alarm code.
        /// </summary>
        private void initializeProperties()
        {
            this.CanChangeJob = false;

            AdjustabilityConverter.Current.CurrentConfigurationMode = ConfigurationModes.Run;

            this.CurrentJobListItem = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.CurrentJobListItem;
            this.ConnectedDevicesModels = new ObservableCollection<IIVSDevice>();
            if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice != null)
            {
                this.ConnectedDevicesModels.Add(WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice);
            }

            this.IsControlTabItemSelected = true;
            this.IsControlTabItemHidden = true;
            this.SetSelectedLeftTab();

            this.IsUpperTabsVisible = true;

            this.CurrentUserType = WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUser.Type;

            this.SelectedBottomTab = MonitorBottomTabs.None;

            // initialize tools list
            this.VisionTools = new SelectableCollection<IVisionTool>();

            this.TheoricalDiagnostics = new ObservableCollection<IDiagnostic>(
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.TheoricalDiagnostics.OrderBy(s => s.AlarmCode));
        }

        private void initializeControls()
        {
            this.IsOnline = true;
            this.IsMultiImageMode = false;
        }

        /// <summary>
        /// Returns when no job is loaded. IsAllowGridView is raised by hand because it is computed
        /// from ImageAcquisitionSettings, which is set just above.
        /// </summary>
        private void initializeFromJobManagerCurrentJob()
        {
            if (this.CurrentJob == null)
            {
                return;
            }

            this.AbstractTaskTree = this.CurrentJob.Tasks[0].Att.AbstractTaskTree;
            this.ImageAcquisitionSettings = this.CurrentJob.Tasks[0].Att.ImageAcquisitionSettings;
            this.RaisePropertyChanged("Task");
            this.RaisePropertyChanged("IsAllowGridView");
        }

        /// <summary>
        /// Chooses Job when configuration is visible, else Statistics when statistics and
        /// diagnostics are enabled, else None. The tab ends up hidden only for None. Because the
        /// hidden setter ignores equal values, the first assignment notifies only if the tab was
        /// hidden before.
        /// </summary>
        public void SetSelectedLeftTab()
        {
            this.IsJobTabItemHidden = false;
            if (UiSettingsViewModel.Current.IsConfigurationVisible.Value)
            {
                this.SelectedLeftTab = MonitorLeftTabs.Job;
            }
            else if (UiSettingsViewModel.Current.EnabledStatisticsDiagnostics.Value)
            {
                this.SelectedLeftTab = MonitorLeftTabs.Statistics;
            }
            else
            {
                this.SelectedLeftTab = MonitorLeftTabs.None;
            }

            this.IsJobTabItemHidden = this.SelectedLeftTab == MonitorLeftTabs.None;
        }
        /// <summary>
        /// The statistics handler casts each entry to IDiagnosticEntryContainer and fills its Item
        /// by alarm code.
        /// </summary>
        public IList<IDiagnostic> TheoricalDiagnostics
        {
            get;
            set;
        }

        #endregion

        #region Overriden methods

        /// <summary>
        /// Goes through the IsPlaying setter, so the request reaches the device and the flag
        /// changes only if the device accepts.
        /// </summary>
        public void RunFilmstrip()
        {
            this.IsPlaying = true;
        }
        /// <summary>
        /// The check adds nothing beyond the setter's own equality test, which already ignores a
        /// false-to-false assignment.
        /// </summary>
        private void PauseFilmstrip()
        {
            if (this.IsPlaying)
            {
                this.IsPlaying = false;
            }
        }

        protected override void OnRefreshVisionTools()
        {
            this.addCroopingRegionsAndTools(this.SelectedIarTreeItem);
        }

        /// <summary>
        /// Deselections are ignored. Selecting a tool raises CurrentIptChanged with that tool's
        /// ParamId.
        /// </summary>
        private void OnVisionControlToolSelectionChanged(ISelectable sender)
        {
            var tool = (IVisionTool) sender;
            if (tool.IsSelected)
            {
                this.CurrentIptChanged(tool.ImageProcessingTool.ParamId);
            }
        }

        /// <summary>
        /// Uses the recipe carried by a recipe tree item, and otherwise the current recipe. The
        /// KernelCommands built here is kept in Kc. If cloning the device environment throws, the
        /// error is logged and null is returned instead of a view.
        /// </summary>
        public IPropertiesViewBase GetPropertyView(object choiceDomainObject, string family, string model)
        {
            var iar = choiceDomainObject is IIarTreeItemType
                ? (choiceDomainObject as IIarTreeItemType).ImageAcquisitionRecipe
                : this.CurrentIar;

            this.Kc = new KernelCommands(iar, null, null, null, this.MessageCommand, this.OnHyperlinkClickedCommand, this.AcquirePPICommand, this);

            IEnvironmentBase environment;
            try
            {
                environment = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.GetDeviceEnvironmentClone();
            }
            catch (Exception ex)
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, ex.ToString());
                return null;
            }

            return GetPropertyViewHelper.GetDomainObjectPropertyView(
                this._mainWindow,
                this.CurrentJob,
                environment,
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.HardwareInformation as IHardwareInfo,
                this.Kc,
                choiceDomainObject,
                1);
        }

        public void SetVisionToolChild(int parentIptKey, int childIptKey)
        {
            if (this.VisionControlAddToolChildCommand != null)
            {
                this.VisionControlAddToolChildCommand.Execute(new List<int> { parentIptKey, childIptKey });
            }
        }

        /// <summary>
        /// Always false, so IsNotMonitorAndNotSlaveIDNet is always false as well; the &amp;&amp;
        /// short-circuits and SlaveDevice is never read.
        /// </summary>
        public bool IsNotMonitor()
        {
            return false;
        }

        public bool IsNotMonitorAndNotSlaveIDNet()
        {
            return this.IsNotMonitor() && this.SlaveDevice == null;
        }

        /// <summary>
        /// The class lists IDisposable again, so disposing through the interface reaches this
        /// method, not only the base one. It removes the ROI and task handlers and disposes the
        /// task before the base. The manager events from SubscribeToEvents are released by
        /// UnsubscribeFromEvents, not here.
        /// </summary>
        public new void Dispose()
        {
            this.IsDisposeExecuted = true;

            if (this._currentIar != null)
            {
                this._currentIar.CroppingRegions.First().CroppingRegionRoi.RoiChange -= this.OnRoiChanged;
            }

            if (this.CurrentJob != null)
            {
                var task = this.CurrentJob.Tasks[0];
                ((INotifyPropertyChanged)task).PropertyChanged -= this.onJobTaskPropertyChanged;
                ((IParamChangedNotificatorObject)task).ParamChangedEvent -= this.OnParamChangedEvent;
                ((IAtomicChangeNotificatorObject)task).ObjectChangedEvent -= this.OnObjectChangedEvent;
            }

            ((IDisposable)this.Task).Dispose();
            base.Dispose();
        }

        #region Handlers
        /// <summary>
        /// To notify when current IPT is changed
        /// </summary>
        public event IntegerEventHandler CurrentIptChanged;

        /// <summary>
        /// CurrentUserJobModelChangedExecute raises this each time a non-null job is loaded, before
        /// the view's controls are refreshed.
        /// </summary>
        public event Action CurrentJobChange;
        #endregion

        /// <summary>
        /// Must be paired with UnsubscribeFromEvents. Calling it twice without unsubscribing adds
        /// each handler a second time. It loads the job only when no job load has run yet.
        /// </summary>
        public void SubscribeToEvents(IJobBase job)
        {
            this.SubscribeToGeneralEvents();

            WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUserChanged += this.OnCurrentUserChanged;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ReceivedNewStatisticsDiagnosticsDataFromDevice += this.SynchronizationManagerOnReceivedNewStatisticsDiagnosticsDataFromDevice;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.JobUpdatedByOhers +=this.OnJobUpdatedByOthers;
            //terminal
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.TerminalStreamAvailable +=
                this.SynchronizationManagerOnTerminalStreamAvailable;

            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.MonitorSessionClosedByConfigurator +=
                this.SynchronizationManagerOnMonitorSessionClosedByConfigurator;

            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDeviceMonitorSessionModeChanged += this.OnUserDeviceMonitorSessionModeChanged;

            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.CurrentJobListItemChanged +=
                this.SynchronizationManagerOnCurrentJobListItemChanged;

            // Whenever the configuration-visibility setting changes, the tree selection returns to
            // the selected recipe item.
            UiSettingsViewModel.Current.IsConfigurationVisible.PropertyChanged += IsConfigurationVisibleOnPropertyChanged;

           if (!this._isInitializedFirstTime)
            {
                this.OnCurrentUserJobModelChanged(job as IJobType);
            }
        }

        /// <summary>
        /// Removes exactly the handlers that SubscribeToEvents added.
        /// </summary>
        public void UnsubscribeFromEvents()
        {
            this.UnsubscribeFromGeneralEvents();
            WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUserChanged -= this.OnCurrentUserChanged;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ReceivedNewStatisticsDiagnosticsDataFromDevice -= this.SynchronizationManagerOnReceivedNewStatisticsDiagnosticsDataFromDevice;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.JobUpdatedByOhers -= OnJobUpdatedByOthers;
            //terminal
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.TerminalStreamAvailable -=
                this.SynchronizationManagerOnTerminalStreamAvailable;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.MonitorSessionClosedByConfigurator -=
                this.SynchronizationManagerOnMonitorSessionClosedByConfigurator;
             WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDeviceMonitorSessionModeChanged -= OnUserDeviceMonitorSessionModeChanged;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.CurrentJobListItemChanged -=
                SynchronizationManagerOnCurrentJobListItemChanged;
            UiSettingsViewModel.Current.IsConfigurationVisible.PropertyChanged -= IsConfigurationVisibleOnPropertyChanged;
        }

        private void IsConfigurationVisibleOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            CurrentTreeItem = SelectedIarTreeItem;
        }

        private void SynchronizationManagerOnCurrentJobListItemChanged(IJobListItem obj)
        {
            this.CurrentJobListItem = obj;
        }
        /// <summary>
        /// Writes the backing field directly, not through IsPlaying, so a mode the device reports
        /// is never sent back to it. Null or Idle means not playing; any other mode means playing.
        /// </summary>
        private void OnUserDeviceMonitorSessionModeChanged(MonitorModes? obj)
        {
            if (obj.HasValue)
            {
                if (obj.Value == MonitorModes.Idle)
                {
                    this._isPlaying = false;
                }
                else
                {
                    this._isPlaying = true;
                }
            }
            else
            {
                this._isPlaying = false;
            }

            this.CurrentSessionMode = obj;
            this.RaisePropertyChanged("IsPlaying");
        }
        /// <summary>
        /// Runs on the dispatcher: shows the disconnect message, then goes back to the startup
        /// screen. An error on the way back is logged and goes no further.
        /// </summary>
        private void SynchronizationManagerOnMonitorSessionClosedByConfigurator()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    string msg = WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                    "PopupMessage.MonitorDisconect");
                WindowManager.Instance.ShowMessageBox(msg);

                try
                {
                    WindowManager.Instance.GoToStartup(true);
                }
                catch (Exception ex)
                {
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, ex.ToString());
                }
            }));
        }

        private void SynchronizationManagerOnTerminalStreamAvailable(Stream stream)
        {
            this.TerminalStream = stream;
        }

        /// <summary>
        /// Runs on the dispatcher. Each theoretical statistic receives the entry with the same Key,
        /// or null when the device sent none, and each diagnostic is matched by AlarmCode in the
        /// same way.
        /// </summary>
        private void SynchronizationManagerOnReceivedNewStatisticsDiagnosticsDataFromDevice(
            IStatisticsDiagnosticsData statisticsDiagnosticsData)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                foreach (var statSrc in this.StatisticSource)
                {
                    statSrc.Item =
                    (statisticsDiagnosticsData.Statistics as IStatisticsType).StatisticsEntry.FirstOrDefault(
                        s => s.Key == statSrc.Statistic.Key);
                }

                foreach (var theoricalDiagnostic in this.TheoricalDiagnostics)
                {
                    var diagnosticEntryContainer = theoricalDiagnostic as IDiagnosticEntryContainer;
                    diagnosticEntryContainer.Item = (statisticsDiagnosticsData.Diagnostics as IDiagnosticsType).DiagnosticsEntry.FirstOrDefault(s => s.AlarmCode == theoricalDiagnostic.AlarmCode);

                    if (diagnosticEntryContainer.Item != null)
                    {
                        // The slave container list grows to the slave count but never shrinks. For
                        // example, 2 containers and 3 slave infos add one container and fill all
                        // three. A later report with one slave overwrites only index 0.
                        var slavesInfo = (IList<object>)diagnosticEntryContainer.SlavesInfo;
                        for (int i = slavesInfo.Count; i < diagnosticEntryContainer.Item.SlaveDiagnosticInfo.Count; i++)
                        {
                            slavesInfo.Add(new ItemContainer());
                        }

                        var slaveDiagnosticInfos = new ObservableCollection<ISlaveDiagnosticInfoType>(diagnosticEntryContainer.Item.SlaveDiagnosticInfo);
                        for (int i = 0; i < diagnosticEntryContainer.Item.SlaveDiagnosticInfo.Count; i++)
                        {
                            (slavesInfo[i] as ItemContainer).Item = slaveDiagnosticInfos[i];
                        }
                    }
                }
            }));
        }

        #endregion

        /// <summary>
        /// The argument is ignored; the type is read again from the user manager's current user.
        /// </summary>
        private void OnCurrentUserChanged(IUser obj)
        {
            this.CurrentUserType = WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUser.Type;
        }


        #region Overriden methods

        /// <summary>
        /// Records the selection for the next job load and shows the view as paused without asking
        /// the device for anything. _justReconnected makes that next load restart polling.
        /// </summary>
        protected override void OnDeviceReconnected()
        {
            this._lastCurrentItem = CurrentTreeItem;
            this._isPlaying = false;

            this.RaisePropertyChanged("IsPlaying");

            this._justReconnected = true;
        }

        /// <summary>
        /// Returns early when no task is loaded. A null packet is logged as an error and ignored.
        /// </summary>
        protected override void ManageImageAndToolResults(IImageAndToolResult imageAndToolResults)
        {
            if (this.Task == null)
            {
                return;
            }

            if (imageAndToolResults == null)
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error,
                    "Null imageAndToolResults unexpected!");
                return;
            }

            foreach (var ipt in this.Task.Att.CurrentIarTools)
            {
                // Visualise tool results
                if (imageAndToolResults.Results != null && imageAndToolResults.Results.ToolResults != null)
                {
                    // Each tool's result list is filled once with 50 empty containers. Later
                    // packets reuse the same containers, so bound items are updated in place
                    // rather than replaced.
                    if (!((ObservableCollection<object>)ipt.CurrentResults).Any())
                    {
                        for (int i = 0; i < 50; ++i)
                        {
                            ((ObservableCollection<object>)ipt.CurrentResults).Add(new ItemContainer());
                        }
                    }

                    int j = 0;

                    // The results for this tool are those whose ParamRefKey2 equals the tool's
                    // ParamId. They fill the slots from 0, and every slot after them is cleared.
                    // For example, 3 results fill slots 0–2 and set slots 3–49 to null.
                    var results = imageAndToolResults.Results.ToolResults.Where(s => s.ParamRefKey2 == ipt.ParamId);

                    foreach (var toolResultType in results)
                    {
                        ((ItemContainer)((ObservableCollection<object>)ipt.CurrentResults)[j]).Item = toolResultType;
                        j++;
                    }

                    while (j < ((ObservableCollection<object>)ipt.CurrentResults).Count)
                    {
                        ((ItemContainer)((ObservableCollection<object>)ipt.CurrentResults)[j]).Item = null;
                        j++;
                    }
                }
            }

            // A packet with neither image nor results clears the vision control's results and
            // stops here, so AddIarResult is not called.
            if (imageAndToolResults.Image == null && imageAndToolResults.Results == null)
            {
                if (this.VisionControlClearToolResultsCommand != null)
                {
                    this.VisionControlClearToolResultsCommand.Execute(null);
                }

                return;
            }

            if (imageAndToolResults.Results != null && imageAndToolResults.Results != null && imageAndToolResults.Results.ToolResults != null)
            {
                // copy image
                foreach (var toolResultType in imageAndToolResults.Results.ToolResults)
                {
                    // The check Count >= ParamRefKey + 1 ensures index ParamRefKey exists; for
                    // example, 3 images allow ParamRefKey 0, 1 and 2.
                    if (imageAndToolResults.ImagesResult != null && toolResultType.ImageId >= 0 && imageAndToolResults.ImagesResult.Count >= (toolResultType.ParamRefKey + 1))
                    {
                        toolResultType.Image = imageAndToolResults.ImagesResult[toolResultType.ParamRefKey];
                    }
                }
            }

            // Results without an image update the selected filmstrip item in place: its results
            // are shown again and its results, images and recipe id are replaced. With no
            // filmstrip selection, this step does nothing.
            if (imageAndToolResults.Image == null && imageAndToolResults.Results != null)
            {
                // for a path with just toolresults and no image behave like filmstrip with null local image.
                // refresh filmstrip images with states and tool results

                var rFilmstrip = this.FilmStripSelectedItem;
                if (rFilmstrip != null)
                {
                    var localResults = imageAndToolResults.Results.ToolResults;
                    var localResults2 = new ObservableCollection<IToolResultType>();

                    if (localResults != null)
                    {
                        foreach (var iToolResultType in localResults)
                        {
                            localResults2.Add(iToolResultType);
                        }
                    }

                    this.VisualiseToolResult(UIController.Helpers.ToolResultHelper.GetVisualResults(localResults2, true));

                    rFilmstrip.Results = imageAndToolResults.Results;
                    rFilmstrip.ImagesResult = imageAndToolResults.ImagesResult;
                    rFilmstrip.IarId = imageAndToolResults.IarId;
                }
            }

            // An image is passed to the filmstrip's AddNewImageCommand when that command is set,
            // and otherwise dropped.
            if (imageAndToolResults.Image != null)
            {
                // receive both
                if (this.AddNewImageCommand != null)
                {
                    this.AddNewImageCommand.Execute(imageAndToolResults);
                }
            }

            this.AddIarResult(imageAndToolResults);
        }


        /// <summary>
        /// Add results to filmstrip
        /// </summary>
        /// <param name="imageAndToolResults"></param>
        private void AddIarResult(IImageAndToolResult imageAndToolResults)
        {

            // Finds the tree item of the recipe that produced the packet. An unknown recipe id, or
            // a packet without results, leaves the tree untouched.
            var iarTreeItem = this.Task.Att.AbstractTaskTree.IarTreeItems.FirstOrDefault(s => s.ImageAcquisitionRecipe.ParamId == imageAndToolResults.IarId);

            if (iarTreeItem != null && imageAndToolResults.Results != null)
            {
                var resultsVisualization = UIController.Helpers.ToolResultHelper.GetVisualResults(imageAndToolResults.Results.ToolResults, true);

                if (resultsVisualization == null)
                {
                    return;
                }

                // set iteration that each tr belongs
                var iptKeys = resultsVisualization.Select(s =>
                {
                    var toolResult = s.Key as IToolResultType;
                    return toolResult == null ? 0 : toolResult.ParamRefKey2;
                }).Distinct();

                foreach (var iptKey in iptKeys)
                {
                    var interationTrs = resultsVisualization.Where(s =>
                    {
                        var toolResult = s.Key as IToolResultType;
                        return toolResult != null && toolResult.ParamRefKey2 == iptKey;
                    });

                    // Numbers each tool's results from 1 in order. For example, tool 7 with
                    // results A and B and tool 9 with result C give A=1, B=2 and C=1.
                    var i = 1;
                    foreach (var trView in interationTrs)
                    {
                        var iToolResultType = trView.Key as IToolResultType;
                        if (iToolResultType != null)
                        {
                            iToolResultType.ResultNumber = i++;
                        }
                    }
                }

                // create tools from ipt
                foreach (var trView in resultsVisualization)
                {
                    // Gives each result view the tool definition found by the result's IptKey
                    // among the current recipe's tools; a result whose tool is not found keeps its
                    // view unchanged.
                    var selectedIarIpt = this.Task.Att.CurrentIarTools.Where(
                        s => s.ParamId == ((IToolResultType)trView.Key).Item.IptKey).FirstOrDefault();

                    if (selectedIarIpt != null)
                    {
                        ((IToolResultView)trView.Value).SetImageProcessingTool(selectedIarIpt,(IToolResultType)trView.Key);
                    }
                }

                // Stores the latest image and visualised results on the recipe's tree item.
                iarTreeItem.CurrentImage = imageAndToolResults.Image;
                iarTreeItem.CurrentResults = resultsVisualization.Values;
            }

        }
        #endregion

        /// <summary>
        /// Runs on the dispatcher. It saves the selection before reloading, because the reload can
        /// clear it. After the reload, the matching XML node is handed to SetSelectedItemCommand
        /// when both the command and a match exist.
        /// </summary>
        private void OnJobUpdatedByOthers(IJobBase job)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // save selected item before update (from outside force unselects)
                object lastCurrentTreeItem = this.CurrentTreeItem;

                this.CurrentUserJobModelChangedExecute(job);

                // if set selected element is available, execute when notification to update visionTools.
                if (this.SetSelectedItemCommand != null)
                {
                    var newselectedXmlNode = this.GetCorrespondingItemInNewJob(lastCurrentTreeItem);
                    if (newselectedXmlNode != null)
                    {
                        this.SetSelectedItemCommand.Execute(newselectedXmlNode);
                    }
                }
            }));
        }

        private object GetCorrespondingItemInNewJob(object currentItem)
        {
            if (!(currentItem is XmlElement))
            {
                return null;
            }

            if (currentItem is IParamId)
            {
                var rl = ((XmlElement)this.CurrentJob).SelectNodes(string.Format("//{1}[@paramId={0}]", (currentItem as IParamId).ParamId, (currentItem as XmlElement).LocalName));

                if (rl != null && rl.Count > 0)
                {
                    return rl[0];
                }
            }
            else
            {
                var rl = ((XmlElement)this.CurrentJob).SelectNodes(string.Format("//{0}", (currentItem as XmlElement).LocalName));

                if (rl != null && rl.Count > 0)
                {
                    return rl[0];
                }
            }

            return null;
        }

    }
}
