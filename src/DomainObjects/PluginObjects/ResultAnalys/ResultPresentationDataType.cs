/*
 * Models the "resultpresentation" element as an event container. It keeps a settable collection of
 * success events, and it reports the first success event and the first failure event from the base
 * class's collection as its outcomes.
 */
using System.Linq;
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects.ResultAnalys
{
    public class ResultPresentationDataType : EventContainerBase, IResultPresentationDataType
    {
        private const string ClassName = "resultpresentation";

        /// <summary>
        /// Constructor
        /// </summary>
        public ResultPresentationDataType(string name, IExtendedXmlDocument doc, XmlSchema schema) : base(name, doc, schema)
        {
            
        }

        #region properties

        public ISerializableObservableCollection<ISuccessEvtType> SuccessEvent
        {
            // A direct cast to the concrete collection, so reading throws if the stored parameter
            // is some other type.
            get { return ((SerializableObservableCollection<ISuccessEvtType>)this._params["successevent"]); }
            set
            {
                this._params["successevent"] = value;
                RaisePropertyChanged("SuccessEvent");
            }
        }
        #endregion

        #region Override methods

        /// <summary>
        /// Compute name of XML schema datatype corresponding to class
        /// </summary>
        protected override string GetXsdTypeName()
        {
            return "resultPresentationDataType";
        }

        /// <summary>
        /// Compute name of XML element corresponding to class
        /// </summary>
        protected override string GetElementName()
        {
            return ClassName;
        }

        #endregion

        #region Implementation of IFilterItem

        public override IResultCollectionEvent GetFailureEvent()
        {
            // FirstOrDefault returns null when no failure event exists; further entries are not
            // used here.
            return FailureEvent.FirstOrDefault();
        }

        public override IResultCollectionEvent GetSuccessEvent()
        {
            // Only the first success event counts as the outcome; null when the collection is
            // empty.
            return SuccessEvent.FirstOrDefault();
        }
        #endregion
    }
}
