/*
 * Holds an ordered list of sequence items, stored in `_params` under
 * "imageacquisitionsequenceitem" and exposed through a cast property. ImageAcquisitionSettings
 * rebuilds this list from its recipes each time it serializes. The helper below writes each item
 * as a child element of the given parent.
 */
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Schema;
using DomainObjects.Base;
using Common.Helpers;
using Common.Interfaces.DomainObjects;

namespace DomainObjects.PluginObjects
{
    public class ImageAcquisitionSequence : DomainObjectBase, IImageAcquisitionSequence
    {
        public ImageAcquisitionSequence(string name, IExtendedXmlDocument doc, XmlSchema schema) :
            base(name, doc, schema) { }

        public ObservableCollection<IImageAcquisitionSequenceItem> ImageAcquisitionSequenceItems
        {
            // The cast throws InvalidCastException if the stored entry is not an
            // ObservableCollection of sequence items.
            get { return (ObservableCollection<IImageAcquisitionSequenceItem>)_params["imageacquisitionsequenceitem"]; }

            set { _params["imageacquisitionsequenceitem"] = value; }
        }

        /// <summary>
        /// Creates one element named elementName per item, in list order, and serializes the item
        /// into it. Each item is cast to DomainObjectBase, so every item must derive from it.
        /// </summary>
        private void SerializeImageAcquisitionSequenceItems(XmlDocument xmlDoc, XmlElement element, string elementName)
        {
            foreach (IImageAcquisitionSequenceItem item in ImageAcquisitionSequenceItems)
            {
                XmlElement itemElement = xmlDoc.CreateElement(elementName);
                Serialize(xmlDoc, itemElement, (DomainObjectBase)item);
                element.AppendChild(itemElement);
            }
        }

        protected override string GetXsdTypeName()
        {
            return "imageAcquisitionSequence";
        }

        protected override string GetElementName()
        {
            // Gives "imageacquisitionsequence", the class name in lower case.
            return typeof(ImageAcquisitionSequence).Name.ToLower();
        }
    }
}
