/*
 * Holds the session state for a connected device and the helpers that move jobs, environments,
 * parameters and images between that device and the in-memory model. Most properties use lock
 * (this), and several raise a change event from their setters, so setting them also notifies
 * subscribers. Job streams are loaded as XML and upgraded step by step (major 6, then 7, then 8)
 * before their version node is rewritten. Slave devices are never contacted directly: every slave
 * operation goes through the master's CommunicationInterface with a cluster identifier. Shutdown,
 * autolearn and multi-device upload callbacks are passed to a worker thread or folded into shared
 * counters under the same lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Media.Imaging;
using System.Xml;
using System.Xml.Schema;
using ApplicationDiagnostics;
using BaseInterfaces;
using Common.Interfaces;
using Common.Interfaces.Device;
using Common.Interfaces.DomainObjects;
using DomainObjects.Devices;
using Managers.Exceptions;
using Utilities;


namespace Managers
{
    public partial class SynchronizationManager : ISynchronizationManagerConfigurationSession
    {
        #region Public

        /// <summary>
        /// True when the device holds edits made after the configuration session began. A pending
        /// full job send answers true at once. In a slave session the answer comes only from the
        /// slave's current item or from a temporary master item changed since session start.
        /// Otherwise any temporary item on a cluster slave also counts.
        /// </summary>
        public bool TemporaryChangesExistsOnDeviceAfterEnteringConfiguration
        {
            get
            {
                // The nested UserSlaveDevice and UserDevice getters take the same lock again,
                // which works because Monitor locks are re-entrant on the owning thread.
                lock (this)
                {
                    if (NeedSendFullJobNew)
                        return true;
                    if (UserSlaveDevice != null)
                        return UserSlaveDevice.CurrentJobListItem.IsTemporary
                            || (UserDevice.JobChangedAfterLastSessionStart && UserDevice.CurrentJobListItem.IsTemporary); //The second case is if configuration is changed from slave.

                    if (UserDevice == null)
                        return false;

                    // Stays false when the device is not a master or has no slave list, so only
                    // the master's own changes count.
                    var slaveChanged = false;
                    if (UserDevice.AsMaster != null && UserDevice.AsMaster.ClusterSlaves != null)
                    {
                        foreach (IIVSSlave slave in UserDevice.AsMaster.ClusterSlaves)
                        {
                            if (slave.CurrentJobListItem != null && slave.CurrentJobListItem.IsTemporary)
                            {
                                slaveChanged = true;
                                break;
                            }
                        }
                    }

                    return (UserDevice.JobChangedAfterLastSessionStart && UserDevice.CurrentJobListItem.IsTemporary) || slaveChanged;
                }
            }

        }

        /// <summary>
        /// Creates the job rules manager from the factory with the current user manager and
        /// diagnostics, then subscribes to both validation-completed events, so this must run
        /// before any validation results are expected.
        /// </summary>
        internal void SetGeneralRulesManagerFactory(IGeneralRulesManagerFactory generalRulesManagerFactory)
        {
            _generalRulesManagerFactory = generalRulesManagerFactory;
            _generalRulesManagerJob = generalRulesManagerFactory.CreateNewGeneralRulesManager(_userManager, _diagnostics);
            _generalRulesManagerJob.ParamChangedValidationCompleted += onParamChangedValidationCompleted;
            _generalRulesManagerJob.ObjectChangedValidationCompleted += onObjectChangedValidationCompleted;
        }

        #endregion
        #region Private

        /// <summary>
        /// The setter raises NeedSendFullJobChanged synchronously on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        private bool NeedSendFullJobNew
        {
            get
            {
                return _needSendFullJobNew;
            }
            set
            {
                _needSendFullJobNew = value;
                NeedSendFullJobChanged.InvokeSyncOnInvocationList(value);
            }
        }
        
        /// <summary>
        /// The getter and setter share the instance lock, so a reader never sees a recipe from a
        /// job that is being replaced.
        /// </summary>
        public IImageAcquisitionRecipeBase CurrentIar
        {
            get
            {
                lock (this)
                {
                    return _currentIar;
                }
            }
            set
            {
                lock (this)
                {
                    // With no job loaded, only null is accepted, which is how the CurrentJob
                    // setter clears the recipe.
                    if (CurrentJob == null)
                    {
                        if (value != null)
                            throw new NotImplementedException("Iar not null.");
                        _currentIar = null;
                    }
                    else
                    {
                        // The recipe must belong to the current job's acquisition base; a recipe
                        // from another job is rejected before it is stored.
                        if (!CurrentJob.Task.AttBase.Contains(value))
                            throw new NotImplementedException("Iar not valid.");
                        _currentIar = value;

                        if (UserDevice == null)
                            throw new NotImplementedException("User device is null.");
                    }
                }
            }
        }

        internal IJobBase CurrentJob
        {
            get
            {
                return _currentJob;
            }
            // The job is stored before CurrentIar is set, because the CurrentIar setter validates
            // against CurrentJob. A new job clears any pending full send before CurrentUserJobModelChanged is raised.
            private set
            {
                _currentJob = value;
                if (value != null)
                    CurrentIar = value.Task.AttBase.DefaultIar;
                else
                    CurrentIar = null;
                
                NeedSendFullJobNew = false;

                CurrentUserJobModelChanged.InvokeSyncOnInvocationList(CurrentJob);
            }
        }

        public XmlSchemaAnnotation CurrentStepsInfo
        {
            get
            {
                return _currentStepsInfo;
            }
            private set
            {
                // Raises CurrentStepsInfoChanged on every assignment, including null or the same
                // value.
                _currentStepsInfo = value;
                CurrentStepsInfoChanged.InvokeSyncOnInvocationList(value);
            }
        }

        public ShutdownInformation ShutdownInformation
        {
            get
            {
                lock (this)
                {
                    return _shutdownInformation;
                }
            }
            private set
            {
                lock (this)
                {
                    _shutdownInformation = value;
                }
            }
        }

        /// <summary>
        /// Plain lock-guarded access; unlike the slave and firmware-update devices, setting it
        /// raises no event.
        /// </summary>
        public IIVSDevice UserDevice
        {
            get
            {
                lock (this)
                {
                    return _userDevice;
                }
            }
            private set
            {
                lock (this)
                {
                    _userDevice = value;
                }
            }
        }

        /// <summary>
        /// The change event is raised while the lock is still held, so handlers run inside the lock
        /// and other threads that need it wait until they return.
        /// </summary>
        public IIVSDevice UserDeviceForFirmwareUpdate
        {
            get
            {
                lock (this)
                {
                    return _userDeviceForFirmwareUpdate;
                }
            }
            private set
            {
                lock (this)
                {
                    _userDeviceForFirmwareUpdate = value;
                    UserDeviceForFirmwareUpdateChanged.InvokeSyncOnInvocationList(value);
                }
            }
        }

        public IIVSSlave UserSlaveDevice
        {
            get
            {
                lock (this)
                {
                    return _userSlaveDevice;
                }
            }
            private set
            {
                lock (this)
                {
                    // Moving the subscription from the old slave to the new one means only the
                    // current slave reports job list changes. Both values must be Devices.IVSSlave
                    // instances for the casts to reach the event.
                    if (_userSlaveDevice != null)
                        (_userSlaveDevice as Devices.IVSSlave).CurrentJobListItemUpdated -= _currentJobListItemChanged;
                    if (value != null)
                        (value as Devices.IVSSlave).CurrentJobListItemUpdated += _currentJobListItemChanged;
                    _userSlaveDevice = value;
                    UserSlaveDeviceChanged.InvokeSyncOnInvocationList(value);
                }
            }
        }

        /// <summary>
        /// The previous stream is closed before the new one is stored, so readers of the old stream
        /// see it end. TerminalStreamAvailable is raised even when the new value is null.
        /// </summary>
        public Stream TerminalStream
        {
            get
            {
                return _terminalStream;
            }
            private set
            {
                if (_terminalStream != null)
                {
                    try
                    {
                        // A failure while closing is only logged, so replacing the stream always
                        // goes ahead.
                        _terminalStream.Close();
                    }
                    catch (Exception ex)
                    {
                        _diagnostics.Logger.log(logLevels.Information, ex.ToString());
                    }
                }
                _terminalStream = value;
                TerminalStreamAvailable.InvokeSyncOnInvocationList(value);
            }
        }

        /// <summary>
        /// Delegate BeginInvoke queues the event on a thread-pool thread so the device callback
        /// returns at once. The handlers then run while holding the instance lock.
        /// </summary>
        private void onFocusAutolearnEnds(IFocusAutolearnResult obj)
        {
            new Action(() =>
                {
                    lock (this)
                        FocusAutolearnEnds.InvokeSyncOnInvocationList(obj);
                }).BeginInvoke(null, null);
        }

        /// <summary>
        /// Same pattern as the focus callback: photometry results are raised on a pool thread while
        /// holding the instance lock.
        /// </summary>
        private void onPhotometryAutolearnEnds(IPhotometryAutolearnResult obj)
        {
            new Action(() =>
                {
                    lock (this)
                        PhotometryAutolearnEnds.InvokeSyncOnInvocationList(obj);
                }).BeginInvoke(null, null);
        }


        /// <summary>
        /// While a multi-device upload is running, a shutdown counts as that device's upload result
        /// ("ConnectionLost") and the normal shutdown handling is skipped.
        /// </summary>
        private void onDeviceShutdown(IIVSDevice device)
        {
            if (_multipleDevicesUploadPackageInProgress)
            {
                onMultipleDevicesUploadPackage((device as IVSDevice).StandaloneAddress, "PopupMessage.MultiDeviceUpload.ConnectionLost");
                return;
            }
            new Action(() =>
                {
                    lock (this)
                    {
                        // The first shutdown to get here records ShutdownInformation. While that
                        // value is set, later shutdown callbacks do nothing.
                        if (ShutdownInformation == null)
                        {
                            _diagnostics.Logger.log(logLevels.Information, "Device shutdown.");
                            // The job and slave are captured before disconnect. A failure to
                            // disconnect is logged, and DeviceShutdownEvent is still raised.
                            ShutdownInformation = new ShutdownInformation() { ShutdownDevice = device, SessionType = device.SessionType, Job = CurrentJob, ShutdownSlave = UserSlaveDevice };
                            try
                            {
                                disconnect(device, false);
                            }
                            catch (Exception ex)
                            {
                                _diagnostics.Logger.log(logLevels.Information, ex.ToString());
                            }
                            DeviceShutdownEvent.InvokeAsyncOnInvocationList(ShutdownInformation);
                        }
                    }
                }).BeginInvoke(null, null);
        }

        private string removeTroublesomeCharacters(string inString)
        {
            if (inString == null) return null;

            StringBuilder newString = new StringBuilder();

            foreach (char ch in inString)
            {
                // remove any characters outside the valid UTF-8 range as well as all control characters
                // except tabs and new lines
                if ((ch < 253 && ch > 31) || ch == '\t' || ch == '\n' || ch == '\r')
                {
                    newString.Append(ch);
                }
            }
            return newString.ToString();
        }

        /// <summary>
        /// Sends the whole job to the master or to one cluster slave, then clears the pending
        /// full-send flag. The flag must already be set. Any exception leaves it set, so the full
        /// send is still pending.
        /// </summary>
        private void synchCurrentJobToDevice(IJobBase jobToSynch, Devices.Device dev)
        {
            lock (this)
            {
                if (!NeedSendFullJobNew)
                {
                    _diagnostics.Logger.log(logLevels.Error, "NeedSendFullJobNew is false");
                    throw new NotImplementedException();
                }


                MemoryStream confStream = null;

                confStream = dev.SerializeJob(jobToSynch);
                // An empty or missing serialization is treated as failure before anything is sent
                // to the device.
                if (confStream == null || confStream.Length == 0)
                {
                    _diagnostics.Logger.log(logLevels.Information, "Job serialization failed");
                    throw new NotImplementedException();
                }

                // Both branches send through the master's CommunicationInterface. The slave branch
                // passes the slave's cluster identifier and refreshes only that slave's job list.
                if (dev is IVSDevice)
                {
                    _diagnostics.Logger.logFile(logLevels.Information, "LastSetCurrentConfiguration.xml", confStream.ToArray());
                    (UserDevice as IVSDevice).CommunicationInterface.SetCurrentJob(confStream);
                    (UserDevice as IVSDevice).CommunicationInterface.RefreshJobList();
                }
                else if (dev is Devices.IVSSlave)
                {
                    _diagnostics.Logger.logFile(logLevels.Information, "LastSetCurrentConfigurationSlave.xml", confStream.ToArray());
                    (UserDevice as IVSDevice).CommunicationInterface.SetCurrentJobSlave(confStream, (dev as Devices.IVSSlave).Theorical.ClusterIdentifier);
                    (UserDevice as IVSDevice).CommunicationInterface.RefreshJobListSlave((dev as Devices.IVSSlave).Theorical.ClusterIdentifier);
                }
                else
                    throw new NotImplementedException();

                // Reached only after a successful send and refresh.
                NeedSendFullJobNew = false;
            }
        }

        /// <summary>
        /// Returns the annotation of the first top-level element named "job", whatever its
        /// namespace. XmlSchema.Elements is filled only when the schema is compiled, so an
        /// uncompiled schema or one with no such element returns null.
        /// </summary>
        private static XmlSchemaAnnotation getCurrentStepsConfiguration(XmlSchema schema)
        {

            foreach (DictionaryEntry entry in schema.Elements)
            {
                var qname = entry.Key as XmlQualifiedName;
                if (qname != null && qname.Name == "job")
                {
                    var element = entry.Value as XmlSchemaElement;
                    if (element != null)
                        return element.Annotation;
                }
            }

            // can't get steps annotations.
            return null;
        }
        /// <summary>
        /// Serializes the edited environment and saves a copy to the log. It then checks the copy
        /// against the device's environment schema and sends it. CurrentEnvironment is updated
        /// last, so the model changes only after the device accepted the data.
        /// </summary>
        private void setEnvironment(IEnvironmentBase environment)
        {
            MemoryStream editedEnv = environment.Serialize();            
            if (editedEnv == null)
            {
                _diagnostics.Logger.log(logLevels.Error, "Cannot serialize environment.");
                throw new NotImplementedException();
            }
            _diagnostics.Logger.logFile(logLevels.Information, "LastSerializedEnvironment.xml", editedEnv.ToArray());
            if (!XmlUtilities.IsStreamValid(editedEnv, (UserDevice as IVSDevice).EnvironmentSchema))
            {
                _diagnostics.Logger.log(logLevels.Error, string.Format("Serialized environment is not valid"));
                throw new NotImplementedException();
            }
            (UserDevice as IVSDevice).CommunicationInterface.SetEnvironment(editedEnv);
            _diagnostics.Logger.logFile(logLevels.Information, "lastSetEnvironment", editedEnv.ToArray());

            (UserDevice as IVSDevice).CurrentEnvironment = environment;
        }

        /// <summary>
        /// Reads the live environment from the device, saves a copy to the log, and loads it into
        /// the device object. Connection errors from the read reach the caller; openJob relies on
        /// this.
        /// </summary>
        internal static void GetOnlineDeviceEnvironment(IVSDevice device, ILogger logger)
        {
            MemoryStream envStream = device.CommunicationInterface.GetEnvironment();
            logger.logFile(logLevels.Information, "LastGetEnvironment.xml", envStream.ToArray());
            device.SetCurrentEnvironmentFromStream(envStream);
        }

        /// <summary>
        /// Returns the inner text of the first node matched by xpath, or null when the stream is
        /// null, the XML does not load, or nothing matches. The stream is rewound first, so its
        /// earlier position does not matter.
        /// </summary>
        private string getFromXmlStream(MemoryStream stream, string xpath)
        {
            if (stream == null)
                return null;


            stream.Position = 0;
            XmlDocument jobDom = new XmlDocument();
            // Whitespace is kept, so the returned text keeps any spaces or line breaks inside the
            // matched node.
            jobDom.PreserveWhitespace = true;
            try
            {
                jobDom.Load(stream);
            }
            catch (Exception ex)
            {
                _diagnostics.Logger.log(logLevels.Error, "Xml document not valid: " + ex.ToString());
                return null;
            }

            XmlNodeList nodes = jobDom.SelectNodes(xpath);
            if (nodes == null)
            {
                _diagnostics.Logger.log(logLevels.Error, "Selected nodes are null.");
                return null;
            }
            XmlNode node = nodes.Item(0);
            if (node == null)
            {
                _diagnostics.Logger.log(logLevels.Error, "First node is null.");
                return null;
            }
            return node.InnerText;
        }

        /// <summary>
        /// Any exception from reading or parsing the version, including from null text, is logged
        /// and turns into a null result.
        /// </summary>
        private SchemaVersion getJobSchemaVersion(MemoryStream jobStream)
        {
            try
            {
                return SchemaVersion.Parse(getFromXmlStream(jobStream, JOB_SCHEMA_VERSION_XPATH));
            }
            catch (Exception ex)
            {
                _diagnostics.Logger.log(logLevels.Error, "Cannot get schema version from Xml document: " + ex.ToString());
                return null;
            }
        }


        /// <summary>
        /// Upgrades a job document to the target schema's major version and returns it as a new
        /// stream, or null if any version or XML step fails. The steps add up: a job at major 5
        /// gets the 6, 7 and 8 conversions in that order, and a job at major 7 gets only the 8
        /// conversion.
        /// </summary>
        private MemoryStream applyMajorConversions(MemoryStream jobStreamToConvert, XmlSchema targetSchema)
        {
            SchemaVersion targetVersion = SchemaVersion.Parse(targetSchema.Version);
            if (targetVersion == null)
            {
                _diagnostics.Logger.log(logLevels.Error, "Cannot parse schema version.");
                return null;
            }
            SchemaVersion actualVersion = getJobSchemaVersion(jobStreamToConvert);
            if (actualVersion == null)
            {
                _diagnostics.Logger.log(logLevels.Error, "Cannot get job schema version.");
                return null;
            }
            _diagnostics.Logger.logFile(logLevels.Information, "LastJobStreamToConvert.xml", jobStreamToConvert.ToArray());
            _diagnostics.Logger.log(logLevels.Information, "Converting job with major version " + actualVersion.Major + " to version " + targetVersion.Major);

            XmlDocument jobDom = new XmlDocument();
            jobDom.PreserveWhitespace = true;
            jobStreamToConvert.Position = 0;
            try
            {
                jobDom.Load(jobStreamToConvert);
            }
            catch (Exception ex)
            {
                _diagnostics.Logger.log(logLevels.Error, "Xml document not valid: " + ex.ToString());
                return null;
            }

            //Do the major conversions if necessary
            if (actualVersion.Major < 6)
                applyMajor6Conversion(jobDom);
            if (actualVersion.Major < 7)
                applyMajor7Conversion(jobDom);
            if (actualVersion.Major < 8)
                applyMajor8Conversion(jobDom);

            //Update versions
            var convertedJobSchemaVersion = new SchemaVersion() { Major = targetVersion.Major, Minor = actualVersion.Minor, Revision = actualVersion.Revision };
            
            XmlNode node = jobDom.SelectSingleNode(JOB_SCHEMA_VERSION_XPATH);
            if (node == null)
            {
                _diagnostics.Logger.log(logLevels.Error, "Version node is null");
                return null;
            }

            node.InnerText = convertedJobSchemaVersion.ToString();

            // Revert to stream before returning.
            MemoryStream stm = new MemoryStream();
            // Save leaves the new stream positioned after the written data, so callers must rewind
            // it before reading.
            jobDom.Save(stm);
            _diagnostics.Logger.logFile(logLevels.Information, "LastConvertedStreamMajorChanges.xml", stm.ToArray());
            return stm;
        }

        /// <summary>
        /// Removes the first general settings block under the output data format, if present, and
        /// every diagnostic field type node under output message fields.
        /// </summary>
        private void applyMajor6Conversion(XmlDocument jobDom)
        {
            //Using XPath, remove the GeneralSettings block from  /outputdataformat/generalsettings
            string xPathGeneralSettings = "/job/task/outputdataformat/generalsettings";
            XmlNode nodeToRemove = jobDom.SelectSingleNode(xPathGeneralSettings);
            if (nodeToRemove != null)
                nodeToRemove.ParentNode.RemoveChild(nodeToRemove);
            //Using the Xpath /job/task/outputdataformat/outputmessage/messagefield/fieldtype/diagnosticfieldtype,
            //remove all parts that are defined from that path.
            string xPathDiagnosticFieldType = "/job/task/outputdataformat/outputmessage/messagefield/fieldtype/diagnosticfieldtype";
            XmlNodeList diagnosticFieldTypes = jobDom.SelectNodes(xPathDiagnosticFieldType);
            if (diagnosticFieldTypes != null)
            {
                // Matches are copied first, and removal happens in a second pass once the
                // enumeration of the selected nodes has finished.
                List<XmlNode> nodesToDelete = new List<XmlNode>();
                foreach (XmlNode node in diagnosticFieldTypes)
                {
                    nodesToDelete.Add(node);
                }
                foreach (XmlNode node in nodesToDelete)
                {
                    node.ParentNode.RemoveChild(node);
                }
            }
        }

        /// <summary>
        /// Each multiple-read reference whose paramRefKey equals the paramId of a partial read
        /// event in result analysis is moved to a new partialreadevtref element. The new element
        /// has the same key and is appended to the same parent. References with no matching event
        /// are left unchanged.
        /// </summary>
        private void applyMajor7Conversion(XmlDocument jobDom)
        {
            XmlNodeList multipleReadTags = jobDom.SelectNodes("//multiplereadevtref");
            XmlNodeList partialCrossRefNodes = jobDom.SelectNodes("/job/task/resultanalysis/analysistype/partialreadevent");
            List<XmlNode> multipleReadToDelete = new List<XmlNode>();
            
            // Old nodes are collected and removed after both loops, so the loops never enumerate a
            // list that is being changed.
            foreach (XmlNode multipleReadNode in multipleReadTags)
            {
                foreach (XmlNode crossRefNode in partialCrossRefNodes)
                {
                    XmlAttribute refKeyAttribute = multipleReadNode.Attributes["paramRefKey"];
                    XmlAttribute paramIdAttribute = crossRefNode.Attributes["paramId"];
                    if (refKeyAttribute != null && paramIdAttribute != null && refKeyAttribute.Value == paramIdAttribute.Value)
                    {
                        multipleReadToDelete.Add(multipleReadNode);
                        //Create new partial read event reference tag
                        var newNode = jobDom.CreateElement("partialreadevtref");
                        var crossRefAttribute = jobDom.CreateAttribute("paramRefKey");
                        newNode.Attributes.Append(crossRefAttribute);
                        crossRefAttribute.InnerText = multipleReadNode.Attributes["paramRefKey"].InnerText;
                        multipleReadNode.ParentNode.AppendChild(newNode);
      
                    }
                }
            }
            
            foreach (XmlNode badTag in multipleReadToDelete)
            {
                badTag.ParentNode.RemoveChild(badTag);
            }
        }
        
        /// <summary>
        /// Removes the shortcut attribute from every element that has one. The elements themselves
        /// stay in place.
        /// </summary>
        private void applyMajor8Conversion(XmlDocument jobDom)
        {
            XmlNodeList shortcutNodes = jobDom.SelectNodes("//*[@shortcut]");
           
            foreach (XmlNode shortcutNode in shortcutNodes)
            {
                var shortcutAttribute = shortcutNode.Attributes["shortcut"];
                shortcutNode.Attributes.Remove(shortcutAttribute);
            }
        }


        /// <summary>
        /// Splits "family:model" at the colons. "A:B:C" gives family "A" and model "B". The text
        /// must contain at least one colon, otherwise reading the second part throws.
        /// </summary>
        private void splitFamilyModel(string familyModel, out string family, out string model)
        {
            string[] splittedFamilyModel = familyModel.Split(':');
            family = splittedFamilyModel[0];
            model = splittedFamilyModel[1];
        }

        /// <summary>
        /// Returns the device's own success flag for the settings call.
        /// </summary>
        private bool setMonitorSettings(MonitorSettings settings)
        {
            if ((UserDevice as IVSDevice).CommunicationInterface.SetMonitorSettings(settings) == false)
                return false;

            return true;
        }

        private bool stopDPMAutolearn()
        {
            return (UserDevice as IVSDevice).CommunicationInterface.StopDPMAutolearn();
        }

        /// <summary>
        /// The job list is refreshed after the autolearn ends, because the device hands back a new
        /// job through newJob.
        /// </summary>
        private void endDPMAutolearn(DeviceCommunicationInterface.Base.enumDPMAutolearnEndModes endMode, out MemoryStream newJob)
        {
            newJob = null;
            (UserDevice as IVSDevice).CommunicationInterface.EndDPMAutolearn(endMode, out newJob);
            (UserDevice as IVSDevice).CommunicationInterface.RefreshJobList();
        }


        /// <summary>
        /// Each master parameter change is followed by a job list refresh, so the device's job
        /// items stay current.
        /// </summary>
        private void setParameterByXPathNew(string paramXPath, string paramValue)
        {
            (UserDevice as IVSDevice).CommunicationInterface.SetParameterByXPath(paramXPath, paramValue);
            (UserDevice as IVSDevice).CommunicationInterface.RefreshJobList();
        }

        /// <summary>
        /// The slave form of the parameter setter, addressed by cluster identifier and refreshing
        /// only that slave's job list.
        /// </summary>
        private void setParameterByXPathNewSlave(string paramXPath, string paramValue, IClusterIdentifier clusterIndentifier)
        {
            (UserDevice as IVSDevice).CommunicationInterface.SetParameterByXPathSlave(paramXPath, paramValue, clusterIndentifier);
            (UserDevice as IVSDevice).CommunicationInterface.RefreshJobListSlave(clusterIndentifier);
        }


        /// <summary>
        /// Sends a fresh copy of the image bytes to the device and requests results on the original
        /// image. It then stores the image as the offline image for the recipe's ParamId.
        /// </summary>
        private void setExtraImage(MemoryStream image, IImageAcquisitionRecipeBase recipe)
        {
            byte[] extraImageBytes = image.ToArray();
            MemoryStream extraImageStream = new MemoryStream(extraImageBytes);

            //The emulator do not want to read a stream which has been read before.
            //The position of the stream must be resetted.
            extraImageStream.Position = 0;

            _diagnostics.Logger.logFile(logLevels.Information, "LastSetExtraImage.bmp", extraImageStream.ToArray());
            (UserDevice as IVSDevice).CommunicationInterface.SetExtraImage(extraImageStream);
            (UserDevice as IVSDevice).CommunicationInterface.GetResultOnExtraImage(recipe, image, true, true, false);
            (UserDevice as IVSDevice).SubstituteLastSetConfigurationOfflineImage(recipe.ParamId, image);
        }
        /// <summary>
        /// Without a serial connection this matches setExtraImage. Over a serial link the image is
        /// not uploaded: a new acquisition is requested when the device's extra image belongs to
        /// another recipe, otherwise results are requested on the given image.
        /// </summary>
        private void setORgetExtraImage(MemoryStream image, IImageAcquisitionRecipeBase recipe)
        {
            if ((UserDevice as IVSDevice).AsSerialPortConnection == null)
            {
                byte[] extraImageBytes = image.ToArray();
                MemoryStream extraImageStream = new MemoryStream(extraImageBytes);

                //The emulator do not want to read a stream which has been read before.
                //The position of the stream must be resetted.
                extraImageStream.Position = 0;

                _diagnostics.Logger.logFile(logLevels.Information, "LastSetExtraImage.bmp", extraImageStream.ToArray());
                (UserDevice as IVSDevice).CommunicationInterface.SetExtraImage(extraImageStream);
                (UserDevice as IVSDevice).CommunicationInterface.GetResultOnExtraImage(recipe, image, true, true, false);
                (UserDevice as IVSDevice).SubstituteLastSetConfigurationOfflineImage(recipe.ParamId, image);
            }
            else
            {
                if ((UserDevice as IVSDevice).IarOfDeviceExtraImage != recipe.ParamId)
                {
                    AcquireImageAndResults(recipe, true);
                    _diagnostics.Logger.log(logLevels.Information, "AcquireImageAndResults(Serial Device setORgetExtraImage) iar = " + recipe.ParamId);
                }
                else
                {
                    (UserDevice as IVSDevice).CommunicationInterface.GetResultOnExtraImage(recipe, image, true, true, false);
                }
            } 
        }

        /// <summary>
        /// Only serial connections request the focus line, by sending the image as a bitmap stream.
        /// For other connections the call does nothing.
        /// </summary>
        public void GetImageFocusLine(BitmapSource image, IImageAcquisitionRecipeBase recipe)
        {
            if ((UserDevice as IVSDevice).AsSerialPortConnection != null)
            {
                (UserDevice as IVSDevice).CommunicationInterface.GetExtraImageLine(recipe, ImagesUtilities.GetImageAsBitmapMemoryStream(image));
                _diagnostics.Logger.log(logLevels.Information, "GetImageFocusLine Serial Device iar = " + recipe.ParamId);
            }
        }

        /// <summary>
        /// Each device report decrements the count. Only addresses already present as keys have
        /// their result stored. When the count reaches exactly zero, MultipleDevicesUploadPackageCompleted gets the whole dictionary
        /// and the upload is marked finished.
        /// </summary>
        private void onMultipleDevicesUploadPackage(IPAddress ipAddress, string result)
        {
            lock (this)
            {
                _multipleDevicesUploadPackageCount--;
                if (_multipleDevicesUploadPackageResults.Keys.Contains(ipAddress.ToString()))
                    _multipleDevicesUploadPackageResults[ipAddress.ToString()] = result;

                if (_multipleDevicesUploadPackageCount == 0)
                {
                    MultipleDevicesUploadPackageCompleted.InvokeSyncOnInvocationList(_multipleDevicesUploadPackageResults);
                    _multipleDevicesUploadPackageInProgress = false;
                }
            }
        }

        /// <summary>
        /// Opens a saved job by name and reloads the device environment, since opening a job can
        /// change it. Temporary items and a refused open return false. A connection error during
        /// the environment read also returns false, after the device has already opened the job.
        /// </summary>
        private bool openJob(IJobListItem listItem, bool setAsStartupJob)
        {
            if (listItem.IsTemporary == true)
            {
                _diagnostics.Logger.log(logLevels.Error, "Trying to open a temporary job. Non sense.");
                return false;
            }
            if ((UserDevice as IVSDevice).CommunicationInterface.OpenJob(listItem.Name, setAsStartupJob) == false)
            {
                return false;
            }
            try
            {
                GetOnlineDeviceEnvironment(UserDevice as IVSDevice, _diagnostics.Logger);
            }
            catch (DeviceConnectionException)
            {
                return false;
            }
            (UserDevice as IVSDevice).CommunicationInterface.RefreshJobList();
            return true;
        }



        /// <summary>
        /// get environment from physical slave
        /// </summary>
        private MemoryStream getEnvironmentSlave(IClusterIdentifier clusterIndentifier)
        {
            return (UserDevice as IVSDevice).CommunicationInterface.GetEnvironmentSlave(clusterIndentifier);
        }

        /// <summary>
        /// set environment to physical slave
        /// </summary>
        public void SetEnvironmentSlave(DomainObjectEditingInfo<IEnvironmentBase> environmentEditingInfo, IClusterIdentifier clusterIndentifier)
        {
            MemoryStream editedEnv = environmentEditingInfo.DomainObject.Serialize();
            if (editedEnv == null)
            {
                _diagnostics.Logger.log(logLevels.Error, "Cannot serialize environment.");
                throw new NotImplementedException();
            }
            _diagnostics.Logger.logFile(logLevels.Information, "LastSerializedSlaveEnvironment.xml", editedEnv.ToArray());
            if (!XmlUtilities.IsStreamValid(editedEnv, environmentEditingInfo.Schema))
            {
                _diagnostics.Logger.log(logLevels.Error, string.Format("Serialized environment is not valid"));
                throw new NotImplementedException();
            }
            (UserDevice as IVSDevice).CommunicationInterface.SetEnvironmentSlave(editedEnv, clusterIndentifier);
            _diagnostics.Logger.logFile(logLevels.Information, "lastSetSlaveEnvironment", editedEnv.ToArray());

        }

        /// <summary>
        /// get environment schema from physical slave
        /// </summary>
        private MemoryStream getEnvironmentSchemaSlave(IClusterIdentifier clusterIndentifier)
        {
            return (UserDevice as IVSDevice).CommunicationInterface.GetCompiledTemplateSlave(clusterIndentifier, "EnvironmentSchema.xsd");
        }
        /// <summary>
        /// A null reply from the device becomes an empty stream, so callers always get a stream and
        /// can treat Length 0 as "no job".
        /// </summary>
        private MemoryStream getCurrentJob()
        {
            MemoryStream mem = (UserDevice as IVSDevice).CommunicationInterface.GetCurrentJob();
            if (mem == null)
            {
                mem = new MemoryStream();
            }
            return mem;
        }

        #endregion
    }
}
