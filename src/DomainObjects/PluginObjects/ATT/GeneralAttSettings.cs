/*
 * Wraps general settings as a domain object: the tree is kept in the inherited _params map under
 * the key "atttree", and the two overrides supply the schema type name and element name that the
 * base class uses.
 */
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects.ATT {
    public class GeneralAttSettings : DomainObjectBase, IGeneralAttSettingsType {
        public GeneralAttSettings(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema) {
        }

        /// <summary>
        /// ATT Global tree
        /// </summary>
        public IAttTreeType AttTree {
            // The "as" cast yields null when the stored value is not an IAttTreeType.
            get { return _params["atttree"] as IAttTreeType; }
            set {
                // Stores the value before raising the change notification.
                _params["atttree"] = value;
                RaisePropertyChanged("AttTree");
            }
        }

        protected override string GetXsdTypeName() {
            return "generalAttSettingsType";
        }

        protected override string GetElementName() {
            return "generalattsettings";
        }

        public string ItemName
        {
            get
            {
                return "General Att Settings";
            }
        }

    }
}
