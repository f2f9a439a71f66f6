/*
 * Describes one network device. Its net address is stored as an int in "slavenetaddress" but
 * exposed as a string, and its expected serial number is kept in "lowleveladdress". The object
 * serves as its own cluster identifier, and two identifiers are equal when their address strings
 * match. Parsing accepts devicedescr, masterdevice and slavedevice elements.
 */
using System.Xml;
using System.Xml.Schema;
using DomainObjects.Base;
using BaseInterfaces;
using Common.Helpers;
using Common.Interfaces;
using Common.Interfaces.DomainObjects;

namespace DomainObjects.PluginObjects
{
	public class NetworkDevice : DomainObjectBase, INetworkDeviceType, IExpectedSlave
	{
		private const string ELEMENT_NAME = "devicedescr";

		public NetworkDevice(IExtendedXmlDocument doc, XmlSchema schema) :
		    this(ELEMENT_NAME, doc, schema) { }

		public NetworkDevice(string name, IExtendedXmlDocument doc, XmlSchema schema) :
		    base(name, doc, schema) { }

		public string ClusterReadingPointNetAddress
		{
			get
			{
				return (_params["slavenetaddress"] as Param<int>).Value.ToString();
			}
			set
			{
				(_params["slavenetaddress"] as Param<int>).Value = int.Parse(value);
			}
		}

        private string ClusterReadingPointLowLevelAddress
        {
            get
            {
                return (_params["lowleveladdress"] as Param<string>).Value;
            }
            set
            {
                (_params["lowleveladdress"] as Param<string>).Value = value;
            }
        }

		public IClusterIdentifier ClusterIdentifier
		{
			get
			{
				// The device itself is its identifier, so equality goes through the address
				// comparison below.
				return this;
			}
		}
        public string ExpectedSerialNumber
        {
            get
            {
                // The serial number and the low-level address are one stored value under two
                // names.
                return ClusterReadingPointLowLevelAddress;
            }
            set
            {
                ClusterReadingPointLowLevelAddress = value;
            }
        }

		public override string ToString()
		{
			return "ClusterIdentifier - ClusterReadingPointNetAddress:" + ClusterReadingPointNetAddress;
		}

		/// <summary>
		/// Compares the address strings; a null argument throws NullReferenceException. This
		/// overload takes IClusterIdentifier and does not override object.Equals.
		/// </summary>
		public bool Equals( IClusterIdentifier ci )
		{
			return ci.ClusterReadingPointNetAddress == ClusterReadingPointNetAddress;
		}

		protected override string GetXsdTypeName()
		{
			return "networkDeviceType";
		}

		protected override string GetElementName()
		{
			return ELEMENT_NAME;
		}

		protected override bool ValidateInputXml(XmlElement element)
		{
			// A null element or any other local name is rejected.
			if (element == null || (element.LocalName != GetElementName() && element.LocalName != "masterdevice" && element.LocalName != "slavedevice"))
			{
				return false;
			}
			return true;
		}
	}
}
