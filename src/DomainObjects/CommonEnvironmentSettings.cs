/*
 * Base class for environment settings objects that map to an Environment element with the schema
 * type environmentType. Subclasses must supply extra parameters and custom parsing through the two
 * abstract hooks. The startup job is read and written as the startupJob entry of the base
 * parameter map. Serialize builds a standalone document: it fills a fresh Environment root through
 * the base serializer, then adds an XML declaration and a schema-location attribute, and saves the
 * result to memory.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using Common.Helpers;
using DomainObjects.Base;
using System.Collections.Generic;

namespace DomainObjects
{
	public abstract class CommonEnvironmentSettings : DomainObjectBase
	{
		private const string ELEMENT_NAME = "Environment";

		protected abstract Dictionary<string, object> getDerivedClassParamsDictionary();
		protected abstract void customParse(XmlElement element);

		/// <summary>
		/// Resolves its own extended document from the container for the given schema, and uses
		/// Environment as the element name.
		/// </summary>
		public CommonEnvironmentSettings(XmlSchema schema)
			: base(ELEMENT_NAME, Common.Helpers.ContainerAccessor.ContainerAccessor.Current.ResolveExternalType<IExtendedXmlDocument>(schema), schema)
		{ }

		public CommonEnvironmentSettings(string name, IExtendedXmlDocument doc, XmlSchema schema)
			: base(name, doc, schema)
		{ }

		/// <summary>
		/// Reads and writes the startupJob entry in place. If that entry is not a
		/// Param&lt;string&gt;, the as-cast yields null and accessing Value throws.
		/// </summary>
		public string CurrentJob
		{
			get { return (_params["startupJob"] as Param<string>).Value; }
			set { (_params["startupJob"] as Param<string>).Value = value; }
		}

		protected override string GetXsdTypeName()
		{
			return "environmentType";
		}

		protected override string GetElementName()
		{
			return ELEMENT_NAME;
		}

		public System.IO.MemoryStream Serialize()
		{
			XmlDocument doc = new XmlDocument();
			doc.PreserveWhitespace = true;
			XmlElement param = doc.CreateElement("Environment");
			Serialize(doc, param, this);
			doc.AppendChild(param);

			XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "utf-8", null);
			// The declaration is placed in front of the root element that was just appended, so it
			// is the document's first node.
			doc.InsertBefore(xmldecl, doc.DocumentElement);
			//Create namespace attribute
			XmlAttribute attr = doc.CreateAttribute("xsi:noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance");
			attr.Value = "EnvironmentSchema.xsd";
			doc.DocumentElement.SetAttributeNode(attr);

			var stream = new System.IO.MemoryStream();
			// XmlDocument.Save leaves the stream position at the end of the written bytes, so a
			// reader must rewind it before reading.
			doc.Save(stream);
			return stream;
		}
	}
}
