using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Common.Enums;
using Common.Helpers.Converters;
using UIController.Base;
using Common.Helpers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Common.Interfaces.DomainObjects;
using System.IO;
using UIController.ViewModels.Popups.UiSettingsViewModel;
using UIController.ViewModels.JobConfigurationMode.UserControls;
using UIController.ViewModels.Base;
using static ApplicationConfiguration.SettingsManager;
using BaseInterfaces;
using UIController.UIControllerManagers.PopupManager;
using Managers;
using Managers.DeviceCommunicationInterface.Base;
using Managers.DevicesManager;
using GalaSoft.MvvmLight.CommandWpf;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using System.Security.AccessControl;
using System.Windows.Forms;
using Application = System.Windows.Application;

namespace UIController.ViewModels.CodeAutolearn
{
    /// <summary>
    /// A single shared instance is reached through Current. Its state (ImagesDb, counters, record
    /// flag, menu step) persists between openings of the popup, so callers use Reset and ResetView
    /// to clear it.
    /// </summary>
    public class DpmCodeAutolearnDialogViewModel : IvsPopupViewModelBase
    {
        #region Constants

        /// <summary>
        /// Values assigned to DpmAutolearnMenuStep. OnOkClick dispatches on them, and StopAutolearn
        /// acts only for the running and completed steps; a step outside this set makes OnOkClick
        /// do nothing.
        /// </summary>
        private const int DPM_AUTOLEARN_TRAIN_MENU = 2;
        private const int DPM_AUTOLEARN_TRAIN_RUNNING_MENU = 3;
        private const int DPM_AUTOLEARN_RECORD_IMAGES_MENU = 4;
        private const int DPM_AUTOLEARN_TRAIN_COMPLETED_MENU = 7;
        private const int DPM_AUTOLEARN_TRAIN_FAILED_MENU = 8;
        /// <summary>
        /// Hard ceiling for the image database size. AddImageToSource refuses to grow past it,
        /// ApplyConfigurationTestExecuted caps a raised size at it, and onNewDataFromDevice keeps
        /// at most this many failure images.
        /// </summary>
        private const int MAX_IMAGES_DB_SIZE = 10;
        #endregion

        #region Members

        /// <summary>
        /// Backing field for the lazily created instance returned by Current.
        /// </summary>
        private static DpmCodeAutolearnDialogViewModel _instance;
        private ICommand _okButtonCommand;
        private ICommand _recordCommand;
        private ObservableCollection<BitmapSource> _imagesDb;
        private int _dpmAutolearnMenuStep;
        private bool _isDpmTrainOnCurrentImagesChecked;
        private bool _isTrainSelectionEnabled;
        private bool _isDpmRecordReferenceChecked;
        private int _numberOfProcessedImages;
        private int _numberOfSucceededImages;
        private int _numberOfFailureImages;
        private bool _isAddFailureImagesToDbChecked;
        private int _progress;
        /// <summary>
        /// Add or Replace choice that OnOkClick passes to EndDPMAutolearn.
        /// CurrentDpmAutolearnCompleted forces it when one of the options would exceed a tool
        /// limit.
        /// </summary>
        private enumDPMAutolearnEndModes _endMode;
        private bool _isDpmAutolearFinished;
        /// <summary>
        /// True while images are recorded from the device. Only onRecordCommandExecuted sets it,
        /// and Reset clears it. While it is true, the load, save and add commands are disabled.
        /// </summary>
        private bool isRecord;
        private ICommand _saveImagesDb;
        private ICommand _addImageToDb;
        private ICommand _loadImagesCommand;
        private ICommand _loadZipImagesCommand;
        private ICommand _applyConfigurationTestCommand;
        private bool _isConfiguringTestRecord;
        private string _configurationTestTitle;
        private int _numberofFoundCodes;
        private int _numberofFilters;
        private bool _isAddFailureImagesToLocalDbChecked;
        private bool _isAddRadioButtonEnabled;
        private bool _isReplaceRadioButtonEnabled;
        private string _processingModeLabel;
        private IGeneralAttSettingsType _generalAttSettings;

        #endregion
        #region Singleton

        public static DpmCodeAutolearnDialogViewModel Current
        {
            // The instance is created on the first access, so the private constructor and its
            // popup manager subscription run only once for the process.
            get { return _instance ?? (_instance = new DpmCodeAutolearnDialogViewModel()); }
        }

        #endregion
        #region Constructors

        /// <summary>
        /// Flat list of the image processing tools found by the last successful autolearn.
        /// ExtractFoundTools and AddChildBranchItems refill it in post-order.
        /// </summary>
        private ObservableCollection<IImageProcessingToolType> _foundTools = new ObservableCollection<IImageProcessingToolType>();
       
        private DpmCodeAutolearnDialogViewModel()
        {
            // The handler below is attached only to the collection created here. If ImagesDb is
            // later replaced through its setter, the new collection no longer updates
            // IsTrainSelectionEnabled.
            ImagesDb = new ObservableCollection<BitmapSource>();
            ImagesDb.CollectionChanged += (obj, arg) =>
            {
                // Emptying the collection sets this to false. The setter then switches a checked
                // train-on-current-images option over to record reference.
                IsTrainSelectionEnabled = ImagesDb.Count > 0;
            };
            // Starts empty and is filled by onNewDataFromDevice during a configuration test.
            FailureImages = new List<BitmapSource>();

            // A failed subscription is only logged; the instance is still created and used.
            if (!PopupManager.Current.Subscribe(this))
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, "Cannot subscribe popup manager client.");
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Set from outside this class. While it is true, CanRecordCommandExecuted returns false,
        /// so recording can neither start nor stop.
        /// </summary>
        public bool IsPerformingToolAutolearn { get; set; }
        /// <summary>
        /// Flag to know if we are in recordMode
        /// </summary>
        public bool IsRecord
        {
            get { return isRecord; }
        }

        /// <summary>
        /// Returns the number of tools that are configured for client iar
        /// </summary>
        public int CurrentIarToolsCount { get; set; }

        /// <summary>
        /// Returns the number of all tools that are configured
        /// </summary>
        public int AllIarToolsCount { get; set; }

        /// <summary>
        /// Flag to check if the record is in configuration test mode
        /// </summary>
        public bool IsConfiguringTestRecord
        {
            get { return _isConfiguringTestRecord; }

            set
            {
                _isConfiguringTestRecord = value;
                RaisePropertyChanged("IsConfiguringTestRecord");
            }
        }

        /// <summary>
        /// Determines which states the view is in: <para/>
        /// 2 - lets the user add images, toggle reference or toggle train on present images. <para/>
        /// 3 - dpm training is updating <para/>
        /// 4 - records the acquired images from the tcp <para/>
        /// 7 - autolearn completed successfully, displays the results <para/>
        /// 8 - autolearn failed 
        /// </summary>
        public int DpmAutolearnMenuStep
        {
            get { return _dpmAutolearnMenuStep; }
            set
            {
                _dpmAutolearnMenuStep = value;
                RaisePropertyChanged("DpmAutolearnMenuStep");
            }
        }

        /// <summary>
        /// Holds all the images in the DB
        /// </summary>
        public ObservableCollection<BitmapSource> ImagesDb
        {
            get { return _imagesDb; }

            set
            {
                _imagesDb = value;
                RaisePropertyChanged("ImagesDb");
            }
        }

        /// <summary>
        /// Count of found codes
        /// </summary>
        public int NumberofFoundCodes
        {
            get { return _numberofFoundCodes; }
            set
            {
                _numberofFoundCodes = value;
                RaisePropertyChanged("NumberofFoundCodes");
            }
        }

        /// <summary>
        /// Count of found filters
        /// </summary>
        public int NumberofFilters
        {
            get { return _numberofFilters; }
            set
            {
                _numberofFilters = value;
                RaisePropertyChanged("NumberofFilters");
            }
        }

        /// <summary>
        /// Count of processed images from the tcp acquired ones
        /// </summary>
        public int NumberOfProcessedImages
        {
            get { return _numberOfProcessedImages; }
            set
            {
                _numberOfProcessedImages = value;
                RaisePropertyChanged("NumberOfProcessedImages");
            }
        }

        /// <summary>
        /// Count of succeeded tests on the tcp acquired images
        /// </summary>
        public int NumberOfSucceededImages
        {
            get { return _numberOfSucceededImages; }
            set
            {
                _numberOfSucceededImages = value;
                // Both percentages depend on this count, so their change notifications are raised
                // along with it; the failure counter setter does the same.
                RaisePropertyChanged("PercentOfSucceededImages");
                RaisePropertyChanged("PercentOfFailureImages");
                RaisePropertyChanged("NumberOfSucceededImages");
            }
        }

        /// <summary>
        /// Count of failed tests on the tcp acquired images
        /// </summary>
        public int NumberOfFailureImages
        {
            get { return _numberOfFailureImages; }
            set
            {
                _numberOfFailureImages = value;
                RaisePropertyChanged("PercentOfFailureImages");
                RaisePropertyChanged("PercentOfSucceededImages");
                RaisePropertyChanged("NumberOfFailureImages");
            }
        }

        /// <summary>
        /// Returns the percentage of succeeded tests
        /// </summary>
        public double PercentOfSucceededImages
        {
            // Multiplies by 100 before dividing by the processed count as a double, e.g. 3
            // successes out of 4 processed give 300 / 4.0 = 75. Setting NumberOfProcessedImages
            // raises no notification for the percentages, so the view refreshes them only when a
            // success or failure count changes. With zero processed images the result is NaN for 0
            // successes and positive infinity otherwise.
            get { return (NumberOfSucceededImages * 100) / (double) (NumberOfProcessedImages); }
        }

        /// <summary>
        /// Returns the percentage of failed tests
        /// </summary>
        public double PercentOfFailureImages
        {
            // Same computation for failures, e.g. 1 failure out of 4 processed gives 100 / 4.0 =
            // 25.
            get { return (NumberOfFailureImages * 100) / (double)(NumberOfProcessedImages); }
        }

        /// <summary>
        /// String label displayed near the ProcessingMode combobox
        /// </summary>
        public string ProcessingModeLabel
        {
            get { return _processingModeLabel; }
            set
            {
                _processingModeLabel = value;
                RaisePropertyChanged("ProcessingModeLabel");
            }
        }

        /// <summary>
        /// GeneralAttSettings with ImageDbSize
        /// </summary>
        public IGeneralAttSettingsType GeneralAttSettings
        {
            get { return _generalAttSettings; }
            set
            {
                _generalAttSettings = value;
                RaisePropertyChanged("GeneralAttSettings");
            }
        }

        #endregion

        #region Commands
        /// <summary>
        /// Handles the OK button
        /// </summary>
        public ICommand OkButtonCommand
        {
            get
            {
                // Each command is created on first access and then reused, so bindings always get
                // the same instance; the command properties below follow the same pattern.
                return _okButtonCommand ?? (_okButtonCommand = new RelayCommand(OnOkClick));
            }
        }

        public ICommand ApplyConfigurationTestCommand
        {
            get
            {
                // Has no CanExecute. ApplyConfigurationTestExecuted itself decides whether it ends
                // a running test or stores the test's failure images.
                return _applyConfigurationTestCommand ??
                       (_applyConfigurationTestCommand = new RelayCommand(ApplyConfigurationTestExecuted));
            }
        }

        /// <summary>
        /// Clears the database through a synchronous Dispatcher.Invoke, so this method can be
        /// called from a thread other than the UI thread. The record flag is dropped without asking
        /// the SynchronizationManager to stop recording.
        /// </summary>
        public void Reset()
        {
            Application.Current.Dispatcher.Invoke(new Action(() => ImagesDb.Clear()));
            isRecord = false;
        }
        public ICommand RecordCommand
        {
            // The bool parameter selects start (true) or stop (false).
            // DevicesManagerOnConnectionModeChanged asks for its enabled state to be re-evaluated.
            get { return _recordCommand ?? (_recordCommand = new RelayCommand<bool>(RecordCommandExecuted, CanRecordCommandExecuted)); }
        }

        public ICommand SaveImagesCommand
        {
            get { return _saveImagesDb ?? (_saveImagesDb = new RelayCommand(SaveImagesDbExecuted, CanSaveImagesDbExecuted)); }
        }

        public ICommand AddImageToDb
        {
            // The command parameter is the image to add. AddImageToDbExecuted runs none of the
            // size or format checks of AddImageToSource, so CanAddImageToDb is the only guard on
            // this path.
            get { return _addImageToDb ?? (_addImageToDb = new RelayCommand<BitmapSource>(AddImageToDbExecuted, CanAddImageToDb)); }
        }

        private bool CanAddImageToDb(BitmapSource arg)
        {
            // Compares against the configured size only and never offers to enlarge it, e.g. with
            // ImageDbSize 5 and 5 images stored the command is disabled.
            return ImagesDb.Count < UiSettingsViewModel.Current.ImageDbSize.Value && AdjustabilityConverter.Current.Mode && !IsRecord;
        }

        public ICommand LoadImagesCommand
        {
            get
            {
                // Uses CanLoadImagesFromZip as its CanExecute as well, so both load commands share
                // one enabled rule.
                return _loadImagesCommand ?? (_loadImagesCommand = new RelayCommand(LoadImagesCommandExecuted, CanLoadImagesFromZip));
            }
        }

        public ICommand LoadZipImagesCommand
        {
            get
            {
                return _loadZipImagesCommand ?? (_loadZipImagesCommand = new RelayCommand(LoadZipImagesCommandExecuted, CanLoadImagesFromZip));
            }
        }

        private bool CanLoadImagesFromZip()
        {
            // Both load commands are enabled only while AdjustabilityConverter.Current.Mode is set
            // and no recording runs.
            return AdjustabilityConverter.Current.Mode && !IsRecord;
        }

        #endregion


        /// <summary>
        /// StartTrain sets this to true; no member of this class sets it back to false.
        /// </summary>
        public bool IsAutolearnInProgress { get; set; }

        public enumDPMAutolearnEndModes EndMode
        {
            get { return _endMode; }
            set
            {
                _endMode = value; 
                RaisePropertyChanged("EndMode");
            }
        }

        /// <summary>
        /// Images whose device result had no passing non-filter tool during a configuration test.
        /// Holds at most MAX_IMAGES_DB_SIZE entries, drops the oldest first, and is emptied by
        /// ResetImagesCounters.
        /// </summary>
        public List<BitmapSource> FailureImages { get; set; }

        /// <summary>
        /// StartTrain and OnOkClick set this to true once StartDPMAutolearn succeeded; nothing in
        /// this class resets it.
        /// </summary>
        public bool IsDpmTrainRunning { get; set; }

        /// <summary>
        /// The Progress setter derives this flag: it is true once Progress reaches 100 or more.
        /// </summary>
        public bool IsDpmAutolearFinished
        {
            get
            {
                return _isDpmAutolearFinished;
            }
            set
            {
                _isDpmAutolearFinished = value;
                RaisePropertyChanged("IsDpmAutolearFinished");
            }
        }

        public bool IsDpmTrainOnCurrentImagesChecked
        {
            get { return _isDpmTrainOnCurrentImagesChecked; }
            set
            {
                _isDpmTrainOnCurrentImagesChecked = value;
                RaisePropertyChanged("IsDpmTrainOnCurrentImagesChecked");
            }
        }

        public bool IsDpmRecordReferenceChecked
        {
            get { return _isDpmRecordReferenceChecked; }
            set
            {
                _isDpmRecordReferenceChecked = value;
                RaisePropertyChanged("IsDpmRecordReferenceChecked");
            }
        }

        public bool IsTrainSelectionEnabled
        {
            get { return _isTrainSelectionEnabled; }
            set
            {
                _isTrainSelectionEnabled = value;
                // Only IsDpmRecordReferenceChecked is set here, and
                // IsDpmTrainOnCurrentImagesChecked keeps its value. OnOkClick tests the train flag
                // first.
                if (!value && IsDpmTrainOnCurrentImagesChecked) IsDpmRecordReferenceChecked = true;
                RaisePropertyChanged("IsTrainSelectionEnabled");
            }
        }

        /// <summary>
        /// Takes precedence over IsAddFailureImagesToLocalDbChecked in
        /// ApplyConfigurationTestExecuted. ResetView sets it back to true.
        /// </summary>
        public bool IsAddFailureImagesToDbChecked
        {
            get { return _isAddFailureImagesToDbChecked; }
            set
            {
                _isAddFailureImagesToDbChecked = value;
                RaisePropertyChanged("IsAddFailureImagesToDbChecked");
            }
        }
        /// <summary>
        /// Consulted only when IsAddFailureImagesToDbChecked is false.
        /// </summary>
        public bool IsAddFailureImagesToLocalDbChecked
        {
            get { return _isAddFailureImagesToLocalDbChecked; }
            set
            {
                _isAddFailureImagesToLocalDbChecked = value;
                RaisePropertyChanged("IsAddFailureImagesToLocalDbChecked");
            }
        }

        #region Private Methods

        /// <summary>
        /// Loads the images of a .zip file into the db
        /// </summary>
        private void LoadZipImagesCommandExecuted()
        {
            IList<string> zipsPath;
            // Returns at once if the dialog is cancelled. Only the first returned path is used
            // below.
            if (!WindowManager.Instance.ShowOpenFileDialogBox("File (*.zip)|*.zip", out zipsPath, false, KnownProperties.LoadImagesDbPath, null, true)) return;

            // Remembers the archive's folder, cut at the last backslash, under SaveImagesDbPath,
            // e.g. a path ending in \Db\set.zip stores the part before \set.zip. This line is
            // outside the try block, so a path without a backslash gives Substring a length of -1
            // and the exception escapes.
            WindowManager.Instance.UIControllerComponent.SettingsManager.SetValue(KnownProperties.SaveImagesDbPath, zipsPath.First().Substring(0, zipsPath.First().LastIndexOf('\\')));
            try
            {
                // Any exception while reading the archive, including a file that is not a zip,
                // ends the load with a warning. Images added before the failure stay in ImagesDb.
                UnzipFile(zipsPath.First());
            }
            catch (Exception) //Wrong zip file
            {
                ShowPopupMessage("DpmAutolearn.WrongZipArchive", PopupInformationLevels.Warning);
            }
        }

        /// <summary>
        /// Unzips the contents and adds the images in the ImagesDb
        /// </summary>
        /// <param name="filePath"></param>
        private void UnzipFile(string filePath)
        {
            // Each .bmp entry is written to a numbered temporary file in the current working
            // directory, read back into a frozen BitmapImage, deleted and passed to
            // AddImageToSource.
            using (var zipFile = new ZipFile(filePath))
            {
                int i = 0;
                foreach (ZipEntry entry in zipFile)
                {
                    // Entry names ending in a slash are directory entries and are skipped without
                    // a message.
                    if (entry.Name.EndsWith("/"))
                    {
                        continue;
                    }

                    // Every other non-.bmp entry shows a warning but does not stop the loop. The
                    // suffix test is case sensitive, so an entry ending in .BMP is also rejected.
                    if (!entry.Name.EndsWith(".bmp"))
                    {
                        ShowPopupMessage("DpmAutolearn.WrongImageType", PopupInformationLevels.Warning);
                        continue;
                    }

                    // A 4 KB buffer that StreamUtils.Copy reuses while copying this entry.
                    var buffer = new byte[4096];
                    var zipStream = zipFile.GetInputStream(entry);
                    // The counter is incremented before use, so the first temporary file is 1.bmp.
                    // File.Create overwrites any existing file with that name.
                    using (var fileStreamOut = File.Create(string.Format("{0}.bmp", ++i)))
                    {
                        StreamUtils.Copy(zipStream, fileStreamOut, buffer);
                    }

                    // CreateBitmapImage reads the whole file into memory and closes this stream,
                    // which lets the File.Delete below succeed.
                    var stream = File.Open(string.Format("{0}.bmp", i), FileMode.Open);
                    var image = CreateBitmapImage(stream);

                    // The image is rejected here so that the loop goes on to the next entry.
                    // AddImageToSource would run the same check but return false, which ends the
                    // whole import.
                    if (image.Format.BitsPerPixel > 8)
                    {
                        WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.
                            Translate(@"PopupMessage.FailedToLoadImage.TheSelectedImageHasAWrongFormat", "Text"));
                        continue;
                    }

                    File.Delete(string.Format("{0}.bmp", i));
                    // A false result (wrong size, more than 8 bits per pixel, or database at its
                    // ceiling) stops the import, and the remaining entries stay unread.
                    if (!AddImageToSource(image))
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Asks WPF to re-evaluate RecordCommand's enabled state, which depends on
        /// AdjustabilityConverter.Current.Mode. It relies on _recordCommand already existing, which
        /// happens only once RecordCommand has been read.
        /// </summary>
        private void DevicesManagerOnConnectionModeChanged(BaseInterfaces.Enums.ConfigurationModes connectionModesStatus)
        {
            ((_recordCommand as RelayCommand<bool>)).RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Finds the first tree item in the task's IarTreeItems whose recipe ParamId equals
        /// CurrentIar.ParamId and rebuilds FoundTools from every tool below it. If no item matches,
        /// FoundTools keeps its previous content.
        /// </summary>
        private void ExtractFoundTools(ITaskType task)
        {
            var arrayOfFoundTools = from result in task.Att.AbstractTaskTree.IarTreeItems
                                    where result.ImageAcquisitionRecipe.ParamId == CurrentIar.ParamId
                                    select result;

            var element = arrayOfFoundTools.FirstOrDefault();
            if (element != null)
            {
                FoundTools.Clear();
                foreach (var child in element.ChildItems)
                {
                    AddChildBranchItems(child);
                }
            }
        }

        /// <summary>
        /// Setting a new collection notifies the view, while ExtractFoundTools clears and refills
        /// the existing instance instead.
        /// </summary>
        public ObservableCollection<IImageProcessingToolType> FoundTools
        {
            get { return _foundTools; }
            set
            {
                _foundTools = value;
                RaisePropertyChanged("FoundTools");
            }
        }

        /// <summary>
        /// Walks the tree depth-first in post-order, adding descendants before the item itself. For
        /// example, for A with child B, where B has child C, the list gets C, B, A. The recursion
        /// goes one call deeper per tree level.
        /// </summary>
        private void AddChildBranchItems(IImageProcessingToolTreeItemType child)
        {
            foreach (var childOfChild in child.ChildItems)
            {
                AddChildBranchItems(childOfChild);
            }
            FoundTools.Add(child.ImageProcessingTool);
        }

        #endregion

        #region Events Call Backs

        /// <summary>
        /// Triggered after the TCP has sent a command with the state of adaptabilit training. Checks if the training was sucessfull as it was asked.
        /// </summary>
        /// <param name="foundResults"></param>
        /// <param name="job"></param>
        private void CurrentDpmAutolearnCompleted(bool foundResults, IJobBase job)
        {
            // All the work is queued with BeginInvoke, so this method returns at once and the
            // results are applied later on the UI thread. This matters because the event may be
            // raised off the UI thread while the handler changes bound properties.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                                      {
                                                                          if (foundResults)
                                                                          {
                                                                              // Moving to the completed step first is what lets
                                                                              // the next OK click call EndDPMAutolearn.
                                                                              DpmAutolearnMenuStep =
                                                                                  DPM_AUTOLEARN_TRAIN_COMPLETED_MENU;
                                                                              ExtractFoundTools(
                                                                                  job.Task as ITaskType);

                                                                              var arrayOfTools = FoundTools;

                                                                              // The overall tool limit is
                                                                              // JcmExpanderViewModel.MaxNumberOfTools unless that
                                                                              // is -1. In that case the per-user limit of this
                                                                              // recipe, UserMaxOccurs indexed by the current user
                                                                              // type, serves as the overall limit too.
                                                                              var maxNumberOfTools =
                                                                                  JcmExpanderViewModel.
                                                                                      MaxNumberOfTools == -1
                                                                                      ?
                                                                                          (job.Task.AttBase as
                                                                                           IAttType).CurrentIarTools.
                                                                                          UserMaxOccurs[
                                                                                              WindowManager.Instance.
                                                                                                  UIControllerComponent.
                                                                                                  Managers.UserManager.
                                                                                                  CurrentUser.Type]
                                                                                      : JcmExpanderViewModel.
                                                                                          MaxNumberOfTools;

                                                                              // Add is disabled when adding the found tools would
                                                                              // exceed either limit. For example, with a per-user
                                                                              // limit of 10, 7 tools already on this recipe and 4
                                                                              // found, 7 + 4 = 11 > 10, so only Replace remains.
                                                                              if (CurrentIarToolsCount +
                                                                                  arrayOfTools.Count >
                                                                                  ((job.Task.AttBase as IAttType).
                                                                                      CurrentIarTools.UserMaxOccurs[
                                                                                          WindowManager.Instance.
                                                                                              UIControllerComponent.
                                                                                              Managers.UserManager.
                                                                                              CurrentUser.Type])
                                                                                  || AllIarToolsCount +
                                                                                  arrayOfTools.Count >
                                                                                  maxNumberOfTools)
                                                                              {
                                                                                  IsAddRadioButtonEnabled = false;
                                                                                  EndMode =
                                                                                      enumDPMAutolearnEndModes.
                                                                                          Replace;
                                                                              }

                                                                              // Replace is disabled when the found tools alone
                                                                              // exceed the per-user limit, or when the tools
                                                                              // outside this recipe plus the found ones exceed the
                                                                              // overall limit. For example, with an overall limit
                                                                              // of 20, 18 tools in total (5 of them on this
                                                                              // recipe) and 8 found, 18 - 5 + 8 = 21 > 20, so only
                                                                              // Add remains. If both checks fire, EndMode ends as
                                                                              // Add with both radio buttons disabled.
                                                                              if (arrayOfTools.Count >
                                                                                  ((job.Task.AttBase as IAttType).
                                                                                      CurrentIarTools.UserMaxOccurs[
                                                                                          WindowManager.Instance.
                                                                                              UIControllerComponent.
                                                                                              Managers.UserManager.
                                                                                              CurrentUser.Type])
                                                                                  ||
                                                                                  (AllIarToolsCount -
                                                                                      CurrentIarToolsCount +
                                                                                      arrayOfTools.Count >
                                                                                      maxNumberOfTools))
                                                                              {
                                                                                  IsReplaceRadioButtonEnabled = false;
                                                                                  EndMode =
                                                                                      enumDPMAutolearnEndModes.Add;
                                                                              }

                                                                              // Counts the found tools whose setup parameters are
                                                                              // 2D decoder settings; IsFilter counts filters
                                                                              // separately, and a tool can fall into neither
                                                                              // count.
                                                                              NumberofFoundCodes = arrayOfTools.Count(
                                                                                  s =>
                                                                                  s.SetupParameters.Item is
                                                                                  ISetupParameter2DDecoderType);
                                                                              NumberofFilters = arrayOfTools.Count(
                                                                                  s => s.IsFilter);
                                                                          }
                                                                          else
                                                                          {
                                                                              // With no results the popup closes and a translated
                                                                              // message box replaces the completed step.
                                                                              ClosePopup();
                                                                              WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.
                                                                                  Translate(@"PopupMessage.CodeAutolearnNoResultsFound", "Text"));
                                                                          }
                                                                      }));
        }

        /// <summary>
        /// Sets the Progress variable as per the transmmited progress ibformation
        /// </summary>
        /// <param name="obj"></param>
        private void CurrentDpmAutolearnProgress(DPMAutolearnProgressInfo obj)
        {
            // Assigned without the dispatcher, so change notification runs on the thread that
            // raised the event. Reaching 100 also sets IsDpmAutolearFinished.
            Progress = obj.Progress;
        }

        private void CurrentDpmAutolearnError()
        {
            // The popup is closed synchronously on the UI thread before the error message box is
            // shown.
            Application.Current.Dispatcher.Invoke(new Action(() => ClosePopup()));
            WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(@"PopupMessage.DPMAutolearnError", "Text"));
        }
        #endregion


        #region Event Handlers

        private bool CanRecordCommandExecuted(bool arg)
        {
            // Once a recording has started it can be stopped even after
            // AdjustabilityConverter.Current.Mode turns off. Neither start nor stop is allowed
            // during a tool autolearn.
            return (AdjustabilityConverter.Current.Mode || isRecord) && !IsPerformingToolAutolearn;
        }

        private void AddImageToDbExecuted(BitmapSource source)
        {
            // Contains compares by reference, so adding the very same instance again stores a
            // clone instead. A different object with identical pixels is added as it is.
            ImagesDb.Add(ImagesDb.Contains(source) ? source.Clone() : source);
        }

        private bool CanSaveImagesDbExecuted()
        {
            // Saving needs at least one image, adjustability mode on, and no recording in
            // progress.
            return ImagesDb.Count > 0 && AdjustabilityConverter.Current.Mode && !IsRecord;
        }

        /// <summary>
        /// Save images in the db to a .zip file in specified folder
        /// </summary>
        private void SaveImagesDbExecuted()
        {
            string zipPath = null;
            if (!WindowManager.Instance.ShowSaveFileDialogBox("Image DB (*.zip)|*.zip", out zipPath, KnownProperties.SaveImagesDbPath, true)) return;

            // Remembers the folder of the chosen archive, cut at the last backslash, under
            // SaveImagesDbPath.
            WindowManager.Instance.UIControllerComponent.SettingsManager.SetValue(KnownProperties.SaveImagesDbPath, zipPath.Substring(0, zipPath.LastIndexOf('\\')));

            int i = 0;
            // ZipFile.Create makes a new archive. Each image is saved as a numbered temporary .bmp
            // in the working directory, added in its own BeginUpdate/CommitUpdate pair, and then
            // deleted. The file must still exist when CommitUpdate runs, which is why deletion
            // comes after it. Entries are named 1.bmp, 2.bmp and so on in ImagesDb order.
            using (ZipFile z = ZipFile.Create(zipPath))
            {
                foreach (BitmapSource bitmap in ImagesDb)
                {
                    string imageName = string.Format("{0}.bmp", ++i);
                    ImageTools.SaveImageAsBitmap(bitmap, imageName);
                    z.BeginUpdate();
                    z.Add(imageName);
                    z.CommitUpdate();

                    if (File.Exists(imageName))
                    {
                        File.Delete(imageName);
                    }
                }
            }
        }

        /// <summary>
        /// Calls the action to record or pause the cording
        /// </summary>
        /// <param name="isRecord"></param>
        private void RecordCommandExecuted(bool isRecord)
        {
            // The result of onRecordCommandExecuted is dropped here, and DpmAutolearnMenuStep
            // stays unchanged, unlike on the OK button path.
            onRecordCommandExecuted(isRecord);
        }

        /// <summary>
        /// Loads .bmp images one at a time in the ImageDb
        /// </summary>
        private void LoadImagesCommandExecuted()
        {
            IList<string> imagesPath;
            // Several files may be chosen. The folder of the first one is remembered under
            // SaveImagesDbPath on the next line.
            if (!WindowManager.Instance.ShowOpenFileDialogBox("Image (*.bmp)|*.bmp", out imagesPath, true, KnownProperties.LoadImagesDbPath, null, true)) return;
            WindowManager.Instance.UIControllerComponent.SettingsManager.SetValue(KnownProperties.SaveImagesDbPath, imagesPath.First().Substring(0, imagesPath.First().LastIndexOf('\\')));
            // Non-.bmp paths are skipped without a message. The first image rejected by
            // AddImageToSource ends the loop, so the later files stay unloaded.
            foreach (string imagePath in imagesPath)
            {
                if (imagePath.EndsWith(".bmp"))
                {
                    // CreateBitmapImage closes this stream after reading it.
                    var stream = File.OpenRead(imagePath);
                    var image = CreateBitmapImage(stream);
                    if (!AddImageToSource(image))
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the whole stream into a byte array and closes it before decoding, so the source
        /// file is not held open afterwards. The image decodes from a MemoryStream and is frozen,
        /// which makes it read-only and usable from threads other than the one that created it.
        /// </summary>
        private BitmapImage CreateBitmapImage(Stream stream)
        {
            var image = new BitmapImage();

            byte[] data = new byte[stream.Length];

            stream.Read(data, 0, (int)stream.Length);
            stream.Close();

            image.BeginInit();
            image.StreamSource = new MemoryStream(data);
            image.EndInit();
            image.Freeze();

            return image;
        }

        /// <summary>
        /// Returns false when the caller should stop loading: the image is larger than the first
        /// cropping region of CurrentIar, has more than 8 bits per pixel, or the database is full
        /// at or above MAX_IMAGES_DB_SIZE. Returns true when the image was added and also when the
        /// user declined to enlarge the database.
        /// </summary>
        private bool AddImageToSource(BitmapImage image)
        {
            // The limits come from the width and height parameters of the first cropping region.
            // For example, with a 640x480 region a 640x480 image passes, while a 641x480 image
            // gets the wrong size warning.
            if (image.PixelHeight <= (CurrentIar.CroppingRegions[0].CroppingRegionRoi.Size["height"] as IParam<int>).Value && image.PixelWidth <=
                (CurrentIar.CroppingRegions[0].CroppingRegionRoi.Size["width"] as IParam<int>).Value)
            {
                if (image.Format.BitsPerPixel > 8)
                {
                    WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.
                            Translate(@"PopupMessage.FailedToLoadImage.TheSelectedImageHasAWrongFormat", "Text"));

                    return false;
                }

                bool messageBoxResult;
                // The user is asked only when the database is exactly full. For example, with
                // ImageDbSize 5 and 5 images stored: below 10 the user may grow the size to 6 and
                // the image is appended; at 10 or more the import stops with a warning. Declining
                // leaves the image out but still returns true, so the next image triggers the
                // question again.
                if (ImagesDb.Count == UiSettingsViewModel.Current.ImageDbSize.Value)
                {
                    if (UiSettingsViewModel.Current.ImageDbSize.Value >= MAX_IMAGES_DB_SIZE)
                    {
                        ShowPopupMessage("DpmAutolearn.MaxImageDbSizeReached", PopupInformationLevels.Warning);
                        return false;
                    }       

                    messageBoxResult = WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.
                        LanguagesManager.Translate("IncreaseDbSize", "Text"), WindowManager.Instance.
                        UIControllerComponent.LanguagesManager.Translate("ImagesDb", "Text"), MessageBoxButton.YesNo) == MessageBoxResult.Yes;

                    if (messageBoxResult)
                    {
                        UiSettingsViewModel.Current.ImageDbSize.Value += 1;
                        // Inserting at Count appends the image at the end, the same as Add.
                        ImagesDb.Insert(ImagesDb.Count, image);
                    }
                }
                else
                {
                    ImagesDb.Insert(ImagesDb.Count, image);
                }
            }
            else
            {
                ShowPopupMessage("DpmAutolearn.WrongImageSize", PopupInformationLevels.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stops or starts the record of Tcp Images
        /// </summary>
        /// <param name="isRecordMode">Flag specified to start or stop the record</param>
        /// <returns>True if the operation was succesfull, false otherwise</returns>
        private bool onRecordCommandExecuted(bool isRecordMode)
        {
            // Asking for the state that is already in effect returns false and changes nothing.
            if (isRecord == isRecordMode) return false;
            // The flag is set before StartRecordingImages runs and stays true if that call fails,
            // so a later stop request still takes the stop branch.
            isRecord = isRecordMode;
            if (isRecord)
            {
               // Asks the recorder for as many images as the database can hold.
               if (!WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.StartRecordingImages(UiSettingsViewModel.Current.ImageDbSize.Value))
                {
                    ShowPopupMessage("DpmAutolearn.StartReordingImages", PopupInformationLevels.Error);
                    return false;
                }
                // Listeners are told only after a successful start.
                if (ChangedRecordMode != null)
                    ChangedRecordMode(isRecord);
            }
            else
            {
                // On stop the images come back as int-keyed memory streams. If StopRecordingImages
                // throws, the error is logged and shown, ChangedRecordMode is not raised, and the
                // flag is already false.
                IList<KeyValuePair<int, MemoryStream>> images;
                try
                {
                    WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.StopRecordingImages(out images);
                }
                catch (Exception ex)
                {
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, ex.ToString());
                    ShowPopupMessage("DpmAutolearn.StopReordingImages", PopupInformationLevels.Error);
                    return false;
                }
                if (ChangedRecordMode != null)
                    ChangedRecordMode(isRecord);

                // Makes room for the recorded images. One null entry is removed first, then the
                // oldest stored images go, and recorded images are dropped from the front only
                // once the database is empty. For example, with ImageDbSize 5, 3 stored and 4
                // recorded, 3 + 4 = 7, so the two oldest stored images are removed, leaving 1
                // stored plus 4 recorded.
                if (images != null)
                {
                    if (ImagesDb.Any(s => s == null))
                        ImagesDb.Remove(null);
                    while (ImagesDb.Count + images.Count > UiSettingsViewModel.Current.ImageDbSize.Value)
                    {
                        if (ImagesDb.Any())
                            ImagesDb.Remove(ImagesDb.First());
                        else
                            images.Remove(images.First());
                    }
                }

                if (images != null)
                foreach (KeyValuePair<int, MemoryStream> image in images)
                {
                    // Recorded images are converted from their streams and appended after the kept
                    // ones in list order; the int keys are not used.
                    ImagesDb.Add(ImageTools.BitmapSourceToBitmapImage(image.Value));
                }
            }

            return true;
        }

        /// <summary>
        /// Called when the user wants to start a configuration process test
        /// </summary>
        public void StartConfigurationTestRecord()
        {
            // Does nothing unless the static PlayCommand has been assigned. Each handler is
            // removed before it is added, so repeated starts never attach it twice.
            if (PlayCommand != null)
            {
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.NewDataFromDevice -= onNewDataFromDevice;
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.NewDataFromDevice += onNewDataFromDevice;
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ImagesResultsAborted -= onImagesResultsAborted;
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ImagesResultsAborted += onImagesResultsAborted;
                PlayCommand.Execute(null);
                IsConfiguringTestRecord = true;
                ConfigurationTestTitle = "ConfigurationTestRunning";
            }
        }

        /// <summary>
        /// Event that is fired when we have to end the configuration test
        /// </summary>
        private void ApplyConfigurationTestExecuted()
        {
            // The same command works in two phases. A call while the test runs stops it; a later
            // call stores the collected failure images and closes the popup.
            if (IsConfiguringTestRecord)
            {
                IsConfiguringTestRecord = false;
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.NewDataFromDevice -= onNewDataFromDevice;
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ImagesResultsAborted -= onImagesResultsAborted;
                PauseCommand.Execute(null);
                // With no failure images the test passed, so a success popup is shown and the
                // dialog closes. Otherwise the dialog stays open with the result title so the user
                // can choose where to keep the failures.
                if (!FailureImages.Any())
                {
                    ShowPopupMessage("DpmAutolearn.TestReordingSuccess", PopupInformationLevels.Information);
                    ClosePopup();
                }
                ConfigurationTestTitle = "ConfigurationTestResult";
                return;
            }
            
            //If we we want to save failure images in Images Db, check the Db size and insert the images
            if (IsAddFailureImagesToDbChecked)
            {
                // When the failures do not fit, the user may raise ImageDbSize, but never above
                // MAX_IMAGES_DB_SIZE. Then the oldest stored images, and after them the oldest
                // failures, are dropped until everything fits. For example, with ImageDbSize 5, 4
                // stored and 3 failures, 7 > 5: after Yes the size becomes 7 and nothing is
                // dropped; after No the two oldest stored images are removed.
                if (ImagesDb.Count + FailureImages.Count > UiSettingsViewModel.Current.ImageDbSize.Value)
                {
                    if (UiSettingsViewModel.Current.ImageDbSize.Value < MAX_IMAGES_DB_SIZE)
                    {
                        bool messageBoxResult = WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.
                        LanguagesManager.Translate("IncreaseDbSize", "Text"), WindowManager.Instance.
                        UIControllerComponent.LanguagesManager.Translate("ImagesDb", "Text"), MessageBoxButton.YesNo) == MessageBoxResult.Yes;

                        if (messageBoxResult)
                        {
                            if (ImagesDb.Count + FailureImages.Count <= MAX_IMAGES_DB_SIZE)
                            {
                                UiSettingsViewModel.Current.ImageDbSize.Value = ImagesDb.Count + FailureImages.Count;
                            }
                            else
                            {
                                UiSettingsViewModel.Current.ImageDbSize.Value = MAX_IMAGES_DB_SIZE;
                            }
                        }
                    }
                    while (ImagesDb.Count + FailureImages.Count > UiSettingsViewModel.Current.ImageDbSize.Value)
                    {
                        if (ImagesDb.Count > 0)
                            ImagesDb.Remove(ImagesDb.First());
                        else
                            FailureImages.Remove(FailureImages.First());
                    }
                }
                    
                // Failures are appended in the order they were collected.
                foreach (BitmapSource image in FailureImages)
                {
                    ImagesDb.Insert(ImagesDb.Count, image);
                }
            }

            //If we want to save failure images localy, request a directory to share them if there are local images.
            else if(IsAddFailureImagesToLocalDbChecked)
            {
                // The folder dialog opens at the folder last used for local failure images.
                var folder = new FolderBrowserDialog
                {
                    SelectedPath = (string)WindowManager.Instance.UIControllerComponent.SettingsManager.GetValue(KnownProperties.SaveFailureToLocalDbPath)
                };

                DialogResult result = folder.ShowDialog();
                // Cancelling returns before ResetImagesCounters and ClosePopup, so the counters,
                // the failure images and the popup stay as they are and the user can choose again.
                if (result == DialogResult.Cancel)
                {
                    return;
                }
                int imageNumber = 0;
                foreach (BitmapSource bitmapSource in FailureImages)
                {
                    // Files are numbered from 1 and carry the image size, e.g. the second 640x480
                    // failure becomes Image2_640x480.bmp in the chosen folder.
                    ImageTools.SaveImageAsBitmap(bitmapSource, string.Format("{0}\\Image{1}_{2}x{3}.bmp", folder.SelectedPath, ++imageNumber, bitmapSource.PixelWidth, bitmapSource.PixelHeight));
                }
                // The folder is remembered only after all the images have been written.
                WindowManager.Instance.UIControllerComponent.SettingsManager.SetValue(KnownProperties.SaveFailureToLocalDbPath, folder.SelectedPath);
            }
            // Also reached when neither storage option is checked; in that case the failure images
            // are discarded here.
            ResetImagesCounters();
            ClosePopup();
        }


        /// <summary>
        /// CurrentDpmAutolearnCompleted turns this off when adding would exceed a tool limit.
        /// ResetView turns both radio buttons back on.
        /// </summary>
        public bool IsAddRadioButtonEnabled
        {
            get { return _isAddRadioButtonEnabled; }
            set
            {
                _isAddRadioButtonEnabled = value;
                RaisePropertyChanged("IsAddRadioButtonEnabled");
            }
        }

        public bool IsReplaceRadioButtonEnabled
        {
            get { return _isReplaceRadioButtonEnabled; }
            set
            {
                _isReplaceRadioButtonEnabled = value;
                RaisePropertyChanged("IsReplaceRadioButtonEnabled");
            }
        }

        /// <summary>
        /// Holds ConfigurationTestRunning while a test runs and ConfigurationTestResult after it
        /// stops.
        /// </summary>
        public string ConfigurationTestTitle
        {
            get { return _configurationTestTitle; }

            set
            {
                _configurationTestTitle = value;
                RaisePropertyChanged("ConfigurationTestTitle");
            }
        }



        /// <summary>
        /// Event that is fired when the OK Button is clicked
        /// </summary>
        private void OnOkClick()
        {
            // What the OK button does depends on the current step; steps without a case do
            // nothing.
            switch (DpmAutolearnMenuStep)
            {
                case DPM_AUTOLEARN_TRAIN_MENU:
                    // The options are tested in priority order: train on current images, then
                    // record reference, then loading images from disk.
                    if (IsDpmTrainOnCurrentImagesChecked)
                    {
                        // Training gets a snapshot of the database, so later changes to ImagesDb
                        // do not change the list handed to StartDPMAutolearn.
                        var imagesDb = new List<BitmapSource>(ImagesDb);
                        try
                        {
                            // A false return or an exception leaves the dialog open on the train
                            // menu. Only a successful start moves it to the running step.
                            if (!WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.StartDPMAutolearn(CurrentIar, imagesDb))
                            {
                                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, "Start Dpm Failed");
                                ShowPopupMessage("DpmAutolearn.StartDPMAutolearn", PopupInformationLevels.Error);
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.
                                log(ApplicationDiagnostics.logLevels.Error, ex.ToString());
                            ShowPopupMessage("DpmAutolearn.StartDPMAutolearn", PopupInformationLevels.Error);
                            return;
                        }
                        IsDpmTrainRunning = true;
                        DpmAutolearnMenuStep = DPM_AUTOLEARN_TRAIN_RUNNING_MENU;
                    }
                    else if (IsDpmRecordReferenceChecked)
                    {
                        // The step moves to recording only when starting succeeded.
                        if (onRecordCommandExecuted(true)) DpmAutolearnMenuStep = DPM_AUTOLEARN_RECORD_IMAGES_MENU;
                        if (ChangedRecordMode != null) ChangedRecordMode(true);
                    }
                    else
                    {
                        LoadImagesCommand.Execute(null);
                    }
                    break;

                // On the running step OK only closes the popup. Stopping the training is left to
                // StopAutolearn.
                case DPM_AUTOLEARN_TRAIN_RUNNING_MENU:
                    {
                        ClosePopup();
                        break;
                    }

                case DPM_AUTOLEARN_RECORD_IMAGES_MENU:
                    // After a successful stop the recorded images are already merged into
                    // ImagesDb, and the dialog returns to the train menu.
                    if (onRecordCommandExecuted(false)) DpmAutolearnMenuStep = DPM_AUTOLEARN_TRAIN_MENU;
                    if (ChangedRecordMode != null) ChangedRecordMode(false);
                    break;

                case DPM_AUTOLEARN_TRAIN_COMPLETED_MENU:
                    {
                        // Set before ending the autolearn; nothing in this class clears it.
                        IsEndAutolearnInProgress = true;
                        try
                        {
                            // EndMode is Add or Replace, as limited in
                            // CurrentDpmAutolearnCompleted.
                            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.EndDPMAutolearn(EndMode);
                        }
                        catch (Exception ex)
                        {
                            WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, ex.ToString());
                            ClosePopup();
                            ShowPopupMessage("DpmAutolearn.EndDPMAutolearn", PopupInformationLevels.Error);
                        }
                        ClosePopup();
                        break;
                    }

                case DPM_AUTOLEARN_TRAIN_FAILED_MENU:
                    // Nothing happens on the failed step unless a DpmAutolearnFailed handler is
                    // attached. The error message box is queued on the dispatcher, so it appears
                    // after those handlers have run.
                    if (DpmAutolearnFailed != null)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() => WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(@"PopupMessage.DPMAutolearnError", "Text"))));
                        DpmAutolearnFailed(this, EventArgs.Empty);
                    }
                    break;
            }
        }

        public bool IsEndAutolearnInProgress { get; set; }

        /// <summary>
        /// Triggered after the TCP has sent data from the Channel. Checks if the image can be previewed, rounds the no of processed images
        /// </summary>
        /// <param name="deviceData"></param>
        private void onNewDataFromDevice(IDeviceData deviceData)
        {            
            // Runs on the UI dispatcher. Results for other recipes are ignored and are not counted
            // as processed.
            Application.Current.Dispatcher.BeginInvoke(new Action(()=>
                                                                      {
                                                                          if(deviceData.IarId != CurrentIar.ParamId)
                                                                              return;
                                                                          NumberOfProcessedImages += 1;
                                                                          try
                                                                          {
                                                                              // An image counts as a success when its results
                                                                              // include at least one non-filter tool with a true
                                                                              // LogicalResult. Missing results, only passing
                                                                              // filters, or all tools failing count as a failure.
                                                                              if (deviceData.ToolsResults != null && (deviceData.ToolsResults as IAttResultType).ToolResults.Any()
                                                                                  && (deviceData.ToolsResults as IAttResultType).ToolResults.Any(s => s.LogicalResult && !(s.Item is IToolResultFilterType)))
                                                                                  NumberOfSucceededImages += 1;
                                                                              else
                                                                              {
                                                                                  // Drops the oldest failure image before adding once
                                                                                  // MAX_IMAGES_DB_SIZE are held, e.g. the 11th failure
                                                                                  // evicts the first. NumberOfFailureImages still
                                                                                  // counts every failure.
                                                                                  if (FailureImages.Count >= MAX_IMAGES_DB_SIZE)
                                                                                      FailureImages.Remove(FailureImages.First());
                                                                                  FailureImages.Add(ImageTools.BitmapSourceToBitmapImage(deviceData.IarImage));
                                                                                  NumberOfFailureImages += 1;
                                                                              }
                                                                          }
                                                                          catch (Exception)
                                                                          {
                                                                              // Any exception while evaluating a result closes the
                                                                              // popup. NumberOfProcessedImages has already been
                                                                              // incremented by then.
                                                                              ClosePopup();                                                                      
                                                                          }
                                                                      }));
        }

        private void onImagesResultsAborted()
        {
            // Closing is queued on the dispatcher, while the warning popup is requested at once on
            // the calling thread.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    ClosePopup();
                }));
            ShowPopupMessage("DpmAutolearn.TestRecordingAbortedForDisconnection", PopupInformationLevels.Warning);
        }

        /// <summary>
        /// Prepares the dialog for a new run. Setting Progress to 0 also clears
        /// IsDpmAutolearFinished. ImagesDb, EndMode and DpmAutolearnMenuStep are left unchanged.
        /// </summary>
        public void ResetView()
        {
            ResetImagesCounters();
            IsAddRadioButtonEnabled = true;
            IsReplaceRadioButtonEnabled = true;
            IsAddFailureImagesToDbChecked = true;
            Progress = 0;
        }


        /// <summary>
        /// A null argument trains on a snapshot of the whole database; otherwise training uses only
        /// the given image. IsAutolearnInProgress is set before the attempt and stays set if it
        /// fails. Unlike the OK button path, a failed start here also closes the popup.
        /// </summary>
        public void StartTrain(BitmapSource param)
        {
            IsAutolearnInProgress = true;
            List<BitmapSource> imagesDb = null;
            if (param == null)
            {
                imagesDb = new List<BitmapSource>(ImagesDb);

            }
            else
            {
                imagesDb = new List<BitmapSource>();
                imagesDb.Add(param);
            }
            try
            {
                if (!WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.StartDPMAutolearn(CurrentIar, imagesDb))
                {
                    ClosePopup();
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, "Start Dpm Failed");
                    ShowPopupMessage("DpmAutolearn.StartDPMAutolearn", PopupInformationLevels.Error);
                    return;
                }
            }
            catch (Exception ex)
            {
                ClosePopup();
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, ex.ToString());
                ShowPopupMessage("DpmAutolearn.StartDPMAutolearn", PopupInformationLevels.Error);
                return;
            }
            IsDpmTrainRunning = true;
            DpmAutolearnMenuStep = DPM_AUTOLEARN_TRAIN_RUNNING_MENU;
        }

        /// <summary>
        /// FailureImages is emptied too, so this must run only after the failures have been stored
        /// or shown.
        /// </summary>
        private void ResetImagesCounters()
        {
            NumberOfProcessedImages = 0;
            NumberOfFailureImages = 0;
            NumberOfSucceededImages = 0;
            NumberofFoundCodes = 0;
            NumberofFilters = 0;
            FailureImages.Clear();
        }

        public int Progress
        {
            get { return _progress; }
            set
            {
                _progress = value;
                // Any value of 100 or more marks the autolearn as finished; lower values,
                // including the 0 set by ResetView, clear that mark.
                if (_progress < 100)
                {
                    IsDpmAutolearFinished = false;
                }
                else
                {
                    IsDpmAutolearFinished = true;
                }
                RaisePropertyChanged("Progress");
            }
        }

        #endregion
        #region Public properties

        /// <summary>
        /// Must be set before images are loaded, training starts or device data arrives.
        /// AddImageToSource, StartTrain, ExtractFoundTools and onNewDataFromDevice read it without
        /// checking for null.
        /// </summary>
        public IImageAcquisitionRecipeType CurrentIar { get; set; }

        #endregion

        #region Play command

        /// <summary>
        /// Handles the play command
        /// </summary>
        public static ICommand PlayCommand { get; set; }

        #endregion

        #region Pause command

        /// <summary>
        /// Handles the pause command
        /// </summary>
        public static ICommand PauseCommand { get; set; }

        #endregion        
        
        /// <summary>
        /// Asks the manager to stop only on the running or completed steps; on other steps it
        /// returns silently. Failures are reported by popup, and the step is not changed either
        /// way.
        /// </summary>
        public void StopAutolearn()
        {
            if (DpmAutolearnMenuStep == DPM_AUTOLEARN_TRAIN_RUNNING_MENU || DpmAutolearnMenuStep == DPM_AUTOLEARN_TRAIN_COMPLETED_MENU)
            {
                try
                {
                    if (!WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.StopDPMAutolearn())
                    {
                        ShowPopupMessage("DmpCodeAutolearn.StopDPMAutolearn", PopupInformationLevels.Error);
                    }
                }
                catch (Exception)
                {
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, "DmpCodeAutolearn.StopDPMAutolearn failed!");
                    ShowPopupMessage("DPMAutolearn.StopDPMAutolearnFailed", PopupInformationLevels.Error);
                }
            }
        }

         #region Events

        /// <summary>
        /// Event that occurrs when record mode changed
        /// </summary>
        public event Action<bool> ChangedRecordMode;

        /// <summary>
        /// Event that occurs when the autolearn failed
        /// </summary>
        public event EventHandler DpmAutolearnFailed;

        #endregion

        /// <summary>
        /// Lets code outside the class close the popup.
        /// </summary>
        public void Close()
        {
            ClosePopup();
        }

        /// <summary>
        /// Attaches the autolearn handlers; NewDataFromDevice and ImagesResultsAborted are attached
        /// by StartConfigurationTestRecord instead. Nothing is removed before adding, so calling
        /// this twice attaches each handler twice.
        /// </summary>
        public void SubscribeDpmCodeAutolearnDialogViewModel()
        {
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.DPMAutolearnError += CurrentDpmAutolearnError;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.DPMAutolearnProgress += CurrentDpmAutolearnProgress;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.DPMAutolearnCompleted += CurrentDpmAutolearnCompleted;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.DPMAutoLearnAborted += OnDPMAutolearnAborted;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.DeviceShutdownEvent += this.OnDeviceShutdownEvent;
        }

        /// <summary>
        /// Detaches everything that Subscribe attached, plus NewDataFromDevice.
        /// ImagesResultsAborted is removed only by ApplyConfigurationTestExecuted.
        /// </summary>
        public void UnsubscribeDpmCodeAutolearnDialogViewModel()
        {
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.NewDataFromDevice -= onNewDataFromDevice;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.DPMAutolearnError -= CurrentDpmAutolearnError;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.DPMAutolearnProgress -= CurrentDpmAutolearnProgress;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.DPMAutolearnCompleted -= CurrentDpmAutolearnCompleted;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.DPMAutoLearnAborted -= OnDPMAutolearnAborted;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.DeviceShutdownEvent -= this.OnDeviceShutdownEvent;
        }

        /// <summary>
        /// Queues the close on the dispatcher; the shutdown information is not used.
        /// </summary>
        private void OnDeviceShutdownEvent(ShutdownInformation sdi)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                ClosePopup();
            }));
        }

        /// <summary>
        /// Closing is queued on the dispatcher, while the warning popup is requested at once.
        /// </summary>
        private void OnDPMAutolearnAborted()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                ClosePopup();
            }));
            ShowPopupMessage("PopupMessage.DPMAutolearnAborted", PopupInformationLevels.Warning);
        }

        /// <summary>
        /// Maps popup information IDs to translation IDs; in every entry the key and the value are
        /// the same string.
        /// </summary>
        public override IDictionary<string, string> GetPopupInformationIDsTranslationIDsDictionary()
        {
            return new Dictionary<string, string>
            {
                {"PopupMessage.ImageAutolearnCannotFindOptimum", "PopupMessage.ImageAutolearnCannotFindOptimum" },
                {"DpmAutolearn.StartDPMAutolearn", "DpmAutolearn.StartDPMAutolearn" },
                {"DpmAutolearn.StopDPMAutolearn", "DpmAutolearn.StopDPMAutolearn" },
                {"DpmAutolearn.EndDPMAutolearn", "DpmAutolearn.EndDPMAutolearn" },
                {"DpmAutolearn.StartReordingImages", "DpmAutolearn.StartReordingImages" },
                {"DpmAutolearn.StopReordingImages", "DpmAutolearn.StopReordingImages" },
                {"DpmAutolearn.DPMAutolearnNoResults", "DpmAutolearn.DPMAutolearnNoResults" },
                {"DpmAutolearn.WrongImageSize", "DpmAutolearn.WrongImageSize" },
                {"DpmAutolearn.WrongImageType", "DpmAutolearn.WrongImageType" },
                {"DpmAutolearn.TestReordingSuccess", "DpmAutolearn.TestReordingSuccess" },
                {"DpmAutolearn.WrongZipArchive", "DpmAutolearn.WrongZipArchive" },
                {"PopupMessage.DpmCodeAutolearnNoResultsFound", "PopupMessage.DpmCodeAutolearnNoResultsFound" },
                {"DpmAutolearn.MaxImageDbSizeReached", "DpmAutolearn.MaxImageDbSizeReached" },
                {"DPMAutolearn.StopDPMAutolearnFailed", "DPMAutolearn.StopDPMAutolearnFailed" },
                {"PopupMessage.DPMAutolearnAborted", "PopupMessage.DPMAutolearnAborted" },
                {"DpmAutolearn.TestRecordingAbortedForDisconnection", "DpmAutolearn.TestRecordingAbortedForDisconnection" }
            };
        }
    }
}
