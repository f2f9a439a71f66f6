/*
 * Backs a popup for editing the device environment and the user illuminator. The constructor
 * snapshots a clone of the environment, then opens a change session on the synchronization
 * manager, and the returned Environment is what the bindings edit. While the view is loaded, each
 * changed parameter flagged for a device or GUI reset has its XML name recorded. OK commits the
 * session if Environment differs from the clone, ends the session and applies a newly chosen
 * illuminator. After closing, it compares the recorded parameters with the clone to offer a device
 * reset or return to startup. The session is ended at most once, and only when it was not already
 * active before this popup opened.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Xml;
using Common;
using Common.Interfaces;
using Common.Interfaces.Device;
using Common.Interfaces.DomainObjects;
using Common.PopupManager;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Managers;
using Managers.Exceptions;
using Managers.PackTrack;
using UIController.Base;
using UIController.Commands.Menu.Device;
using UIController.Helpers;
using UIController.ViewModels.Base;
using BaseInterfaces;

namespace UIController.ViewModels.Popups
{
    public class EnvironmentWindowViewModel : IvsPopupViewModelBase
    {
        /// <summary>
        /// Shown in the list for an illuminator with an empty name, and mapped back to one in
        /// SelectedIlluminator.
        /// </summary>
        private const string EMPTY_ILLUMINATOR_NAME = "other";
        private string _jobListNewSelectedItem;
        
        private IPackTrackCalibrationInfo _packTrackCalibratinInfo;
        private ICommand _aquirePpiCommand;
        /// <summary>
        /// XML names of changed parameters flagged NeedResetEnum.Device; a name is stored once even if
        /// the parameter changes many times.
        /// </summary>
        private readonly IList<string> _changedNeedResetParamList = new List<string>();
        /// <summary>
        /// XML names of changed parameters flagged NeedResetEnum.Gui, each stored once.
        /// </summary>
        private readonly IList<string> _changedNeedGUIResetParamList = new List<string>();
        /// <summary>
        /// Snapshot taken before the session begins. It is the baseline for the equality test in OK
        /// and for both reset checks.
        /// </summary>
        private IEnvironmentType _enviromentCopy;

        private IEnvironmentType _environment;
        private ICommand _closeButtonCommand;
        private string _selectedIlluminator;

        /// <summary>
        /// True when another owner already had a change session open at construction. In that case
        /// this popup never ends the session.
        /// </summary>
        private bool _sessionAlreadyActive;
        /// <summary>
        /// Set once this popup has ended the session, so close, cancel and OK together end it only
        /// once.
        /// </summary>
        private bool _sessionAlreadyClosed;
        
        public EnvironmentWindowViewModel(IClusterIdentifier clusterIdentifier)
        {
            // Read before BeginDeviceEnvironmentChangeSession, which would otherwise make it true.
            _sessionAlreadyActive = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.IsDeviceEnvironmentChangeSessionActive;
              
            OkCommand = new RelayCommand(OkCommandExecuted, CanOkCommandExecute);
            CancelCommand = new RelayCommand(CancelCommandExecuted);

            _enviromentCopy = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.GetDeviceEnvironmentClone() as IEnvironmentType;
            Device = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice;
            // Starting value that OK compares with Device.CurrentUserIlluminator to detect a new
            // choice.
            DeviceIlluminator = Device.CurrentUserIlluminator;
           
           
            // The Environment setter also fills CommonClusterSettings and DeviceSettings from the
            // session object.
            Environment = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.BeginDeviceEnvironmentChangeSession() as IEnvironmentType;
            
            PackTrackCalibratinInfo = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.PackTrackCalibrationManager.LastPackTrackCalibrationInfo;

            // Must follow the Environment assignment, because InitJobList reads StartupJobName and
            // writes the startupJob parameter.
            InitJobList();
            InitIlluminatorsList();
        }

        /// <summary>
        /// Change tracking only runs between load and unload. Edits made in the constructor, such
        /// as setting startupJob, happen before the subscription.
        /// </summary>
        public void ViewLoadStateChanged(bool loaded)
        {
            if (loaded)
                ((IParamChangedNotificatorObject)Environment).ParamChangedEvent += Environment_ParamChangedEvent;
            else
                ((IParamChangedNotificatorObject)Environment).ParamChangedEvent -= Environment_ParamChangedEvent;
        }

        /// <summary>
        /// The lists are keyed by the parameter's XML element name, not by parameterName. For
        /// example, a Device-flagged parameter edited three times adds its name once.
        /// </summary>
        private void Environment_ParamChangedEvent(string parameterName, IParamTool<string, object> parameterSerializationBaseParentObject)
        {
            if ((parameterSerializationBaseParentObject[parameterName] as IParam).NeedReset == BaseInterfaces.Enums.NeedResetEnum.Device)
            {
                if (!_changedNeedResetParamList.Contains((parameterSerializationBaseParentObject[parameterName] as XmlElement).Name))
                    _changedNeedResetParamList.Add((parameterSerializationBaseParentObject[parameterName] as XmlElement).Name);
            }
            if ((parameterSerializationBaseParentObject[parameterName] as IParam).NeedReset == BaseInterfaces.Enums.NeedResetEnum.Gui)
            {
                if (!_changedNeedGUIResetParamList.Contains((parameterSerializationBaseParentObject[parameterName] as XmlElement).Name))
                {
                    _changedNeedGUIResetParamList.Add((parameterSerializationBaseParentObject[parameterName] as XmlElement).Name);
                }
            }
        }

        private bool CanOkCommandExecute()
        {
            string[] ip = (((IParamTool<string, object>)Environment)["ethernetSettings"] as IEthernetSettingsType).IpAddress.Split('.');
            string[] subnet = (((IParamTool<string, object>)Environment)["ethernetSettings"] as IEthernetSettingsType).SubnetMaskAddress.Split('.');
            bool canExecute = false;
            int val = 0;
            foreach (string ipPart in ip)
            {
                val = 0;
                if(int.TryParse(ipPart, out val))
                {
                    if (val != 0)
                    {
                        canExecute = true;
                        break;
                    }
                }
            }
            if (canExecute)
            {
                // The subnet mask is checked only after the IP address has passed.
                canExecute = false;
                foreach (string subnetPart in subnet)
                {
                    val = 0;
                    if (int.TryParse(subnetPart, out val))
                    {
                        if (val != 0)
                        {
                            canExecute = true;
                            break;
                        }
                    }
                }

                return canExecute;
            }
            return canExecute;
        }
        private void InitIlluminatorsList()
        {
            Illuminators = new ObservableCollection<string>();
            foreach (var illuminator in Device.AvailableUserIlluminators)
            {
                Illuminators.Add(string.IsNullOrEmpty(illuminator.Name) ? EMPTY_ILLUMINATOR_NAME : illuminator.Name);
            }
            // Assigning through the property also resolves DeviceIlluminator from the name.
            SelectedIlluminator = string.IsNullOrEmpty(Device.CurrentUserIlluminator.Name) ? EMPTY_ILLUMINATOR_NAME : Device.CurrentUserIlluminator.Name;
            // The list is disabled when the device offers no user illuminators.
            IsIlluminatorsListEnabled = Device.AvailableUserIlluminators.Any();
        }

        public bool IsIlluminatorsListEnabled { get; set; }

        public ObservableCollection<string> Illuminators { get; set; }

        public string SelectedIlluminator
        {
            get { return _selectedIlluminator; }
            // A name with no matching available illuminator keeps the current one. If several
            // match, the first one is picked.
            set
            {
                _selectedIlluminator = value;
                // The placeholder always resolves to an illuminator with an empty name. An
                // illuminator actually named "other" is never looked up by its name.
                if (value == EMPTY_ILLUMINATOR_NAME)
                {
                    DeviceIlluminator = Device.AvailableUserIlluminators.FirstOrDefault(s => string.IsNullOrEmpty(s.Name)) ?? DeviceIlluminator;
                    return;
                }
                DeviceIlluminator = Device.AvailableUserIlluminators.FirstOrDefault(s => s.Name == value) ?? DeviceIlluminator;
            }
        }

        public ICommand CloseButtonCommand
        {
            get { return _closeButtonCommand ?? (_closeButtonCommand = new RelayCommand(OnWindowClose)); }
        }

        /// <summary>
        /// Ends the session when this popup owns it and has not ended it yet. OK and the failure
        /// path in OK reach the same state.
        /// </summary>
        private void OnWindowClose()
        {
            if (!_sessionAlreadyActive && !_sessionAlreadyClosed)
            {
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.EndDeviceEnvironmentChangeSession();
                _sessionAlreadyClosed = true;
            }
        }

        /// <summary>
        /// Closing as not confirmed discards the edits, because
        /// SetDeviceEnvironmentChangeSessionChanges is never called.
        /// </summary>
        private void CancelCommandExecuted()
        {
            ClosePopup(false);
            if (!_sessionAlreadyActive && !_sessionAlreadyClosed)
            {
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.EndDeviceEnvironmentChangeSession();
                _sessionAlreadyClosed = true;
            }
        }

        private void OkCommandExecuted()
        {
            ISynchronizationInformationExtended iser = null;

            // Compares the whole edited environment with the snapshot. An edit that is undone
            // counts as no change, and the commit is skipped.
            bool environmentChanged = !Environment.EqualsDomainObject(_enviromentCopy);

            if (environmentChanged)
            {
                try
                {
                    // Commits the session edits. iser receives synchronization information, which
                    // is then passed to IJobInformationHelper.
                    WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.SetDeviceEnvironmentChangeSessionChanges(out iser);
                }
                catch (ManagersException ex)
                {
                    DeviceSelectionHelper.ManageException(ex);
                    // After a ManagersException, the popup and the session both stay open.
                    return;
                }
                catch (System.Exception ex)
                {
                    WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.EnvironmentSetFailed", "Text"));
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, "Cannot set environment: " + ex.ToString());
                    // Other failures close the popup as failed and end the session.
                    ClosePopup(false);
                    OnWindowClose();
                    return;
                }
                // Runs only after a successful commit.
                IJobInformationHelper.ManageIJobInformation(iser);
            }
            if (!_sessionAlreadyActive && !_sessionAlreadyClosed)
            {
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.EndDeviceEnvironmentChangeSession();
                _sessionAlreadyClosed = true;
            }

            bool illuminatorChanged = false;
            // Reference comparison, so choosing the same illuminator object counts as no change.
            if (Device != null && DeviceIlluminator != Device.CurrentUserIlluminator)
            {
                illuminatorChanged = true;
                try
                {
                    WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.SetCurrentUserIlluminator(DeviceIlluminator);
                }
                catch (ManagersException ex)
                {
                    // Clearing the flag makes the reset prompt below depend only on
                    // environmentChanged.
                    illuminatorChanged = false;
                    ClosePopup(false);
                    DeviceSelectionHelper.ManageException(ex);
                }
                catch (System.Exception ex)
                {
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, ex.ToString());
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, "Cannot set illuminator.");
                    WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Cannot set illuminator.", "Text"));
                    illuminatorChanged = false;
                    ClosePopup(false);
                }
            }

            //closing popup window
            ClosePopup(true);



            // Device-reset parameters take precedence. The GUI check runs only when no recorded
            // Device parameter differs.
            if (environmentChanged || illuminatorChanged)
            {
                if (RecursionCheckChangesIfNeedReset(((IParamTool<string, object>)Environment).Values))
                {
                    // A Yes answer starts the reset. A No answer leaves the committed changes
                    // without a reset.
                    if (WindowManager.Instance.ShowMessageBox(
                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.EnvironmentChanged.Text", "Text"),
                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.EnvironmentChanged.Title", "Text"),
                    MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    {

                        // BeginInvoke runs the reset on a thread-pool thread, and OK returns
                        // without waiting for it.
                        new System.Action(() =>
                        {
                            new ResetCommand(WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice).Execute(true);
                        }).BeginInvoke(null, null);
                    }
                }
                else
                {
                    if (RecursionCheckChangesIfNeedGuiReset(((IParamTool<string, object>)Environment).Values))
                    {
                        // Needs no confirmation, unlike the device reset.
                        WindowManager.Instance.GoToStartupAsync();
                    }
                }
            }
        }
        
        /// <summary>
        /// Illuminator chosen in the popup. It is applied only by OK.
        /// </summary>
        public IIVSIlluminator DeviceIlluminator { get; set; }

        /// <summary>
        /// Returns true at the first parameter that is flagged Ivs, recorded as changed and differs
        /// from the snapshot; a value changed and then changed back is passed over. Types other
        /// than string, int, double and bool are skipped.
        /// </summary>
        private bool RecursionCheckChangesIfNeedReset(ICollection<object> collection)
        {
            // Walks the edited tree depth first. Parameters are compared, and domain objects are
            // descended into.
            foreach (object obj in collection)
            {
                if (obj is IParam && (obj as IParam).NeedReset == BaseInterfaces.Enums.NeedResetEnum.Device && _changedNeedResetParamList.Contains((obj as XmlElement).Name))
                {
                    // The counterpart is looked up in the snapshot by XML name and the same reset
                    // flag.
                    IParam compareObject = RecoursiveFindParamByXmlName((obj as XmlElement).Name, ((IParamTool<string, object>)_enviromentCopy).Values, BaseInterfaces.Enums.NeedResetEnum.Device);
                    if (obj is IParam<string> && !(obj as IParam<string>).Value.Equals((compareObject as IParam<string>).Value))
                    {
                        return true;
                    }
                    if (obj is IParam<int> && !(obj as IParam<int>).Value.Equals((compareObject as IParam<int>).Value))
                    {
                        return true;
                    }
                    if (obj is IParam<double> && !(obj as IParam<double>).Value.Equals((compareObject as IParam<double>).Value))
                    {
                        return true;
                    }
                    if (obj is IParam<bool> && !(obj as IParam<bool>).Value.Equals((compareObject as IParam<bool>).Value))
                    {
                        return true;
                    }
                    // A matching parameter whose value is equal, or of another type, is not
                    // descended into.
                    continue;
                }
                // Objects that are not such parameters are searched only if they are domain
                // objects.
                if (obj is IDomainObject && RecursionCheckChangesIfNeedReset(((IParamTool<string, object>)(obj as IDomainObject)).Values))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Does the same walk as RecursionCheckChangesIfNeedReset, but for Gui-flagged parameters
        /// recorded in _changedNeedGUIResetParamList. It returns true at the first string, int,
        /// double or bool value that differs from the snapshot.
        /// </summary>
        private bool RecursionCheckChangesIfNeedGuiReset(ICollection<object> collection)
        {
            foreach (object obj in collection)
            {
                if (obj is IParam && (obj as IParam).NeedReset == BaseInterfaces.Enums.NeedResetEnum.Gui && _changedNeedGUIResetParamList.Contains((obj as XmlElement).Name))
                {
                    IParam compareObject = RecoursiveFindParamByXmlName((obj as XmlElement).Name, ((IParamTool<string, object>)_enviromentCopy).Values, BaseInterfaces.Enums.NeedResetEnum.Gui);
                    if (obj is IParam<string> && !(obj as IParam<string>).Value.Equals((compareObject as IParam<string>).Value))
                    {
                        return true;
                    }
                    if (obj is IParam<int> && !(obj as IParam<int>).Value.Equals((compareObject as IParam<int>).Value))
                    {
                        return true;
                    }
                    if (obj is IParam<double> && !(obj as IParam<double>).Value.Equals((compareObject as IParam<double>).Value))
                    {
                        return true;
                    }
                    if (obj is IParam<bool> && !(obj as IParam<bool>).Value.Equals((compareObject as IParam<bool>).Value))
                    {
                        return true;
                    }
                    continue;
                }
                if (obj is IDomainObject && RecursionCheckChangesIfNeedGuiReset(((IParamTool<string, object>)(obj as IDomainObject)).Values))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Depth-first search that returns the first parameter with this XML name and reset flag,
        /// or null if none matches. A same-named parameter with another flag is passed over.
        /// </summary>
        private IParam RecoursiveFindParamByXmlName(string xmlName, ICollection<object> collection, BaseInterfaces.Enums.NeedResetEnum resettype)
        {
            foreach (object obj in collection)
            {
                if (obj is IParam && (obj as IParam).NeedReset == resettype && (obj as XmlElement).Name.Equals(xmlName))
                {
                    return obj as IParam;
                }
                if (obj is IDomainObject)
                {
                    IParam model = RecoursiveFindParamByXmlName(xmlName, ((IParamTool<string, object>)(obj as IDomainObject)).Values, resettype);
                    if (model != null)
                    {
                        return model;
                    }
                }
            }
            return null;
        }

        private void InitJobList()
        {
            if (Device != null)
            {
                // Job names come from the device's job list, with null names left out.
                JobsListNew = SetJobName(Device.JobsList).ToList();

                 if (Environment != null)
                    JobListNewSelectedItem = Environment.StartupJobName;
                 else
                     JobListNewSelectedItem = null;

                // The startup job is appended when absent, so the list always holds the selection.
                // For example, with jobs A and B and startup job C, the list becomes A, B, C.
                if (!JobsListNew.Contains(JobListNewSelectedItem))
                    JobsListNew.Add(JobListNewSelectedItem);
            }
            else
            {
                // Without a device, the job list and its selection are both null.
                JobsListNew = null;
                JobListNewSelectedItem = null;
            }
        }

        /// <summary>
        /// Yields names lazily. Empty names are kept and only null ones are skipped.
        /// </summary>
        private IEnumerable<string> SetJobName(IEnumerable<IJobListItem> jobsList)
        {
            foreach (var jobListItem in jobsList)
            {
                if (jobListItem.Name == null) continue;
                yield return jobListItem.Name;
            }
        }

        public ICommand AquirePpiCommand
        {
            get
            {
                // Built once, for the user device at the time of first access.
                return (_aquirePpiCommand ??
                       (_aquirePpiCommand = new AcquirePPICommand(WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice)));
            }
        }

        public IPackTrackCalibrationInfo PackTrackCalibratinInfo
        {
            get
            {
                return _packTrackCalibratinInfo;
            }
            set
            {
                _packTrackCalibratinInfo = value;
                // Raised by hand, because the binding depends on a notification for this name.
                RaisePropertyChanged("PackTrackCalibratinInfo");
            }
        }

        public List<string> JobsListNew { get; set; }
        
        #region properties

        public IIVSDevice Device { get; set; }

        #region sidebar view properties

        public string JobListNewSelectedItem
        {
            get { return _jobListNewSelectedItem; }
            set
            {
                _jobListNewSelectedItem = value;
                // A null selection leaves the startupJob parameter unchanged. Any other value is
                // written straight into the session's environment.
                if (value != null && Environment != null)
                    (((IParamTool<string, object>)(Environment))["startupJob"] as IParam<string>).Value = value;
            }
        }
        #endregion

        public IEnvironmentType Environment
        {
            get { return _environment; }
            // Both branches notify for CommonClusterSettings and DeviceSettings, but not for
            // Environment itself.
            private set
            {
                if (value != null)
                {
                    _environment = value;
                    CommonClusterSettings = (value.Cluster as IClusterType);
                    // DeviceSettings is the device configuration of the same cluster object.
                    DeviceSettings = (value.Cluster as IClusterType).DeviceClusterConfiguration;
                    RaisePropertyChanged("CommonClusterSettings");
                    RaisePropertyChanged("DeviceSettings");
                }
                else
                {
                    _environment = null;
                    CommonClusterSettings = null;
                    DeviceSettings = null;
                    RaisePropertyChanged("CommonClusterSettings");
                    RaisePropertyChanged("DeviceSettings");
                }
            }
        }

        public IClusterType CommonClusterSettings { get; private set; }
        
        public INetworkDeviceType DeviceSettings { get; private set; }

        #endregion

        #region commands

        /// <summary>
        /// Enabled according to CanOkCommandExecute, which is set in the constructor.
        /// </summary>
        public ICommand OkCommand { get; private set; }
        public ICommand CancelCommand { get; set; }

        #endregion
    }
}
