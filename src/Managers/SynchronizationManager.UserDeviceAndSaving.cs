using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Schema;
using System.Security.AccessControl;
using System.Reflection;
using System.Net;
using System.Net.NetworkInformation;
using Exceptions = Managers.Exceptions;
using Managers.Exceptions;
using Managers.Enums;
using NetworkCore.Client;
using BaseInterfaces.Enums;
using BaseInterfaces;
using CommonXIAD = Common.Interfaces;
using Common.Enums;
using Common.Interfaces;
using Common.Interfaces.Device;
using DomainObjects;
using DomainObjects.Devices;
using ApplicationDiagnostics;
using System.Reflection.Emit;
using Utilities;
using PluginInterface;
using Common.Interfaces.Managers;
using Managers.Devices;

namespace Managers
{
	#region SynchronizationManager Class
	/// <summary>
	/// Synchronizes link layer configuration component with actual device
	/// </summary>
	public partial class SynchronizationManager
	{
        /// <summary>
        /// The connection sequence runs in a fixed order. First the client and startup check, then
        /// the protocol version, generic info, environment schema and schema version, environment,
        /// hardware info, job schema and job list, menus and illuminators. Only after all of that
        /// is UserDevice assigned and listeners notified. Any failure before the assignment throws
        /// and leaves UserDevice null, so the next attempt can proceed.
        /// </summary>
        private void setUserDevice(IEthernetDevice selectedDevice)
        {
            // Only one user device may be connected at a time. The current one must be cleared
            // before another is set.
            if (UserDevice != null)
            {
                _diagnostics.Logger.log(logLevels.Error, "Current user device is not null.");
                throw new global::Managers.Exceptions.DeviceConnectionException(DeviceConnectionResultEnum.Failed);
            }
            // create the client and the thread for the device
            _diagnostics.Logger.log(logLevels.Information, "Create client and other related objects.");
            (selectedDevice as IVSDevice).CommunicationInterface = new ThriftMatrixClient(selectedDevice as IVSDevice, _infiniteTimeout, _diagnostics, this);
            // This is assigned before the startup check, so a device whose startup failed can
            // still be reached for a firmware update even though UserDevice is never set.
            UserDeviceForFirmwareUpdate = selectedDevice;
            // A failed startup returns silently without throwing and without setting UserDevice.
            // The caller must check StartUpResult or UserDevice to detect it.
            if (selectedDevice.StartUpResult == enumStartUpResult.StartUpFailed)
            {
                _diagnostics.Logger.log(logLevels.Information, "Device failed to startup.");
                return;
            }
            subscribeCurrentDevice(selectedDevice as IVSDevice);
            Common.Interfaces.SchemaVersion deviceInterfaceVersion = (selectedDevice as IVSDevice).CommunicationInterface.GetVersion();
            if (deviceInterfaceVersion == null)
            {
                // if we did not succeed to retrieve the device interface version then error
                _diagnostics.Logger.log(logLevels.Error, "Cannot get device communication interface version.");
                throw new global::Managers.Exceptions.DeviceConnectionException(DeviceConnectionResultEnum.Failed);
            }
            // The protocol check rejects a device whose Thrift interface major is lower than the
            // client's, except that a client at major 10 still accepts device majors 8 and 9. A
            // device major equal to the client's passes both branches, and a higher one is
            // rejected as newer than the UI.
            if (ThriftMatrixClient.VERSION.Major > deviceInterfaceVersion.Major && !(ThriftMatrixClient.VERSION.Major == 10 && deviceInterfaceVersion.Major >= 8))
            {
                // if the major version of the device interface the device is not the same as the UI one then this means
                // that either the device or the UI is not up to date (refer to Thrift Communication Protocol Versioning.doc)
                // we throw a specific exception to indicate this
                _diagnostics.Logger.log(logLevels.Error, "Device communication interface is not compliant with UI one. Device update needed.");
                throw new global::Managers.Exceptions.DeviceConnectionException(DeviceConnectionResultEnum.DeviceOlderThanUI);
            }
            else if (ThriftMatrixClient.VERSION.Major < deviceInterfaceVersion.Major)
            {
                // it means that UI is not up to date
                _diagnostics.Logger.log(logLevels.Error, "Device communication interface is not compliant with UI one. UI update needed.");
                throw new global::Managers.Exceptions.DeviceConnectionException(DeviceConnectionResultEnum.DeviceNewerThanUI);
            }
            #region refresh generic device information
            if ((selectedDevice as IVSDevice).CommunicationInterface.RefreshGenericDeviceInformation() == false)
            {
                _diagnostics.Logger.log(logLevels.Error, "Cannot refresh device information.");
                throw new global::Managers.Exceptions.DeviceConnectionException(DeviceConnectionResultEnum.Failed);
            }

            MemoryStream environmentSchemaStream = (selectedDevice as IVSDevice).CommunicationInterface.GetCompiledTemplate("EnvironmentSchema.xsd");
            if (environmentSchemaStream == null)
            {
                _diagnostics.Logger.log(logLevels.Error, "Environment schema stream is null.");
                throw new global::Managers.Exceptions.DeviceConnectionException(DeviceConnectionResultEnum.Failed);
            }
            _diagnostics.Logger.logFile(logLevels.Information, "EnvironmentSchema.xsd", environmentSchemaStream.ToArray());
            XmlSchema environmentSchema = XmlUtilities.GetSchemaFromStream(environmentSchemaStream);
            _diagnostics.Logger.log(logLevels.Information, "Parsed environment schema.");
            // check the compliance between the UI and the device
            Assembly CurrentAssembly = Assembly.GetExecutingAssembly();
            // The UI's own schema version comes from the copy embedded in this assembly. Renaming
            // the resource or moving it out of the Resources folder breaks the lookup.
            Stream environmentSchemaStreamEmbedded = CurrentAssembly.GetManifestResourceStream(CurrentAssembly.GetName().Name + ".Resources.EnvironmentSchema.xsd");
            CommonXIAD.SchemaVersion uiSchemaVersion = CommonXIAD.SchemaVersion.GetFromXsdSchemaStream(environmentSchemaStreamEmbedded);
            CommonXIAD.SchemaVersion deviceSchemaVersion = CommonXIAD.SchemaVersion.Parse(environmentSchema.Version);
            if (uiSchemaVersion.Major > deviceSchemaVersion.Major)
            {
                // if the major version of the environment schema of the device the device is not the same as the UI one then this means
                // that either the device or the UI is not up to date (refer to Thrift Communication Protocol Versioning.doc)
                // we throw a specific exception to indicate this
                _diagnostics.Logger.log(logLevels.Error, "Device environment schema is not compliant with UI one. Device update needed.");
                throw new global::Managers.Exceptions.DeviceConnectionException(DeviceConnectionResultEnum.DeviceOlderThanUI);
            }
            else if (deviceSchemaVersion.IsSSSchema)
            {
                if (uiSchemaVersion.Major < deviceSchemaVersion.SSMajor)
                {
                    // it means that UI is not up to date
                    _diagnostics.Logger.log(logLevels.Error, "Device environment schema is not compliant with UI one. UI update needed.");
                    throw new global::Managers.Exceptions.DeviceConnectionException(DeviceConnectionResultEnum.DeviceNewerThanUI);
                }
            }
            else if (uiSchemaVersion.Major < deviceSchemaVersion.Major)
            {
                // it means that UI is not up to date
                _diagnostics.Logger.log(logLevels.Error, "Device environment schema is not compliant with UI one. UI update needed.");
                throw new global::Managers.Exceptions.DeviceConnectionException(DeviceConnectionResultEnum.DeviceNewerThanUI);
            }
            (selectedDevice as IVSDevice).EnvironmentSchema = environmentSchema;
            _diagnostics.Logger.log(logLevels.Information, "Get and parse environment.");
            // parse the default environment and save that instance
            GetOnlineDeviceEnvironment(selectedDevice as IVSDevice, _diagnostics.Logger);
            // Unlike the environment and job schemas, the hardware info streams are not
            // null-checked before they are used.
            MemoryStream HardwareInformationSchemaStream = (selectedDevice as IVSDevice).CommunicationInterface.GetCompiledTemplate("HardwareInfoSchema.xsd");
            MemoryStream HardwareInformationStream = (selectedDevice as IVSDevice).CommunicationInterface.GetCompiledTemplate("HardwareInfo.xml");
            XmlSchema HardwareInformationSchema = XmlUtilities.GetSchemaFromStream(HardwareInformationSchemaStream);
            _diagnostics.Logger.logFile(logLevels.Information, "HardwareInfo.xsd", HardwareInformationSchemaStream.ToArray());
            (selectedDevice as IVSDevice).HardwareInformationSchema = HardwareInformationSchema;
            (selectedDevice as IVSDevice).HardwareInformationStream = HardwareInformationStream;
            #endregion
            #region get job schema
            _diagnostics.Logger.log(logLevels.Information, "Get job schema.");
            MemoryStream jobSchemaStream = (selectedDevice as IVSDevice).CommunicationInterface.GetCompiledTemplate("JobSchema.xsd");
            if (jobSchemaStream == null)
            {
                _diagnostics.Logger.log(logLevels.Error, "Job schema stream is null.");
                throw new global::Managers.Exceptions.DeviceConnectionException(DeviceConnectionResultEnum.Failed);
            }
            _diagnostics.Logger.logFile(logLevels.Information, "JobSchema.xsd", jobSchemaStream.ToArray());
            XmlSchema jobSchema = XmlUtilities.GetSchemaFromStream(jobSchemaStream);
            if (jobSchema == null)
            {
                _diagnostics.Logger.log(logLevels.Error, "Cannot create job schema object.");
                throw new global::Managers.Exceptions.DeviceConnectionException(DeviceConnectionResultEnum.Failed);
            }
            (selectedDevice as IVSDevice).JobSchema = jobSchema;
            _diagnostics.Logger.log(logLevels.Information, "Refresh jobs list.");
            (selectedDevice as IVSDevice).CommunicationInterface.RefreshJobList();

            #endregion
            #region get tasks menu schema, xml template and plugins
            MemoryStream toolbarTasksStream = (selectedDevice as IVSDevice).CommunicationInterface.GetCompiledTemplate("MenuToolbarTasks.xml");
            _diagnostics.Logger.logFile(logLevels.Information, "LastMenuToolbarTasks.xml", toolbarTasksStream.ToArray());
            (selectedDevice as IVSDevice).ToolbarTasksStream = toolbarTasksStream;

            // Debug task menu
            MemoryStream toolbarTasksStreamDebug = null;
            if(toolbarTasksStreamDebug != null)
                _diagnostics.Logger.logFile(logLevels.Information, "LastMenuToolbarTasksDebug.xml", toolbarTasksStreamDebug.ToArray());
            (selectedDevice as IVSDevice).ToolbarTasksStreamDebug = toolbarTasksStreamDebug;

            // Get the Online Help Archive
            MemoryStream helpOnLineArchive = null;
            if (helpOnLineArchive != null)
                _diagnostics.Logger.logFile(logLevels.Information, "LastDL.CODE Contextual Help On Line Files.zip", helpOnLineArchive.ToArray());
            (selectedDevice as IVSDevice).HelpOnLineArchive = helpOnLineArchive;

            IList<IIVSIlluminator> _availableUserIlluminators;
            IIVSIlluminator _currentUserIlluminator;
            (selectedDevice as IVSDevice).CommunicationInterface.GetUserIlluminatorInfo(out _availableUserIlluminators, out _currentUserIlluminator);
            (selectedDevice as IVSDevice).AvailableUserIlluminators = _availableUserIlluminators;
            (selectedDevice as IVSDevice).CurrentUserIlluminator = _currentUserIlluminator;

            #endregion
            // set the user device
            // note: this has to be made at this point in case some other call back
            // would get executed and would try to query the service
            UserDevice = selectedDevice;
            // Any slave selection from a previous device is cleared, so per-slave operations
            // cannot target a slave of another device.
            UserSlaveDevice = null;
            // inform anyone who needs to know the the user device has just changed
            DelegatesUtilities.InvokeSyncOnInvocationList(UserDeviceInformationRefreshed, selectedDevice);
            DelegatesUtilities.InvokeAsyncOnInvocationList(UserDeviceChanged, selectedDevice);
            #region reset shutdown information
            // Cleared only after a fully successful connection, so shutdown information from the
            // previous session survives a failed attempt.
            ShutdownInformation = null;
            #endregion
        }


        /// <summary>
        /// This is the multi-device upload variant of setUserDevice with the same steps and version
        /// rules. It reports failures as a localization key in result instead of throwing. It never
        /// sets UserDevice or notifies listeners, but it also hooks the multi-device upload package
        /// event.
        /// </summary>
        private bool enableDeviceCommunicationInterface(IEthernetDevice selectedDevice, out string result)
        {
            // The result is empty on success. Otherwise it is one of the
            // PopupMessage.MultiDeviceUpload keys, and only the "UI newer on device" cases use
            // UIUpdateNeeded.
            result = "";
            // create the client and the thread for the device
            _diagnostics.Logger.log(logLevels.Information, "Create client and other related objects.");
            (selectedDevice as IVSDevice).CommunicationInterface = new ThriftMatrixClient(selectedDevice as IVSDevice, _infiniteTimeout, _diagnostics, this);
            UserDeviceForFirmwareUpdate = selectedDevice;
            if (selectedDevice.StartUpResult == enumStartUpResult.StartUpFailed)
            {
                _diagnostics.Logger.log(logLevels.Information, "Device failed to startup.");
                result = "PopupMessage.MultiDeviceUpload.ConnectionFailure";
                return false;
            }
            subscribeCurrentDevice(selectedDevice as IVSDevice);
            (selectedDevice as IVSDevice).CommunicationInterface.MultipleDevicesUploadPackage += onMultipleDevicesUploadPackage;
            Common.Interfaces.SchemaVersion deviceInterfaceVersion = (selectedDevice as IVSDevice).CommunicationInterface.GetVersion();
            if (deviceInterfaceVersion == null)
            {
                // if we did not succeed to retrieve the device interface version then error
                _diagnostics.Logger.log(logLevels.Error, "Cannot get device communication interface version.");
                result = "PopupMessage.MultiDeviceUpload.ConnectionFailure";
                return false;
            }
            // This is the same version rule as in setUserDevice: a client at major 10 tolerates
            // device majors 8 and up, and any other lower device major fails. Here the failure is
            // returned as a localization key instead of an exception, so one device in a
            // multi-device upload does not abort the others.
            if (ThriftMatrixClient.VERSION.Major > deviceInterfaceVersion.Major && !(ThriftMatrixClient.VERSION.Major == 10 && deviceInterfaceVersion.Major >= 8))
            {
                // if the major version of the device interface the device is not the same as the UI one then this means
                // that either the device or the UI is not up to date (refer to Thrift Communication Protocol Versioning.doc)
                _diagnostics.Logger.log(logLevels.Error, "Device communication interface is not compliant with UI one. Device update needed.");
                result = "PopupMessage.MultiDeviceUpload.ConnectionFailure";
                return false;
            }
            else if (ThriftMatrixClient.VERSION.Major < deviceInterfaceVersion.Major)
            {
                // it means that UI is not up to date
                _diagnostics.Logger.log(logLevels.Error, "Device communication interface is not compliant with UI one. UI update needed.");
                result = "PopupMessage.MultiDeviceUpload.UIUpdateNeeded";
                return false;
            }
            #region refresh generic device information
            if ((selectedDevice as IVSDevice).CommunicationInterface.RefreshGenericDeviceInformation() == false)
            {
                _diagnostics.Logger.log(logLevels.Error, "Cannot refresh device information.");
                result = "PopupMessage.MultiDeviceUpload.ConnectionFailure";
                return false;
            }

            MemoryStream environmentSchemaStream = (selectedDevice as IVSDevice).CommunicationInterface.GetCompiledTemplate("EnvironmentSchema.xsd");
            if (environmentSchemaStream == null)
            {
                _diagnostics.Logger.log(logLevels.Error, "Environment schema stream is null.");
                result = "PopupMessage.MultiDeviceUpload.ConnectionFailure";
                return false;
            }
            _diagnostics.Logger.logFile(logLevels.Information, "EnvironmentSchema.xsd", environmentSchemaStream.ToArray());
            XmlSchema environmentSchema = XmlUtilities.GetSchemaFromStream(environmentSchemaStream);
            _diagnostics.Logger.log(logLevels.Information, "Parsed environment schema.");
            // check the compliance between the UI and the device
            Assembly CurrentAssembly = Assembly.GetExecutingAssembly();
            Stream environmentSchemaStreamEmbedded = CurrentAssembly.GetManifestResourceStream(CurrentAssembly.GetName().Name + ".Resources.EnvironmentSchema.xsd");
            CommonXIAD.SchemaVersion uiSchemaVersion = CommonXIAD.SchemaVersion.GetFromXsdSchemaStream(environmentSchemaStreamEmbedded);
            CommonXIAD.SchemaVersion deviceSchemaVersion = CommonXIAD.SchemaVersion.Parse(environmentSchema.Version);
            if (uiSchemaVersion.Major > deviceSchemaVersion.Major)
            {
                // if the major version of the environment schema of the device the device is not the same as the UI one then this means
                // that either the device or the UI is not up to date (refer to Thrift Communication Protocol Versioning.doc)
                _diagnostics.Logger.log(logLevels.Error, "Device environment schema is not compliant with UI one. Device update needed.");
                result = "PopupMessage.MultiDeviceUpload.ConnectionFailure";
                return false;
            }
            else if (deviceSchemaVersion.IsSSSchema)
            {
                if (uiSchemaVersion.Major < deviceSchemaVersion.SSMajor)
                {
                    // it means that UI is not up to date
                    _diagnostics.Logger.log(logLevels.Error, "Device environment schema is not compliant with UI one. UI update needed.");
                    result = "PopupMessage.MultiDeviceUpload.UIUpdateNeeded";
                    return false;
                }
            }
            else if (uiSchemaVersion.Major < deviceSchemaVersion.Major)
            {
                // it means that UI is not up to date
                _diagnostics.Logger.log(logLevels.Error, "Device environment schema is not compliant with UI one. UI update needed.");
                result = "PopupMessage.MultiDeviceUpload.UIUpdateNeeded";
                return false;
            }
            (selectedDevice as IVSDevice).EnvironmentSchema = environmentSchema;
            _diagnostics.Logger.log(logLevels.Information, "Get and parse environment.");
            // parse the default environment and save that instance
            GetOnlineDeviceEnvironment(selectedDevice as IVSDevice, _diagnostics.Logger);
            MemoryStream HardwareInformationSchemaStream = (selectedDevice as IVSDevice).CommunicationInterface.GetCompiledTemplate("HardwareInfoSchema.xsd");
            MemoryStream HardwareInformationStream = (selectedDevice as IVSDevice).CommunicationInterface.GetCompiledTemplate("HardwareInfo.xml");
            XmlSchema HardwareInformationSchema = XmlUtilities.GetSchemaFromStream(HardwareInformationSchemaStream);
            _diagnostics.Logger.logFile(logLevels.Information, "HardwareInfo.xsd", HardwareInformationSchemaStream.ToArray());
            (selectedDevice as IVSDevice).HardwareInformationSchema = HardwareInformationSchema;
            (selectedDevice as IVSDevice).HardwareInformationStream = HardwareInformationStream;
            #endregion
            #region get job schema
            _diagnostics.Logger.log(logLevels.Information, "Get job schema.");
            MemoryStream jobSchemaStream = (selectedDevice as IVSDevice).CommunicationInterface.GetCompiledTemplate("JobSchema.xsd");
            if (jobSchemaStream == null)
            {
                _diagnostics.Logger.log(logLevels.Error, "Job schema stream is null.");
                result = "PopupMessage.MultiDeviceUpload.ConnectionFailure";
                return false;
            }
            _diagnostics.Logger.logFile(logLevels.Information, "JobSchema.xsd", jobSchemaStream.ToArray());
            XmlSchema jobSchema = XmlUtilities.GetSchemaFromStream(jobSchemaStream);
            if (jobSchema == null)
            {
                _diagnostics.Logger.log(logLevels.Error, "Cannot create job schema object.");
                result = "PopupMessage.MultiDeviceUpload.ConnectionFailure";
                return false;
            }
            (selectedDevice as IVSDevice).JobSchema = jobSchema;
            _diagnostics.Logger.log(logLevels.Information, "Refresh jobs list.");
            (selectedDevice as IVSDevice).CommunicationInterface.RefreshJobList();

            #endregion
            #region get tasks menu schema, xml template and plugins
            MemoryStream toolbarTasksStream = (selectedDevice as IVSDevice).CommunicationInterface.GetCompiledTemplate("MenuToolbarTasks.xml");
            _diagnostics.Logger.logFile(logLevels.Information, "LastMenuToolbarTasks.xml", toolbarTasksStream.ToArray());
            (selectedDevice as IVSDevice).ToolbarTasksStream = toolbarTasksStream;

            // Debug task menu
            MemoryStream toolbarTasksStreamDebug = null;
            if (toolbarTasksStreamDebug != null)
                _diagnostics.Logger.logFile(logLevels.Information, "LastMenuToolbarTasksDebug.xml", toolbarTasksStreamDebug.ToArray());
            (selectedDevice as IVSDevice).ToolbarTasksStreamDebug = toolbarTasksStreamDebug;

            // Get the Online Help Archive
            MemoryStream helpOnLineArchive = null;
            if (helpOnLineArchive != null)
                _diagnostics.Logger.logFile(logLevels.Information, "LastDL.CODE Contextual Help On Line Files.zip", helpOnLineArchive.ToArray());
            (selectedDevice as IVSDevice).HelpOnLineArchive = helpOnLineArchive;

            IList<IIVSIlluminator> _availableUserIlluminators;
            IIVSIlluminator _currentUserIlluminator;
            (selectedDevice as IVSDevice).CommunicationInterface.GetUserIlluminatorInfo(out _availableUserIlluminators, out _currentUserIlluminator);
            (selectedDevice as IVSDevice).AvailableUserIlluminators = _availableUserIlluminators;
            (selectedDevice as IVSDevice).CurrentUserIlluminator = _currentUserIlluminator;

            #endregion
            #region reset shutdown information
            ShutdownInformation = null;
            #endregion
            return true;
        }

        /// <summary>
        /// Initializes the communication channel with the device with the help of <see cref="ThriftMatrixClient"/> object.
        /// </summary>
        /// <param name="selectedDevice">The device which user selected to communicate with. </param>
		public void SetUserDevice(IEthernetDevice selectedDevice)
        {
            // Every public entry point locks on this instance, so connection, save and send calls
            // are serialized against each other.
            lock (this)
            {
                setUserDevice(selectedDevice);
            }
        }

        public void SetUserDevice(IPAddress ipAddress)
        {
            lock (this)
            {
                // A bare IP address is wrapped in a new standalone device with the default cluster
                // mode. It then goes through the same connection sequence as a discovered device.
                IVSDevice device = new IVSDevice(Common.Interfaces.Device.enumDeviceRoleReduced.Standalone, default(EnumClusterOperatingMode), _domainObjectsManagerFactory, _diagnostics, _languagesManager);
                device.StandaloneAddress = ipAddress;
                setUserDevice(device);
            }
        }
        /// <summary>
        /// Initializes the communication channel with the device with the help of <see cref="ThriftMatrixClient"/> object.
        /// </summary>
        /// <param name="device">Simulated device which user selected to communicate with. </param>
        public void SetUserDevice(ISimulatorDevice device)
        {
            lock (this)
            {
                // Simulated devices connect through their online device. The nested call takes the
                // same lock again, which is allowed because Monitor is reentrant.
                SetUserDevice(device.OnlineDevice as IEthernetDevice);
            }
        }




        /// <summary>
        /// Saves the working job.
        /// </summary>
        /// <param name="jobName">The name the user wants to set to the working job.</param>
        /// <param name="setAsStartupJob">States if the working job has to be set as startup job. </param>
        public void SaveCurrentJob(string jobName, bool setAsStartupJob)
        {
            lock (this)
            {
                // The name length is checked first, against the limit reported by the device's
                // communication interface. This needs UserDevice to be connected, otherwise it
                // fails with a null reference before the permission check.
                if (jobName.Length > (UserDevice as IVSDevice).CommunicationInterface.JobListItemNameMaxLength)
                {
                    throw new Exceptions.JobListItemNameTooLongException();
                }
                // check if the user can save the job 
                if (!_userManager.CanExecuteUserTask(_userManager.CurrentUser, UserClassTypesEnum.Monitor))
                {
                    throw new UserNotAllowedException();
                }
                // A connected device without a session type is treated as an unsupported state.
                if (!(UserDevice as IVSDevice).SessionType.HasValue)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Session type is null.");
                    throw new NotImplementedException();
                }
                // Only a configuration session pushes the in-memory job before saving. Any other session
                // must have no selected slave and no pending full job, because it cannot send one.
                if ((UserDevice as IVSDevice).SessionType.Value == ConnectionModes.Configuration)
                {
                    // Save the State
                    if (NeedSendFullJobNew)
                    {
                        synchCurrentJobToDevice(CurrentJob, UserDevice as IVSDevice);
                    }
                }
                else
                {
                    if (UserSlaveDevice != null)
                    {
                        _diagnostics.Logger.log(logLevels.Error, "Cannot have user slave device selected in monitor.");
                        throw new NotImplementedException();
                    }
                    if (NeedSendFullJobNew)
                    {
                        _diagnostics.Logger.log(logLevels.Error, "Cannot have NeedSendFullJobNew true in monitor.");
                        throw new NotImplementedException();
                    }
                }
                // save the working job in the device
                (UserDevice as IVSDevice).CommunicationInterface.SaveCurrentJob(jobName, setAsStartupJob);
                (UserDevice as IVSDevice).CommunicationInterface.RefreshJobList();
                // Making the job the startup job changes the device environment, so the
                // environment is fetched again to stay in step.
                if (setAsStartupJob)
                {
                    GetOnlineDeviceEnvironment(UserDevice as IVSDevice, _diagnostics.Logger);
                }
            }
        }


        /// <summary>
        /// This saves the working job on the slave identified by slaveIdentifier, through the main
        /// device's communication interface. The pending full job is pushed to UserSlaveDevice, so
        /// that should be the same slave.
        /// </summary>
        public void SaveCurrentJobSlave(IClusterIdentifier slaveIdentifier, string jobName, bool setAsStartupJob)
        {
            lock (this)
            {
                if (jobName.Length > (UserDevice as IVSDevice).CommunicationInterface.JobListItemNameMaxLength)
                {
                    throw new Exceptions.JobListItemNameTooLongException();
                }
                // check if the user can save the job 
                if (!_userManager.CanExecuteUserTask(_userManager.CurrentUser, UserClassTypesEnum.Monitor))
                {
                    throw new UserNotAllowedException();
                }
                if (!(UserDevice as IVSDevice).SessionType.HasValue)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Session type is null.");
                    throw new NotImplementedException();
                }
                if ((UserDevice as IVSDevice).SessionType.Value == ConnectionModes.Configuration)
                {
                    // Save the State
                    if (NeedSendFullJobNew)
                    {
                        synchCurrentJobToDevice(CurrentJob, UserSlaveDevice as IVSSlave);
                    }
                }
                else
                {
                    if (UserSlaveDevice != null)
                    {
                        _diagnostics.Logger.log(logLevels.Error, "Cannot have user slave device selected in monitor.");
                        throw new NotImplementedException();
                    }
                    if (NeedSendFullJobNew)
                    {
                        _diagnostics.Logger.log(logLevels.Error, "Cannot have NeedSendFullJobNew true in monitor.");
                        throw new NotImplementedException();
                    }
                }
                // save the working job in the slave
                (UserDevice as IVSDevice).CommunicationInterface.SaveCurrentJobSlave(jobName, setAsStartupJob, slaveIdentifier);
                (UserDevice as IVSDevice).CommunicationInterface.RefreshJobListSlave(slaveIdentifier);
                // The slave environment is reloaded after a startup save so that this slave's
                // recorded startup job matches the device.
                if (setAsStartupJob && UserSlaveDevice != null && UserSlaveDevice.Theorical.ClusterIdentifier.Equals(slaveIdentifier))
                {
                    // Otherwise, if we save a Job Slave as startup and we have several Slaves, no Slave knows, the Slaves Synch Manager would see the out of sync, and try to switch them all to the new Job Slave.
                    MemoryStream envStream = getEnvironmentSlave(slaveIdentifier);
                    // A missing slave environment is reported as a connection failure even though
                    // the job has already been saved on the slave.
                    if (envStream == null)
                    {
                        _diagnostics.Logger.log(logLevels.Error, "Slave environment stream is null");
                        throw new DeviceConnectionException(DeviceConnectionResultEnum.Failed);
                    }
                    _diagnostics.Logger.logFile(logLevels.Information, "LastGetEnvironmentSlave.xml", envStream.ToArray());
                    (UserSlaveDevice as IVSSlave).SetCurrentEnvironmentFromStream(envStream);
                }
            }
        }


        /// <summary>
        /// This sends the serialized working job to each listed slave under the manager lock. It
        /// returns true whenever the job could be serialized, even if some slaves failed; per-slave
        /// failures are reported only through failedOnSlaves.
        /// </summary>
        public bool SendCurrentJobToSlaves(IList<IIVSSlave> slaveToSendTo, out IList<IIVSSlave> failedOnSlaves)
        {
            lock (this)
            {
                // On the empty-list path the out list stays null while the result is true. Callers
                // must check it for null before enumerating.
                failedOnSlaves = null;
                // check if there is a slave in the list
                if (!slaveToSendTo.Any())
                {
                    _diagnostics.Logger.log(logLevels.Information, "List is empty.");
                    return true;
                }
                // serialize the working job
                MemoryStream workingJobStream = (UserDevice as IVSDevice).SerializeJob(CurrentJob);
                // A job that cannot be serialized returns false with failedOnSlaves null, because
                // nothing was sent to any slave.
                if (workingJobStream == null)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Cannot serialize current job.");
                    return false;
                }
                sendJobToSlaves(workingJobStream, slaveToSendTo, out failedOnSlaves);
                return true;
            }
        }

        private void sendJobToSlaves(MemoryStream job, IList<IIVSSlave> slaveToSendTo, out IList<IIVSSlave> failedOnSlaves)
        {
            // failedOnSlaves starts as a copy of every slave, and an entry is removed only when
            // the slave is undetected or its conversion succeeds. Any early continue therefore
            // leaves that slave counted as a failure.
            failedOnSlaves = new List<IIVSSlave>(slaveToSendTo);
            foreach (IIVSSlave slave in slaveToSendTo)
            {
                // The slave currently selected by the user is skipped but stays in failedOnSlaves,
                // so the caller sees it as not updated by this call.
                if (UserSlaveDevice != null && slave.Theorical.ClusterIdentifier.Equals(UserSlaveDevice.Theorical.ClusterIdentifier))
                {
                    // we skip the user selected slave if any
                    continue;
                }
                // Slaves that are not detected are dropped from the failure list without any call,
                // so an absent unit never makes the distribution look failed.
                if (!slave.IsDetected)
                {
                    // shop created slave, slave missing... nothing to send, not counted as a failure
                    failedOnSlaves.Remove(slave);
                    continue;
                }
                // now we send the job to the slave
                try
                {
                    MemoryStream updatedJobStream = null;

                    // change stream of the job to be updated with the right ip in the style of cluster slave identifier and right cluster mode
                    // and creates new instance of slave information files with this updated jobstream.

                    updatedJobStream = (UserDevice as IVSDevice).CommunicationInterface.ConvertAndSetCurrentJobSlave(job, slave.Theorical.ClusterIdentifier);
					 
                    // updatedJobStream stream is null when update Job fails for that particular slave, 
                    // if slave is not present in device at that time, then create new instance on Update slave List fails and updatedJobStream stream become null
                    if (updatedJobStream == null || updatedJobStream.Length == 0)
                    {
                        _diagnostics.Logger.log(logLevels.Error, "Convert and set failed on slave: " + slave.Theorical.ClusterIdentifier.ClusterReadingPointNetAddress);
                        continue;
                    }
                }
                catch (Exception e)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Convert and set failed on slave: " + slave.Theorical.ClusterIdentifier.ClusterReadingPointNetAddress);
                    _diagnostics.Logger.log(logLevels.Error, e.ToString());
                    continue;
                }
                _diagnostics.Logger.log(logLevels.Information, "Convert and set success on slave: " + slave.Theorical.ClusterIdentifier.ClusterReadingPointNetAddress);
                // no exception... this is success
                failedOnSlaves.Remove(slave);
            }
        }
    }
    #endregion
}
