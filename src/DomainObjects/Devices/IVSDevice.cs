using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Windows.Input;
using BaseInterfaces;
using BaseInterfaces.Enums;
using Common.Enums;
using Common.Interfaces;
using Common.Interfaces.Device;
using Managers;
using Utilities;
using System.IO;
using System.Xml.Schema;
using Managers.Devices;
using Managers.DeviceCommunicationInterface.Base;
using ApplicationDiagnostics;

namespace DomainObjects.Devices {
    /// <summary>
    /// Efficient Vision Device 
    /// </summary>
    public class IVSDevice : Managers.Devices.Device, IIVSDevice, IEthernetDevice, IEquatable<IIVSDevice>, IHardwareDependent {


        #region Fields

        internal event Action<IJobListItem> CurrentJobListItemUpdated;
        internal event Action<MonitorModes?> DeviceMonitorSessionModeChanged;
        internal event Action<ConfigurationModes?> ConfigurationSessionModeChanged;
        internal event Action<ConnectionModes?> SessionTypeChanged;
        internal event Action<IEnvironmentBase> DeviceEnvironmentChangeSessionActiveChanged;


        private ReadOnlyCollection<IJobListItem> _jobList;
        private ICommand _openDiscoverySettingsCommand;
        private enumDeviceStatus _statusEnum;
        private string _DeviceName;
        private string _SoftwareVersion;
        IPAddress _StandaloneAddress;
        private string _PhysicalAddress;

        private PortTypeEnum _PortType;
        private string _Dns2Address;
        private string _Dns1Address;
        private bool _DhcpFlag;
        private string _SubnetMaskAddress;
        private string _GatewayAddress;

        private ConnectionModes? _sessionType;

        private IDomainObjectEditingInfo<IEnvironmentBase> _environmentEditingInfo;
        private bool _OutOfLocalNetworkAddressRange;
        private IJobListItem _currentJobListItem;

        private XmlSchema _schemaResults;
        private XmlSchema _statisticsSchema;
        private XmlSchema _diagnosticsSchema;

        private IDeviceCommunicationInterface _communicationInterface;

        #endregion




        #region Constructor
        /// <summary>
        /// Initializes a new instance of the IVSDevice class
        /// </summary>
        public IVSDevice(enumDeviceRoleReduced initialDeviceRole, EnumClusterOperatingMode? clusterMode, IDomainObjectsManagerFactory domainObjectsManagerFactory, Diagnostics diagnostics, LanguagesManager languagesManager) : base(initialDeviceRole, domainObjectsManagerFactory, diagnostics, languagesManager) {
            LastSetConfigurationOfflineImage = new Dictionary<int, System.IO.MemoryStream>();
            _domainObjectsManagerFactory = domainObjectsManagerFactory;
            _diagnostics = diagnostics;

            AvailableUserIlluminators = new List<IIVSIlluminator>();
            CurrentUserIlluminator = null;

            ClusterOperatingMode = clusterMode;


            _jobList = new ReadOnlyCollection<IJobListItem>(new List<IJobListItem>());

            AsSerialPortConnection = null;

            SetDeviceRoleReducedFromInfo(initialDeviceRole, false);
        }
        #endregion




        #region Public Interface

        #region Properties

        /// <summary>
        /// Gets and sets DeviceName
        /// </summary>
        public string DeviceName {
            get { return _DeviceName; }
            set { _DeviceName = value; }
        }

        internal XmlSchema SchemaResults {
            get { return _schemaResults; }
            set {
                _schemaResults = value;
                // Replacing the schema also replaces the manager used by ParseResults, so the two
                // always refer to the same schema.
                SchemaResultsDomainObjectsManager = _domainObjectsManagerFactory.CreateNewDomainObjectsManager(value, _languagesManager, _diagnostics);
            }
        }

        IDomainObjectsManager SchemaResultsDomainObjectsManager { get; set; }

        internal XmlSchema StatisticsSchema {
            get { return _statisticsSchema; }
            set {
                _statisticsSchema = value;
                StatisticsSchemaDomainObjectsManager = _domainObjectsManagerFactory.CreateNewDomainObjectsManager(value, _languagesManager, _diagnostics);

                // The theorical statistics are read from JobSchemaDomainObjectsManager, not from
                // the manager just built for the statistics schema; the statistics schema only
                // affects parsing.
                TheoricalStatistics = JobSchemaDomainObjectsManager.GetTheoricalStatistics();
            }
        }

        IDomainObjectsManager StatisticsSchemaDomainObjectsManager { get; set; }

        internal XmlSchema DiagnosticsSchema {
            get { return _diagnosticsSchema; }
            set {
                _diagnosticsSchema = value;
                DiagnosticsSchemaDomainObjectsManager = _domainObjectsManagerFactory.CreateNewDomainObjectsManager(value, _languagesManager, _diagnostics);

                // As with statistics, the expected diagnostics come from
                // JobSchemaDomainObjectsManager, while the new manager is used only by
                // ParseDiagnostics.
                TheoricalDiagnostics = JobSchemaDomainObjectsManager.GetTheoricalDiagnostics();
            }
        }

        IDomainObjectsManager DiagnosticsSchemaDomainObjectsManager { get; set; }

        public EnumClusterOperatingMode? ClusterOperatingMode { get; set; }
        /// <summary>
        /// Gets whether <see cref="IVSDevice"/> is a simulator
        /// </summary>
        public bool IsSimulator {
            get {
                {
                    return this.AsSimulator != null;
                }
            }
        }

        public ISimulatorDevice AsSimulator { get; internal set; }

        /// <summary>
        /// Gets and sets OutOfLocalNetworkAddressRange
        /// </summary>
        public bool OutOfLocalNetworkAddressRange {
            get { return _OutOfLocalNetworkAddressRange; }
            set { _OutOfLocalNetworkAddressRange = value; }
        }


        /// <summary>
        /// Gets or sets an enumerated StatusEnum.
        /// </summary>
        public enumDeviceStatus StatusEnum {
            get { return _statusEnum; }
            set { _statusEnum = value; }
        }

        /// <summary>
        /// Gets or sets The microcode installed in the IVS device.
        /// </summary>
        public string SoftwareVersion {
            get { return _SoftwareVersion; }
            set { _SoftwareVersion = value; }
        }

        /// <summary>
        /// Gets or sets The microcode installed in the IVS device.
        /// </summary>
        public string BootVersion {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets The microcode installed in the IVS device.
        /// </summary>
        public string RecoveryVersion {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets The microcode installed in the IVS device.
        /// </summary>
        public string LoaderVersion {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets The microcode installed in the IVS device.
        /// </summary>
        public string VLVersion {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets The microcode installed in the IVS device.
        /// </summary>
        public string MVLVersion {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets The Network Address in which the IVS device is connected.
        /// </summary>
        public IPAddress StandaloneAddress {
            get { return _StandaloneAddress; }
            set { _StandaloneAddress = value; }
        }

        /// <summary>
        /// Gets or sets The Physical Address (Ethernet port) in which the IVS device is connected.
        /// </summary>
        public string PhysicalAddress {
            get { return _PhysicalAddress; }
            set { _PhysicalAddress = value; }
        }
        /// <summary>
        /// Gets or sets The job Xsd Version.
        /// </summary>
        public string JobXsdVersion {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the list of jobs that is stored in the device.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public ReadOnlyCollection<IJobListItem> JobsList {
            get {
                return _jobList;
            }

            set {
                // Reference comparison only: assigning the same collection instance is a no-op,
                // but an equal list in a new instance is always re-sorted and rebuilt.
                if (_jobList == value) {
                    return;
                }

                // The stored order is: the temporary job (if any), then the default job, then
                // every other job sorted by name. With jobs "B", "A", default "D" and temporary
                // "T" the result is T, D, A, B.
                var list = new List<IJobListItem>();
                IJobListItem def = null;
                IJobListItem temp = null;
                foreach (var item in value) {
                    // A job flagged both default and temporary counts as default. If several items
                    // are default (or temporary), only the last one seen is kept and the others
                    // are dropped.
                    if (item.IsDefault) {
                        def = item;
                    } else if (item.IsTemporary) {
                        temp = item;
                    } else {
                        list.Add(item);
                    }
                }

                // Names are compared culture-sensitively and case-insensitively by default
                // ordering of string.Compare, so "a" and "A" sort together; a null name sorts
                // first.
                list.Sort((x, y) => string.Compare(x.Name, y.Name));
                // The default slot is inserted only when an item is flagged default, so the list
                // never holds a null entry.
                if (def != null) {
                    list.Insert(0, def);
                }
                if (temp != null) {
                    // Inserted after the default so that it ends up at index 0, ahead of the
                    // default job.
                    list.Insert(0, temp);
                }

                _jobList = new ReadOnlyCollection<IJobListItem>(list);
            }
        }

        /// <summary>
        /// Gets or sets an enumerated PortType
        /// </summary>
        public PortTypeEnum PortType {
            get { return _PortType; }
            set { _PortType = value; }
        }

        /// <summary>
        /// Gets or sets Domain Name System 1 Address
        /// </summary>
        public string Dns1Address {
            get { return _Dns1Address; }
            set { _Dns1Address = value; }
        }

        /// <summary>
        /// Gets or sets Domain Name System 2 Address
        /// </summary>
        public string Dns2Address {
            get { return _Dns2Address; }
            set { _Dns2Address = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether DhcpFlag is checked
        /// </summary>
        public bool DhcpFlag {
            get { return _DhcpFlag; }
            set { _DhcpFlag = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether subnetMaskAddress is checked    
        /// </summary>
        public string SubnetMaskAddress {
            get { return _SubnetMaskAddress; }
            set { _SubnetMaskAddress = value; }
        }


        /// <summary>
        /// Gets or sets value indicating the GatewayAddress
        /// </summary>
        public string GatewayAddress {
            get { return _GatewayAddress; }
            set { _GatewayAddress = value; }
        }


        /// <summary>
        /// Gets or sets the current job to be displayed by the device.
        /// </summary>
        public IJobListItem CurrentJobListItem {
            get {
                return _currentJobListItem;
            }
            set {
                _currentJobListItem = value;

                // Subscribers are called synchronously on the setter's thread, and they are
                // notified even when the same item is assigned again.
                DelegatesUtilities.InvokeSyncOnInvocationList(CurrentJobListItemUpdated, value);
            }

        }

        public ICommand DiscoverySettingsCommand {
            get {
                return _openDiscoverySettingsCommand;
            }

            set {
                _openDiscoverySettingsCommand = value;
            }
        }

        /// <summary>
        /// Gets and sets the startup result
        /// </summary>
        public enumStartUpResult StartUpResult {
            get;
            set;
        }
        /// <summary>
        /// Gets the statistics that the device should produce
        /// </summary>
        public IList<IStatistic> TheoricalStatistics {
            get;
            internal set;
        }

        /// <summary>
        /// Gets the diagnostics that the device should produce
        /// </summary>
        public IList<IDiagnostic> TheoricalDiagnostics {
            get;
            internal set;
        }

        internal IDeviceCommunicationInterface CommunicationInterface {
            get {
                return _communicationInterface;
            }
            set {
                // Unhook from the previous interface first so that a replaced interface can no
                // longer drive this device's session modes, and so that assigning the same
                // instance twice does not double the handlers.
                if (_communicationInterface != null) {
                    _communicationInterface.DeviceMonitorSessionModeChanged -= this.OnDeviceMonitorSessionModeChanged;
                    _communicationInterface.ConfigurationSessionModeChanged -= this.OnConfigurationSessionModeChanged;
                }

                _communicationInterface = value;
                if (value != null) {
                    value.DeviceMonitorSessionModeChanged += this.OnDeviceMonitorSessionModeChanged;
                    value.ConfigurationSessionModeChanged += this.OnConfigurationSessionModeChanged;
                }
            }
        }

        public ISerialPortConnection AsSerialPortConnection { get; internal set; }

        /// <summary>
        /// Sets LastDeviceConfigurationMode and forwards the change
        /// </summary>
        /// <param name="obj"></param>
        private void OnConfigurationSessionModeChanged(ConfigurationModes? obj) {
            // The last mode is stored before forwarding so that subscribers reading
            // LastDeviceConfigurationMode see the new value.
            LastDeviceConfigurationMode = obj;
            DelegatesUtilities.InvokeSyncOnInvocationList(ConfigurationSessionModeChanged, obj);
        }

        private void OnDeviceMonitorSessionModeChanged(MonitorModes? obj) {
            // Stored before forwarding, for the same reason as the configuration mode.
            LastDeviceMonitorMode = obj;
            DelegatesUtilities.InvokeSyncOnInvocationList(DeviceMonitorSessionModeChanged, obj);
        }

        #region Device Common Environments For Session

        //Environments
        public override IEnvironmentBase CurrentEnvironment {
            get { return base.CurrentEnvironment; }
            set {
                base.CurrentEnvironment = value;
                //Slave Info
                if (value != null) {
                    // Master/slave state is only refreshed for a non-null environment; setting
                    // null keeps the previous role, AsMaster and AsSlave.
                    refreshSlaveInfoFromCurrentEnvironment();
                }
            }
        }
        #endregion

        #region Session

        #region Session Configuration
        public ConfigurationModes? LastDeviceConfigurationMode {
            get;
            private set;
        }
        #endregion

        #region Session Monitoring
        public MonitorModes? LastDeviceMonitorMode {
            get;
            private set;
        }

        /// <summary>
        /// Store if job itself was changed
        /// This variable needs to be read and reset when uploading job
        /// </summary>
        public bool JobChangedAfterLastSessionStart {
            get;
            internal set;
        }
        #endregion
        /// <summary>
        /// Type of the session supported by device now
        /// </summary>
        public ConnectionModes? SessionType {
            get { return _sessionType; }
            internal set {
                // A null session type means there is no session, so every cached offline image is
                // dropped and IarOfDeviceExtraImage is reset to -1 before listeners are told.
                if (!value.HasValue) {
                    ClearLastSetConfigurationOfflineImage(-1);
                }
                _sessionType = value;
                
                DelegatesUtilities.InvokeSyncOnInvocationList(SessionTypeChanged, value);
            }
        }

        /// <summary>
        /// Retrieve the file from device (and transform it if needed) so it can be correctly rendered
        /// Only update this once per "firmware version" change
        /// </summary>
        public MemoryStream ToolbarTasksStream { internal set; get; }
        public MemoryStream ToolbarTasksStreamDebug { internal set; get; }


        /// <summary>
        /// Available illuminator objects
        /// </summary>
        public IList<IIVSIlluminator> AvailableUserIlluminators { get; internal set; }
        /// <summary>
        /// The Current illuminator object
        /// </summary>
        public IIVSIlluminator CurrentUserIlluminator { get; internal set; }

        /// <summary>
        /// A header followed by 16.16 bit data each line ending with 13 10
        /// </summary>
        public Dictionary<int, MemoryStream> LastSetConfigurationOfflineImage { get; internal set; }
        /// <summary>
        /// Holds the recipe of the image memory that has been setup (via ExtImage). If -1 then no exta image has been setup
        /// </summary>
        public int IarOfDeviceExtraImage { get; internal set; }
        /// <summary>
        /// Clears the last SetConfigurationOfflineImage. Recipe == -1 means any recipe
        /// </summary>
        /// <param name="recipe"></param>
        public void ClearLastSetConfigurationOfflineImage(int recipe) {
            // -1 is the wildcard: it clears every recipe and also resets the extra image marker. A
            // single recipe removal leaves IarOfDeviceExtraImage untouched, even when it named
            // that recipe. Removing a missing recipe is a no-op.
            if (recipe == -1) {
                LastSetConfigurationOfflineImage.Clear();
                this.IarOfDeviceExtraImage = -1;
            } else {
                LastSetConfigurationOfflineImage.Remove(recipe);
            }
        }

        public void SubstituteLastSetConfigurationOfflineImage(int recipe, System.IO.MemoryStream image) {
            // Clearing first keeps Dictionary.Add from throwing on an existing key, so the same
            // recipe can be substituted repeatedly. Passing -1 clears all images and then stores
            // the image under key -1.
            ClearLastSetConfigurationOfflineImage(recipe);
            LastSetConfigurationOfflineImage.Add(recipe, image);
            IarOfDeviceExtraImage = recipe;
        }

        internal IDomainObjectEditingInfo<IEnvironmentBase> EnvironmentEditingInfo {
            get {
                return _environmentEditingInfo;
            }
            set {
                _environmentEditingInfo = value;
                // Listeners receive the edited environment, or null when editing ends, so null
                // signals that the change session is no longer active.
                DelegatesUtilities.InvokeSyncOnInvocationList(DeviceEnvironmentChangeSessionActiveChanged, value != null ? value.DomainObject : null);
            }
        }

        internal bool DeviceEnvironmentChangeSessionActive {
            get { return !(this.EnvironmentEditingInfo == null); }
        }
        #endregion

        #region Operations
        /// <summary>
        /// Gets or sets Module associated with this device
        /// </summary>
        internal Managers.Module DeviceModule { get; set; }

        public bool IsMaster {
            get;
            private set;
        }
        public bool IsSlave {
            get;
            private set;
        }

        public IMaster AsMaster {
            get;
            private set;
        }
        public IIVSSlave AsSlave {
            get;
            set;
        }
        /// <summary>
        /// Device role
        /// </summary>
        public enumDeviceRoleReduced DeviceRoleReduced {
            get;
            private set;
        }

        /// <summary>
        /// Help on line zip archive
        /// </summary>
        public MemoryStream HelpOnLineArchive {
            get; internal set;
        }

        #endregion

        private void refreshSlaveInfoFromCurrentEnvironment() {
            bool isMaster, isSlave;
            IMaster masterInfo;
            IIVSSlave slaveInfo;

            this.getMasterSlaveInfoFromCurrentEnvironment(out isMaster, out isSlave, out masterInfo, out slaveInfo);

            this.IsMaster = isMaster;
            this.IsSlave = isSlave;
            this.AsMaster = masterInfo;
            this.AsSlave = slaveInfo;
        }

        private void getMasterSlaveInfoFromCurrentEnvironment(out bool isMaster, out bool isSlave, out IMaster masterInfo, out IIVSSlave slaveInfo) {
            // Assumes CurrentEnvironment and its Cluster are non-null; the only caller already
            // checks the environment itself.
            isMaster = this.CurrentEnvironment.Cluster.DeviceRole == EnumDeviceRole.Master;
            isSlave = this.CurrentEnvironment.Cluster.DeviceRole == EnumDeviceRole.Slave;

            if (isMaster) {
                masterInfo = new IVSMaster();
                slaveInfo = null;

                // With no expected slaves the master keeps the empty slave list created by its
                // constructor.
                if (CurrentEnvironment.Cluster.ExpectedSlaves != null) {
                    var slaves = new List<IIVSSlave>((masterInfo as IVSMaster).ClusterSlaves);
                    foreach (var expectedSlave in CurrentEnvironment.Cluster.ExpectedSlaves) {
                        // Existing slave objects are reused when the previous master already knew
                        // a slave at the same cluster reading point address, so state held on them
                        // survives an environment switch. AsMaster is still the previous value
                        // here because it is assigned only after this method returns.
                        if (AsMaster != null && AsMaster.ClusterSlaves != null) {
                            //The slave was already know? exists in other environments
                            IVSSlave unknownSlave = null;
                            foreach (IVSSlave knownSlave in AsMaster.ClusterSlaves) {
                                if (knownSlave.Theorical.ClusterIdentifier.ClusterReadingPointNetAddress == expectedSlave.ClusterIdentifier.ClusterReadingPointNetAddress) {
                                    unknownSlave = knownSlave;
                                    break;
                                }
                            }
                            if (unknownSlave != null) {
                                slaves.Add(unknownSlave);
                            } else {
                                // No known slave matched the address, so a new one is built from
                                // the expected slave.
                                var slave = new IVSSlave(expectedSlave, this._domainObjectsManagerFactory, this._diagnostics, this._languagesManager);
                                slaves.Add(slave);
                            }
                        } else {
                            var slave = new IVSSlave(expectedSlave, this._domainObjectsManagerFactory, this._diagnostics, this._languagesManager);
                            slaves.Add(slave);
                        }
                    }
                    (masterInfo as IVSMaster).ClusterSlaves = slaves;
                }

                this.DeviceRoleReduced = enumDeviceRoleReduced.Master;

            }//master
            else if (isSlave) {
                masterInfo = null;
                //We don't have all the information of the slave!!!
                slaveInfo = new IVSSlave(new ExpectedSlave(CurrentEnvironment.Cluster.ClusterIdentifier, this.SerialNumber), this._domainObjectsManagerFactory, this._diagnostics, this._languagesManager);
                this.DeviceRoleReduced = enumDeviceRoleReduced.Slave;
            }
            else {
                masterInfo = null;
                slaveInfo = null;
                this.DeviceRoleReduced = enumDeviceRoleReduced.Standalone;
            }
        }

        #endregion

        #endregion

        #region IEquatable

        public bool Equals(IIVSDevice other)
        {
            // Devices are identified by serial number alone; other must not be null. GetHashCode
            // does not follow this rule, so two equal devices can hash differently in hashed
            // collections.
            return this.SerialNumber == other.SerialNumber;
        }

        public override bool Equals(object obj)
        {
            // Non-device and null arguments compare unequal rather than reaching the typed
            // overload.
            if (!(obj is IIVSDevice)) {
                return false;
            }
            return this.Equals(obj as IIVSDevice);
        }

        //Avoids warning CS0659 - define Equals and GetHashCode in the same context
        public override int GetHashCode() {
            return base.GetHashCode();
        }
        #endregion

        internal IAttResultBase ParseResults(MemoryStream r) {
            // The stream is validated against the schema before parsing, and every failure is
            // reported as null; only the validation failure is logged.
            if (XmlUtilities.IsStreamValid(r, SchemaResults) == false) {
                _diagnostics.Logger.log(logLevels.Error, "Stream is not valid.");
                return null;
            }

            var results = SchemaResultsDomainObjectsManager.GetAttResultsInstance();
            if (results == null)
                return null;

            if (!((IParsable)results).Parse(r))
                return null;

            return results;
        }

        internal IStatisticsTableBase ParseStatistics(MemoryStream data) {
            if (XmlUtilities.IsStreamValid(data, StatisticsSchema) == false) {
                _diagnostics.Logger.log(logLevels.Error, "Stream is not valid.");
                return null;
            }

            var statistics = StatisticsSchemaDomainObjectsManager.GetStatisticsTableInstance();
            if (statistics == null)
                return null;

            if (!((IParsable)statistics).Parse(data))
                return null;

            return statistics;
        }

        internal IDiagnosticsTableBase ParseDiagnostics(MemoryStream data) {
            if (XmlUtilities.IsStreamValid(data, DiagnosticsSchema) == false) {
                _diagnostics.Logger.log(logLevels.Error, "Stream is not valid.");
                return null;
            }

            var diagnostics = DiagnosticsSchemaDomainObjectsManager.GetDiagnosticsTableInstance();
            if (diagnostics == null)
                return null;

            if (!((IParsable)diagnostics).Parse(data))
                return null;

            return diagnostics;
        }

        /// <summary>
        /// With refresh set to true, the existing AsMaster or AsSlave object is kept, so role flags
        /// can be reapplied without losing slave lists. A refresh into a role whose object is null
        /// leaves it null.
        /// </summary>
        public void SetDeviceRoleReducedFromInfo(enumDeviceRoleReduced role, bool refresh = false) {
            DeviceRoleReduced = role;
            switch (role) {
                case enumDeviceRoleReduced.Master:
                    if (!refresh)
                        this.AsMaster = new IVSMaster();
                    this.AsSlave = null;
                    this.IsMaster = true;
                    this.IsSlave = false;
                    break;
                case enumDeviceRoleReduced.Slave:
                    this.AsMaster = null;
                    if (!refresh)
                        this.AsSlave = new IVSSlave(null, this._domainObjectsManagerFactory, this._diagnostics, this._languagesManager);
                    this.IsMaster = false;
                    this.IsSlave = true;
                    break;
                case enumDeviceRoleReduced.Standalone:
                    this.AsMaster = null;
                    this.AsSlave = null;
                    this.IsMaster = false;
                    this.IsSlave = false;
                    break;
                default:
                    // Only the three reduced roles are valid; any other value throws, including
                    // from the constructor.
                    throw new NotImplementedException("Not implemented initial device role");
            }

        }
    }
}
