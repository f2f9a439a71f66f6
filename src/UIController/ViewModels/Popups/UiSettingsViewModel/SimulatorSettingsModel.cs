/*
 * Holds one simulator's image folder setting for the settings popup. UseDefaultFolder and
 * FolderPath are linked: turning the default on empties the path, while turning it off loads the
 * simulator's CustomImagesFolder. IsChanged compares the current path with the path given at
 * construction, so any edit and any toggle that changes the path shows up there. The row is
 * visible only when a simulator device is supplied.
 */
using Common.Interfaces;
using UIController.Helpers;

namespace UIController.ViewModels.Popups.UiSettingsViewModel
{
    public class SimulatorSettingsModel : NotifyPropertyChangedBase
    {

        private string _folderPath;
        private string _initialFolderPath;
        private string _simulatorName;
        private bool _useDefaultFolder;
        private bool _initialUseDefaultFolder;

        public SimulatorSettingsModel(string simulatorName, string path, string useDefaultFolder,  ISimulatorDevice simulator)
        {
            Simulator = simulator;
            _initialUseDefaultFolder = UseDefaultFolder;
            SimulatorName = simulatorName;
            FolderPath = path;
            _initialFolderPath = path;
            // An empty path, or one equal to the simulator's custom folder, counts as using the
            // default. The field is assigned directly so the UseDefaultFolder setter does not
            // overwrite FolderPath.
            _useDefaultFolder = FolderPath == string.Empty || (Simulator != null && FolderPath == Simulator.CustomImagesFolder.ToString());

            IsVisible = simulator != null;
        }
        public ISimulatorDevice Simulator { get; set; }

        public bool UseDefaultFolder
        {
            get { return _useDefaultFolder; }
            set
            {
                _useDefaultFolder = value;
                if (value)
                {
                    FolderPath = string.Empty;
                }
                else if (Simulator != null)
                {
                    FolderPath = Simulator.CustomImagesFolder.ToString();
                }
                RaisePropertyChanged("UseDefaultFolder");
            }
        }
        /// <summary>
        /// CaptureImages - Default folder 
        /// CustomCaptureImagesFolder =  folder that user could set in settings for each connected simulator
        /// </summary>
        public string FolderPath
        {
            get { return _folderPath; }
            set
            {
                
                _folderPath = value;
                RaisePropertyChanged("FolderPath");
                // IsChanged is computed from FolderPath, so it is announced here whenever the path
                // is set.
                RaisePropertyChanged("IsChanged");
            }
        }

        public string SimulatorName
        {
            get { return _simulatorName; }
            set
            {
                _simulatorName = value;
                RaisePropertyChanged("SimulatorName");
            }
        }

        public bool IsVisible { get; set;}

        public bool IsChanged
        {
            get { return FolderPath != _initialFolderPath; }
        }

        public bool IsUseDefaultFolderChanged
        {
            // No change notification is raised for this property, so bound views see a new value
            // only when they read it again.
            get { return UseDefaultFolder != _initialUseDefaultFolder; }
        }
    }
}
