using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;

namespace DomainObjects.ToolResults
{
    /// <summary>
    /// Tool result filter domain class
    /// </summary>
    [DataContract]
    public class FilterToolResult : DomainObjectBase, IToolResultFilterType
    {
        private const string ELEMENT_NAME = "filtertoolresult";
        private bool _logicalResult;
        private int _calculated;

        /// <summary>
        /// Initializes a new instance of the <see cref="FilterToolResult" /> class.
        /// </summary>
        /// <param name="name">The Name.</param>
        /// <param name="doc">The extended XML document.</param>
        /// <param name="schema">The XML schema.</param>
        public FilterToolResult(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            // Any property change, including ones raised by the base class, marks the result as
            // changed; nothing here resets the flag.
            this.PropertyChanged += (s, p) => this.IsChanged = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FilterToolResult" /> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="schema">The schema.</param>
        public FilterToolResult(IExtendedXmlDocument name, XmlSchema schema)
            : this(ELEMENT_NAME, name, schema)
        {
        }

        /// <summary>
        /// Gets or sets the calculated value.
        /// </summary>
        [DataMember]
        public int Calculated
        {
            get
            {
                return _calculated;
            }

            set
            {
                // Equal values return early, so neither PropertyChanged nor IsChanged is
                // triggered.
                if (_calculated == value)
                {
                    return;
                }

                _calculated = value;
                RaisePropertyChanged("Calculated");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [logical result].
        /// </summary>
        /// <value>
        /// <c>true</c> if [logical result]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool LogicalResult
        {
            get
            {
                return _logicalResult;
            }

            set
            {
                // Equal values return early, so neither PropertyChanged nor IsChanged is
                // triggered.
                if (_logicalResult == value)
                {
                    return;
                }

                _logicalResult = value;
                RaisePropertyChanged("LogicalResult");
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is changed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is changed; otherwise, <c>false</c>.
        /// </value>
        public bool IsChanged { get; private set; }

        /// <summary>
        /// Gets or sets IPT key
        /// </summary>
        public uint IptKey { get; set; }

        /// <summary>
        /// Returns xsd type name
        /// </summary>
        /// <returns>xsd type name</returns>
        protected override string GetXsdTypeName()
        {
            return "toolResultFilterType";
        }

        /// <summary>
        /// Gets the name of the element.
        /// </summary>
        /// <returns>Element name</returns>
        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }

        /// <summary>
        /// function to dispose all objects from the params
        /// </summary>
        /// Disposes Structures we just self created
        public void Dispose()
        {
            foreach (var param in Values)
            {
                UnsubscribeFromChanges(param);

                // To remove cyclic and dotted references, we have to go in depth
                if (param is IDisposable)
                {
                    (param as IDisposable).Dispose();
                }

                if (param is IList)
                {
                    foreach (var item in (param as IList))
                    {
                        if (item is IDisposable)
                        {
                            (item as IDisposable).Dispose();
                        }
                    }
                }
            }

            RemoveAll();
        }

        /// <summary>
        /// Serializes logical result
        /// </summary>
        /// <param name="xmlDoc">Xml document</param>
        /// <param name="filterToolResultElement">Tool result filter element</param>
        private void SerializeLogicalResult(XmlDocument xmlDoc, XmlElement filterToolResultElement)
        {
            XmlElement logicalResultElement = xmlDoc.CreateElement("logicalresult");
            // Lowercased to "true" or "false", which xs:boolean requires; bool.ToString gives
            // "True" or "False".
            logicalResultElement.InnerText = LogicalResult.ToString().ToLower();
            filterToolResultElement.AppendChild(logicalResultElement);
        }

        /// <summary>
        /// Serializes calculated value
        /// </summary>
        /// <param name="xmlDoc">Xml document</param>
        /// <param name="filterToolResultElement">Tool result filter element</param>
        private void SerializeCalculated(XmlDocument xmlDoc, XmlElement filterToolResultElement)
        {
            XmlElement logicalResultElement = xmlDoc.CreateElement("calculated");
            // Written with the current culture; for an int this affects only how negative numbers
            // are written.
            logicalResultElement.InnerText = Calculated.ToString();
            filterToolResultElement.AppendChild(logicalResultElement);
        }

        /// <summary>
        /// Serializes FilterToolResult
        /// </summary>
        /// <param name="xmlDoc">Xml document</param>
        /// <param name="filterToolResultElement">Tool result filter element</param>
        public void Serialize(XmlDocument xmlDoc, XmlElement filterToolResultElement)
        {
            // The return value is ignored, so serialization goes ahead whatever the check returns.
            ValidateInputXml(filterToolResultElement);
            // Calculated is written before logicalresult; keep this order if the schema fixes a
            // sequence.
            SerializeCalculated(xmlDoc, filterToolResultElement);
            SerializeLogicalResult(xmlDoc, filterToolResultElement);
        }
    }
}
