/*
 * A setup parameter for internal lighting that exposes the "ledchainstobeenabled" parameter set.
 * The recipe reaches it through its "internallighting" entry, and InvokeAtomicEvent lets callers
 * raise an atomic change event on it.
 */
using System.Xml.Schema;
using DomainObjects.Base;
using Common.Helpers;
using Common.Interfaces.DomainObjects;

namespace DomainObjects.PluginObjects
{
	public class InternalLighting : SetupParameterBase, IInternalLightingType
	{
		public InternalLighting(string name, IExtendedXmlDocument doc, XmlSchema schema) :
		    base(name, doc, schema) { }

		public ParamSet LedChainsToBeEnabled
		{
			get
			{
				return (ParamSet)_params["ledchainstobeenabled"];
			}
			set
			{
				_params["ledchainstobeenabled"] = value;
				RaisePropertyChanged("LedChainsToBeEnabled");
			}
		}

        /// <summary>
        /// Calls the change event with the chosen image-acquisition flag and false as the second
        /// argument; when no argument is given, acquireImage is false.
        /// </summary>
        public void InvokeAtomicEvent(bool acquireImage = false)
        {
            InvokeAtomicChangeEvent(acquireImage, false);
        }

		protected override string GetXsdTypeName()
		{
			return "internalLightingType";
		}

		protected override string GetElementName()
		{
			return typeof(InternalLighting).Name.ToLower();
		}
	}
}
