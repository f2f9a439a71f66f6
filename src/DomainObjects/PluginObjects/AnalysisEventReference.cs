namespace DomainObjects.PluginObjects
{
    using System.Linq;
    using System.Xml;
    using System.Xml.Schema;
    using Base;
    using BaseInterfaces.Enums;
    using Common.Helpers;
    using Common.Interfaces.DomainObjects;

    /// <summary>
    /// The <see cref="AnalysisEventReference"/> domain object.
    /// </summary>
    public class AnalysisEventReference : DomainObjectBase, IAnalysisEvtReferenceType
    {
        #region Constant and Static Fields

        /// <summary>
        /// Shared by the short constructor and GetElementName, so the element name used on creation
        /// and on save stays the same.
        /// </summary>
        private const string ELEMENT_NAME = "analysisevt";

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AnalysisEventReference"/> class.
        /// </summary>
        /// <param name="doc">
        /// The XmlDocument for further object creation.
        /// </param>
        /// <param name="schema">
        /// The schema.
        /// </param>
        public AnalysisEventReference(IExtendedXmlDocument doc, XmlSchema schema) : this(ELEMENT_NAME, doc, schema)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AnalysisEventReference"/> class.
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
        public AnalysisEventReference(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        #endregion

        #region Fields

        /// <summary>
        /// Kept as a field because the property writes it to the XML attribute on each set.
        /// </summary>
        private int _refKey;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the item name.
        /// </summary>
        public string ItemName
        {
            get
            {
                // An empty string is always returned; this reference has no display name of its
                // own.
                return string.Empty;
            }
        }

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
                // The old attribute is dropped before the new one is set, so the element never
                // carries two paramRefKey values.
                RemoveAttribute("paramRefKey");
                _refKey = value;
                SetAttribute("paramRefKey", value.ToString());
            }
        }

        #endregion

        #region Event Properties

        public int Key { get; set; }

        public string EventName { get; set; }

        public string ElementName { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Pre serialize that actually serializes. If it returns false his baseclass will call super.Serialize
        /// after things that had to be done by a regarded class. For further details see
        /// comments in called methods.
        /// Note: the return value of the subclass instance and not the return
        /// value of the super class call is relevant!
        /// </summary>
        /// <param name="xmlDoc"/><param name="element"/>
        /// <returns>
        /// Return true if this is a leafe and no further serializing is needed and false otherwise.
        /// </returns>
        protected override bool PreSerialize(XmlDocument xmlDoc, XmlElement element)
        {
            // ElementName must be set, by parsing or by the caller, before saving; the child
            // element is named after it.
            XmlElement subElement = xmlDoc.CreateElement(ElementName);
            ExtendedXmlElement.SetParamRefKeyAttribute(subElement, RefKey);
            element.AppendChild(subElement);
            // False means the base class still writes the rest of this object after the reference
            // child.
            return false; // proceed with base.Serialize  after refs are serialized
        }

        /// <summary>
        /// Pre parse that actually forwards parsing. If it returns false his baseclass will call super.Parse
        /// after things that had to be done by a regarded class. For further details
        /// see comments in called methods.
        /// Note: the return value of the subclass instance and not the return
        /// value of the super class call is relevant!
        /// </summary>
        /// <param name="element"/>
        /// <returns>
        /// Return true if this is a leaf and no further parsing is needed and false otherwise.
        /// </returns>
        protected override bool PreParse(XmlElement element)
        {
            // assuming only one child
            XmlNode firstChild = null;
            // Every child that has attributes overwrites the last one found, so with several
            // children the last element wins; text and comment nodes have no attributes and are
            // skipped.
            foreach (var child in element.ChildNodes.Cast<XmlNode>())
            {
                if (child.Attributes != null)
                {
                    firstChild = child;
                }
            }

            // With no element child, ElementName and RefKey keep their earlier values.
            if (firstChild != null)
            {
                ElementName = firstChild.Name;

                // This goes through the RefKey setter, so the attribute on this object is
                // rewritten to the loaded key.
                RefKey = ExtendedXmlElement.GetParamRefKeyAttribute(firstChild as XmlElement);
            }

            // False lets the base class parse the remaining parameters.
            return false;
        }

        /// <summary>
        /// Gets the name of the XSD type.
        /// </summary>
        /// <returns>
        /// The name of the XSD type.
        /// </returns>
        protected override string GetXsdTypeName()
        {
            return "analysisEvtReferenceType";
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
