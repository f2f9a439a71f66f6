// Part of the device stand-in (see Program.cs): the cluster. The expected slaves are the ones the
// program sets in the environment it sends (cluster/clusterarray/slavedevice: net address and
// expected serial number), kept in the data folder; the slaves present on the device's network are
// the Slave=<net address>;<serial number>;<model name> lines of ConfigFile.cfg, each a device of
// its own (its data in the Slaves\<net address> folder of the master's data folder) that the
// master's slave calls (...Slave(..., netAddress)) act on as the same calls without Slave act on
// the master; at a net address where no slave is they answer the call's failure value.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using NetworkServer.Thrift;

namespace DeviceStandIn
{
    public partial class DeviceHandler
    {
        private const int LAST_NET_ADDRESS = 31;
        private const int NET_ADDRESSES_PER_PROGRESS = 8;
        private const string SLAVE_ROLE = "2";
        private const string SLAVES_FOLDER = "Slaves";

        /// <summary>
        /// The slaves of the Slave= lines of ConfigFile.cfg.
        /// </summary>
        private readonly List<DeviceHandler> _networkSlaves = new List<DeviceHandler>();

        /// <summary>
        /// A network slave's net address; null for the device itself.
        /// </summary>
        private readonly string _netAddress;

        /// <summary>
        /// The last net address the running autoset has scanned; null when none runs.
        /// </summary>
        private int? _autosetScanned;

        #region Cluster table

        /// <summary>
        /// A master reports its expected slaves (detected when one is at that net address on its
        /// network) and the slaves found on its network that it does not expect.
        /// </summary>
        public ClusterTable GetClusterTable()
        {
            lock (this)
            {
                var devices = new List<ClusterSlaveDevice>();
                XmlElement array = clusterArray(environment());
                if (array != null)
                {
                    List<string> expected = new List<string>();
                    foreach (XmlElement slave in slaveDevices(array))
                    {
                        string address = parameter(slave, "slavenetaddress");
                        DeviceHandler found = networkSlave(address);
                        expected.Add(address);
                        devices.Add(found != null ? clusterSlave(found, true)
                            : new ClusterSlaveDevice { Netaddress = address, SerialNumber = parameter(slave, "lowleveladdress"), Expected = true, Detected = false });
                    }
                    devices.AddRange(_networkSlaves.Where(found => !expected.Contains(found._netAddress)).Select(found => clusterSlave(found, false)));
                }
                return new ClusterTable
                {
                    Master = new ClusterMasterDevice
                    {
                        FamilyName = Family,
                        ModelName = configuration("ModelName", ""),
                        SerialNumber = configuration("SerialNumber", ""),
                        ClusterMode = ClusterMode.Active
                    },
                    ClusterDevices = devices
                };
            }
        }

        private static ClusterSlaveDevice clusterSlave(DeviceHandler found, bool expected)
        {
            return new ClusterSlaveDevice
            {
                Netaddress = found._netAddress,
                SerialNumber = found.configuration("SerialNumber", ""),
                FamilyName = found.Family,
                ModelName = found.configuration("ModelName", ""),
                Expected = expected,
                Detected = true
            };
        }

        private DeviceHandler networkSlave(string address)
        {
            return _networkSlaves.FirstOrDefault(found => found._netAddress == address);
        }

        #endregion

        #region Network autoset

        /// <summary>
        /// Only a master (its kept environment holds a cluster array) runs an autoset, one at a
        /// time.
        /// </summary>
        public bool StartNetAutoset()
        {
            lock (this)
            {
                if (_autosetScanned != null || clusterArray(environment()) == null)
                {
                    return false;
                }
                _autosetScanned = 0;
                return true;
            }
        }

        /// <summary>
        /// Each request scans the next net addresses; once all are scanned (100) every slave found
        /// on the network that is not expected yet becomes an expected slave of the kept
        /// environment, at its net address with its serial number.
        /// </summary>
        public short NetAutosetProgress()
        {
            lock (this)
            {
                if (_autosetScanned == null)
                {
                    return 0;
                }
                _autosetScanned = System.Math.Min(LAST_NET_ADDRESS, _autosetScanned.Value + NET_ADDRESSES_PER_PROGRESS);
                if (_autosetScanned < LAST_NET_ADDRESS)
                {
                    return (short)(_autosetScanned * 100 / LAST_NET_ADDRESS);
                }
                _autosetScanned = null;

                XmlDocument kept = environment();
                XmlElement array = clusterArray(kept);
                List<string> expected = slaveDevices(array).Select(slave => parameter(slave, "slavenetaddress")).ToList();
                foreach (DeviceHandler found in _networkSlaves.Where(found => !expected.Contains(found._netAddress)))
                {
                    XmlElement slave = kept.CreateElement("slavedevice", array.NamespaceURI);
                    slave.AppendChild(parameterElement(kept, array.NamespaceURI, "networkrole", SLAVE_ROLE));
                    slave.AppendChild(parameterElement(kept, array.NamespaceURI, "slavenetaddress", found._netAddress));
                    slave.AppendChild(parameterElement(kept, array.NamespaceURI, "lowleveladdress", found.configuration("SerialNumber", "")));
                    array.AppendChild(slave);
                }
                File.WriteAllBytes(Path.Combine(_dataFolder, ENVIRONMENT_FILE), save(kept));
                return 100;
            }
        }

        public bool AbortNetAutoset()
        {
            lock (this)
            {
                bool running = _autosetScanned != null;
                _autosetScanned = null;
                return running;
            }
        }

        #endregion

        #region Kept environment

        /// <summary>
        /// The environment held; a network slave's describes it as a slave at its net address.
        /// </summary>
        private XmlDocument environment()
        {
            string path = heldFile(ENVIRONMENT_FILE);
            XmlDocument held = path == null ? null : load(File.ReadAllBytes(path));
            XmlNode role = held?.SelectSingleNode("/Environment/cluster/devicedescr/networkrole/value");
            XmlNode address = held?.SelectSingleNode("/Environment/cluster/devicedescr/slavenetaddress/value");
            if (_netAddress != null && role != null && address != null)
            {
                role.InnerText = SLAVE_ROLE;
                address.InnerText = _netAddress;
            }
            return held;
        }

        private static XmlElement clusterArray(XmlDocument environment)
        {
            return environment == null ? null : environment.SelectSingleNode("/*/*[local-name()='cluster']/*[local-name()='clusterarray']") as XmlElement;
        }

        private static IEnumerable<XmlElement> slaveDevices(XmlElement array)
        {
            return array.ChildNodes.OfType<XmlElement>().Where(element => element.LocalName == "slavedevice");
        }

        /// <summary>
        /// The text of a parameter's value element (&lt;name&gt;&lt;value&gt;...&lt;/value&gt;&lt;/name&gt;).
        /// </summary>
        private static string parameter(XmlElement owner, string name)
        {
            XmlNode value = owner.SelectSingleNode("*[local-name()='" + name + "']/*[local-name()='value']");
            return value == null ? "" : value.InnerText.Trim();
        }

        private static XmlElement parameterElement(XmlDocument document, string namespaceUri, string name, string value)
        {
            XmlElement element = document.CreateElement(name, namespaceUri);
            element.AppendChild(document.CreateElement("value", namespaceUri)).InnerText = value;
            return element;
        }

        #endregion
    }
}
