/*
 * Holds an integer reference key, mirrored to the paramRefKey XML attribute, and an in-memory link
 * to a referenced domain object. It adds no custom steps to parsing or serialization.
 */
using System.Xml;
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;
using BaseInterfaces;

namespace DomainObjects.PluginObjects.ResultAnalys
{
    public class DeviceReferenceItem : DomainObjects.Base.DomainObjectBase, IDeviceReferenceItem
    {
        private int _refKey;
        public DeviceReferenceItem(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        public int RefKey
        {
            get { return _refKey; }
            // Removes and re-adds the attribute so it stays equal to the field; for example, 42 is
            // stored as "42". A RefKey change notice follows.
            set
            {
                RemoveAttribute("paramRefKey");
                _refKey = value;
                SetAttribute("paramRefKey", value.ToString());
                RaisePropertyChanged("RefKey");
            }
        }

        public IDomainObject ReferencedItem { get; set; }

        public void SetReferencedItem(IDomainObject referencedItem)
        {
            ReferencedItem = referencedItem;
        }

        /// <summary>
        /// Does no extra work and returns false, as PreParse does.
        /// </summary>
        protected override bool PreSerialize(XmlDocument xmlDoc, System.Xml.XmlElement element)
        {
            return false;
        }

        protected override bool PreParse(System.Xml.XmlElement element)
        {
            return false;
        }

        protected override string GetXsdTypeName()
        {
            return "deviceReferenceItem";
        }

        protected override string GetElementName()
        {
            return "devicereference";
        }

    }
}
