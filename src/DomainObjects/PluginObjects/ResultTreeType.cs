/*
 * Represents the root result tree element and exposes its result tree items, which are read from
 * the parameter dictionary.
 */
using System.Xml.Schema;
using Common.Interfaces.DomainObjects;
using Common.Helpers;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects
{
    /// <summary>
    /// Если никто не будет использовать разделение на отчеты все отчеты будут собраны
    /// в корневом элементе о котором как раз и идет речь.
    /// </summary>
    public class ResultTreeType : DomainObjectBase, IResultTreeType, IAtomicChangeNotificatorObject, IParamChangedNotificatorObject
    {
        /// <summary>
        /// Used both as the default element name in the two-argument constructor and as the value
        /// returned by GetElementName.
        /// </summary>
        const string ELEMENT_NAME = "resulttree";

        public ResultTreeType(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {

        }

        public ResultTreeType(IExtendedXmlDocument doc, XmlSchema schema)
            : this(ELEMENT_NAME, doc, schema)
        {
        
        }

        public ISerializableObservableCollection<IResultTreeItemType> ResultTreeItems
        {
            get
            {
                // Without a resultTreeItem parameter, each call returns a new empty collection, so
                // items added to it are not kept.
                if (!_params.ContainsKey("resultTreeItem"))
                {
                    return new SerializableObservableCollection<IResultTreeItemType>();
                }

                return (SerializableObservableCollection<IResultTreeItemType>)_params["resultTreeItem"];
            }
        }

        protected override string GetXsdTypeName()
        {
            return "resultTreeType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }
    }
}
