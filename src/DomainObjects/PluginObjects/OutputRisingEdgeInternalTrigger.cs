/*
 * Domain object for the internaltrigger element, with the schema type
 * outputRisingEdgeInternalTriggerType. It exposes the triggers entry of its parameter map as an
 * IParamSet.
 */
using System.Xml.Schema;
using Common.Interfaces.DomainObjects;
using Common.Helpers;

namespace DomainObjects.PluginObjects
{
    public class OutputRisingEdgeInternalTrigger : Base.DomainObjectBase, IOutputRisingEdgeInternalTriggerType
    {
        private const string ELEMENT_NAME = "internaltrigger";

		#region CTORs

		public OutputRisingEdgeInternalTrigger(string name, IExtendedXmlDocument doc, XmlSchema schema)
			: base(name, doc, schema)
		{ }

		/// <summary>
		/// Chains to the named constructor with internaltrigger, so both constructors share one
		/// base call.
		/// </summary>
		public OutputRisingEdgeInternalTrigger(IExtendedXmlDocument doc, XmlSchema schema) : 
			this(ELEMENT_NAME, doc, schema)
		{ }

		#endregion

        /// <summary>
        /// Read-only; the as-cast yields null when the stored triggers entry is not an IParamSet.
        /// </summary>
        public IParamSet Triggers
        {
            get { return _params["triggers"] as IParamSet; }
        }

		#region Overrides

		protected override string GetXsdTypeName()
		{
			return "outputRisingEdgeInternalTriggerType";
		}

		protected override string GetElementName()
		{
			return ELEMENT_NAME;
		}

		#endregion
    }
}
