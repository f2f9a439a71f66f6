/*
 * Backs a popup that lists selectable devices, with their slaves, for an update package. It runs
 * in one of two modes, chosen by whether a results dictionary is supplied. Without results, OK is
 * enabled once any device or slave is checked. OK then executes the supplied send command with the
 * device collection and closes the popup. When a results dictionary is given, OK stays disabled.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Common.Interfaces;
using Common.Interfaces.DomainObjects;
using GalaSoft.MvvmLight.CommandWpf;
using Managers;
using ApplicationDiagnostics;
using UIController.Base;
using UIController.Controls;
using UIController.Helpers;
using UIController.ViewModels.Base;
using System.Collections.Generic;
using System.Linq;
using Common.Interfaces.Device;
using Common.Helpers;
using BaseInterfaces.Enums;

namespace UIController.ViewModels.Popups
{
    public class MultipleDevicesUpdatePackageViewModel : IvsPopupViewModelBase
    {
        #region Declarations

        /// <summary>
        /// Held only as ICommand; it is executed with the Devices collection as its parameter.
        /// </summary>
        private readonly ICommand _sendDataCommand;
        private ObservableCollection<SelectableDevice> _devices;
        private UserClassTypesEnum _currentUser;

        #endregion

        #region Properties

        public ICommand OkCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        public string PackageName { get; private set; }

        public Dictionary<string, string> ResultsMessages { get; private set; }

        public UserClassTypesEnum CurrentUser
        {
            get { return _currentUser; }
            set { _currentUser = value; }
        }

        public ObservableCollection<SelectableDevice> Devices
        {
            get { return _devices; }
            set
            {
                _devices = value;
                RaisePropertyChanged("Devices");
            }
        }

        #endregion

        public MultipleDevicesUpdatePackageViewModel(ObservableCollection<SelectableDevice> devices, RelayCommand<ObservableCollection<SelectableDevice>> sendDataCommand, string packageName, Dictionary<string, string> resultsDictionary, UserClassTypesEnum currentUserLevel)
        {
            PackageName = packageName;
            Devices = devices;
            ResultsMessages = resultsDictionary;
            _sendDataCommand = sendDataCommand;
            OkCommand = new RelayCommand(OkCommandExecuted, OkCommandCanExecute);
            CancelCommand = new RelayCommand(CancelCommandExecuted);
            CurrentUser = currentUserLevel;
        }

        #region Methods

        public void OkCommandExecuted()
        {
            // With no send command, OK simply closes the popup as confirmed.
            if (_sendDataCommand != null)
                _sendDataCommand.Execute(Devices);

            ClosePopup(true);
        }

        /// <summary>
        /// True when no results dictionary was supplied, meaning the popup is choosing devices
        /// rather than showing results.
        /// </summary>
        public bool ResultLaunch
        {
            get { return ResultsMessages == null; }
        }

        public bool OkCommandCanExecute()
        {
            if (ResultLaunch)
                return Devices.Any(item => item.IsChecked || (item.Slaves != null && item.Slaves.Any(slaveItem => slaveItem.IsChecked)));

            return false;
        }

        public void CancelCommandExecuted()
        {
            ClosePopup(false);
        }

        #endregion
    }
}
