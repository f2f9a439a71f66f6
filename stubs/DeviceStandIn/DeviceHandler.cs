// Part of the device stand-in (see Program.cs): identity, sessions, templates and the plug-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Xml;
using NetworkServer.Thrift;

namespace DeviceStandIn
{
    /// <summary>
    /// The device: answers every call of MatrixService.Iface from what it holds in its folders.
    /// What it sees are the images it serves, their codes decoded with ZXing.Net; calls behind a
    /// functionality the stand-in does not report are refused.
    /// </summary>
    public partial class DeviceHandler : MatrixService.Iface
    {
        private const string PLUGIN_FILE = "MatrixMasterPlugin.dll";
        private const int KEEP_ALIVE_MS = 10000;

        /// <summary>
        /// The functionalities of Constants.IMPLEMENTED_FUNCTIONALITIES that this stand-in serves.
        /// </summary>
        private static readonly string[] FUNCTIONALITIES = { "RestoreFactoryDefaults", "FileCompression", "ScaledAcquireImage", "EnhancedRestore", "CloningFunction", "ResetSlave", "IlluminatorSlaveInfo", "PackTrackSlaveInfo", "GenericDeviceInfoSlave" };

        /// <summary>
        /// One Thrift connection is served by one thread, so the session of a call is the one its
        /// thread opened.
        /// </summary>
        [ThreadStatic]
        private static Session _session;

        private readonly List<Session> _sessions = new List<Session>();
        private readonly string _configurationFolder;
        private readonly string _pluginFolder;
        private readonly Dictionary<string, string> _configuration;

        private class Session
        {
            public bool Configuration;
            public bool JobChanged;
            public bool Closed;
        }

        public DeviceHandler(string configurationFolder, string imagesFolder, string dataFolder, string pluginFolder)
            : this(configurationFolder, imagesFolder, dataFolder, pluginFolder, new Dictionary<string, string>(), null)
        {
            // ConfigFile.cfg holds Key=Value lines (ModelName=... as ModelsManager reads it): the
            // configuration folder's, else (a network device) the data folder's; each Slave= line
            // is a slave on the device's network (DeviceHandler.Cluster.cs).
            var slaves = new List<string[]>();
            string configFile = Path.Combine(configurationFolder ?? dataFolder, "ConfigFile.cfg");
            if (File.Exists(configFile))
            {
                foreach (string line in File.ReadAllLines(configFile))
                {
                    int equal = line.IndexOf('=');
                    if (equal > 0)
                    {
                        _configuration[line.Substring(0, equal).Trim()] = line.Substring(equal + 1).Trim();
                        if (line.Substring(0, equal).Trim() == "Slave")
                        {
                            slaves.Add(line.Substring(equal + 1).Split(';').Select(part => part.Trim()).ToArray());
                        }
                    }
                }
            }
            _networkSlaves.AddRange(slaves.Select(slave => new DeviceHandler(this, slave)));
            // Its running job once its identity is read: the factory job names its model.
            loadStartupJob();
        }

        /// <summary>
        /// A slave on the master's network (its Slave= line: net address, serial number, model
        /// name, the master's without one): the master's family, templates and images, its own
        /// data in the master's data folder.
        /// </summary>
        private DeviceHandler(DeviceHandler master, string[] slave)
            : this(master._configurationFolder, master._imagesFolder, Path.Combine(master._dataFolder, SLAVES_FOLDER, slave[0]), master._pluginFolder,
                new Dictionary<string, string>(master._configuration)
                {
                    ["SerialNumber"] = slave.Length > 1 ? slave[1] : "",
                    ["ModelName"] = slave.Length > 2 ? slave[2] : master.configuration("ModelName", "")
                }, slave[0])
        {
            loadStartupJob();
        }

        private DeviceHandler(string configurationFolder, string imagesFolder, string dataFolder, string pluginFolder, Dictionary<string, string> configuration, string netAddress)
        {
            _configurationFolder = configurationFolder;
            _imagesFolder = imagesFolder;
            _dataFolder = dataFolder;
            _pluginFolder = pluginFolder;
            _configuration = configuration;
            _netAddress = netAddress;
            Directory.CreateDirectory(Path.Combine(_dataFolder, JOBS_FOLDER));
        }

        #region Identity

        public string GetVersionIDL()
        {
            return Constants.VERSION;
        }

        public bool IsFunctionalityImplemented(string functionality)
        {
            return FUNCTIONALITIES.Contains(functionality) || functionality == "LqlRecalibration" && hasLiquidLens();
        }

        /// <summary>
        /// The family is the configuration folder's name up to its first '_', as ModelsManager
        /// reads it (without one, ConfigFile.cfg's Family); the rest comes from ConfigFile.cfg, the
        /// role from the environment held.
        /// </summary>
        public GenericDeviceInfo GetGenericDeviceInfo()
        {
            return new GenericDeviceInfo
            {
                IsDataValid = true,
                Name = configuration("DeviceName", Family + "_" + configuration("ModelName", "")),
                Family = Family,
                IsSimulator = _configurationFolder != null,
                ModelName = configuration("ModelName", ""),
                SerialNumber = configuration("SerialNumber", ""),
                SoftwareVersion = configuration("SoftwareVersion", Constants.VERSION),
                BootVersion = configuration("BootVersion", ""),
                RecoveryVersion = configuration("RecoveryVersion", ""),
                LoaderVersion = configuration("LoaderVersion", ""),
                JobSchemaVersion = jobSchemaVersion(),
                Role = (ClusterRoleEnum)int.Parse(environment("cluster/devicedescr/networkrole", "0")),
                VlVersion = configuration("VlVersion", ""),
                MvlVersion = configuration("MvlVersion", ""),
                ClusterMode = ClusterMode.Active,
                StartUpResult = _startupJobLoaded ? StartUpResultEnum.Passed : StartUpResultEnum.PassedWithOpenWarnings,
                Status = DeviceStatusEnum.Online
            };
        }

        public GenericDeviceInfo GetGenericDeviceInfoSlave(string netAddress)
        {
            return networkSlave(netAddress)?.GetGenericDeviceInfo() ?? new GenericDeviceInfo { IsDataValid = false };
        }

        /// <summary>
        /// The ethernet settings of the environment held, which a change-IP request sets; the
        /// stand-in serves on 127.0.0.1 whatever they say.
        /// </summary>
        public EthernetInfo GetEthernetInfo()
        {
            return new EthernetInfo
            {
                IPAddress = environment("ethernetSettings/ipAddress", "127.0.0.1"),
                SubNetMask = environment("ethernetSettings/subnetMaskAddress", "255.0.0.0"),
                GatewayAddress = environment("ethernetSettings/gatewayAddress", "0.0.0.0"),
                EthernetBuiltIn = true
            };
        }

        /// <summary>
        /// A change-IP request (discovery's CONFIG_REQ: IP, SubnetMask, UseDhcp, GatewayAddress,
        /// Dns1Address, Dns2Address) written into the ethernet settings of the environment held.
        /// </summary>
        internal void ChangeNetwork(IDictionary<string, string> request)
        {
            var names = new Dictionary<string, string> { { "IP", "ipAddress" }, { "SubnetMask", "subnetMaskAddress" }, { "UseDhcp", "dhcpFlag" },
                { "GatewayAddress", "gatewayAddress" }, { "Dns1Address", "dns1Address" }, { "Dns2Address", "dns2Address" } };
            lock (this)
            {
                XmlDocument held = load(File.ReadAllBytes(heldFile(ENVIRONMENT_FILE)));
                foreach (var name in names.Where(n => request.ContainsKey(n.Key) && request[n.Key] != ""))
                {
                    held.SelectSingleNode("/Environment/ethernetSettings/" + name.Value + "/value").InnerText = request[name.Key].ToLowerInvariant();
                }
                File.WriteAllBytes(Path.Combine(_dataFolder, ENVIRONMENT_FILE), save(held));
            }
        }

        public bool ShowMe(bool active)
        {
            Console.WriteLine(active ? "Show me: on" : "Show me: off");
            return true;
        }

        public bool ShowMeSlave(bool active, string netAddress)
        {
            return networkSlave(netAddress)?.ShowMe(active) ?? false;
        }

        public ErrorCode GetLastError()
        {
            return ErrorCode.NoError;
        }

        private string Family
        {
            get { return _configurationFolder == null ? configuration("Family", "") : new DirectoryInfo(_configurationFolder).Name.Split('_')[0]; }
        }

        /// <summary>
        /// The value of the environment held (Environment.xml) at a path under its root.
        /// </summary>
        internal string environment(string path, string otherwise)
        {
            XmlNode node = environment()?.SelectSingleNode("/Environment/" + path + "/value");
            return node == null ? otherwise : node.InnerText;
        }

        private string configuration(string key, string otherwise)
        {
            string value;
            return _configuration.TryGetValue(key, out value) ? value : otherwise;
        }

        /// <summary>
        /// The version attribute of the job schema served, if it has one.
        /// </summary>
        private string jobSchemaVersion()
        {
            string path = templatePath("JobSchema.xsd");
            if (path == null)
            {
                return "";
            }
            var schema = new XmlDocument();
            schema.Load(path);
            return schema.DocumentElement.GetAttribute("version");
        }

        #endregion

        #region Sessions

        public StartServiceResult StartService(bool startConfigurationSession)
        {
            lock (_sessions)
            {
                // A configuration session takes the device over from the monitoring ones.
                if (startConfigurationSession)
                {
                    foreach (Session other in _sessions.Where(s => !s.Configuration))
                    {
                        other.Closed = true;
                    }
                }
                _sessions.Remove(_session);
                _session = new Session { Configuration = startConfigurationSession };
                _sessions.Add(_session);
            }
            return new StartServiceResult { ReturnType = ReturnType.Success };
        }

        public void EndService()
        {
            lock (_sessions)
            {
                _sessions.Remove(_session);
                _session = null;
            }
        }

        public int GetKeepAliveMs()
        {
            return KEEP_ALIVE_MS;
        }

        /// <summary>
        /// Tells the caller's session what changed since its last keep-alive, once.
        /// </summary>
        public KeepAliveInfo KeepAlive()
        {
            lock (_sessions)
            {
                var info = new KeepAliveInfo { JobChanged = false, SessionClosed = false };
                if (_session != null)
                {
                    info.JobChanged = _session.JobChanged;
                    info.SessionClosed = _session.Closed;
                    _session.JobChanged = false;
                    _session.Closed = false;
                }
                return info;
            }
        }

        public ReturnType StartSession()
        {
            return _session != null ? ReturnType.Success : ReturnType.Failure;
        }

        public ReturnType EndSession()
        {
            return _session != null ? ReturnType.Success : ReturnType.Failure;
        }

        public ReturnType StartSessionSlave(string netAddress)
        {
            return networkSlave(netAddress)?.StartSession() ?? ReturnType.Failure;
        }

        public ReturnType EndSessionSlave(string netAddress)
        {
            return networkSlave(netAddress)?.EndSession() ?? ReturnType.Failure;
        }

        public ReturnType ChangeStatus(ConfigurationStatus status)
        {
            lock (this)
            {
                _status = status;
            }
            return ReturnType.Success;
        }

        public ReturnType ChangeStatusSlave(ConfigurationStatus status, string netAddress)
        {
            return networkSlave(netAddress)?.ChangeStatus(status) ?? ReturnType.Failure;
        }

        /// <summary>
        /// The other sessions learn at their next keep-alive that the running job changed.
        /// </summary>
        private void jobChanged()
        {
            lock (_sessions)
            {
                foreach (Session other in _sessions.Where(s => s != _session))
                {
                    other.JobChanged = true;
                }
            }
        }

        #endregion

        #region Templates and plug-in

        /// <summary>
        /// Templates are files: the configuration folder's first, then the data folder's, then
        /// the schemas shipped next to the stand-in (Templates).
        /// </summary>
        public byte[] GetCompiledTemplate(string templateName)
        {
            string path = templatePath(templateName);
            return path == null ? new byte[0] : zip(served(path), templateName);
        }

        public byte[] GetCompiledTemplateSlave(string templateName, string netAddress)
        {
            return networkSlave(netAddress)?.GetCompiledTemplate(templateName) ?? new byte[0];
        }

        public byte[] DownloadPlugin()
        {
            string path = Path.Combine(_pluginFolder, PLUGIN_FILE);
            return File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
        }

        /// <summary>
        /// Name and version of the plug-in assembly held; both null when there is none.
        /// </summary>
        public PluginInfo GetPluginInfo()
        {
            string path = Path.Combine(_pluginFolder, PLUGIN_FILE);
            if (!File.Exists(path))
            {
                return new PluginInfo();
            }
            AssemblyName name = AssemblyName.GetAssemblyName(path);
            return new PluginInfo { Name = name.Name, Version = name.Version.ToString() };
        }

        private string templatePath(string templateName)
        {
            if (templateName != Path.GetFileName(templateName))
            {
                return null;
            }
            foreach (string folder in new[] { _configurationFolder, _dataFolder, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates") })
            {
                if (folder != null && File.Exists(Path.Combine(folder, templateName)))
                {
                    return Path.Combine(folder, templateName);
                }
            }
            return null;
        }

        #endregion

        #region Compression

        /// <summary>
        /// Files travel as a zip of one entry, as FileCompression tells the client.
        /// </summary>
        private static byte[] zip(byte[] content, string name)
        {
            var stream = new MemoryStream();
            using (var archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                using (Stream entry = archive.CreateEntry(name).Open())
                {
                    entry.Write(content, 0, content.Length);
                }
            }
            return stream.ToArray();
        }

        /// <summary>
        /// The first entry of a zip; an empty array stays empty.
        /// </summary>
        private static byte[] unzip(byte[] zipped)
        {
            if (zipped == null || zipped.Length == 0)
            {
                return new byte[0];
            }
            using (var archive = new ZipArchive(new MemoryStream(zipped), ZipArchiveMode.Read))
            {
                using (Stream entry = archive.Entries.First().Open())
                {
                    var content = new MemoryStream();
                    entry.CopyTo(content);
                    return content.ToArray();
                }
            }
        }

        #endregion
    }
}
