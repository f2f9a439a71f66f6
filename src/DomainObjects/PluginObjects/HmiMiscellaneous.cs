using System;
using BaseInterfaces;
using Common.Interfaces.DomainObjects;
using Common.Helpers;
using System.Xml.Schema;
using System.Xml.Serialization;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects
{
    /// <summary>
    /// Holds the XML element for miscellaneous display options. Its element name and XSD type name
    /// are fixed, and the base class builds the element from them.
    /// </summary>
    public class HmiMiscellaneous : DomainObjectBase, IHmiMiscellaneousType
    {
        #region Constructors

        /// <summary>
        /// Creates a hmimiscellaneous continer object with the given type.
        /// </summary>
        /// <param name="name">type for the xml</param>
        /// <param name="schema">Object schemel</param>
        public HmiMiscellaneous(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        /// <summary>
        /// Creates a hmimiscellaneous object.
        /// </summary>
        /// <param name="schema">Object schemel</param>
        public HmiMiscellaneous(IExtendedXmlDocument doc, XmlSchema schema)
            : base(ELEMENT_NAME, doc, schema)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// The returned name must match the type name in the schema, or the base class cannot bind
        /// the element to its schema type.
        /// </summary>
        protected override string GetXsdTypeName()
        {
            return "hmiMiscellaneousType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }

        #endregion

        #region Data

        private const string ELEMENT_NAME = "hmimiscellaneous";

        #endregion
    }

    /// <summary>
    /// XML holder for auto-learn display settings, with element "hmiautolearn" and schema type
    /// "hmiAutolearnType".
    /// </summary>
    public class HmiAutolearn : DomainObjectBase, IHmiAutolearnType
    {
        #region Constructors

        /// <summary>
        /// Creates a hmiAutolearn continer object with the given type.
        /// </summary>
        /// <param name="name">type for the xml</param>
        /// <param name="schema">Object schemel</param>
        public HmiAutolearn(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        /// <summary>
        /// Creates a hmiAutolearn object.
        /// </summary>
        /// <param name="schema">Object schemel</param>
        public HmiAutolearn(IExtendedXmlDocument doc, XmlSchema schema)
            : base(ELEMENT_NAME, doc, schema)
        {
        }

        #endregion

        #region Methods

        protected override string GetXsdTypeName()
        {
            return "hmiAutolearnType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }

        #endregion

        #region Data

        private const string ELEMENT_NAME = "hmiautolearn";

        #endregion
    }

    /// <summary>
    /// XML holder for aiming display settings, with element "hmiaim" and schema type "hmiAimType".
    /// </summary>
    public class HmiAim : DomainObjectBase, IHmiAimType
    {
        #region Constructors

        /// <summary>
        /// Creates a hmiAim continer object with the given type.
        /// </summary>
        /// <param name="name">type for the xml</param>
        /// <param name="schema">Object schemel</param>
        public HmiAim(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        /// <summary>
        /// Creates a hmiAim object.
        /// </summary>
        /// <param name="schema">Object schemel</param>
        public HmiAim(IExtendedXmlDocument doc, XmlSchema schema)
            : base(ELEMENT_NAME, doc, schema)
        {
        }

        #endregion

        #region Methods

        protected override string GetXsdTypeName()
        {
            return "hmiAimType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }

        #endregion

        #region Data

        private const string ELEMENT_NAME = "hmiaim";

        #endregion
    }

    /// <summary>
    /// XML holder for test-mode display settings, with element "hmitestmode" and schema type
    /// "hmiTestModeType".
    /// </summary>
    public class HmiTestMode : DomainObjectBase, IHmiTestModeType
    {
        #region Constructors

        /// <summary>
        /// Creates a hmiTestMode continer object with the given type.
        /// </summary>
        /// <param name="name">type for the xml</param>
        /// <param name="schema">Object schemel</param>
        public HmiTestMode(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        /// <summary>
        /// Creates a hmiTestMode object.
        /// </summary>
        /// <param name="schema">Object schemel</param>
        public HmiTestMode(IExtendedXmlDocument doc, XmlSchema schema)
            : base(ELEMENT_NAME, doc, schema)
        {
        }

        #endregion

        #region Methods

        protected override string GetXsdTypeName()
        {
            return "hmiTestModeType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }

        #endregion

        #region Data

        private const string ELEMENT_NAME = "hmitestmode";

        #endregion
    }

    /// <summary>
    /// XML holder for display configuration, with element "hmiconfig" and schema type
    /// "hmiConfigType".
    /// </summary>
    public class HmiConfig : DomainObjectBase, IHmiConfigType
    {
        #region Constructors

        /// <summary>
        /// Creates a hmiConfig continer object with the given type.
        /// </summary>
        /// <param name="name">type for the xml</param>
        /// <param name="schema">Object schemel</param>
        public HmiConfig(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        /// <summary>
        /// Creates a hmiConfig object.
        /// </summary>
        /// <param name="schema">Object schemel</param>
        public HmiConfig(IExtendedXmlDocument doc, XmlSchema schema)
            : base(ELEMENT_NAME, doc, schema)
        {
        }

        #endregion

        #region Methods

        protected override string GetXsdTypeName()
        {
            return "hmiConfigType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }

        #endregion

        #region Data

        private const string ELEMENT_NAME = "hmiconfig";

        #endregion
    }


}
