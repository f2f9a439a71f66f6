using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects {
    /// <summary>
    /// Internal phase-off trigger whose trigger sources are kept in the "triggers" parameter set.
    /// </summary>
    public class InternalTrigger : DomainObjectBase, IPhaseOffInternalTriggerType {
        private const string ELEMENT_NAME = "internaltrigger";

        /// <summary>
        /// Initializes a new instance of the <see cref="InternalTrigger"/> class.
        /// </summary>
        public InternalTrigger(string name,IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema) {
           
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InternalTrigger"/> class.
        /// </summary>
        public InternalTrigger(IExtendedXmlDocument doc, XmlSchema schema)
            : this("internaltrigger",doc,schema) {
        }

        /// <summary>
        /// Коллекция источников запуска.
        /// </summary>
        public IParamSet Triggers {
            // This cast throws if the stored parameter is not an IParamSet. The setter replaces
            // the whole set.
            get { return (IParamSet)_params["triggers"]; }
            set { 
                _params["triggers"] = value;
                RaisePropertyChanged("Triggers");
            }
        }

        protected override string GetXsdTypeName() {
            return "phaseOffInternalTriggerType";
        }

        protected override string GetElementName() {
            return ELEMENT_NAME;
        }
    }
}
