// Part of the device stand-in (see Program.cs): jobs, parameters, environment, packages, backups,
// statistics and diagnostics, all kept in the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;
using NetworkServer.Thrift;

namespace DeviceStandIn
{
    public partial class DeviceHandler
    {
        private const string JOBS_FOLDER = "Jobs";
        private const string PACKAGES_FOLDER = "Packages";
        private const string EXTERNAL_STORAGE_FOLDER = "ExternalStorage";
        private const string STARTUP_JOB_FILE = "StartupJob.txt";
        private const string ENVIRONMENT_FILE = "Environment.xml";
        private const string PARAMETERS_FILE = "Parameters.txt";
        private const string ILLUMINATOR_FILE = "Illuminator.txt";
        private const string STATISTICS_FILE = "Statistics.xml";
        private const string DIAGNOSTICS_FILE = "Diagnostics.xml";
        private const string MODEL_FILE = "Model.txt";
        private const string DEFAULT_JOB = "DefaultJob.xml";

        /// <summary>
        /// The name the device lists its factory job (DEFAULT_JOB) under; it cannot be saved over
        /// nor removed.
        /// </summary>
        private const string FACTORY_JOB = "Default";

        /// <summary>
        /// The counters of the statistics and diagnostics tables (element names of their schemas).
        /// </summary>
        private static readonly string[] STATISTICS_COUNTERS = { "intvalue", "uintvalue", "decimalvalue" };
        private static readonly string[] DIAGNOSTICS_COUNTERS = { "eventcounter" };

        private readonly string _dataFolder;

        /// <summary>
        /// The running job and its name; "" names a job that was set but never saved.
        /// </summary>
        private byte[] _currentJob = new byte[0];
        private string _currentJobName = "";
        private byte[] _lastRunningJob;
        private string _lastRunningJobName;
        private bool _startupJobLoaded;
        private ConfigurationStatus _status = ConfigurationStatus.Online;

        #region Jobs

        public List<JobDescriptor> GetJobList()
        {
            lock (this)
            {
                string startup = startupJobName();
                List<string> names = Directory.GetFiles(Path.Combine(_dataFolder, JOBS_FOLDER), "*.xml")
                    .Select(Path.GetFileNameWithoutExtension)
                    .ToList();
                if (templatePath(DEFAULT_JOB) != null)
                {
                    names.Add(FACTORY_JOB);
                }
                return names.OrderBy(n => n).Select(n => describe(n, startup)).ToList();
            }
        }

        public List<JobDescriptor> GetJobListSlave(string netAddress)
        {
            return networkSlave(netAddress)?.GetJobList() ?? new List<JobDescriptor>();
        }

        public string GetCurrentJobName()
        {
            lock (this)
            {
                return _currentJobName;
            }
        }

        public string GetCurrentJobNameSlave(string netAddress)
        {
            return networkSlave(netAddress)?.GetCurrentJobName() ?? "";
        }

        public byte[] GetCurrentJob()
        {
            lock (this)
            {
                return zip(_currentJob, "job.xml");
            }
        }

        public byte[] GetCurrentJobSlave(string netAddress)
        {
            return networkSlave(netAddress)?.GetCurrentJob() ?? new byte[0];
        }

        public byte[] DownloadJob(string jobName)
        {
            lock (this)
            {
                string path = storedJobPath(jobName);
                return path != null && File.Exists(path) ? zip(served(path), jobName + ".xml") : new byte[0];
            }
        }

        /// <summary>
        /// The job set runs unsaved: its name is "" until SaveCurrentJob names it.
        /// </summary>
        public ReturnType SetCurrentJob(byte[] jobInstance)
        {
            byte[] job = unzip(jobInstance);
            if (!isJob(job))
            {
                return ReturnType.Failure;
            }
            lock (this)
            {
                run(job, "");
            }
            return ReturnType.Success;
        }

        public ReturnType SetCurrentJobSlave(byte[] jobInstance, string netAddress)
        {
            return networkSlave(netAddress)?.SetCurrentJob(jobInstance) ?? ReturnType.Failure;
        }

        /// <summary>
        /// Jobs of this device need no conversion: the job is set and sent back as it runs.
        /// </summary>
        public byte[] ConvertAndSetCurrentJob(byte[] jobInstance)
        {
            return SetCurrentJob(jobInstance) == ReturnType.Success ? GetCurrentJob() : new byte[0];
        }

        public byte[] ConvertAndSetCurrentJobSlave(byte[] jobInstance, string netAddress)
        {
            return networkSlave(netAddress)?.ConvertAndSetCurrentJob(jobInstance) ?? new byte[0];
        }

        public ReturnType OpenJob(string jobName, bool setAsStartupJob)
        {
            lock (this)
            {
                string path = storedJobPath(jobName);
                if (path == null || !File.Exists(path))
                {
                    return ReturnType.Failure;
                }
                run(served(path), jobName);
                if (setAsStartupJob)
                {
                    File.WriteAllText(Path.Combine(_dataFolder, STARTUP_JOB_FILE), jobName);
                }
            }
            return ReturnType.Success;
        }

        public ReturnType SaveCurrentJob(string jobName, bool setAsStartupJob)
        {
            lock (this)
            {
                string path = jobPath(jobName);
                if (path == null || jobName.Length == 0 || jobName == FACTORY_JOB || !isJob(_currentJob))
                {
                    return ReturnType.Failure;
                }
                File.WriteAllBytes(path, _currentJob);
                _currentJobName = jobName;
                if (setAsStartupJob)
                {
                    File.WriteAllText(Path.Combine(_dataFolder, STARTUP_JOB_FILE), jobName);
                }
            }
            return ReturnType.Success;
        }

        public ReturnType SaveCurrentJobSlave(string jobName, bool setAsStartupJob, string netAddress)
        {
            return networkSlave(netAddress)?.SaveCurrentJob(jobName, setAsStartupJob) ?? ReturnType.Failure;
        }

        /// <summary>
        /// Removing the startup job leaves the device without one; the running job keeps running.
        /// </summary>
        public ReturnType RemoveJob(string jobName)
        {
            lock (this)
            {
                string path = jobPath(jobName);
                if (path == null || !File.Exists(path))
                {
                    return ReturnType.Failure;
                }
                File.Delete(path);
                if (startupJobName() == jobName)
                {
                    File.Delete(Path.Combine(_dataFolder, STARTUP_JOB_FILE));
                }
            }
            return ReturnType.Success;
        }

        public JobDescriptor GetStartupJob()
        {
            lock (this)
            {
                string startup = startupJobName();
                return startup == null ? new JobDescriptor { Name = "", IsStartupJob = false } : describe(startup, startup);
            }
        }

        public JobDescriptor GetStartupJobSlave(string netAddress)
        {
            return networkSlave(netAddress)?.GetStartupJob() ?? new JobDescriptor { Name = "", IsStartupJob = false };
        }

        /// <summary>
        /// The job that ran before the last change runs again.
        /// </summary>
        public ReturnType RestoreLastRunningJob()
        {
            lock (this)
            {
                if (_lastRunningJob == null)
                {
                    return ReturnType.Failure;
                }
                run(_lastRunningJob, _lastRunningJobName);
            }
            return ReturnType.Success;
        }

        /// <summary>
        /// A restart: the startup job (or the default one) runs again.
        /// </summary>
        public ReturnType Reset()
        {
            lock (this)
            {
                loadStartupJob();
            }
            jobChanged();
            return ReturnType.Success;
        }

        public ReturnType ResetSlave(string netAddress)
        {
            return networkSlave(netAddress)?.Reset() ?? ReturnType.Failure;
        }

        /// <summary>
        /// The slave runs the master's running job.
        /// </summary>
        public ReturnType CloneCurrentConfigurationOnSlave(string netAddress)
        {
            return networkSlave(netAddress)?.SetCurrentJob(GetCurrentJob()) ?? ReturnType.Failure;
        }

        private void run(byte[] job, string name)
        {
            if (_currentJob.Length > 0)
            {
                _lastRunningJob = _currentJob;
                _lastRunningJobName = _currentJobName;
            }
            _currentJob = job;
            _currentJobName = name;
            jobChanged();
        }

        private void loadStartupJob()
        {
            string startup = startupJobName();
            string path = startup == null ? null : storedJobPath(startup);
            _startupJobLoaded = path != null && File.Exists(path);
            if (_startupJobLoaded)
            {
                _currentJob = served(path);
                _currentJobName = startup;
                return;
            }
            string defaultJob = templatePath(DEFAULT_JOB);
            _currentJob = defaultJob == null ? new byte[0] : served(defaultJob);
            _currentJobName = "";
        }

        private string startupJobName()
        {
            string path = Path.Combine(_dataFolder, STARTUP_JOB_FILE);
            return File.Exists(path) ? File.ReadAllText(path).Trim() : null;
        }

        /// <summary>
        /// A job is compliant when it is an XML document whose root is a job element.
        /// </summary>
        private JobDescriptor describe(string name, string startup)
        {
            string path = storedJobPath(name);
            return new JobDescriptor
            {
                Name = name,
                IsStartupJob = name == startup,
                IsCompliant = path != null && File.Exists(path) && isJob(File.ReadAllBytes(path))
            };
        }

        /// <summary>
        /// Null for a name that is not a plain file name.
        /// </summary>
        private string jobPath(string jobName)
        {
            if (jobName == null || jobName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                return null;
            }
            return Path.Combine(_dataFolder, JOBS_FOLDER, jobName + ".xml");
        }

        /// <summary>
        /// The file a stored job is read from: the factory job is the default job the device came
        /// with.
        /// </summary>
        private string storedJobPath(string jobName)
        {
            return jobName == FACTORY_JOB ? templatePath(DEFAULT_JOB) : jobPath(jobName);
        }

        /// <summary>
        /// A stored job or template as the device serves it: its factory job (DEFAULT_JOB) names
        /// the device's own family:model, as the program serializes a job only for its device's.
        /// </summary>
        private byte[] served(string path)
        {
            XmlDocument job = path == templatePath(DEFAULT_JOB) ? load(File.ReadAllBytes(path)) : null;
            XmlNode model = job == null ? null : job.SelectSingleNode("/job/devicemodel/value");
            if (model == null)
            {
                return File.ReadAllBytes(path);
            }
            model.InnerText = Family + ":" + configuration("ModelName", "");
            return save(job);
        }

        private static bool isJob(byte[] job)
        {
            XmlDocument document = load(job);
            return document != null && document.DocumentElement.LocalName == "job";
        }

        private static XmlDocument load(byte[] xml)
        {
            try
            {
                var document = new XmlDocument { PreserveWhitespace = true };
                document.Load(new MemoryStream(xml));
                return document;
            }
            catch (XmlException)
            {
                return null;
            }
        }

        private static byte[] save(XmlDocument document)
        {
            var stream = new MemoryStream();
            document.Save(stream);
            return stream.ToArray();
        }

        #endregion

        #region Parameters

        /// <summary>
        /// The node the XPath selects in the running job: an element gives its text, an attribute
        /// its value; null when nothing matches.
        /// </summary>
        public string GetParameterByXPath(string xPath)
        {
            lock (this)
            {
                XmlNode node = selectInJob(load(_currentJob), xPath);
                return node == null ? null : node.InnerText;
            }
        }

        public ReturnType SetParameterByXPath(string xPath, string parameterValue)
        {
            lock (this)
            {
                XmlDocument job = load(_currentJob);
                XmlNode node = selectInJob(job, xPath);
                if (node == null)
                {
                    return ReturnType.Failure;
                }
                node.InnerText = parameterValue;
                run(save(job), _currentJobName);
            }
            return ReturnType.Success;
        }

        public ReturnType SetParameterByXPathSlave(string xPath, string parameterValue, string netAddress)
        {
            return networkSlave(netAddress)?.SetParameterByXPath(xPath, parameterValue) ?? ReturnType.Failure;
        }

        /// <summary>
        /// Shortcut parameters are device settings kept as shortcut=value lines.
        /// </summary>
        public string GetParameter(string parameterShortcut)
        {
            lock (this)
            {
                string value;
                return readParameters().TryGetValue(parameterShortcut, out value) ? value : null;
            }
        }

        public ReturnType SetParameter(string parameterShortcut, string parameterValue)
        {
            if (string.IsNullOrEmpty(parameterShortcut) || parameterShortcut.Contains("=") || parameterShortcut.Contains("\n"))
            {
                return ReturnType.Failure;
            }
            lock (this)
            {
                Dictionary<string, string> parameters = readParameters();
                parameters[parameterShortcut] = parameterValue;
                File.WriteAllLines(Path.Combine(_dataFolder, PARAMETERS_FILE), parameters.Select(p => p.Key + "=" + p.Value));
            }
            return ReturnType.Success;
        }

        public ReturnType SetParameterSlave(string parameterShortcut, string parameterValue, string netAddress)
        {
            return networkSlave(netAddress)?.SetParameter(parameterShortcut, parameterValue) ?? ReturnType.Failure;
        }

        private static XmlNode selectInJob(XmlDocument job, string xPath)
        {
            if (job == null || string.IsNullOrEmpty(xPath))
            {
                return null;
            }
            try
            {
                return job.SelectSingleNode(xPath);
            }
            catch (System.Xml.XPath.XPathException)
            {
                return null;
            }
        }

        private Dictionary<string, string> readParameters()
        {
            return keyValues(Path.Combine(_dataFolder, PARAMETERS_FILE));
        }

        /// <summary>
        /// The Key=Value lines of a file the stand-in keeps (lines without '=' skipped); empty
        /// without the file.
        /// </summary>
        private static Dictionary<string, string> keyValues(string path)
        {
            var values = new Dictionary<string, string>();
            foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
            {
                int equal = line.IndexOf('=');
                if (equal >= 0)
                {
                    values[line.Substring(0, equal)] = line.Substring(equal + 1);
                }
            }
            return values;
        }

        #endregion

        #region Environment

        public byte[] GetEnvironmentSlave(string netAddress)
        {
            return networkSlave(netAddress)?.GetEnvironment() ?? new byte[0];
        }

        public ReturnType SetEnvironmentSlave(byte[] environmentXml, string netAddress)
        {
            return networkSlave(netAddress)?.SetEnvironment(environmentXml) ?? ReturnType.Failure;
        }

        #endregion

        #region Packages, backup and restore

        /// <summary>
        /// A package must be a zip archive; it is kept, numbered in order of arrival.
        /// </summary>
        public ReturnType UploadPackage(byte[] packageZip)
        {
            if (!isZip(packageZip))
            {
                return ReturnType.CORRUPTED_FILE;
            }
            lock (this)
            {
                string folder = Path.Combine(_dataFolder, PACKAGES_FOLDER);
                Directory.CreateDirectory(folder);
                File.WriteAllBytes(Path.Combine(folder, "Package" + Directory.GetFiles(folder).Length + ".zip"), packageZip);
            }
            return ReturnType.NO_ERROR;
        }

        /// <summary>
        /// A zip of the data folder's settings and jobs, with the model it was taken from; the
        /// uploaded packages go with it when asked.
        /// </summary>
        public BackupPackage Backup(bool BackupParameters)
        {
            lock (this)
            {
                return new BackupPackage { Package = backup(BackupParameters, false) };
            }
        }

        public bool Restore(byte[] BackupPackage)
        {
            return EnhancedRestore(BackupPackage) == ReturnType.Success;
        }

        public ReturnType EnhancedRestore(byte[] BackupPackage)
        {
            if (!isZip(BackupPackage))
            {
                return ReturnType.BackupFileChecksumFailure;
            }
            lock (this)
            {
                using (var archive = new ZipArchive(new MemoryStream(BackupPackage), ZipArchiveMode.Read))
                {
                    ZipArchiveEntry model = archive.GetEntry(MODEL_FILE);
                    if (model == null || readText(model) != modelIdentity())
                    {
                        return ReturnType.BackupFileModelMismatch;
                    }
                    restore(archive);
                }
                loadStartupJob();
            }
            jobChanged();
            return ReturnType.Success;
        }

        public ClusterBackupPackage BackupCurrentClusterJobs()
        {
            lock (this)
            {
                return new ClusterBackupPackage { Package = backup(false, true) };
            }
        }

        /// <summary>
        /// The cluster's jobs of the backup replace the device's and its network slaves', which
        /// then run their startup jobs.
        /// </summary>
        public bool ClusterDeviceReplacement(byte[] ClusterBackupPackage)
        {
            if (!isZip(ClusterBackupPackage))
            {
                return false;
            }
            lock (this)
            {
                using (var archive = new ZipArchive(new MemoryStream(ClusterBackupPackage), ZipArchiveMode.Read))
                {
                    _networkSlaves.ForEach(slave => slave.deleteJobs());
                    restore(archive);
                }
                foreach (DeviceHandler device in _networkSlaves.Prepend(this))
                {
                    lock (device)
                    {
                        device.loadStartupJob();
                    }
                }
            }
            jobChanged();
            return true;
        }

        /// <summary>
        /// The external storage is the data folder's ExternalStorage folder, when it exists.
        /// </summary>
        public StorageDeviceResult BackupToExternalStorageDevice()
        {
            lock (this)
            {
                string storage = Path.Combine(_dataFolder, EXTERNAL_STORAGE_FOLDER);
                if (!Directory.Exists(storage))
                {
                    return StorageDeviceResult.NotConnected;
                }
                File.WriteAllBytes(Path.Combine(storage, "Backup.zip"), backup(true, false));
                return StorageDeviceResult.Ok;
            }
        }

        public StorageDeviceResult RestoreFromExternalStorageDevice()
        {
            string storage = Path.Combine(_dataFolder, EXTERNAL_STORAGE_FOLDER);
            if (!Directory.Exists(storage))
            {
                return StorageDeviceResult.NotConnected;
            }
            string backupFile = Path.Combine(storage, "Backup.zip");
            return File.Exists(backupFile) && EnhancedRestore(File.ReadAllBytes(backupFile)) == ReturnType.Success
                ? StorageDeviceResult.Ok : StorageDeviceResult.NotOk;
        }

        private byte[] backup(bool withPackages, bool jobsOnly)
        {
            var stream = new MemoryStream();
            using (var archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                var files = new List<string>();
                // The cluster's jobs are the device's and its network slaves' (in their folders).
                foreach (DeviceHandler device in jobsOnly ? _networkSlaves.Prepend(this) : new[] { this })
                {
                    files.AddRange(Directory.GetFiles(Path.Combine(device._dataFolder, JOBS_FOLDER)));
                    files.Add(Path.Combine(device._dataFolder, STARTUP_JOB_FILE));
                }
                if (!jobsOnly)
                {
                    files.AddRange(new[] { ENVIRONMENT_FILE, PARAMETERS_FILE, ILLUMINATOR_FILE }.Select(f => Path.Combine(_dataFolder, f)));
                }
                if (withPackages && Directory.Exists(Path.Combine(_dataFolder, PACKAGES_FOLDER)))
                {
                    files.AddRange(Directory.GetFiles(Path.Combine(_dataFolder, PACKAGES_FOLDER)));
                }
                foreach (string file in files.Where(File.Exists))
                {
                    archive.CreateEntryFromFile(file, file.Substring(_dataFolder.Length).TrimStart(Path.DirectorySeparatorChar).Replace(Path.DirectorySeparatorChar, '/'));
                }
                using (var writer = new StreamWriter(archive.CreateEntry(MODEL_FILE).Open()))
                {
                    writer.Write(modelIdentity());
                }
            }
            return stream.ToArray();
        }

        /// <summary>
        /// The jobs of the backup replace the device's; its other files replace theirs.
        /// </summary>
        private void restore(ZipArchive archive)
        {
            deleteJobs();
            foreach (ZipArchiveEntry entry in archive.Entries.Where(e => e.FullName != MODEL_FILE && !e.FullName.Contains("..")))
            {
                string path = Path.Combine(_dataFolder, entry.FullName.Replace('/', Path.DirectorySeparatorChar));
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                entry.ExtractToFile(path, true);
            }
        }

        private void deleteJobs()
        {
            foreach (string job in Directory.GetFiles(Path.Combine(_dataFolder, JOBS_FOLDER)))
            {
                File.Delete(job);
            }
        }

        private string modelIdentity()
        {
            return Family + "_" + configuration("ModelName", "");
        }

        private static string readText(ZipArchiveEntry entry)
        {
            using (var reader = new StreamReader(entry.Open()))
            {
                return reader.ReadToEnd();
            }
        }

        private static bool isZip(byte[] bytes)
        {
            try
            {
                using (var archive = new ZipArchive(new MemoryStream(bytes), ZipArchiveMode.Read))
                {
                    return archive.Entries != null;
                }
            }
            catch (InvalidDataException)
            {
                return false;
            }
        }

        #endregion

        #region Statistics and diagnostics

        /// <summary>
        /// The statistics table held, or else the one the device came with; empty when there is
        /// none.
        /// </summary>
        public byte[] GetStatistics()
        {
            lock (this)
            {
                XmlDocument table = counters(STATISTICS_FILE);
                return table == null ? new byte[0] : zip(save(table), STATISTICS_FILE);
            }
        }

        public byte[] GetDiagnostics()
        {
            lock (this)
            {
                XmlDocument table = counters(DIAGNOSTICS_FILE);
                return table == null ? new byte[0] : zip(save(table), DIAGNOSTICS_FILE);
            }
        }

        public bool ResetStatistics(ResetStatisticsType type)
        {
            lock (this)
            {
                return reset(STATISTICS_FILE, STATISTICS_COUNTERS);
            }
        }

        public bool ResetDiagnosticsCounters()
        {
            lock (this)
            {
                return reset(DIAGNOSTICS_FILE, DIAGNOSTICS_COUNTERS);
            }
        }

        private XmlDocument counters(string file)
        {
            string path = heldFile(file);
            return path != null ? load(File.ReadAllBytes(path)) : null;
        }

        /// <summary>
        /// What the device was given, else what it came with (its templates).
        /// </summary>
        private string heldFile(string file)
        {
            string path = Path.Combine(_dataFolder, file);
            return File.Exists(path) ? path : templatePath(file);
        }

        #endregion
    }
}
