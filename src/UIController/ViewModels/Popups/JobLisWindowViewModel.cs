/*
 * Backs a popup that lists the jobs stored on a device and lets the user save the current job
 * under a new or existing name, open or switch to a listed job, delete a job, or choose a job for
 * liquid lens recalibration. The constructor picks the action behind SaveJobCommand from the
 * ConfigurationPopupType, reads the user device's master, cluster and session state through
 * WindowManager's SynchronizationManager, and sets the default check boxes. Property setters
 * cascade: choosing master or slave reloads JobsListNew, toggling existing-file mode changes the
 * selection, and the selected job drives the startup-job option. Saving validates the name,
 * confirms overwrites, then saves on a slave, across the cluster or on the single device. The
 * other actions confirm a job change, start or switch a device session, and replace the main
 * content view.
 */
namespace UIController.ViewModels.Popups
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using ApplicationConfiguration;
    using BaseInterfaces;
    using BaseInterfaces.Enums;
    using Common.Enums;
    using Common.Interfaces;
    using Common.Interfaces.DomainObjects;
    using Common.Interfaces.Device;
    using ApplicationDiagnostics;
    using Managers;
    using Managers.Exceptions;
    using UIController.Base;
    using UIController.Commands;
    using UIController.Commands.Menu.File.Save;
    using UIController.Helpers;
    using UIController.ViewModels.Base;
    using UIController.WindowsInterfaces;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// All popup state lives in WPF-bound properties, and each setter raises PropertyChanged by a
    /// literal name. These strings must match the property names exactly, or bound controls stop
    /// updating without any error.
    /// </summary>
    public class JobLisWindowViewModel : IvsPopupViewModelBase
    {
        #region Fields

        /// <summary>
        /// Backing field for existing-file mode. New-file mode has no field of its own and is
        /// always the inverse of this flag.
        /// </summary>
        private bool _isEnableExistingFile;
        private bool _isSetAsStartupJobChecked;
        private ICommand _deleteJobCommand;

        private string _newJobName;
        private ObservableCollection<IJobListItem> _jobsListNew;
        private IJobListItem _jobListNewSelectedItem;
        private IIVSSlave _selectedSlave;
        private bool _isMasterChecked;
        private bool _isSlaveChecked;
        private bool _isClusterChecked;
        private bool _isSaveOnClusterChecked;
        private bool _isCloneOnClusterChecked;
        private ObservableCollection<IIVSSlave> _clusterSlaves;
        private bool _areMasterOptionsEnabled;
        private Visibility _setAsStartupJobVisibility;
        private Visibility _cloneMasterConfigurationVisibility;
        private bool _isCloneMasterConfigurationChecked;
        private bool _isAutomaticChecked;
        private ICommand _saveJobOnDeviceCommand;
        private ICommand _saveJobCommand;
        /// <summary>
        /// Set first in the constructor because later setters, such as IsMasterChecked and
        /// SelectedSlave, read it to decide whether the temporary job is removed from a freshly
        /// loaded list.
        /// </summary>
        private ConfigurationPopupType _configurationType;

        #endregion

        #region Properties

        public ICommand DeleteJobCommand
        {
            get
            {
                // Created on first read and then cached. The command receives the list item bound
                // as its command parameter and passes it to DeleteJobCommandExecute.
                return this._deleteJobCommand ?? (this._deleteJobCommand = new GalaSoft.MvvmLight.CommandWpf.RelayCommand<IJobListItem>(this.DeleteJobCommandExecute));
            }
        }

        /// <summary>
        /// Assigned in the constructor to one of two RelayCommands, depending on ConfigurationType.
        /// A type missing from the constructor's switch leaves it null.
        /// </summary>
        public ICommand SaveJobCommand
        {
            get { return this._saveJobCommand; }
            set
            {
                this._saveJobCommand = value;
                RaisePropertyChanged("SaveJobCommand");
            }
        }

        /// <summary>
        /// CanExecute test for the save-on-device command; every other popup type passes. For a
        /// save, the name must be non-null and free of Path.GetInvalidFileNameChars, and it must be
        /// non-empty unless an existing job is chosen. For example, "Job/1" fails on the slash, and
        /// "" fails in new-file mode.
        /// </summary>
        private bool CanExecuteSaveJobOnDevice()
        {
            if (ConfigurationType != ConfigurationPopupType.SaveOnDevice)
            {
                return true;
            }

            char[] invalidFileNameChars = Path.GetInvalidFileNameChars();

            // The name is only checked when saving as a new job. Existing-file mode with nothing
            // selected has no name at all (JobToSaveName is null), and then nothing can be saved.
            if (JobToSaveName == null)
            {
                return false;
            }

            // Existing-file mode skips the length check because the name comes from a listed job,
            // not from typing; the invalid-character test still applies to it.
            return (IsEnableExistingFile || JobToSaveName.Length != 0) 
                && invalidFileNameChars.All(t => !JobToSaveName.Contains(t));
        }

        /// <summary>
        /// Same rule as CanExecuteSaveJobOnDevice, exposed as a bindable property. NewJobName and
        /// IsEnableExistingFile raise notifications under this name, so bound controls re-evaluate
        /// when the name or the mode changes.
        /// </summary>
        public bool CanExecuteSaveJob
        {
            get
            {
                if (ConfigurationType != ConfigurationPopupType.SaveOnDevice)
                {
                    return true;
                }

                char[] invalidFileNameChars = Path.GetInvalidFileNameChars();

                if (JobToSaveName == null)
                {
                    return false;
                }

                return (IsEnableExistingFile || JobToSaveName.Length != 0) 
                    && invalidFileNameChars.All(t => !JobToSaveName.Contains(t));
            }
        }

        public ConfigurationPopupType ConfigurationType
        {
            get { return this._configurationType; }
            set
            {
                this._configurationType = value;
                RaisePropertyChanged("ConfigurationType");
            }
        }

        /// <summary>
        /// Holds a translation key, not display text. The constructor sets it, switching it to the
        /// recalibration key for StartRecalibration. It raises no change notification.
        /// </summary>
        public string DialogDescription { get; set; }

        /// <summary>
        /// Also notifies CanExecuteSaveJob, because in new-file mode JobToSaveName returns the
        /// typed name and so the validity of the save can change with each keystroke.
        /// </summary>
        public string NewJobName
        {
            get { return this._newJobName; }
            set
            {
                this._newJobName = value;
                RaisePropertyChanged("NewJobName");
                RaisePropertyChanged("CanExecuteSaveJob");
            }
        }

        /// <summary>
        /// True for every popup type except OpenFromDevice and SingleDeviceConfiguration, as set in
        /// the constructor. Raises no notification.
        /// </summary>
        public bool IsDeleteButtonHidden { get; set; }

        /// <summary>
        /// Name used by validation and by every save route. It is the typed NewJobName in new-file
        /// mode, otherwise the selected job's name, and null when existing-file mode has no
        /// selection.
        /// </summary>
        public string JobToSaveName
        {
            get
            {
                if (IsEnableNewFile)
                {
                    return NewJobName;
                }

                return this.JobListNewSelectedItem == null ? null : this.JobListNewSelectedItem.Name;
            }
        }

        /// <summary>
        /// Only a view of IsEnableExistingFile. Setting it runs that setter, so it also changes
        /// JobListNewSelectedItem and raises the existing-file and CanExecuteSaveJob notifications.
        /// </summary>
        public bool IsEnableNewFile
        {
            get { return !IsEnableExistingFile; }
            set
            {
                IsEnableExistingFile = !value;
                RaisePropertyChanged("IsEnableNewFile");
            }
        }

        /// <summary>
        /// Automatic mode picks no listed job: it turns existing-file mode off, which clears the
        /// selection, and it hides the startup option. Unchecking it switches to existing-file
        /// mode, which selects a job, and shows the option again.
        /// </summary>
        public bool IsAutomaticChecked
        {
            get
            {
                return this._isAutomaticChecked;
            }
            set
            {
                this._isAutomaticChecked = value;

                if (value)
                {
                    // Visibility is written after IsEnableExistingFile because that setter changes
                    // JobListNewSelectedItem, whose own setter also writes
                    // SetAsStartupJobVisibility. This order makes the value set here win.
                    IsEnableExistingFile = false; 
                    SetAsStartupJobVisibility = Visibility.Collapsed;
                }
                else
                {
                    IsEnableExistingFile = true;
                    SetAsStartupJobVisibility = Visibility.Visible;
                }
                RaisePropertyChanged("IsAutomaticChecked");
            }
        }
        /// <summary>
        /// Checking it loads the user device's job list, but only when a user device exists.
        /// Unchecking stores the flag and leaves the current list in place.
        /// </summary>
        public bool IsMasterChecked
        {
            get { return this._isMasterChecked; }
            set
            {
                this._isMasterChecked = value;

                if (value)
                {
                    IIVSDevice userDevice = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice;

                    if (userDevice != null)
                    {
                        JobsListNew = userDevice.JobsList.ToObservableCollection();

                        // When saving, the temporary job is removed from the freshly loaded list,
                        // so it is never offered as a target to save over.
                        if (ConfigurationType == ConfigurationPopupType.SaveOnDevice)
                        {
                            RemoveTempJob();
                        }
                    }
                }

                RaisePropertyChanged("IsMasterChecked");
            }
        }

        /// <summary>
        /// Checking it selects the user's slave device, and the SelectedSlave setter then loads
        /// that slave's jobs.
        /// </summary>
        public bool IsSlaveChecked
        {
            get { return this._isSlaveChecked; }
            set
            {
                this._isSlaveChecked = value;

                if (value)
                {
                    SelectedSlave = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserSlaveDevice;
                }

                RaisePropertyChanged("IsSlaveChecked");
            }
        }

        /// <summary>
        /// Clearing cluster save also clears clone-on-cluster, because SaveOnDevice reads the clone
        /// flag only inside the cluster-save branch.
        /// </summary>
        public bool IsSaveOnClusterChecked
        {
            get { return this._isSaveOnClusterChecked; }
            set
            {
                this._isSaveOnClusterChecked = value;

                if (!value)
                {
                    IsCloneOnClusterChecked = false;
                }
                RaisePropertyChanged("IsSaveOnClusterChecked");
            }
        }

        public bool IsCloneOnClusterChecked
        {
            get { return this._isCloneOnClusterChecked; }
            set
            {
                this._isCloneOnClusterChecked = value;
                RaisePropertyChanged("IsCloneOnClusterChecked");
            }
        }       
        
        public bool IsClusterChecked
        {
            get { return this._isClusterChecked; }
            set
            {
                this._isClusterChecked = value;
                RaisePropertyChanged("IsClusterChecked");
            }
        }

        public bool IsEnableExistingFile
        {
            get { return this._isEnableExistingFile; }
            set
            {
                // The current job is preferred when it is in the list; otherwise the first job is
                // used, and an empty list leaves nothing selected. UserDevice is not null-checked
                // here, as the constructor has already read it.
                if (value)
                {
                    IJobListItem oldJob = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.CurrentJobListItem;

                    // Uses == on interface references, which compares object identity. A listed
                    // job that only shares a name with CurrentJobListItem does not count as a
                    // match.
                    if (this.JobsListNew.Any(s => s == oldJob))
                    {
                        this.JobListNewSelectedItem = oldJob;
                    }
                    else
                    {
                        this.JobListNewSelectedItem = this.JobsListNew.FirstOrDefault();
                    }
                }
                else
                {
                    this.JobListNewSelectedItem = null;
                }

                this._isEnableExistingFile = value;

                // All three notifications are raised because IsEnableNewFile and CanExecuteSaveJob
                // are both computed from this flag and have no setters of their own that would
                // notify.
                RaisePropertyChanged("IsEnableNewFile");
                RaisePropertyChanged("IsEnableExistingFile");
                RaisePropertyChanged("CanExecuteSaveJob");
            }
        }

        /// <summary>
        /// Passed as the startup flag to every save, open and change-job call.
        /// JobListNewSelectedItem resets it whenever the selection changes.
        /// </summary>
        public bool IsSetAsStartupJobChecked
        {
            get { return this._isSetAsStartupJobChecked; }
            set
            {
                this._isSetAsStartupJobChecked = value;
                RaisePropertyChanged("IsSetAsStartupJobChecked");
            }
        }

        public bool IsCloneMasterConfigurationChecked
        {
            get { return this._isCloneMasterConfigurationChecked; }
            set
            {
                this._isCloneMasterConfigurationChecked = value;
                RaisePropertyChanged("IsCloneMasterConfigurationChecked");
            }
        }

        /// <summary>
        /// Replacing the collection raises JobsListNew. RemoveTempJob, RemoveDefaultJob and
        /// DeleteJobCommandExecute also edit it in place, and then only ObservableCollection's own
        /// change events tell the view.
        /// </summary>
        public ObservableCollection<IJobListItem> JobsListNew
        {
            get { return this._jobsListNew; }
            set
            {
                this._jobsListNew = value;
                RaisePropertyChanged("JobsListNew");
            }
        }

        /// <summary>
        /// A temporary job cannot be marked as startup here. Selecting one hides and unchecks the
        /// option, while any other selection, including null, shows it and checks it.
        /// </summary>
        public IJobListItem JobListNewSelectedItem
        {
            get { return this._jobListNewSelectedItem; }
            set
            {
                this._jobListNewSelectedItem = value;

                if (value != null && value.IsTemporary)
                {
                    SetAsStartupJobVisibility = Visibility.Collapsed;
                    IsSetAsStartupJobChecked = false;
                }
                else
                {
                    SetAsStartupJobVisibility = Visibility.Visible;
                    // Any selection change sets this back to true, so a manual uncheck made
                    // earlier does not survive choosing another job.
                    IsSetAsStartupJobChecked = true;
                }
                RaisePropertyChanged("JobListNewSelectedItem");
            }
        }

        /// <summary>
        /// Copy of the master's slave list, made in the constructor. It is null when the user
        /// device is not a master or when the popup was opened for a slave save.
        /// </summary>
        public ObservableCollection<IIVSSlave> ClusterSlaves
        {
            get { return this._clusterSlaves; }
            private set
            {
                this._clusterSlaves = value;
                RaisePropertyChanged("ClusterSlaves");
            }
        }

        /// <summary>
        /// Startup job name, read once from a cloned device environment in the constructor. It is
        /// null when no environment is returned.
        /// </summary>
        public string StratupJobName { get; private set; }

        public Visibility SetAsStartupJobVisibility
        {
            get { return this._setAsStartupJobVisibility; }
            set
            {
                this._setAsStartupJobVisibility = value;
                RaisePropertyChanged("SetAsStartupJobVisibility");
            }
        }

        public Visibility CloneMasterConfigurationVisibility
        {
            get { return this._cloneMasterConfigurationVisibility; }
            set
            {
                this._cloneMasterConfigurationVisibility = value;
                RaisePropertyChanged("CloneMasterConfigurationVisibility");
            }
        }
        
        /// <summary>
        /// False only when the popup was opened for a slave save, as set in the constructor.
        /// </summary>
        public bool AreMasterOptionsEnabled
        {
            get { return this._areMasterOptionsEnabled; }
            set
            {
                this._areMasterOptionsEnabled = value;
                RaisePropertyChanged("AreMasterOptionsEnabled");
            }
        }

        /// <summary>
        /// A null slave is stored, but it leaves JobsListNew unchanged and raises no notification.
        /// Only a non-null slave reloads the list and notifies.
        /// </summary>
        public IIVSSlave SelectedSlave
        {
            get { return this._selectedSlave; }
            set
            {
                this._selectedSlave = value;

                if (value != null)
                {
                    JobsListNew = value.JobsList.ToObservableCollection();

                    // When saving, the temporary job is removed from the slave's list too,
                    // matching the master path in IsMasterChecked.
                    if (ConfigurationType == ConfigurationPopupType.SaveOnDevice)
                    {
                        RemoveTempJob();
                    }
                    RaisePropertyChanged("SelectedSlave");
                }
            }
        }

        /// <summary>
        /// Used as the owner window of each message box shown by this view model.
        /// </summary>
        public Window OwnerWindow { get; set; }

        #endregion

        #region Constructor
        /// <summary>
        /// Order matters. ConfigurationType and the command come first, and the master or slave
        /// selection loads JobsListNew before any step that reads it. Then mode, name and
        /// description defaults are applied, temporary and default jobs are pruned, and
        /// recalibration switches to automatic mode last.
        /// </summary>
        public JobLisWindowViewModel(bool clusterSave, bool slaveSave, ConfigurationPopupType type, IJobType job)
        {
            ConfigurationType = type;

            // SaveOnDevice pairs the save action with CanExecuteSaveJobOnDevice. The four
            // job-opening types share SaveJobCommandExecute and CanExecureSaveJob, which dispatch
            // again on ConfigurationType.
            switch (type)
            {
                case ConfigurationPopupType.SaveOnDevice:
                    SaveJobCommand = new GalaSoft.MvvmLight.CommandWpf.RelayCommand(SaveOnDeviceCommandExecute, CanExecuteSaveJobOnDevice);
                    break;
                case ConfigurationPopupType.SingleDeviceConfiguration:
                case ConfigurationPopupType.OpenFromDevice:
                case ConfigurationPopupType.ChangeConfiguration:
                case ConfigurationPopupType.StartRecalibration:
                    SaveJobCommand = new GalaSoft.MvvmLight.CommandWpf.RelayCommand(SaveJobCommandExecute, CanExecureSaveJob);
                    break;
            }

            bool isSaveOnClusterCheckedByDefault;

            // With a job, the cluster default comes from its first task's general settings, so
            // Tasks needs at least one entry. Without a job, it comes from the device's nullable
            // cluster mode, and a null mode is not treated as synchronized.
            if (job != null)
            {
                isSaveOnClusterCheckedByDefault = job.Tasks[0].OperatingMode.GeneralSettings.ClusterOperatingMode == (int)EnumClusterOperatingMode.Synchronized;
            }
            else
            {
                EnumClusterOperatingMode? clusterOperatingMode = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.ClusterOperatingMode;
                isSaveOnClusterCheckedByDefault = clusterOperatingMode == EnumClusterOperatingMode.Synchronized && clusterOperatingMode.HasValue;
            }

            // The clone-master option is shown only when all of these hold: a save-on-device
            // popup, not a slave save, a master user device, and a session that is not a monitor
            // session.
            if (slaveSave || !WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.IsMaster ||
                type != ConfigurationPopupType.SaveOnDevice ||
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.SessionType == ConnectionModes.Monitor)
            {
                CloneMasterConfigurationVisibility = Visibility.Collapsed;
            }
            else
            {
                CloneMasterConfigurationVisibility = Visibility.Visible;
            }
            AreMasterOptionsEnabled = !slaveSave;

            if (!slaveSave && WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.IsMaster)
            {
                ClusterSlaves = new ObservableCollection<IIVSSlave>(WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.AsMaster.ClusterSlaves);
            }
            else
            {
                ClusterSlaves = null;
            }
            // Cluster save starts checked only on a master whose job, or whose device, is in
            // synchronized cluster mode.
            IsSaveOnClusterChecked = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.IsMaster && isSaveOnClusterCheckedByDefault;
            // Set after IsSaveOnClusterChecked, whose false case already clears it, so cloning
            // always starts unchecked whichever way cluster save was set.
            IsCloneOnClusterChecked = false;

            // Exactly one target is checked. Master and slave load JobsListNew through their
            // setters; the cluster choice loads no list here.
            if (clusterSave)
            {
                IsClusterChecked = true;
            }
            else if (slaveSave)
            {
                IsSlaveChecked = true;
            }
            else
            {
                IsMasterChecked = true;
            }

            // New-file mode is applied once the job list exists, which clears the selection. The
            // name field is then written directly, so NewJobName raises no notifications here.
            IsEnableNewFile = true;
            this._newJobName = string.Empty;
            IsSetAsStartupJobChecked = true;
            DialogDescription = "DpmAutolearn.CheckOneOfThe";

            // Dialogs that are not for saving always pick an existing job. An empty JobsListNew
            // leaves nothing selected.
            if (type != ConfigurationPopupType.SaveOnDevice)
            {
                IsClusterChecked = false;
                IsEnableExistingFile = true;
            }

            // OpenFromDevice and SingleDeviceConfiguration are the only types that keep the
            // temporary job listed. OpenFromDevice has its own handling for a temporary current
            // job.
            if (type != ConfigurationPopupType.OpenFromDevice && type != ConfigurationPopupType.SingleDeviceConfiguration)
            {
                RemoveTempJob();
            }

            // For saving, the default job is also removed from the list, so it is never offered as
            // an existing target.
            if (type == ConfigurationPopupType.SaveOnDevice)
            {
                RemoveDefaultJob();
            }

            // Recalibration starts in automatic mode. That turns existing-file mode off again and
            // clears the selection made just above for non-save popups.
            if (type == ConfigurationPopupType.StartRecalibration)
            {
                IsAutomaticChecked = true;
                DialogDescription = "LiquidLensRecalibration.ChooseOneOfThe";
            }

            IsDeleteButtonHidden = type != ConfigurationPopupType.OpenFromDevice && type != ConfigurationPopupType.SingleDeviceConfiguration;

            IEnvironmentBase environment = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.GetDeviceEnvironmentClone();

            if (environment != null)
            {
                StratupJobName = environment.StartupJobName;
            }
            else
            {
                StratupJobName = null;
            }	
        }

        #endregion

        #region Methods

        /// <summary>
        /// Removes only the first temporary job found and does nothing when there is none.
        /// JobsListNew must be non-null when this runs.
        /// </summary>
        private void RemoveTempJob()
        {
            IJobListItem tempJob = JobsListNew.FirstOrDefault(s => s.IsTemporary);

            if (tempJob != null)
            {
                JobsListNew.Remove(tempJob);
            }
        }

        /// <summary>
        /// Same as RemoveTempJob, but for the first job flagged as default.
        /// </summary>
        private void RemoveDefaultJob()
        {
            IJobListItem defaultJob = JobsListNew.FirstOrDefault(s => s.IsDefault);

            if (defaultJob != null)
            {
                JobsListNew.Remove(defaultJob);
            }
        }

        /// <summary>
        /// Deleting the startup job needs a Yes answer first. The device removal runs before the
        /// list is touched, so a failed removal is logged and reported, and the list is left as it
        /// was.
        /// </summary>
        private void DeleteJobCommandExecute(IJobListItem lisItem)
        {
            IEnvironmentBase environment = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.GetDeviceEnvironmentClone();

            if (environment.StartupJobName == lisItem.Name)
            {
                MessageBoxResult result = WindowManager.Instance.ShowMessageBox(this.OwnerWindow,
                        WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.RemoveStartupJobConfirmation", "Text"),
                        string.Empty, MessageBoxButton.YesNo);

                if (result == MessageBoxResult.No)
                    return;
            }

            try
            {
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.RemoveJob(lisItem.Name);
            }
            catch (Exception exc)
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, exc.ToString());
                WindowManager.Instance.ShowMessageBox(this.OwnerWindow, 
                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.CannotRemoveJob", "Text"));
                return;
            }

            // Removed locally first so the list is right even when no user device is available for
            // the reload below. When a device exists, the reload replaces the collection with the
            // device's current list.
            this.JobsListNew.Remove(lisItem);

            IIVSDevice device = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice;

            if (device != null)
            {
                JobsListNew = device.JobsList.ToObservableCollection();
            }

            // With no jobs left, the dialog falls back to new-file mode, since existing-file mode
            // would have no job to select.
            if (!this.JobsListNew.Any())
            {
                IsEnableNewFile = true;
            }
        }

        /// <summary>
        /// Closes the popup with true only when SaveOnDevice succeeds. Any refusal or failure,
        /// including answering No to an overwrite prompt, also closes it, but with false.
        /// </summary>
        private void SaveOnDeviceCommandExecute()
        {
            if (!SaveOnDevice())
            {
                this.ClosePopup(false);
                return;
            }

            this.ClosePopup(true);
        }

        /// <summary>
        /// Three phases. First confirm the target name. Then restore the device's last session mode
        /// if it differs. Then save through one of three routes: the user slave, the whole cluster
        /// when the master has cluster save checked, or the single device. Each failure shows a
        /// message and returns false, and a too-long name gets its own message.
        /// </summary>
        private bool SaveOnDevice()
        {
            // In existing-file mode a selected job always means an overwrite, so it is confirmed.
            // With no selection, the user is told to pick one and nothing is saved.
            if (IsEnableExistingFile)
            {
                if (this.JobListNewSelectedItem != null)
                {
                    MessageBoxResult result = WindowManager.Instance.ShowMessageBox(this.OwnerWindow,
                        WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.WantOverWriteJob", "Text"), string.Empty,
                        MessageBoxButton.YesNo);

                    if (result == MessageBoxResult.No)
                        return false;
                }
                else
                {
                    WindowManager.Instance.ShowMessageBox(this.OwnerWindow, 
                        WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.SelectAJobToOverwrite", "Text"));
                    return false;
                }
            }
            else
            {
                // A new name is checked by the shared PC-save validator, then compared with each
                // listed job using case-sensitive ordinal equality, so "Job1" and "job1" do not
                // match. The first match asks to overwrite and ends the loop.
                if (!SaveJobOnPCCommand.ValidateFileNameChars(this.JobToSaveName))
                {
                    return false;
                }

                foreach (IJobListItem item in this.JobsListNew)
                {
                    if (this.JobToSaveName.Equals(item.Name))
                    {
                        MessageBoxResult result = WindowManager.Instance.ShowMessageBox(this.OwnerWindow,
                                WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.WantOverWriteJob", "Text"),
                                string.Empty, MessageBoxButton.YesNo);

                        if (result == MessageBoxResult.No)
                            return false;

                        break;
                    }
                }
            }

            // The nullable session values are read once here. The monitor branch needs a monitor
            // session and a known last monitor mode. Otherwise, a known last configuration mode
            // selects the second branch.
            ConnectionModes? currentConnectionMode = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.SessionType;
            MonitorModes? lastDeviceMonitorMode = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.LastDeviceMonitorMode;
            ConfigurationModes? lastDeviceConfigurationMode = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.LastDeviceConfigurationMode;

            if (currentConnectionMode == ConnectionModes.Monitor && lastDeviceMonitorMode != null)
            {
                if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.LastDeviceMonitorMode !=
                    lastDeviceMonitorMode)
                {
                    // Monitor settings are rebuilt from application settings. Each GetValue result
                    // is cast to the exact type its field needs, such as uint for the poll timeout
                    // and byte for the scale factor.
                    var monitorSettings = new MonitorSettings
                        {
                            StatisticsDiagnosticsTransferEnabled = 
                            (bool)WindowManager.Instance.UIControllerComponent.SettingsManager.GetValue(SettingsManager.KnownProperties.EnabledStatisticsDiagnostics),
                            StatisticsDiagnosticsPollTimeout = 
                            (uint)WindowManager.Instance.UIControllerComponent.SettingsManager.GetValue(SettingsManager.KnownProperties.StatisticsDiagnosticsPollTimeout),
                            ImagesAndResultsTransferEnabled = 
                            (bool)WindowManager.Instance.UIControllerComponent.SettingsManager.GetValue(SettingsManager.KnownProperties.EnabledImgAndResTransfer),
                            PercentScaleFactor = 
                            (byte)WindowManager.Instance.UIControllerComponent.SettingsManager.GetValue(SettingsManager.KnownProperties.ImgScalingFactor)
                        };

                    try
                    {
                        WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ChangeDeviceMonitorSessionMode(lastDeviceMonitorMode.Value, monitorSettings);
                    }
                    catch (Exception exc)
                    {
                        // A failed mode change is handed to DeviceSelectionHelper and does not
                        // stop the save that follows.
                        DeviceSelectionHelper.ManageException(exc);
                    }
                }
            }
            else if (lastDeviceConfigurationMode != null)
            {
                if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.LastDeviceConfigurationMode !=
                    lastDeviceConfigurationMode)
                {
                    try
                    {
                        WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ChangeDeviceConfigurationSessionMode(WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.CurrentIar, lastDeviceConfigurationMode.Value);
                    }
                    catch (Exception exc)
                    {
                        // As in the monitor branch, a failed configuration mode change is reported
                        // by the helper and the save still runs.
                        DeviceSelectionHelper.ManageException(exc);
                    }
                }
            }

            // A user slave device takes precedence over the master and cluster choices. The job is
            // saved on that slave, addressed by its cluster identifier.
            if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserSlaveDevice != null)
            {
                try
                {
                    WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.SaveCurrentJobSlave(
                        WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserSlaveDevice.Theorical.ClusterIdentifier,
                        JobToSaveName, IsSetAsStartupJobChecked);
                }
                catch (JobListItemNameTooLongException) 
                {
                    WindowManager.Instance.ShowMessageBox(this.OwnerWindow, 
                        WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.JobNameTooLong", "Text"));
                    return false;
                }
                catch (Exception exc)
                {
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, exc.ToString());
                    WindowManager.Instance.ShowMessageBox(this.OwnerWindow, 
                        WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Cannot save job.", "Text"));
                    return false;
                }
            }
            else if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.IsMaster
                && this.IsSaveOnClusterChecked)
            {
                // Cloning first sends the current job to every cluster slave. A false return or a
                // non-empty unreachable list aborts the save with a message built from serial
                // numbers, for example "Slave: SN1 SN2 - failed", which is both logged and shown.
                if (IsCloneOnClusterChecked)
                {
                    IList<IIVSSlave> unreachableSlaves;

                    if (!WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.SendCurrentJobToSlaves(
                        WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.AsMaster.ClusterSlaves, out unreachableSlaves))
                    {
                        string message = unreachableSlaves.Aggregate("Slave: ", (current, device) => current + device.DetectedSerialNumber + " ");
                        message += "- failed";
                        WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, message);
                        WindowManager.Instance.ShowMessageBox(this.OwnerWindow, message);
                        return false;
                    }

                    if (unreachableSlaves != null && unreachableSlaves.Any())
                    { 
                            string message = unreachableSlaves.Aggregate("Slave: ", (current, device) => current + device.DetectedSerialNumber + " ");
                            message += "- failed";
                            WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, message);
                            WindowManager.Instance.ShowMessageBox(this.OwnerWindow, message);
                            return false;
                    }
                }
                // The cluster save reports per-slave failures through failedSlaves rather than by
                // throwing. Those slaves are listed by network address, and they make the save
                // count as failed even though the call itself returned normally.
                IList<IIVSSlave> failedSlaves;

                try
                {
                    WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.SaveClusterJob(JobToSaveName, IsSetAsStartupJobChecked, 
                        WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.AsMaster.ClusterSlaves, out failedSlaves);
                }
                catch (JobListItemNameTooLongException)
                {
                    WindowManager.Instance.ShowMessageBox(this.OwnerWindow, WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.JobNameTooLong", "Text"));
                    return false;
                }
                catch(Exception exc)
                {
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, exc.ToString());
                    WindowManager.Instance.ShowMessageBox(this.OwnerWindow, WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.SaveClusterJobFailure", "Text"));
                    return false;
                }

                if (failedSlaves != null && failedSlaves.Any())
                {
                    string failedSlavesClusterIds = string.Empty;
                    foreach (IIVSSlave device in failedSlaves)
                    {
                        failedSlavesClusterIds += device.Theorical.ClusterIdentifier.ClusterReadingPointNetAddress + " ";
                    }
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, "Cannot save cluster job " + JobToSaveName + " on slaves " + failedSlavesClusterIds);
                    WindowManager.Instance.ShowMessageBox(this.OwnerWindow, 
                        WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.SaveClusterJobFailureOnSlaves", "Text") + " " + failedSlavesClusterIds);
                    return false;
                }
            }
            else
            {
                // Used when there is no user slave, and when the device is not a master or cluster
                // save is unchecked: the current job is saved on the user device alone.
                try
                {
                    WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.SaveCurrentJob(JobToSaveName, IsSetAsStartupJobChecked);
                }
                catch (JobListItemNameTooLongException) 
                {
                    WindowManager.Instance.ShowMessageBox(this.OwnerWindow, WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.JobNameTooLong", "Text"));
                    return false;
                }
                catch (Exception exc)
                {
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, exc.ToString());
                    WindowManager.Instance.ShowMessageBox(this.OwnerWindow, 
                        WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Cannot save job.", "Text"));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Runs the action for the popup type. A false result returns early and keeps the popup
        /// open. Success closes the popup with false, and a type not handled in the switch closes
        /// it at once.
        /// </summary>
        private void SaveJobCommandExecute()
        {
            switch (ConfigurationType)
            {
                case ConfigurationPopupType.SingleDeviceConfiguration:
                case ConfigurationPopupType.OpenFromDevice:
                    if (!OpenFromDevice())
                    {
                        return;
                    }
                    break;
                case ConfigurationPopupType.ChangeConfiguration:
                    if (!ChangeConfiguration())
                    {
                        return;
                    }
                    break;
                case ConfigurationPopupType.StartRecalibration:
                    if (!StartLiquidLensRecalibration(IsAutomaticChecked))
                    {
                        return;
                    }
                    break;
            }

            this.ClosePopup(false);
        }

        /// <summary>
        /// Only the two open-type popups need a selected job in a non-empty list. Every other type,
        /// including the default case, is always enabled.
        /// </summary>
        private bool CanExecureSaveJob()
        {
            switch (ConfigurationType)
            {
                case ConfigurationPopupType.SaveOnDevice:
                    return true;

                case ConfigurationPopupType.SingleDeviceConfiguration:
                case ConfigurationPopupType.OpenFromDevice:
                    return this.JobListNewSelectedItem != null && this.JobsListNew.Any();

                case ConfigurationPopupType.ChangeConfiguration:
                    return true;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Succeeds without any call when the selected job is already the current one, compared by
        /// reference. In a monitor session the job is opened through the monitor-session helper.
        /// With no session the manager switches the device job. In any other session no call is
        /// made, and the result is still true.
        /// </summary>
        private bool ChangeConfiguration()
        {
            if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.CurrentJobListItem != JobListNewSelectedItem)
            {
                if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.SessionType ==
                    ConnectionModes.Monitor && WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.SessionType.HasValue)
                {
                    if (!DeviceSelectionHelper.OpenJobFromDeviceMonitorSession(JobListNewSelectedItem, IsSetAsStartupJobChecked))
                    {
                        WindowManager.Instance.ShowMessageBox(this.OwnerWindow, WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.CannotChangeCurrentJob", "Text"));
                        return false;
                    }
                }
                else if (!WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.SessionType.HasValue)
                {
                    if (!WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ChangeDeviceJob(JobListNewSelectedItem, IsSetAsStartupJobChecked))
                    {
                        WindowManager.Instance.ShowMessageBox(this.OwnerWindow, WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.CannotChangeCurrentJob", "Text"));
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Warns before leaving a temporary current job for a different selection. Any open session
        /// is disconnected, and the same device is set as user device again before the
        /// recalibration session starts. Automatic mode passes a null job, so no listed job is
        /// used.
        /// </summary>
        private bool StartLiquidLensRecalibration(bool isAutomaticChecked)
        {
            WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Verbose, "Enter StartLiquidLensRecalibration");

            // CurrentJobListItem is read without a null check, so the user device must have a
            // current job when this runs.
            if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.CurrentJobListItem.IsTemporary
                && WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.CurrentJobListItem != JobListNewSelectedItem)
            {
                MessageBoxResult result = WindowManager.Instance.ShowMessageBox(this.OwnerWindow, WindowManager.Instance.UIControllerComponent.
                    LanguagesManager.Translate("PopupMessage.RunningConfigurationChange", "Text"), WindowManager.Instance.UIControllerComponent.LanguagesManager.
                    Translate("PopupMessage.Attention", "Text"), MessageBoxButton.YesNo);

                if (result == MessageBoxResult.No)
                {
                    return false;
                }
            }

            // Only a non-null SessionType is treated as an open session that needs disconnecting.
            // The device reference is kept first so it can be restored as the user device
            // afterwards.
            if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.SessionType != null)
            {
                IIVSDevice device = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice;

                try
                {
                    WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.Disconnect();
                }
                catch (Exception exc)
                {
                    DeviceSelectionHelper.ManageException(exc);
                    return false;
                }

                if (!DeviceSelectionHelper.SetUserDevice(device))
                {
                    return false;
                }
            }

            IJobListItem job = isAutomaticChecked ? null : JobListNewSelectedItem;
            // The content area is reset before the session starts, so a start failure leaves it
            // reset and returns false.
            WindowManager.Instance.ResetContentPlaceholder(null, false, null, 0, null);

            ISynchronizationInformationExtended synchronizationInformationExtended;
            IImageAcquisitionRecipeBase imageAcquisitionRecipeBase;

            if (!DeviceSelectionHelper.StartLQLRecalibrationConfigurationSessionWithJob(job, out synchronizationInformationExtended, out imageAcquisitionRecipeBase))
            {
                return false;
            }

            WindowManager.Instance.SetContentPlaceholder(typeof(ILiquidLensRecalibrationView), false, imageAcquisitionRecipeBase, synchronizationInformationExtended.CurrentJob, isAutomaticChecked);  
            WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Verbose, "Exit StartLiquidLensRecalibration");
            return true;
        }

        /// <summary>
        /// Confirms a change away from the current job, using a different message when the current
        /// job is temporary. It then opens the selected job according to the session type. A
        /// monitor session is disconnected and replaced by a configuration session on the job. A
        /// configuration session opens the job within itself, and no session starts one. Any other
        /// session type throws NotSupportedException.
        /// </summary>
        private bool OpenFromDevice()
        {
            // Both branches skip the prompt when the selected job is the current one, compared by
            // reference.
            if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.CurrentJobListItem.IsTemporary)
            {
                if (JobListNewSelectedItem != WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.CurrentJobListItem)
                {
                    MessageBoxResult result = WindowManager.Instance.ShowMessageBox(this.OwnerWindow,
                        WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.ConfigurationWillBeChanged", "Text"),
                        WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"), MessageBoxButton.YesNo);

                    if (result == MessageBoxResult.No)
                    {
                        return false;
                    }
                }
            }
            else if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.CurrentJobListItem != JobListNewSelectedItem)
            {
                MessageBoxResult result = WindowManager.Instance.ShowMessageBox(this.OwnerWindow,
                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.RunningConfigurationChange", "Text"),
                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"), MessageBoxButton.YesNo);

                if (result == MessageBoxResult.No)
                {
                    return false;
                }
            }

            ISynchronizationInformationExtended synchronizationInformationExtended;
            // Initialized to null, while synchronizationInformationExtended relies on each branch
            // assigning it through an out parameter. The unsupported case throws instead of
            // assigning.
            IImageAcquisitionRecipeBase imageAcquisitionRecipeBase = null;

            if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.SessionType == ConnectionModes.Monitor &&
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.SessionType.HasValue)
            {
                // The device is captured before Disconnect so the same device can be set as user
                // device again before the configuration session starts.
                IIVSDevice device = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice;

                try
                {
                    WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.Disconnect();
                }
                catch (Exception exc)
                {
                    DeviceSelectionHelper.ManageException(exc);
                    return false;
                }

                if (!DeviceSelectionHelper.SetUserDevice(device))
                {
                    return false;
                }

                WindowManager.Instance.ResetContentPlaceholder(null, false, null, 0, null);

                if (!DeviceSelectionHelper.StartConfigurationSessionOnJob(JobListNewSelectedItem, IsSetAsStartupJobChecked, out synchronizationInformationExtended,
                    out imageAcquisitionRecipeBase))
                {
                    return false;
                }
            }
            else if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.SessionType == ConnectionModes.Configuration && 
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.SessionType.HasValue)
            {
                WindowManager.Instance.ResetContentPlaceholder(null, false, null, 0, null);

                if (!DeviceSelectionHelper.OpenJobFromDeviceConfigurationSession(JobListNewSelectedItem, IsSetAsStartupJobChecked, out synchronizationInformationExtended, 
                    out imageAcquisitionRecipeBase))
                {
                    return false;
                }
            }
            else if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.SessionType == null)
            {
                WindowManager.Instance.ResetContentPlaceholder(null, false, null, 0, null);

                if (!DeviceSelectionHelper.StartConfigurationSessionOnJob(JobListNewSelectedItem, IsSetAsStartupJobChecked, out synchronizationInformationExtended,
                    out imageAcquisitionRecipeBase))
                {
                    return false;
                }
            }
            else
            {
                throw new NotSupportedException();
            }

            // The configuration view receives the recipe and synchronization information produced
            // by whichever branch ran, along with the current automatic flag.
            WindowManager.Instance.SetContentPlaceholder(typeof(IConfigurationView), false, imageAcquisitionRecipeBase, 1, 
                synchronizationInformationExtended, IsAutomaticChecked);
            return true;
        }
        #endregion
    }
}
