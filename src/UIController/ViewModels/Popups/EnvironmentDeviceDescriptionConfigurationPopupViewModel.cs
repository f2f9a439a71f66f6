/*
 * Backs a popup for editing the device environment inside a change session held by the
 * synchronization manager. The constructor records whether a session was already active, takes a
 * clone for later comparison, then begins the session and gets the editable environment. The
 * Environment setter derives the shared cluster settings and the device-specific settings: the
 * master's own configuration when no info object is given, or the slave entry matching the info's
 * network address. OK sends changes only when the environment differs from the clone. OK, Cancel
 * and window close each end the session only when this popup began it, and only once.
 */
using System;
using System.Windows.Input;
using Common.Helpers;
using Common.Interfaces;
using Common.Interfaces.DomainObjects;
using GalaSoft.MvvmLight.CommandWpf;
using Managers;
using Managers.Exceptions;
using ApplicationDiagnostics;
using UIController.Base;
using System.Linq;
using UIController.ViewModels.ClusterNetworkSetup;
using UIController.Helpers;
using UIController.ViewModels.Base;

namespace UIController.ViewModels.Popups
{
    public class EnvironmentDeviceDescriptionConfigurationPopupViewModel : IvsPopupViewModelBase
    {
        #region Declarations

        /// <summary>
        /// The environment being edited within the session.
        /// </summary>
        private IEnvironmentType _environment;
        /// <summary>
        /// Snapshot taken before the session begins; OK compares against it to decide whether
        /// anything changed.
        /// </summary>
        private IEnvironmentType _enviromentCopy;
        private ICommand _closeButtonCommand;
        /// <summary>
        /// True when a session was already open before this popup was created; the popup then never
        /// ends the session itself.
        /// </summary>
        private bool _sessionAlreadyActive;
        /// <summary>
        /// Set once this popup has ended the session, so OK or Cancel followed by the window-close
        /// command cannot end it twice.
        /// </summary>
        private bool _sessionAlreadyClosed;

        /// <summary>
        /// Null means the master's settings are edited; otherwise it must be a SlaveWrapper, whose
        /// address picks the slave entry.
        /// </summary>
        private object _info;

        #endregion

        #region Properties

        public Common.Interfaces.Device.IIVSDevice Device { get; set; }

        public IClusterType CommonClusterSettings { get; private set; }
        public INetworkDeviceType DeviceSettings { get; private set; }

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
                    // The "as" cast leaves CommonClusterSettings null if Cluster is not an
                    // IClusterType.
                    CommonClusterSettings = value.Cluster as IClusterType;

                    // differnce between Cluster Master and Cluster Slave
                    // Cluster Master hold information about its own info and slaves info
                    // Cluster Slave hold own info 

                    if (_info == null)
                    {
                        // Cluster Master condition
                        DeviceSettings = (value.Cluster as IClusterType).DeviceClusterConfiguration;                        
                    }
                    else
                    {
                        // FirstOrDefault takes the first entry with a matching address and gives
                        // null when none matches, so DeviceSettings can be null for an unknown
                        // slave.
                        var networkDeviceSettingsCollection = (value.Cluster as IClusterType).ClusterArray.ClusterConfigurations;
                        // Cluster Slave condition, in DeviceSettings set adequate slave
                        DeviceSettings = networkDeviceSettingsCollection.FirstOrDefault(s => s.ClusterReadingPointNetAddress == (_info as SlaveWrapper).ClusterReadingPointNetAddress);
                    }

                    // The derived properties have plain private setters, so the change
                    // notifications are raised here.
                    RaisePropertyChanged("CommonClusterSettings");
                    RaisePropertyChanged("DeviceSettings");
                }
                else
                {
                    // A null environment clears all three values together, so the bindings never
                    // show settings left over from an earlier environment.
                    _environment = null;
                    CommonClusterSettings = null;
                    DeviceSettings = null;

                    RaisePropertyChanged("CommonClusterSettings");
                    RaisePropertyChanged("DeviceSettings");
                }
            }
        }

        #endregion

        #region ICommands

        public ICommand OkCommand { get; private set; }

        public ICommand CancelCommand { get; set; }

        public ICommand CloseButtonCommand
        {
            get
            {
                // Created lazily on first access and reused after that.
                return _closeButtonCommand ?? ( _closeButtonCommand = new RelayCommand(OnWindowClose));
            }
        }

        #endregion

        #region Constructors

        public EnvironmentDeviceDescriptionConfigurationPopupViewModel(object info)
        {
            _info = info;
            // Read before this constructor begins its own session, so it reflects only a session
            // opened somewhere else.
            _sessionAlreadyActive = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.IsDeviceEnvironmentChangeSessionActive;
            OkCommand = new RelayCommand(OkCommandExecuted, CanOkCommandExecute);
            CancelCommand = new RelayCommand(CancelCommandExecuted);

            // The clone is taken before the session starts, so it holds the environment as it was
            // before any edit in this popup.
            _enviromentCopy = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.GetDeviceEnvironmentClone() as IEnvironmentType;

            Device = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice;         

            // Assigned last because the setter reads _info, which must already be set.
            Environment = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.BeginDeviceEnvironmentChangeSession() as IEnvironmentType;
        }

        #endregion

        #region Methods

        bool CanOkCommandExecute()
        {
            var ipAddress = (Environment["ethernetSettings"] as IEthernetSettingsType).IpAddress.Split('.');
            var subnetMask = (Environment["ethernetSettings"] as IEthernetSettingsType).SubnetMaskAddress.Split('.');
            bool flag = false;
            int temp;

            foreach (var item in ipAddress)
            {
                temp = 0;
                if (int.TryParse(item, out temp) && temp != 0)
                {
                    flag = true;
                    break;
                }
            }

            if (flag)
            {
                flag = false;
                foreach (var item in subnetMask)
                {
                    temp = 0;
                    if (int.TryParse(item, out temp) && temp != 0)
                    {
                        flag = true;
                        break;
                    }
                }

                if (flag)
                    return true;
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Ends the session when the window is closed, unless it was already open before the popup
        /// or has already been ended here.
        /// </summary>
        private void OnWindowClose()
        {
            if (!_sessionAlreadyActive && !_sessionAlreadyClosed)
            {
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.EndDeviceEnvironmentChangeSession();
                _sessionAlreadyClosed = true;
            }
        }

        private void CancelCommandExecuted()
        {
            // Cancel discards nothing explicitly; it closes the popup and then ends the session
            // this popup began.
            ClosePopup(false);

            if (!_sessionAlreadyActive && !_sessionAlreadyClosed)
            {                
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.EndDeviceEnvironmentChangeSession();
                _sessionAlreadyClosed = true;
            }
        }

        private void OkCommandExecuted()
        {
            ISynchronizationInformationExtended synchronizationInformation = null;
            // True when the environment differs from the clone; only then are changes sent.
            var changed = !Environment.EqualsDomainObject(_enviromentCopy);
            
            if (changed)
            {
                try
                {
                    // Commits the session's changes and receives the synchronization result, which
                    // is passed on below.
                    WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.SetDeviceEnvironmentChangeSessionChanges(out synchronizationInformation);
                }
                catch (ManagersException ex)
                {
                    // On a manager exception the helper reports it and the method returns early:
                    // the popup stays open and the session is not ended.
                    DeviceSelectionHelper.ManageException(ex);
                    return;
                }
                catch (Exception ex)
                {
                    WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.EnvironmentSetFailed", "Text"));
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, "Cannot set environment: " + ex.ToString());
                    // Other failures close the popup as failed and end the session.
                    ClosePopup(false);
                    // Calling OnWindowClose reuses its guard, so the session is ended only if this
                    // popup began it.
                    OnWindowClose();
                    return;
                }

                // Reached only after a successful send; an unchanged environment skips both the
                // send and this step.
                IJobInformationHelper.ManageIJobInformation(synchronizationInformation);
            }

            // Runs for changed and unchanged environments alike, so a session opened here is
            // always ended before the popup closes.
            if (!_sessionAlreadyActive && !_sessionAlreadyClosed)
            {
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.EndDeviceEnvironmentChangeSession();
                _sessionAlreadyClosed = true;
            }

            ClosePopup(true);
        }

        #endregion
    }
}
