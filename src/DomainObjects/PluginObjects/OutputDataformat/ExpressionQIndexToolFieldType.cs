/*
 * Defines an output data field that links to a label and to a referenced result element. Each
 * instance gets a UniqueId from a static counter, and a field uses that id to find itself in a
 * label's ReferedFields list when the label changes. RefKey mirrors its value into the paramRefKey
 * XML attribute.
 */
using System.Linq;
using System.Xml.Schema;
using BaseInterfaces;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job;
using Common.Interfaces.Job.Base;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects.OutputDataformat {
    public class ExpressionQIndexToolFieldType : DomainObjectBase, IExpressionQIndexToolFieldType  {
        #region Static fields

        /// <summary>
        /// Shared by all instances and incremented on each construction, so ids are distinct within
        /// the running process.
        /// </summary>
        private static int _enumerator;

        #endregion

        private const string ELEMENT_NAME = "expressionqindextoolfieldtype";

        public ExpressionQIndexToolFieldType(IExtendedXmlDocument doc, XmlSchema schema)
            : base(ELEMENT_NAME, doc, schema) {
                UniqueId = _enumerator++;
        }


        public ExpressionQIndexToolFieldType(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema) {
            UniqueId = _enumerator++;
        }

        private int _refKey;

        /// <summary>
        /// Ссылка на референтный документ.
        /// </summary>
        public int RefKey {
            get { return _refKey; }
            set {
                // The attribute is removed and rewritten so the XML always carries the current
                // value, with -1 written as "-1".
                RemoveAttribute("paramRefKey");
                _refKey = value;
                SetAttribute("paramRefKey", value.ToString());
                RaisePropertyChanged("RefKey");
            }
        }

        public IDomainObject ReferencedItem { get; set; }

        public int UniqueId { get; set; }
        /// <summary>
        /// Ссылка на метку с коорому связаны данные.
        /// </summary>
        private ILabel _referencedLabel;
        public ILabel ReferencedLabel {
            get { return _referencedLabel; }
            set {
                // Assigning null is ignored once a label is set, so a field cannot be detached
                // from its label this way.
                if (value == null && _referencedLabel != null) return;

                if (_referencedLabel != null && _referencedLabel.ReferedFields.Any(s => s is ExpressionQIndexToolFieldType && (s as ExpressionQIndexToolFieldType).UniqueId == UniqueId)) {
                    // TakeWhile counts the entries before the first one with this UniqueId, which
                    // gives that entry's index. Example: [A, this, C] gives 1, so RemoveAt(1)
                    // drops only this field.
                    var countToRemove = _referencedLabel.ReferedFields.TakeWhile(item => !(item is ExpressionQIndexToolFieldType) || !((item as ExpressionQIndexToolFieldType).UniqueId == UniqueId)).Count();
                    _referencedLabel.ReferedFields.RemoveAt(countToRemove);
                }
                _referencedLabel = value;
                // RefKey becomes -1 when the new label is null or already lists this field.
                if (_referencedLabel != null && !_referencedLabel.ReferedFields.Any(s=>s is ExpressionQIndexToolFieldType && (s as ExpressionQIndexToolFieldType).UniqueId==UniqueId)) {
                    _referencedLabel.ReferedFields.Add(this);
                } else {
                    RefKey = -1;
                }
                RaisePropertyChanged("ReferencedLabel");
                InvokeAtomicChangeEvent(false,false);
            }
        }

        public ICodeCuttingType FieldCuttingPattern {
            get { return _params["fieldcuttingpattern"] as ICodeCuttingType; }
            set {
                _params["fieldcuttingpattern"] = value;
                RaisePropertyChanged("FieldCuttingPattern");
            }
        }


        public void CheckCuttingPattern() {
            if (FieldCuttingPattern.Item is IGenericCuttingType) {
                FieldCuttingPattern.CuttingMode = FieldCuttingPattern.EnumSource.First().Key;
            }
        }

        protected override string GetXsdTypeName() {
            return "expressionQIndexToolFieldType";
        }

        protected override string GetElementName() {
            return ELEMENT_NAME;
        }

        /// <summary>
        /// Only result elements can be referenced.
        /// </summary>
        public bool IsCompatible(IDomainObjectBase item) {
            return item is IResultElementType;
        }

        /// <summary>
        /// Writes the backing field directly, so unlike the RefKey setter this neither updates
        /// paramRefKey nor raises PropertyChanged; a referenced item without IParamId leaves the
        /// key as it was.
        /// </summary>
        public void SetReferencedItem(IDomainObject referencedItem) {
            ReferencedItem = referencedItem;
            if (ReferencedItem is IParamId) {
                _refKey = (ReferencedItem as IParamId).ParamId;
            }
            
        }
    }
  
}
