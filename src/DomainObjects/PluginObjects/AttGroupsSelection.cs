using DomainObjects.Base;
using Common.Helpers;
using Common.Interfaces;
using Common.Interfaces.DomainObjects;
using System.Xml.Schema;

namespace DomainObjects.PluginObjects
{
    /// <summary>
    /// class to represent rule att groups selection in xml
    /// see dtd for further informations
    /// </summary>
    public class AttGroupsSelection : DomainObjectBase, IAttGroupsSelectionType
    {
        #region Constructor
        /// <summary>
        /// Default att groups selection constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="doc"></param>
        /// <param name="schema"></param>
        public AttGroupsSelection(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {

        }

        #endregion

        #region Properties



        /// <summary>
        /// see dtd for further informations
        /// </summary>
        public ISerializableObservableCollection<IChannelEvtType> ChannelEvents
        {
            get
            {
                // The getter casts to the concrete collection type, so a value stored under
                // "channelevt" of any other type throws InvalidCastException, and a missing key
                // fails at the dictionary lookup.
                return (SerializableObservableCollection<IChannelEvtType>)_params["channelevt"];
            }
            set
            {
                // The setter stores the value without a cast, so the getter only reads it back if
                // the value is a SerializableObservableCollection of IChannelEvtType.
                _params["channelevt"] = value;
                this.RaisePropertyChanged("ChannelEvents");
            }
        }
        /// <summary>
        /// see dtd for further informations
        /// </summary>
        public ISerializableObservableCollection<IInputLevelType> InputEvents
        {
            get
            {
                // As with ChannelEvents, the getter needs the "inputlevel" entry to be the
                // concrete collection type, or the cast throws.
                return (SerializableObservableCollection<IInputLevelType>)_params["inputlevel"];
            }
            set
            {
                _params["inputlevel"] = value;
                this.RaisePropertyChanged("InputEvents");
            }
        }



        #endregion

        #region Methods

        /// <summary>
        /// gets the xsd type name for the derived object
        /// </summary>
        /// <returns>xsd type name</returns>
        protected override string GetXsdTypeName()
        {
            // This name must match the complex type in the schema, or the object cannot be checked
            // against it.
            return "attGroupsSelectionType";
        }

        /// <summary>
        /// gets the element xml name for the hundler
        /// </summary>
        /// <returns>element name in xml document</returns>
        protected override string GetElementName()
        {
            // This is the element name the object is read from and written to in the document.
            return "attgroupsselection";
        }


        #endregion

    }
}
