/*
 * Environment settings for the current plugin model, adding a device name, Ethernet settings, a
 * cluster, a startup job and ppi on top of CommonEnvironmentSettings. All values live in the base
 * parameter map and are read or written through typed casts by key. Parse(MemoryStream) loads a
 * stream into a schema-bound extended document and fills this object from its root element. On
 * failure it logs the error and returns false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using Common.Helpers;
using DomainObjects.Base;
using Common.Interfaces.DomainObjects;
using BaseInterfaces;
using Common.Interfaces;
using System.Xml.XPath;
using Common.Attributes;
using ApplicationDiagnostics;

namespace DomainObjects.PluginObjects
{
	public class PluginCurrentModelEnvironmentSettings : CommonEnvironmentSettings, IPluginCurrentModelEnvironmentSettings
	{
		private const string ELEMENT_NAME = "Environment";

		#region CTORs

		public PluginCurrentModelEnvironmentSettings(string name, IExtendedXmlDocument doc, XmlSchema schema)
			: base(name, doc, schema)
		{ }

		/// <summary>
		/// GetDocumentInstance must be static because it runs while the base constructor arguments
		/// are built, before the instance exists. Unlike the base schema-only constructor, it marks
		/// the resolved document as a rule document.
		/// </summary>
		public PluginCurrentModelEnvironmentSettings(XmlSchema schema) :
			base(ELEMENT_NAME, GetDocumentInstance(schema), schema)
		{ }

		#endregion

		#region Xpath
		[XPath("deviceName")]
		public string DeviceName
		{
			get { return (_params["deviceName"] as Param<string>).Value; }
			set { (_params["deviceName"] as Param<string>).Value = value; }
		}

		public IEthernetSettingsType EthernetSettings
		{
			get { return _params["ethernetSettings"] as IEthernetSettingsType; }
			set { _params["ethernetSettings"] = value; }
		}

		/// <summary>
		/// Depends on EthernetSettings being present. A missing or wrongly typed entry leaves
		/// EthernetSettings null, and reading KeepAliveTimeout then throws.
		/// </summary>
		public int KeepAliveTimeoutMs
		{
			get { return EthernetSettings.KeepAliveTimeout; }
		}

		public IClusterBase Cluster
		{
			get { return _params["cluster"] as IClusterBase; }
		}

		/// <summary>
		/// Uses the same startupJob entry as the inherited CurrentJob, so writing either one
		/// changes both.
		/// </summary>
		[XPath("startupJob")]
		public string StartupJobName
		{
			get { return (_params["startupJob"] as Param<string>).Value; }
			set { (_params["startupJob"] as Param<string>).Value = value; }
		}
		#endregion

		#region Private Static Instance Creator
		private static IExtendedXmlDocument GetDocumentInstance(XmlSchema schema)
		{
			var doc = Common.Helpers.ContainerAccessor.ContainerAccessor.Current.ResolveExternalType<IExtendedXmlDocument>(schema);
			doc.IsRuleDocument = true;
			return doc;
		}
		#endregion

		#region CommonEnvironmentSettings implementation
		/// <summary>
		/// Contributes no parameters beyond the base ones, and customParse below does nothing.
		/// </summary>
		protected override Dictionary<string, object> getDerivedClassParamsDictionary()
		{
			return new Dictionary<string, object>();
		}

		protected override void customParse(XmlElement element)
		{
		}
		#endregion

		/// <summary>
		/// Rewinds the stream first, so the output of Serialize can be passed straight in. Load
		/// errors and parse errors are caught separately, each logged with its exception and turned
		/// into false. A true result means both steps finished.
		/// </summary>
		public bool Parse(MemoryStream stream)
		{
			stream.Position = 0;
			var eXmlDoc = new ExtendedXmlDocument(_baseSchema) { PreserveWhitespace = true };

			try
			{
				eXmlDoc.Load(stream);
			}
			catch (Exception e)
			{
				this.log(ApplicationDiagnostics.logLevels.Error, "{0}", e);
				return false;
			}

			try
			{
				Parse(eXmlDoc.DocumentElement, this);
			}
			catch (Exception e)
			{
				this.log(ApplicationDiagnostics.logLevels.Error, "Cannot parse environment. EXCEPTION:\n" + e.ToString());
				return false;
			}
			return true;
		}

		public void SetStartupJobName(string name)
		{
			StartupJobName = name;
		}


		/// <summary>
		/// Writes through IParam&lt;Int32&gt; rather than Param. If the ppi entry is not an
		/// IParam&lt;Int32&gt;, the cast gives null and the assignment throws.
		/// </summary>
		public void SetPpi(int ppi)
		{
			IParam<Int32> ppiParam = _params["ppi"] as IParam<Int32>;
			ppiParam.Value = ppi;
		}
	}
}
