/*
 * Represents an input item in the tree, with its physical id stored in the "physicalid" string
 * parameter. When the input is an inner input, setting Key generates the physical id from the key
 * with parameter-change notifications suspended. The display name is the physical id for generic
 * input and button elements and the translation id otherwise. Parsing accepts three element names:
 * inputinstance, buttoninstance and remoteoutput.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using DomainObjects.Base;
using Common.Helpers;
using Common.Interfaces;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;

namespace DomainObjects.PluginObjects
{
	[Serializable]
	public class InputType : DomainObjectBase, ITreeItem, IInputType
	{
		private const string ELEMENT_NAME = "inputinstance";

		private bool _isFocused;

		private int _key;

		public InputType(string name, IExtendedXmlDocument doc, XmlSchema schema)
		 : base(name, doc, schema)
		{
		}

		public InputType(IExtendedXmlDocument doc, XmlSchema schema)
		 : this("inputinstance", doc, schema)
		{
		}

		public string PhysicalId
		{
			get
			{
				// The `as` cast gives null, and .Value then throws, if "physicalid" is missing or
				// is not a Param<string>.
				return (_params["physicalid"] as Param<string>).Value;
			}
			set
			{
				(_params["physicalid"] as Param<string>).Value = value;
				RaisePropertyChanged("Key");
			}
		}

		public bool IsInnerInput
		{
			get;
			set;
		}
        
		public int Key
		{
			get
			{
				return _key;
			}
			set
			{
				_key = value;
				// IsInnerInput must already be true when Key is set; for example, Key = 4 gives
				// PhysicalId "Input_4". Setting IsInnerInput afterwards does not regenerate the
				// id.
				if (IsInnerInput)
				{
					IsEnabledParamChangedNotification = false;
					PhysicalId = string.Format("{0}_{1}", "Input", value);
					IsEnabledParamChangedNotification = true;
				}
			}
		}

		public string ItemName
		{
			get
			{
				return GetInstensName();
			}
		}

		public bool IsFocused
		{
			get
			{
				return _isFocused;
			}
			set
			{
				_isFocused = value;
				RaisePropertyChanged("IsFocused");
			}
		}

		private string GetInstensName()
		{
			// Generic input and button elements have no fixed label, so the physical id stands in
			// for the name; other elements use their translation id.
			if (TranslationId == ELEMENT_NAME || TranslationId == "buttoninstance")
			{
				return PhysicalId;
			}
			return TranslationId;
		}

		protected override string GetXsdTypeName()
		{
			return "inputType";
		}

		protected override string GetElementName()
		{
			return ELEMENT_NAME;
		}

		protected override bool ValidateInputXml(XmlElement element)
		{
			// A null element or any other local name is rejected.
			if (element == null || (element.LocalName != ELEMENT_NAME && element.LocalName != "buttoninstance" && element.LocalName != "remoteoutput"))
			{
				return false;
			}
			return true;
		}
	}
}
