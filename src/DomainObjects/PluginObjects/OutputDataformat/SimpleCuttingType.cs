/*
 * Domain object for the simplecuttingtype element, with the schema type simpleCuttingType. It adds
 * no properties of its own, so its content comes entirely from what the base class handles for
 * that type.
 */
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;

namespace DomainObjects.PluginObjects.OutputDataformat
{
	public class SimpleCuttingType : Base.DomainObjectBase, ISimpleCuttingType
	{
		private const string ELEMENT_NAME = "simplecuttingtype";
		#region CTORs

		/// <summary>
		/// Uses simplecuttingtype as the element name when none is given.
		/// </summary>
		public SimpleCuttingType(IExtendedXmlDocument doc, XmlSchema schema) 
			: base(ELEMENT_NAME, doc, schema)
		{ }

		public SimpleCuttingType(string name, IExtendedXmlDocument doc, XmlSchema schema) 
			: base(name, doc, schema)
		{ }
		
		#endregion

		#region Overrides

		protected override string GetXsdTypeName()
		{
			return "simpleCuttingType";
		}

		protected override string GetElementName()
		{
			return ELEMENT_NAME;
		}

		#endregion
	}
}
