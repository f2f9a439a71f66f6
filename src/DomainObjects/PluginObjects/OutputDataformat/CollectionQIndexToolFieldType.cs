/*
 * Defines an output data field whose cutting behavior is held in the fieldcuttingpattern parameter
 * and can be reset to a default mode.
 */
using System.Linq;
using System.Xml.Schema;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects.OutputDataformat {
    public class CollectionQIndexToolFieldType : DomainObjectBase, ICollectionQIndexToolFieldType {
        private const string ELEMENT_NAME = "collectionqindextoolfieldtype";

        public CollectionQIndexToolFieldType(IExtendedXmlDocument doc, XmlSchema schema)
            : base(ELEMENT_NAME, doc, schema) {
        }


        public CollectionQIndexToolFieldType(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema) {
        }

        /// <summary>
        /// The pattern is stored in the parameter table, so assigning it replaces the stored
        /// parameter and raises PropertyChanged.
        /// </summary>
        public ICodeCuttingType FieldCuttingPattern {
            get { return _params["fieldcuttingpattern"] as ICodeCuttingType; }
            set {
                _params["fieldcuttingpattern"] = value;
                RaisePropertyChanged("FieldCuttingPattern");
            }
        }


        protected override string GetXsdTypeName() {
            return "collectionQIndexToolFieldType";
        }

        protected override string GetElementName() {
            return ELEMENT_NAME;
        }

        /// <summary>
        /// When the pattern's item is a generic cutting type, CuttingMode is set to the first key
        /// of EnumSource, and other item types keep their mode. This requires a non-null pattern
        /// and a non-empty EnumSource.
        /// </summary>
        public void CheckCuttingPattern() {
            if (FieldCuttingPattern.Item is IGenericCuttingType) {
                FieldCuttingPattern.CuttingMode = FieldCuttingPattern.EnumSource.First().Key;
            }
        }

    }
}
