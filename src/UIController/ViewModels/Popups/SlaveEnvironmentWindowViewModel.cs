/*
 * Drives the popup that edits a cluster slave's environment from this device. The constructor
 * opens a change session through the synchronization manager and takes the session's environment
 * as the object to edit. It clones that environment as a baseline, then gathers the slave's device
 * info, illuminators, pack track calibration and job list. While the view is loaded, parameter
 * change events record the XML names of changed parameters that need a device or GUI reset. OK
 * sends the environment and the illuminator if they differ, ends the session and closes the popup.
 * Any recorded parameter whose value really differs from the baseline then leads to a slave reset
 * prompt or a return to startup; Cancel and the close button only end the session, and the session
 * is ended at most once overall.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Xml;
using Common.Interfaces;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Device;
using Managers.PackTrack;
using GalaSoft.MvvmLight.CommandWpf;
using UIController.Base;
using UIController.ViewModels.Base;
using BaseInterfaces;
using BaseInterfaces.Enums;
using ApplicationDiagnostics;
using NetworkServer.Thrift;
using UIController.Helpers;
using Managers;
using Managers.Exceptions;
using Common;
using IIVSIlluminator = BaseInterfaces.IIVSIlluminator;
using ClusterRoleEnum = NetworkServer.Thrift.ClusterRoleEnum;

namespace UIController.ViewModels.Popups
{
    public class SlaveEnvironmentWindowViewModel:IvsPopupViewModelBase
    {
        #region Fields

        /// <summary>
        /// Shown in the illuminator list for illuminators with a null or empty name, and selected
        /// when no illuminator info exists. The SelectedIlluminator setter reads this text as
        /// meaning a nameless illuminator, so an illuminator actually named this way cannot be
        /// picked by name.
        /// </summary>
        private const string EMPTY_ILLUMINATOR_NAME = "other";

        
        private string _jobListNewSelectedItem;
        private IPackTrackCalibrationInfo _packTrackCalibratinInfo;
        /// <summary>
        /// Clone taken right after the session starts. It is the baseline for both the
        /// whole-environment compare in OK and the per-parameter compares in the reset checks.
        /// </summary>
        private IEnvironmentType _enviromentCopy;

        /// <summary>
        /// XML element names of parameters marked as needing a device reset that changed while the
        /// view was loaded, each name once. Names, not objects, are kept, so parameters with the
        /// same element name anywhere in the tree share one entry.
        /// </summary>
        private readonly IList<string> _changedNeedResetParamList = new List<string>();
        /// <summary>
        /// Same as the list above, for parameters marked as needing a GUI reset.
        /// </summary>
        private readonly IList<string> _changedNeedGUIResetParamList = new List<string>();

        private IEnvironmentType _environment;
        private ICommand _closeButtonCommand;
        private string _selectedIlluminator;
        /// <summary>
        /// Together these gate every call that ends the change session. _sessionAlreadyClosed is
        /// set by whichever path ends it first, so later paths skip the call.
        /// </summary>
        private bool _sessionAlreadyActive;
        private bool _sessionAlreadyClosed;
        /// <summary>
        /// Filled by the slave illuminator query, or null when the slave lacks that feature. Null
        /// disables the illuminator list and forces DeviceIlluminator to null.
        /// </summary>
        private IList<IIVSIlluminator> AvailableUserIlluminators;
        /// <summary>
        /// The illuminator active on the slave when the popup opened; OK sends DeviceIlluminator
        /// only when it is a different object from this one.
        /// </summary>
        private IIVSIlluminator CurrentUserIlluminator;
        private List<IJobListItem> SlaveJobsList;
        private IClusterIdentifier ClusterIdentifier;
        /// <summary>
        /// Handle of the change session opened in the constructor. Its domain object is the
        /// environment being edited, and the whole handle is sent back on OK.
        /// </summary>
        private Managers.DomainObjectEditingInfo<IEnvironmentBase> EditingInfo;

        #endregion

        #region Constructors

        /// <summary>
        /// Order matters here. The environment must exist before the job list init writes its
        /// startup job into it, and Device must be set before that init checks it. The illuminator
        /// fields must be filled before InitIlluminatorsList reads them.
        /// </summary>
        public SlaveEnvironmentWindowViewModel(IClusterIdentifier clusterIdentifier)
        {
            _sessionAlreadyActive = false;
            _sessionAlreadyClosed = false;

            ClusterIdentifier = clusterIdentifier;
            // Opens the change session; it must later be ended by OK, Cancel, the close button or
            // the OK failure path.
            EditingInfo = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.BeginSlaveDeviceEnvironmentChangeSession(clusterIdentifier);

            Environment = EditingInfo.DomainObject as IEnvironmentType;
            // Snapshot taken before any edit, so OK can tell whether anything changed.
            _enviromentCopy = Environment.Clone() as IEnvironmentType;

            OkCommand = new RelayCommand(OkCommandExecuted, CanOkCommandExecute);
            CancelCommand = new RelayCommand(CancelCommandExecuted);

            // When this device is a cluster master, the edited slave is looked up among its slaves
            // by cluster identifier; otherwise the user's own device serves as Device.
            if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.AsMaster != null)
            {
                var slave = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.AsMaster.ClusterSlaves.FirstOrDefault(s => s.Theorical.ClusterIdentifier == clusterIdentifier);
                // An online slave supplies a live device object; otherwise a placeholder slave
                // device is built from the slave's family and model names.
                if (slave.OnlineDevice != null)
                {
                    Device = slave.OnlineDevice;
                }
                else 
                {
                    Device = new DomainObjects.Devices.IVSDevice(enumDeviceRoleReduced.Slave, WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.ClusterOperatingMode, null, null, null);
                    (Device as DomainObjects.Devices.IVSDevice).FamilyName = slave.FamilyName;
                    (Device as DomainObjects.Devices.IVSDevice).ModelName = slave.ModelName;
                    // If the slave reports generic device info, those values overwrite the
                    // placeholder's fields, family and model included.
                    if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.HasFunctionalityImplemented("GenericDeviceInfoSlave"))
                    { 
                        Managers.GenericDeviceInfo.IGenericDeviceInfo genericDeviceInfo = null;
                        if ((genericDeviceInfo = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.GenericDeviceInfoSlave(clusterIdentifier)) != null)
                        {
                            (Device as DomainObjects.Devices.IVSDevice).BootVersion = genericDeviceInfo.BootVersion;
                            (Device as DomainObjects.Devices.IVSDevice).VLVersion = genericDeviceInfo.VlVersion;
                            (Device as DomainObjects.Devices.IVSDevice).MVLVersion = genericDeviceInfo.MvlVersion;
                            (Device as DomainObjects.Devices.IVSDevice).FamilyName = genericDeviceInfo.Family;
                            (Device as DomainObjects.Devices.IVSDevice).JobXsdVersion = genericDeviceInfo.JobSchemaVersion;
                            (Device as DomainObjects.Devices.IVSDevice).LoaderVersion = genericDeviceInfo.LoaderVersion;
                            (Device as DomainObjects.Devices.IVSDevice).ModelName = genericDeviceInfo.ModelName;
                            (Device as DomainObjects.Devices.IVSDevice).DeviceName = genericDeviceInfo.Name;
                            (Device as DomainObjects.Devices.IVSDevice).RecoveryVersion = genericDeviceInfo.RecoveryVersion;
                            (Device as DomainObjects.Devices.IVSDevice).SerialNumber = genericDeviceInfo.SerialNumber;
                            (Device as DomainObjects.Devices.IVSDevice).SoftwareVersion = genericDeviceInfo.SoftwareVersion;
                            (Device as DomainObjects.Devices.IVSDevice).StartUpResult = genericDeviceInfo.StartUpResult;
                            (Device as DomainObjects.Devices.IVSDevice).StatusEnum = genericDeviceInfo.Status;

                            // Maps the reported cluster role onto the reduced device role, with
                            // Auto becoming Standalone. Any other value throws, so construction of
                            // this view model fails.
                            switch (genericDeviceInfo.Role)
                            {
                                case ClusterRoleEnum.Master:
                                    (Device as DomainObjects.Devices.IVSDevice).SetDeviceRoleReducedFromInfo(enumDeviceRoleReduced.Master, true);
                                    break;
                                case ClusterRoleEnum.Slave:
                                    (Device as DomainObjects.Devices.IVSDevice).SetDeviceRoleReducedFromInfo(enumDeviceRoleReduced.Slave, true);
                                    break;
                                case ClusterRoleEnum.Auto:
                                    (Device as DomainObjects.Devices.IVSDevice).SetDeviceRoleReducedFromInfo(enumDeviceRoleReduced.Standalone, true);
                                    break;
                                default:
                                    throw new NotImplementedException();
                            }
                        }
                    }
                }
            }
            else
            {
                Device = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice;
            }


            // The out parameters fill both the available list and the current illuminator.
            // DeviceIlluminator starts as the current one and is resolved again by name in
            // InitIlluminatorsList.
            if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.HasFunctionalityImplemented("IlluminatorSlaveInfo"))
            {
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.GetUserIlluminatorInfoSlave(clusterIdentifier, out AvailableUserIlluminators, out CurrentUserIlluminator);
                DeviceIlluminator = CurrentUserIlluminator;
            }
            else
            {
                AvailableUserIlluminators = null;
                DeviceIlluminator = null;
            }

            // Stays null when the slave lacks pack track info.
            if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.HasFunctionalityImplemented("PackTrackSlaveInfo"))
            {
                PackTrackCalibratinInfo = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.PackTrackGetLastCalibrationInfoSlave(clusterIdentifier);
            }
            else
            {
                PackTrackCalibratinInfo = null;
            }

            // Fetched before InitSlaveJobList, which reads it.
            SlaveJobsList = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.GetJobListSlave(clusterIdentifier);
            InitSlaveJobList(clusterIdentifier);
            InitIlluminatorsList();
        }
        #endregion

        /// <summary>
        /// Must be called by the view on load and unload. Only edits made while loaded are
        /// recorded, so an edit made while unloaded cannot by itself trigger a reset prompt or a
        /// return to startup.
        /// </summary>
        public void ViewLoadStateChanged(bool loaded)
        {
            if (loaded)
            {
                ((IParamChangedNotificatorObject)Environment).ParamChangedEvent += Environment_ParamChangedEvent;
            }
            else
            {
                ((IParamChangedNotificatorObject)Environment).ParamChangedEvent -= Environment_ParamChangedEvent;
            }
        }

        /// <summary>
        /// Reads the changed entry by name from its parent object and, by its reset marker, adds
        /// its XML element name to the device-reset or GUI-reset list. The Contains checks keep
        /// each name once, so repeated edits of one parameter add nothing. Parameters with any
        /// other reset marker are ignored.
        /// </summary>
        private void Environment_ParamChangedEvent(string parameterName, IParamTool<string, object> parameterSerializationBaseParentObject)
        {
            if (((parameterSerializationBaseParentObject[parameterName] as IParam).NeedReset == NeedResetEnum.Device) && !_changedNeedResetParamList.Contains((parameterSerializationBaseParentObject[parameterName] as XmlElement).Name))
            {
                _changedNeedResetParamList.Add((parameterSerializationBaseParentObject[parameterName] as XmlElement).Name);
            }

            if (((parameterSerializationBaseParentObject[parameterName] as IParam).NeedReset == NeedResetEnum.Gui) && !_changedNeedGUIResetParamList.Contains((parameterSerializationBaseParentObject[parameterName] as XmlElement).Name))
            {
                _changedNeedGUIResetParamList.Add((parameterSerializationBaseParentObject[parameterName] as XmlElement).Name);
            }
        }

        private bool CanOkCommandExecute()
        {
            var ipAddress = ((Environment as IParamTool<string, object>)["ethernetSettings"] as IEthernetSettingsType).IpAddress.Split('.');
            var subnetMask = ((Environment as IParamTool<string, object>)["ethernetSettings"] as IEthernetSettingsType).SubnetMaskAddress.Split('.');
            var ipNotZero = false;
            foreach (var part in ipAddress)
            {
                var value = 0;
                if (int.TryParse(part, out value))
                {
                    if (value != 0)
                    {
                        ipNotZero = true;
                        break;
                    }
                }
            }

            var subnetNotZero = false;
            foreach (var part in subnetMask)
            {
                var value = 0;
                if (int.TryParse(part, out value))
                {
                    if (value != 0)
                    {
                        subnetNotZero = true;
                        break;
                    }
                }
            }

            return ipNotZero && subnetNotZero;
        }
        /// <summary>
        /// Rebuilds the display list from the available illuminators, showing nameless ones under
        /// the placeholder text, and selects the current illuminator's display name. Setting
        /// SelectedIlluminator also resolves DeviceIlluminator. With an empty available list the
        /// selector is disabled.
        /// </summary>
        private void InitIlluminatorsList()
        {
            Illuminators = new ObservableCollection<string>();

            if (AvailableUserIlluminators != null)
            {
                foreach (var illuminator in AvailableUserIlluminators)
                {
                    Illuminators.Add(string.IsNullOrEmpty(illuminator.Name) ? EMPTY_ILLUMINATOR_NAME : illuminator.Name);
                }

                // Selecting by name makes DeviceIlluminator the first available illuminator with
                // that name, which can be a different object from the current one if several share
                // the name.
                SelectedIlluminator = string.IsNullOrEmpty(CurrentUserIlluminator.Name) ? EMPTY_ILLUMINATOR_NAME : CurrentUserIlluminator.Name;
                IsIlluminatorsListEnabled = AvailableUserIlluminators.Any();
            }
            else
            {
                SelectedIlluminator = EMPTY_ILLUMINATOR_NAME;
                IsIlluminatorsListEnabled = false;
            }
        } 
        #region Properties

        /// <summary>
        /// Set only during initialization, and raises no change notification.
        /// </summary>
        public bool IsIlluminatorsListEnabled
        {
            get;
            set;
        }    
        public ObservableCollection<string> Illuminators
        {
            get;
            set;
        }
        /// <summary>
        /// Maps a display name back to an illuminator object. The placeholder text picks the first
        /// nameless illuminator, and any other text picks the first with that name. Without
        /// illuminator info DeviceIlluminator is always null; no property change is raised.
        /// </summary>
        public string SelectedIlluminator
        {
            get
            {
                return _selectedIlluminator;
            }
            set
            {
                _selectedIlluminator = value;
                if (AvailableUserIlluminators != null)
                {
                    if (value == EMPTY_ILLUMINATOR_NAME)
                    {
                        // A name with no matching available illuminator keeps the current one.
                        DeviceIlluminator = AvailableUserIlluminators.FirstOrDefault(s => string.IsNullOrEmpty(s.Name)) ?? DeviceIlluminator;
                    }
                    else
                    {
                        DeviceIlluminator = AvailableUserIlluminators.FirstOrDefault(s => s.Name == value) ?? DeviceIlluminator;
                    }
                }
                else
                {
                    DeviceIlluminator = null;
                }
            }
        }
        /// <summary>
        /// Created on first access and reused. Closing the window ends the session unless OK,
        /// Cancel or an earlier close already did.
        /// </summary>
        public ICommand CloseButtonCommand
        {
            get
            {
                return _closeButtonCommand ?? (_closeButtonCommand = new RelayCommand(OnWindowClose));
            }
        }

        /// <summary>
        /// Ends the change session at most once, using the flags shared with OK and Cancel; it does
        /// not close the popup itself.
        /// </summary>
        private void OnWindowClose()
        {
            if (!_sessionAlreadyActive && !_sessionAlreadyClosed)
            {
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.EndSlaveDeviceEnvironmentChangeSession(ClusterIdentifier);
                _sessionAlreadyClosed = true;
            }
        }
        
        /// <summary>
        /// Closes the popup as not accepted and ends the session; edits already made to Environment
        /// are not sent to the slave.
        /// </summary>
        private void CancelCommandExecuted()
        {
            ClosePopup(false);
            if (!_sessionAlreadyActive && !_sessionAlreadyClosed)
            {
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.EndSlaveDeviceEnvironmentChangeSession(ClusterIdentifier);
                _sessionAlreadyClosed = true;
            }
        }
        
        /// <summary>
        /// Runs in this order: send the environment if it differs from the baseline, end the
        /// session, send the illuminator if it changed, close the popup, then decide whether the
        /// slave needs a reset or the GUI a restart.
        /// </summary>
        private void OkCommandExecuted()
        {
            // Compared against the clone taken when the session opened.
            var changed = !Environment.EqualsDomainObject(_enviromentCopy);

            if (changed)
            {
                try
                {
                    // Sends the full session handle, whose domain object is the edited
                    // environment.
                    WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.SetEnvironmentSlave(EditingInfo, ClusterIdentifier);
                }
                catch(ManagersException ex)
                {
                    // The popup and the session both stay open here, so the user can try OK again
                    // or cancel.
                    DeviceSelectionHelper.ManageException(ex);
                    return;
                }
                catch (Exception ex)
                {
                    WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.EnvironmentSetFailed", "Text"));
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, "Cannot set environment: " + ex.ToString());
                    // Unlike the ManagersException path, this closes the popup as failed and ends
                    // the session.
                    ClosePopup(false);
                    OnWindowClose();
                    return;
                }
            }

            // Reached after a successful send or when nothing changed; it ends the session before
            // the illuminator is set.
            if (!_sessionAlreadyActive && !_sessionAlreadyClosed)
            {
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.EndSlaveDeviceEnvironmentChangeSession(ClusterIdentifier);
                _sessionAlreadyClosed = true;
            }


            bool illChanged = false;
            // The != operator on interface types compares references. Any object other than the
            // one read at construction counts as a change, including a different object with the
            // same name.
            if (Device != null && DeviceIlluminator != CurrentUserIlluminator)
            {
                illChanged = true;
                try
                {
                    WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.SetCurrentUserIlluminatorSlave(ClusterIdentifier, DeviceIlluminator);
                }
                catch (ManagersException ex)
                {
                    // A failed illuminator send clears illChanged, so it does not count toward the
                    // reset decision below; the environment result still does.
                    illChanged = false;
                    ClosePopup(false);
                    DeviceSelectionHelper.ManageException(ex);
                }
                catch (Exception ex)
                {
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, ex.ToString());
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, "Cannot set Slave illuminator.");
                    WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Cannot set illuminator."));
                    illChanged = false;
                    ClosePopup(false);
                }
            }

            ClosePopup(true);

            // Runs only when something was sent. An illuminator change alone leads somewhere only
            // if a recorded parameter also differs from the baseline, since both checks compare
            // Environment against the clone.
            if (changed || illChanged)
            {
                // A differing device-reset parameter takes precedence: the GUI-reset check in the
                // else branch is skipped, even if the user then answers No.
                if (RecursionCheckChangesIfNeedReset(Environment.Values))
                {
                    if (WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.EnvironmentChanged.Text"),
                            WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.EnvironmentChanged.Title"),
                            MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    {
                        // Tries a remote reset when the slave supports it; either way the app
                        // returns to startup after a Yes.
                        if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.HasFunctionalityImplemented("ResetSlave"))
                        {
                            try
                            {
                                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ResetSlave(ClusterIdentifier);
                            }
                            catch (NotImplementedException)
                            {
                                // A slave that reports reset as not implemented is handled like
                                // one without the feature: the user is told to restart it by hand.
                                WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.EnvironmentChanged.SlaveMustBeManuallyRestarted"));
                            }
                        }
                        else
                        {
                            WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.EnvironmentChanged.SlaveMustBeManuallyRestarted"));
                        }
                        WindowManager.Instance.GoToStartupAsync();
                    }
                }
                else if (RecursionCheckChangesIfNeedGuiReset(Environment.Values))
                {
                    // GUI-only changes need no slave reset, only a return to startup without
                    // asking.
                    WindowManager.Instance.GoToStartupAsync();
                }
            }

        }

        /// <summary>
        /// The illuminator OK will send; it starts as the current one and then follows
        /// SelectedIlluminator.
        /// </summary>
        public BaseInterfaces.IIVSIlluminator DeviceIlluminator
        {
            get;
            set;
        }

        /// <summary>
        /// Depth-first over the domain tree. True at the first recorded cold-reset parameter whose
        /// value differs from the copy; one that changed and was then changed back is passed over.
        /// Only string, int, double and bool values are compared.
        /// </summary>
        private bool RecursionCheckChangesIfNeedReset(ICollection<object> collection)
        {
            foreach (var item in collection)
            {
                if (item is IParam && (item as IParam).NeedReset == NeedResetEnum.Device
                    && _changedNeedResetParamList.Contains((item as XmlElement).Name))
                {
                    // The counterpart is the first parameter in the baseline with the same XML
                    // name and reset marker, found depth-first.
                    var itemCopy = RecoursiveFindParamByXmlName((item as XmlElement).Name, _enviromentCopy.Values, NeedResetEnum.Device);

                    if (item is IParam<string> && !(item as IParam<string>).Value.Equals((itemCopy as IParam<string>).Value))
                    {
                        return true;
                    }
                    if (item is IParam<int> && !(item as IParam<int>).Value.Equals((itemCopy as IParam<int>).Value))
                    {
                        return true;
                    }
                    if (item is IParam<double> && !(item as IParam<double>).Value.Equals((itemCopy as IParam<double>).Value))
                    {
                        return true;
                    }
                    if (item is IParam<bool> && !(item as IParam<bool>).Value.Equals((itemCopy as IParam<bool>).Value))
                    {
                        return true;
                    }
                }
                else if (item is IDomainObject)
                {
                    if (RecursionCheckChangesIfNeedReset((item as IDomainObject).Values))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Same walk as the device-reset check, but for GUI-reset parameters and their recorded
        /// names; OK consults it only when that check found nothing.
        /// </summary>
        private bool RecursionCheckChangesIfNeedGuiReset(ICollection<object> collection)
        {
            foreach (var item in collection)
            {
                if (item is IParam && (item as IParam).NeedReset == NeedResetEnum.Gui
                    && _changedNeedGUIResetParamList.Contains((item as XmlElement).Name))
                {
                    var itemCopy = RecoursiveFindParamByXmlName((item as XmlElement).Name, _enviromentCopy.Values, NeedResetEnum.Gui);

                    if (item is IParam<string> && !(item as IParam<string>).Value.Equals((itemCopy as IParam<string>).Value))
                    {
                        return true;
                    }
                    if (item is IParam<int> && !(item as IParam<int>).Value.Equals((itemCopy as IParam<int>).Value))
                    {
                        return true;
                    }
                    if (item is IParam<double> && !(item as IParam<double>).Value.Equals((itemCopy as IParam<double>).Value))
                    {
                        return true;
                    }
                    if (item is IParam<bool> && !(item as IParam<bool>).Value.Equals((itemCopy as IParam<bool>).Value))
                    {
                        return true;
                    }
                }
                else if (item is IDomainObject)
                {
                    if (RecursionCheckChangesIfNeedGuiReset((item as IDomainObject).Values))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Depth-first search for the first parameter with the given XML element name and reset
        /// marker; returns null when none matches. An item that is a domain object is searched into
        /// when it does not match itself.
        /// </summary>
        private IParam RecoursiveFindParamByXmlName(string xmlName, ICollection<object> collection, NeedResetEnum resettype)
        {
            foreach (var item in collection)
            {
                if (item is IParam && (item as IParam).NeedReset == resettype && (item as XmlElement).Name.Equals(xmlName))
                {
                    return item as IParam;
                }
                if (item is IDomainObject)
                {
                    var result = RecoursiveFindParamByXmlName(xmlName, (item as IDomainObject).Values, resettype);
                    if (result != null)
                        return result;
                }
            }
            return null;
        }
        #endregion

        #region Init

        /// <summary>
        /// Builds the job choices from the slave's named jobs and selects the environment's startup
        /// job. A startup job missing from the slave list is appended so the selection still shows.
        /// With no Device both are null.
        /// </summary>
        private void InitSlaveJobList(IClusterIdentifier clusterIdentifier)
        {
            if (Device != null)
            {
                JobsListNew = SetJobName(SlaveJobsList).ToList();

                if (Environment != null)
                {
                    // Goes through the setter, which writes the value back into the startupJob
                    // parameter.
                    JobListNewSelectedItem = Environment.StartupJobName;
                }
                else
                {
                    JobListNewSelectedItem = null;
                }

                if (!JobsListNew.Contains(JobListNewSelectedItem))
                {
                    JobsListNew.Add(JobListNewSelectedItem);
                }
            }
            else
            {
                JobsListNew = null;
                JobListNewSelectedItem = null;
            }
        }

        #endregion

        #region Helpers
        /// <summary>
        /// Lazily yields the names of jobs that have one, skipping null names; empty names are
        /// kept.
        /// </summary>
        private IEnumerable<string> SetJobName(IEnumerable<IJobListItem> jobsList)
        {
            foreach (var jobListItem in jobsList)
            {
                if (jobListItem.Name != null)
                {
                    yield return jobListItem.Name;
                }
            }
        }
        #endregion
        #region Binding Properties

        /// <summary>
        /// Null when the slave lacks pack track info; setting it notifies the view.
        /// </summary>
        public IPackTrackCalibrationInfo PackTrackCalibratinInfo
        {
            get { return _packTrackCalibratinInfo; }
            set
            {
                _packTrackCalibratinInfo = value;
                RaisePropertyChanged("PackTrackCalibratinInfo");
            }
        }
        public List<string> JobsListNew
        {
            get;
            set;
        }

        /// <summary>
        /// The online slave, a placeholder built from slave info, or the user's own device when it
        /// is not a master. It is checked for null before the job list and illuminator work.
        /// </summary>
        public IIVSDevice Device
        {
            get; 
            set; 
        }

        /// <summary>
        /// Setting a non-null value writes it into the environment's startupJob string parameter,
        /// so choosing a job edits the environment that OK compares and sends. Null leaves the
        /// parameter as it is.
        /// </summary>
        public string JobListNewSelectedItem
        {
            get { return _jobListNewSelectedItem; }
            set
            {
                _jobListNewSelectedItem = value;
                if(value != null && Environment != null)
                    (Environment as IParamTool<string, object>)["startupJob"].As<IParam<string>>().Value = value;
            }
        }

        /// <summary>
        /// The private setter keeps the cluster settings in step. A non-null environment exposes
        /// its cluster and that cluster's device configuration and notifies both; null clears both.
        /// No notification is raised for Environment itself.
        /// </summary>
        public IEnvironmentType Environment
        {
            get
            {
                return _environment;
            }
            private set
            {
                if (value != null)
                {
                    _environment = value;

                    CommonClusterSettings = (_environment as IEnvironmentBase).Cluster as IClusterType;
                    DeviceSettings = (_environment as IEnvironmentBase).Cluster.As<IClusterType>().DeviceClusterConfiguration;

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

        public IClusterType CommonClusterSettings
        {
            get;
            private set;
        }

        public INetworkDeviceType DeviceSettings
        {
            get;
            private set;
        }

        /// <summary>
        /// Created in the constructor, with CanOkCommandExecute deciding when it is enabled.
        /// </summary>
        public ICommand OkCommand
        {
            get;
            private set;
        }

        public ICommand CancelCommand
        {
            get;
            set;
        }

        #endregion
    }
}
