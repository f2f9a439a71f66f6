/*
 * Exposes one aggregated statistics entry by forwarding its value collections to the child stored
 * under "mastersinglevalue", read as an IStatisticValuesType. Per-station slave values are read
 * from "slavesinglevalue" and returned sorted by station number. Each of the four value getters
 * returns null when no master child is stored. Dispose has no work to do.
 */
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;
using System;
using System.Linq;

namespace DomainObjects.StatisticsDiagnostics
{
    /// <summary>
    /// Represents the implementation of the xsd element <see cref="aggregateStatisticEntryType" />.
    /// </summary>
    public class AggregateStatisticEntry : DomainObjectBase, IAggregateStatisticEntryType
    {
        #region Private members

        #region Attribute validation

        #region LeafAcquisitionAtModuleEntry default values

        #endregion LeafAcquisitionAtModuleEntry default values
        #endregion

        #region Child node validation

        #region Child group sequence

        #endregion Child group sequence

        #region Child group choice

        #endregion 

        #endregion
        /// <summary>
        /// Name of the XML element that this object represents, returned by GetElementName.
        /// </summary>
        private const string ELEMENT_NAME = "aggregatestatisticentry";

        #endregion // Private members

        #region Constructor

        /// <summary>
        /// Constructor of <see cref="DomainObjectBase" />
        /// </summary>
        /// <param name="name"> Name of the child element in the document </param>
        /// <param name="doc"> Document that contains the node </param>
        /// <param name="schema"> Schema that describes the node </param>
        public AggregateStatisticEntry(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        #endregion // Constructor

        #region Properties

        #region Override region
        /// <summary>
        /// Name of the schema type that describes this element.
        /// </summary>
        protected override string GetXsdTypeName()
        {
            return "aggregateStatisticEntryType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }
        #endregion // Override region
        #region Getter/Setter Attribute

        #endregion

        #region Getter/Setter Child Elements

        /// <summary>
        /// Absolute values of the master entry, or null when the entry has no master child.
        /// </summary>
        public ISerializableObservableCollection<IAbsoluteValueType> AbsoluteValues
        {
            get
            {
                if (_params["mastersinglevalue"] != null)
                {
                    return (_params["mastersinglevalue"] as IStatisticValuesType).AbsoluteValues;
                }

                return null;
            }
        }

        /// <summary>
        /// Window absolute values of the master entry, or null without a master child.
        /// </summary>
        public ISerializableObservableCollection<IAbsoluteValueType> WindowAbsoluteValues
        {
            get
            {
                if (_params["mastersinglevalue"] != null)
                {
                    return (_params["mastersinglevalue"] as IStatisticValuesType).WindowAbsoluteValues;
                }

                return null;
            }
        }

        /// <summary>
        /// Percentage values of the master entry, each held as a double parameter, or null without
        /// a master child.
        /// </summary>
        public ISerializableObservableCollection<IParam<double>> PercentageValues
        {
            get
            {
                if (_params["mastersinglevalue"] != null)
                {
                    return (_params["mastersinglevalue"] as IStatisticValuesType).PercentageValues;
                }

                return null;
            }
        }

        /// <summary>
        /// Window percentage values of the master entry, or null without a master child.
        /// </summary>
        public ISerializableObservableCollection<IParam<double>> WindowPercentageValues
        {
            get
            {
                if (_params["mastersinglevalue"] != null)
                {
                    return (_params["mastersinglevalue"] as IStatisticValuesType).WindowPercentageValues;
                }

                return null;
            }
        }

        public System.Collections.Generic.IEnumerable<ISlaveStatisticValuesType> OrderedSlaveValues
        {
            get
            {
                // OrderBy is deferred and stable: the sort runs on each enumeration, and equal
                // station numbers keep their stored order. Example: stations 3, 1, 2 are returned
                // as 1, 2, 3.
                return (_params["slavesinglevalue"] as System.Collections.ObjectModel.ObservableCollection<ISlaveStatisticValuesType>).OrderBy(s => s.StationNumber);
            }
        }

        #endregion

        #endregion // Properties

        #region Methods

        #endregion // Methods

        #region Events

        #endregion // Events

        #region IDisposable Members
        /// <summary>
        /// Releases nothing and leaves the stored children in place.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion
    }
}
