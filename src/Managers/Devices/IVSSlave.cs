/*
 * Pairs the slave that the configuration expects with what is learned about it at runtime: a
 * detection flag, serial number, type, and links to its own and its master's online devices, all
 * assigned from outside the class. The job list is stored as a sorted copy. Changing the current
 * job raises CurrentJobListItemUpdated, whose handler list is guarded by a lock on this instance.
 */
using System;
using System.Collections.Generic;
using Common.Interfaces.Device;
using ApplicationDiagnostics;
using Common.Interfaces;
using System.Linq;
using System.Collections.ObjectModel;
using Managers.Devices;
using Utilities;
using BaseInterfaces;
using BaseInterfaces.Enums;

namespace Managers.Devices
{
    /// <summary>
    /// A slave device expected by configuration (Theorical) together with its detected state,
    /// sorted job list and current job.
    /// </summary>
    internal class IVSSlave : Device, IIVSSlave
    {
        #region event
        /// <summary>
        /// This event is raised only from the CurrentJobListItem setter, which passes the newly
        /// assigned item to each handler.
        /// </summary>
        internal event Action<IJobListItem> CurrentJobListItemUpdated
        {
            add
            {
                lock (this)
                {
                    _currentJobListItemUpdated = (Action<IJobListItem>)Delegate.Combine(_currentJobListItemUpdated, value);
                }
            }
            remove
            {
                lock (this)
                {
                    _currentJobListItemUpdated = (Action<IJobListItem>)Delegate.Remove(_currentJobListItemUpdated, value);
                }
            }
        }
        #endregion

        #region public vars
        public object Info { get { return _info; } set { _info = value; } }
        /// <summary>
        /// Assigned once in the constructor; the private setter is used nowhere else in this class.
        /// </summary>
        public IExpectedSlave Theorical { get { return _theorical; } private set { _theorical = value; } }
        public bool IsDetected { get { return _isDetected; } internal set { _isDetected = value; } }
        public string SlaveType { get; set; }
        public string DetectedSerialNumber { get; set; }
        
        #endregion

        #region variables
        private bool _isDetected;
        private ReadOnlyCollection<IJobListItem> _jobList;
        private IExpectedSlave _theorical;
        private IJobListItem _currentJobListItem;
        private object _info;
        private Action<IJobListItem> _currentJobListItemUpdated;
        #endregion

        #region constructor
        /// <summary>
        /// The base class receives the Slave role. OnlineDevice and Info start as null until code
        /// outside this class assigns them.
        /// </summary>
        public IVSSlave(IExpectedSlave theorical, IDomainObjectsManagerFactory domainObjectsManagerFactory, Diagnostics diagnostics, LanguagesManager languagesManager)
            : base(enumDeviceRoleReduced.Slave, domainObjectsManagerFactory, diagnostics, languagesManager)
        {
            _domainObjectsManagerFactory = domainObjectsManagerFactory;
            _diagnostics = diagnostics;
            this.Theorical = theorical;
            OnlineDevice = null;
            _info = null;
        }
        #endregion

        #region IIVSSlave
        public ReadOnlyCollection<IJobListItem> JobsList
        {
            get
            {
                return _jobList;
            }
            // Assigning the same instance is ignored. Any other list is copied and sorted by Name,
            // so the getter never returns the list that was assigned. A null value throws.
            set
            {
                // This compares references, so a different list with the same items is still
                // copied and sorted again. Only assigning the collection the getter returned is
                // skipped.
                if (_jobList != value)
                {
                    // For example, items named "B", "A", "C" are stored as A, B, C. OrderBy is a
                    // stable sort, so items with equal names keep their incoming order.
                    _jobList = new ReadOnlyCollection<IJobListItem>(value.OrderBy(x => x.Name).ToList());
                }
            }
        }

        public IJobListItem CurrentJobListItem
        {
            get { return _currentJobListItem; }
            // The update event fires on every assignment, even when the value is unchanged.
            set
            {
                _currentJobListItem = value;
                // The field is written before handlers run, so a handler that reads
                // CurrentJobListItem sees the new value.
                _currentJobListItemUpdated.InvokeSyncOnInvocationList(value);
            }
        }

        public IIVSDevice OnlineDevice { get; internal set; }

        public IIVSDevice MasterOnlineDevice { get; internal set; }

        /// <summary>
        /// Null until a mode is assigned.
        /// </summary>
        public ConfigurationModes? LastDeviceConfigurationMode { get; internal set; }

        public bool JobChangedAfterLastSessionStart { get; internal set; }
        #endregion


        internal bool SessionStarted { get; set; }

        /// <summary>
        /// Forwards to the base property in both directions without changing its behaviour.
        /// </summary>
        public override BaseInterfaces.IEnvironmentBase CurrentEnvironment { get => base.CurrentEnvironment; set => base.CurrentEnvironment = value; }
    }
}
