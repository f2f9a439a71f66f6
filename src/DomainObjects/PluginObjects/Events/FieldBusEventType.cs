using BaseInterfaces;

namespace DomainObjects.PluginObjects.Events
{
    using System.Xml;
    using System.Xml.Schema;
    using BaseInterfaces.Enums;
    using Common.Helpers;
    using Common.Interfaces.DomainObjects;
    using Common.Interfaces.Job.Base;
    using DomainObjects.Base;
    /// <summary>
    /// The FieldBusEvt Reference DO.
    /// </summary>
    public class FieldBusEventType : DomainObjectBase, IEvent, IReferencable, IParamId
    {
        #region CONSTRUCTORS

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldBusEventType"/> class.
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
        public FieldBusEventType(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        #endregion

        #region PROPERTIES
        /// <summary>
        /// Gets the item name.
        /// </summary>
        public string ItemName
        {
            get
            {
                // Always empty; this event has no display name.
                return string.Empty;
            }
        }

        private int _refKey;
        /// <summary>
        /// Gets or sets the paramRefKey.
        /// </summary>
        public int RefKey
        {
            get
            {
                return _refKey;
            }

            set
            {
                // Removed first so the element holds one paramRefKey attribute only.
                RemoveAttribute("paramRefKey");
                _refKey = value;
                SetAttribute("paramRefKey", value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets a reference to the item this index refers to.
        /// </summary>
        public IDomainObject ReferencedItem { get; set; }

        public bool IsCompatible(IDomainObjectBase item)
        {
            // Always throws; callers must not use it to check compatibility for this event.
            throw new System.NotImplementedException();
        }

        public int Key { get; set; }

        public string EventName
        {
            get
            {
                // Always the class name; values given to the setter are ignored.
                return typeof(FieldBusEventType).Name;
            }
            set
            {
                
            }
        }

        public void SetReferencedItem(IDomainObject referencedItem)
        {
            this.ReferencedItem = referencedItem;
        }
        #endregion

        #region methods
        /// <summary>
        /// Gets the name of the xsd type.
        /// </summary>
        /// <returns>The name of the xsd type</returns>
        protected override string GetXsdTypeName()
        {
            // Must match the schema type name.
            return "fieldbusEvtType";
        }

        /// <summary>
        /// Gets the name of the element.
        /// </summary>
        /// <returns>The name of the element.</returns>
        protected override string GetElementName()
        {
            // Element name in saved XML; changing it breaks loading.
            return "fieldbusevt";
        }
        #endregion
    }
}
