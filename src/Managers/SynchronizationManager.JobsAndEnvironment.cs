/*
 * Handles job opening, environment editing, role and PPI changes, job lists and image buffer
 * retrieval for the user's device. Every public member serializes on a lock on the manager
 * instance; the lock is reentrant, so nested calls made while it is held do not deadlock. The
 * job-opening paths check the user's rights and the session type, open the job, read the device's
 * current job back and pass it to setSynchronizationManagerCurrentJob. Environment editing runs in
 * a fixed order: BeginDeviceEnvironmentChangeSession stores editing info on the device,
 * SetDeviceEnvironmentChangeSessionChanges applies it and re-synchronizes the current job, and
 * EndDeviceEnvironmentChangeSession unsubscribes and clears it. ChangeDeviceRole and AcquirePPI
 * drive that same three-step sequence.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using Common.Interfaces;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using System.Threading;
using System.Xml.Schema;
using DomainObjects.Devices;
using Interfaces;
using Managers.Devices;
using Common;
using Common.Interfaces.Device;
using Managers.Enums;
using BaseInterfaces.Enums;
using ApplicationDiagnostics;
using DomainObjects;
using Common.Enums;
using Common.Interfaces.DomainObjects;
using Managers.BackupRestore;
using Managers.Exceptions;
using Managers.LiquidLensRecalibration;
using Managers.PackTrack;
using Utilities;

using BaseInterfaces;
#endregion

namespace Managers
{
  public partial class SynchronizationManager
  {
    #region Members

    /// <summary>
    /// Requires a started session and throws NotImplementedException otherwise. If the device
    /// refuses to end the slave session, it logs and returns false and leaves the slave's state
    /// untouched. On success it clears SessionStarted and LastDeviceConfigurationMode, so a later
    /// session starts without the old configuration mode.
    /// </summary>
    private bool endSessionWithSlave(IVSSlave s)
    {
        if (!s.SessionStarted)
        {
            throw new System.NotImplementedException();
        }
        if (!((IVSDevice)this.UserDevice).CommunicationInterface.EndSessionSlave(s.Theorical.ClusterIdentifier))
        {
            this._diagnostics.Logger.log(logLevels.Information, "Cannot end session with slave " + s.Theorical.ClusterIdentifier);
            return false;
        }
        s.SessionStarted = false;
        s.LastDeviceConfigurationMode = null;
        return true;
    }

    /// <summary>
    /// Returns false, not an exception, when the device already has any session type. That is the
    /// difference from the two OpenJobFrom... methods, which require a specific session and throw.
    /// </summary>
    public bool ChangeDeviceJob(IJobListItem jobListItem, bool setAsStartupJob)
    {
      lock (this)
      {
        var userManager = _userManager;
        if (!userManager.CanExecuteUserTask(userManager.CurrentUser, UserClassTypesEnum.Monitor))
        {
          throw new UserNotAllowedException();
        }
        if (((IVSDevice)UserDevice).SessionType != null)
        {
          return false;
        }
        // Temporary items are never passed to openJob and count as success, so a temporary item
        // always returns true once the checks above pass.
        if (!jobListItem.IsTemporary && !openJob(jobListItem, setAsStartupJob))
        {
          _diagnostics.Logger.log(logLevels.Information, "Cannot open job " + jobListItem.Name + " on device.");
          return false;
        }
        return true;
      }
    }

    /// <summary>
    /// Requires a Monitor session, then opens the job and re-synchronizes the manager's current job
    /// from what the device reports. Every failure is raised as DeviceConnectionException(Failed)
    /// rather than returned.
    /// </summary>
    public void OpenJobFromDeviceMonitorSession(IJobListItem jobListItem, bool setAsStartupJob)
    {
      lock (this)
      {
        var userManager = _userManager;
        if (!userManager.CanExecuteUserTask(userManager.CurrentUser, UserClassTypesEnum.Monitor))
        {
          throw new UserNotAllowedException();
        }
        ConnectionModes? sessionType = ((IVSDevice)UserDevice).SessionType;
        if (sessionType != ConnectionModes.Monitor || sessionType == null)
        {
            _diagnostics.Logger.log(logLevels.Information, "Session is not monitor.");
            throw new DeviceConnectionException(DeviceConnectionResultEnum.Failed);
        }
        if (!jobListItem.IsTemporary && !openJob(jobListItem, setAsStartupJob))
        {
            _diagnostics.Logger.log(logLevels.Information, "Cannot open job " + jobListItem.Name + " on device.");
            throw new DeviceConnectionException(DeviceConnectionResultEnum.Failed);
        }
        // The job is read back from the device, not taken from jobListItem. This also covers
        // temporary items, for which openJob was skipped.
        MemoryStream currentJobStream = getCurrentJob();
        if (currentJobStream == null)
        {
            _diagnostics.Logger.log(logLevels.Information, "Cannot get current job.");
            throw new DeviceConnectionException(DeviceConnectionResultEnum.Failed);
        }
        _diagnostics.Logger.logFile(logLevels.Verbose, "LastOpenJobFromDeviceMonitorSession.xml", currentJobStream.ToArray());
        ISynchronizationInformationExtended jobInformation;
        // Passes true for the flag here, as the configuration path does; the environment-change
        // and job-copy paths pass false.
        setSynchronizationManagerCurrentJob(((IVSDevice)UserDevice).HardwareInformation,
      ((IVSDevice)UserDevice).CurrentEnvironment, currentJobStream, (IVSDevice)UserDevice, true, out jobInformation);
        // A null jobInformation passes this check. Only a reported monitor-relevant environment
        // change fails the open, and by then the current job has already been set.
        if (jobInformation != null && jobInformation.EnvironmentRelatedChanges.SomethingChangedMonitor)
        {
            _diagnostics.Logger.log(logLevels.Information, "Not expected environment dependent changes on job.");
            throw new DeviceConnectionException(DeviceConnectionResultEnum.Failed);
        }
      }
    }

    /// <summary>
    /// Configuration-session counterpart of OpenJobFromDeviceMonitorSession. It also returns the
    /// synchronization details and the task's default recipe, and refreshes an offline image for
    /// every recipe.
    /// </summary>
    public void OpenJobFromDeviceConfigurationSession(IJobListItem jobListItem, bool setAsStartupJob, out ISynchronizationInformationExtended jobInformation, out IImageAcquisitionRecipeBase startRecipe)
    {
      lock (this)
      {
        jobInformation = null;
        startRecipe = null;
        // A selected slave device (UserSlaveDevice set) is rejected before any rights or session
        // checks.
        if (this.UserSlaveDevice != null)
        {
          _diagnostics.Logger.log(logLevels.Information, "This is not supported on ID-NET.");
          throw new DeviceConnectionException(DeviceConnectionResultEnum.Failed);
        }
        var userManager = _userManager;
        if (!userManager.CanExecuteUserTask(userManager.CurrentUser, UserClassTypesEnum.Monitor))
        {
          throw new UserNotAllowedException();
        }
        ConnectionModes? sessionType = ((IVSDevice)UserDevice).SessionType;
        if (sessionType != ConnectionModes.Configuration || sessionType == null)
        {
            _diagnostics.Logger.log(logLevels.Information, "Session type is not configuration.");
          throw new DeviceConnectionException(DeviceConnectionResultEnum.Failed);
        }
        if (!jobListItem.IsTemporary && !openJob(jobListItem, setAsStartupJob))
        {
          _diagnostics.Logger.log(logLevels.Information, "Cannot open job " + jobListItem.Name + " on device.");
          throw new DeviceConnectionException(DeviceConnectionResultEnum.Failed);
        }
        MemoryStream currentJobStream = this.getCurrentJob();
        if (currentJobStream == null)
        {
          _diagnostics.Logger.log(logLevels.Information, "Cannot get current job.");
          throw new DeviceConnectionException(DeviceConnectionResultEnum.Failed);
        }
        _diagnostics.Logger.logFile(logLevels.Verbose, "LastOpenJobFromDeviceConfigurationSessionConfiguration.xml", currentJobStream.ToArray());
        setSynchronizationManagerCurrentJob(((IVSDevice)this.UserDevice).HardwareInformation, ((IVSDevice)this.UserDevice).CurrentEnvironment, currentJobStream, (IVSDevice)UserDevice, true, out jobInformation);
        // CurrentJob is read only after setSynchronizationManagerCurrentJob, so the recipes come
        // from the job just synchronized.
        startRecipe = CurrentJob.Task.AttBase.DefaultIar;
        try
        {
          // Each recipe's image is acquired, stored as that recipe's offline image by ParamId,
          // then evaluated with GetResultOnExtraImage. An exception stops the loop at that recipe;
          // later recipes keep their old images.
          foreach (IImageAcquisitionRecipeBase iar in CurrentJob.Task.AttBase.Iars)
          {
            MemoryStream imageStream = ((IVSDevice)this.UserDevice).CommunicationInterface.AcquireImage(iar, true, true);
            ((IVSDevice)this.UserDevice).SubstituteLastSetConfigurationOfflineImage(iar.ParamId, imageStream);
            ((IVSDevice)this.UserDevice).CommunicationInterface.GetResultOnExtraImage(iar, imageStream, true, true, false);
          }
        }
        catch (Exception ex)
        {
          // The error is only logged, so the method still returns normally with jobInformation and
          // startRecipe already assigned.
          _diagnostics.Logger.log(logLevels.Information, ex.ToString());
        }
      }
    }

    /// <summary>
    /// Returns a clone, so edits made by the caller never reach the device's current environment.
    /// </summary>
    public IEnvironmentBase GetDeviceEnvironmentClone()
    {
      lock (this)
      {
          return ((IVSDevice)this.UserDevice).CurrentEnvironment.Clone() as IEnvironmentBase;
      }
    }

    /// <summary>
    /// Requires InstallerBasic. Clones the device environment and subscribes the clone to a fresh
    /// general rules manager. If subscribing makes the rules alter any parameter, it throws
    /// NotImplementedException and names the first affected XPath. The editing info is stored on
    /// the device, which IsDeviceEnvironmentChangeSessionActive and the Set/End methods read. The
    /// returned object is the same instance held in that editing info, so callers edit it in place.
    /// </summary>
    public IEnvironmentBase BeginDeviceEnvironmentChangeSession()
    {
      IEnvironmentBase environment;
      IGeneralRulesManager grm;
      IRulesExecutionInfo rei;
      IList<IParam> garp;
      DomainObjectEditingInfo<IEnvironmentBase> domainObjectEditingInfo;
      lock (this)
      {
        var userManager = _userManager;
        if (!userManager.CanExecuteUserTask(userManager.CurrentUser, UserClassTypesEnum.InstallerBasic))
        {
          throw new UserNotAllowedException();
        }
        environment = (((IVSDevice)this.UserDevice).CurrentEnvironment.Clone() as IEnvironmentBase);
        grm = this._generalRulesManagerFactory.CreateNewGeneralRulesManager(this._userManager, this._diagnostics);
        if (!grm.SubscribeRootDomainObject(environment, out rei))
        {
          _diagnostics.Logger.log(logLevels.Information, "Cannot subscribe environment to general rules manager");
          throw new System.NotImplementedException();
        }
        garp = getDomainOjbectChangeRulesAffectedParameters(rei);
        if (garp.Any())
        {
          _diagnostics.Logger.log(logLevels.Information, "Unexpected change of param: " + garp.First().XPath);
          throw new System.NotImplementedException();
        }
        domainObjectEditingInfo = new DomainObjectEditingInfo<IEnvironmentBase>();
        domainObjectEditingInfo.DomainObject = environment;
        domainObjectEditingInfo.GeneralRulesManager = grm;
        ((IVSDevice)this.UserDevice).EnvironmentEditingInfo = domainObjectEditingInfo;
        environment = domainObjectEditingInfo.DomainObject;
      }
      return environment;
    }

    /// <summary>
    /// Builds an editable environment for the slave with the given cluster identifier, without
    /// storing anything on the device. The environment schema comes from the slave, the environment
    /// stream is validated against it, and a domain objects manager built from that schema parses
    /// it. This keeps the object model matched to the slave's schema rather than the user device's.
    /// The returned editing info carries the schema as well as the object and its rules manager.
    /// </summary>
    public DomainObjectEditingInfo<IEnvironmentBase> BeginSlaveDeviceEnvironmentChangeSession(IClusterIdentifier clusterIdentifier)
    {
      MemoryStream environmentSchemaStream;
      XmlSchema environmentSchema;
      MemoryStream environmentStream;
      IDomainObjectsManager domainObjectsManager;
      IEnvironmentBase environment;
      IGeneralRulesManager grm;
      IRulesExecutionInfo rei;
      IList<IParam> garp;
      DomainObjectEditingInfo<IEnvironmentBase> domainObjectEditingInfo;
      lock (this)
      {
        var userManager = _userManager;
        if (!userManager.CanExecuteUserTask(userManager.CurrentUser, UserClassTypesEnum.InstallerBasic))
        {
          throw new UserNotAllowedException();
        }
        environmentSchemaStream = getEnvironmentSchemaSlave(clusterIdentifier);
        if (environmentSchemaStream != null)
        {
          // The schema is logged only when a stream came back; a null stream is reported through
          // the null-schema check below.
          _diagnostics.Logger.logFile(logLevels.Verbose, "LastGetSlaveEnvironment.xsd", environmentSchemaStream.ToArray());
        }
        environmentSchema = XmlUtilities.GetSchemaFromStream(environmentSchemaStream);
        if (environmentSchema == null)
        {
          _diagnostics.Logger.log(logLevels.Information, "Environment schema slave is null.");
          // A missing schema is reported as SlaveClusterIdentifierNotFound; every later failure in
          // this method uses Failed.
          throw new DeviceConnectionException(DeviceConnectionResultEnum.SlaveClusterIdentifierNotFound);
        }
        environmentStream = getEnvironmentSlave(clusterIdentifier);
        if (environmentStream == null)
        {
          _diagnostics.Logger.log(logLevels.Information, "Slave environment stream is null");
          throw new DeviceConnectionException(DeviceConnectionResultEnum.Failed);
        }
        _diagnostics.Logger.logFile(logLevels.Verbose, "LastGetSlaveEnvironment.xml", environmentStream.ToArray());
        if (!XmlUtilities.IsStreamValid(environmentStream, environmentSchema))
        {
          _diagnostics.Logger.log(logLevels.Information, "Slave environment stream is not valid");
          throw new DeviceConnectionException(DeviceConnectionResultEnum.Failed);
        }
        domainObjectsManager = this._domainObjectsManagerFactory.CreateNewDomainObjectsManager(environmentSchema, this._languagesManager, this._diagnostics);
        environment = domainObjectsManager.GetEnvironmentInstance();
        if (!environment.Parse(environmentStream))
        {
          _diagnostics.Logger.log(logLevels.Information, "Cannot parse slave environment stream.");
          throw new DeviceConnectionException(DeviceConnectionResultEnum.Failed);
        }
        grm = this._generalRulesManagerFactory.CreateNewGeneralRulesManager(this._userManager, this._diagnostics);
        if (!grm.SubscribeRootDomainObject(environment, out rei))
        {
          _diagnostics.Logger.log(logLevels.Information, "Cannot subscribe environment to general rules manager");
          throw new System.NotImplementedException();
        }
        garp = this.getDomainOjbectChangeRulesAffectedParameters(rei);
        if (garp.Any())
        {
          _diagnostics.Logger.log(logLevels.Information, "Unexpected change of param: " + garp.First().XPath);
          throw new System.NotImplementedException();
        }
        domainObjectEditingInfo = new DomainObjectEditingInfo<IEnvironmentBase>{ DomainObject = environment, GeneralRulesManager = grm, Schema = environmentSchema };
      }
      return domainObjectEditingInfo;
    }

    /// <summary>
    /// Has no body. Nothing was stored by BeginSlaveDeviceEnvironmentChangeSession, so its returned
    /// editing info is the only handle on that session.
    /// </summary>
    public void EndSlaveDeviceEnvironmentChangeSession(IClusterIdentifier clusterIdentifier)
    {
    }

    /// <summary>
    /// True only between BeginDeviceEnvironmentChangeSession and EndDeviceEnvironmentChangeSession,
    /// and false when there is no user device.
    /// </summary>
    public bool IsDeviceEnvironmentChangeSessionActive
    {
      get
      {
        lock (this)
        {
          return !(UserDevice == null) && ((IVSDevice)UserDevice).EnvironmentEditingInfo != null;
        }
      }
    }

    /// <summary>
    /// Returns an editable clone of the current job with its own rules manager; the manager's
    /// CurrentJob is left untouched. Returns null when there is no current job or the clone cannot
    /// be subscribed. It throws only when subscribing alters parameters.
    /// SetCurrentSynchronizationManagerJobCopy is the counterpart that applies the copy.
    /// </summary>
    public IDomainObjectEditingInfo<IJobBase> GetCurrentSynchronizationManagerJobCopy()
    {
      lock (this)
      {
        if (CurrentJob == null)
        {
          _diagnostics.Logger.log(logLevels.Information, "Cannot get current job copy: current job is null.");
          return null;
        }
        var toReturn = CurrentJob.Clone() as IJobBase;
        var generalRulesManager = _generalRulesManagerFactory.CreateNewGeneralRulesManager(_userManager, _diagnostics);
        IRulesExecutionInfo affectedParamsRei;
        if (!generalRulesManager.SubscribeRootDomainObject(toReturn, out affectedParamsRei))
        {
          _diagnostics.Logger.log(logLevels.Information, "Cannot subscribe cloned job.");
          return null;
        }
        var affectedParams = getDomainOjbectChangeRulesAffectedParameters(affectedParamsRei);
        if (affectedParams.Any())
        {
          _diagnostics.Logger.log(logLevels.Information, "Unexpected change of param: " + affectedParams.First().XPath);
          throw new System.NotImplementedException();
        }
        return new DomainObjectEditingInfo<IJobBase> { DomainObject = toReturn, GeneralRulesManager = generalRulesManager };
      }
    }

    /// <summary>
    /// Requires an active device environment session; it throws NotImplementedException without
    /// one. The edited environment is applied first. Then, if a session exists, it must be a
    /// configuration session, and the current job is serialized and re-synchronized so that
    /// jobChanges reports what the new environment changed. With no session or no current job,
    /// jobChanges stays null. A non-configuration session throws after setEnvironment has already
    /// run.
    /// </summary>
    public void SetDeviceEnvironmentChangeSessionChanges(out ISynchronizationInformationExtended jobChanges)
    {
      MemoryStream jobStream;
      lock (this)
      {
        jobChanges = null;
        var userManager = _userManager;
        if (!userManager.CanExecuteUserTask(userManager.CurrentUser, UserClassTypesEnum.InstallerBasic))
        {
          throw new UserNotAllowedException();
        }
        if (((IVSDevice)UserDevice).EnvironmentEditingInfo == null)
        {
          _diagnostics.Logger.log(logLevels.Information, "Current environment editing info is null.");
          throw new System.NotImplementedException();
        }
        var environmentEditingInfo = ((IVSDevice)UserDevice).EnvironmentEditingInfo;
        var environmentEditingInfoBack = environmentEditingInfo as DomainObjectEditingInfo<IEnvironmentBase>;
        setEnvironment(environmentEditingInfoBack.DomainObject);
        if (((IVSDevice)UserDevice).SessionType != null)
        {
          ConnectionModes? sessionType = ((IVSDevice)UserDevice).SessionType;
          if (sessionType != ConnectionModes.Configuration || sessionType == null)
          {
            _diagnostics.Logger.log(logLevels.Information, "Session type is not configuration.");
            throw new System.NotImplementedException();
          }
          if (CurrentJob != null)
          {
            jobStream = CurrentJob.Serialize();
            setSynchronizationManagerCurrentJob(((IVSDevice)UserDevice).HardwareInformation, ((IVSDevice)UserDevice).CurrentEnvironment, jobStream, (IVSDevice)UserDevice, false, out jobChanges);
          }
        }
      }
    }

    /// <summary>
    /// Does not check user rights. Passing null to SubscribeRootDomainObject detaches the
    /// environment from its rules manager, and clearing EnvironmentEditingInfo ends the session.
    /// Called with no active session, environmentEditingInfoBack is null and the call throws
    /// NullReferenceException.
    /// </summary>
    public void EndDeviceEnvironmentChangeSession()
    {
      lock (this)
      {
        IDomainObjectEditingInfo<IEnvironmentBase> environmentEditingInfo = ((IVSDevice)UserDevice).EnvironmentEditingInfo;
        var environmentEditingInfoBack = environmentEditingInfo as DomainObjectEditingInfo<IEnvironmentBase>;
        IRulesExecutionInfo rei;
        if (!environmentEditingInfoBack.GeneralRulesManager.SubscribeRootDomainObject(null, out rei))
        {
          _diagnostics.Logger.log(logLevels.Information, "Cannot unsubscribe environment from general rules manager");
          throw new System.NotImplementedException();
        }

        ((IVSDevice)UserDevice).EnvironmentEditingInfo = null;
      }
    }

    /// <summary>
    /// First detaches the edited copy from its rules manager, then serializes it and makes it the
    /// manager's current job. The changes reported by synchronization are discarded.
    /// </summary>
    public void SetCurrentSynchronizationManagerJobCopy(IDomainObjectEditingInfo<IJobBase> jobEditingInfo)
    {
      lock (this)
      {
        IRulesExecutionInfo rei;
        if (!(jobEditingInfo as DomainObjectEditingInfo<IJobBase>).GeneralRulesManager.SubscribeRootDomainObject(null, out rei))
        {
          _diagnostics.Logger.log(logLevels.Information, "Failed to unsubscribe job from general rules manager.");
          throw new System.NotImplementedException();
        }
        IEnvironmentBase environment;
        IHardwareInfoBase hardwareInfo;
        // When a slave is selected, its environment, hardware information and serializer are used
        // throughout. Otherwise the user device's are used, so all three always come from the same
        // device.
        if (UserSlaveDevice == null)
        {
          environment = ((IVSDevice)UserDevice).CurrentEnvironment;
          hardwareInfo = ((IVSDevice)UserDevice).HardwareInformation;
        }
        else
        {
          environment = ((IVSSlave)UserSlaveDevice).CurrentEnvironment;
          hardwareInfo = ((IVSSlave)UserSlaveDevice).HardwareInformation;
        }
        MemoryStream jobStream = null;
        if (UserSlaveDevice == null)
        {
          jobStream = ((IVSDevice)UserDevice).SerializeJob(jobEditingInfo.DomainObject);
        }
        else
        {
          jobStream = ((IVSSlave)UserSlaveDevice).SerializeJob(jobEditingInfo.DomainObject);
        }
        Device device;
        if (UserSlaveDevice != null)
        {
          device = (IVSSlave)UserSlaveDevice;
        }
        else
        {
          device = (IVSDevice)UserDevice;
        }
        ISynchronizationInformationExtended jobChanges;
        setSynchronizationManagerCurrentJob(hardwareInfo, environment, jobStream, device, false, out jobChanges);
      }
    }

    /// <summary>
    /// Rejects a role the device already has. For example, Master on a master device throws, and
    /// Standalone on a device that is neither master nor slave throws. Standalone on a master
    /// device passes. The change then runs Begin, set role, Set and End inside this lock, relying
    /// on the lock being reentrant for the nested calls.
    /// </summary>
    public void ChangeDeviceRole(EnumDeviceRole newRole, out ISynchronizationInformationExtended jobChanges)
    {
      IEnvironmentBase environmentClone;
      lock (this)
      {
        jobChanges = null;
        var userManager = _userManager;
        if (!userManager.CanExecuteUserTask(userManager.CurrentUser, UserClassTypesEnum.InstallerBasic))
        {
          throw new UserNotAllowedException();
        }
        if (UserDevice == null)
        {
          _diagnostics.Logger.log(logLevels.Information, "User device is null.");
          throw new System.NotImplementedException();
        }
        if (newRole == EnumDeviceRole.Master)
        {
          if (UserDevice.IsMaster)
          {
            _diagnostics.Logger.log(logLevels.Information, "Device is already master.");
            throw new System.NotImplementedException();
          }
        }
        else if (newRole == EnumDeviceRole.Slave)
        {
          if (UserDevice.IsSlave)
          {
            _diagnostics.Logger.log(logLevels.Information, "Device is slave.");
            throw new System.NotImplementedException();
          }
        }
        else if (newRole == EnumDeviceRole.Standalone && !UserDevice.IsMaster && !UserDevice.IsSlave)
        {
          _diagnostics.Logger.log(logLevels.Information, "Device is already stand alone.");
          throw new System.NotImplementedException();
        }
        // Begin repeats the InstallerBasic check and stores the editing info that the following
        // Set and End calls depend on.
        environmentClone = BeginDeviceEnvironmentChangeSession();
        if (environmentClone == null)
        {
          _diagnostics.Logger.log(logLevels.Information, "Device environment is null.");
          // Returns early with jobChanges still null.
          return;
        }
        // The environment's own cluster role is checked as well, since it can differ from the
        // IsMaster and IsSlave flags tested above.
        if (environmentClone.Cluster.DeviceRole == newRole)
        {
          _diagnostics.Logger.log(logLevels.Information, "Device enviroment role is already " + newRole);
          throw new System.NotImplementedException();
        }
        environmentClone.Cluster.SetDeviceRole(newRole);
        SetDeviceEnvironmentChangeSessionChanges(out jobChanges);
        EndDeviceEnvironmentChangeSession();
      }
    }

    /// <summary>
    /// Has no rights check of its own. Begin below requires InstallerBasic, so an unauthorized user
    /// gets UserNotAllowedException only after the image and PPI have been acquired.
    /// </summary>
    public PpiAutolearnResultEnum AcquirePPI()
    {
      lock (this)
      {
        if (CurrentIar == null)
        {
            _diagnostics.Logger.log(logLevels.Information, "Cannot iar is null.");
            return PpiAutolearnResultEnum.Failure;
        }

        // An image and results for the current recipe are acquired before the device is asked for
        // the PPI.
        AcquireImageAndResults(CurrentIar, true);

        int? ppi;
        PpiAutolearnResultEnum ppiResult = ((IVSDevice) UserDevice).CommunicationInterface.AcquirePPI(out ppi);
        if (ppiResult != PpiAutolearnResultEnum.Ok)
        {
            // Any non-Ok result from the device is passed straight back to the caller; Ok with no
            // value is treated below as Failure.
            return ppiResult;
        }
        if (ppi == null)
        {
            return PpiAutolearnResultEnum.Failure;
        }

        IEnvironmentBase environment = BeginDeviceEnvironmentChangeSession();
        if (environment == null)
        {
          _diagnostics.Logger.log(logLevels.Information, "Environment is null.");
          return PpiAutolearnResultEnum.Failure;
        }

        // The learned PPI is written into the cloned environment and takes effect only through the
        // Set and End calls that follow.
        environment.SetPpi(ppi.Value);

        ISynchronizationInformationExtended jobChanges;
        SetDeviceEnvironmentChangeSessionChanges(out jobChanges);
        EndDeviceEnvironmentChangeSession();
        return PpiAutolearnResultEnum.Ok;
      }
    }

    public void RefreshJobList()
    {
      lock (this)
      {
        ((IVSDevice)this.UserDevice).CommunicationInterface.RefreshJobList();
      }
    }

    public void RefreshJobListSlave(IClusterIdentifier clusterIdentifier)
    {
      lock (this)
      {
          ((IVSDevice)this.UserDevice).CommunicationInterface.RefreshJobListSlave(clusterIdentifier);
      }
    }

    /// <summary>
    /// The list is returned as the communication interface produced it; it is not copied.
    /// </summary>
    public List<IJobListItem> GetJobListSlave(IClusterIdentifier clusterIdentifier)
    {
        List<IJobListItem> toReturn;
      lock (this)
      {
          toReturn = ((IVSDevice)this.UserDevice).CommunicationInterface.GetJobListSlave(clusterIdentifier);
      }
      return toReturn;
    }

    /// <summary>
    /// The setter is private, so only SynchronizationManager can assign it.
    /// </summary>
    public PackTrackCalibrationManager PackTrackCalibrationManager
    {
      get; private set;
    }

    public LiquidLensRecalibrationManager LiquidLensRecalibrationManager
    {
      get; private set;
    }

    public BackupRestoreManager BackupRestoreManager
    {
      get; private set;
    }

    /// <summary>
    /// Passes the shared ImageFiles list for the communication interface to fill. The result is
    /// copied into a new list for the caller, then the shared list is cleared so the next call
    /// starts empty. Because this happens under the lock, concurrent callers cannot mix their
    /// results.
    /// </summary>
    public void GetRamImageBufferFiles(string folder, int maxMBsize, out IList<string> files)
    {
        lock (this)
        {
            // Set to null first, so files has a value before the device call that may throw.
            files = null;
            ((IVSDevice) this.UserDevice).CommunicationInterface.GetRamImageBufferFiles(folder, maxMBsize, this.ImageFiles);
            files = new List<string>(this.ImageFiles);
            this.ImageFiles.Clear();
        }
    }

    /// <summary>
    /// In the code shown, used only as the scratch list of GetRamImageBufferFiles.
    /// </summary>
    internal List<string> ImageFiles { get; private set; }

    /// <summary>
    /// Returns true whenever the call does not throw; exceptions from the communication interface
    /// propagate.
    /// </summary>
    public bool SetCurrentUserIlluminator(IIVSIlluminator illuminator)
    {
        lock (this)
        {
            ((IVSDevice)this.UserDevice).CommunicationInterface.SetCurrentUserIlluminator(illuminator);
            return true;
        }
    }

    #endregion
  }
}
