using Common.Interfaces.DomainObjects;
using Common.Helpers;

namespace DomainObjects.PluginObjects.Events
{
    using System;
    using System.Xml.Schema;
    using System.Xml;
    using Common.Interfaces;
    using Common.Interfaces.Job.Base;
    using DomainObjects.Base;
    using BaseInterfaces;

    /// <summary>
    /// class to represent input level in xml
    /// see dtd for further informations
    /// </summary>
    public class InputLevelType : DomainObjectBase, IInputLevelType
    { 

        #region Constants

        const string ELEMENT_NAME = "inputlevel";

        #endregion

        #region Fields

        private int _refKey;

        #endregion

        #region Constructor
        /// <summary>
        /// Default input level constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="doc"></param>
        /// <param name="schema"></param>
        public InputLevelType(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            // A "matchcodeinputreference" element reuses this type but starts with level 1 instead
            // of the schema default; the "level" parameter must already exist after the base
            // constructor runs, or this line throws.
            if (name == "matchcodeinputreference")
                (_params["level"] as IParam<int>).Value = 1;
        }
        /// <summary>
        /// Builds a plain "inputlevel" element.
        /// </summary>
        public InputLevelType(IExtendedXmlDocument doc, XmlSchema schema)
            : this("inputlevel", doc, schema)
        {
        }

        #endregion

        #region Properties

        public int RefKey
        {
            get
            {
                return _refKey;
            }

            set
            {
                // The old attribute is removed before the new one is set, so the element never
                // carries two paramRefKey values; for example, setting 7 writes paramRefKey="7".
                RemoveAttribute("paramRefKey");
                _refKey = value;
                SetAttribute("paramRefKey", value.ToString());
            }
        }

        public IDomainObject ReferencedItem { get; set; }
        public int Key { get; set; }

        /// <summary>
        /// The name of this element for view description
        /// </summary>
        public string ItemName
        {
            // Always empty, so input levels show no name of their own in views.
            get { return String.Empty; }
        }


        /// <summary>
        /// Gets bound input event name 
        /// </summary>
        public String EventName { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Checks if bounded input/type is selected in group/maint
        /// </summary>
        public bool IsCompatible(BaseInterfaces.IDomainObjectBase item)
        {
            // Only input items can be bound to an input level.
            return item is IInputType;
        }


        public void SetReferencedItem(IDomainObject referencedItem)
        {
            ReferencedItem = referencedItem;
        }
        /// <summary>
        /// Validate that xml inputlevel element is correct
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        protected override bool ValidateInputXml(XmlElement element)
        {
            // Both element names are accepted because the same type also stands for
            // "matchcodeinputreference".
            return element != null && (element.LocalName == "matchcodeinputreference" || element.LocalName == GetElementName());
        }

        /// <summary>
        /// Get xsd type name
        /// </summary>
        /// <returns>xsd type name</returns>
        protected override string GetXsdTypeName()
        {
            return "inputLevelType";
        }

        /// <summary>
        /// Get element name
        /// </summary>
        /// <returns>element name in xml document</returns>
        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }

        #endregion
        

    }
}
