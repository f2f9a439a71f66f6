/*
 * Pushes one package file to several online devices at once and waits for the synchronization
 * manager to report a result for each device. The constructor subscribes to two events. Discovery
 * updates keep OnlineDeviceModels sorted by serial number, and the upload-completed handler stores
 * the result dictionary and signals the auto-reset handle. customExecute has the user pick a
 * .package file, reads the manifest from the zip archive and builds SelectableDevice entries for a
 * selection popup. The popup returns the user's choice through _receiveDataCommand and
 * ReceiveData. The command then loads the package into memory streams, starts the upload and
 * blocks on the handle. Finally it stamps the manifest version onto devices that reported success,
 * reopens the popup with the results and returns to the startup view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Xml;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using BaseInterfaces;
using BaseInterfaces.Enums;
using UIController.Base;
using UIController.WindowsInterfaces;
using Microsoft.Win32;
using Managers.Commands;
using Common.PopupManager;
using Managers;
using Managers.Exceptions;
using Common;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using xml = System.Xml;
using System.Security.Cryptography;
using Common.Interfaces.Device;
using Common.Interfaces.DomainObjects;
using System.Threading;
using UIController.Helpers;
using UIController.Commands.Menu.Device;
using ApplicationConfiguration;

namespace UIController.Commands.Menu.Device
{
    public class MultipleDevicesUploadPackageCommand : 
        BaseUserCommand, Common.PopupManager.IPopupManagerClient, IDisposable
    {
        #region fields

        #region Private

        /// <summary>
        /// Relay command handed to the popup; invoking it calls ReceiveData, the only place
        /// _selectableDevices is assigned.
        /// </summary>
        ICommand _receiveDataCommand;
        /// <summary>
        /// Device list as returned by the popup; customExecute treats null or empty as a cancelled
        /// selection and later walks it again to stamp versions.
        /// </summary>
        ObservableCollection<SelectableDevice> _selectableDevices;
        /// <summary>
        /// Backing collection for OnlineDeviceModels; the discovery handler clears and refills this
        /// same instance instead of replacing it.
        /// </summary>
        ObservableCollection<IIVSDevice> _onlineDeviceModels;
        /// <summary>
        /// File name of the chosen package without its folder, shown in both popup displays.
        /// </summary>
        string _packageName; 
        /// <summary>
        /// Auto-reset handle that customExecute blocks on after starting the upload and that
        /// OnMultipleDevicesUploadPackageCompleted sets.
        /// </summary>
        private EventWaitHandle sem;
        /// <summary>
        /// Results keyed by a device's StandaloneAddress string, with translation IDs as values;
        /// "PopupMessage.MultiDeviceUpload.Success" marks a success.
        /// </summary>
        private Dictionary<string, string> _multipleDevicesUploadPackageResults;
        #endregion

        #region Static

        #endregion

        #region Events

        #endregion

        #endregion

        #region properties
        /// <summary>
        /// Users at Monitor level and above, as decided by the base class, may run this command.
        /// </summary>
        public override BaseInterfaces.Enums.UserClassTypesEnum RequiredUserLevel
        {
            get { return UserClassTypesEnum.Monitor; }
        }
        #endregion
        #region events
        /// <summary>
        /// Gives the popup manager its information-ID to translation-ID map; a new dictionary is
        /// built on each call.
        /// </summary>
        public IDictionary<string, string> GetPopupInformationIDsTranslationIDsDictionary()
        {
            return new Dictionary<string, string>
            {
                {"PopupMessage.UpdateFirmwareNotAvailable", "PopupMessage.UpdateFirmwareNotAvailable"},
                {"PopupMessage.ProblemInUpdate", "PopupMessage.ProblemInUpdate"},
                {"PopupMessage.UpdateFirmwareSuccessfully", "PopupMessage.UpdateFirmwareSuccessfully"},
                {"PopupMessage.PackageInformation:", "PopupMessage.PackageInformation"},
                {"PopupMessage.ConfirmPackageUpdate", "PopupMessage.ConfirmPackageUpdate"},

            };
        }
        public event EventHandler<PopupManagerClientPopupEventArgs> PopupEvent;

        
        #endregion

        #region constructor methods
        /// <summary>
        /// Constructor
        /// </summary>
        public MultipleDevicesUploadPackageCommand()
        {
            // The discovery event keeps the device list current, so customExecute can build the
            // popup list without querying, and the completion event is what releases the wait in
            // customExecute.
            WindowManager.Instance.UIControllerComponent.Managers.DiscoveryManager.OnlineDeviceModelsListUpdated += OnOnlineDeviceModelsListUpdated;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.MultipleDevicesUploadPackageCompleted += OnMultipleDevicesUploadPackageCompleted;
            _onlineDeviceModels = new ObservableCollection<IIVSDevice>();
            // Created unsignaled; with AutoReset, each Set lets exactly one WaitOne through and
            // then closes again.
            sem = new EventWaitHandle(false, EventResetMode.AutoReset);
            // A failed subscription is only logged; construction continues.
            if(!UIController.UIControllerManagers.PopupManager.PopupManager.Current.Subscribe(this))
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, "Cannot subscribe popup manager client.");
            }
            // The popup hands its device collection back through this command.
            _receiveDataCommand = new RelayCommand<ObservableCollection<SelectableDevice>>(ReceiveData);
        }
        /// <summary>
        /// Undoes the constructor's popup-manager subscription; a failure is logged only.
        /// </summary>
        protected override void concreteClassCustomDispose()
        {
            if (!UIController.UIControllerManagers.PopupManager.PopupManager.Current.Unsubscribe(this))
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, "Cannot unsubscribe popup manager client.");
            }
        }
        #endregion
        #region private methods

        protected override void customExecute(object parameter)
        {
            // Default package folder: it is offered as a place in the file dialog and compared
            // with the chosen file's folder.
            string devPackageFolder = new Managers.VersionManager().DevicePackagesFolder;
            // Read before the dialog so that the last custom folder can be offered in it.
            string customPath = GetCustomPath();

            base.customExecute(parameter);

            // Writes a default folder under the common application data folder into the firmware
            // path setting, only when that setting is empty.
            SetDefaultPath(ApplicationConfiguration.SettingsManager.KnownProperties.UpdateFirmwarePath);

            IList<string> files = null;
            List<Microsoft.Win32.FileDialogCustomPlace> places = new List<Microsoft.Win32.FileDialogCustomPlace>();
            places.Add(new Microsoft.Win32.FileDialogCustomPlace(devPackageFolder));
            // When the remembered custom folder still exists, it is added as a second place and
            // the dialog starts from the custom-path setting; otherwise the dialog starts from the
            // default path setting. Cancelling either dialog ends the command.
            if (!string.IsNullOrEmpty(customPath) && Directory.Exists(customPath))
            {

                places.Add(new Microsoft.Win32.FileDialogCustomPlace(customPath));
                if (!WindowManager.Instance.ShowOpenFileDialogBox("Package (*.package)|*.package", out files, false, ApplicationConfiguration.SettingsManager.KnownProperties.UpdateFirmwareCustomPath, places, false))
                {
                    return;
                }
            }
            else
            {
                if (!WindowManager.Instance.ShowOpenFileDialogBox("Package (*.package)|*.package", out files, false, ApplicationConfiguration.SettingsManager.KnownProperties.UpdateFirmwarePath, places, false))
                {
                    return;
                }
            }

            // Only the first selected file is used. A file outside the default package folder
            // makes its folder the new custom path; the comparison is an exact, case-sensitive
            // string match.
            string directory = Path.GetDirectoryName(files.First());
            if (!directory.Equals(devPackageFolder))
            {
                SetCustomPath(directory);
            }


            // The package is a zip archive whose "genesis.manifest" entry is read as XML.
            ZipFile zf = new ZipFile(files.First());


            ZipEntry zipEntry = zf.GetEntry("genesis.manifest");



            XmlDocument xmlDocument = new XmlDocument();

            xmlDocument.PreserveWhitespace = true;
            // A null XmlResolver keeps the loader from fetching external DTDs or entities while it
            // parses the manifest.
            xmlDocument.XmlResolver = null;

            xmlDocument.Load(zf.GetInputStream(zipEntry));
            List<MemoryStream> memoryStreams = new List<MemoryStream>();
            // Whether any multiPackage element exists decides later whether the file is sent whole
            // or split into its inner packages.
            var multiPackageNodes = xmlDocument.GetElementsByTagName("multiPackage");
            string version = null;
            // The version is optional. Without a version element, Item(0) is null, the member
            // access throws, and version stays null, which later skips version stamping.
            try
            {
                version = (xmlDocument.GetElementsByTagName("version").Item(0) as XmlElement).InnerText;
            }
            catch(Exception)
            {
            }
            // Every online device is wrapped with the manifest for the selection popup.
            var selectableDevices = new ObservableCollection<SelectableDevice>();
            foreach (IIVSDevice onlineDevice in OnlineDeviceModels)
            {
                selectableDevices.Add(new SelectableDevice(onlineDevice,xmlDocument));
            }
            _packageName = System.IO.Path.GetFileName(files.First());

            // The popup's result is false on cancel; a null or empty returned list also ends the
            // command before any upload.
            if (!WindowManager.Instance.ShowAsDialog(typeof(IMultipleDevicesUpdatePackagePopup), selectableDevices, _receiveDataCommand, _packageName, null, WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUser.Type)
                        || (this._selectableDevices == null)
                        || (this._selectableDevices.Count == 0))
            {
                return;
            }

            // Collects each checked device that has a Device, plus that entry's checked slaves
            // that have an online device; a slave is included even when its master entry is
            // unchecked.
            List<IIVSDevice> selectedDevicesList = new List<IIVSDevice>();
            foreach (var selectableDevice in this._selectableDevices)
            {
                if (selectableDevice.IsChecked && selectableDevice.Device != null)
                {
                    selectedDevicesList.Add(selectableDevice.Device);
                }
                    if (selectableDevice.Slaves != null)
                {
                    selectedDevicesList.AddRange(selectableDevice.Slaves.Where(currentSlave => currentSlave.IsChecked
                        && currentSlave.Slave != null && currentSlave.Slave.OnlineDevice != null).Select(currentSlave => currentSlave.Slave.OnlineDevice));
                }
            }

            // Clears any leftover signal so that the wait below only returns for this upload's
            // completion.
            sem.Reset();
            // Holds an empty result set until the completion handler replaces it.
            _multipleDevicesUploadPackageResults = new Dictionary<string, string>();
            if (multiPackageNodes.Count == 0)//simple package
            {
                // Simple package: the whole file's bytes go out as one stream.
                var buffer = System.IO.File.ReadAllBytes(files.First());
                var bufferStream = new MemoryStream(buffer);
                memoryStreams.Add(bufferStream);
            }
            else//multipackage
            {
                // Multipackage: each package element's name attribute names another entry in the
                // same zip. Entries are copied into memory streams in manifest order; for example,
                // two package elements give two streams.
                multiPackageNodes = xmlDocument.GetElementsByTagName("package");
                foreach (XmlNode node in multiPackageNodes)
                {
                    var packageName = (node as XmlElement).GetAttribute("name");
                    var packageEntry = zf.GetEntry(packageName);
                    var packageStream = new MemoryStream();
                    zf.GetInputStream(packageEntry).CopyTo(packageStream);
                    memoryStreams.Add(packageStream);
                }
            }
            // This notice is shown before the upload is started.
            WindowManager.Instance.ShowMessageBox(
                                WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.MultiDeviceUploadResetInformation"),
                                WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.MultiDeviceUploadResetInformationTitle"),
                                width: 340, heigth: 150);

            try
            {
                // Only starts the upload; the outcome arrives through the
                // MultipleDevicesUploadPackageCompleted event.
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.MultipleDevicesUploadPackage(memoryStreams, selectedDevicesList);
            }
            catch (ManagersException me)
            {
                // Both catch branches end the command without waiting or navigating to startup.
                DeviceSelectionHelper.ManageException(me);
                return;
            }
            catch (Exception ex)
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, ex.ToString());
                WindowManager.Instance.ShowMessageBox(
                                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.ProblemInUpdate"),
                                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.EnvironmentChanged.Title")
                                );
                return;
            }


            // Blocks this thread for up to 500,000 ms (8 minutes 20 seconds) until the completion
            // handler calls Set. On timeout only an error is shown, and the startup navigation
            // below still runs.
            if (!sem.WaitOne(500000))
            {
                WindowManager.Instance.ShowMessageBox(
                                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.MultiDeviceUpload.TimeLimitErrorInformation"),
                                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.MultiDeviceUpload.TimeLimitErrorInformationTitle"),
                                    System.Windows.MessageBoxButton.OK
                                );
            }
            else
            {
                if (version != null)
                {
                    foreach (var resultItem in _multipleDevicesUploadPackageResults)
                    {
                        // For each success, the key is matched against the StandaloneAddress of
                        // checked devices and then of their slaves, and the match gets the
                        // manifest version; a slave's check state is not tested here. The break at
                        // a device ends the whole scan for that key, while the break at a slave
                        // only ends that entry's slave loop.
                        if (resultItem.Value == "PopupMessage.MultiDeviceUpload.Success")
                        {
                            string key = resultItem.Key;
                            foreach (var selectableDevice in this._selectableDevices)
                            {
                                if (selectableDevice.IsChecked && selectableDevice.Device != null &&
                                    ((selectableDevice.Device as Common.Interfaces.IEthernetDevice).StandaloneAddress.ToString() == key))
                                {
                                    selectableDevice.Device.SoftwareVersion = version;
                                    break;

                                }
                                if (selectableDevice.Slaves != null)
                                {
                                    foreach (var currentSlave in selectableDevice.Slaves)
                                    {
                                        if (currentSlave.Slave != null && currentSlave.Slave.OnlineDevice != null
                                            && ((currentSlave.Slave.OnlineDevice as Common.Interfaces.IEthernetDevice).StandaloneAddress.ToString() == key))
                                            {
                                                currentSlave.Slave.OnlineDevice.SoftwareVersion = version;
                                                break;
                                            }
                                        }
                                }
                            }
                        }

                    }
                }

                // Reopens the same popup, now with the results dictionary, so that it can show
                // each device's outcome.
                WindowManager.Instance.ShowAsDialog(typeof(IMultipleDevicesUpdatePackagePopup), this._selectableDevices, _receiveDataCommand, _packageName, _multipleDevicesUploadPackageResults, WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUser.Type);
            }
            // Reached whether the upload completed or timed out; errors from the navigation are
            // only logged.
            try
            {
                WindowManager.Instance.GoToStartup(true);
            }
            catch (Exception ex)
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Disabled while a user device is selected; otherwise the base class decides.
        /// </summary>
        protected override bool customCanExecute(object parameter)
        {
            if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice != null)
                return false;
            return
               base.customCanExecute(parameter);
        }
        /// <summary>
        /// Invoked by the popup through _receiveDataCommand.
        /// </summary>
        private void ReceiveData(ObservableCollection<SelectableDevice> selectableDevices)
        { 
            this._selectableDevices = selectableDevices;
        }
        public ObservableCollection<IIVSDevice> OnlineDeviceModels
        {
            get { return this._onlineDeviceModels; }
            private set { this._onlineDeviceModels = value; }
        }
        /// <summary>
        /// Sorts by serial number, then refills the existing collection; Contains drops entries
        /// that are equal to one already added. Example: the serials C, A, B, A, where both A
        /// entries are the same object, give A, B, C.
        /// </summary>
        private void OnOnlineDeviceModelsListUpdated(IList<IIVSDevice> list)
        {
            var sourceList = list.OrderBy(x => x.SerialNumber).ToList();

            this._onlineDeviceModels.Clear();
            foreach (var iIVSDeviceModel in sourceList)
            {
                if (!this._onlineDeviceModels.Contains(iIVSDeviceModel))
                {
                    this._onlineDeviceModels.Add(iIVSDeviceModel);
                }
            }
        }
        /// <summary>
        /// Stores the results before Set, so that customExecute reads them only after it wakes.
        /// </summary>
        private void OnMultipleDevicesUploadPackageCompleted(Dictionary<string, string> results)
        {
            this._multipleDevicesUploadPackageResults = results;
            sem.Set();
        }
        
        /// <summary>
        /// Translation ID of the busy message shown while the command runs.
        /// </summary>
        public override string GetExecutionMessage()
        {
            return "UpdatingFirmware.BusyContent";
        }
        /// <summary>
        /// Only a null or empty setting is overwritten; an existing value is kept.
        /// </summary>
        private void SetDefaultPath(ApplicationConfiguration.SettingsManager.KnownProperties property)
        {
            if (string.IsNullOrEmpty((string)WindowManager.Instance.UIControllerComponent.SettingsManager.GetValue(property)))
            {
                WindowManager.Instance.UIControllerComponent.SettingsManager.SetValue(property, string.Format("{0}\\Velrara\\IVS UI\\DevicePackages"
                    , WindowManager.Instance.UIControllerComponent.VersionManager.CommonApplicationDataFolder));
                
            }

        }
        private void SetCustomPath(string path)
        {
            WindowManager.Instance.UIControllerComponent.SettingsManager.SetValue(ApplicationConfiguration.SettingsManager.KnownProperties.UpdateFirmwareCustomPath,path);
        }
        private string GetCustomPath()
        {
            return (string)WindowManager.Instance.UIControllerComponent.SettingsManager.GetValue(ApplicationConfiguration.SettingsManager.KnownProperties.UpdateFirmwareCustomPath);
        }
        /// <summary>
        /// Unsubscribes from the popup manager without checking the result.
        /// </summary>
        public void Dispose()
        {
            UIController.UIControllerManagers.PopupManager.PopupManager.Current.Unsubscribe(this);
     
        }
        #endregion
        protected override Managers.Managers getManagers()
        {
            return WindowManager.Instance.UIControllerComponent.Managers;
        }
    }
}
