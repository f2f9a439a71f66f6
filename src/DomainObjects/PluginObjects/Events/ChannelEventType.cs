namespace DomainObjects.PluginObjects.Events
{
    using System.Xml;
    using System.Xml.Schema;
    using Base;
    using BaseInterfaces;
    using BaseInterfaces.Enums;
    using Common.Helpers;
    using Common.Interfaces;
    using Common.Interfaces.DomainObjects;
    using Common.Interfaces.Job.Base;

    /// <summary>
    /// The channelevt domain object.
    /// </summary>
    public class ChannelEventType : DomainObjectBase, IChannelEvtType
    {
        #region Constant and Static Fields

        /// <summary>
        /// Shared by the short constructor and GetElementName.
        /// </summary>
        private const string ELEMENT_NAME = "channelevt";

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelEventType"/> class.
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
        public ChannelEventType(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelEventType"/> class.
        /// </summary>
        /// <param name="doc">The XML document.</param>
        /// <param name="schema">The schema.</param>
        public ChannelEventType(IExtendedXmlDocument doc, XmlSchema schema)
            : this(ELEMENT_NAME, doc, schema)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the item name.
        /// </summary>
        public string ItemName
        {
            get
            {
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
                // The attribute is removed first so the XML never holds a stale key.
                RemoveAttribute("paramRefKey");
                _refKey = value;
                SetAttribute("paramRefKey", value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets a reference to the item this index refers to.
        /// </summary>
        public IDomainObject ReferencedItem { get; set; }


        public int Key { get; set; }

        public IParam<string> TriggerStrings
        {
            get
            {
                return _params["triggerstring"] as IParam<string>;
            }
            set
            {
                // Replaces the parameter object; holders of the old one do not see later changes.
                _params["triggerstring"] = value;
            }
        }

        public string EventName { get; set; }

        #endregion

        public bool IsCompatible(IDomainObjectBase item)
        {
            // Only channels and field buses can be referenced by this event.
            return item is IChannel || item is IFieldbus;
        }

        public void SetReferencedItem(IDomainObject referencedItem)
        {
            // Holds only the object reference; RefKey and the XML are not updated here.
            this.ReferencedItem = referencedItem;
        }
        #region implement DomainChildObjectBase

        /// <summary>
        /// Gets the name of the XSD type.
        /// </summary>
        /// <returns>
        /// The name of the XSD type
        /// </returns>
        protected override string GetXsdTypeName()
        {
            // Must match the schema type name for this element.
            return "channelEvtType";
        }

        /// <summary>
        /// Gets the name of the XML element.
        /// </summary>
        /// <returns>
        /// The name of the XML element.
        /// </returns>
        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }
        #endregion
    }
}
