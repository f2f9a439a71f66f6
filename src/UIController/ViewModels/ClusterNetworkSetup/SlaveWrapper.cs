/*
 * Wraps a slave device for data binding by copying its detection status, cluster reading point
 * address and expected and detected serial numbers into properties that raise change
 * notifications. The constructor copies these values from an IIVSSlave and keeps the slave itself
 * in SlaveDevice. UpdateProperties later refreshes the same values from another slave instance and
 * can optionally leave the detection-related values untouched.
 */
using Common.Interfaces.Device;
using Common.Interfaces.DomainObjects;
using GalaSoft.MvvmLight;

namespace UIController.ViewModels.ClusterNetworkSetup
{
    public class SlaveWrapper : ViewModelBase
    {
        #region Fields

        private bool _isDetected;
        private string _clusterReadingPointNetAddress;
        private string _expectedSerialNumber;
        private string _detectedSerialNumber;
        private INetworkDeviceType _networkDeviceType;
        private bool _hasResetSlaveFunctionalityImplemented;
        #endregion // Fields

        #region Constructor

        public SlaveWrapper(IIVSSlave slave,
                            INetworkDeviceType networkDeviceType, bool hasResetSlaveFunctionalityImplemented)
        {
            IsDetected = slave.IsDetected;
            ClusterReadingPointNetAddress = slave.Theorical.ClusterIdentifier.ClusterReadingPointNetAddress;
            ExpectedSerialNumber = slave.Theorical.ExpectedSerialNumber;
            DetectedSerialNumber = slave.DetectedSerialNumber;
            NetworkDeviceType = networkDeviceType;
            SlaveDevice = slave;
            // Written straight to the field because HasResetSlaveFunctionalityImplemented has no
            // setter, so this flag is fixed for the life of the wrapper.
            _hasResetSlaveFunctionalityImplemented = hasResetSlaveFunctionalityImplemented;
        }

        #endregion //Constructor

        #region Properties

        public bool HasResetSlaveFunctionalityImplemented
        {
            get
            {
                return _hasResetSlaveFunctionalityImplemented;

            }
        }

        /// <summary>
        /// Detection status
        /// </summary>
        public bool IsDetected
        {
            get
            {
                return _isDetected;
            }
            set
            {
                _isDetected = value;
                // The property name is passed as a string, so it must be edited by hand if the
                // property is renamed. The notification is raised on every assignment, even when
                // the value does not change.
                RaisePropertyChanged("IsDetected");
            }
        }

        public string ClusterReadingPointNetAddress
        {
            get
            {
                return _clusterReadingPointNetAddress;
            }
            set
            {
                _clusterReadingPointNetAddress = value;
                RaisePropertyChanged("ClusterReadingPointNetAddress");
            }
        }

        public string ExpectedSerialNumber
        {
            get
            {
                return _expectedSerialNumber;
            }
            set
            {
                _expectedSerialNumber = value;
                RaisePropertyChanged("ExpectedSerialNumber");
            }
        }

        public string DetectedSerialNumber
        {
            get
            {
                return _detectedSerialNumber;
            }
            set
            {
                _detectedSerialNumber = value;
                RaisePropertyChanged("DetectedSerialNumber");
            }
        }

        public INetworkDeviceType NetworkDeviceType
        {
            get
            {
                return _networkDeviceType;
            }
            set
            {
                _networkDeviceType = value;
                RaisePropertyChanged("NetworkDeviceType");
            }
        }

        /// <summary>
        /// Unlike the other properties, this one raises no change notification, so bindings to it
        /// are not refreshed when UpdateProperties replaces the slave.
        /// </summary>
        public IIVSSlave SlaveDevice { get; set; }

        #endregion //Properties

        #region Methods

        /// <summary>
        /// With allowedUpdateDetectedStatus false, IsDetected and DetectedSerialNumber keep their
        /// current values, while the address, expected serial number and SlaveDevice are still
        /// refreshed. NetworkDeviceType is not changed here; only the constructor or its setter
        /// sets it.
        /// </summary>
        public void UpdateProperties(IIVSSlave slave, bool allowedUpdateDetectedStatus = true)
        {
            if (allowedUpdateDetectedStatus)
            {

                IsDetected = slave.IsDetected;
                DetectedSerialNumber = slave.DetectedSerialNumber;

            }
            ClusterReadingPointNetAddress = slave.Theorical.ClusterIdentifier.ClusterReadingPointNetAddress;
            ExpectedSerialNumber = slave.Theorical.ExpectedSerialNumber;
            SlaveDevice = slave;
        }

       
        #endregion //Methods

        
    }
}
