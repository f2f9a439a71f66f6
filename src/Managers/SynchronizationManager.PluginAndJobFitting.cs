/*
 * Loads the user device's plug-in and turns job files into jobs fitted to the connected hardware.
 * A plug-in comes from the local cache, or is first downloaded from the device and installed, and
 * its language dictionaries are registered once per name and version. A job stream then passes
 * through jobVersionCheck, which compares major schema versions with the application's embedded
 * XSD, and getJobToSetInstance, which parses the job as is or after the device (or a slave through
 * the master) converts it. Next, fitJobOnDevice adapts hardware-dependent elements, cropping
 * regions, LED, gain, lighting and pass-through settings to the hardware info and records each
 * kind of change. setSynchronizationManagerCurrentJob subscribes the job to the general rules
 * manager, sends it back in configuration sessions when fitting or rules altered it, and only then
 * makes it CurrentJob.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Schema;
using ApplicationDiagnostics;
using BaseInterfaces;
using BaseInterfaces.Enums;
using Common.Enums;
using Common.Interfaces;
using Common.Interfaces.DomainObjects;
using DomainObjects.Devices;
using Managers.Exceptions;

namespace Managers
{
    using global::Managers.Devices;
    using global::Managers.Enums;

    public partial class SynchronizationManager
    {
        /// <summary>
        /// The languages the program offers; the plug-in brings its own texts for them.
        /// </summary>
        private static readonly string[] PLUGIN_LANGUAGES = { "en-US", "it-IT", "zh-CHT", "de-DE", "ja-JP" };

        /// <summary>
        /// Name and version of each plug-in whose texts are registered already.
        /// </summary>
        private readonly HashSet<string> _pluginsWithRegisteredTexts = new HashSet<string>();

        /// <summary>
        /// Gets name and version from the device, downloads and installs the DLL only when the
        /// cache has no entry for that pair, then loads the cached plug-in and registers its texts.
        /// Every failing step logs and returns Failed before anything is loaded; the whole sequence
        /// runs under the instance lock, so two callers cannot install the same plug-in at once.
        /// </summary>
        internal PluginSetResultEnum LoadPluginFromDeviceOrCache()
        {
            lock (this)
            {
                string pluginName;
                string pluginVersionString;

                // Both out values must be checked separately below: the call can report success
                // yet leave either of them null.
                if (!(UserDevice as IVSDevice).CommunicationInterface.GetPluginNameAndVersion(out pluginName, out pluginVersionString))
                {
                    _diagnostics.Logger.log(logLevels.Verbose, "Cannot get plugin name and version from device.");
                    return PluginSetResultEnum.Failed;
                }

                if (pluginName == null)
                {
                    _diagnostics.Logger.log(logLevels.Verbose, "Cannot get plugin name from device.");
                    return PluginSetResultEnum.Failed;
                }
                if (pluginVersionString == null)
                {
                    _diagnostics.Logger.log(logLevels.Verbose, "Cannot get plugin version from device.");
                    return PluginSetResultEnum.Failed;
                }

                // The cache is keyed by name and version together, so a device reporting a new
                // version triggers a fresh download even if an older one is cached.
                if (!_modulesManager.CacheContainsPlugin(pluginName, pluginVersionString))
                {
                    MemoryStream dllStream = (UserDevice as IVSDevice).CommunicationInterface.GetPlugin();
                    if (dllStream == null)
                    {
                        _diagnostics.Logger.log(logLevels.Verbose, "Cannot get plugin from device.");
                        return PluginSetResultEnum.Failed;
                    }

                    if (!_modulesManager.InstallDevicePlugin(pluginName, pluginVersionString, dllStream))
                    {
                        _diagnostics.Logger.log(logLevels.Verbose, "Cannot install device plugin.");
                        return PluginSetResultEnum.Failed;
                    }
                }

                _modulesManager.LoadCachePlugin(pluginName, pluginVersionString, UserDevice);
                // The key joins name and version with an underscore, e.g. name "Reader" and
                // version "2.1" give "Reader_2.1", matching the pair used for the cache.
                registerPluginTexts(pluginName + "_" + pluginVersionString);

                return PluginSetResultEnum.Ok;
            }
        }

        /// <summary>
        /// Adds the language dictionaries of the user device's plug-in to the program's, once per
        /// plug-in name and version.
        /// </summary>
        private void registerPluginTexts(string pluginKey)
        {
            // The short-circuit order matters: the key is added to the set only when the module
            // and its plug-in interface exist, so a device without a plug-in interface yet does
            // not block a later registration for the same key.
            Module module = (UserDevice as IVSDevice).DeviceModule;
            if (module == null || module.PluginInterface == null || !_pluginsWithRegisteredTexts.Add(pluginKey))
            {
                return;
            }

            // Each of the five cultures is asked for its dictionaries separately; a plug-in
            // returning several dictionaries for one culture gets all of them registered.
            foreach (string language in PLUGIN_LANGUAGES)
            {
                CultureInfo culture = CultureInfo.GetCultureInfo(language);
                foreach (var dictionary in module.PluginInterface.GetLanguageDictionaries(culture))
                {
                    _languagesManager.RegisterDictionary(culture, dictionary);
                }
            }
        }

        /// <summary>
        /// Loads a plug-in from a file path for the user device under the same lock as the device
        /// loader; no text registration or version bookkeeping happens here.
        /// </summary>
        private PluginSetResultEnum LoadPluginFromDisk(string path)
        {
            lock (this)
            {
                _modulesManager.LoadPlugin(path, UserDevice);

                return PluginSetResultEnum.Ok;
            }
        }

        /// <summary>
        /// Builds a job object for the given device from an XML stream. Returns null when the
        /// stream is null, the device's schema version cannot be parsed, the file's version cannot
        /// be read, or a device-converted job fails to parse; a direct parse failure and an empty
        /// conversion result throw instead.
        /// </summary>
        private IJobBase getJobToSetInstance(MemoryStream jobToSetMemoryStream, Device device, bool convertAndSetNotNeeded)
        {
            if (jobToSetMemoryStream == null)
            {
                _diagnostics.Logger.log(logLevels.Verbose, "Job to set memory stream is null.");
                return null;
            }

            IJobBase jobToSetInstance = null; // job built with informations read from the file, not referred by the current device state

            // The device's own schema version must parse, otherwise no job is built.
            var schemaVersion = SchemaVersion.Parse(device.JobSchema.Version);
            if (schemaVersion == null)
            {
                _diagnostics.Logger.log(logLevels.Verbose, "Cannot parse schema version.");
                return null;
            }

            // Reading the version from the stream happens before parsing, so the stream is read
            // more than once; the helper is expected to leave it readable for
            // ParseJobFromXmlStream.
            SchemaVersion chosenFileSchemaVersion = getJobSchemaVersion(jobToSetMemoryStream);

            if (chosenFileSchemaVersion == null)
            {
                _diagnostics.Logger.log(logLevels.Verbose, "Cannot get job schema version.");
                return null;
            }

            // With the flag set the file is parsed locally as is; otherwise the device converts it
            // to its own schema and makes it its current job, and the returned XML is what gets
            // parsed.
            if (convertAndSetNotNeeded)
            {
                jobToSetInstance = device.ParseJobFromXmlStream(jobToSetMemoryStream);
                if (jobToSetInstance == null)
                {
                    const string MSG = "Cannot parse job";
                    _diagnostics.Logger.log(logLevels.Verbose, MSG);
                    throw new GenericFailureException(MSG);
                }
            }
            else
            {
                MemoryStream jobAfterConvertAndSetMemoryStream = null;

                // With no slave selected the user device converts the job for itself; with a
                // slave, the master converts and sets it on the slave identified by its cluster
                // identifier.
                if (UserSlaveDevice == null)
                {
                    _diagnostics.Logger.log(logLevels.Verbose, "Calling ConvertAndSetCurrentJob");
                    jobAfterConvertAndSetMemoryStream = (UserDevice as IVSDevice).CommunicationInterface.ConvertAndSetCurrentJob(jobToSetMemoryStream);
                    (UserDevice as IVSDevice).CommunicationInterface.RefreshJobList(); //this function call is required because convertandsetcurrentjob does not refresh the joblist automatically
                }
                else /* load job in slave device as master */
                {
                    _diagnostics.Logger.log(logLevels.Verbose, "Calling ConvertAndSetCurrentJobSlave");
                    jobAfterConvertAndSetMemoryStream = (UserDevice as IVSDevice).CommunicationInterface.ConvertAndSetCurrentJobSlave(jobToSetMemoryStream, UserSlaveDevice.Theorical.ClusterIdentifier);
                    (UserDevice as IVSDevice).CommunicationInterface.RefreshJobListSlave(UserSlaveDevice.Theorical.ClusterIdentifier);//this function call is required because convertandsetcurrentjob does not refresh the joblist automatically
                }

                // A null or zero-length reply is treated as a refused conversion and raised as
                // ConvertAndSetException rather than returned as null.
                if (jobAfterConvertAndSetMemoryStream == null || jobAfterConvertAndSetMemoryStream.Length == 0)
                {
                    const string MSG = "ConvertAndSetCurrentJob failed.";
                    _diagnostics.Logger.log(logLevels.Verbose, MSG);
                    throw new ConvertAndSetException();
                }
                else
                {
                    // The device's reply is saved to the log as a file so the last converted job
                    // can be inspected after a failure.
                    _diagnostics.Logger.logFile(logLevels.Verbose, "lastConvertAndSetCurrentJob", jobAfterConvertAndSetMemoryStream.ToArray());
                    jobToSetInstance = device.ParseJobFromXmlStream(jobAfterConvertAndSetMemoryStream);
                   
                    if (jobToSetInstance == null)
                    {
                        _diagnostics.Logger.log(logLevels.Verbose, "Parsed job is null.");
                        return null;
                    }
                }
            }

            return jobToSetInstance;
        }
        /// <summary>
        /// Opens the file at path, extracts the job XML, schema and offline images from the zip,
        /// and fills jobInformation through the version check. Only the job stream is used here; a
        /// non-Ok check throws DeviceConnectionException carrying the result, so jobInformation
        /// stays null in that case.
        /// </summary>
        public void GetJobFromDiskInformation(string path, out IJobInformationNew jobInformation)
        {
            lock (this)
            {
                jobInformation = null;
                // Unzip the job
                Stream fileStream = null;
                fileStream =  File.OpenRead(path);

                MemoryStream jobStream;
                XmlSchema jobSchema;
                Dictionary<int, MemoryStream> offlineImageStreams;
                extractJobJobSchemaOfflineImageFromZipStream(fileStream, out jobStream, out jobSchema, out offlineImageStreams);

                DeviceConnectionResultEnum retVal = jobVersionCheck(jobStream, out jobInformation);
                if (retVal != DeviceConnectionResultEnum.Ok)
                {
                    _diagnostics.Logger.log(logLevels.Verbose, "Version check failed.");
                    throw new DeviceConnectionException(retVal);
                }
            }
        }
        
        /// <summary>
        /// Compares the file's major schema version with the one in the application's embedded
        /// JobSchema.xsd and, when the file is not newer, fills in version, family and model. Only
        /// majors are compared: file 4.9 against application 4.2 passes, while file 5.0 against 4.x
        /// returns JobNewerThanUI.
        /// </summary>
        private DeviceConnectionResultEnum jobVersionCheck(MemoryStream jobToSetMemoryStream, out IJobInformationNew jobInformation)
        {
            jobInformation = null;
            
                Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
                // The resource name is built from the executing assembly's name, so renaming the
                // assembly changes the path the XSD is looked up under.
                System.IO.Stream fileStream = thisExe.GetManifestResourceStream(thisExe.GetName().Name + ".Resources.JobSchema.xsd");
                SchemaVersion applicationJobSchemaVersion = SchemaVersion.GetFromXsdSchemaStream(fileStream);

                SchemaVersion chosenFileSchemaVersion = getJobSchemaVersion(jobToSetMemoryStream);

                if (chosenFileSchemaVersion == null)
                {
                    _diagnostics.Logger.log(logLevels.Verbose, "Cannot get job schema version.");
                    return DeviceConnectionResultEnum.Failed;
                }

                // Files with the other schema kind carry their major in SSMajor; that value, not
                // Major, is the one compared with the application's Major.
                if (chosenFileSchemaVersion.IsSSSchema)
                {
                    if (chosenFileSchemaVersion.SSMajor > applicationJobSchemaVersion.Major)
                    {
                        _diagnostics.Logger.log(logLevels.Verbose, "Job newer than UI.");
                        return DeviceConnectionResultEnum.JobNewerThanUI;
                    }
                }
                else
                {
                    if (chosenFileSchemaVersion.Major > applicationJobSchemaVersion.Major)
                    {
                        _diagnostics.Logger.log(logLevels.Verbose, "Job newer than UI.");
                        return DeviceConnectionResultEnum.JobNewerThanUI;
                    }
                }

                // Family and model come from one XPath value that splitFamilyModel breaks into its
                // two parts.
                string familyModel = getFromXmlStream(jobToSetMemoryStream, JOB_FAMILYMODEL_XPATH);

                string family;
                string model;
                splitFamilyModel(familyModel, out family, out model);

                jobInformation = new JobInformationNew { Version = chosenFileSchemaVersion, Family = family, Model = model };
            

            return DeviceConnectionResultEnum.Ok;
        }

        
        /// <summary>
        /// Sets a job on the device and on this manager, in a fixed order: version check, building
        /// the job, fitting it to hardware and environment, subscribing it to the general rules
        /// manager, then synchronizing if needed. jobChangeInformation reports environment changes,
        /// rule-affected parameters and the job itself; CurrentJob is assigned last, so any
        /// exception before that leaves the previous job in place.
        /// </summary>
        private void setSynchronizationManagerCurrentJob(IHardwareInfoBase hardwareInfoToUse, IEnvironmentBase environmentToUse, MemoryStream jobToSetMemoryStream, Device dev, bool convertAndSetNotNeeded, out ISynchronizationInformationExtended jobChangeInformation) 
        {
           
            jobChangeInformation = new JobChangeInformation();

            IJobInformationNew jobFileInformation;
            DeviceConnectionResultEnum retVal = jobVersionCheck(jobToSetMemoryStream, out jobFileInformation);
            if (retVal != DeviceConnectionResultEnum.Ok)
            {
                _diagnostics.Logger.log(logLevels.Verbose, "Version check failed.");
                throw new DeviceConnectionException(retVal);
            }

            // getJobToSetInstance can return null without throwing; here that case is turned into
            // a GenericFailureException so callers see one kind of failure.
            IJobBase jobToSetInstance = getJobToSetInstance(jobToSetMemoryStream, dev, convertAndSetNotNeeded);
            if (jobToSetInstance == null)
            {
                const string MSG = "Cannot get job to set.";
                _diagnostics.Logger.log(logLevels.Verbose, MSG);
                throw new GenericFailureException(MSG);
            }
            IJobEnvironmentRelatedChangesNew jobEnvironmentRelatedChanges = null;
            // fitJobOnDevice edits the job object in place; the out value records which categories
            // it changed and is needed below to decide on a resend.
            fitJobOnDevice(_diagnostics, dev, jobToSetInstance, hardwareInfoToUse, environmentToUse, out jobEnvironmentRelatedChanges);//maybe parameters modified

            ((JobChangeInformation)jobChangeInformation).EnvironmentRelatedChanges = jobEnvironmentRelatedChanges;

            IRulesExecutionInfo rulesExecutionInfo;
            // Subscribing runs the rules on the new root object; the returned execution info lists
            // which rules fired per parameter.
            if (!_generalRulesManagerJob.SubscribeRootDomainObject(jobToSetInstance, out rulesExecutionInfo))
            {
                _diagnostics.Logger.log(logLevels.Verbose, "Cannot subscribe current job to general rules manager.");
                throw new NotImplementedException();
            }
            ((JobChangeInformation) jobChangeInformation).CrossConditionRulesChanges =
                getDomainOjbectChangeRulesAffectedParameters(rulesExecutionInfo);
            ((JobChangeInformation) jobChangeInformation).CurrentJob = jobToSetInstance;

            #region on device data update because of reconvertandset stuffs

            // In configuration sessions any fitting or rule change is pushed back so the device
            // holds the adapted job; NeedSendFullJobNew is set before synchCurrentJobToDevice so
            // the whole job is sent.
            if (UserDevice.SessionType == ConnectionModes.Configuration) // send to device
            {
                if (jobEnvironmentRelatedChanges.SomethingChanged || ((JobChangeInformation) jobChangeInformation).CrossConditionRulesChanges.Any())
                {
                    NeedSendFullJobNew = true;
                    synchCurrentJobToDevice(jobToSetInstance, dev);
                    _diagnostics.Logger.log(logLevels.Verbose, "Job sent to device because of changes environment related.");
                }
            }
            else // check no need synchronization
            {
                // In other sessions the job may not be written to the device, so a
                // monitor-relevant fitting change or any rule change aborts with an exception
                // instead of silently diverging from the device.
                if (jobEnvironmentRelatedChanges.SomethingChangedMonitor || ((JobChangeInformation) jobChangeInformation).CrossConditionRulesChanges.Any())
                {
                    _diagnostics.Logger.log(logLevels.Verbose, "Not expected condition: need to synchronize device but synchronize is not allowed.");
                    throw new NotImplementedException();
                }
            }
            #endregion
            CurrentJob = jobToSetInstance;
        }

        /// <summary>
        /// Joins the parameters affected by first-level rules with those affected by user rules, in
        /// that order; a parameter hit by several rules appears once per rule.
        /// </summary>
        private IList<IParam> getDomainOjbectChangeRulesAffectedParameters(IRulesExecutionInfo executionInfo)
        {
            List<IParam> changedDomainObjectParameters = new List<IParam>();

            IList<IParam> firstLevelRulesAffectedParameters = getDomainOjbectChangeRulesAffectedParameters(executionInfo.ExecutedFirstLevelRules);
            changedDomainObjectParameters.AddRange(firstLevelRulesAffectedParameters);

            IList<IParam> userLevelRulesAffectedParameters = getDomainOjbectChangeRulesAffectedParameters(executionInfo.ExecutedUserRules);
            changedDomainObjectParameters.AddRange(userLevelRulesAffectedParameters);

            return changedDomainObjectParameters;
        }

        /// <summary>
        /// For each parameter, every rule that does more than change visibility contributes its
        /// AffectedParams; the key parameter itself is not added unless a rule lists it. Duplicates
        /// are kept, so callers should only test for emptiness or count occurrences.
        /// </summary>
        private IList<IParam> getDomainOjbectChangeRulesAffectedParameters(IDictionary<IParam, IList<BaseInterfaces.CrossConditionRules.ICrossConditionRule>> rulesPerParam)
        {
            List<IParam> changedDomainObjectParameters = new List<IParam>();
            

            foreach (IParam param in rulesPerParam.Keys)
            {
                var rules = rulesPerParam[param];
                foreach (var rule in rules)
                {
                    if (!rule.AffectsVisibilityOnly)
                    {
                        changedDomainObjectParameters.AddRange(rule.AffectedParams);
                    }
                }
                
            }

            return changedDomainObjectParameters;
        }

        /// <summary>
        /// Detaches the rules manager by subscribing null, then clears CurrentJob; a failed detach
        /// is only logged, and the job is cleared either way.
        /// </summary>
        private void resetCurrentJob()
        {
            IRulesExecutionInfo rulesExecutionInfo;
            if (!_generalRulesManagerJob.SubscribeRootDomainObject(null, out rulesExecutionInfo))
            {
                _diagnostics.Logger.log(logLevels.Verbose, "Cannot subscribe current job to general rules manager.");
            }
            CurrentJob = null;
        }

        /// <summary>
        /// Adapts the job in place to the hardware and environment and records every kind of change
        /// in a JobEnvironmentRelatedChangesNew. The out value is assigned only after all steps
        /// succeed, so if any step throws, the caller never receives it.
        /// </summary>
        private void fitJobOnDevice(Diagnostics diagnostics, Device device, IJobBase job, IHardwareInfoBase hardwareInfo, IEnvironmentBase environment, out IJobEnvironmentRelatedChangesNew jobEnvironmentRelatedChanges) 
        {
            jobEnvironmentRelatedChanges = null;
            JobEnvironmentRelatedChangesNew changesAlgorithm = new JobEnvironmentRelatedChangesNew();
            #region hw dependencies
            
            // remove elements that were disabled by hw customization
            HashSet<IHardwareDependentElementIdentifier> clonedSet = new HashSet<IHardwareDependentElementIdentifier>(job.Task.HardwareDependentElementsIdentifiers);// to avoid exceptions
            
            // Elements are matched by PhysicalID only, so a job element and a hardware element
            // with the same physical id but different logic id count as the same.
            ISet<IHardwareDependentElementIdentifier> hardwareContraintElements = hardwareInfo.HardwareDependentElementsIdentifiers;

            // The loop runs over the snapshot taken above because RemoveHardwareDependentElement
            // changes the job's own set during the loop.
            foreach (IHardwareDependentElementIdentifier element in clonedSet)
            {
                if (!isElementContainedIntoEnumerable(element, hardwareContraintElements))
                {
                    job.Task.RemoveHardwareDependentElement(element);
                    changesAlgorithm.JobRemovedElements.Add(element);
                }
            }
            // add elements that have been enabled by hw customization
            foreach (IHardwareDependentElementIdentifier element in hardwareContraintElements)
            {
                // Comparing against the snapshot rather than the live set means elements removed
                // just above are still seen as already present.
                if (!isElementContainedIntoEnumerable(element, clonedSet))
                {
                    job.Task.AddHardwareDependentElement(element);
                    changesAlgorithm.JobAddedElements.Add(element);
                }
            }
            
            // A cluster master needs a multidata task; the change is recorded only when the flag
            // actually had to be set.
            if (environment.Cluster.DeviceRole == EnumDeviceRole.Master)
            {
                if (!job.Task.IsMultidata)
                {
                    diagnostics.Logger.log(logLevels.Verbose, "Job set to multidata.");
                    job.Task.SetMultidata();
                    changesAlgorithm.JobChangedForCluster = true;
                }
            }

            #region "AutoCorrect" croppingregion sizes, orientation & position
            
            foreach (IImageAcquisitionRecipeBase iar in job.Task.AttBase.Iars)
            {
                // Negative steps are rejected before any region is touched, since they feed the
                // rounding in nearestMultiple below.
                if (hardwareInfo.AcquisitionSensor.WidthStep < 0)
                {
                    throw new GenericFailureException("WidthStep is " + hardwareInfo.AcquisitionSensor.WidthStep);
                }

                if (hardwareInfo.AcquisitionSensor.HeightStep < 0)
                {
                    throw new GenericFailureException("HeightStep is " + hardwareInfo.AcquisitionSensor.HeightStep);
                }

                ICroppingRegionBase croppingRegion = iar.CroppingRegion;

                // At orientation 0 the region always spans the full sensor from the origin; each
                // of the two corrections sets the change flag only when values differ.
                if (iar.CroppingRegionOrientation.Value == 0)
                {//hw angle = 0
                    if (croppingRegion.X != 0 || croppingRegion.Y != 0)
                    {//relocate cropping region on top-left side of acquisition sensor
                        croppingRegion.Relocate(0, 0);
                        changesAlgorithm.JobChangedForCroppingRegion = true;
                    }
                    if (croppingRegion.Width != hardwareInfo.AcquisitionSensor.Width || croppingRegion.Height != hardwareInfo.AcquisitionSensor.Height)
                    {//resize cropping region on width - height of acquisition sensor
                        croppingRegion.Resize(hardwareInfo.AcquisitionSensor.Width, hardwareInfo.AcquisitionSensor.Height);
                        changesAlgorithm.JobChangedForCroppingRegion = true;
                    }
                }
                else
                {//hw angle = 90
                    // At 90 degrees sizes are rounded down to the sensor steps and the region is
                    // pushed back inside the sensor. Example: sensor width 1280, step 8, region
                    // width 645 at X 700: crop multiple 640, max multiple 1280, new width 640; 700
                    // + 640 = 1340 > 1280, so X becomes 640.
                    int widthStepMultipleCrop = nearestMultiple(croppingRegion.Width, hardwareInfo.AcquisitionSensor.WidthStep);
                    int widthStepMultipleMax = nearestMultiple(hardwareInfo.AcquisitionSensor.Width, hardwareInfo.AcquisitionSensor.WidthStep);
                    int newWidth = Math.Min(widthStepMultipleCrop, widthStepMultipleMax);

                    int horizontalCoordinate = croppingRegion.X;
                    if (croppingRegion.X + newWidth > hardwareInfo.AcquisitionSensor.Width)
                    {
                        horizontalCoordinate = hardwareInfo.AcquisitionSensor.Width - newWidth;
                    }

                    int heightStepMultipleCrop = nearestMultiple(croppingRegion.Height, hardwareInfo.AcquisitionSensor.HeightStep);
                    int heightStepMultipleMax = nearestMultiple(hardwareInfo.AcquisitionSensor.Height, hardwareInfo.AcquisitionSensor.HeightStep);
                    int newHeight = Math.Min(heightStepMultipleCrop, heightStepMultipleMax);

                    int verticalCoordinate = croppingRegion.Y;
                    // Same correction vertically: if the rounded height would run past the
                    // sensor's bottom edge, the region's top is moved up so it ends exactly at the
                    // sensor height.
                    if (croppingRegion.Y + newHeight > hardwareInfo.AcquisitionSensor.Height)
                    {
                        verticalCoordinate = hardwareInfo.AcquisitionSensor.Height - newHeight;
                    }

                    if (horizontalCoordinate != croppingRegion.X ||
                        verticalCoordinate != croppingRegion.Y)
                    {
                        diagnostics.Logger.log(logLevels.Verbose,
                                               "Location of cropping region of IAR " + iar.ParamId +
                                               " changed from " + croppingRegion.X + "," + croppingRegion.Y + " to " +
                                               horizontalCoordinate + "," +
                                               verticalCoordinate);
                        croppingRegion.Relocate(horizontalCoordinate, verticalCoordinate);
                        changesAlgorithm.JobChangedForCroppingRegion = true;
                    }

                    if (newWidth != croppingRegion.Width || newHeight != croppingRegion.Height)
                    {
                        diagnostics.Logger.log(logLevels.Verbose,
                                               "Size of cropping region of IAR " + iar.ParamId +
                                               " changed from " + croppingRegion.Width + "," + croppingRegion.Height + " to " +
                                               widthStepMultipleCrop + "," + heightStepMultipleCrop);
                        croppingRegion.Resize(newWidth, newHeight);
                        changesAlgorithm.JobChangedForCroppingRegion = true;
                    }

                }
            }


            #endregion "AutoCorrect" croppingregion sizes, orientation & position
            #region "AutoCorrect" leds groups & chains & luminosity stuff

            // A second pass over the same recipes, after all regions are fixed, adjusts LED, gain
            // and lighting settings against the hardware info.
            foreach (IImageAcquisitionRecipeBase iar in job.Task.AttBase.Iars)
            {
                // Removing disallowed keys from ItemsSource limits what can be chosen later; the
                // current value is checked separately right after.
                restrictRange(iar.LedGroup.ItemsSource, hardwareInfo.GroupAndChains.Keys);//restrict range of led group allowed values to those defined in hwinfo
                // A disallowed group is replaced by its default, and the chains are reset to their
                // default, since the old chains belong to another group.
                if (!hardwareInfo.GroupAndChains.Keys.Contains(iar.LedGroup.Value)) //if led group of iar is not allowed
                {
                    iar.LedGroup.Value = iar.LedGroup.DefaultValue;//set to the default led group
                    if (hardwareInfo.GroupAndChains.Keys.Contains(iar.LedGroup.Value) && hardwareInfo.GroupAndChains[iar.LedGroup.Value] != null)
                    {
                        restrictRange(iar.LedChains.ItemsSource, hardwareInfo.GroupAndChains[iar.LedGroup.Value]);//restrict led chains allowed values to those defined in hwinfo
                    }
                    iar.LedChains.ParamSetValue = iar.LedChains.ParamSetDefault;//set to the default led chains
                    diagnostics.Logger.log(logLevels.Verbose, "Changed led group and led chains.");
                    changesAlgorithm.JobChangedForLedGroup = true;
                }
                else if (hardwareInfo.GroupAndChains[iar.LedGroup.Value] != null) //no need to change led chains for groups with only one chain
                {
                    restrictRange(iar.LedChains.ItemsSource, hardwareInfo.GroupAndChains[iar.LedGroup.Value]);//restrict led chains allowed values to those defined in hwinfo
                    // The copy lets disallowed chains be removed while the original value is
                    // enumerated. Example: value {1,2,5} with allowed {1,2,3} becomes {1,2}, and
                    // the LED change flag is set.
                    List<int> newLedChainsValue = new List<int>(iar.LedChains.ParamSetValue);//take a copy of actual value

                    foreach (int num in iar.LedChains.ParamSetValue)//foreach value of actual value
                    {
                        if (!hardwareInfo.GroupAndChains[iar.LedGroup.Value].Contains(num))//if the led chain value is not allowed
                        {
                            changesAlgorithm.JobChangedForLedGroup = true;
                            newLedChainsValue.Remove(num);//remove the led chain from actual value
                        }
                    }

                    iar.LedChains.ParamSetValue = newLedChainsValue.ToArray();//update led chains parameter value
                }

                #region gain increasing

                // Gain increasing follows the same rule as the LED group: shrink the choices, then
                // fall back to the default when the current value is no longer allowed.
                restrictRange(iar.CroppingRegion.GainIncreasing.ItemsSource, hardwareInfo.AllowedGainIncreasingValues);//restrict gain increasing allowed values to those defined in hwinfo
                if (!hardwareInfo.AllowedGainIncreasingValues.Contains(iar.CroppingRegion.GainIncreasing.Value))//if gain increasing is not allowed
                {
                    iar.CroppingRegion.GainIncreasing.Value = iar.CroppingRegion.GainIncreasing.DefaultValue;//set to the default gain increasing
                    diagnostics.Logger.log(logLevels.Verbose, "Changed gain increasing.");
                    changesAlgorithm.JobChangedForGainIncreasing = true;
                }

                #endregion

                #region internal lighting mode

                // Allowed lighting modes are the ValueAttribute of each mode reported by the
                // hardware.
                List<int> allowedInternalLightingMode= new List<int>();
                foreach (IInternalLightingMode mode in hardwareInfo.InternalLightingModes)
                {
                    allowedInternalLightingMode.Add(mode.ValueAttribute);
                }

                restrictRange(iar.InternalLightingMode.ItemsSource, allowedInternalLightingMode);

                if (!allowedInternalLightingMode.Contains(iar.InternalLightingMode.Value))
                {
                    iar.InternalLightingMode.Value = iar.InternalLightingMode.DefaultValue;
                    diagnostics.Logger.log(logLevels.Verbose, "Changed internal lighting mode.");
                    changesAlgorithm.JobChangedForInternalLightingMode = true;
                }


                // Exposure time is clamped to the range of the mode now in use; the loop stops at
                // the first mode with a matching value. Example: range 10 to 500 and exposure 600
                // gives 500. If no mode matches, exposure is left as it is.
                foreach (IInternalLightingMode internalLightingMode in hardwareInfo.InternalLightingModes)
                {
                    if (internalLightingMode.ValueAttribute == iar.InternalLightingMode.Value)
                    {
                        if (iar.CroppingRegion.ExposureTime.Value < internalLightingMode.MinimumExposureTime)
                        {
                            changesAlgorithm.JobChangedForInternalLightingMode = true;
                            iar.CroppingRegion.ExposureTime.Value = internalLightingMode.MinimumExposureTime;
                        }

                        if (iar.CroppingRegion.ExposureTime.Value > internalLightingMode.MaximumExposureTime)
                        {
                            changesAlgorithm.JobChangedForInternalLightingMode = true;
                            iar.CroppingRegion.ExposureTime.Value = internalLightingMode.MaximumExposureTime;
                        }

                        break;
                    }
                }

                #endregion
            }

            #endregion "AutoCorrect" leds groups & chains & luminosity stuff

            #region input channels pass-through

            // Pass-through is enabled only on a master IVSDevice; a non-master IVSDevice and an
            // IVSSlave disable it, and any other device type throws.
            if (device is IVSDevice)
            {
                if (((IVSDevice)device).IsMaster)
                {
                    job.Task.FixInputChannelsPassthroughSet(true);
                }
                else
                {
                    job.Task.FixInputChannelsPassthroughSet(false);
                }
            }
            else if (device is IVSSlave)
            {
                job.Task.FixInputChannelsPassthroughSet(false);
            }
            else
            {
                throw new NotImplementedException();
            }
            #endregion input channels pass-through

            #endregion hw dependencies
            jobEnvironmentRelatedChanges = changesAlgorithm;
        }

        /// <summary>
        /// Rounds source down to a multiple of divider. source / divider is integer division, so
        /// the result is already whole before Math.Floor: 1285 and 8 give 160, then 1280.
        /// </summary>
        private static int nearestMultiple(int source, int divider)
        {
            double division = source / divider;
            int floorRound = decimal.ToInt32(Math.Floor(new decimal(division)));
            return floorRound * divider;
        }

        /// <summary>
        /// Removes from completeEnum every key not in allowedSet, editing the caller's dictionary
        /// in place. The clone keeps the enumeration valid while keys are removed.
        /// </summary>
        private static void restrictRange(Dictionary<int, string> completeEnum, ICollection<int> allowedSet)
        {
            Dictionary<int, string> clone = new Dictionary<int, string>(completeEnum);
            foreach (int key in clone.Keys)
            {
                if (!allowedSet.Contains(key))
                {
                    completeEnum.Remove(key);
                }
            }
        }

        /// <summary>
        /// Return true if the physcialId of element is contained into enumerable. It doesn't take into account the logicId.
        /// </summary>
        private static bool isElementContainedIntoEnumerable(IHardwareDependentElementIdentifier element, IEnumerable<IHardwareDependentElementIdentifier> enumerable)
        {
            foreach (IHardwareDependentElementIdentifier enumeratedElement in enumerable)
            {
                if (enumeratedElement.PhysicalID == element.PhysicalID)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
