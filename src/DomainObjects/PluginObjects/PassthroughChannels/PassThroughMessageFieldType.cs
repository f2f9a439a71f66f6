/*
 * Models one message field. The field-kind element is kept in _params under fieldtype, and filling
 * mode and justification are read from Param<int> entries there. Number, tool number, selection
 * and expansion are plain fields. Every setter except IsExpanded raises a property-changed
 * notification. Both constructors hook the fillingmode value-changed event, so switching to the
 * cutting-pattern mode runs a check on the field's item.
 */
#region Usings



using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;

#endregion

namespace DomainObjects.PluginObjects.PassthroughChannels
{
    public class PassThroughMessageFieldType : DomainObjectBase , IPassThroughMessageFieldType
    {
        #region Private fields

        private const string ELEMENT_NAME = "messagefield";
        /// <summary>
        /// This filling-mode value triggers the cutting-pattern check in MessageFieldValueChanged.
        /// </summary>
        private const int CUTTING_PATTERN_FILLING_MODE = 0;
        #endregion

        #region ctor

        /// <summary>
        /// If fillingmode is not a Param&lt;int&gt; entry in _params, the as cast yields null and
        /// the subscription throws.
        /// </summary>
        public PassThroughMessageFieldType(string name,IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            (_params["fillingmode"] as Param<int>).ValueChanged += MessageFieldValueChanged;
        }

        public PassThroughMessageFieldType(IExtendedXmlDocument doc, XmlSchema schema): this(ELEMENT_NAME,doc,schema)
        {
            (_params["fillingmode"] as Param<int>).ValueChanged += MessageFieldValueChanged;
        }
        #endregion

        #region Properties

        public IMessageFieldElementType FieldType
        {
            // The explicit cast throws InvalidCastException if the stored entry is not an
            // IPassThroughMessageFieldElementType.
            get { return (IPassThroughMessageFieldElementType)_params["fieldtype"]; }
            set
            {
                // Moves the subscription from the old entry to the new one before announcing the
                // change.
                RemoveSubscription(_params["fieldtype"]);
                _params["fieldtype"] = value;
                AddSubscription(_params["fieldtype"]);
                RaisePropertyChanged("FieldType");
            }
        }

        public int FillingMode
        {
            get { return (_params["fillingmode"] as Param<int>).Value; }
            set
            {
                (_params["fillingmode"] as Param<int>).Value = value;
                RaisePropertyChanged("FillingMode");
            }
                
        }
        public int FieldJustification
        {
            // Reads the fieldJustification entry, whose key is spelled in mixed case unlike the
            // other keys. A missing or non-Param<int> entry throws.
            get { return (_params["fieldJustification"] as Param<int>).Value; }
            set
            {
                (_params["fieldJustification"] as Param<int>).Value = value;
                RaisePropertyChanged("FieldJustification");
            }

        }
        /// <summary>
        /// Number, ToolNumber and IsSelected live in plain fields rather than _params.
        /// </summary>
        private int _number;

        public int Number
        {
            get { return _number; }
            set
            {
                _number = value;
                RaisePropertyChanged("Number");
            }
        }

        private int _toolNumber;
        public int ToolNumber
        {
            get { return _toolNumber; }
            set
            {
                _toolNumber = value;
                RaisePropertyChanged("ToolNumber");
            }
        }

        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// A plain auto-property that, unlike the other properties, raises no notification.
        /// </summary>
        public bool IsExpanded { get; set; }

        private void MessageFieldValueChanged(object sender, System.EventArgs e)
        {
            // Runs the check only when the mode equals 0 and the field's item implements
            // IFieldTypeItem; any other mode or item kind is ignored.
            if ((_params["fillingmode"] as Param<int>).Value == CUTTING_PATTERN_FILLING_MODE && FieldType.Item is Common.Interfaces.Job.IFieldTypeItem)
            {
                (FieldType.Item as Common.Interfaces.Job.IFieldTypeItem).CheckCuttingPattern();
            }
        }

        #endregion

        #region Overrides of DomainObjectBase

        protected override string GetXsdTypeName()
        {
            return "passThroughMessageFieldType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }

        #endregion
    }
}
