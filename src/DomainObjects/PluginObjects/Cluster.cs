namespace DomainObjects.PluginObjects
{
    using BaseInterfaces;
    using BaseInterfaces.Enums;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;
    using System.Xml.Schema;
    using Base;
    using Common.Helpers;
    using Common.Interfaces;
    using Common.Interfaces.DomainObjects;

    /// <summary>
    /// A cluster DO.
    /// </summary>
    public class Cluster : DomainObjectBase, IClusterType, IClusterBase
    {
        /// <summary>
        /// the min address of the slave array
        /// </summary>
        private const byte SLAVE_ADDRESS_MIN = 1;
        /// <summary>
        /// the max address of the slave array
        /// </summary>
        private const byte SLAVE_ADDRESS_MAX = SLAVE_ADDRESS_MIN + 30;
        /// <summary>
        /// the address of the master
        /// </summary>
        private const byte MASTER_ADDRESS = SLAVE_ADDRESS_MIN - 1;

        #region CONSTRUCTORS

        /// <summary>
        /// Initializes a new instance of the <see cref="Cluster"/> class.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="doc">
        /// The XmlDocument for further object creation.
        /// </param>
        /// <param name="schema">
        /// The schema.
        /// </param>
        public Cluster(string name, IExtendedXmlDocument doc, XmlSchema schema) : base(name, doc, schema)
        {
            // we have no serialized role
            ((DeviceClusterConfiguration as NetworkDevice)["networkrole"] as Param<int>)
                                                                                .ValueChanged += OnValueChanged;
        }
       
        /// <summary>
        /// Gets or sets the device cluster configuration.
        /// </summary>
        /// <value>
        /// The device cluster configuration.
        /// </value>
        public INetworkDeviceType DeviceClusterConfiguration
        {
            // The network device parameter that holds this cluster's own role and address.
            get { return _params["devicedescr"] as INetworkDeviceType; }
        }

        /// <summary>
        /// Gets or sets the cluster array.
        /// </summary>
        public IClusterArrayType ClusterArray
        {
            get
            {
                // The schema stores the array as a collection; this property treats it as holding
                // zero or one item.
                var res = (_params["clusterarray"] as SerializableObservableCollection<IClusterArrayType>);

                if (res.Any())
                {
                    return res.First();
                }

                return null;
            }

            set
            {
                var cia = (_params["clusterarray"] as SerializableObservableCollection<IClusterArrayType>);
                // Cleared before adding, so at most one array is ever held; setting null leaves it
                // empty.
                cia.Clear();

                if (value == null)
                {
                    return;
                }

                cia.Add(value);
            }
        }

        /// <summary>
        /// Gets or sets the device role.
        /// </summary>
        /// <value>
        /// The device role.
        /// </value>
        public EnumDeviceRole DeviceRole
        {
            get
            {
                // The role is stored as an int parameter on the device; values outside the enum
                // still cast without error.
                var param = (DeviceClusterConfiguration as NetworkDevice)["networkrole"] as Param<int>;
                return (EnumDeviceRole)param.Value;
            }

            private set
            {
                var param = (DeviceClusterConfiguration as NetworkDevice)["networkrole"] as Param<int>;
                param.Value = (int)value;
            }
        }

        /// <summary>
        /// Gets the cluster identifier.
        /// </summary>
        /// <value>
        /// The cluster identifier.
        /// </value>
        public IClusterIdentifier ClusterIdentifier
        {
            get { return DeviceClusterConfiguration; }
        }

        /// <summary>
        /// Gets the expected slaves.
        /// </summary>
        /// <value>
        /// The expected slaves.
        /// </value>
        public IList<IExpectedSlave> ExpectedSlaves
        {
            get
            {
                // Only a master has expected slaves; for any other role null is returned, not an
                // empty list.
                if (DeviceRole != EnumDeviceRole.Master)
                {
                    return null;
                }

                if (ClusterArray == null)
                {
                    return null;
                }

                // Returns a copy, so changing the returned list does not change the
                // configurations.
                return new List<IExpectedSlave>(ClusterArray.ClusterConfigurations);
            }
        }

        /// <summary>
        /// Called when [value changed].
        /// </summary>
        /// <param name="sender">the sender.</param>
        /// <param name="e">the args.</param>
        private void OnValueChanged(object sender, EventArgs e)
        {
            // Runs on every change of the role parameter, so the cluster array always follows the
            // current role.
            applyNetworkRoleRules(DeviceRole);
        }

        #endregion

        /// <summary>
        /// Applies the network role rules.
        /// </summary>
        /// <param name="role">The role.</param>
        /// <exception cref="System.NotImplementedException">missing case</exception>
        private void applyNetworkRoleRules(EnumDeviceRole role)
        {
            if (role == EnumDeviceRole.Standalone
                || role == EnumDeviceRole.Slave)
            {
                // Disabled or slave devices hold no cluster array, so any slave list is dropped.
                ClusterArray = null;
            }
            else if (role == EnumDeviceRole.Master)
            {
                // A fresh array each time, so switching to master drops any previous slave list;
                // the master entry is this device's own configuration.
                IClusterArrayType cat = new ClusterArray(OwnerDocument as IExtendedXmlDocument,
                                                                        _baseSchema) { ClusterMasterConfiguration = DeviceClusterConfiguration };

                ClusterArray = cat;
            }
            else
            {
                // Any other role value throws, and that happens inside the change event of the
                // role parameter.
                throw new NotImplementedException();
            }
        }

        #region METHODS
        /// <summary>
        /// Gets the name of the xsd type.
        /// </summary>
        /// <returns>The name of the XSD type</returns>
        protected override string GetXsdTypeName()
        {
            return "clusterType";
        }

        /// <summary>
        /// Gets the name of the XML element.
        /// </summary>
        /// <returns>The name of the XML element.</returns>
        protected override string GetElementName()
        {
            // Gives "cluster"; renaming the class changes the XML element name.
            return typeof(Cluster).Name.ToLower();
        }

        /// <summary>
        /// Adds the new cluster configuration.
        /// </summary>
        public bool AddNewClusterConfiguration()
        {
            int? index;

            // Throws if the role is not master, because ClusterArray is then null.
            if (!getClusterArrayNextFreeSlaveIndex(ClusterArray as ClusterArray, out index))
            {
                return false;
            }
            // A null index after success means all addresses from 1 to 31 are taken.
            if (index == null)
            {
                return false;
            }

            // create new network device instance
            NetworkDevice ndi = new NetworkDevice(OwnerDocument as IExtendedXmlDocument, _baseSchema);
            (ndi["networkrole"] as Param<int>).Value = (int)EnumDeviceRole.Slave;

            // add it
            ClusterArray.ClusterConfigurations.Add(ndi);

            /* set reading point net address */
            ndi.ClusterReadingPointNetAddress = index.ToString();

            /* raise the cluster event */
            InvokeAtomicChangeEvent(false, false);

            return true;
        }

        /// <summary>
        /// Removes the cluster configuration.
        /// </summary>
        /// <param name="expectedSlave">the expected slave</param>
        /// <returns>
        /// true if ok, else false
        /// </returns>
        public bool RemoveClusterConfiguration(IExpectedSlave expectedSlave)
        {
            if (expectedSlave == null)
            {
                return false;
            }

            if (ClusterArray == null)
            {
                return false;
            }

            if (!ClusterArray.ClusterConfigurations.Any())
            {
                return false;
            }

            foreach (IExpectedSlave ndi in ClusterArray.ClusterConfigurations)
            {
                // Slaves are matched by address string only, so "1" and "01" count as different.
                if (ndi.ClusterIdentifier.ClusterReadingPointNetAddress
                    == expectedSlave.ClusterIdentifier.ClusterReadingPointNetAddress)
                {
                    // Returning right after Remove keeps the foreach from running on the changed
                    // collection.
                    ClusterArray.ClusterConfigurations.Remove(ndi as INetworkDeviceType);
                    InvokeAtomicChangeEvent(false, false);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sets the type of the device.
        /// </summary>
        /// <param name="r">The r.</param>
        public void SetDeviceRole(EnumDeviceRole r)
        {
            // The role setter is private, so this is the only public way to change the role; it
            // triggers applyNetworkRoleRules.
            DeviceRole = r;
        }

        /// <summary>
        /// Gets the next free slave index.
        /// </summary>
        /// <param name="array">the array</param>
        /// <param name="freeIndex">the free index out</param>
        /// <returns>
        /// true if freeindex is set, else false
        /// </returns>
        /// <exception cref="System.NotImplementedException">
        /// missing case
        /// </exception>
        private bool getClusterArrayNextFreeSlaveIndex(ClusterArray array, out int? freeIndex)
        {
            freeIndex = null;

            if (array == null)
            {
                throw new NotImplementedException();
            }

            if (array.ClusterConfigurations == null)
            {
                throw new NotImplementedException();
            }

            // first slave
            if (!array.ClusterConfigurations.Any())
            {
                // An empty array gets address 1 without searching.
                freeIndex = SLAVE_ADDRESS_MIN;
                return true;
            }

            // search for a fresh one
            for (int i = SLAVE_ADDRESS_MIN; i <= SLAVE_ADDRESS_MAX; i++)
            {
                bool found = false;
                foreach (IClusterIdentifier ndi in array.ClusterConfigurations)
                {
                    int test = Int32.MinValue;
                    // One unparsable address stops the whole search with false, even if free
                    // addresses remain.
                    if (!Int32.TryParse(ndi.ClusterReadingPointNetAddress, out test))
                    {
                        return false;
                    }
                    if (test == i)
                    {
                        found = true;
                        break;
                    }
                }

                // Lowest free address wins. Example: with slaves at 1, 2 and 4 the result is 3.
                if (!found)
                {
                    freeIndex = i;
                    break;
                }
            }

            // Returns true with freeIndex still null when 1 to 31 are all used; the caller checks
            // for that.
            return true;
        }
        #endregion
    }
}
