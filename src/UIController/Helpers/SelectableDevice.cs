/*
 * Wraps either a device or a cluster slave as an entry in a selectable list, with a checked flag,
 * a message, a busy flag and compatibility. Compatibility is a substring search of the package
 * XML's InnerText for "FamilyName:ModelName". For a master device, the slave entries are built on
 * first read of Slaves and cached.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Enums;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Device;
using System.Xml;
using Managers;

namespace UIController.Helpers
{
    public class SelectableDevice : ISelectableDevice
    {
        private IIVSDevice _device;
        private IIVSSlave _slave;
        private bool _isChecked;
        private string _message;

        private IList<ISelectableDevice> _slaves;

        private XmlDocument _package;

        /// <summary>
        /// IsCompatible is set only when a package is given; without one it stays false. For
        /// example, FamilyName "F" and ModelName "M" search the package text for "F:M" anywhere in
        /// it.
        /// </summary>
        public SelectableDevice(IIVSDevice device, XmlDocument package = null)
        {
            _device = device;
            _slave = null;
            _package = package;
            if (_package != null)
            {
                IsCompatible = _package.InnerText.Contains(device.FamilyName + @":" + device.ModelName);
            }
        }
        /// <summary>
        /// The slave wrapper has no package, so its IsCompatible stays false unless the parent's
        /// Slaves getter sets it.
        /// </summary>
        public SelectableDevice(IIVSSlave slave)
        {
            _slave = slave;
            _device = null;
        }

        public bool IsCompatible { get; set; }

        public IIVSDevice Device { get { return _device; } }
        public IIVSSlave Slave { get { return _slave; } }
        public IList<ISelectableDevice> Slaves 
        { 
            get 
            {
                // The getter returns null for a slave wrapper or a device that is not a master.
                // The list is built once, so later changes to ClusterSlaves are not reflected.
                if (_slaves == null && 
                    _device != null && 
                    _device.AsMaster != null)
                {
                    _slaves = new List<ISelectableDevice>();
                    SelectableDevice deviceCompatibility;
                    foreach (var slave in _device.AsMaster.ClusterSlaves)
                    {
                        deviceCompatibility = new SelectableDevice(slave);
                        if (_package != null)
                        {
                            // When a package is given, a slave without an online device is marked
                            // incompatible. Without a package, every slave keeps the default
                            // false.
                            if (slave.OnlineDevice != null)
                            {
                                deviceCompatibility.IsCompatible = _package.InnerText.Contains(slave.OnlineDevice.FamilyName + @":" + slave.OnlineDevice.ModelName);
                            }
                            else
                            {
                                deviceCompatibility.IsCompatible = false;
                            }
                        }
                        _slaves.Add(deviceCompatibility);
                    }
                }
                return _slaves;
            } 
        }
        public bool IsCompatoble { get; set; }
        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                _isChecked = value;
            }

        }
        /// <summary>
        /// Busy means the wrapped device, or the slave's online device, reports Error status. Any
        /// other status, or a slave with no online device, is not busy.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                if (Device != null && 
                    Device.StatusEnum == enumDeviceStatus.Error)
                {
                    return true;
                }
                if (Slave != null &&
                    Slave.OnlineDevice != null && 
                    Slave.OnlineDevice.StatusEnum == enumDeviceStatus.Error )
                {
                    return true;
                }
                return false;
            }
        }
        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                _message = value;
            }
        }
    }
}
