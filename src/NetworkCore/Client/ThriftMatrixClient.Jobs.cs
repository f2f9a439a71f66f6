/*
 * Job, parameter, environment and plug-in operations of the device client, each available for the
 * device itself and, through a cluster net address, for one of its slaves. Every public method
 * takes the client lock and calls a MatrixService.Client method, found by name through reflection,
 * via callOnBaseConfigurationServiceNew, which uses the session connection when there is one or
 * opens a connection just for that call. Job and environment bytes pass through toDeviceFile and
 * fromDeviceFile, which zip or unzip them when the device reports FileCompression. Most setters
 * turn a ReturnType other than Success into a GenericFailureException, while OpenJob and
 * SetEnvironmentSlave return false instead. The refresh methods turn the device's JobDescriptor
 * lists into IJobListItem lists with jobListItems and store them on the device or slave object.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using ApplicationDiagnostics;
using Common.Interfaces;
using Common.Interfaces.Device;
using DomainObjects.Devices;
using Managers.Devices;
using Managers.Exceptions;
using NetworkServer.Thrift;

namespace NetworkCore.Client
{
    /// <summary>
    /// The jobs, parameters, environment and plug-in of the device, and of the slaves it reaches.
    /// Files travel zipped when the device reports FileCompression.
    /// </summary>
    internal partial class ThriftMatrixClient
    {
        #region Jobs

        public MemoryStream GetCurrentJob()
        {
            // The lock is re-entrant, so the nested lock taken in callOnService on the same thread
            // does not block; getCurrentJob itself takes no lock because keepAlive calls it while
            // already holding this lock.
            lock (this)
            {
                return getCurrentJob();
            }
        }

        public MemoryStream GetCurrentJobSlave(IClusterIdentifier clusterIndentifier)
        {
            lock (this)
            {
                byte[] job;
                // The method name string must match a MatrixService.Client method; slave calls
                // pass the slave's address as an extra argument and use _timeoutDefaultSlaveCallMs
                // instead of the default timeout.
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("GetCurrentJobSlave"), clusterIndentifier.ClusterReadingPointNetAddress, _timeoutDefaultSlaveCallMs, out job);
                // Returns null when the device sends no bytes.
                return fromDeviceFile(job);
            }
        }

        /// <summary>
        /// The job saved on the device as jobName becomes the running one; false when the device
        /// refuses it.
        /// </summary>
        public bool OpenJob(string jobName, bool setAsStartupJob)
        {
            lock (this)
            {
                ReturnType result;
                // Uses _timeoutDeviceReconfigurationMs, as do SetCurrentJob,
                // ConvertAndSetCurrentJob and SetEnvironment, rather than the default timeout.
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("OpenJob"), jobName, setAsStartupJob, _timeoutDeviceReconfigurationMs, out result);
                // A refusal is logged and reported as false; transport failures and timeouts still
                // throw from the call helper.
                if (result != ReturnType.Success)
                {
                    _diagnostics.Logger.log(logLevels.Error, "OpenJob " + jobName + " returned " + result);
                    return false;
                }
                return true;
            }
        }

        public MemoryStream DownloadJob(string jobName)
        {
            lock (this)
            {
                byte[] job;
                // Fetches a job stored on the device under jobName, unlike GetCurrentJob, which
                // fetches the running one.
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("DownloadJob"), jobName, _timeoutDefaultMs, out job);
                return fromDeviceFile(job);
            }
        }

        /// <summary>
        /// Reads the jobs stored on the device and the running one into the device's JobsList and
        /// CurrentJobListItem. A running job that was never saved is the temporary item.
        /// </summary>
        public void RefreshJobList()
        {
            lock (this)
            {
                List<JobDescriptor> jobs;
                string currentJobName;
                // Both calls are made under one lock, so no other call through this client,
                // keep-alive included, runs between reading the list and reading the running job's
                // name.
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("GetJobList"), _timeoutDefaultMs, out jobs);
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("GetCurrentJobName"), _timeoutDefaultMs, out currentJobName);

                IJobListItem current;
                List<IJobListItem> items = jobListItems(jobs, currentJobName, out current);
                // Device must be an IVSDevice here for the assignments below to succeed.
                var device = Device as IVSDevice;
                // Each refresh replaces the whole list with a new read-only collection instead of
                // changing the old one.
                device.JobsList = new ReadOnlyCollection<IJobListItem>(items);
                device.CurrentJobListItem = current;
            }
        }

        /// <summary>
        /// Refreshes JobsList and CurrentJobListItem of the master's slave at the cluster
        /// identifier's address.
        /// </summary>
        public void RefreshJobListSlave(IClusterIdentifier clusterIndentifier)
        {
            lock (this)
            {
                // Only a master has slaves; for any other device, or when no slave matches the
                // address, the method throws before contacting the device.
                var master = (Device as IVSDevice).AsMaster as IVSMaster;
                // Slaves are matched by the ClusterReadingPointNetAddress of their theoretical
                // cluster identifier, and the first match wins.
                var slave = master == null ? null : master.ClusterSlaves.OfType<IVSSlave>()
                    .FirstOrDefault(s => s.Theorical.ClusterIdentifier.ClusterReadingPointNetAddress == clusterIndentifier.ClusterReadingPointNetAddress);
                if (slave == null)
                {
                    throw new GenericFailureException("No slave at " + clusterIndentifier.ClusterReadingPointNetAddress);
                }

                List<JobDescriptor> jobs;
                string currentJobName;
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("GetJobListSlave"), clusterIndentifier.ClusterReadingPointNetAddress, _timeoutDefaultSlaveCallMs, out jobs);
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("GetCurrentJobNameSlave"), clusterIndentifier.ClusterReadingPointNetAddress, _timeoutDefaultSlaveCallMs, out currentJobName);

                IJobListItem current;
                // Only the slave object is updated; the master's own JobsList stays untouched.
                slave.JobsList = new ReadOnlyCollection<IJobListItem>(jobListItems(jobs, currentJobName, out current));
                slave.CurrentJobListItem = current;
            }
        }

        public List<IJobListItem> GetJobListSlave(IClusterIdentifier clusterIndentifier)
        {
            lock (this)
            {
                List<JobDescriptor> jobs;
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("GetJobListSlave"), clusterIndentifier.ClusterReadingPointNetAddress, _timeoutDefaultSlaveCallMs, out jobs);
                IJobListItem current;
                // Only the list is wanted here, so the current item that jobListItems picks out is
                // discarded.
                return jobListItems(jobs, null, out current);
            }
        }

        public void RemoveJob(string jobName)
        {
            lock (this)
            {
                ReturnType result;
                // Unlike OpenJob, a refusal here throws GenericFailureException carrying the job
                // name and the returned code.
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("RemoveJob"), jobName, _timeoutDefaultMs, out result);
                if (result != ReturnType.Success)
                {
                    throw new GenericFailureException("RemoveJob " + jobName + " returned " + result);
                }
            }
        }

        /// <summary>
        /// Saves the running job on the device as jobName; a name longer than
        /// JobListItemNameMaxLength is refused before the device is asked.
        /// </summary>
        public void SaveCurrentJob(string jobName, bool setAsStartupJob)
        {
            lock (this)
            {
                // The length check runs before any device call, so an over-long name never reaches
                // the device; a name of exactly MAX_JOBNAME_LENGTH characters passes.
                if (jobName.Length > MAX_JOBNAME_LENGTH)
                {
                    throw new JobListItemNameTooLongException();
                }
                ReturnType result;
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("SaveCurrentJob"), jobName, setAsStartupJob, _timeoutDefaultMs, out result);
                if (result != ReturnType.Success)
                {
                    throw new GenericFailureException("SaveCurrentJob " + jobName + " returned " + result);
                }
            }
        }

        public void SaveCurrentJobSlave(string jobName, bool setAsStartupJob, IClusterIdentifier clusterIndentifier)
        {
            lock (this)
            {
                if (jobName.Length > MAX_JOBNAME_LENGTH)
                {
                    throw new JobListItemNameTooLongException();
                }
                ReturnType result;
                // Three arguments go to the device (name, startup flag, slave address), so this
                // resolves to the three-argument overload of the call helper.
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("SaveCurrentJobSlave"), jobName, setAsStartupJob, clusterIndentifier.ClusterReadingPointNetAddress, _timeoutDefaultSlaveCallMs, out result);
                if (result != ReturnType.Success)
                {
                    throw new GenericFailureException("SaveCurrentJobSlave " + jobName + " returned " + result);
                }
            }
        }

        /// <summary>
        /// The job becomes the device's running job, unsaved.
        /// </summary>
        public void SetCurrentJob(MemoryStream jobInstance)
        {
            lock (this)
            {
                ReturnType result;
                // The stream is converted with toDeviceFile, so it is zipped first when the device
                // supports compression.
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("SetCurrentJob"), toDeviceFile(jobInstance), _timeoutDeviceReconfigurationMs, out result);
                if (result != ReturnType.Success)
                {
                    throw new GenericFailureException("SetCurrentJob returned " + result);
                }
            }
        }

        public void SetCurrentJobSlave(MemoryStream jobInstance, IClusterIdentifier clusterIndentifier)
        {
            lock (this)
            {
                ReturnType result;
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("SetCurrentJobSlave"), toDeviceFile(jobInstance), clusterIndentifier.ClusterReadingPointNetAddress, _timeoutDefaultSlaveCallMs, out result);
                if (result != ReturnType.Success)
                {
                    throw new GenericFailureException("SetCurrentJobSlave returned " + result);
                }
            }
        }

        /// <summary>
        /// The device converts the job to its own version, runs it and sends back what it runs.
        /// </summary>
        public MemoryStream ConvertAndSetCurrentJob(MemoryStream jobStream)
        {
            lock (this)
            {
                byte[] converted;
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("ConvertAndSetCurrentJob"), toDeviceFile(jobStream), _timeoutDeviceReconfigurationMs, out converted);
                // When the device sends nothing back, the caller receives an empty stream instead
                // of null.
                return fromDeviceFile(converted) ?? new MemoryStream();
            }
        }

        public void CloneCurrentConfigurationOnSlave(IClusterIdentifier clusterIndentifier)
        {
            lock (this)
            {
                // Support for cloning is checked first, and NotSupportedException is thrown before
                // the clone call is made.
                if (!HasFunctionalityImplemented("CloningFunction"))
                {
                    throw new NotSupportedException("CloneCurrentConfigurationOnSlave is not supported by the device.");
                }
                ReturnType result;
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("CloneCurrentConfigurationOnSlave"), clusterIndentifier.ClusterReadingPointNetAddress, _timeoutDefaultSlaveCallMs, out result);
                if (result != ReturnType.Success)
                {
                    throw new GenericFailureException("CloneCurrentConfigurationOnSlave returned " + result);
                }
            }
        }

        private MemoryStream getCurrentJob()
        {
            byte[] job;
            // Callers must already hold the lock; both GetCurrentJob and keepAlive do.
            callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("GetCurrentJob"), _timeoutDefaultMs, out job);
            return fromDeviceFile(job);
        }

        private static List<IJobListItem> jobListItems(List<JobDescriptor> jobs, string currentJobName, out IJobListItem current)
        {
            // Each descriptor becomes a JobListItem whose IsDefault is set when its name equals
            // DEFAULT_JOB_NAME.
            List<IJobListItem> items = jobs.Select(job => (IJobListItem)new JobListItem
            {
                Name = job.Name,
                IsDefault = job.Name == Common.ApplicationConstants.DEFAULT_JOB_NAME,
                IsDeviceCompliant = job.IsCompliant
            }).ToList();
            // Names are compared with ==, which is ordinal and case-sensitive. With jobs A and B
            // and current name B, current is the B item and the list is unchanged; with an
            // unlisted name other than TEMPORARY_JOB_ID, current is null.
            current = items.FirstOrDefault(item => item.Name == currentJobName);
            // A running job that is not in the stored list but is named TEMPORARY_JOB_ID gets an
            // extra item appended, so the list grows by one.
            if (current == null && currentJobName == TEMPORARY_JOB_ID)
            {
                // The temporary item is always marked device-compliant, since the device is
                // running it.
                current = new JobListItem { Name = TEMPORARY_JOB_ID, IsTemporary = true, IsDeviceCompliant = true };
                items.Add(current);
            }
            return items;
        }

        #endregion

        #region Parameters and environment

        public void SetParameterByXPath(string paramXPath, string paramValue)
        {
            lock (this)
            {
                ReturnType result;
                // The parameter is addressed by an XPath into the running job; the device applies
                // it and answers with a ReturnType.
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("SetParameterByXPath"), paramXPath, paramValue, _timeoutDefaultMs, out result);
                if (result != ReturnType.Success)
                {
                    throw new GenericFailureException("SetParameterByXPath " + paramXPath + " returned " + result);
                }
            }
        }

        public void SetParameterByXPathSlave(string paramXPath, string paramValue, IClusterIdentifier clusterIndentifier)
        {
            lock (this)
            {
                ReturnType result;
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("SetParameterByXPathSlave"), paramXPath, paramValue, clusterIndentifier.ClusterReadingPointNetAddress, _timeoutDefaultSlaveCallMs, out result);
                if (result != ReturnType.Success)
                {
                    throw new GenericFailureException("SetParameterByXPathSlave " + paramXPath + " returned " + result);
                }
            }
        }

        public void SetEnvironment(MemoryStream jobStream)
        {
            lock (this)
            {
                ReturnType result;
                // Environment data goes through the same compression step as jobs and is sent with
                // the reconfiguration timeout.
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("SetEnvironment"), toDeviceFile(jobStream), _timeoutDeviceReconfigurationMs, out result);
                if (result != ReturnType.Success)
                {
                    throw new GenericFailureException("SetEnvironment returned " + result);
                }
            }
        }

        public MemoryStream GetEnvironment()
        {
            lock (this)
            {
                byte[] environment;
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("GetEnvironment"), _timeoutDefaultMs, out environment);
                return fromDeviceFile(environment);
            }
        }

        public bool SetEnvironmentSlave(MemoryStream jobStream, IClusterIdentifier clusterIndentifier)
        {
            lock (this)
            {
                ReturnType result;
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("SetEnvironmentSlave"), toDeviceFile(jobStream), clusterIndentifier.ClusterReadingPointNetAddress, _timeoutDefaultSlaveCallMs, out result);
                // Unlike SetEnvironment, a refusal returns false instead of throwing.
                return result == ReturnType.Success;
            }
        }

        public MemoryStream GetEnvironmentSlave(IClusterIdentifier clusterIndentifier)
        {
            lock (this)
            {
                byte[] environment;
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("GetEnvironmentSlave"), clusterIndentifier.ClusterReadingPointNetAddress, _timeoutDefaultSlaveCallMs, out environment);
                return fromDeviceFile(environment);
            }
        }

        /// <summary>
        /// A file from the device, unzipped when the device compresses files; null when empty.
        /// </summary>
        private MemoryStream fromDeviceFile(byte[] file)
        {
            // For example, a zero-length array and a null both yield null, so callers must handle
            // a missing file.
            if (file == null || file.Length == 0)
            {
                return null;
            }
            // The FileCompression capability is checked on every call, so the unzip step follows
            // whatever HasFunctionalityImplemented reports at that moment.
            return HasFunctionalityImplemented("FileCompression") ? zipFileToMemoryStream(new MemoryStream(file)) : new MemoryStream(file);
        }

        private byte[] toDeviceFile(MemoryStream file)
        {
            // Rewinds the caller's stream, which stays at position 0 afterwards;
            // MemoryStream.ToArray copies the whole content whatever the position.
            file.Position = 0;
            return HasFunctionalityImplemented("FileCompression") ? memoryStreamToZipFile(file).ToArray() : file.ToArray();
        }

        #endregion

        #region Plug-in

        public MemoryStream GetPlugin()
        {
            lock (this)
            {
                byte[] plugin;
                // The plug-in uses _timeoutUpdatePackageMs and, unlike jobs, is never unzipped
                // even when the device compresses files.
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("DownloadPlugin"), _timeoutUpdatePackageMs, out plugin);
                // An empty or missing download yields null.
                return plugin == null || plugin.Length == 0 ? null : new MemoryStream(plugin);
            }
        }

        public bool GetPluginNameAndVersion(out string name, out string version)
        {
            lock (this)
            {
                PluginInfo info;
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("GetPluginInfo"), _timeoutDefaultMs, out info);
                // Both out values are assigned even when the method returns false; true means the
                // device gave both a name and a version.
                name = info.Name;
                version = info.Version;
                return name != null && version != null;
            }
        }

        #endregion
    }
}
