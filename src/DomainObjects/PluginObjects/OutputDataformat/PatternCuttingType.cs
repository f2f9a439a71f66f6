/*
 * Domain object for the patterncuttingtype element, with the schema type patternCuttingType. It
 * exposes a mode number and a pattern string, both stored as typed entries in the base parameter
 * map.
 */
using System;
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;

namespace DomainObjects.PluginObjects.OutputDataformat
{
	public class PatternCuttingType : Base.DomainObjectBase, IPatternCuttingType
	{
		private const string ELEMENT_NAME = "patterncuttingtype";

		#region CTORs

		public PatternCuttingType(IExtendedXmlDocument doc, XmlSchema schema)
			: base(ELEMENT_NAME, doc, schema) { }

		public PatternCuttingType(string name, IExtendedXmlDocument doc, XmlSchema schema) 
			: base(name, doc, schema) { }

		#endregion

		/// <summary>
		/// Reads and writes the patterncuttingmode entry in place. Unlike the setters in
		/// PhaseInfoFieldType, it raises no change notification.
		/// </summary>
		public int PatternCuttingMode
		{
			get { return (_params["patterncuttingmode"] as Param<Int32>).Value; }
			set { (_params["patterncuttingmode"] as Param<Int32>).Value = value; }
		}

		/// <summary>
		/// If the patternstring entry is not a Param&lt;String&gt;, the as-cast yields null and
		/// accessing Value throws.
		/// </summary>
		public string PatternString
		{
			get { return (_params["patternstring"] as Param<String>).Value; }
			set { (_params["patternstring"] as Param<String>).Value = value; }
		}

		#region Overrides

		protected override string GetXsdTypeName()
		{
			return "patternCuttingType";
		}

		protected override string GetElementName()
		{
			return ELEMENT_NAME;
		}

		#endregion
	}
}
