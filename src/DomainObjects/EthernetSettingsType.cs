/*
 * Exposes a device's network settings as typed properties. Each property reads and writes a
 * parameter object held in the inherited _params table under a fixed key. Setting DhcpFlag to
 * false also resets the address, mask, gateway and both DNS entries to their schema defaults,
 * going through the same property setters. The two overrides give the XSD type name and the
 * element name for this node.
 */
using DomainObjects.Base;
using System.Xml.Schema;
using Common.Interfaces.DomainObjects;
using Common.Helpers;

namespace DomainObjects
{
    /// <summary>
    /// Each property assumes its key is present in _params and holds a Param of the matching type;
    /// otherwise the as-cast yields null and the access throws NullReferenceException.
    /// </summary>
    public class EthernetSettingsType : DomainObjectBase, IEthernetSettingsType
    {
        public EthernetSettingsType(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        #region IEthernetSettingsType Members

        public string IpAddress
        {
            get
            {
                return (_params["ipAddress"] as Param<string>).Value;
            }
            set
            {
                (_params["ipAddress"] as Param<string>).Value = value;
            }
        }

        public string SubnetMaskAddress
        {
            get
            {
                return (_params["subnetMaskAddress"] as Param<string>).Value;
            }
            set
            {
                (_params["subnetMaskAddress"] as Param<string>).Value = value;
            }
        }

        public bool DhcpFlag
        {
            get
            {
                return (_params["dhcpFlag"] as Param<bool>).Value;
            }
            set
            {
                (_params["dhcpFlag"] as Param<bool>).Value = value;
                // The flag itself is stored first, and only the false case triggers the resets.
                // Each reset goes through the Param<string> Value setter, so its length bounds and
                // unchanged-text check apply, and change events fire only for entries whose text
                // actually differs.
                if (!value)
                {
                    // For a string parameter DefaultValue is the base default text, returned
                    // without parsing.
                    IpAddress =
                        (_params["ipAddress"] as Param<string>).DefaultValue;
                    SubnetMaskAddress =
                        (_params["subnetMaskAddress"] as Param<string>).DefaultValue;
                    GatewayAddress =
                        (_params["gatewayAddress"] as Param<string>).DefaultValue;
                    Dns1Address =
                        (_params["dns1Address"] as Param<string>).DefaultValue;
                    Dns2Address =
                        (_params["dns2Address"] as Param<string>).DefaultValue;
                }
            }
        }

        public string GatewayAddress
        {
            get
            {
                return (_params["gatewayAddress"] as Param<string>).Value;
            }
            set
            {
                (_params["gatewayAddress"] as Param<string>).Value = value;
            }
        }

        public string Dns1Address
        {
            get
            {
                return (_params["dns1Address"] as Param<string>).Value;
            }
            set
            {
                (_params["dns1Address"] as Param<string>).Value = value;
            }
        }

        public string Dns2Address
        {
            get
            {
                return (_params["dns2Address"] as Param<string>).Value;
            }
            set
            {
                (_params["dns2Address"] as Param<string>).Value = value;
            }
        }

        /// <summary>
        /// The three port properties store plain ints; the Value setter of Param&lt;int&gt; skips
        /// the length check, which applies only to strings, so any int is stored here without a
        /// range check.
        /// </summary>
        public int ServiceDaemonPort
        {
            get
            {
                return (_params["serviceDaemonPort"] as Param<int>).Value;
            }
            set
            {
                (_params["serviceDaemonPort"] as Param<int>).Value =
                    value;
            }
        }

        public int ServiceCfgPort
        {
            get
            {
                return (_params["serviceCfgPort"] as Param<int>).Value;
            }
            set
            {
                (_params["serviceCfgPort"] as Param<int>).Value =
                    value;
            }
        }

        public int ServiceMonitorPort
        {
            get
            {
                return (_params["serviceMonitorPort"] as Param<int>).Value;
            }
            set
            {
                (_params["serviceMonitorPort"] as Param<int>).Value =
                    value;
            }
        }

        public int KeepAliveTimeout
        {
            get
            {
                // The key here is thriftkeepalivetimeout, not one derived from the property name,
                // so renaming either side breaks the link.
                return (_params["thriftkeepalivetimeout"] as Param<int>).Value;
            }
            set
            {
                (_params["thriftkeepalivetimeout"] as Param<int>).Value = value;
            }
        } 

        #endregion

        #region InternalMembers

        /// <summary>
        /// Supplies the XSD complex type name, while GetElementName supplies the XML element name;
        /// the two differ by the Type suffix.
        /// </summary>
        protected override string GetXsdTypeName()
        {
            return "ethernetSettingsType";
        }

        protected override string GetElementName()
        {
            return "ethernetSettings";
        }

        #endregion
    }
}
