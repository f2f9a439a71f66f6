/*
 * Holds the application settings for the settings popup and the views in one shared instance,
 * reached through Current, and keeps the images folder of each simulator in one stored string. The
 * constructor wraps each setting in a SettingsProperty bound to its known key. Simulator folders
 * are stored as "name=folder" entries joined by '|'. readSimulatorFolders parses them into a
 * dictionary, RefreshSimulatorsList turns them into rows for the popup, and InitSimulatorFolders
 * hands them to the simulators as start parameters. OK writes the rows back into that string, but
 * only when a row changed, applies them again and then closes. Cancel only notifies the settings
 * and closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using ApplicationConfiguration;
using Common.Interfaces;
using GalaSoft.MvvmLight.CommandWpf;
using UIController.Base;
using UIController.ViewModels.Base;

namespace UIController.ViewModels.Popups.UiSettingsViewModel
{
    /// <summary>
    /// The application settings shown in the settings popup and read by the views. Each setting is
    /// a SettingsProperty: while the popup is open its edits are kept until the popup closes with
    /// OK (saved) or Cancel (dropped); otherwise a change is saved at once. The one instance of the
    /// program is Current, which the settings popup shows each time it opens.
    /// </summary>
    public class UiSettingsViewModel : IvsPopupViewModelBase
    {
        /// <summary>
        /// Separates the simulators in the SimulatorImagesFolder setting ("name=folder|name=folder").
        /// </summary>
        private const char SIMULATOR_SEPARATOR = '|';
        /// <summary>
        /// Each entry is split at its first '=' into simulator name and folder, so a folder may
        /// itself contain '='.
        /// </summary>
        private const char SIMULATOR_FOLDER_SEPARATOR = '=';

        /// <summary>
        /// The one shared instance, assigned by the constructor and returned by every later read of
        /// Current.
        /// </summary>
        private static UiSettingsViewModel _current;
        private bool _isMonitorSreen;
        private bool _isPopupOpened;

        private UiSettingsViewModel()
        {
            // Assigned before the settings are built, so Current returns this object from here on;
            // Current calls the private constructor only while this is still null.
            _current = this;

            // Each setting wraps the key passed in, and a property name and its key name can
            // differ: CurrenMonitorTypeView reads MontorViewType, and IsLocalDbVisible reads
            // IsLoaclDbVisible.
            DisplayTimestamp = new SettingsProperty<bool>(SettingsManager.KnownProperties.DisplayTimestamp);
            ConsoleLogFolder = new SettingsProperty<string>(SettingsManager.KnownProperties.ConsoleLogFolder);
            UseDefaultConsoleLogFolder = new SettingsProperty<bool>(SettingsManager.KnownProperties.UseDefaultConsoleLogFolder);
            IsPackTrackInfoVisible = new SettingsProperty<bool>(SettingsManager.KnownProperties.IsPackTrackInfoVisible);
            IsLiquidLensRecalibratinInfoVisible = new SettingsProperty<bool>(SettingsManager.KnownProperties.IsLiquidLensRecalibratinInfoVisible);
            RamImagesSavePath = new SettingsProperty<string>(SettingsManager.KnownProperties.RamImagesSavePath);
            RunSimulatorOnStartup = new SettingsProperty<bool>(SettingsManager.KnownProperties.RunSimulatorOnStartup);
            IsDiscoveryPollingEnabled = new SettingsProperty<bool>(SettingsManager.KnownProperties.IsDiscoveryPollingEnabled);
            IsSerialDiscoveryEnabled = new SettingsProperty<bool>(SettingsManager.KnownProperties.IsSerialDiscoveryEnabled);
            ImageDbSize = new SettingsProperty<int>(SettingsManager.KnownProperties.ImageDbSize);
            FilmstripImageSavePath = new SettingsProperty<string>(SettingsManager.KnownProperties.FilmstripImageSavePath);
            EnabledImgAndResTransfer = new SettingsProperty<bool>(SettingsManager.KnownProperties.EnabledImgAndResTransfer);
            ImgScalingFactor = new SettingsProperty<byte>(SettingsManager.KnownProperties.ImgScalingFactor);
            IsConfigurationVisible = new SettingsProperty<bool>(SettingsManager.KnownProperties.IsConfigurationVisible);
            EnabledStatisticsDiagnostics = new SettingsProperty<bool>(SettingsManager.KnownProperties.EnabledStatisticsDiagnostics);
            StatisticsDiagnosticsPollTimeout = new SettingsProperty<uint>(SettingsManager.KnownProperties.StatisticsDiagnosticsPollTimeout);
            CurrenMonitorTypeView = new SettingsProperty<int>(SettingsManager.KnownProperties.MontorViewType);
            IsTerminalMonitorVisible = new SettingsProperty<bool>(SettingsManager.KnownProperties.IsTerminalMonitorVisible);
            IsLocalDbVisible = new SettingsProperty<bool>(SettingsManager.KnownProperties.IsLoaclDbVisible);
            EnterMonitorIsPlay = new SettingsProperty<bool>(SettingsManager.KnownProperties.EnterMonitorIsPlay);
            // One bool setting for each Serial_ key, each bound to the key of the same name.
            Serial_921600 = new SettingsProperty<bool>(SettingsManager.KnownProperties.Serial_921600);
            Serial_460800 = new SettingsProperty<bool>(SettingsManager.KnownProperties.Serial_460800);
            Serial_230400 = new SettingsProperty<bool>(SettingsManager.KnownProperties.Serial_230400);
            Serial_115200 = new SettingsProperty<bool>(SettingsManager.KnownProperties.Serial_115200);
            Serial_57600 = new SettingsProperty<bool>(SettingsManager.KnownProperties.Serial_57600);
            Serial_38400 = new SettingsProperty<bool>(SettingsManager.KnownProperties.Serial_38400);
            Serial_19200 = new SettingsProperty<bool>(SettingsManager.KnownProperties.Serial_19200);
            Serial_9600 = new SettingsProperty<bool>(SettingsManager.KnownProperties.Serial_9600);
            Serial_4800 = new SettingsProperty<bool>(SettingsManager.KnownProperties.Serial_4800);
            Serial_2400 = new SettingsProperty<bool>(SettingsManager.KnownProperties.Serial_2400);
            Serial_1200 = new SettingsProperty<bool>(SettingsManager.KnownProperties.Serial_1200);

            // Empty until RefreshSimulatorsList fills it, so an OK before any refresh finds no
            // changed row and leaves the stored folders untouched.
            Simulators = new ObservableCollection<SimulatorSettingsModel>();
            OkSetting = new RelayCommand(OnOkSetting);
            CancelSetting = new RelayCommand(OnCancelSetting);
        }

        public static UiSettingsViewModel Current
        {
            // The first read runs the constructor, which stores itself in _current; later reads
            // return that same instance, so all views share one set of settings.
            get { return _current ?? new UiSettingsViewModel(); }
        }

        #region Settings

        public SettingsProperty<bool> DisplayTimestamp { get; private set; }
        public SettingsProperty<string> ConsoleLogFolder { get; private set; }
        public SettingsProperty<bool> UseDefaultConsoleLogFolder { get; private set; }
        public SettingsProperty<bool> IsPackTrackInfoVisible { get; private set; }
        public SettingsProperty<bool> IsLiquidLensRecalibratinInfoVisible { get; private set; }
        public SettingsProperty<string> RamImagesSavePath { get; private set; }
        public SettingsProperty<bool> RunSimulatorOnStartup { get; private set; }
        public SettingsProperty<bool> IsDiscoveryPollingEnabled { get; private set; }
        public SettingsProperty<bool> IsSerialDiscoveryEnabled { get; private set; }
        public SettingsProperty<int> ImageDbSize { get; private set; }
        public SettingsProperty<string> FilmstripImageSavePath { get; private set; }
        public SettingsProperty<bool> EnabledImgAndResTransfer { get; private set; }
        public SettingsProperty<byte> ImgScalingFactor { get; private set; }
        public SettingsProperty<bool> IsConfigurationVisible { get; private set; }
        public SettingsProperty<bool> EnabledStatisticsDiagnostics { get; private set; }
        public SettingsProperty<uint> StatisticsDiagnosticsPollTimeout { get; private set; }
        public SettingsProperty<int> CurrenMonitorTypeView { get; private set; }
        public SettingsProperty<bool> IsTerminalMonitorVisible { get; private set; }
        public SettingsProperty<bool> IsLocalDbVisible { get; private set; }
        public SettingsProperty<bool> EnterMonitorIsPlay { get; private set; }
        public SettingsProperty<bool> Serial_921600 { get; private set; }
        public SettingsProperty<bool> Serial_460800 { get; private set; }
        public SettingsProperty<bool> Serial_230400 { get; private set; }
        public SettingsProperty<bool> Serial_115200 { get; private set; }
        public SettingsProperty<bool> Serial_57600 { get; private set; }
        public SettingsProperty<bool> Serial_38400 { get; private set; }
        public SettingsProperty<bool> Serial_19200 { get; private set; }
        public SettingsProperty<bool> Serial_9600 { get; private set; }
        public SettingsProperty<bool> Serial_4800 { get; private set; }
        public SettingsProperty<bool> Serial_2400 { get; private set; }
        public SettingsProperty<bool> Serial_1200 { get; private set; }

        #endregion

        /// <summary>
        /// The images folder of each simulator, as edited in the popup.
        /// </summary>
        public ObservableCollection<SimulatorSettingsModel> Simulators { get; private set; }

        /// <summary>
        /// True while the monitor view is the content of the main window.
        /// </summary>
        public bool IsMonitorSreen
        {
            get { return _isMonitorSreen; }
            set
            {
                _isMonitorSreen = value;
                RaisePropertyChanged("IsMonitorSreen");
            }
        }

        /// <summary>
        /// While true, setting edits wait for the popup to close.
        /// </summary>
        public bool IsPopupOpened
        {
            get { return _isPopupOpened; }
            set
            {
                _isPopupOpened = value;
                RaisePropertyChanged("IsPopupOpened");
            }
        }

        /// <summary>
        /// Raised as the popup closes, for the settings that keep (false) or drop (true) their
        /// edits; the popup window closes on IvsPopupViewModelBase.RequestClose, with the dialog
        /// result.
        /// </summary>
        public new event Action<bool> RequestClose;

        /// <summary>
        /// Saves the edits and closes the popup.
        /// </summary>
        public ICommand OkSetting { get; private set; }

        /// <summary>
        /// Drops the edits not yet saved and closes the popup.
        /// </summary>
        public ICommand CancelSetting { get; private set; }

        /// <summary>
        /// Reads the simulators and their images folders for the popup.
        /// </summary>
        public void RefreshSimulatorsList()
        {
            // The stored folders are read first so each row can be paired with its folder.
            // Clearing and refilling removes rows of simulators no longer listed and replaces the
            // row objects, so their unsaved edits are lost.
            var folders = readSimulatorFolders();
            // Passed to each row as text through Convert.ToString, which turns a null value into
            // an empty string.
            var useDefault = WindowManager.Instance.UIControllerComponent.SettingsManager.GetValue(SettingsManager.KnownProperties.UseDefaultSimulatorImageFolder);
            Simulators.Clear();
            foreach (var simulator in WindowManager.Instance.UIControllerComponent.Managers.ModelsManager.Simulators)
            {
                string name = simulatorName(simulator);
                string folder;
                // A simulator with no stored entry leaves folder null and gets an empty path. A
                // simulator without a simulated model has the name "", which never matches,
                // because parsed names always have at least one character.
                folders.TryGetValue(name, out folder);
                Simulators.Add(new SimulatorSettingsModel(name, folder ?? string.Empty, Convert.ToString(useDefault), simulator));
            }
        }

        /// <summary>
        /// Gives every simulator the images folder stored for it (empty: its default folder) and
        /// the window visibility, used by its next start.
        /// </summary>
        public void InitSimulatorFolders()
        {
            var folders = readSimulatorFolders();
            // The stored value is unboxed straight to bool, so this setting must hold a bool.
            bool windowVisible = (bool)WindowManager.Instance.UIControllerComponent.SettingsManager.GetValue(SettingsManager.KnownProperties.SimulatorWindowVisibility);
            foreach (var simulator in WindowManager.Instance.UIControllerComponent.Managers.ModelsManager.Simulators)
            {
                string folder;
                folders.TryGetValue(simulatorName(simulator), out folder);
                // A simulator with no stored entry is given an empty folder, which per the summary
                // means its default folder.
                simulator.SetStartParameters(folder ?? string.Empty, windowVisible);
            }
        }

        private void OnOkSetting()
        {
            // The setting is written only when some row reports a change; otherwise the stored
            // string and the simulators' start parameters stay as they were.
            if (Simulators.Any(s => s.IsChanged))
            {
                // Rows with an empty folder are left out, so clearing a path removes its entry.
                // For example, rows ("A 1","x") and ("B 2","") give "A 1=x".
                string value = string.Join(SIMULATOR_SEPARATOR.ToString(),
                    Simulators.Where(s => !string.IsNullOrEmpty(s.FolderPath)).Select(s => s.SimulatorName + SIMULATOR_FOLDER_SEPARATOR + s.FolderPath));
                WindowManager.Instance.UIControllerComponent.SettingsManager.SetValue(SettingsManager.KnownProperties.SimulatorImagesFolder, value);
                // Reads back the string just saved, so each simulator's start parameters match it
                // before the simulator next starts.
                InitSimulatorFolders();
            }
            // The settings are told to keep their edits (false) before the window closes with
            // result true and before IsPopupOpened turns false, while the edits are still held
            // back.
            RaiseRequestClose(false);
            ClosePopup(true);
            IsPopupOpened = false;
        }

        private void OnCancelSetting()
        {
            // true tells the settings to drop their held edits; the window then closes with result
            // false.
            RaiseRequestClose(true);
            ClosePopup(false);
            IsPopupOpened = false;
        }

        private void RaiseRequestClose(bool isCancel)
        {
            // The handler is copied to a local so that one removed after the null check is not
            // called through a null delegate.
            var handler = RequestClose;
            if (handler != null)
            {
                handler(isCancel);
            }
        }

        private static string simulatorName(ISimulatorDevice simulator)
        {
            // Family and model name joined by one space, so family "A" and model "1" give "A 1",
            // the key looked up among the stored folders.
            return simulator.SimulatedModel != null ? simulator.SimulatedModel.FamilyName + " " + simulator.SimulatedModel.ModelName : string.Empty;
        }

        private static Dictionary<string, string> readSimulatorFolders()
        {
            var folders = new Dictionary<string, string>();
            var stored = WindowManager.Instance.UIControllerComponent.SettingsManager.GetValue(SettingsManager.KnownProperties.SimulatorImagesFolder) as string;
            // A stored value that is null, empty or not a string gives an empty map, so every
            // simulator gets an empty folder.
            if (string.IsNullOrEmpty(stored))
            {
                return folders;
            }
            foreach (var entry in stored.Split(SIMULATOR_SEPARATOR))
            {
                int separatorIndex = entry.IndexOf(SIMULATOR_FOLDER_SEPARATOR);
                // Index 0 (empty name) and -1 (no '=') are both skipped. For example, "A 1=x|=y|B"
                // yields only "A 1" -> "x".
                if (separatorIndex > 0)
                {
                    // Indexer assignment, so a name stored twice keeps its last folder instead of
                    // throwing.
                    folders[entry.Substring(0, separatorIndex)] = entry.Substring(separatorIndex + 1);
                }
            }
            return folders;
        }
    }
}
