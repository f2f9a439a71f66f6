/*
 * Domain object for the internaltrigger element, with the schema type
 * outputFallingEdgeInternalTriggerType. It exposes only the triggers entry of its base parameter
 * map.
 */
using System.Xml.Schema;
using Common.Interfaces.DomainObjects;
using Common.Helpers;

namespace DomainObjects.PluginObjects
{
    public class OutputFallingEdgeInternalTrigger : Base.DomainObjectBase, IOutputFallingEdgeInternalTriggerType
    {
		#region CTORs

		public OutputFallingEdgeInternalTrigger(string name, IExtendedXmlDocument doc, XmlSchema schema)
			: base(name, doc, schema)
		{ }

		#endregion

        /// <summary>
        /// Read-only here; the getter yields null when the triggers entry is not an IParamSet.
        /// </summary>
        public IParamSet Triggers
        {
            get { return _params["triggers"] as IParamSet; }
		}

		#region Overrides

		protected override string GetXsdTypeName()
		{
			return "outputFallingEdgeInternalTriggerType";
		}

		protected override string GetElementName()
		{
			return "internaltrigger";
		}
		#endregion
    }
}
