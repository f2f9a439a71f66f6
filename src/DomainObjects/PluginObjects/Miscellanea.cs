/*
 * A catch-all parameter group whose whole `_params` dictionary is exposed through ParamsItem, with
 * a fixed translation key as its display name.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using DomainObjects.Base;
using Common.Helpers;
using Common.Interfaces.DomainObjects;

namespace DomainObjects.PluginObjects
{
	public class Miscellanea : DomainObjectBase, IMiscellaneaType
	{
        public Miscellanea(string name, IExtendedXmlDocument doc, XmlSchema schema) :
            base(name, doc, schema) { }

        public string ItemName
        {
            // Returns the translation key itself, not translated text.
            get { return "taskType.miscellanea"; }
        }

        public Dictionary<string, object> ParamsItem
        {
            // Returns the live dictionary, not a copy, so edits made through it change this
            // object's parameters directly.
            get { return _params; }
        }

        protected override string GetXsdTypeName()
		{
			return "miscellaneaType";
		}

		protected override string GetElementName()
		{
			return "miscellanea";
		}

        protected override bool PreParse(XmlElement element)
        {
            return false;
        }
    }
}
