/*
 * Runs the service session with the user device and forwards per-cluster slave requests to its
 * communication interface, which it reaches by casting UserDevice to IVSDevice. startService
 * fetches the results, statistics and diagnostics schemas, checks each major version against the
 * copy embedded in this assembly and stores them on the device, then starts the service and
 * records SessionType. endService stops the service and clears SessionType again. SessionType
 * orders these calls: startService requires it to be null, and endService returns early when it
 * is. subscribeCurrentDevice and unsubscribeCurrentDevice attach and detach one matching set of
 * event handlers, and unsubscribeCurrentDevice can reset the device before it disposes the
 * communication interface.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Schema;
using ApplicationDiagnostics;
using BaseInterfaces;
using BaseInterfaces.CrossConditionRules;
using BaseInterfaces.Enums;
using Common;
using Common.Enums;
using Common.Interfaces;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Device;
using DomainObjects;
using DomainObjects.Devices;
using System.Reflection;
using Managers.Exceptions;
using Managers.Enums;
using Managers.DevicesManager;
using Utilities;

namespace Managers
{
	public partial class SynchronizationManager
	{
		public enum CodeAutolearnProgressInfo
		{
			Failed
		}

		#region Private Methods

		/// <summary>
		/// Reads the current job of the slave named by the cluster identifier, as a stream. The
		/// cast throws InvalidCastException if UserDevice is not an IVSDevice.
		/// </summary>
		private MemoryStream getCurrentJobSlave(IClusterIdentifier clusterIndentifier)
		{
			return ((IVSDevice)UserDevice).CommunicationInterface.GetCurrentJobSlave(clusterIndentifier);
		}

		/// <summary>
		/// This is the slave counterpart of the GetCompiledTemplate call that startService uses.
		/// Here it asks for the template JobSchema.xsd from the identified cluster member.
		/// </summary>
		private MemoryStream getJobSchemaSlave(IClusterIdentifier clusterIndentifier)
		{
			return ((IVSDevice)UserDevice).CommunicationInterface.GetCompiledTemplateSlave(clusterIndentifier, "JobSchema.xsd");
		}

		/// <summary>
		/// Every subscription here is mirrored, in the same order, by a removal in
		/// unsubscribeCurrentDevice. An event added to one list but not the other keeps this
		/// manager attached to a device it no longer uses.
		/// </summary>
		private void subscribeCurrentDevice(IVSDevice device)
		{
			device.CurrentJobListItemUpdated += _currentJobListItemChanged;
			device.DeviceMonitorSessionModeChanged += _userDeviceMonitorSessionModeChanged;
			device.ConfigurationSessionModeChanged += _userDeviceOrUserSlaveDeviceConfigurationSessionModeChanged;
			device.SessionTypeChanged += _userDeviceSessionTypeChanged;
			device.DeviceEnvironmentChangeSessionActiveChanged += _userDeviceEnvironmentChangeSessionActiveChanged;

			// These handlers are attached to the CommunicationInterface object itself. They stay
			// bound to that instance, not to whichever interface the device exposes later.
			device.CommunicationInterface.ImageAutolearnError += _imageAutolearnError;
			device.CommunicationInterface.CodeAutolearnNextEvent += _codeAutolearnNextEvent;
			device.CommunicationInterface.CodeAutolearnEnds += _codeAutolearnEnds;
			device.CommunicationInterface.CodeAutolearnStopEvent += _codeAutolearnStopEvent;
			device.CommunicationInterface.CodeAutolearnErrorEvent += _codeAutolearnErrorEvent;
			device.CommunicationInterface.NetAutosetProgress += _netAutosetProgress;
			device.CommunicationInterface.ImageAutolearnProgress += _imageAutolearnProgress;
			device.CommunicationInterface.DPMAutolearnError += _dPMAutolearnError;
			device.CommunicationInterface.DPMAutolearnProgress += _dPMAutolearnProgress;
			device.CommunicationInterface.MonitorSessionClosedByConfigurator += _monitorSessionClosedByConfigurator;
			device.CommunicationInterface.ClusterTopologyRefreshed += _clusterTopologyRefreshed;
			
			// The handlers written as this.on... are method groups. Removing them later with -=
			// works because delegates for the same target and method compare equal.
			device.CommunicationInterface.JobUpdatedByOhers += this.onJobUpdatedByOhers;
			device.CommunicationInterface.CodeAutolearnProgress += this.onCodeAutolearnProgress;
			device.CommunicationInterface.ReceivedNewDataFromDevice += this.onReceivedNewDataFromDevice;
			device.CommunicationInterface.ReceivedNewDataFromDeviceEnhanced += this.onReceivedNewDataFromDeviceEnhanced;
			device.CommunicationInterface.DPMAutolearnCompleted += this.onDPMAutolearnCompleted;
			device.CommunicationInterface.DeviceShutdownEvent += this.onDeviceShutdown;
			device.CommunicationInterface.NetAutosetEnd += this.onNetAutosetEnd;
			device.CommunicationInterface.ReceivedNewStatisticsDiagnosticsDataFromDevice += this.onReceivedNewStatisticsDiagnosticsDataFromDevice;
			device.CommunicationInterface.PhotometryAutolearnEnds += this.onPhotometryAutolearnEnds;
			device.CommunicationInterface.FocusAutolearnEnds += this.onFocusAutolearnEnds;
			device.CommunicationInterface.ImagesResultsAborted += _imagesResultsAborted;
			device.CommunicationInterface.PhotoAutoLearnAborted += _photoAutoLearnAborted;
			device.CommunicationInterface.FocusAutoLearnAborted += _focusAutoLearnAborted;
			device.CommunicationInterface.CodeAutoLearnAborted += _codeAutoLearnAborted;
			device.CommunicationInterface.ClusterTableAborted += _clusterTableAborted;
			device.CommunicationInterface.StatisticsDiagnosticsAborted += _statisticsDiagnosticsAborted;
			device.CommunicationInterface.NetAutosetAborted += _netAutosetAborted;
			device.CommunicationInterface.DPMAutoLearnAborted += _dPMAutoLearnAborted;
			device.CommunicationInterface.LiveOfflineAborted += _liveOfflineAborted;
			device.CommunicationInterface.LQLRecalibrationAborted += _lQLRecalibrationAborted;
		}

		/// <summary>
		/// The handlers are removed before any reset or dispose. As a result, events raised while
		/// the device is reset or its interface is disposed no longer reach this manager.
		/// </summary>
		private void unsubscribeCurrentDevice(IVSDevice device, bool reset)
		{
			device.CurrentJobListItemUpdated -= _currentJobListItemChanged;
			device.DeviceMonitorSessionModeChanged -= _userDeviceMonitorSessionModeChanged;
			device.ConfigurationSessionModeChanged -= _userDeviceOrUserSlaveDeviceConfigurationSessionModeChanged;
			device.SessionTypeChanged -= _userDeviceSessionTypeChanged;
			device.DeviceEnvironmentChangeSessionActiveChanged -= _userDeviceEnvironmentChangeSessionActiveChanged;

			device.CommunicationInterface.ImageAutolearnError -= _imageAutolearnError;
			device.CommunicationInterface.CodeAutolearnNextEvent -= _codeAutolearnNextEvent;
			device.CommunicationInterface.CodeAutolearnEnds -= _codeAutolearnEnds;
			device.CommunicationInterface.CodeAutolearnStopEvent -= _codeAutolearnStopEvent;
			device.CommunicationInterface.CodeAutolearnErrorEvent -= _codeAutolearnErrorEvent;
			device.CommunicationInterface.NetAutosetProgress -= _netAutosetProgress;
			device.CommunicationInterface.ImageAutolearnProgress -= _imageAutolearnProgress;
			device.CommunicationInterface.DPMAutolearnError -= _dPMAutolearnError;
			device.CommunicationInterface.DPMAutolearnProgress -= _dPMAutolearnProgress;
			device.CommunicationInterface.MonitorSessionClosedByConfigurator -= _monitorSessionClosedByConfigurator;
			device.CommunicationInterface.ClusterTopologyRefreshed -= _clusterTopologyRefreshed;

			device.CommunicationInterface.JobUpdatedByOhers -= this.onJobUpdatedByOhers;
			device.CommunicationInterface.CodeAutolearnProgress -= this.onCodeAutolearnProgress;
			device.CommunicationInterface.ReceivedNewDataFromDevice -= this.onReceivedNewDataFromDevice;
			device.CommunicationInterface.ReceivedNewDataFromDeviceEnhanced -= this.onReceivedNewDataFromDeviceEnhanced;
			device.CommunicationInterface.DPMAutolearnCompleted -= this.onDPMAutolearnCompleted;
			device.CommunicationInterface.DeviceShutdownEvent -= this.onDeviceShutdown;
			device.CommunicationInterface.NetAutosetEnd -= this.onNetAutosetEnd;
			device.CommunicationInterface.ReceivedNewStatisticsDiagnosticsDataFromDevice -= this.onReceivedNewStatisticsDiagnosticsDataFromDevice;
			device.CommunicationInterface.PhotometryAutolearnEnds -= this.onPhotometryAutolearnEnds;
			device.CommunicationInterface.FocusAutolearnEnds -= this.onFocusAutolearnEnds;
			device.CommunicationInterface.ImagesResultsAborted -= _imagesResultsAborted;
			device.CommunicationInterface.PhotoAutoLearnAborted -= _photoAutoLearnAborted;
			device.CommunicationInterface.FocusAutoLearnAborted -= _focusAutoLearnAborted;
			device.CommunicationInterface.CodeAutoLearnAborted -= _codeAutoLearnAborted;
			device.CommunicationInterface.ClusterTableAborted -= _clusterTableAborted;
			device.CommunicationInterface.StatisticsDiagnosticsAborted -= _statisticsDiagnosticsAborted;
			device.CommunicationInterface.NetAutosetAborted -= _netAutosetAborted;
			device.CommunicationInterface.DPMAutoLearnAborted -= _dPMAutoLearnAborted;
			device.CommunicationInterface.LiveOfflineAborted -= _liveOfflineAborted;
			device.CommunicationInterface.LQLRecalibrationAborted -= _lQLRecalibrationAborted;

			// When reset is false, the device is only detached and its communication interface is
			// disposed.
			if (reset)
			{
				// A simulator is reset by setting IsStarted to false and then back to true. A real
				// device is reset by calling CommunicationInterface.Reset.
				if (device.IsSimulator)
				{
					var simulator = device.AsSimulator;

					simulator.IsStarted = false;
					simulator.IsStarted = true;
				}
				else
				{
					device.CommunicationInterface.Reset();
				}
			}

			// Dispose returns a success flag. A false result is only logged as an error, and the
			// method still returns normally.
			if (!device.CommunicationInterface.Dispose())
			{
				_diagnostics.Logger.log(logLevels.Error, @"Cannot dispose communication interface.");
			}
		}

		/// <summary>
		/// Stops the running session and clears SessionType. SessionType serves as the started
		/// flag: null means no session.
		/// </summary>
		private void endService()
		{
			var connType = ((IVSDevice)UserDevice).SessionType;

			// With no session recorded there is nothing to end, so the error is logged and
			// EndService is never called.
			if (!connType.HasValue)
			{
				_diagnostics.Logger.log(logLevels.Error, @"Session not started.");
				return;
			}

			// Any exception from EndService is caught and logged at Information level, not
			// rethrown. SessionType is therefore still cleared below, and a failed shutdown does
			// not block a later startService.
			try
			{
				((IVSDevice)UserDevice).CommunicationInterface.EndService();
			}
			catch (Exception ex)
			{
				_diagnostics.Logger.log(logLevels.Information, ex.ToString());
			}

			((IVSDevice)UserDevice).SessionType = null;
		}

		/// <summary>
		/// Brings up a session in the given connection mode. Each failing step throws
		/// DeviceConnectionException. StartService and the SessionType assignment come last, so a
		/// throw before them leaves SessionType null, while any schemas already assigned stay on
		/// the device.
		/// </summary>
		private void startService(ConnectionModes connectionMode)
		{
			// A session must first be ended with endService. Calling this while SessionType is set
			// throws DeviceConnectionException with Failed.
			if (((IVSDevice)UserDevice).SessionType != null)
			{
				_diagnostics.Logger.log(logLevels.Error, @"SessionType is not null");
				throw new DeviceConnectionException(DeviceConnectionResultEnum.Failed);
			}

			// CurrentStepsInfo is computed from the device's JobSchema before any schema download,
			// so it is replaced even when a later check throws.
			CurrentStepsInfo = getCurrentStepsConfiguration(((IVSDevice)UserDevice).JobSchema);

			// Get Results schema.

			_diagnostics.Logger.log(logLevels.Information, @"Get results schema.");

			// A null stream and an unparsable schema both end the connection with Failed, the same
			// code that the statistics and diagnostics steps use.
			var resultsSchemaMemoryStream = ((IVSDevice)UserDevice).CommunicationInterface.GetCompiledTemplate("ResultsSchema.xsd");

			if (resultsSchemaMemoryStream == null)
			{
				_diagnostics.Logger.log(logLevels.Error, @"Results schema stream is null.");
				throw new DeviceConnectionException(DeviceConnectionResultEnum.Failed);
			}

			// MemoryStream.ToArray copies the whole buffer without moving Position, so logging the
			// raw schema here does not consume the stream that GetSchemaFromStream parses next.
			_diagnostics.Logger.logFile(logLevels.Information, @"ResultsSchema.xsd", resultsSchemaMemoryStream.ToArray());

			XmlSchema resultsSchema = Utilities.XmlUtilities.GetSchemaFromStream(resultsSchemaMemoryStream);

			if (resultsSchema == null)
			{
				_diagnostics.Logger.log(logLevels.Error, @"Cannot create result schema object.");
				throw new DeviceConnectionException(DeviceConnectionResultEnum.Failed);
			}

			// Check if the device's schema is newer than the schema embedded in UI or viceversa.

			_diagnostics.Logger.log(logLevels.Information, @"Parse results schema.");
			Assembly assembly = Assembly.GetExecutingAssembly();
			// The embedded copy is looked up by the assembly's simple name plus
			// .Resources.ResultsSchema.xsd. If the assembly is renamed or the resource is moved,
			// GetManifestResourceStream returns null.
			Stream resultsSchemaResource = assembly.GetManifestResourceStream(assembly.GetName().Name + ".Resources.ResultsSchema.xsd");
			SchemaVersion resultsNativeSchemaVersion = SchemaVersion.GetFromXsdSchemaStream(resultsSchemaResource);
			// The device's version comes from the Version of the downloaded schema, and the
			// embedded one from the resource stream. Only Major, and SSMajor below, are compared,
			// so differences in other version parts pass.
			SchemaVersion resultsSchemaVersion = SchemaVersion.Parse(resultsSchema.Version);

			// An embedded major above the device's fails with DeviceOlderThanUI, except for the
			// single pair embedded 7 and device 6, which falls through to the checks below. For
			// example, embedded 7 with device 5 throws, while embedded 7 with device 6 continues.
			if (resultsNativeSchemaVersion.Major > resultsSchemaVersion.Major)
			{
				// This is a particular exception: we are upgrading from V6 to V7 and we still support this backward compatibility
				// for V7 version. all other situations must be managed in the legacy way.
				if (!(resultsNativeSchemaVersion.Major == 7 && resultsSchemaVersion.Major == 6))
				{
					_diagnostics.Logger.log(logLevels.Error, @"Device results schema is not compliant with UI one. Device update needed.");
					throw new DeviceConnectionException(DeviceConnectionResultEnum.DeviceOlderThanUI);
				}
			}

			// Manager for rel handling
			if (resultsSchemaVersion.IsSSSchema)
			{ 
				// For an SS schema, the embedded Major is compared with SSMajor instead of Major,
				// and only a lower embedded value fails. For example, embedded 7 against SSMajor 8
				// throws DeviceNewerThanUI, while against SSMajor 7 it passes.
				if (resultsNativeSchemaVersion.Major < resultsSchemaVersion.SSMajor)					
				{
					_diagnostics.Logger.log(logLevels.Error, @"Device results schema is not compliant with UI one. UI update needed.");
					throw new DeviceConnectionException(DeviceConnectionResultEnum.DeviceNewerThanUI);
				}
			}
			else if (resultsNativeSchemaVersion.Major < resultsSchemaVersion.Major)
			{
				// For a plain schema, an embedded Major below the device's (such as 6 against 7)
				// means the device is ahead, and the connection fails with DeviceNewerThanUI.
				_diagnostics.Logger.log(logLevels.Error, @"Device results schema is not compliant with UI one. UI update needed.");
				throw new DeviceConnectionException(DeviceConnectionResultEnum.DeviceNewerThanUI);
			}

			((IVSDevice)UserDevice).SchemaResults = resultsSchema;

			// Get Statistics schema.

			_diagnostics.Logger.log(logLevels.Information, @"Get statistics schema.");

			// Statistics follows the same sequence as results: fetch, null check, log, parse,
			// version check, then store on the device.
			var statisticsSchemaMemoryStream = ((IVSDevice)UserDevice).CommunicationInterface.GetCompiledTemplate("StatisticsSchema.xsd");

			if (statisticsSchemaMemoryStream == null)
			{
				_diagnostics.Logger.log(logLevels.Error, @"Statistics schema stream is null.");
				throw new DeviceConnectionException(DeviceConnectionResultEnum.Failed);
			}

			_diagnostics.Logger.logFile(logLevels.Information, @"StatisticsSchema.xsd", statisticsSchemaMemoryStream.ToArray());

			XmlSchema statisticsSchema = Utilities.XmlUtilities.GetSchemaFromStream(statisticsSchemaMemoryStream);

			if (statisticsSchema == null)
			{
				_diagnostics.Logger.log(logLevels.Error, @"Cannot create statistics schema object.");
				throw new DeviceConnectionException(DeviceConnectionResultEnum.Failed);
			}

			// Check if the device's schema is newer than the schema embedded in UI or viceversa.

			_diagnostics.Logger.log(logLevels.Information, @"Parse statistics schema.");
			// The resource stream and both version variables are reused from the results step.
			// Each is overwritten here before use, so nothing from the results comparison carries
			// over.
			resultsSchemaResource = assembly.GetManifestResourceStream(assembly.GetName().Name + ".Resources.StatisticsSchema.xsd");
			resultsNativeSchemaVersion = SchemaVersion.GetFromXsdSchemaStream(resultsSchemaResource);
			resultsSchemaVersion = SchemaVersion.Parse(statisticsSchema.Version);

			// Unlike the results check, these branches are exclusive and make no 7-over-6
			// allowance. Any embedded major above the device's throws DeviceOlderThanUI, and the
			// SS or plain comparison runs only when it is not higher. For example, embedded 7 with
			// device 6 throws here, although the same pair passes for results.
			if (resultsNativeSchemaVersion.Major > resultsSchemaVersion.Major)
			{
				{
					_diagnostics.Logger.log(logLevels.Error, @"Device statistics schema is not compliant with UI one. Device update needed.");
					throw new DeviceConnectionException(DeviceConnectionResultEnum.DeviceOlderThanUI);
				}
			}
			else
			{
				// Manager for rel handling
				if (resultsSchemaVersion.IsSSSchema)
				{
					// The same SSMajor rule applies as for results: embedded 7 against SSMajor 8
					// throws DeviceNewerThanUI.
					if (resultsNativeSchemaVersion.Major < resultsSchemaVersion.SSMajor)
					{
						_diagnostics.Logger.log(logLevels.Error, @"Device statistics schema is not compliant with UI one. UI update needed.");
						throw new DeviceConnectionException(DeviceConnectionResultEnum.DeviceNewerThanUI);
					}
				}
				else if (resultsNativeSchemaVersion.Major < resultsSchemaVersion.Major)
				{
					_diagnostics.Logger.log(logLevels.Error, @"Device statistics schema is not compliant with UI one. UI update needed.");
					throw new DeviceConnectionException(DeviceConnectionResultEnum.DeviceNewerThanUI);
				}
			}

			((IVSDevice)UserDevice).StatisticsSchema = statisticsSchema;

			// Get Diagnostics schema.

			_diagnostics.Logger.log(logLevels.Information, @"Get diagnostics schema.");

			var diagnosticsSchemaMemoryStream = ((IVSDevice)UserDevice).CommunicationInterface.GetCompiledTemplate("DiagnosticsSchema.xsd");

			if (diagnosticsSchemaMemoryStream == null)
			{
				_diagnostics.Logger.log(logLevels.Error, @"Diagnostics schema stream is null.");
				throw new DeviceConnectionException(DeviceConnectionResultEnum.Failed);
			}

			_diagnostics.Logger.logFile(logLevels.Information, @"DiagnosticsSchema.xsd", diagnosticsSchemaMemoryStream.ToArray());

			XmlSchema diagnosticsSchema = Utilities.XmlUtilities.GetSchemaFromStream(diagnosticsSchemaMemoryStream);

			if (diagnosticsSchema == null)
			{
				_diagnostics.Logger.log(logLevels.Error, @"Cannot create diagnosticsSchema schema object.");
				throw new DeviceConnectionException(DeviceConnectionResultEnum.Failed);
			}

			// Check if the device's schema is newer than the schema embedded in UI or viceversa.

			_diagnostics.Logger.log(logLevels.Information, @"Parse diagnostics schema.");
			// Diagnostics repeats the statistics comparison exactly, using the
			// DiagnosticsSchema.xsd resource.
			resultsSchemaResource = assembly.GetManifestResourceStream(assembly.GetName().Name + ".Resources.DiagnosticsSchema.xsd");
			resultsNativeSchemaVersion = SchemaVersion.GetFromXsdSchemaStream(resultsSchemaResource);
			resultsSchemaVersion = SchemaVersion.Parse(diagnosticsSchema.Version);

			if (resultsNativeSchemaVersion.Major > resultsSchemaVersion.Major)
			{
				{
					_diagnostics.Logger.log(logLevels.Error, @"Device diagnostics schema is not compliant with UI one. Device update needed.");
					throw new DeviceConnectionException(DeviceConnectionResultEnum.DeviceOlderThanUI);
				}
			}
			else
			{
				// Manager for rel handling
				if (resultsSchemaVersion.IsSSSchema)
				{
					if (resultsNativeSchemaVersion.Major < resultsSchemaVersion.SSMajor)
					{
						_diagnostics.Logger.log(logLevels.Error, @"Device diagnostics schema is not compliant with UI one. UI update needed.");
						throw new DeviceConnectionException(DeviceConnectionResultEnum.DeviceNewerThanUI);
					}
				}
				else if (resultsNativeSchemaVersion.Major < resultsSchemaVersion.Major)
				{
					_diagnostics.Logger.log(logLevels.Error, @"Device diagnostics schema is not compliant with UI one. UI update needed.");
					throw new DeviceConnectionException(DeviceConnectionResultEnum.DeviceNewerThanUI);
				}
			}

			((IVSDevice)UserDevice).DiagnosticsSchema = diagnosticsSchema;

			((IVSDevice)UserDevice).CommunicationInterface.StartService(connectionMode);
			((IVSDevice)UserDevice).SessionType = connectionMode;
			((IVSDevice)UserDevice).JobChangedAfterLastSessionStart = false;

			// The service is started, SessionType is recorded and JobChangedAfterLastSessionStart
			// is cleared just before this call, so the plugin loads with the session already
			// marked active. An exception thrown here would leave SessionType set, and endService
			// would then be needed before startService can run again.
			LoadPluginFromDeviceOrCache();
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Return a boolean value if the function is available on the slave system.
		/// </summary>
		public bool HasFunctionalityImplemented(String functionality)
		{
			// Forwards to the communication interface. Like every public method below, it casts
			// UserDevice to IVSDevice, which throws InvalidCastException when UserDevice is
			// another device type.
			return ((IVSDevice)UserDevice).CommunicationInterface.HasFunctionalityImplemented(functionality);
		}

		/// <summary>
        /// Reset link module.
        /// </summary>
        public void ResetSlave(IClusterIdentifier clusterIdentifier)
        {
			((IVSDevice)UserDevice).CommunicationInterface.ResetSlave(clusterIdentifier);
        }

		/// <summary>
		/// The slave methods below all take a cluster identifier to name the cluster member the
		/// call is addressed to.
		/// </summary>
		public void SetCurrentUserIlluminatorSlave(IClusterIdentifier clusterIdentifier, IIVSIlluminator illuminator)
		{
			((IVSDevice)UserDevice).CommunicationInterface.SetCurrentUserIlluminatorSlave(clusterIdentifier, illuminator);
		}

		/// <summary>
		/// The communication interface call fills both out values: the list of available
		/// illuminators and the current selection.
		/// </summary>
		public void GetUserIlluminatorInfoSlave(IClusterIdentifier clusterIdentifier, out IList<BaseInterfaces.IIVSIlluminator> availableIlluminators, out BaseInterfaces.IIVSIlluminator currentIlluminator)
		{
			((IVSDevice)UserDevice).CommunicationInterface.GetUserIlluminatorInfoSlave(clusterIdentifier, out availableIlluminators, out currentIlluminator);
		}

		public PackTrack.IPackTrackCalibrationInfo PackTrackGetLastCalibrationInfoSlave(IClusterIdentifier clusterIdentifier)
		{
			return ((IVSDevice)UserDevice).CommunicationInterface.PackTrackGetLastCalibrationInfoSlave(clusterIdentifier);
		}

		public GenericDeviceInfo.IGenericDeviceInfo GenericDeviceInfoSlave(IClusterIdentifier clusterIdentifier)
		{
			return ((IVSDevice)UserDevice).CommunicationInterface.GenericDeviceInfoSlave(clusterIdentifier);
		}

		#endregion
	}
}
namespace Managers.DeviceCommunicationInterface.Base
{
	/// <summary>
	/// Reports a cluster table as three lists: slaves expected and detected, slaves expected but
	/// not detected, and slaves detected but not expected.
	/// </summary>
	public delegate void ClusterTableAvailableEventHandler(List<ISlave> expectedDetected, List<ISlave> expectedNotDetected, List<ISlave> notExpectedDetected);
}
namespace Interfaces.Plugin.DeviceInterface
{
	/// <summary>
	/// A mutable implementation of IPhotometryAutolearnResult. The interface exposes only getters,
	/// while these setters let code in this assembly fill in a result. FinalImage is internal and
	/// not part of the interface, so consumers holding the interface cannot reach it.
	/// </summary>
	class PhotometryAutolearnResult : Managers.IPhotometryAutolearnResult
	{
		public bool IsOptimum { get; set; }

		public int ExposureTimeUs { get; set; }

		public int Gain { get; set; }

		public int GainIncreasing { get; set; }

		internal MemoryStream FinalImage { get; set; }
	}
}
