using System.Collections.ObjectModel;
using Common.Interfaces.Device;
using GalaSoft.MvvmLight;

namespace UIController.Helpers
{
    /// <summary>
    /// Model in view <See cref="OnlineHardwareView"/>
    /// </summary>
    public class VmOnlineDeviceModel : ViewModelBase
    {
        /// <summary>
        /// Node of the online device tree; each node holds its slave devices as child nodes.
        /// </summary>
        private bool _isExpanded;

        public VmOnlineDeviceModel()
        {
            // Starts empty so views can bind before any slaves are added.
            Slaves = new ObservableCollection<VmOnlineDeviceModel>();
        }

        /// <summary>
        /// Device view model
        /// </summary>
        public IIVSDevice DeviceModel { get; set; }

        /// <summary>
        /// If the device has a slave in View, this node is expanded
        /// </summary>
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                _isExpanded = value;
                RaisePropertyChanged("IsExpanded");
            }
        }

        /// <summary>
        /// Device slave device
        /// </summary>
        public ObservableCollection<VmOnlineDeviceModel> Slaves { get; set; }
    }
}
