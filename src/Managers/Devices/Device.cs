/*
 * Holds the schemas and parsed data of a connected device and turns device XML into domain objects
 * and back. Each schema setter builds the domain objects manager that the matching parsing step
 * uses. HardwareInformationSchema must therefore be set before HardwareInformationStream,
 * EnvironmentSchema before SetCurrentEnvironmentFromStream, and JobSchema before any job is parsed
 * or serialized. The hardware and environment steps throw DeviceConnectionException with a result
 * code, whereas the job methods log and return null. Jobs from the first ParseJobFromXmlStream
 * overload get the version and family:model tag that SerializeJob later demands.
 */
namespace Managers.Devices
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using System.Xml.Schema;

    using global::ApplicationDiagnostics;

    using global::BaseInterfaces;
    using global::BaseInterfaces.Enums;
    using global::Common.Enums;
    using global::Common.Interfaces;
    using global::Common.Interfaces.Device;
    using global::Managers.Exceptions;

    using global::Utilities;

    public class Device : IHardwareDependent
    {
        /// <summary>
        /// Key looked up in the job schema's enumOpModeType enumeration to decide
        /// HasPackTrackFunctionality.
        /// </summary>
        private const int enumOpModeTypePacktrackValue = 2;

        protected Diagnostics _diagnostics;

        protected IDomainObjectsManagerFactory _domainObjectsManagerFactory;

        private XmlSchema _hardwareInformationSchema;

        private XmlSchema _jobSchema;

        private IEnvironmentBase _currentEnvironment;

        private XmlSchema _environmentSchema;

        protected LanguagesManager _languagesManager;

        internal Device(enumDeviceRoleReduced initialDeviceRole, IDomainObjectsManagerFactory domainObjectsManagerFactory, Diagnostics diagnostics, LanguagesManager languagesManager)
        {
            this._languagesManager = languagesManager;
            this._diagnostics = diagnostics;
            this._domainObjectsManagerFactory = domainObjectsManagerFactory;
        }

        /// <summary>
        /// Set only by HardwareInformationStream, after the stream validates and parses.
        /// </summary>
        public IHardwareInfoBase HardwareInformation { get; private set; }

        public XmlSchema HardwareInformationSchema
        {
            get
            {
                return this._hardwareInformationSchema;
            }

            set
            {
                // The UI's own hardware info schema is read from an embedded resource named after
                // the assembly, giving the version the incoming schema is compared against.
                var localAssembly = Assembly.GetExecutingAssembly();

                var xsdStream = localAssembly.GetManifestResourceStream(localAssembly.GetName().Name + ".Resources." + "HardwareInfoSchema.xsd");

                SchemaVersion deviceSchemaForClassesVersion = SchemaVersion.GetFromXsdSchemaStream(xsdStream);
                SchemaVersion envVersion = SchemaVersion.Parse(value.Version);

                // An older device major is rejected as DeviceOlderThanUI, except that a UI major
                // of 4 accepts device majors 2 and 3; e.g. UI 4 with device 3 passes, UI 5 with
                // device 4 throws.
                if (deviceSchemaForClassesVersion.Major > envVersion.Major)
                {
                    if (!(deviceSchemaForClassesVersion.Major == 4
                          && (envVersion.Major == 2 || envVersion.Major == 3)))
                    {
                        this._diagnostics.Logger.log(logLevels.Error, "Device environment schema is not compliant with UI one. Device update needed.");
                        throw new DeviceConnectionException(global::Managers.Enums.DeviceConnectionResultEnum.DeviceOlderThanUI);
                    }
                }

                // When IsSSSchema is set, SSMajor instead of Major is used for the newer-device
                // check; e.g. UI major 4 against 5 throws DeviceNewerThanUI.
                if (envVersion.IsSSSchema)
                {
                    if (deviceSchemaForClassesVersion.Major < envVersion.SSMajor)
                    {
                        this._diagnostics.Logger.log(logLevels.Error, "Device environment schema is not compliant with UI one. UI update needed.");
                        throw new DeviceConnectionException(global::Managers.Enums.DeviceConnectionResultEnum.DeviceNewerThanUI);
                    }
                }
                else
                {
                    if (deviceSchemaForClassesVersion.Major < envVersion.Major)
                    {
                        this._diagnostics.Logger.log(logLevels.Error, "Device environment schema is not compliant with UI one. UI update needed.");
                        throw new DeviceConnectionException(global::Managers.Enums.DeviceConnectionResultEnum.DeviceNewerThanUI);
                    }
                }

                // The manager and the schema are assigned only after every check passes, so a
                // rejected schema leaves the previous ones in place.
                this.HardwareInformationSchemaDomainObjectsManager = this._domainObjectsManagerFactory.CreateNewDomainObjectsManager(value, this._languagesManager, this._diagnostics);

                this._hardwareInformationSchema = value;
            }
        }

        private IDomainObjectsManager HardwareInformationSchemaDomainObjectsManager { get; set; }

        internal MemoryStream HardwareInformationStream
        {
            set
            {
                if (value == null)
                {
                    this._diagnostics.Logger.log(logLevels.Error, "Hardware info stream is null");
                    throw new DeviceConnectionException(global::Managers.Enums.DeviceConnectionResultEnum.Failed);
                }

                // The raw bytes are logged as a file at Verbose level before validation, so a
                // stream that is then rejected still leaves its content in the log.
                this._diagnostics.Logger.logFile(logLevels.Verbose, "LastGetHardwareInfoStream.xml", value.ToArray());

                // Validation uses the schema stored by HardwareInformationSchema, and parsing then
                // uses the manager built there, so that setter must have run first.
                if (!XmlUtilities.IsStreamValid(value, this.HardwareInformationSchema))
                {
                    this._diagnostics.Logger.log(logLevels.Error, "Hardware info stream is not valid");
                    throw new DeviceConnectionException(global::Managers.Enums.DeviceConnectionResultEnum.Failed);
                }

                IHardwareInfoBase hardwareInfo = this.HardwareInformationSchemaDomainObjectsManager.GetHardwareInfoInstance();

                if (!hardwareInfo.Parse(value))
                {
                    this._diagnostics.Logger.log(logLevels.Error, "Cannot parse hardware information");
                    throw new DeviceConnectionException(global::Managers.Enums.DeviceConnectionResultEnum.Failed);
                }

                // HardwareInformation is replaced only when validation and parsing both succeed;
                // any failure throws DeviceConnectionException with Failed.
                this.HardwareInformation = hardwareInfo;
            }
        }

        internal XmlSchema JobSchema
        {
            get
            {
                return this._jobSchema;
            }

            set
            {
                var localAssembly = Assembly.GetExecutingAssembly();

                var xsdStream = localAssembly.GetManifestResourceStream(localAssembly.GetName().Name + ".Resources." + "JobSchema.xsd");

                SchemaVersion jobSchemaVersionForClasses = SchemaVersion.GetFromXsdSchemaStream(xsdStream);
                this._jobSchema = value;

                // Rebuilding the manager on each assignment means later job instances and
                // enumerations come from this schema.
                this.JobSchemaDomainObjectsManager = this._domainObjectsManagerFactory.CreateNewDomainObjectsManager(value, this._languagesManager, this._diagnostics);

                IDictionary<int, string> opModeTypeEnum = this.JobSchemaDomainObjectsManager.GetEnumeration("enumOpModeType");
                // PackTrack support is inferred from the schema: true when enumOpModeType defines
                // the key held in enumOpModeTypePacktrackValue.
                this.HasPackTrackFunctionality = opModeTypeEnum.Keys.Contains(Device.enumOpModeTypePacktrackValue);
            }
        }

        protected IDomainObjectsManager JobSchemaDomainObjectsManager { get; set; }

        public bool HasPackTrackFunctionality { get; private set; }

        /// <summary>
        /// Virtual so derived devices can add behaviour; SetCurrentEnvironmentFromStream assigns
        /// through this property.
        /// </summary>
        public virtual IEnvironmentBase CurrentEnvironment
        {
            get
            {
                return this._currentEnvironment;
            }

            set
            {
                this._currentEnvironment = value;
            }
        }

        public string SerialNumber { get; set; }

        public XmlSchema EnvironmentSchema
        {
            get
            {
                return this._environmentSchema;
            }

            set
            {
                this._environmentSchema = value;
                // The environment manager is rebuilt on every assignment and is what
                // SetCurrentEnvironmentFromStream asks for a new environment instance.
                this.EnvironmentSchemaDomainObjectsManager = this._domainObjectsManagerFactory.CreateNewDomainObjectsManager(value, this._languagesManager, this._diagnostics);
            }
        }

        private IDomainObjectsManager EnvironmentSchemaDomainObjectsManager { get; set; }

        public string ModelName { get; set; }

        public string FamilyName { get; set; }

        /// <summary>
        /// Validates the stream against EnvironmentSchema, parses it into a fresh environment
        /// instance and stores it; either failure throws DeviceConnectionException with Failed and
        /// leaves CurrentEnvironment unchanged.
        /// </summary>
        internal void SetCurrentEnvironmentFromStream(MemoryStream s)
        {
            if (!XmlUtilities.IsStreamValid(s, this.EnvironmentSchema))
            {
                this._diagnostics.Logger.log(logLevels.Error, "Slave environment stream is not valid");
                throw new DeviceConnectionException(global::Managers.Enums.DeviceConnectionResultEnum.Failed);
            }

            IEnvironmentBase currentEnvironment = this.EnvironmentSchemaDomainObjectsManager.GetEnvironmentInstance();

            if (!currentEnvironment.Parse(s))
            {
                this._diagnostics.Logger.log(logLevels.Error, "Cannot parse slave environment stream.");
                throw new DeviceConnectionException(global::Managers.Enums.DeviceConnectionResultEnum.Failed);
            }

            this.CurrentEnvironment = currentEnvironment;
        }

        /// <summary>
        /// Returns null on a null stream, a missing job schema, a stream that fails validation, no
        /// job instance or a failed parse; only the validation and parse failures are logged.
        /// </summary>
        internal IJobBase ParseJobFromXmlStream(MemoryStream jobStream)
        {
            this._diagnostics.Logger.log(logLevels.Verbose, "ENTER.");

            if (jobStream == null)
            {
                return null;
            }

            if (this.JobSchema == null)
            {
                return null;
            }

            if (!XmlUtilities.IsStreamValid(jobStream, this.JobSchema))
            {
                this._diagnostics.Logger.log(logLevels.Error, string.Format("Stream is not valid."));
                return null;
            }

            IJobBase job = this.JobSchemaDomainObjectsManager.GetJobInstance();

            if (job == null)
            {
                return null;
            }

            if (!job.Parse(jobStream))
            {
                this._diagnostics.Logger.log(logLevels.Error, "Cannot parse job stream.");
                return null;
            }

            // The version and the family:model tag stamped here are the two values SerializeJob
            // compares before it writes the job back.
            job.Version = SchemaVersion.Parse(this.JobSchema.Version);

            job.FamilyModel = this.getFamilyModel(this.FamilyName, this.ModelName);
            this._diagnostics.Logger.log(logLevels.Verbose, "EXIT.");

            return job;
        }

        /// <summary>
        /// Validates against the passed schema rather than JobSchema, but still needs JobSchema set
        /// because the job instance comes from its manager; unlike the first overload it does not
        /// set Version or FamilyModel.
        /// </summary>
        internal IJobBase ParseJobFromXmlStream(MemoryStream jobStream, XmlSchema jobSchema)
        {
            this._diagnostics.Logger.log(logLevels.Verbose, "ENTER.");

            if (jobStream == null)
            {
                return null;
            }

            if (this.JobSchema == null)
            {
                return null;
            }

            if (!XmlUtilities.IsStreamValid(jobStream, jobSchema))
            {
                this._diagnostics.Logger.log(logLevels.Error, string.Format("Stream is not valid."));
                return null;
            }

            IJobBase job = this.JobSchemaDomainObjectsManager.GetJobInstance();
            if (job == null)
            {
                return null;
            }

            if (!job.Parse(jobStream))
            {
                this._diagnostics.Logger.log(logLevels.Error, "Cannot parse job stream.");
                return null;
            }

            this._diagnostics.Logger.log(logLevels.Verbose, "EXIT.");

            return job;
        }

        internal MemoryStream SerializeJob(IJobBase job)
        {
            CultureInfo ci = Thread.CurrentThread.CurrentCulture; // save the culture
            // Invariant culture keeps culture-sensitive formatting during job.Serialize
            // independent of the user's regional settings; the finally block restores the saved
            // culture on every return path and on exceptions.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

            try
            {
                SchemaVersion jobSchemaVersion = SchemaVersion.Parse(this.JobSchema.Version);

                if (jobSchemaVersion == null)
                {
                    this._diagnostics.Logger.log(logLevels.Error, "Cannot parse schema version.");
                    return null;
                }

                // A job must carry the same schema version as JobSchema and the same family:model
                // tag as this device; e.g. a job tagged "F:M1" is refused by a device whose tag is
                // "F:M2".
                if (!job.Version.Equals(jobSchemaVersion))
                {
                    this._diagnostics.Logger.log(logLevels.Error, "Cannot serialize job with different schema version.");
                    return null;
                }

                if (job.FamilyModel != this.getFamilyModel(this.FamilyName, this.ModelName))
                {
                    this._diagnostics.Logger.log(logLevels.Error, "Cannot serialize job with different family or model.");
                    return null;
                }

                MemoryStream s = job.Serialize();

                if (s == null)
                {
                    this._diagnostics.Logger.log(logLevels.Error, string.Format("Stream is null."));
                    return null;
                }

                this._diagnostics.Logger.logFile(logLevels.Verbose, "LastSerializedConfiguration.xml", s.ToArray());

                // The output is validated against JobSchema, so only schema-conforming XML is
                // returned and invalid output yields null.
                if (!XmlUtilities.IsStreamValid(s, this.JobSchema))
                {
                    this._diagnostics.Logger.log(logLevels.Error, string.Format("Stream is not valid."));
                    return null;
                }

                return s;
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = ci; // restore it
            }
        }

        /// <summary>
        /// Joins family and model with a colon, e.g. "F" and "M1" give "F:M1"; null parts
        /// concatenate as empty, so two nulls give ":".
        /// </summary>
        private string getFamilyModel(string family, string model)
        {
            return family + ":" + model;
        }
    }
}
