/*
 * Models one sequence entry that points at a recipe by key. The key is mirrored into the
 * "paramRefKey" attribute so that it is serialized. IsCompatible accepts only recipe objects,
 * which is how ImageAcquisitionSettings filters what it adds to a sequence.
 */
using System.Xml.Schema;
using DomainObjects.Base;
using BaseInterfaces;
using Common.Helpers;
using Common.Interfaces.DomainObjects;

namespace DomainObjects.PluginObjects
{
    public class ImageAcquisitionSequenceItem : DomainObjectBase, IImageAcquisitionSequenceItem
    {
        private const string ELEMENT_NAME = "imageacquisitionsequenceitem";
        private int _refKey;

        public ImageAcquisitionSequenceItem(string name, IExtendedXmlDocument doc, XmlSchema schema) :
            base(name, doc, schema) { }

        public ImageAcquisitionSequenceItem(IExtendedXmlDocument doc, XmlSchema schema) :
            base(ELEMENT_NAME, doc, schema) { }

        public int RefKey
        {
            get { return _refKey; }
            set
            {
                // The old attribute is removed and then written again from the new value; for
                // example, RefKey = 7 leaves paramRefKey="7".
                RemoveAttribute("paramRefKey");
                _refKey = value;
                SetAttribute("paramRefKey", value.ToString());
            }
        }

        /// <summary>
        /// Set directly or through SetReferencedItem; neither way changes RefKey, so the two can
        /// refer to different objects.
        /// </summary>
        public IDomainObject ReferencedItem { get; set; }

        public bool IsCompatible(IDomainObjectBase item)
        {
            // A null item fails the `is` test, so it returns false.
            return item is IImageAcquisitionRecipeType;
        }

        protected override string GetXsdTypeName()
        {
            return "imageAcquisitionSequenceItem";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }

        public void SetReferencedItem(IDomainObject referencedItem)
        {
            ReferencedItem = referencedItem;
        }
    }
}
