namespace DomainObjects.PluginObjects
{
    using System.Xml.Schema;
    using Base;
    using Common.Helpers;
    using Common.Interfaces.DomainObjects;
    using Common.Interfaces.Job;

    /// <summary>
    /// The Job Diagnostic message field type.
    /// </summary>
    public class DiagnosticMessageField : DomainObjectBase, IDiagnosticMessageFieldType
    {
        /// <summary>
        /// The element name
        /// </summary>
        private new const string ELEMENT_NAME = "messagefield";

        /// <summary>
        /// Number, tool number and selection are held in fields only and are not part of the
        /// serialized parameters.
        /// </summary>
        private int _toolNumber;
        private int _number;
        private bool _isSelected;

        /// <summary>
        /// Initializes a new instance of the <see cref="DiagnosticMessageField"/> class.
        /// </summary>
        /// <param name="name">The name of the Domain Object.</param>
        /// <param name="doc">The owner document DOM-object where the parameter is.</param>
        /// <param name="schema">The XML schema of the xml document with which the parameter is.</param>
        public DiagnosticMessageField(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            (_params["fillingmode"] as Param<int>).ValueChanged += MessageFieldValueChanged;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiagnosticMessageField"/> class.
        /// </summary>
        /// <param name="doc">The owner document DOM-object where the object is.</param>
        /// <param name="schema">The XML schema of the xml document with which the object is.</param>
        public DiagnosticMessageField(IExtendedXmlDocument doc, XmlSchema schema)
            : this(ELEMENT_NAME, doc, schema)
        {
            (_params["fillingmode"] as Param<int>).ValueChanged += MessageFieldValueChanged;
        }

        /// <summary>
        /// Gets or sets the type of the field.
        /// </summary>
        /// <value>The type of the field.</value>
        public IMessageFieldElementType FieldType
        {
            get
            {
                // The stored parameter must be a diagnostic field element, or this cast throws.
                return (IDiagnosticMessageFieldElementType)_params["fieldtype"];
            }

            set
            {
                // The subscription is moved to the new object so changes from the replaced element
                // are no longer observed.
                RemoveSubscription(_params["fieldtype"]);
                _params["fieldtype"] = value;
                AddSubscription(_params["fieldtype"]);
                RaisePropertyChanged("FieldType");
            }
        }

        /// <summary>
        /// Gets or sets the filling mode.
        /// </summary>
        /// <value>The filling mode.</value>
        public int FillingMode
        {
            get
            {
                return (_params["fillingmode"] as Param<int>).Value;
            }

            set
            {
                (_params["fillingmode"] as Param<int>).Value = value;
                RaisePropertyChanged("FillingMode");
            }
        }

        /// <summary>
        /// Gets or sets the field justification.
        /// </summary>
        /// <value>The field justification.</value>
        public int FieldJustification
        {
            get
            {
                return (_params["fieldJustification"] as Param<int>).Value;
            }

            set
            {
                (_params["fieldJustification"] as Param<int>).Value = value;
                RaisePropertyChanged("FieldJustification");
            }
        }

        /// <summary>
        /// Gets or sets the number.
        /// </summary>
        /// <value>The number.</value>
        public int Number
        {
            get
            {
                return _number;
            }

            set
            {
                _number = value;
                RaisePropertyChanged("Number");
            }
        }

        /// <summary>
        /// Gets or sets the tool number.
        /// </summary>
        /// <value>The tool number.</value>
        public int ToolNumber
        {
            get
            {
                return _toolNumber;
            }

            set
            {
                _toolNumber = value;
                RaisePropertyChanged("ToolNumber");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value><c>true</c> if this instance is selected; otherwise, <c>false</c>.</value>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }

            set
            {
                _isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is expanded.
        /// </summary>
        /// <value><c>true</c> if this instance is expand; otherwise, <c>false</c>.</value>
        public bool IsExpanded { get; set; }
        
        /// <summary>
        /// Runs on every filling mode change; only the auto-fill-first-time mode with a field item
        /// that supports it triggers the cutting pattern check.
        /// </summary>
        private void MessageFieldValueChanged(object sender, System.EventArgs e)
        {
            if ((_params["fillingmode"] as Param<int>).Value == (int)FieldFillingMode.AutoFillFirstTime
                && FieldType.Item is IFieldTypeItem)
            {
                (FieldType.Item as IFieldTypeItem).CheckCuttingPattern();
            }
        }

        /// <summary>
        /// Gets the name of the XSD type.
        /// </summary>
        /// <returns>The XSD type name.</returns>
        protected override string GetXsdTypeName()
        {
            // Must match the schema type defining "fillingmode", "fieldJustification" and
            // "fieldtype", which the constructors and properties look up.
            return "diagnosticMessageFieldType";
        }

        /// <summary>
        /// Gets the name of the element.
        /// </summary>
        /// <returns>The element name.</returns>
        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }
    }
}
