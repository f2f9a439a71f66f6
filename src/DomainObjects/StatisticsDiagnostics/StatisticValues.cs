using Common.Interfaces.DomainObjects;
using System.Xml.Schema;
using Common.Helpers;
using DomainObjects.Base;
using System;
using System.Collections;

namespace DomainObjects.StatisticsDiagnostics
{
    /// <summary>
    /// Holds the absolute and percentage values, both the totals and the window values, read
    /// through AggregateStatisticEntry.
    /// </summary>
    public class StatisticValues : DomainObjectBase, IStatisticValuesType
    {
        #region Constructor

        /// <summary>
        /// Constructor of <see cref="DomainObjectBase" />
        /// </summary>
        /// <param name="name"> Name of the child element in the document </param>
        /// <param name="doc"> Document that contains the node </param>
        /// <param name="schema"> Schema that describes the node </param>
        public StatisticValues(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        #endregion // Constructor

        #region Properties

        /// <summary>
        /// Get a node as a literal value represenatation
        /// </summary>
        public ISerializableObservableCollection<IAbsoluteValueType> AbsoluteValues
        {
            get
            {
                return _params["absolutevalue"] as SerializableObservableCollection<IAbsoluteValueType>;
            }
        }

        /// <summary>
        /// Get a node as a literal value represenatation
        /// </summary>
        public ISerializableObservableCollection<IAbsoluteValueType> WindowAbsoluteValues
        {
            get
            {
                return _params["windowabsolutevalue"] as SerializableObservableCollection<IAbsoluteValueType>;
            }
        }

        /// <summary>
        /// Get a node as a literal value represenatation
        /// </summary>
        public ISerializableObservableCollection<IParam<double>> PercentageValues
        {
            get
            {
                return _params["percentagevalue"] as SerializableObservableCollection<IParam<double>>;
            }
        }

        /// <summary>
        /// Get a node as a literal value represenatation
        /// </summary>
        public ISerializableObservableCollection<IParam<double>> WindowPercentageValues
        {
            get
            {
                // The key is "windowpercentage" without "value", unlike the other keys; it must
                // match the registered child name.
                return _params["windowpercentage"] as SerializableObservableCollection<IParam<double>>;
            }
        }
        #endregion // Properties

        #region Methods

        #endregion // Methods

        #region Override region

        protected override string GetXsdTypeName()
        {
            return "statisticValuesType";
        }

        protected override string GetElementName()
        {
            // The element name differs from the XSD type name; both are needed to write and
            // validate this node.
            return "singlestatisticentry";
        }
        #endregion // Override region

        #region Events

        #endregion // Events

        #region IDisposable Members

        public void Dispose()
        {
            // Child lists are walked as well, because disposing a list does not dispose its
            // elements.
            foreach (object item in this.Values)
            {
                this.UnsubscribeFromChanges(item);

                if (item is IDisposable)
                {
                    (item as IDisposable).Dispose();
                }

                if (item is IList)
                {
                    foreach (object subItem in item as IList)
                    {
                        if (subItem is IDisposable)
                        {
                            (subItem as IDisposable).Dispose();
                        }
                    }
                }
            }

            this.RemoveAll();
        }

        #endregion
    }
}
