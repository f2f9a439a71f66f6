/*
 * Domain object for the phaseinfofieldtype element. It carries a phase field number, a nested
 * generic cutting object, and a reference key that is mirrored into a paramRefKey attribute. Each
 * setter raises a change notification after it stores its value. ReferencedItem is a plain
 * auto-property that SetReferencedItem assigns.
 */
using System;
using System.Xml.Schema;
using Common.Attributes;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using BaseInterfaces;

namespace DomainObjects.PluginObjects.OutputDataformat
{
    public class PhaseInfoFieldType : Base.DomainObjectBase, IPhaseInfoFieldType
    {        
        private const string ELEMENT_NAME = "phaseinfofieldtype";

		public PhaseInfoFieldType(string name, IExtendedXmlDocument doc, XmlSchema schema)
			: base(name, doc, schema)
		{ }

		public PhaseInfoFieldType(IExtendedXmlDocument doc, XmlSchema schema) : 
            base(ELEMENT_NAME, doc, schema)
        { }

        private int _refKey;
        /// <summary>
        /// The setter removes any existing paramRefKey attribute before writing the new one as
        /// decimal text; for example, 42 becomes "42". It raises the notification only after the
        /// field and the attribute agree.
        /// </summary>
        public int RefKey
        {
            get { return _refKey; }
            set
            {
                this.RemoveAttribute("paramRefKey");
                _refKey = value;
                this.SetAttribute("paramRefKey", value.ToString());
                RaisePropertyChanged("RefKey");
            }
        }

        public IDomainObject ReferencedItem { get; set; }

        public void SetReferencedItem(IDomainObject referencedItem)
        {
            ReferencedItem = referencedItem;
        }

        public bool IsCompatible(IDomainObjectBase item)
        {
            return false;
        }

        [XPath("PhaseInfoField")]
        public int PhaseInfoField
        {
            get { return (_params["phasefieldtype"] as Param<Int32>).Value; }
            set
            {
                (_params["phasefieldtype"] as Param<Int32>).Value = value;
                RaisePropertyChanged("PhaseInfoField");
            }
        }

        /// <summary>
        /// The setter replaces the whole object in the parameter map rather than updating it. The
        /// getter yields null when the stored entry is not a GenericCuttingType.
        /// </summary>
        public GenericCuttingType GenericCutting
        {
            get { return _params["genericcuttingtype"] as GenericCuttingType; }
            set { _params["genericcuttingtype"] = value;
                RaisePropertyChanged("GenericCutting");
            }
        }

        protected override string GetXsdTypeName()
        {
            return "phaseInfoFieldType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }
    }
}
