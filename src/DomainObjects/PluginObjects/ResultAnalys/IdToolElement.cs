/*
 * Refers to an image-processing tool by key. RefKey is mirrored in the "paramRefKey" attribute,
 * and IsCompatible accepts only IImageProcessingToolType items. ReferencedItem holds the resolved
 * object and is set either directly or through SetReferencedItem.
 */
using System.Xml.Schema;
using System.Xml;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;
using DomainObjects.Base;
using BaseInterfaces;

namespace DomainObjects.PluginObjects.ResultAnalys
{

    public class IdToolElement : DomainObjectBase, IIdToolReference
    {

        private int _refKey;

        public IdToolElement(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema) { }

        /// <summary>
        /// The old attribute is removed before the new value is written, so the element keeps a
        /// single paramRefKey. Listeners are told only after the attribute is updated.
        /// </summary>
        public int RefKey
        {
            get { return _refKey; }
            set
            {
                RemoveAttribute("paramRefKey");
                _refKey = value;
                SetAttribute("paramRefKey", value.ToString());
                RaisePropertyChanged("RefKey");
            }
        }

        public IDomainObject ReferencedItem { get; set; }

        public bool IsCompatible(IDomainObjectBase item)
        {
            return item is IImageProcessingToolType;
        }

        /// <summary>
        /// Both hooks return false; what that result means to serializing and parsing is decided by
        /// DomainObjectBase.
        /// </summary>
        protected override bool PreSerialize(XmlDocument xmlDoc, XmlElement element)
        {
            return false;
        }

        protected override bool PreParse(XmlElement element)
        {
            return false;
        }        

        protected override string GetXsdTypeName()
        {
            return "idToolReference";
        }

        protected override string GetElementName()
        {
            return "idtoolelementreference";
        }

        public void SetReferencedItem(IDomainObject referencedItem)
        {
            ReferencedItem = referencedItem;
        }
    }
}
