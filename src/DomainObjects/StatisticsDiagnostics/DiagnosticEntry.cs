/*
 * Gives read-only access to a diagnostic element's children: a diagnostic info node, a collection
 * of per-slave diagnostic info, and an integer alarm code. Each is looked up in _params by its
 * element name. Dispose tears the object down by detaching change subscriptions from every stored
 * value, disposing the values and any list items that are disposable, and then removing all
 * entries.
 */
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;
using System;
using System.Collections;

namespace DomainObjects.StatisticsDiagnostics
{
    /// <summary>
    /// Represents the implementation of the xsd element <see cref="diagnosticEntryType" />.
    /// </summary>
    public class DiagnosticEntry : DomainObjectBase, IDiagnosticEntryType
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
        private const string ELEMENT_NAME = "diagnosticentry";

        #endregion // Private members

        #region Constructor

        /// <summary>
        /// Constructor of <see cref="DomainObjectBase" />
        /// </summary>
        /// <param name="name"> Name of the child element in the document </param>
        /// <param name="doc"> Document that contains the node </param>
        /// <param name="schema"> Schema that describes the node </param>
        public DiagnosticEntry(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        #endregion // Constructor

        #region Properties

        #region Getter/Setter Attribute

        #endregion

        #region Getter/Setter Child Elements

        public IDiagnosticInfoType DiagnosticInfo
        {
            get
            {
                // The as cast yields null when the child is absent or has another type.
                return _params["diagnosticinfo"] as IDiagnosticInfoType;
            }
        }

        public ISerializableObservableCollection<ISlaveDiagnosticInfoType> SlaveDiagnosticInfo
        {
            get
            {
                // Null when nothing of the expected collection type is stored under this key.
                return _params["slavediagnostcinfo"] as SerializableObservableCollection<ISlaveDiagnosticInfoType>;
            }
        }

        public int AlarmCode
        {
            // The stored value is dereferenced directly, so an alarm code parameter must be
            // present.
            get { return (_params["alarmcode"] as IParam<int>).Value; }
        }
        #endregion

        #endregion // Properties

        #region Override region

        protected override string GetXsdTypeName()
        {
            return "diagnosticEntryType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }

        #endregion // Override region

        #region Methods

        #endregion // Methods

        #region Events

        #endregion // Events

        #region IDisposable Members

        public void Dispose()
        {
            // Each stored value is unsubscribed and, where possible, disposed before the entries
            // are removed.
            foreach (object item in this.Values)
            {
                this.UnsubscribeFromChanges(item);

                if (item is IDisposable)
                {
                    (item as IDisposable).Dispose();
                }

                // A list value that is itself disposable is disposed first, and its items are then
                // disposed one by one.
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

            // Runs only after the loop, so the collection being enumerated is not changed during
            // iteration.
            this.RemoveAll();
        }

        #endregion
    }
}
