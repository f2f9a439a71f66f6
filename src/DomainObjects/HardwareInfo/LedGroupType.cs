/*
 * Domain object that is written as a "ledgroup" element with XSD type "ledGroupType". It exposes
 * the integers held in its "ledchains" parameter set as LED chain numbers.
 */
using System.Collections.Generic;
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;



namespace DomainObjects.HardwareInfo
{
    public class LedGroupType : DomainObjectBase, ILedGroupType
    {
        public LedGroupType(string name, IExtendedXmlDocument doc, XmlSchema schema) : base(name, doc, schema)
        {

        }

        public IList<int> LedChains
        {
            get
            {
                // Each call builds a new List from the param set's values, so adding to or
                // removing from the returned list does not change the stored parameter.
                return new List<int>((_params["ledchains"] as DomainObjects.Base.ParamSet).ParamSetValue);
            }
        }

        public int ValueAttribute { get; set; }

        protected override string GetElementName()
        {
            return "ledgroup";
        }

        protected override string GetXsdTypeName()
        {
             return "ledGroupType";
        }

        
    }
}
