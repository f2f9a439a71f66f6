/*
 * Abstract base for setup parameter domain objects. It adds an integer Key, an item name, and the
 * working region of interest read from the inherited _params. It also holds dictionaries of
 * supported parent and child item names mapped to unsigned values, which start empty. Adding and
 * removing child setup parameters does nothing here unless a subclass overrides it.
 */
namespace DomainObjects.Base
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Schema;
    using Common.Helpers;
    using Common.Interfaces.DomainObjects;
    using BaseInterfaces;
    using System.Runtime.Serialization;

    [DataContract]
    public abstract class SetupParameterBase : DomainObjectBase, ISetupParameter, IStructureRules, IAtomicChangeNotificatorObject
    {
        protected SetupParameterBase(string name, IExtendedXmlDocument doc, XmlSchema schema) : base(name, doc, schema)
        {
            // Both dictionaries exist right after construction, so a freshly built parameter never
            // has them null.
            SupportedChildItems = new Dictionary<string, uint>();
            SupportedParentItems = new Dictionary<string, uint>();
        }

        public virtual Int32 Key { get; set; }

        public IRoiType SearchingRoi
        {
            // The "as" cast yields null when the stored value is not an IRoiType.
            get { return _params["workingroi"] as IRoiType; }
        }

        [DataMember]
        public virtual string ItemName { get; set; }

        [DataMember]
        public Dictionary<string, uint> SupportedParentItems { get; protected set; }

        [DataMember]
        public Dictionary<string, uint> SupportedChildItems { get; protected set; }

        /// <summary>
        /// Empty virtual hook; only overriding subclasses react to an added parameter.
        /// </summary>
        public virtual void AddSetupParamenter(SetupParameterBase parameter, IEnumerable<SetupParameterBase> setupParamenter)
        {
        }

        public virtual void RemoveSetupParamenter(SetupParameterBase parameter, IEnumerable<SetupParameterBase> setupParamenter)
        {
        }
    }
}
