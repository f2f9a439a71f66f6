/*
 * A parameter group for multidata settings that adds only its schema type name and its element
 * name, "multidataparams".
 */
using System.Xml.Schema;
using DomainObjects.Base;
using Common.Helpers;
using Common.Interfaces.DomainObjects;

namespace DomainObjects.PluginObjects
{
	public class MultidataParams : DomainObjectBase, IMultidataParamsType
	{
		public MultidataParams(string name, IExtendedXmlDocument doc, XmlSchema schema) :
		    base(name, doc, schema) { }

		protected override string GetXsdTypeName()
		{
			return "multidataParamsType";
		}

		protected override string GetElementName()
		{
			return (typeof(MultidataParams).Name).ToLower();
		}
	}
}
